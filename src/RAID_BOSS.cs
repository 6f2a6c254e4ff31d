/// <summary>
/// レイドマスタ
/// </summary>
public class RAID_BOSS{ 
	public int		id;
	public int 		raid_boss_id;
	public RAID_BOSS() {
	
	}
} 
