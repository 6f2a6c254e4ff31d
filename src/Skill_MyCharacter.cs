/*
 * Three serializable records: MYCHAR_SKILL, MYCHAR_AFFINITY and MYCHAR_PASSIVE. The constructors
 * zero every int and fill the strings, MYCHAR_SKILL with "none" and MYCHAR_PASSIVE with empty
 * text.
 */
using UnityEngine;
using System;

[System.Serializable]
public class MYCHAR_SKILL{
	public int		id;
	public int 		skill_id;
	public int 		skill_type;
	public int subject_type;
	public string name;
	public int		order;
	public int 		property_id;
	public int		level;
	public string 		table_name;
	public int 		target_id;
	public string 		explain_long;
	public string 		explain;
	public int		effect_type_id;
	public int		consumer_sp;
	public MYCHAR_SKILL() {
		id = 0;
		skill_id = 0;
		skill_type = 0;
		subject_type = 0;
		// Because of "none", string.IsNullOrEmpty returns false for the name, table_name or either
		// explanation of a fresh MYCHAR_SKILL.
		name = "none";
		order = 0;
		property_id = 0;
		level = 0;
		table_name = "none";
		target_id = 0;
		explain_long = "none";
		explain = "none";
		effect_type_id = 0;
		consumer_sp = 0;
	}
}
[System.Serializable]
public class MYCHAR_AFFINITY{
	public int		id;
	public int affinity_id;
	public int		machine_id;
	public MYCHAR_AFFINITY() {
		id = 0;
		affinity_id = 0;
		machine_id = 0;
	}
}

[System.Serializable]
public class MYCHAR_PASSIVE{
	public int 		id;
	public int 		skill_id;
	public int 		skill_type;
	public int subject_type;
	public string name;
	public int level;
	public string table_name;
	public int target_id;
	public string text; 
	public MYCHAR_PASSIVE() {
		id = 0;
		skill_id = 0;
		skill_type = 0;
		subject_type = 0;
		name = string.Empty;
		level = 0;
		table_name = string.Empty;
		target_id = 0;
		text = string.Empty;
	}
}
