/// <summary>
/// マップ
/// </summary>
public class MAP{
	public int id;
	public string name;

	/// <summary>
	/// The constructor body is empty, so name stays null.
	/// </summary>
	public MAP() {
	
	}
} 
