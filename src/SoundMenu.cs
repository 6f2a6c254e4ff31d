
/// <summary>
/// メニューの SE 番号.
/// </summary>
public class SoundMenu
{
	public enum SE_MENU_INDEX
	{
		MENU_SRTATUS_BUTTON = 25,		// タップ
		MENU_SRTATUS_SUCCESS = 26,		// 決定
		MENU_CANCEL = 27,				// 戻る
		MENU_SKILLTREE_OPEN = 26,		// スキル解放(決定音)
	}
}
