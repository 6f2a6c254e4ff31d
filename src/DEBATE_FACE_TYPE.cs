
/// <summary>
/// クエストの戦闘の段数(Connect.ConnectEnemy に渡すステージ数).
/// </summary>
public enum DEBATE_FACE_TYPE
{
	NORMAL = 3,		// 通常の 3 ステージ
}
