
/// <summary>
/// ミッション更新の契機(SendMissionUpdate の sendNum).
/// </summary>
public enum MISSION_FLAG
{
	PICTURE = 0x0002,		// 図鑑の更新
}
