
/// <summary>
/// SE のチャンネルと番号.
/// </summary>
public class SE
{
	public class CATEGORY
	{
		public const int COMMON = 0;		// SE のチャンネル 0
	}

	public enum COMMON
	{
		CLICK = 25,			// タップ
		CANCEL = 27,		// 戻る
	}
}
