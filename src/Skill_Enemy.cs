/*
 * Four serializable records: ENEMY_GROW, ENEMY_SKILL, SKILL_ABNORMAL and SKILL_ETC. Each
 * constructor writes zero to every int and empty to every string. ENEMY_GROW repeats the five
 * fields of SKILL_CARD_GROW exactly. SKILL_ABNORMAL shares most of SKILL's fields but differs in
 * three ways: it drops the count_ trio, adds a rate field, and holds range_rate and
 * persistency_rate as ints.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ENEMY_GROW{
	public int		id;
	public int 		max_level;
	public int 	grow_type;
	public int 		stage;
	public int coefficient;
	public ENEMY_GROW() {
		id = 0;
		max_level = 0;
		grow_type = 0;
		stage = 0;
		coefficient = 0;
	}
}

[System.Serializable]
public class ENEMY_SKILL{
	public int		id;
	public int 		skill_id;
	public int 		skill_type;
	public int subject_type;
	public string name;
	/// <summary>
	/// These are two independent ints; the record does not enforce any order between level_from and
	/// level_to.
	/// </summary>
	public int 		level_from;
	public int 		level_to;
	public string table_name;
	public int 		target_id;
	public int		odds;
	public int effect_type_id;
	public ENEMY_SKILL() {
		id = 0;
		skill_id = 0;
		skill_type = 0;
		subject_type = 0;
		name = string.Empty;
		level_from = 0;
		level_to = 0;
		table_name = string.Empty;
		target_id = 0;
		odds = 0;
		effect_type_id = 0;
	}
}

[System.Serializable]
public class SKILL_ABNORMAL{
	public int 		id;
	public string name;
	public int 		skill_type;
	public int subject_type;
	public int 	rate;
	public int 	range_type;
	/// <summary>
	/// This is an int here but a float in SKILL, so copying a SKILL value in needs an explicit cast
	/// that drops the fraction; for example, 0.5 becomes 0.
	/// </summary>
	public int 	range_rate;
	public int 	range_from;
	public int	range_to;
	public int 		influence_place;
	public int 		property_id;
	public int 	machine_group_id;
	public int 	effect_type;
	public int 		base_value;
	public int 	max_value;
	public int 	persistency_rate;
	public int 	persistency_from;
	public int 		persistency_to;
	public string 		text;
	public SKILL_ABNORMAL() {
		id = 0;
		name = string.Empty;
		skill_type = 0;
		subject_type = 0;
		rate = 0;
		range_type = 0;
		range_rate = 0;
		range_from = 0;
		range_to = 0;
		influence_place = 0;
		property_id = 0;
		machine_group_id = 0;
		effect_type = 0;
		base_value = 0;
		max_value = 0;
		persistency_rate = 0;
		persistency_from = 0;
		persistency_to = 0;
		text = string.Empty;
	}
}

[System.Serializable]
public class SKILL_ETC{
	public int		id;
	public string name;
	public int		skill_type;
	public int 		rate;
	public int 		content_id;
	public int 		effect_type;
	public int		value;
	public string 		text;
	public SKILL_ETC() {
		id = 0;
		name = string.Empty;
		skill_type = 0;
		rate = 0;
		content_id = 0;
		effect_type = 0;
		value = 0;
		text = string.Empty;
	}
}
