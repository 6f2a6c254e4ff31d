/*
 * Six serializable master records: my-character data, skill level-up rows, skill tree item rows,
 * skill tree master rows, generic skills and card skills. Their constructors write zeros and empty
 * strings. Ids such as mycharacter_skill_id and skill_tree_id are plain ints and are not resolved
 * here. MYCHAR_SKILL_TREE_ITEM is the only one that holds arrays, and their length is fixed when
 * the record is built.
 */
using UnityEngine;
using System;

[System.Serializable]
public class MYCHAR{
	public int 		id;
	public string 		name;
	public int 		base_offense_power;
	public int 		base_defense_power;
	public int 		base_recuperative_power;
	public int 		base_hp;
	/// <summary>
	/// This is the one MYCHAR field the constructor does not assign; it still starts at zero as an
	/// int default.
	/// </summary>
	public int 	main_machine_id;
	public int 	machine_id;
	public int 	character_id;
	public int 		mycharacter_skill_id;
	public int 		affinity_id;
	public string 		text;
	public MYCHAR() {
		id = 0;
		name = string.Empty;
		base_offense_power = 0;
		base_defense_power = 0;
		base_recuperative_power = 0;
		base_hp = 0;
		machine_id = 0;
		character_id = 0;
		mycharacter_skill_id = 0;
		affinity_id = 0;
		text = string.Empty;
	}
}
  
[System.Serializable]
public class MYCHAR_SKILL_LV_UP {
	public int 		id;
	public int 		mycharacter_id;
	public int 	skill_tree_id;
	public int		level_up_subject_id;
	public int		value;
	public int 	mycharacter_skill_id;
	public int 	passive_skill_id;
	public int 	delete_passive_skill_id;
	public string 		text;
	public MYCHAR_SKILL_LV_UP() {
		id = 0;
		mycharacter_id = 0;
		skill_tree_id = 0;
		level_up_subject_id = 0;
		value = 0;
		mycharacter_skill_id = 0;
		passive_skill_id = 0;
		delete_passive_skill_id = 0;
		text = string.Empty;
	}
}

[System.Serializable]
public class MYCHAR_SKILL_TREE_ITEM{
	public int 		id;
	public int 		mycharacter_id;
	public int 		skill_tree_id;
	public int[] item_type		;
	/// <summary>
	/// This is an instance field, not a const. Its initializer runs before the constructor body, so
	/// item_type, item_id and count are each created with length 10. Assigning ITEM_MAX later does
	/// not resize arrays that are already allocated.
	/// </summary>
	public int ITEM_MAX = 10;
	public int[] item_id	;
	public int		[]count;
	public int		charge_item_count;
	public string 		text; 
	public MYCHAR_SKILL_TREE_ITEM() {
		id = 0;
		mycharacter_id = 0;
		skill_tree_id = 0;
		// All three arrays get the same ITEM_MAX length, so on a fresh record indexes 0 to 9 are
		// valid in each of them.
		item_type = new int[ITEM_MAX];
		item_id = new int[ITEM_MAX];
		count = new int[ITEM_MAX];
		charge_item_count = 0;
		text = string.Empty;
	}
} 

[System.Serializable]
public class MYCHAR_SKILL_TREE_MASTER{
	public int 		id;
	public int 		tree_id;
	public int		level;
	public int	diverge_id;
	public int		diverge_tree_id;
	public int		diverge_level;
	public string 		text; 
	public MYCHAR_SKILL_TREE_MASTER() {
		id = 0;
		tree_id = 0;
		level = 0;
		diverge_id = 0;
		diverge_tree_id = 0;
		diverge_level = 0;
		text = string.Empty;
	}
}

[System.Serializable]
public class SKILL{
	public int		id;
	public string name;
	public int 		skill_type;
	public int subject_type;
	public int 	range_type;
	/// <summary>
	/// This is a float here, but SKILL_ABNORMAL declares range_rate and persistency_rate as int, so
	/// copying from SKILL into it needs an explicit cast.
	/// </summary>
	public float range_rate;
	public int 	range_from;
	public int	range_to;
	public float count_rate;
	public int count_from;
	public int count_to;
	public int		influence_place;
	public int 		property_id;
	public int 	machine_group_id;
	public int 	effect_type;
	public int base_value;
	public int 	max_value;
	public float persistency_rate;
	public int persistency_from;
	public int 		persistency_to;
	public string 		text;
	public SKILL() {
		id = 0;
		name = string.Empty;
		skill_type = 0;
		subject_type = 0;
		range_type = 0;
		range_rate = 0;
		range_from = 0;
		range_to = 0;
		count_rate = 0;
		count_from = 0;
		count_to = 0;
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
public class CARD_SKILL{
	public int		id;
	public int 		skill_id;
	public int 		skill_type;
	public int		subject_type;
	public string name;
	public int 		level_up_flag;
	public int	skill_card_grow_type;
	public string table_name;
	public int 		target_id;
	public int 	effect_type_id;
	public string 		explain;
	public CARD_SKILL() {
		id = 0;
		skill_id = 0;
		skill_type = 0;
		subject_type = 0;
		name = string.Empty;
		level_up_flag = 0;
		skill_card_grow_type = 0;
		table_name = string.Empty;
		target_id = 0;
		effect_type_id = 0;
		explain = string.Empty;
	}
}
