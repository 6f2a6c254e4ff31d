
/// <summary>
/// クエストの音を鳴らすチャンネル.
/// </summary>
public enum SEQ_QUEST
{
	SE_SKILL = 7,			// スキル SE
	VOICE_SKILL = 13,		// ボイス
}
