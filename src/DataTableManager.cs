/*
 * Keeps the master data tables in memory and fills them from CSV files saved on the device.
 * Setting ChackStart to true resets the load, and Update then spends one frame moving from
 * DATA_START to DATA_LOAD. After that it runs one Loaders entry per frame, each replacing one
 * table field with Load<T>'s result, until all 42 have run; it then sets DATA_COMPLETE and clears
 * chackStart. FileDownLoad fetches a file, saves it where Load will look for it and reports by
 * SendMessage. The Get methods search whatever arrays are loaded at the time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

/// <summary>
/// マスターデータ(CSV)の読み込みと検索.
/// 各テーブルは行クラス名の CSV(例 CARD_DATA.csv)で、ダウンロード時に
/// GetDataSavePath(EncryptStrToIntAes(名前)) へ暗号化して保存されている.
/// CSV は UTF-8、1 行目が列名(行クラスの public フィールド名)、カンマ区切り、
/// カンマ・引用符・改行を含むセルは "" で囲む(中の " は "")、int[] のセルは値を | でつなぐ.
/// ChackStart を true にすると読み込みを始め、Update で 1 フレームに 1 テーブルずつ読む.
/// 全部読めたら dataState が DATA_COMPLETE になる.
/// </summary>
public class DataTableManager : MonoBehaviour
{
	public enum DATA_STATE
	{
		DATA_NONE = 0,		// 読み込み前
		DATA_START,			// 読み込み開始
		DATA_LOAD,			// 読み込み中
		DATA_COMPLETE,		// 読み込み完了
	}

	/// <summary>
	/// Nothing here sets the state back to DATA_NONE. After the first load it stays at
	/// DATA_COMPLETE until a new start.
	/// </summary>
	public DATA_STATE dataState = DATA_STATE.DATA_NONE;
	/// <summary>
	/// Progress is dataCounter out of GetMasterLength(); for example, 21 of 42 means half the
	/// tables are read.
	/// </summary>
	public int dataCounter = 0;		// 読み込んだテーブル数

	private bool chackStart = false;
	/// <summary>
	/// Built once on first use and reused. Its order fixes which table each dataCounter value
	/// loads.
	/// </summary>
	private Action[] loaders = null;

	/// <summary>
	/// Every table starts as an empty array, so lookups before loading give null or an empty result
	/// instead of throwing.
	/// </summary>
	public BONUS[] bonusTable = new BONUS[0];
	public BONUS_CALENDER[] calenderTabl = new BONUS_CALENDER[0];		// period, day の順
	public CARD_DATA[] cardTable = new CARD_DATA[0];
	public CARD_EXP[] cardExpTable = new CARD_EXP[0];
	public CARD_SKILL[] cardSkillTabl = new CARD_SKILL[0];
	public CATEGORY_GROUP[] categoryGroupTable = new CATEGORY_GROUP[0];
	public CHARACTOR_GROUP[] charGroupTable = new CHARACTOR_GROUP[0];
	public ENEMY[] enemyTable = new ENEMY[0];
	public ENEMY_GROUP[] enemyGroupTable = new ENEMY_GROUP[0];
	public ENEMY_GROW[] enemyGrowTabl = new ENEMY_GROW[0];
	public ENEMY_SKILL[] enemySkillTabl = new ENEMY_SKILL[0];
	public ERROR[] errorTable = new ERROR[0];
	public EVENT[] eventTable = new EVENT[0];
	public EVENT_DUNGEON[] eventDungeonTable = new EVENT_DUNGEON[0];
	public EVENT_QUEST[] eventQuestTable = new EVENT_QUEST[0];
	public GACHA[] gachaTable = new GACHA[0];
	public ITEM[] itemTable = new ITEM[0];
	public ITEM_CATEGORY[] itemCategoryTable = new ITEM_CATEGORY[0];
	public ITEM_ISSUE[] itemIssueTable = new ITEM_ISSUE[0];
	public MACHINE[] machineTable = new MACHINE[0];
	public MACHINE_GROUP[] machineGroupTable = new MACHINE_GROUP[0];
	public MISSION[] missionTabl = new MISSION[0];
	public MYCHAR[] mycharTable = new MYCHAR[0];
	public MYCHAR_AFFINITY[] mycharAffinityTabl = new MYCHAR_AFFINITY[0];
	public MYCHAR_PASSIVE[] mycharPassiveTable = new MYCHAR_PASSIVE[0];
	public MYCHAR_SKILL[] mycharSkillTable = new MYCHAR_SKILL[0];
	public MYCHAR_SKILL_LV_UP[] mycharSkillLvUpTabl = new MYCHAR_SKILL_LV_UP[0];
	public MYCHAR_SKILL_TREE_ITEM[] mycharTreeItemTable = new MYCHAR_SKILL_TREE_ITEM[0];
	public MYCHAR_SKILL_TREE_MASTER[] mycharTreeMasterTabl = new MYCHAR_SKILL_TREE_MASTER[0];
	public QUEST[] questTabl = new QUEST[0];
	public QUEST_DUNGEON[] questDungeonTable = new QUEST_DUNGEON[0];
	public QUEST_EVENT_REWARD[] questEventRewardTable = new QUEST_EVENT_REWARD[0];
	public QUEST_EVENT_REWARD_ITEM[] questEventRewardItemTable = new QUEST_EVENT_REWARD_ITEM[0];
	public RAID_BOSS[] raidBossTable = new RAID_BOSS[0];
	public RARITY[] rarityTable = new RARITY[0];
	public SERIAL_CODE[] serialCodeTable = new SERIAL_CODE[0];
	public SHOP[] shopTable = new SHOP[0];
	public SKILL[] skillTabl = new SKILL[0];
	public SKILL_ABNORMAL[] skillAbnormalTabl = new SKILL_ABNORMAL[0];
	public SKILL_CARD_GROW[] skillCardGrpwTabl = new SKILL_CARD_GROW[0];
	public SKILL_ETC[] skillEtdTabl = new SKILL_ETC[0];
	public USER_RANK[] userRankTable = new USER_RANK[0];

	/// <summary>
	/// true にすると最初のテーブルから読み込み直す. 読み終わると false に戻る.
	/// </summary>
	public bool ChackStart
	{
		get { return chackStart; }
		set
		{
			// Setting false only pauses Update and keeps dataState and dataCounter. Setting true,
			// even in the middle of a load, starts again from the first table.
			chackStart = value;
			if (value)
			{
				StateStartSet();
			}
		}
	}

	/// <summary>
	/// 読み込みを最初の状態にする.
	/// </summary>
	public void StateStartSet()
	{
		// This alone does not load anything: Update does nothing until chackStart is also true.
		dataCounter = 0;
		dataState = DATA_STATE.DATA_START;
	}

	/// <summary>
	/// テーブルの数.
	/// </summary>
	public int GetMasterLength()
	{
		// Always 42, the number of Loaders entries; calling this also builds the list if needed.
		return Loaders().Length;
	}

	void Update()
	{
		if (!chackStart)
		{
			return;
		}
		switch (dataState)
		{
		case DATA_STATE.DATA_START:
			// Zeroed again so a load that reaches DATA_START always begins at the first table.
			dataCounter = 0;
			dataState = DATA_STATE.DATA_LOAD;
			break;
		case DATA_STATE.DATA_LOAD:
			// One table per frame spreads the parsing over frames. During a reload each table
			// keeps its old rows until its own entry runs.
			Loaders()[dataCounter]();
			dataCounter++;
			// After the 42nd entry runs, dataCounter is 42 and the load ends.
			if (dataCounter >= GetMasterLength())
			{
				dataState = DATA_STATE.DATA_COMPLETE;
				// Clears the field, not the property, so StateStartSet is not called. From now on
				// Update returns early while dataState stays DATA_COMPLETE.
				chackStart = false;
			}
			break;
		}
	}

	private Action[] Loaders()
	{
		if (loaders == null)
		{
			// Adding a table means adding a field and an entry here; the count and Update follow
			// the list's length.
			loaders = new Action[] {
				() => bonusTable = Load<BONUS>(),
				() => calenderTabl = Load<BONUS_CALENDER>().OrderBy(x => x.period).ThenBy(x => x.day).ToArray(),
				() => cardTable = Load<CARD_DATA>(),
				() => cardExpTable = Load<CARD_EXP>(),
				() => cardSkillTabl = Load<CARD_SKILL>(),
				() => categoryGroupTable = Load<CATEGORY_GROUP>(),
				() => charGroupTable = Load<CHARACTOR_GROUP>(),
				() => enemyTable = Load<ENEMY>(),
				() => enemyGroupTable = Load<ENEMY_GROUP>(),
				() => enemyGrowTabl = Load<ENEMY_GROW>(),
				() => enemySkillTabl = Load<ENEMY_SKILL>(),
				() => errorTable = Load<ERROR>(),
				() => eventTable = Load<EVENT>(),
				() => eventDungeonTable = Load<EVENT_DUNGEON>(),
				() => eventQuestTable = Load<EVENT_QUEST>(),
				() => gachaTable = Load<GACHA>(),
				() => itemTable = Load<ITEM>(),
				() => itemCategoryTable = Load<ITEM_CATEGORY>(),
				() => itemIssueTable = Load<ITEM_ISSUE>(),
				() => machineTable = Load<MACHINE>(),
				() => machineGroupTable = Load<MACHINE_GROUP>(),
				() => missionTabl = Load<MISSION>(),
				() => mycharTable = Load<MYCHAR>(),
				() => mycharAffinityTabl = Load<MYCHAR_AFFINITY>(),
				() => mycharPassiveTable = Load<MYCHAR_PASSIVE>(),
				() => mycharSkillTable = Load<MYCHAR_SKILL>(),
				() => mycharSkillLvUpTabl = Load<MYCHAR_SKILL_LV_UP>(),
				() => mycharTreeItemTable = Load<MYCHAR_SKILL_TREE_ITEM>(),
				() => mycharTreeMasterTabl = Load<MYCHAR_SKILL_TREE_MASTER>(),
				() => questTabl = Load<QUEST>(),
				() => questDungeonTable = Load<QUEST_DUNGEON>(),
				() => questEventRewardTable = Load<QUEST_EVENT_REWARD>(),
				() => questEventRewardItemTable = Load<QUEST_EVENT_REWARD_ITEM>(),
				() => raidBossTable = Load<RAID_BOSS>(),
				() => rarityTable = Load<RARITY>(),
				() => serialCodeTable = Load<SERIAL_CODE>(),
				() => shopTable = Load<SHOP>(),
				() => skillTabl = Load<SKILL>(),
				() => skillAbnormalTabl = Load<SKILL_ABNORMAL>(),
				() => skillCardGrpwTabl = Load<SKILL_CARD_GROW>(),
				() => skillEtdTabl = Load<SKILL_ETC>(),
				() => userRankTable = Load<USER_RANK>(),
			};
		}
		return loaders;
	}

	/// <summary>
	/// path + file の CSV をダウンロードして保存し、obj に ok(失敗は ng)を送る.
	/// </summary>
	public void FileDownLoad(GameObject obj, string ok, string ng, string path, string file)
	{
		StartCoroutine(Download(obj, ok, ng, path, file));
	}

	private IEnumerator Download(GameObject obj, string ok, string ng, string path, string file)
	{
		// The URL is path and file joined with nothing between them, so path must end in its
		// separator.
		WWW www = new WWW(path + file);
		yield return www;
		// On failure nothing is written, so any file saved earlier is kept, and obj receives ng.
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError(www.error + " .. Error:" + path + file);
			obj.SendMessage(ng);
			yield break;
		}
		// The saved name comes from file alone, through the same calls Load uses with the type
		// name. A table only finds its download if file is named like "CARD_DATA.csv".
		Utility.SaveStrAes(DpUtility.GetDataSavePath(Utility.EncryptStrToIntAes(file)), www.text);
		obj.SendMessage(ok);
	}

	//--- 検索: 見つからなければ null ---
	public BONUS GetBonus(int id) { return bonusTable.FirstOrDefault(x => x.id == id); }
	/// <summary>
	/// Each lookup scans its array from the start. With duplicate keys the first row in file order
	/// wins.
	/// </summary>
	public CARD_DATA GetCardData(int id) { return cardTable.FirstOrDefault(x => x.id == id); }
	public CARD_EXP GetCardExp(int levelType, int level) { return cardExpTable.FirstOrDefault(x => x.level_type == levelType && x.level == level); }
	public CATEGORY_GROUP GetCategoryGroup(int groupId) { return categoryGroupTable.FirstOrDefault(x => x.chategory_group_id == groupId); }
	public CHARACTOR_GROUP GetCharGroup(int groupId) { return charGroupTable.FirstOrDefault(x => x.character_group_id == groupId); }
	public ENEMY GetEnemyMaster(int id) { return enemyTable.FirstOrDefault(x => x.id == id); }
	public ERROR GetError(int code) { return errorTable.FirstOrDefault(x => x.error_id == code); }
	public EVENT_DUNGEON GetEventDungeon(int eventId) { return eventDungeonTable.FirstOrDefault(x => x.event_id == eventId); }
	public EVENT GetEventQuest(int id) { return eventTable.FirstOrDefault(x => x.id == id); }
	public EVENT_QUEST GetEventQuestMaster(int id) { return eventQuestTable.FirstOrDefault(x => x.id == id); }
	public GACHA GetGacha(int id) { return gachaTable.FirstOrDefault(x => x.id == id); }
	/// <summary>
	/// Picks by position in the file, not by id; an index outside the table gives null.
	/// </summary>
	public GACHA GetGachaType(int index) { return index >= 0 && index < gachaTable.Length ? gachaTable[index] : null; }
	public GACHA GetGachaTicketType(int typeId, int costItemCategoryId) { return gachaTable.FirstOrDefault(x => x.type_id == typeId && x.cost_item_category_id == costItemCategoryId); }
	public ITEM_CATEGORY GetItemCategoryMaster(int id) { return itemCategoryTable.FirstOrDefault(x => x.id == id); }
	public ITEM_ISSUE GetItemIssue(int id) { return itemIssueTable.FirstOrDefault(x => x.id == id); }
	public ITEM GetItemMaster(int id) { return itemTable.FirstOrDefault(x => x.id == id); }
	public MACHINE GetMachine(int id) { return machineTable.FirstOrDefault(x => x.id == id); }
	public MACHINE_GROUP GetMachineGroup(int groupId) { return machineGroupTable.FirstOrDefault(x => x.machine_group_id == groupId); }
	public MISSION GetMission(int id) { return missionTabl.FirstOrDefault(x => x.id == id); }
	public MYCHAR GetMychar(int id) { return mycharTable.FirstOrDefault(x => x.id == id); }
	public MYCHAR_AFFINITY GetMycharAffinity(int id) { return mycharAffinityTabl.FirstOrDefault(x => x.id == id); }
	public MYCHAR_PASSIVE GetMycharPassive(int skillId, int level) { return mycharPassiveTable.FirstOrDefault(x => x.skill_id == skillId && x.level == level); }
	public MYCHAR_SKILL GetMycharSkill(int skillId, int level) { return mycharSkillTable.FirstOrDefault(x => x.skill_id == skillId && x.level == level); }
	public MYCHAR_SKILL_LV_UP GetMycharSkillLvUp(int mycharId, int treeId) { return mycharSkillLvUpTabl.FirstOrDefault(x => x.mycharacter_id == mycharId && x.skill_tree_id == treeId); }
	public MYCHAR_SKILL_TREE_ITEM GetMycharTreeItem(int mycharId, int treeId) { return mycharTreeItemTable.FirstOrDefault(x => x.mycharacter_id == mycharId && x.skill_tree_id == treeId); }
	public MYCHAR_SKILL_TREE_MASTER GetMycharTreeMaster(int id) { return mycharTreeMasterTabl.FirstOrDefault(x => x.id == id); }
	public QUEST_DUNGEON GetQuestDungeon(int dungeonId) { return questDungeonTable.FirstOrDefault(x => x.dungeon_id == dungeonId); }
	public QUEST_DUNGEON GetQuestDungeon(int dungeonId, int level) { return questDungeonTable.FirstOrDefault(x => x.dungeon_id == dungeonId && x.dungeon_level == level); }
	public QUEST_EVENT_REWARD_ITEM GetQuestEventRewardItem(int rewardId) { return questEventRewardItemTable.FirstOrDefault(x => x.reward_id == rewardId); }
	public QUEST GetQuestMaster(int id) { return questTabl.FirstOrDefault(x => x.id == id); }
	public RAID_BOSS GetRaidBossTable(int id) { return raidBossTable.FirstOrDefault(x => x.id == id); }
	public RARITY GetRarity(int id) { return rarityTable.FirstOrDefault(x => x.id == id); }
	public SERIAL_CODE GetSerialCodeList(int id) { return serialCodeTable.FirstOrDefault(x => x.id == id); }
	/// <summary>ランク rank の行. 最高ランクより上は null.</summary>
	public USER_RANK GetUserRank(int rank) { return userRankTable.FirstOrDefault(x => x.id == rank); }

	//--- 検索: 当てはまる行すべて(無ければ空) ---
	public CATEGORY_GROUP[] GetCategoryGroups(int groupId) { return categoryGroupTable.Where(x => x.chategory_group_id == groupId).ToArray(); }
	/// <summary>
	/// Each call builds a new array; the caller may change it without touching the table.
	/// </summary>
	public MACHINE_GROUP[] GetMachineGroups(int groupId) { return machineGroupTable.Where(x => x.machine_group_id == groupId).ToArray(); }
	public MYCHAR_SKILL[] GetMycharSkills(int skillId, int level) { return mycharSkillTable.Where(x => x.skill_id == skillId && x.level == level).ToArray(); }
	public QUEST_EVENT_REWARD[] GetQuestEventRewards(int eventId) { return questEventRewardTable.Where(x => x.event_id == eventId).ToArray(); }

	/// <summary>
	/// ミッションまとめ summaryId のクエスト・イベント用ミッションのうち index 番目(0 から).
	/// </summary>
	public MISSION GetQuestMission(int summaryId, int index)
	{
		// index counts only rows of this summary with QUEST or EVENT type. For rows typed QUEST,
		// other, EVENT, index 1 is the EVENT row; past the end gives null.
		return missionTabl.Where(x => x.summary_id == summaryId
			&& (x.mission_type == (int)MISSION.TYPE.QUEST || x.mission_type == (int)MISSION.TYPE.EVENT)).ElementAtOrDefault(index);
	}

	/// <summary>
	/// 保存してある T の CSV を読む. ファイルが無い・読めないときは空.
	/// </summary>
	private static T[] Load<T>() where T : new()
	{
		string name = typeof(T).Name + ".csv";
		string path = DpUtility.GetDataSavePath(Utility.EncryptStrToIntAes(name));
		// A missing file gives an empty table without logging anything.
		if (!DpFileUtility.IsFile(path))
		{
			return new T[0];
		}
		try
		{
			List<List<string>> rows = ParseCsv(Utility.LoadStrAes(path));
			// An empty file has no header row, so the table is empty.
			if (rows.Count == 0)
			{
				return new T[0];
			}
			// Header cells are matched to public instance fields by exact, case-sensitive name,
			// after trimming a leading byte-order mark and spaces. Unknown columns give null and
			// are skipped.
			FieldInfo[] columns = rows[0].Select(column => typeof(T).GetField(column.Trim('\uFEFF', ' '), BindingFlags.Public | BindingFlags.Instance)).ToArray();
			T[] table = new T[rows.Count - 1];
			for (int i = 1; i < rows.Count; i++)
			{
				T row = new T();
				// A short row leaves its remaining fields at the defaults from new T(). Cells past
				// the header's width are ignored.
				for (int c = 0; c < columns.Length && c < rows[i].Count; c++)
				{
					if (columns[c] != null)
					{
						columns[c].SetValue(row, ToValue(rows[i][c], columns[c].FieldType));
					}
				}
				table[i - 1] = row;
			}
			return table;
		}
		catch (Exception e)
		{
			// A parse or conversion error anywhere, such as an unsupported field type, empties the
			// whole table rather than keeping the rows read so far.
			Debug.LogError("DataTableManager " + name + " : " + e.Message);
			return new T[0];
		}
	}

	private static object ToValue(string cell, Type type)
	{
		if (type == typeof(string))
		{
			// Strings keep their spaces; every other type is trimmed first.
			return cell;
		}
		if (type == typeof(int[]))
		{
			// An empty cell gives an empty array. "3|5|8" gives {3, 5, 8}, and each part goes
			// through the int path, so a bad part becomes 0.
			if (cell.Length == 0)
			{
				return new int[0];
			}
			return cell.Split('|').Select(x => (int)ToValue(x, typeof(int))).ToArray();
		}
		cell = cell.Trim();
		if (type == typeof(int))
		{
			int value;
			// A failed parse leaves value at 0, so a blank, non-numeric or overflowing cell such
			// as "3000000000" reads as 0 without an error.
			int.TryParse(cell, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
			return value;
		}
		if (type == typeof(long))
		{
			long value;
			long.TryParse(cell, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
			return value;
		}
		if (type == typeof(float))
		{
			float value;
			// InvariantCulture makes "1.5" read the same whatever the device's locale.
			float.TryParse(cell, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
			return value;
		}
		if (type == typeof(bool))
		{
			// Only "1" and "true" in any case count as true; "0", "yes" and an empty cell are
			// false.
			return cell == "1" || string.Compare(cell, "true", true) == 0;
		}
		// Any other field type throws, and Load then returns an empty table.
		throw new NotSupportedException(type.Name);
	}

	/// <summary>
	/// CSV を行とセルに分ける. 空行は飛ばす.
	/// </summary>
	private static List<List<string>> ParseCsv(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				// Inside quotes, commas and line breaks are kept as part of the cell.
				if (c != '"')
				{
					cell.Append(c);
				}
				else if (i + 1 < text.Length && text[i + 1] == '"')
				{
					cell.Append('"');
					i++;
				}
				else
				{
					quoted = false;
				}
			}
			else if (c == '"')
			{
				quoted = true;
			}
			else if (c == ',')
			{
				row.Add(cell.ToString());
				cell.Length = 0;
			}
			else if (c == '\r' || c == '\n')
			{
				// CR LF counts as one line end, so Windows line endings add no blank rows.
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
				{
					i++;
				}
				row.Add(cell.ToString());
				cell.Length = 0;
				// A blank line gives a row of one empty cell, which is dropped. A line such as ","
				// has two cells and is kept.
				if (row.Count > 1 || row[0].Length > 0)
				{
					rows.Add(row);
				}
				row = new List<string>();
			}
			else
			{
				cell.Append(c);
			}
		}
		// Keeps a last line that has no line break after it. A text that ends with a break adds
		// nothing more here.
		if (cell.Length > 0 || row.Count > 0)
		{
			row.Add(cell.ToString());
			rows.Add(row);
		}
		return rows;
	}
}
