using UnityEngine;
using System;

/// <summary>
/// ガチャデータクラス
/// </summary>
[System.Serializable]
public class GACHA{
	/// <summary>
	/// Enum of master data type
	/// </summary>
	public enum MASTER_TYPE{
		/// <summary>
		/// INIT, FRIEND, FRIEND10 and BUTTLE have fixed numbers. NIJI..TICKET take 1..4 implicitly,
		/// so inserting a member before TICKET shifts those values only.
		/// </summary>
		NONE = 0,
		NIJI,				// 虹1回
		NIJI10, 			// 虹10回
		NIJI_TICKET, 		// 虹チケット1回
		TICKET, 			// ステップアップガチャ
		INIT = 7, 			// 初回
		FRIEND = 10, 		// フレンド1回
		FRIEND10 = 11, 		// フレンド10回
		BUTTLE = 20, 		// バトル
	}

	/// <summary>
	/// ID
	/// </summary>
	public int id;

	/// <summary>
	/// ガチャグループID
	/// </summary>
	public int gacha_group_id;

	/// <summary>
	/// タイプID
	/// </summary>
	public int type_id;

	/// <summary>
	/// レアリティグループID
	/// </summary>
	public int rarity_group_id;

	/// <summary>
	/// デフォルトフラグ
	/// </summary>
	public int default_flag;

	/// <summary>
	/// 料金タイプ
	/// </summary>
	public int pay_type;

	/// <summary>
	/// 優先順位
	/// </summary>
	public int priorty;

	/// <summary>
	/// 名前
	/// </summary>
	public string name;

	/// <summary>
	/// 説明
	/// </summary>
	public string description;

	/// <summary>
	/// 画像管理ID
	/// </summary>
	public int picture_id;

	/// <summary>
	/// 消費アイテムカテゴリID
	/// </summary>
	public int cost_item_category_id;

	/// <summary>
	/// 値段
	/// </summary>
	public int cost;

	/// <summary>
	/// 制限フラグ
	/// </summary>
	public int limitation_flag;

	/// <summary>
	/// 制限「N回分」
	/// </summary>
	public int limitation_cost;

	/// <summary>
	/// 開始日
	/// </summary>
	public string start_date;

	/// <summary>
	/// 終了日
	/// </summary>
	public string end_date;

	/// <summary>
	/// アクティブフラグ
	/// </summary>
	public int active_flag;

	/// <summary>
	/// Store to zero value
	/// </summary>
	public GACHA() {
		// Zeroes every field. Text and date fields start as empty strings, never null.
		id = 0;
		gacha_group_id = 0;
		type_id = 0;
		rarity_group_id = 0;
		default_flag = 0;
		pay_type = 0;
		priorty = 0;
		name = string.Empty;
		description = string.Empty;
		picture_id = 0;
		cost_item_category_id = 0;
		cost = 0;
		limitation_flag = 0;
		limitation_cost = 0;
		start_date = string.Empty;
		end_date = string.Empty;
		active_flag = 0;
	}
}
