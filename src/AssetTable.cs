
/// <summary>
/// SE の番号.
/// </summary>
public class AssetTable
{
	public enum SoundEnum
	{
		system03 = 26,		// 決定
		system04 = 27,		// 戻る
		system05 = 25,		// タップ
	}
}
