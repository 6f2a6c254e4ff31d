
/// <summary>
/// SE の番号.
/// </summary>
public class SoundID
{
	public enum E_SE
	{
		E_SE_DECIDE = 25,		// タップ
		E_SE_DECIDE_SUB = 26,	// 決定
		E_SE_BACK = 27,			// 戻る
		E_SE_GET_ITEM = 36,		// 受け取り
	}
}
