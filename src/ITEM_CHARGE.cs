/// <summary>
/// 課金マスタ
/// </summary>
public class ITEM_CHARGE{
	public int 		id;
	/// <summary>
	/// The empty constructor sets nothing, so name and text start as null.
	/// </summary>
	public string name;
	public string text; 
	public int 		charge_flag; 
	public int 		platform_id; 
	public ITEM_CHARGE() {
		
	}
} 
