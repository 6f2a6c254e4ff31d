
/// <summary>
/// SE の番号(Sound.PlaySound の id).
/// </summary>
public enum SeData
{
	TITLE_TAP = 25,		// タップ音
}
