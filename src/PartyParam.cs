
/// <summary>
/// パーティー(助っ人)関連の定数.
/// </summary>
public class PartyParam
{
	/// <summary>
	/// フォロー操作の結果.
	/// </summary>
	public enum HelperTabType
	{
		NONE = 0,
		FOLLOW,			// フォローした
		FOLLOW_OUT,		// フォローを外した
	}
}
