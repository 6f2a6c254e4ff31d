/*
 * Serializable row of three ints, each zeroed by the constructor.
 */
using System;

[System.Serializable]
public class MACHINE_GROUP{
	public int		id;
	public int	machine_group_id;
	public int		machine_id;
	public MACHINE_GROUP() {
		id = 0;
		machine_group_id = 0;
		machine_id = 0;
	}
}
