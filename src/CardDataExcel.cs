/*
 * Five serializable master-data records: card data, card experience, growth price, sale price and
 * level compensation. Each constructor assigns every field, ints to zero and strings to empty, so
 * a new record has no null text. They are plain field holders with no methods linking them. Shared
 * names such as level_type and lv are bare ints and are not looked up anywhere here.
 */
using UnityEngine;
using System;


/// <summary>
/// データフォーマット
/// </summary>
[System.Serializable]
public class CARD_DATA{
	public int		id;
	public string 	name;
	public string 	text;
	public int		card_machine_id;
	public int		card_character_id;
	public int 		property_id;
	public int 		rarity_id;
	public int 		card_category_id;
	public int 		level_type;
	public int 		base_exp;
	public int 		base_coin;
	public int 		base_offense_power;
	public int 		base_recuperative_power;
	public int 		base_hp;
	public int 		deck_cost;
	public int 		skill_id;
	public int 		evolution_flag;
	public int 		material_flag;
	public int 		collaboration_flag;
	public int 		voice;
	public CARD_DATA() {
		id = 0;
		name = string.Empty;
		text = string.Empty;
		card_machine_id = 0;
		card_character_id = 0;
		property_id = 0;
		rarity_id = 0;
		card_category_id = 0;
		level_type = 0;
		base_exp = 0;
		base_coin = 0;
		base_offense_power = 0;
		base_recuperative_power = 0;
		base_hp = 0;
		deck_cost = 0;
		skill_id = 0;
		evolution_flag = 0;
		material_flag = 0;
		collaboration_flag = 0;
		voice = 0;
	}
}
/// <summary>
/// CARD_EXP, GROW_PRICE, SALE_PRICE and LV_COMPENSATION hold only ints, so their constructors write
/// the same zero the runtime already gives.
/// </summary>
[System.Serializable]
public class CARD_EXP{
	public int 		id;
	public int 		level_type;
	public int 	level;
	public int 	exp;
	public int 	total_exp;
	public CARD_EXP() {
		id = 0;
		level_type = 0;
		level = 0;
		exp = 0;
		total_exp = 0;
	}
}
[System.Serializable]
public class GROW_PRICE{
	public int	id;
	public int	lv;
	public int	needCoin;
	public GROW_PRICE() {
		id = 0;
		lv = 0;
		needCoin = 0;
	}
}
[System.Serializable]
public class SALE_PRICE{
	public int	id;
	public int	rarety;
	public int	lv;
	public int	getCoin;
	public SALE_PRICE() {
		id = 0;
		rarety = 0;
		lv = 0;
		getCoin = 0;
	}
}
[System.Serializable]
public class LV_COMPENSATION{
	public int	id;
	public int	growType;
	public int	lv;
	public int	atComp;
	public int	dfComp;
	public LV_COMPENSATION() {
		id = 0;
		growType = 0;
		lv = 0;
		atComp = 0;
		dfComp = 0;
	}
}
