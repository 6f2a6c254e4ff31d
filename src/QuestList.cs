/*
 * Fills a list of quest or raid rows for the quest menu. The kind set through SetKind decides both
 * what ListDataUpdate loads into dataList from the shared params and which row setter SetObjData
 * calls for each row. The flg field switches quest rows between a summary view and a mission view,
 * and switches live raid rows between a status view and a reward view. Each row is renamed to
 * objName plus a record id, and CompareQuestId orders quests and raids by descending id.
 */
using UnityEngine;

public class QuestList : ListController {
	/// <summary>
	/// Number of mission crowns checked per quest row.
	/// </summary>
	private const int QUEST_MISSION_MAX = 3;
	public enum SELECT_KIND{
		QUEST = 0,
		WEEK_QUEST = 1,
		EVENT_QUEST = 2,
		RAID = 3
	};

	private SELECT_KIND kind;
	public void SetKind(SELECT_KIND k) { kind = k; }

	private int selectDungeon;
	public void SetDungeonNum(int num) { selectDungeon = num; }
	
	/// <summary>
	/// True shows the quest summary. False shows missions and, for live raids, the reward items.
	/// </summary>
	private bool flg = true;
	/// <summary>
	/// Stores the view mode read by the row setters, then calls SortUpdate.
	/// </summary>
	public void ChangeList(bool f) {
		flg = f;
		SortUpdate();
	}

	protected override void SetObjData(Transform obj, int dataNum)
	{
		// The three quest kinds share SetQuestData, which picks the master table by kind itself;
		// any other value only prints a message.
		switch (kind) {
		case SELECT_KIND.QUEST:
			SetQuestData(obj, dataNum);
			break;
		case SELECT_KIND.WEEK_QUEST:
			SetQuestData(obj, dataNum);
			break;
		case SELECT_KIND.EVENT_QUEST:
			SetQuestData(obj, dataNum);
			break;
		case SELECT_KIND.RAID:
			SetRaid(obj, dataNum);
			break;
		default:
			print("SetKind!");
			break;
		}
	}


	protected override void ListDataUpdate()
	{
		switch (kind) {
		case SELECT_KIND.QUEST:
			
			// NowDungeon is treated as 1-based across all maps, so the counts of every earlier map
			// are subtracted to get an index within the current map. For example, with NowMap 3
			// and maps 1 and 2 holding 5 and 4 dungeons, NowDungeon 12 gives 11 - 9 = 2. Any value
			// given through SetDungeonNum is replaced here.
			selectDungeon = Share.get().param.userData.NowDungeon - 1;
			
			//難易度ごとにあるので二次元なのを一次元に変換する
			
			int nowArea = Share.get().param.userData.NowMap - 1;
			if (nowArea > 0) {
				for (int i=0; i <Share.get().param.mapData.Count;i++) {
					int cnt = Share.get().param.mapData[i].dungeonState.Count;
					if (i < nowArea) {
						selectDungeon = selectDungeon - cnt;
					}
				}
			}
			
			Param.DungeonData ddList = Share.get().param.mapData[nowArea].dungeonState[selectDungeon];
			
			// Sorts the shared quest list in place by descending questId, then keeps only quests
			// whose mode equals NowLevel.
			ddList.questData.Sort((a, b) => (b.questId - a.questId));
			for (int i=0; i < ddList.questData.Count;i++) {
				Param.QuestData qd = ddList.questData[i];
				
				if (qd.mode == Share.get().param.userData.NowLevel) {
					dataList.Add(qd);
				}
			}
			break;
		case SELECT_KIND.WEEK_QUEST:
			// Week and event kinds both read eventQuestData, adding a new QuestData built from
			// each entry rather than the entry itself.
			for (int i=0; i < Share.get().param.eventQuestData.questData.Count;i++) {
				Param.QuestData qd = new Param.QuestData(Share.get().param.eventQuestData.questData[i]);
				dataList.Add(qd);
			}
			
			break;
		case SELECT_KIND.EVENT_QUEST:
			for (int i=0; i <Share.get().param.eventQuestData.questData.Count;i++) {
				Param.QuestData qd = new Param.QuestData(Share.get().param.eventQuestData.questData[i]);
				dataList.Add(qd);
			}
			break;
			
		case SELECT_KIND.RAID:
			// Raids are added as new RaidData built from each entry of raidDataList.
			for(int i=0;i<Share.get().param.raidDataList.Count;i++) {
				Param.RaidData rd = new Param.RaidData(Share.get().param.raidDataList[i]);
				dataList.Add(rd);
			}
			break;
		}
	}
	
