
/// <summary>
/// メニューの SE を鳴らすチャンネル.
/// </summary>
public class SoundMaster
{
	public const int SCN_MENU_INDEX = 0;		// SE のチャンネル 0
}
