
/// <summary>
/// BGM の番号(Sound.PlaySoundBgm の id).
/// </summary>
public enum BgmData
{
	TITLE = 6,			// タイトル
}