	private void SetQuestData(Transform obj,int dataNum)
	{
		Param.QuestData qd = (Param.QuestData)dataList[dataNum];
		// The quest master lookup happens for every kind. For week and event quests, the event
		// master then replaces each value, with its point used as stamina.
		QUEST qd_master = Share.get().dataTableManager.GetQuestMaster(qd.questId);
		
		int dataMasterId = qd_master.id;
		string dataMasterName = qd_master.name;
		int dataMasterMissionSummaryId = qd_master.mission_summary_id;
		int dataMasterStamina = qd_master.stamina;
		int dataMasterStageCount = qd_master.stage_count;
		int dataMasterQuestLevel = qd_master.quest_level;
		if (kind == SELECT_KIND.WEEK_QUEST || kind == SELECT_KIND.EVENT_QUEST) {
			EVENT_QUEST eq_master = Share.get().dataTableManager.GetEventQuestMaster(qd.questId);
			dataMasterId = eq_master.id;
			dataMasterName = eq_master.name;
			dataMasterMissionSummaryId = eq_master.mission_summary_id;
			dataMasterStamina = eq_master.point;
			dataMasterStageCount = eq_master.stage_count;
			dataMasterQuestLevel = eq_master.quest_level;
		}
		
		// Only one of the quest and challenge sub-objects is active, chosen by flg.
		obj.Find("quest").gameObject.SetActive(flg);
		obj.Find("challenge").gameObject.SetActive(!flg);
		if (flg) {
			// A questId of 0 is stored back on the record as 1.
			if (qd.questId == 0) {
				qd.questId = 1;
			}
			
			obj.Find("quest/name").GetComponent<UILabel>().text = dataMasterName;
			obj.Find("quest/clear").gameObject.SetActive(qd.questStetus == Param.QuestState.CLEAR);
			// A missing mission hides its crown. Otherwise the crown sprite depends on whether
			// MissionList holds a nonzero clear value for that mission id, and a mission absent
			// from MissionList counts as not cleared.
			for (int i = 0;i < QUEST_MISSION_MAX;i++) {
				MISSION m_data = Share.get().dataTableManager.GetQuestMission(dataMasterMissionSummaryId, i);
				if (m_data == null) {
					obj.Find("quest/" + "crown" + (i+1)).gameObject.SetActive(false);
				} 
				else {
					int mission_clear = 0;
					for (int j = 0;j < Share.get().param.MissionList.Count;j++) {
						if (Share.get().param.MissionList[j].id == m_data.id) {
							mission_clear = Share.get().param.MissionList[j].clear;
							break;
						}
					}
					obj.Find("quest/" + "crown" + (i+1)).gameObject.SetActive(true);
					obj.Find("quest/" + "crown" + (i+1)).GetComponent<UISprite>().spriteName= 
						mission_clear!=0?"icon24_crown00":"icon24_crown01";
				}
			}
			obj.Find("quest/Sprite/stamina_num").GetComponent<UILabel>().text = dataMasterStamina.ToString();
			obj.Find("quest/Sprite/stage_num").GetComponent<UILabel>().text = dataMasterStageCount.ToString();
			
			// The level is drawn as tens stars and units stars. Old clones are destroyed and both
			// templates hidden before new copies are made. For level 23, two big stars go at x 0
			// and 20 and three small ones at x 40, 55 and 70.
			Transform starParent = obj.Find("quest/StarParent");
			Transform starBig = starParent.Find("star_10");
			Transform starSmall = starParent.Find("star_01");
			int level = dataMasterQuestLevel;
			int bigNum = level/10;
			int smallNum = level%10;
			
			for (int i = 0; i< starParent.childCount;i++) {
				if (starParent.GetChild(i) == starBig || starParent.GetChild(i) == starSmall) {
					starParent.GetChild(i).gameObject.SetActive(false);
				} 
				else {
					Destroy(starParent.GetChild(i).gameObject);
				}
			}
			for (int i = 0;i < bigNum;i++) {
				Transform obj2 = Instantiate(starBig) as Transform;
				obj2.parent = starParent;
				obj2.localPosition = new Vector2(i*20,0);
				obj2.localScale = Vector2.one;
				obj2.gameObject.SetActive(true);
			}
			for (int i = 0;i < smallNum;i++) {
				Transform obj2 = Instantiate(starSmall) as Transform;
				obj2.parent = starParent;
				obj2.localPosition = new Vector2(bigNum*20+i*15,0);
				obj2.localScale = Vector2.one;
				obj2.gameObject.SetActive(true);
			}
			
			
			obj.name = objName + dataMasterId;
		}
		else {
			// The challenge view uses the same crown rule and also labels each crown with its
			// mission text, with ○ replaced by max_count; a max_count of 5 puts 5 in that place.
			for (int i = 0;i < QUEST_MISSION_MAX;i++) {
				MISSION m_data = Share.get().dataTableManager.GetQuestMission(dataMasterMissionSummaryId, i);
				if (m_data == null) {
					obj.Find("challenge/" + "crown" + (i+1)).gameObject.SetActive(false);
				} 
				else {
					int mission_clear = 0;
					for (int j = 0;j < Share.get().param.MissionList.Count;j++) {
						if (Share.get().param.MissionList[j].id == m_data.id) {
							mission_clear = Share.get().param.MissionList[j].clear;
							break;
						}
					}
					obj.Find("challenge/" + "crown" + (i+1)).gameObject.SetActive(true);
					obj.Find("challenge/" + "crown" + (i+1)).GetComponent<UISprite>().spriteName= 
						mission_clear!=0?"icon24_crown00":"icon24_crown01";
					string missionName = m_data.mission.Replace("○",m_data.max_count.ToString());
					
					obj.Find("challenge/" + "crown" + (i+1) + "/name").GetComponent<UILabel>().text = missionName;
				}
				
			}
			obj.name = objName + dataMasterId;
		}
		
		
	}
	
