
/// <summary>
/// ミッション更新を送るタイミング(SendMissionUpdate の sendNum).
/// </summary>
public enum MISSION_TIMING
{
	MISSION_TIMING_TITLE = 0x0001,		// タイトルでのログイン時
}
