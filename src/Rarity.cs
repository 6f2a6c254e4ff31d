/// <summary>
/// レアリティマスタ
/// </summary>
public class RARITY{
	public int		id;
	public int 		gate_level;
	/// <summary>
	/// The constructor body is empty, so both fields stay 0.
	/// </summary>
	public RARITY() {

	}
}