	/// <summary>
	/// Shows only the quest id as the name in the quest view, or switches to the challenge view
	/// without filling it.
	/// </summary>
	private void SetEventQuest(Transform obj,int dataNum)
	{
		Param.QuestData qd = (Param.QuestData)dataList[dataNum];
		
		if (flg) {
			obj.Find("quest").gameObject.SetActive(true);
			obj.Find("challenge").gameObject.SetActive(false);
			obj.Find("quest/name").GetComponent<UILabel>().text = "id = "+ qd.questId;
			obj.name = objName + qd.questId;
		}
		else {
			obj.Find("quest").gameObject.SetActive(false);
			obj.Find("challenge").gameObject.SetActive(true);
			obj.name = objName + qd.questId;
		}
	}
	
	
	private void SetRaid(Transform obj,int dataNum)
	{
		Param.RaidData rd = (Param.RaidData)dataList[dataNum];
		obj.name = objName+rd.id;
		
		// The first raid row uses a different bar sprite from the rest.
		if (dataNum == 0) {
			obj.Find("raid").GetComponent<UISprite>().spriteName = "bar208112_03";
		}
		else {
			obj.Find("raid").GetComponent<UISprite>().spriteName = "bar208112_02";
		}
		// A locked slot is greyed out, made untappable and labelled with the rank that unlocks it.
		if (rd.release == false) {
			obj.Find("raid").GetComponent<BoxCollider>().enabled = false;
			obj.Find("raid").GetComponent<UISprite>().color = new Color(0.588f,0.588f,0.588f,1.0f);
			
			obj.Find("raid/end").gameObject.SetActive(false);
			obj.Find("raid/rescue").gameObject.SetActive(false);
			obj.Find("raid/balloon").gameObject.SetActive(false);
			obj.Find("raid/raid_name").gameObject.SetActive(false);
			obj.Find("raid/raidcard_item").gameObject.SetActive(false);
			obj.Find("raid/raid_icon").gameObject.SetActive(false);
			
			Transform noItemObj = obj.Find("raid/NoItem");
			noItemObj.gameObject.SetActive(true);
			
			// Rank counts up from 1 and stops at the first rank whose max_reid equals this row
			// index, or at the table length if none matches. For example, if rank 4 is the first
			// with max_reid 2, row 2 shows rank 4.
			int rank = 0;
			while (true) {
				rank++;
				if (rank == Share.get().dataTableManager.userRankTable.Length) {
					break;
				}

				if (dataNum == Share.get().dataTableManager.GetUserRank(rank).max_reid) {
					break;
				}
			}
			noItemObj.GetComponent<UILabel>().text = string.Format("ランク{0}でレイド表示枠解放", rank);
			noItemObj.Find("NoItem").GetComponent<UILabel>().text = string.Empty;
			
		} else {
			// An open slot without a raid shows an empty message. Row 0 is the discovered-raid
			// slot and other rows are rescue-request slots.
			if (rd.relife == false) {
				//発見
				obj.Find("raid").GetComponent<BoxCollider>().enabled = false;
				obj.Find("raid/end").gameObject.SetActive(false);
				obj.Find("raid/rescue").gameObject.SetActive(false);	
				obj.Find("raid/balloon").gameObject.SetActive(false);
				obj.Find("raid/raid_name").gameObject.SetActive(false);
				obj.Find("raid/raidcard_item").gameObject.SetActive(false);
				obj.Find("raid/raid_icon").gameObject.SetActive(false);
				
				Transform noItemObj = obj.Find("raid/NoItem");
				noItemObj.gameObject.SetActive(true);
				
				if (dataNum == 0) {
					noItemObj.GetComponent<UILabel>().text = "現在、発見したレイドはいません";
					noItemObj.Find("NoItem").GetComponent<UILabel>().text = "[発見レイド枠]";
				}
				else {
					noItemObj.GetComponent<UILabel>().text = "現在、救援要請はありません";
					noItemObj.Find("NoItem").GetComponent<UILabel>().text = "[救援要請枠]";
				}
			} 
			else {
				obj.Find("raid/raid_icon").gameObject.SetActive(true);
				int iconNum = Share.get().dataTableManager.GetEnemyMaster(rd.enemyId).enemy_picture_id;
				
				GameUtility.SetRaidTexture(iconNum, obj.Find("raid/raid_icon").GetComponent<UITexture>());
				// The status view is used when flg is set or when the raid has run out of time or
				// HP, so finished raids never show the reward view.
				if (flg || rd.limit <= 0 || rd.nowHp <= 0) {
					if (rd.request) {
						obj.Find("raid/rescue").gameObject.SetActive(true);	
					}
					else {
						obj.Find("raid/rescue").gameObject.SetActive(false);
					}
					// Finished raids show the end mark, drop the rescue mark set just above, and
					// cannot be tapped.
					if (rd.nowHp <= 0 || rd.limit <= 0) {
						obj.Find("raid/end").gameObject.SetActive(true);
						obj.Find("raid/rescue").gameObject.SetActive(false);
						obj.Find("raid").GetComponent<BoxCollider>().enabled = false;	
					}
					else 
					{
						obj.Find("raid/end").gameObject.SetActive(false);
						obj.Find("raid").GetComponent<BoxCollider>().enabled = true;
					}
					obj.Find("raid/balloon").gameObject.SetActive(false);
					obj.Find("raid/raid_name").gameObject.SetActive(true);
					obj.Find("raid/raid_name").GetComponent<UILabel>().text = rd.name;
					obj.Find("raid/raid_name/discoverer_name").GetComponent<UILabel>().text = "発見者:" + rd.discoverer;
					obj.Find("raid/raid_name/hp_gauge_bg/hp_gauge").GetComponent<UIProgressBar>().value = (float)rd.nowHp / (float)rd.maxHp;
					obj.Find("raid/raid_name/hp_gauge_bg/hp_num").GetComponent<UILabel>().text = rd.nowHp+" / "+rd.maxHp;
					// The hours field is fixed at 0 and limit is split into minutes and seconds,
					// so a limit of 125 shows 00:02:05.
					obj.Find("raid/raid_name/date").GetComponent<UILabel>().text = string.Format("残り時間 {0:D2}:{1:D2}:{2:D2}", 
					                                                                             0, rd.limit/60, rd.limit%60);
					// Of the five icons, the first people are colored and the rest black, so more
					// than five participants still colors only five.
					for (int i = 0;i < 5;i++) {
						if (rd.people > i) {
							obj.Find("raid/raid_name/man"+(i+1)).GetComponent<UISprite>().color = new Color(0f,255f,255f,1f);
						}
						else {
							obj.Find("raid/raid_name/man"+(i+1)).GetComponent<UISprite>().color = new Color(0f,0f,0f,1f);
						}
					}
					obj.Find("raid/raidcard_item").gameObject.SetActive(false);
				} 
				else {
					obj.Find("raid/end").gameObject.SetActive(false);
					obj.Find("raid/balloon").gameObject.SetActive(false);
					obj.Find("raid/rescue").gameObject.SetActive(false);
					obj.Find("raid/raid_name").gameObject.SetActive(false);
					
					obj.Find("raid/raidcard_item").gameObject.SetActive(true);
					obj.Find("raid/raidcard_item").GetComponent<UILabel>().text = rd.name;
					
					// Sorts the items in place by ascending itemDrawId and loads each into the
					// Item slot of the same order, starting at Item1.
					if (rd.itemList != null) {
						rd.itemList.Sort((a, b) => (a.itemDrawId - b.itemDrawId));
						for (int i=0;i < rd.itemList.Count;i++) {
							GameUtility.GetItemImage(rd.itemList[i].itemId, rd.itemList[i].itemType, 
							                         obj.Find(string.Format("raid/raidcard_item/Item" + (i+1))).GetComponent<UITexture>());
						}
					}
				}
			}
		}
	}

	public void QuestSort() {
		// Sorts dataList with CompareQuestId, which casts entries according to the current kind.
		dataList.Sort(CompareQuestId);
	}
	/// <summary>
	/// Quests and raids both sort by descending id. Equal ids and all other kinds return 0.
	/// </summary>
	public int CompareQuestId(object x, object y)
	{
		switch (kind) {
		case SELECT_KIND.QUEST:
			Param.QuestData qd1 = x as Param.QuestData;
			Param.QuestData qd2 = y as Param.QuestData;
			if (qd1.questId > qd2.questId)
			{
				return -1;
			}
			else if (qd1.questId < qd2.questId)
			{
				return 1;
			}
			else
			{
				return 0;
			}
		case SELECT_KIND.RAID:
			Param.RaidData rd1 = x as Param.RaidData;
			Param.RaidData rd2 = y as Param.RaidData;
			if (rd1.id > rd2.id)
			{
				return -1;
			}
			else if (rd1.id < rd2.id)
			{
				return 1;
			}
			else
			{
				return 0;
			}
		default:
			break;
		}
		return 0;
	}
}
