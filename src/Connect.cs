/*
 * Turns server JSON responses into the shared game state under Share.Instance.param. Values read
 * from the JSON are combined with rows looked up through Share.Instance.dataTableManager and
 * SkillUtility. Each Connect method reads whatever subtree the static NetUtility.jsonData points
 * at when it is called, so the caller must set it first. ConnectHone does this itself, pointing it
 * in turn at the "home", "card", "mychar", "deck", "mission" and "item" sections of the response's
 * first element. Order matters there: decks refer to cards and my-characters that have already
 * been parsed. Skill description templates for cards and my-characters are filled in through
 * ChangeSkillText.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Every member is static, so none of this code uses the MonoBehaviour instance or its lifecycle.
/// </summary>
public class Connect : MonoBehaviour
{
	/// <summary>
	/// Tells ConnectPresentBox which list to rebuild: GET fills GiftList, LOG fills GiftLogList.
	/// </summary>
	public enum PRESENT
	{
		GET,
		LOG
	}

	/// <summary>
	/// Has two uses: the highest enemy_id_N slot scanned per wave in ConnectEnemy, and the length
	/// raidDataList is padded up to in ConnectRaidInfo.
	/// </summary>
	private const int ENEMY_COUNT_MAX = 10;

	/// <summary>
	/// Starting drop odds in ConnectEnemy, and also the value the odds go back to when an enemy's
	/// level falls outside an item's level range.
	/// </summary>
	private const int ENEMY_ITEM_DROP_MAX = 100;

    /// <summary>
    /// Expects NetUtility.jsonData to be an array whose first element holds the home sections. When
    /// it returns, NetUtility.jsonData still points at the "item" section and not at the original
    /// root, so a later reader must set it again.
    /// </summary>
    public static void ConnectHone()
    {
		// The root is kept in a local because NetUtility.jsonData is repointed at each section
		// below, and every later section lookup starts from this saved root.
		JSONObject root = NetUtility.jsonData;//Home root
		NetUtility.jsonData = root.list[0].GetField("home");
		ConnectUserData();
		// The ball counts are read while NetUtility.jsonData still points at the "home" section,
		// after ConnectUserData has read its fields from the same object.
		NetUtility.jsonData.GetField(ref Share.Instance.param.userData.comp_ball, "comp_ball", null);
		NetUtility.jsonData.GetField(ref Share.Instance.param.userData.free_ball, "free_ball", null);
		// Cards are parsed before "mychar" and "deck" because ConnectDeckData resolves its slots
		// against CardList and mycharList.
		NetUtility.jsonData = root.list[0].GetField("card");
		ConnectCardData();
		NetUtility.jsonData = root.list[0].GetField("mychar");
		ConnectMycharData();
		NetUtility.jsonData = root.list[0].GetField("deck");
		ConnectDeckData();
		// ConnectMission can return early and keep the existing mission lists, in which case this
		// section's log entries are ignored.
		NetUtility.jsonData = root.list[0].GetField("mission");
		ConnectMission();
		NetUtility.jsonData = root.list[0].GetField("item");
		ConnectItem();
		// get_present is read from the response root, not from one of the sections.
		root.list[0].GetField(ref Share.Instance.param.getPresent, "get_present", null);
		// Computed last, after both ball counts are read. For example, comp_ball 30 and free_ball
		// 20 give diamond 50.
		Share.Instance.param.userData.diamond = Share.Instance.param.userData.comp_ball + Share.Instance.param.userData.free_ball;
	}

    /// <summary>
    /// Reads the profile fields from NetUtility.jsonData, which must already point at the "home"
    /// object. The stamina cap read from the JSON is then replaced by the value from the rank
    /// table.
    /// </summary>
    public static void ConnectUserData()
    {
		JSONObject root = NetUtility.jsonData;//ConnectHome root
		root.GetField(ref Share.Instance.param.userData.nickName, "nickname", null);
        // A string read of a JSON number leaves the field untouched. If nickname is still null
        // after the read, the value is read again as a number and turned back into text.
        if (Share.Instance.param.userData.nickName == null)
        {
			double tmp = 0;
			root.GetField(ref tmp, "nickname", null);
			// The cast to long drops any fraction, so 12345.0 becomes "12345".
			Share.Instance.param.userData.nickName = ((long)tmp).ToString();
        }
		root.GetField(ref Share.Instance.param.userData.lv, "user_rank", null);
		root.GetField(ref Share.Instance.param.userData.exp, "user_exp", null);
		root.GetField(ref Share.Instance.param.userData.stamina, "user_stamina", null);
		root.GetField(ref Share.Instance.param.userData.coin, "user_coin", null);
		root.GetField(ref Share.Instance.param.userData.giftCnt, "present_count", null);
		root.GetField(ref Share.Instance.param.userData.infoCnt, "info", null);
		root.GetField(ref Share.Instance.param.userData.energy, "user_energy", null);
		root.GetField(ref Share.Instance.param.userData.maxStamina, "max_stamina", null);
		root.GetField(ref Share.Instance.param.userData.maxCard, "max_card", null);
		root.GetField(ref Share.Instance.param.userData.maxDeckCnt, "max_deck", null);
		root.GetField(ref Share.Instance.param.userData.followMax, "user_follow", null);
		root.GetField(ref Share.Instance.param.userData.deckcost, "user_deck_cost", null);
		// A rank of 0 or below is looked up as rank 1. For example, lv 0 queries GetUserRank(1),
		// while lv 7 queries GetUserRank(7).
		int id = ((Share.Instance.param.userData.lv <= 0)? 1 : Share.Instance.param.userData.lv);
        // Replaces the max_stamina read from the JSON above, so the rank table is what decides the
        // cap.
        Share.Instance.param.userData.maxStamina = Share.Instance.dataTableManager.GetUserRank(id).max_stamina;
	}

    /// <summary>
    /// Builds one CardData from a card JSON object. Instance fields (id, cid, level, exp, flags)
    /// come from the JSON, and fixed stats come from the card master row for cid. Each crd_sk entry
    /// becomes a Skill. ConnectCardData and ConnectUserDetail both use this.
    /// </summary>
    private static Param.CardData GetCardData(JSONObject dataJson)
    {
		Param.CardData card = new Param.CardData();
		// Starts empty. The first skill that has master data supplies its explain text as the
		// template, and each later skill fills its own placeholders into that same string.
		string skillText = string.Empty;
		int favo = 0;
		dataJson.GetField(ref card.UniqueID, "id", null);
		dataJson.GetField(ref card.No, "cid", null);
		dataJson.GetField(ref card.lv, "crd_lv", null);
		dataJson.GetField(ref favo, "favorite_flag", null);
		// Any nonzero favorite_flag counts as favourite, so 1 and 2 both give true.
		card.Favorite = favo != 0;
		dataJson.GetField(ref card.exp, "card_exp", null);
		dataJson.GetField(ref card.Special, "picup_flag", null);
		dataJson.GetField(ref card.overLimit, "brk_ct", null);
		// The skill loop reads SkillJson.list without a null check, so crd_sk must be present in
		// every card object passed in.
		JSONObject SkillJson = dataJson.GetField("crd_sk");
		// All master lookups below are keyed by card.No, which is why cid has to be read first.
		card.Attribute = Share.Instance.dataTableManager.GetCardData(card.No).property_id;
		card.Rarity = Share.Instance.dataTableManager.GetCardData(card.No).rarity_id;
		card.cost = Share.Instance.dataTableManager.GetCardData(card.No).deck_cost;
		card.Name = Share.Instance.dataTableManager.GetCardData(card.No).name;
		card.MaxHp = Share.Instance.dataTableManager.GetCardData(card.No).base_hp;
		card.AT = Share.Instance.dataTableManager.GetCardData(card.No).base_offense_power;
		// Takes two steps: the card row gives a machine group id, and the group row gives
		// machine_id. The character and category lookups below follow the same pattern.
		card.Models = Share.Instance.dataTableManager.GetMachineGroup(Share.Instance.dataTableManager.GetCardData(card.No).card_machine_id).machine_id;
		card.charctorId = Share.Instance.dataTableManager.GetCharGroup(Share.Instance.dataTableManager.GetCardData(card.No).card_character_id).character_id;
		card.categoryId = (int)Share.Instance.dataTableManager.GetCategoryGroup(Share.Instance.dataTableManager.GetCardData(card.No).card_category_id).chategory_group_id;
		card.GrowType = Share.Instance.dataTableManager.GetCardData(card.No).level_type;
		card.recovery = (int)Share.Instance.dataTableManager.GetCardData(card.No).base_recuperative_power;
		card.type = (Param.CardData.MATERIL_TYPE)Share.Instance.dataTableManager.GetCardData(card.No).material_flag;
		// The loop index i is passed to GetCardSkilDataForSkillId and also decides whether
		// ChangeSkillText fills the main placeholders {0}-{2} (when i is 0) or the secondary ones
		// {3}-{5}.
		for (int i = 0; i < SkillJson.list.Count; i++)
		{
			Param.Skill skill = new Param.Skill();
			SkillJson.list[i].GetField(ref skill.id, "skill_id", null);
			SkillJson.list[i].GetField(ref skill.level, "lv_up_skill_id", null);
			SkillJson.list[i].GetField(ref skill.value, "val", null);
			SkillJson.list[i].GetField(ref skill.influence_place, "influence_place", null);

			// A skill with id 0 only logs a warning. It is not added to card.skill and does not
			// change the text.
			if (skill.id == 0)
			{
				Debug.LogWarning("<color=red>SKILL ID = 0!!! ERROR</color>");
			}
			else
			{
				// Every derived attribute starts at 0. If no master row is found, or table_name
				// matches none of the cases, the skill keeps these zeros.
				int range_type = 0, skill_type = 0, subject_type = 0, probability = 0, turn = 0, effectType = 0, cid = 0;
				CARD_SKILL cardSkill = SkillUtility.GetCardSkilDataForSkillId(skill.id, i);

				int eskillvalue = 0;
				// Only the first non-null explain text is used as the template. Later skills do
				// not replace it.
				if (skillText == string.Empty && cardSkill != null)
				{
					skillText = cardSkill.explain;
				}
					
				// table_name says which master table target_id points into. Each table supplies a
				// different subset of fields: "skill_etc_master" gives no range, subject or turn,
				// and only the abnormal and etc tables give a rate.
				if (skill.id != 0 && cardSkill != null)
				{
					switch (cardSkill.table_name)
					{
						case "skill_master":
							range_type = SkillUtility.GetSkill(cardSkill.target_id).range_type;
							skill_type = SkillUtility.GetSkill(cardSkill.target_id).skill_type;
							subject_type = SkillUtility.GetSkill(cardSkill.target_id).subject_type;
							eskillvalue = SkillUtility.GetSkill(cardSkill.target_id).max_value;
							skill.influence_place = SkillUtility.GetSkill(cardSkill.target_id).influence_place;
							turn = SkillUtility.GetSkill(cardSkill.target_id).persistency_from;
							effectType = SkillUtility.GetSkill(cardSkill.target_id).effect_type;
							break;

						case "skill_abnormal_state_master":
							range_type = SkillUtility.GetSkillAbromal(cardSkill.target_id).range_type;
							skill_type = SkillUtility.GetSkillAbromal(cardSkill.target_id).skill_type;
							subject_type = SkillUtility.GetSkillAbromal(cardSkill.target_id).subject_type;
							probability = SkillUtility.GetSkillAbromal(cardSkill.target_id).rate;
							eskillvalue = SkillUtility.GetSkillAbromal(cardSkill.target_id).max_value;
							skill.influence_place = SkillUtility.GetSkillAbromal(cardSkill.target_id).influence_place;
							turn = SkillUtility.GetSkillAbromal(cardSkill.target_id).persistency_from;
							effectType = SkillUtility.GetSkillAbromal(cardSkill.target_id).effect_type;
							break;

						case "skill_etc_master":
							probability = SkillUtility.GetSkillEtc(cardSkill.target_id).rate;
							skill_type = SkillUtility.GetSkillEtc(cardSkill.target_id).skill_type;
							eskillvalue = SkillUtility.GetSkillEtc(cardSkill.target_id).value;
							cid = SkillUtility.GetSkillEtc(cardSkill.target_id).content_id;
							effectType = SkillUtility.GetSkillEtc(cardSkill.target_id).effect_type;
							break;
					}

					//まだ進化前〜強化がない場合は常に表示させる
					if(cardSkill.level_up_flag == 0)
                    {
						// When level_up_flag is 0, the val sent by the server is replaced by the
						// master max_value. Otherwise the server's val is kept and shown.
						skill.value = eskillvalue;
                    }
				}
				else
				{
					// Reached only when no master row was found for this skill id and position.
					Debug.LogWarning("<color=red>skill.id=" + skill.id + " skillTabl=" + cardSkill + " pos=" + i + "</color>");
				}
				// These are copied whether or not a master row was found, so an unmatched skill
				// gets all zeros.
				skill.range_type = range_type;
				skill.skill_type = skill_type;
				skill.skill_subjectType = subject_type;
				skill.rate = probability;
				skill.turn = turn;
				skill.effect_type = effectType;
				if (cardSkill != null)
				{
					// targetAttribute is always read through SkillUtility.GetSkill, whatever
					// table_name is. When cardSkill is null it keeps its default.
					skill.targetAttribute = SkillUtility.GetSkill(cardSkill.target_id).property_id;
				}

				//決定的な変数の挿入値
				skillText = ChangeSkillText(skillText,
					(i==0 ? true : false),
					skill.value,
					skill.targetAttribute,
					turn,
					card.Attribute);

				// The skill is added after its values have been put into the text, so card.skill
				// lists skills in JSON order, skipping those with id 0.
				card.skill.Add(skill);
			}
		}
        // Holds the template after every skill has filled in its placeholders. It stays empty if
        // no skill had master data.
        card.skillText = skillText;

		return card;
    }

    /// <summary>
    /// Rebuilds CardList from the card array in NetUtility.jsonData. The Deck and Select flags are
    /// not in the card JSON, so they are copied from the old entry with the same UniqueID. Cards
    /// missing from the response are dropped.
    /// </summary>
    public static void ConnectCardData()
    {
		List<Param.CardData> newCards = new List<Param.CardData>();
		JSONObject root = NetUtility.jsonData;//ConnectHome card
		for (int i = 0; i < root.list.Count; i++)
		{
			JSONObject cardJson = root.list[i];
			Param.CardData card = GetCardData(cardJson);
			// Scans the whole old list without breaking, so if old UniqueIDs repeat, the last
			// match wins.
			for (int j = 0; j < Share.Instance.param.CardList.Count; j++)
			{
				if (Share.Instance.param.CardList[j].UniqueID == card.UniqueID)
				{
					card.Deck = Share.Instance.param.CardList[j].Deck;
					card.Select = Share.Instance.param.CardList[j].Select;
				}
			}
			newCards.Add(card);
		}
		// The list is replaced rather than changed in place. haveCard is always the number of
		// cards in the latest response.
		Share.Instance.param.CardList = newCards;
		Share.Instance.param.userData.haveCard = Share.Instance.param.CardList.Count;
	}

    /// <summary>
    /// Rebuilds deckData from the deck array. It needs CardList and mycharList to be filled first,
    /// because slots and my-characters are looked up there by unique id.
    /// </summary>
    public static void ConnectDeckData()
    {
		Share.Instance.param.userData.deckData.Clear();
		JSONObject root = NetUtility.jsonData;//ConnectHome deck
		string keyName = string.Empty;
		int targetCard = 0;
		for (int i = 0; i < root.list.Count; i++)
		{
			
			JSONObject deckJson = root.list[i];
			Param.DeckData deck = new Param.DeckData();
			deckJson.GetField(ref deck.id, "id", null);
			// Slot j is read from key "cid" followed by j+1, so j = 0 reads "cid1". The number of
			// slots comes from deck.card.Length, not from the JSON.
			for (int j = 0; j < deck.card.Length; j++)
			{
				keyName = "cid" + (j + 1);
				deckJson.GetField(ref targetCard, keyName, null);
				// A value of 0 means an empty slot, and that slot keeps its default.
				if (targetCard == 0)
				{
					continue;
				}
				for (int k = 0; k < Share.Instance.param.CardList.Count; k++)
				{
					Param.CardData card = Share.Instance.param.CardList[k];
					if (card.UniqueID == targetCard)
					{
						// The slot holds the same CardData object as CardList, so the Deck flag
						// set next is also visible through CardList.
						deck.card[j] = Share.Instance.param.CardList[k];
						deck.card[j].Deck = true;
						break;
					}
				}
			}
			// The my-character is matched on uniqueID. If nothing matches, deck.mychar keeps its
			// default.
			deckJson.GetField(ref targetCard, "user_mychara_id", null);
			for (int l = 0; l < Share.Instance.param.mycharList.Count; l++)
			{
				if (Share.Instance.param.mycharList[l].uniqueID == targetCard)
				{
					deck.mychar = Share.Instance.param.mycharList[l];
					break;
				}
			}
			Share.Instance.param.userData.deckData.Add(deck);
		}
	}

    public static void ConnectInfoData()
    {
	}

    /// <summary>
    /// Rebuilds mycharList from the my-character array. A null NetUtility.jsonData gives an empty
    /// list. Each ougi is expanded from the MYCHAR_SKILL rows for its skill id and level, and its
    /// long text is filled through ChangeSkillText.
    /// </summary>
    public static void ConnectMycharData()
    {
		Share.Instance.param.mycharList.Clear();
		int loopMax = (NetUtility.jsonData == null) ? 0 : NetUtility.jsonData.list.Count;
		for (int i = 0; i < loopMax; i++)
		{

			Param.Mycharctor chara = new Param.Mycharctor();
			JSONObject dataJson = NetUtility.jsonData.list[i];
			dataJson.GetField(ref chara.uniqueID, "id", null);
			dataJson.GetField(ref chara.id, "chara_id", null);
			dataJson.GetField(ref chara.atk, "offense_pw", null);
			dataJson.GetField(ref chara.def, "def_pw", null);
			dataJson.GetField(ref chara.recov, "recuperative_pw", null);
			dataJson.GetField(ref chara.hp, "hp", null);
			dataJson.GetField(ref chara.level, "total_lv", null);
			// Model and affinity come from the my-character master row for chara_id, not from the
			// JSON.
			chara.models = Share.Instance.dataTableManager.GetMychar(chara.id).main_machine_id;
			chara.affinity = Share.Instance.dataTableManager.GetMychar(chara.id).affinity_id;
			JSONObject skillJson = dataJson.GetField("chara_skill");

			// chara_skill may be missing, a JSON null, or print as "null". In all three cases the
			// character gets no ougi.
			if (skillJson != null && !skillJson.IsNull && skillJson.ToString() != "null")
			{
				for (int j = 0; j < skillJson.list.Count; j++)
				{
					Param.MycharctorOugi ougi = new Param.MycharctorOugi();
					skillJson.list[j].GetField(ref ougi.skill_id, "skill_id", null);
					skillJson.list[j].GetField(ref ougi.level, "level", null);
					MYCHAR_SKILL mycharSkill = Share.Instance.dataTableManager.GetMycharSkill(ougi.skill_id, ougi.level);
					// The row's order becomes ougi.id, which CompareId uses to sort chara.skill.
					ougi.id = mycharSkill.order;
					ougi.property_id = mycharSkill.property_id;
					ougi.name = mycharSkill.name;
					ougi.text = mycharSkill.explain_long;
					int atkId = mycharSkill.target_id;
					// The template is filled by each sub-skill in turn and is only written back to
					// ougi.text after the loop.
					string tmpTxt = ougi.text;

					ougi.sp = mycharSkill.consumer_sp;
					// The value and attribute shown on the ougi come from skill_master through
					// target_id, whatever table the row names.
					ougi.value = SkillUtility.GetSkill(atkId).max_value;
					ougi.attribute = SkillUtility.GetSkill(atkId).property_id;

					// Each row for this skill id and level becomes one Skill. The first row (k =
					// 0) fills {0}-{2} and every later row fills {3}-{5}.
					MYCHAR_SKILL[] mycharSkills = Share.Instance.dataTableManager.GetMycharSkills(ougi.skill_id, ougi.level);
					for (int k = 0; k < mycharSkills.Length; k++)
					{
						Param.Skill skill = new Param.Skill();
						skill.id = ougi.skill_id;
						// Only skill_master and skill_abnormal_state_master rows set this. For an
						// etc row it stays 0, which is what goes into {2} or {5}.
						int persistencyFrom = 0;
						switch (mycharSkills[k].table_name)
						{
							case "skill_master":
								skill.range_type = SkillUtility.GetSkill(mycharSkills[k].target_id).range_type;
								skill.skill_type = SkillUtility.GetSkill(mycharSkills[k].target_id).skill_type;
								skill.skill_subjectType = SkillUtility.GetSkill(mycharSkills[k].target_id).subject_type;
								skill.value = SkillUtility.GetSkill(mycharSkills[k].target_id).max_value;
								skill.influence_place = SkillUtility.GetSkill(mycharSkills[k].target_id).influence_place;
								skill.targetAttribute = SkillUtility.GetSkill(mycharSkills[k].target_id).property_id;
								skill.effect_type = SkillUtility.GetSkill(mycharSkills[k].target_id).effect_type;
								skill.turn = SkillUtility.GetSkill(mycharSkills[k].target_id).persistency_from;
								persistencyFrom = SkillUtility.GetSkill(mycharSkills[k].target_id).persistency_from;
								break;

							case "skill_abnormal_state_master":
								skill.range_type = SkillUtility.GetSkillAbromal(mycharSkills[k].target_id).range_type;
								skill.skill_type = SkillUtility.GetSkillAbromal(mycharSkills[k].target_id).skill_type;
								skill.skill_subjectType = SkillUtility.GetSkillAbromal(mycharSkills[k].target_id).subject_type;
								skill.rate = SkillUtility.GetSkillAbromal(mycharSkills[k].target_id).rate;
								skill.value = SkillUtility.GetSkillAbromal(mycharSkills[k].target_id).max_value;
								skill.influence_place = SkillUtility.GetSkillAbromal(mycharSkills[k].target_id).influence_place;
								skill.targetAttribute = SkillUtility.GetSkillAbromal(mycharSkills[k].target_id).property_id;
								skill.effect_type = SkillUtility.GetSkillAbromal(mycharSkills[k].target_id).effect_type;
								skill.turn = SkillUtility.GetSkillAbromal(mycharSkills[k].target_id).persistency_from;
								persistencyFrom = SkillUtility.GetSkillAbromal(mycharSkills[k].target_id).persistency_from;
								break;

							case "skill_etc_master":
								skill.value = SkillUtility.GetSkillEtc(mycharSkills[k].target_id).value;
								skill.effect_type = SkillUtility.GetSkillEtc(mycharSkills[k].target_id).effect_type;
								skill.rate = SkillUtility.GetSkillEtc(mycharSkills[k].target_id).rate;
								skill.skill_type = SkillUtility.GetSkillEtc(mycharSkills[k].target_id).skill_type;
								break;
						}
						// Attribute is passed as 0, so any {6} in the text becomes
						// Texts.ATTRIBUTE[0].
						tmpTxt = ChangeSkillText(tmpTxt,(k==0 ? true : false),skill.value,skill.targetAttribute,persistencyFrom,0);
						
						ougi.skill.Add(skill);
					}

					//決定的な変数の挿入値
					ougi.text = tmpTxt;
					chara.skill.Add(ougi);
				}
			}

			//アビリティをorder順に並び替えました
			chara.skill.Sort(CompareId);

			// Passive skills keep only skill_id and level. Nothing is looked up from a master
			// table for them.
			skillJson = dataJson.GetField("chara_passive_skill");
			if (skillJson != null && !skillJson.IsNull && skillJson.ToString() != "null")
			{
				for (int j = 0; j < skillJson.list.Count; j++)
				{
					Param.MycharctorPassiveSkill passive = new Param.MycharctorPassiveSkill();
					skillJson.list[j].GetField(ref passive.skill_id, "skill_id", null);
					skillJson.list[j].GetField(ref passive.level, "level", null);
					chara.passiveSkill.Add(passive);
				}
			}
			Share.Instance.param.mycharList.Add(chara);
		}
	}

    /// <summary>
    /// Comparison used to sort a character's ougi by ascending id, which holds the master order.
    /// For example, ids 3 and 1 return 1, so the ougi with id 1 comes first. Both arguments must be
    /// MycharctorOugi, because any other type casts to null and its id is then read.
    /// </summary>
    private static int CompareId(object x, object y)
    {
		Param.MycharctorOugi start = x as Param.MycharctorOugi;
		Param.MycharctorOugi ougi2 = y as Param.MycharctorOugi;
		if (start.id < ougi2.id)
		{
			return -1;
		}
		if (start.id > ougi2.id)
		{
			return 1;
		}
		return 0;
	}

    /// <summary>
    /// Rebuilds the mission lists from the mission master and the server log, but only when no
    /// mission has count above preCount and none has nowClear set. Otherwise it returns at once and
    /// the existing lists and the JSON are both left alone.
    /// </summary>
    public static void ConnectMission()
    {
		List<Param.MissionData> missions = Share.Instance.param.MissionList.FindAll((Param.MissionData x) => (x.count > x.preCount));
		int missionCount = missions.Count;
		if (missionCount > 0)
		{
			return;
		}
		missions = Share.Instance.param.MissionList.FindAll((Param.MissionData x) => (((x.nowClear != false) ? true : false)));
		missionCount = missions.Count;
		if (missionCount > 0)
		{
			return;
		}
		Share.Instance.param.MissionList.Clear();
		Share.Instance.param.MissionLogList.Clear();
		// Ids 1 to missionTabl.Length are requested in order and rows that come back null are
		// skipped. As long as every id returns a row, index k holds mission id k+1, which
		// ConnectChallenge, ConnectEventQuest and the release check below index by.
		for (int i = 0; i < Share.Instance.dataTableManager.missionTabl.Length; i++)
		{
			MISSION misson = Share.Instance.dataTableManager.GetMission(i + 1);
			Param.MissionData mission = new Param.MissionData();
			if (misson != null)
			{
				mission.id = misson.id;
				mission.text = misson.mission;
				mission.categoryId = misson.category_id;
				mission.releaseMissionId = misson.release_mission_id;
				mission.day = 0.0;
				mission.clear = 0;
				mission.nowClear = false;
				// Mission types 0 and 3 start visible and store summary_id as bigCategory. Every
				// other type starts hidden and stores it as summaryId.
				mission.view = misson.mission_type == 0 || misson.mission_type == 3;
				mission.maxCount = misson.max_count;
				mission.missionType = misson.mission_type;
				if (misson.mission_type == 0 || misson.mission_type == 3)
				{
					mission.bigCategory = misson.summary_id;
					mission.summaryId = 0;
				}
				else
				{
					mission.bigCategory = 0;
					mission.summaryId = misson.summary_id;
				}
				Share.Instance.param.MissionList.Add(mission);
			}
		}
		// Each log entry is matched to a mission by mission_id. Entries with ids that are not in
		// the list are ignored.
		for (int j = 0; j < NetUtility.jsonData.list.Count; j++)
		{
			JSONObject logJson = NetUtility.jsonData.list[j];
			int mid = 0;
			logJson.GetField(ref mid, "mission_id", null);
			int listCount = Share.Instance.param.MissionList.Count;
			for (int k = 0; k < listCount; k++)
			{
				if (Share.Instance.param.MissionList[k].id != mid)
				{
					continue;
				}
				int json = 0;
				logJson.GetField(ref json, "mission_id", null);
				logJson.GetField(ref json, "count", null);
				// count and preCount are set to the same value, so a freshly loaded mission never
				// meets the count > preCount condition that stops a rebuild.
				Share.Instance.param.MissionList[k].count = json;
				Share.Instance.param.MissionList[k].preCount = json;
				logJson.GetField(ref json, "end_flag", null);
				Share.Instance.param.MissionList[k].clear = json;
				logJson.GetField(ref json, "item_get_flag", null);
				// Only missions whose reward was taken (item_get_flag 1) go into MissionLogList.
				// Their day is update_at as an OLE Automation date, or stays 0.0 if the text does
				// not parse.
				Share.Instance.param.MissionList[k].getItem = json == 1;
				if (json == 1)
				{
					string item = string.Empty;
					logJson.GetField(ref item, "update_at", null);
					DateTime day = default(DateTime);
					if (DateTime.TryParse(item, out day))
					{
						Share.Instance.param.MissionList[k].day = day.ToOADate();
					}
					Share.Instance.param.MissionLogList.Add(Share.Instance.param.MissionList[k]);
				}
				// Stops after the first match, so each log entry updates one mission at most.
				break;
			}
		}
		// Runs after the server counts and flags are applied. The BeginerCompFlag it leaves is
		// read in the loop below.
		Share.Instance.missionController.missionCheckBeginerComplete();
		int count = Share.Instance.param.MissionList.Count;
		for (int l = 0; l < count; l++)
		{
			// Type 3 missions are hidden until BeginerCompFlag is set.
			if (!Share.Instance.missionController.BeginerCompFlag && Share.Instance.param.MissionList[l].missionType == 3)
			{
				Share.Instance.param.MissionList[l].view = false;
			}
			// A mission with a prerequisite is hidden unless that mission is cleared and its
			// reward taken. For example, releaseMissionId 5 checks index 4, and a clear of 0 or
			// getItem false there hides this mission.
			if (Share.Instance.param.MissionList[l].releaseMissionId != 0)
			{
				int releaseIndex = Share.Instance.param.MissionList[l].releaseMissionId - 1;
				if (Share.Instance.param.MissionList[releaseIndex].clear == 0 || (Share.Instance.param.MissionList[releaseIndex].clear != 0 && !Share.Instance.param.MissionList[releaseIndex].getItem))
				{
					Share.Instance.param.MissionList[l].view = false;
				}
			}
		}
		// The draw list puts cleared missions first and then uncleared ones, each group in
		// ascending id order. For example, ids 3 (cleared), 1 and 2 give the order 3, 1, 2.
		List<Param.MissionData> l2 = Share.Instance.param.MissionList.FindAll((Param.MissionData x) => (x.clear > 0));
		List<Param.MissionData> l3 = Share.Instance.param.MissionList.FindAll((Param.MissionData x) => (x.clear == 0));
		l2.Sort((Param.MissionData x, Param.MissionData y) => (x.id - y.id));
		l3.Sort((Param.MissionData x, Param.MissionData y) => (x.id - y.id));
		Share.Instance.param.MissionDrawList.Clear();
		Share.Instance.param.MissionDrawList.AddRange(l2);
		Share.Instance.param.MissionDrawList.AddRange(l3);
		GameUtility.CheckMissionList();
	}

    /// <summary>
    /// The "challenge" object's keys are mission ids and its values are numbers. A value of 0 sets
    /// clear to 0 and anything else sets it to 2. For example, "4": 1 sets MissionList[3].clear to
    /// 2. Keys and values are read with int.Parse, so non-numeric text throws.
    /// </summary>
    public static void ConnectChallenge()
    {
		JSONObject challenge = NetUtility.jsonData.GetField("challenge");
		int count = challenge.list.Count;
		for (int i = 0; i < count; i++)
		{
			int key = int.Parse(challenge.keys[i]);
			Share.Instance.param.MissionList[key - 1].clear = ((int.Parse(challenge.list[i].ToString()) == 0) ? 0 : 2);
		}
	}

    /// <summary>
    /// Builds a HelperData from one user entry in a follow or helper list. Only card_id and
    /// card_level are filled on its card. The follower argument is stored unchanged, so callers
    /// mark followed users with true.
    /// </summary>
    public static Param.HelperData CreateFollowUser(JSONObject data, bool follower = true)
    {
	    string boad = string.Empty;
		Param.HelperData helper = new Param.HelperData();
		Param.CardData card = new Param.CardData();
		data.GetField(ref helper.id, "user_id", null);
		data.GetField(ref helper.name, "nickname", null);
		// Same fallback as ConnectUserData: a nickname sent as a number is read again as a double
		// and printed without a fraction.
		if (helper.name == null)
        {
			double tmp = 0;
			data.GetField(ref tmp, "nickname", null);
			helper.name = ((long)tmp).ToString();
        }
		data.GetField(ref helper.rank, "user_rank", null);
		data.GetField(ref helper.finalPlay, "active_at", null);
		data.GetField(ref helper.point, "help_count", null);
		data.GetField(ref card.No, "card_id", null);
		data.GetField(ref card.lv, "card_level", null);
		data.GetField(ref helper.mychar.id, "char_id", null);
		data.GetField(ref helper.mychar.level, "total_level", null);
		data.GetField(ref helper.ougiAtt, "char_sk", null);
		data.GetField(ref helper.limitOver, "limitOver", null);
		// cool_down is kept as the raw string from the JSON.
		data.GetField(ref boad, "cool_down", null);
		helper.coolDown = boad;
		helper.cd = card;
		helper.follow = follower;
		return helper;
	}

    /// <summary>
    /// Rebuilds HelperList from the "user_data" array and sorts it with FollowList.CompareDay.
    /// </summary>
    public static void ConnectFollowList()
    {
		JSONObject root = NetUtility.jsonData.GetField("user_data");
		Share.Instance.param.HelperList.Clear();
		for (int i = 0; i < root.list.Count; i++)
		{
			Share.Instance.param.HelperList.Add(CreateFollowUser(root.list[i]));
		}
		Share.Instance.param.HelperList.Sort(FollowList.CompareDay);
	}

    /// <summary>
    /// Rebuilds mapData and modeMax from the "clear" object, then rebuilds HelperList. Each key of
    /// "clear" is a map and its value is an array of quest ids. The array position is taken as the
    /// dungeon_level (mode) that the quest belongs to.
    /// </summary>
    public static void ConnectQuestData()
    {

		JSONObject data = new JSONObject();
		data = NetUtility.jsonData.GetField("clear");
		List<Param.QuestData> mapStaate = new List<Param.QuestData>();
		List<int> mapClearNum = new List<int>();
		int mapCount = 0;
		// Captured before NowMap is changed below, so the NowLevel default applies only when the
		// map was unset on entry.
		bool noMap = Share.Instance.param.userData.NowMap < 0;
		Share.Instance.param.mapData.Clear();
		mapCount = data.keys.Count;
		Share.Instance.param.modeMax = null;
		// One modeMax slot per map key. Each entry is the highest dungeon_level+1 seen on that
		// map.
		Share.Instance.param.modeMax = new int[mapCount];

		int maxDungeon = 0;
		for (int i = 0; i < data.keys.Count; i++)
		{
			// key is parsed but the filter below compares map_id with i+1, so the i-th key is
			// treated as map i+1 whatever its text.
			int key = int.Parse(data.keys[i]);
			JSONObject dungeonData = data.GetField(data.keys[i]);
			int questId = 0;
			for (int j = 0; j < dungeonData.list.Count; j++)
			{
				// Array values are numbers, read through .f and cast to int. After this loop
				// questId holds the last quest id in the array, and maxDungeon is the highest
				// dungeon_id seen in any map processed so far.
				int status = (int)dungeonData.list[j].f;
				QUEST quest = Share.Instance.dataTableManager.GetQuestMaster(status);
				questId = quest.id;
				if (maxDungeon < quest.dungeon_id)
				{
					maxDungeon = quest.dungeon_id;
				}
			}
			List<Param.DungeonData> dungeon = new List<Param.DungeonData>();
			List<Param.QuestData> quest2 = new List<Param.QuestData>();
			// Dungeons 1 to maxDungeon are scanned, and the map_id filter keeps only the quests
			// that belong to this map.
			for (int dungeonIndex = 0; dungeonIndex < maxDungeon; dungeonIndex++)
			{
				Param.DungeonData dungeonStatus = new Param.DungeonData();
				foreach (QUEST item in from x in Share.Instance.dataTableManager.questTabl
				where x.dungeon_id == dungeonIndex + 1
				select x into x
				select x)
				{
					// Quests are skipped if their mode has no entry in the array or their id is
					// above the last listed id. For example, with [105, 203], level-2 quests and
					// ids above 203 are left out.
					if (item.dungeon_level >= dungeonData.list.Count || item.id > questId)
					{
						continue;
					}
					int dungeonId = Share.Instance.dataTableManager.GetQuestDungeon(item.dungeon_id).map_id;
					if (dungeonId == i + 1)
					{
						Param.QuestData dData = new Param.QuestData();
						dData.clearCount = 0;
						if (item.id == dungeonData.list[item.dungeon_level].f)
						{
							// With [105, 203], quest 203 at level 1 is the last mode and becomes
							// RELEASE2, while 105 at level 0 becomes CLEAR. Any other included
							// quest is CLEAR.
							dData.questStetus = ((item.dungeon_level != dungeonData.list.Count - 1) ? Param.QuestState.CLEAR : Param.QuestState.RELEASE2);
						}
						else
						{
							dData.questStetus = Param.QuestState.CLEAR;
						}
						dData.questId = item.id;
						dData.mode = item.dungeon_level;
						dungeonStatus.questData.Add(dData);
						if (Share.Instance.param.modeMax[i] < item.dungeon_level + 1)
						{
							Share.Instance.param.modeMax[i] = item.dungeon_level + 1;
						}
					}
				}
				// Dungeons with no quest for this map are left out, so a position in dungeonState
				// is not a dungeon id.
				if (dungeonStatus.questData.Count != 0)
				{
					dungeon.Add(dungeonStatus);
				}
			}
			Share.Instance.param.mapData.Add(new Param.MapData());
			Share.Instance.param.mapData[i].dungeonState = dungeon;
		}

		Share.Instance.param.mapMax = mapCount;
		// An unset (negative) NowMap becomes mapCount, the last map counted from 1. NowLevel then
		// becomes that map's top mode minus one: modeMax 3 gives NowLevel 2.
		if (Share.Instance.param.userData.NowMap < 0)
		{
			Share.Instance.param.userData.NowMap = mapCount;
		}
		if (noMap)
		{
			Share.Instance.param.userData.NowLevel = Share.Instance.param.modeMax[mapCount - 1] - 1;
		}
		Share.Instance.param.HelperList.Clear();
		// On the first pass (m = 0) helpers come from "follow"."user_data" and are marked as
		// followed. On the second pass they come from "nora" and are marked false. A missing
		// "nora" adds nothing.
		for (int m = 0; m < 2; m++)
		{
			data = ((m != 0) ? NetUtility.jsonData.GetField("nora") : NetUtility.jsonData.GetField("follow").GetField("user_data"));
			if (data != null)
			{
				for (int n = 0; n < data.list.Count; n++)
				{
					Share.Instance.param.HelperList.Add(CreateFollowUser(data.list[n], m == 0));
				}
			}
		}
		Share.Instance.param.HelperList.Sort(FollowList.CompareDay);
	}

    /// <summary>
    /// Reads event fields and quest states. NetUtility.jsonData may be one object or an array of
    /// them. For an array, each element overwrites the same eventQuestData fields, so the last
    /// element's values and quests are the ones kept.
    /// </summary>
    public static void ConnectEventQuest()
    {
		JSONObject questData = new JSONObject();
		if (NetUtility.jsonData.IsArray)
		{
			for (int i = 0; i < NetUtility.jsonData.list.Count; i++)
			{
				NetUtility.jsonData.list[i].GetField(ref Share.Instance.param.eventQuestData.eventId, "event_id", null);
				NetUtility.jsonData.list[i].GetField(ref Share.Instance.param.eventQuestData.displayType, "display_type", null);
				NetUtility.jsonData.list[i].GetField(ref Share.Instance.param.eventQuestData.eventPoint, "event_point", null);
				NetUtility.jsonData.list[i].GetField(ref Share.Instance.param.eventQuestData.eventRanking, "event_ranking", null);
				NetUtility.jsonData.list[i].GetField(ref Share.Instance.param.eventQuestData.end_time, "end_date", null);
				questData = NetUtility.jsonData.list[i].GetField("quest");
			}
		}
		else
		{
			NetUtility.jsonData.GetField(ref Share.Instance.param.eventQuestData.eventId, "event_id", null);
			NetUtility.jsonData.GetField(ref Share.Instance.param.eventQuestData.displayType, "display_type", null);
			NetUtility.jsonData.GetField(ref Share.Instance.param.eventQuestData.eventPoint, "event_point", null);
			NetUtility.jsonData.GetField(ref Share.Instance.param.eventQuestData.eventRanking, "event_ranking", null);
			NetUtility.jsonData.GetField(ref Share.Instance.param.eventQuestData.end_time, "end_date", null);
			questData = NetUtility.jsonData.GetField("quest");
		}
		Share.Instance.param.eventQuestData.questData.Clear();
		// Quest keys are parsed as ints and stored as questId. When a value is an array, it adds
		// one QuestData per element, all with the same questId.
		for (int j = 0; j < questData.list.Count; j++)
		{
			JSONObject questJson = questData.list[j];
			int mapId = int.Parse(questData.keys[j]);
			int npcId = int.Parse(questData.keys[j]);
			int clear = 0;
			if (questJson.IsArray)
			{
				for (int k = 0; k < questJson.list.Count; k++)
				{
					questJson.list[k].GetField(ref clear, "clear", null);
					Param.QuestData quest = new Param.QuestData();
					quest.clearCount = clear;
					// clear 0 gives RELEASE2 and any other value gives CLEAR. The raw number is
					// kept in clearCount.
					quest.questStetus = ((clear != 0) ? Param.QuestState.CLEAR : Param.QuestState.RELEASE2);
					quest.questId = npcId;
					Share.Instance.param.eventQuestData.questData.Add(quest);
					// challenge keys are mission ids. Only a clear of exactly 1 sets the mission's
					// clear to 2, and any other value sets it to 0.
					JSONObject challenge = questJson.list[k].GetField("challenge");
					if (challenge != null)
					{
						for (int l = 0; l < challenge.list.Count; l++)
						{
							for (int m = 0; m < Share.Instance.param.MissionList.Count; m++)
							{
								int missionId = int.Parse(challenge.keys[l]);
								challenge.list[l].GetField(ref clear, "clear", null);
								Share.Instance.param.MissionList[missionId - 1].clear = ((clear != 1) ? 0 : 2);
							}
						}
					}
				}
				continue;
			}
			// The value is a single object here, handled like one element of the array case above.
			questJson.GetField(ref clear, "clear", null);
			Param.QuestData quests = new Param.QuestData();
			quests.clearCount = clear;
			quests.questStetus = ((clear != 0) ? Param.QuestState.CLEAR : Param.QuestState.RELEASE2);
			quests.questId = npcId;
			Share.Instance.param.eventQuestData.questData.Add(quests);
			JSONObject challenges = questJson.GetField("challenge");
			if (challenges == null)
			{
				continue;
			}
			for (int n = 0; n < challenges.list.Count; n++)
			{
				int missionId2 = int.Parse(challenges.keys[n]);
				challenges.list[n].GetField(ref clear, "clear", null);
				Share.Instance.param.MissionList[missionId2 - 1].clear = ((clear != 1) ? 0 : 2);
			}
		}
	}

    /// <summary>
    /// Rebuilds EventRankingList from the "ranking" array in the response's first element. For each
    /// entry's card, only PicId and lv are set.
    /// </summary>
    public static void ConnectEventRanking()
    {
		Share.Instance.param.EventRankingList.Clear();
		JSONObject root = new JSONObject();
		root = NetUtility.jsonData.list[0].GetField("ranking");
		for (int i = 0; i < root.list.Count; i++)
		{

			Param.EventRankingData ranking = new Param.EventRankingData();
			root.list[i].GetField(ref ranking.id, "user_id", null);
			root.list[i].GetField(ref ranking.name, "nickname", null);
            if (ranking.name == null)
            {
				double tmp = 0;
				root.list[i].GetField(ref tmp, "nickname", null);
				ranking.name = ((long)tmp).ToString();
            }
			root.list[i].GetField(ref ranking.userData.rank, "user_rank", null);
			root.list[i].GetField(ref ranking.userData.finalPlay, "active_at", null);
			root.list[i].GetField(ref ranking.userData.mychar.charId, "char_id", null);
			root.list[i].GetField(ref ranking.userData.ougiAtt, "char_sk", null);
			root.list[i].GetField(ref ranking.userData.mychar.level, "total_level", null);
			root.list[i].GetField(ref ranking.userData.cd.PicId, "card_id", null);
			root.list[i].GetField(ref ranking.userData.cd.lv, "card_level", null);
			root.list[i].GetField(ref ranking.rank, "event_ranking", null);
			root.list[i].GetField(ref ranking.point, "event_point", null);
			Share.Instance.param.EventRankingList.Add(ranking);
		}
	}

    /// <summary>
    /// Rebuilds questGameData with one entry per stage. The "stage" object must have keys "1" to
    /// stageCount, each holding "enemy_info" and "drop_item", because missing keys are dereferenced
    /// without a check.
    /// </summary>
    public static void ConnectEnemy(int stageCount)
    {
		Share.Instance.param.questGameData.Clear();
		JSONObject questJson = NetUtility.jsonData.list[0].GetField("stage");
		for (int i = 0; i < stageCount; i++)
		{
			Param.QuestGameData quest = new Param.QuestGameData();
			JSONObject wave = questJson.GetField((i + 1).ToString()).GetField("enemy_info");
			wave.GetField(ref quest.id, "id", null);
			wave.GetField(ref quest.enemy_group_id, "enemy_group_id", null);
			wave.GetField(ref quest.stage_count, "stage_count", null);
			wave.GetField(ref quest.odds, "odds", null);
			wave.GetField(ref quest.text, "text", null);
			// Slots enemy_id_1 to enemy_id_10 are read in order, and the scan stops at the first
			// key that is missing. A slot that is present but set to 0 is skipped without
			// stopping, so enemy_id and enemy_level stay parallel lists of the same length.
			for (int j = 0; j < ENEMY_COUNT_MAX; j++)
			{
				if (wave.GetField("enemy_id_" + (j + 1)) != null)
				{
					int enemyId = 0, enemyLv = 0;
					wave.GetField(ref enemyId, "enemy_id_" + (j + 1), null);
					wave.GetField(ref enemyLv, "enemy_level_" + (j + 1), null);
					if (enemyId != 0)
					{
						quest.enemy_id.Add(enemyId);
						quest.enemy_level.Add(enemyLv);
					}
				}
                else
                {
					break;
                }
			}

			wave = questJson.GetField((i + 1).ToString()).GetField("drop_item");
			for (int j = 0; j < wave.list.Count; j++)
			{
				JSONObject item = wave.list[j];
				// JSON null entries in drop_item are skipped.
				if (item.ToString() == "null")
				{
					continue;
				}
				int odds = ENEMY_ITEM_DROP_MAX;
                int dropId=0;
				item.GetField(ref odds, "drop_odds", null);
                item.GetField(ref dropId, "drop_item_group_id", null);
                // drop_item_group_id is compared with each enemy id. If a matching enemy's level
                // is outside level_from..level_to, odds go back to ENEMY_ITEM_DROP_MAX. For
                // example, level 12 with range 1..10 gives 100.
                for (int k = 0; k < quest.enemy_id.Count; k++)
				{
                    if(quest.enemy_id[k]==dropId)
                    {
                        int minLv=0;
                        int maxLv=0;
						item.GetField(ref minLv, "level_from", null);
						item.GetField(ref maxLv, "level_to", null);
                        if(quest.enemy_level[k] < minLv || quest.enemy_level[k] > maxLv)
                        {
                            odds = ENEMY_ITEM_DROP_MAX;
                        }
                    }
				}
				// param1 holds the drop group id, param2 holds drop_id and id holds target_id.
				Param.ItemData itemSet = new Param.ItemData();
				item.GetField(ref itemSet.param1, "drop_item_group_id", null);
				item.GetField(ref itemSet.count, "count", null);
				item.GetField(ref itemSet.kind, "category_id", null);
				item.GetField(ref itemSet.param2, "drop_id", null);
				item.GetField(ref itemSet.id, "target_id", null);
				quest.item.Add(itemSet);
			}
			Share.Instance.param.questGameData.Add(quest);
		}
	}

    /// <summary>
    /// Rebuilds raidDataList in this order: discovered raids (request false), participated boards,
    /// recruiting boards (both request true), then empty slots up to ENEMY_COUNT_MAX. limit starts
    /// at the rank's max_reid and goes down by one for each board added. It then decides how many
    /// of the empty slots are released.
    /// </summary>
    public static void ConnectRaidInfo()
    {
		bool ontherDate = false;
		// Uses userData.lv as it is, with no clamp to 1 as in ConnectUserData.
		int limit = Share.Instance.dataTableManager.GetUserRank(Share.Instance.param.userData.lv).max_reid;
		Share.Instance.param.raidDataList.Clear();
		JSONObject jsDiscover = NetUtility.jsonData.GetField("discover");
		int discoverCount = ((jsDiscover != null) ? jsDiscover.list.Count : 0);
		int num = 0;
		if (discoverCount != 0)
		{
			ontherDate = true;
		}
		for (int i = 0; i < discoverCount; i++)
		{
			Param.RaidData inv = new Param.RaidData();
			// Discovered raids are numbered by their array position, starting at 0.
			inv.id = i;
			jsDiscover.list[i].GetField(ref inv.raidBossId, "raid_boss_id", null);
			// The boss is the first enemy slot of the enemy group whose id equals the raid boss
			// row's raid_boss_id. If no group matches, enemyId keeps its default and that value is
			// passed to GetEnemyMaster.
			for (int j = 0; j < Share.Instance.dataTableManager.enemyGroupTable.Length; j++)
			{
				ENEMY_GROUP x = Share.Instance.dataTableManager.enemyGroupTable[j];
				if (x.enemy_group_id == Share.Instance.dataTableManager.GetRaidBossTable(inv.raidBossId).raid_boss_id)
				{
					inv.enemyId = x.enemy_id_1;
					inv.lv = x.enemy_level_1;
					break;
				}
			}
			ENEMY boss = Share.Instance.dataTableManager.GetEnemyMaster(inv.enemyId);
			inv.name = boss.name;

			jsDiscover.list[i].GetField(ref inv.discoverer, "nickname", null);
			if (inv.discoverer == null)
			{
				double nameTmp = 0;
				jsDiscover.list[i].GetField(ref nameTmp, "nickname", null);
				inv.discoverer = ((long)nameTmp).ToString();
			}
			jsDiscover.list[i].GetField(ref inv.boardCode, "board_code", null);
			jsDiscover.list[i].GetField(ref inv.limit, "endtime", null);
			jsDiscover.list[i].GetField(ref inv.maxHp, "max_hp", null);
			jsDiscover.list[i].GetField(ref inv.nowHp, "now_hp", null);
			jsDiscover.list[i].GetField(ref num, "entry1", null);
			// people counts the entry1-entry4 fields above 0, plus one more. For example, with
			// entry1 and entry3 set it is 3.
			inv.people += ((num > 0) ? 1f : 0f);
			jsDiscover.list[i].GetField(ref num, "entry2", null);
			inv.people += ((num > 0) ? 1f : 0f);
			jsDiscover.list[i].GetField(ref num, "entry3", null);
			inv.people += ((num > 0) ? 1f : 0f);
			jsDiscover.list[i].GetField(ref num, "entry4", null);
			inv.people += ((num > 0) ? 1f : 0f);
			inv.people += 1f;
			inv.request = false;
			inv.release = true;
			inv.relife = true;

			// drop_item is optional. When it is missing, the raid's itemList stays empty.
			JSONObject jsItem = jsDiscover.list[i].GetField("drop_item");
			int itemCount = ((jsItem != null) ? jsItem.list.Count : 0);
			for (int i2 = 0; i2 < itemCount; i2++)
			{
				Param.RaidItemData data = new Param.RaidItemData();
				jsItem.list[i2].GetField(ref data.itemDrawId, "id", null);
				jsItem.list[i2].GetField(ref data.itemType, "item_type", null);
				jsItem.list[i2].GetField(ref data.itemId, "item_id", null);
				jsItem.list[i2].GetField(ref data.itemCount, "count", null);
				jsItem.list[i2].GetField(ref data.itemOrder, "order", null);
				inv.itemList.Add(data);
			}
			Share.Instance.param.raidDataList.Add(inv);
		}
		// When there are no discoveries, a placeholder with id 0 and relife false takes the first
		// position.
		if (!ontherDate)
		{
			Param.RaidData data2 = new Param.RaidData();
			data2.id = 0;
			data2.request = false;
			data2.release = true;
			data2.relife = false;
			Share.Instance.param.raidDataList.Add(data2);
		}

		//---------------------加入所の取得と作成
		int boardLimit = Share.Instance.dataTableManager.GetUserRank(Share.Instance.param.userData.lv).max_reid;

		int onBoardCount = 0;
        if (boardLimit > 0)
        {
			JSONObject jsBoard = NetUtility.jsonData.GetField("participated");
			int boardIdMax = ((jsBoard != null) ? jsBoard.list.Count : 0);
			num = 0;
			// onBoardCount is declared outside the loop so that the recruiting boards can number
			// their ids after these.
			for (onBoardCount = 0; onBoardCount < boardIdMax; onBoardCount++)
			{

				Param.RaidData inv2 = new Param.RaidData();
				// Participated boards are numbered from 1.
				inv2.id = onBoardCount + 1;
				jsBoard.list[onBoardCount].GetField(ref inv2.raidBossId, "raid_boss_id", null);
				int tableId = Share.Instance.dataTableManager.GetRaidBossTable(inv2.raidBossId).raid_boss_id;
				for (int k = 0; k < Share.Instance.dataTableManager.enemyGroupTable.Length; k++)
				{
					ENEMY_GROUP x2 = Share.Instance.dataTableManager.enemyGroupTable[k];
					if (x2.enemy_group_id == tableId)
					{
						inv2.enemyId = x2.enemy_id_1;
						inv2.lv = x2.enemy_level_1;
						break;
					}
				}
				ENEMY boss2 = Share.Instance.dataTableManager.GetEnemyMaster(inv2.enemyId);
				inv2.name = boss2.name;

				jsBoard.list[onBoardCount].GetField(ref inv2.discoverer, "nickname", null);
				if (inv2.discoverer == null)
				{
					double nameTmp2 = 0;
					jsBoard.list[onBoardCount].GetField(ref nameTmp2, "nickname", null);
					inv2.discoverer = ((long)nameTmp2).ToString();
				}
				jsBoard.list[onBoardCount].GetField(ref inv2.boardCode, "board_code", null);
				jsBoard.list[onBoardCount].GetField(ref inv2.limit, "endtime", null);
				jsBoard.list[onBoardCount].GetField(ref inv2.maxHp, "max_hp", null);
				jsBoard.list[onBoardCount].GetField(ref inv2.nowHp, "now_hp", null);
				jsBoard.list[onBoardCount].GetField(ref num, "entry1", null);
				inv2.people += ((num > 0) ? 1f : 0f);
				jsBoard.list[onBoardCount].GetField(ref num, "entry2", null);
				inv2.people += ((num > 0) ? 1f : 0f);
				jsBoard.list[onBoardCount].GetField(ref num, "entry3", null);
				inv2.people += ((num > 0) ? 1f : 0f);
				jsBoard.list[onBoardCount].GetField(ref num, "entry4", null);
				inv2.people += ((num > 0) ? 1f : 0f);
				inv2.people += 1f;
				inv2.request = true;
				inv2.release = true;
				inv2.relife = true;

				JSONObject jsItem2 = jsBoard.list[onBoardCount].GetField("drop_item");
				int itemCount2 = ((jsItem2 != null) ? jsItem2.list.Count : 0);
				for (int l = 0; l < itemCount2; l++)
				{
					Param.RaidItemData data2 = new Param.RaidItemData();
					jsItem2.list[l].GetField(ref data2.itemDrawId, "id", null);
					jsItem2.list[l].GetField(ref data2.itemType, "item_type", null);
					jsItem2.list[l].GetField(ref data2.itemId, "item_id", null);
					jsItem2.list[l].GetField(ref data2.itemCount, "count", null);
					jsItem2.list[l].GetField(ref data2.itemOrder, "order", null);
					inv2.itemList.Add(data2);
				}

				//レイド上限--;
				limit--;
				Share.Instance.param.raidDataList.Add(inv2);
				// The counter is decreased before the test, so with boardLimit 2 the third board
				// makes it -1 and the loop stops after adding three entries.
				if(--boardLimit < 0)
                {
					break;
				}
			}
        }

		//---------------------募集中の取得と作成
		if (boardLimit > 0)
		{

			// Recruiting boards are read only if the counter is still positive after the
			// participated boards.
			JSONObject jsBoard2 = NetUtility.jsonData.GetField("board");
			int boardIdMax2 = ((jsBoard2 != null) ? jsBoard2.list.Count : 0);
			num = 0;

			for (int inv1 = 0; inv1 < boardIdMax2; inv1++)
			{

				Param.RaidData inv3 = new Param.RaidData();
				// For example, two participated boards leave onBoardCount 2, so the first
				// recruiting board gets id 3.
				inv3.id = inv1 + onBoardCount + 1;
				jsBoard2.list[inv1].GetField(ref inv3.raidBossId, "raid_boss_id", null);
				for (int m = 0; m < Share.Instance.dataTableManager.enemyGroupTable.Length; m++)
				{
					ENEMY_GROUP x3 = Share.Instance.dataTableManager.enemyGroupTable[m];
					if (x3.enemy_group_id == Share.Instance.dataTableManager.GetRaidBossTable(inv3.raidBossId).raid_boss_id)
					{
						inv3.enemyId = x3.enemy_id_1;
						inv3.lv = x3.enemy_level_1;
						break;
					}
				}
				ENEMY boss3 = Share.Instance.dataTableManager.GetEnemyMaster(inv3.enemyId);
				inv3.name = boss3.name;

				jsBoard2.list[inv1].GetField(ref inv3.discoverer, "nickname", null);
				if (inv3.discoverer == null)
				{
					double nameTmp3 = 0;
					jsBoard2.list[inv1].GetField(ref nameTmp3, "nickname", null);
					inv3.discoverer = ((long)nameTmp3).ToString();
				}
				jsBoard2.list[inv1].GetField(ref inv3.boardCode, "board_code", null);
				jsBoard2.list[inv1].GetField(ref inv3.limit, "endtime", null);
				jsBoard2.list[inv1].GetField(ref inv3.maxHp, "max_hp", null);
				jsBoard2.list[inv1].GetField(ref inv3.nowHp, "now_hp", null);
				jsBoard2.list[inv1].GetField(ref num, "entry1", null);
				inv3.people += ((num > 0) ? 1f : 0f);
				jsBoard2.list[inv1].GetField(ref num, "entry2", null);
				inv3.people += ((num > 0) ? 1f : 0f);
				jsBoard2.list[inv1].GetField(ref num, "entry3", null);
				inv3.people += ((num > 0) ? 1f : 0f);
				jsBoard2.list[inv1].GetField(ref num, "entry4", null);
				inv3.people += ((num > 0) ? 1f : 0f);
				inv3.people += 1f;
				inv3.request = true;
				inv3.release = true;
				inv3.relife = true;

				JSONObject jsItem3 = jsBoard2.list[inv1].GetField("drop_item");
				int itemCount3 = ((jsItem3 != null) ? jsItem3.list.Count : 0);
				for (int n = 0; n < itemCount3; n++)
				{
					Param.RaidItemData data3 = new Param.RaidItemData();
					jsItem3.list[n].GetField(ref data3.itemDrawId, "id", null);
					jsItem3.list[n].GetField(ref data3.itemType, "item_type", null);
					jsItem3.list[n].GetField(ref data3.itemId, "item_id", null);
					jsItem3.list[n].GetField(ref data3.itemCount, "count", null);
					jsItem3.list[n].GetField(ref data3.itemOrder, "order", null);
					inv3.itemList.Add(data3);
				}
				limit--;
				Share.Instance.param.raidDataList.Add(inv3);
				if (--boardLimit < 0)
				{
					break;
				}
			}
		}

		//レイド10に補足
		if (Share.Instance.param.raidDataList.Count < ENEMY_COUNT_MAX)
		{
			// Fills the list up to ENEMY_COUNT_MAX. For example, with 4 entries and limit 2, ids 4
			// to 9 are added, and only ids 4 and 5 are released. A limit of 0 or less releases
			// none.
			int sCount = Share.Instance.param.raidDataList.Count;
			for (int o = 0; o < (ENEMY_COUNT_MAX - sCount); o++)
			{
				Param.RaidData data4 = new Param.RaidData();
				data4.id = (int)(sCount + o);
				data4.request = false;
				data4.release = (o < limit);
				data4.relife = false;
				Share.Instance.param.raidDataList.Add(data4);
			}
		}
	}

    /// <summary>
    /// Loads the boss state and participant list from the response's first element. Unless
    /// bDiscover is set, the level is taken from raidDataList at userData.selectRaidId, so
    /// ConnectRaidInfo must already have filled that index.
    /// </summary>
    public static void ConnectRaidBoss(bool bDiscover = false)
    {
		JSONObject root = NetUtility.jsonData.list[0];
		JSONObject jsHelper = NetUtility.jsonData.list[0].GetField("participant");
		root.GetField(ref Share.Instance.param.raidBossData.id, "enemy_id", null);
		root.GetField(ref Share.Instance.param.raidBossData.maxHp, "max_hp", null);
		root.GetField(ref Share.Instance.param.raidBossData.nowHp, "now_hp", null);
		root.GetField(ref Share.Instance.param.raidBossData.timeRimit, "time", null);
		if (!bDiscover)
		{
			Share.Instance.param.raidBossData.lv = Share.Instance.param.raidDataList[Share.Instance.param.userData.selectRaidId].lv;
		}
		// helper and damage are parallel lists that are cleared together. If there is no
		// "participant" array, both stay empty.
		Share.Instance.param.raidBossData.helper.Clear();
		Share.Instance.param.raidBossData.damage.Clear();
		if (jsHelper == null)
		{
			return;
		}
		Share.Instance.param.raidBossData.helper.Clear();
		for (int i = 0; i < jsHelper.Count; i++)
		{
			Param.HelperData helper = new Param.HelperData();
			// Only PicId and lv are filled on this card.
			helper.cd = new Param.CardData();
			int damage = 0;
			JSONObject json = jsHelper[i];
			json.GetField(ref helper.id, "user_id", null);
			json.GetField(ref helper.name, "nickname", null);
            if (helper.name == null)
            {
				double tmp = 0;
				json.GetField(ref tmp, "nickname", null);
				helper.name = ((long)tmp).ToString();
            }
			json.GetField(ref helper.rank, "user_rank", null);
			json.GetField(ref helper.mychar.charId, "char_id", null);
			json.GetField(ref helper.cd.PicId, "card_id", null);
			json.GetField(ref helper.cd.lv, "card_level", null);
			json.GetField(ref helper.mychar.level, "total_level", null);
			json.GetField(ref helper.mychar.atk, "char_sk", null);
			json.GetField(ref damage, "damage", null);
			Share.Instance.param.raidBossData.helper.Add(helper);
			Share.Instance.param.raidBossData.damage.Add(damage);
		}
	}

    /// <summary>
    /// Rebuilds GiftList or GiftLogList, depending on isGet. isHome says whether the fields sit
    /// directly on NetUtility.jsonData (home response) or under its first element.
    /// </summary>
    public static void ConnectPresentBox(PRESENT isGet = PRESENT.GET, bool isHome = false)
    {
		if (isGet == PRESENT.GET)
		{
			Share.Instance.param.GiftList.Clear();
		}
		else
		{
			Share.Instance.param.GiftLogList.Clear();
		}
		int deleteCount = 0;
		JSONObject root;
		if (!isHome)
		{
			root = NetUtility.jsonData.list[0].GetField("present_data");
			NetUtility.jsonData.list[0].GetField(ref deleteCount, "del_cnt", null);
			NetUtility.jsonData.list[0].GetField(ref Share.Instance.param.presentCnt, "present_cnt", null);
		}
		else
		{
			NetUtility.jsonData.GetField(ref deleteCount, "del_cnt", null);
			NetUtility.jsonData.GetField(ref Share.Instance.param.presentCnt, "present_cnt", null);
			root = NetUtility.jsonData.GetField("present_data");
		}
		// Added to the saved total on every call and written to file before parsing. For example,
		// a saved 3 plus del_cnt 2 gives 5.
		Share.Instance.save.presentDeleteCnt += deleteCount;
		Share.Instance.file.Save();
		for (int i = 0; i < root.list.Count; i++)
		{

			Param.giftData gift = new Param.giftData();
			root.list[i].GetField(ref gift.id, "id", null);
			root.list[i].GetField(ref gift.kind, "category_id", null);
			root.list[i].GetField(ref gift.count, "item_cnt", null);
			root.list[i].GetField(ref gift.day, "expiration_at", null);
			root.list[i].GetField(ref gift.text, "text", null);
			root.list[i].GetField(ref gift.param1, "item_id", null);
			if (isGet == PRESENT.GET)
			{
				Share.Instance.param.GiftList.Add(gift);
			}
			else
			{
				Share.Instance.param.GiftLogList.Add(gift);
			}
		}

		// Called once both the list and presentCnt have been updated.
		GameUtility.CheckPresentList();
	}

    /// <summary>
    /// Only copies the success and error counts from a bulk receive response.
    /// </summary>
    public static void ConnectPresentBulkReceive()
    {
		NetUtility.jsonData.list[0].GetField(ref Share.Instance.param.recevCnt, "success_cnt", null);
		NetUtility.jsonData.list[0].GetField(ref Share.Instance.param.butRecevCnt, "error_cnt", null);
	}

    /// <summary>
    /// Rebuilds ItemList from the "item" array and recounts the gacha tickets, which is why all
    /// three counters are reset to 0 first.
    /// </summary>
    public static void ConnectItem()
    {
        Share.Instance.param.ItemList.Clear();
        Share.Instance.param.userData.gachTickt[1] = 0;
        Share.Instance.param.userData.gachTickt[0] = 0;
        Share.Instance.param.userData.normalGachTickt = 0;
        int deleteData = 0;
        NetUtility.jsonData.GetField(ref deleteData, "del_flag", null);
        // Unlike presentDeleteCnt, this is set to 1 rather than added to, and it is saved
        // immediately.
        if (deleteData > 0)
        {
            Share.Instance.save.itemDeleteCnt = 1;
            Share.Instance.file.Save();
        }
        JSONObject itemRoot = NetUtility.jsonData.GetField("item");
        for (int i = 0; i < itemRoot.list.Count; i++)
        {
            JSONObject item = itemRoot.list[i];
            Param.ItemData itemSet = new Param.ItemData();
            item.GetField(ref itemSet.id, "item_id", null);
            item.GetField(ref itemSet.count, "item_count", null);
            itemSet.kind = Share.Instance.dataTableManager.GetItemMaster(itemSet.id).category_id;
            itemSet.name = Share.Instance.dataTableManager.GetItemMaster(itemSet.id).name;
            // gross comes from the item category master, looked up by the item's category_id.
            itemSet.gross = Share.Instance.dataTableManager.GetItemCategoryMaster(Share.Instance.dataTableManager.GetItemMaster(itemSet.id).category_id).gross;

            itemSet.dayLimit = Share.Instance.dataTableManager.GetItemMaster(itemSet.id).limit_flag;

            Share.Instance.param.ItemList.Add(itemSet);
            // Category 7 adds to normalGachTickt, category 9 to gachTickt[1] and category 10 to
            // gachTickt[0]. Counts add up across items of the same category.
            switch (Share.Instance.dataTableManager.GetItemMaster(itemSet.id).category_id)
            {
                case 7:
                    Share.Instance.param.userData.normalGachTickt += itemSet.count;
                    break;
                case 9:
                    Share.Instance.param.userData.gachTickt[1] += itemSet.count;
                    break;
                case 10:
                    Share.Instance.param.userData.gachTickt[0] += itemSet.count;
                    break;
            }
        }
	}

    /// <summary>
    /// Fills userDetailData for a user profile: name, rank, cost, one deck rebuilt at index 0 and
    /// the deck's my-character. It does nothing if NetUtility.jsonData is null. cool_down is read
    /// only when coolDownCheck is set.
    /// </summary>
    public static void ConnectUserDetail(bool coolDownCheck = false)
    {
		if (NetUtility.jsonData == null)
		{
			return;
		}
		NetUtility.jsonData.GetField(ref Share.Instance.param.userDetailData.showId, "show_id", null);
		NetUtility.jsonData.GetField(ref Share.Instance.param.userDetailData.user.nickName, "nickname", null);
		if (Share.Instance.param.userDetailData.user.nickName == null)
		{
			double num = 0.0;
			NetUtility.jsonData.GetField(ref num, "nickname", null);
			Share.Instance.param.userDetailData.user.nickName = ((long)num).ToString();
		}
		NetUtility.jsonData.GetField(ref Share.Instance.param.userDetailData.user.lv, "rank", null);
		NetUtility.jsonData.GetField(ref Share.Instance.param.userDetailData.user.deckcost, "cost", null);
		NetUtility.jsonData.GetField(ref Share.Instance.param.userDetailData.userId, "user_id", null);
		int id = 0;
		JSONObject deckRoot = NetUtility.jsonData.GetField("deck");
		// This id picks the matching entry from "mychar_info" further down.
		deckRoot.GetField(ref id, "user_mycharacter_id", null);
		Share.Instance.param.userDetailData.user.deckData.Clear();
		Share.Instance.param.userDetailData.user.deckData.Add(new Param.DeckData());
        if (coolDownCheck)
        {
			NetUtility.jsonData.GetField(ref Share.Instance.param.userDetailData.coolDown, "cool_down", null);
		}
		// Deck slots are read from keys "1" to card.Length. A missing key or a JSON false gives a
		// null slot, and anything else is parsed with GetCardData.
		for (int i = 0; i < Share.Instance.param.userDetailData.user.deckData[0].card.Length; i++)
		{
			JSONObject cardRoot = deckRoot.GetField((i + 1).ToString());
			if (cardRoot != null)
			{
				if (cardRoot.IsBool && !cardRoot.b)
				{
					Share.Instance.param.userDetailData.user.deckData[0].card[i] = null;
					continue;
				}
				Param.CardData card = GetCardData(cardRoot);
				Share.Instance.param.userDetailData.user.deckData[0].card[i] = card;
			}
			else
			{
				Share.Instance.param.userDetailData.user.deckData[0].card[i] = null;
			}
		}
		// Only entries whose chara_id equals the deck's id are used. If several match, the last
		// one's character is kept.
		deckRoot = NetUtility.jsonData.GetField("mychar_info");
		for (int j = 0; j < deckRoot.list.Count; j++)
		{
			int deckChara = 0;
			deckRoot.list[j].GetField(ref deckChara, "chara_id", null);
			if (deckChara != id)
			{
				continue;
			}
			Param.Mycharctor chara = new Param.Mycharctor();
			chara.id = id;
			deckRoot.list[j].GetField(ref chara.atk, "offense_pw", null);
			deckRoot.list[j].GetField(ref chara.def, "def_pw", null);
			deckRoot.list[j].GetField(ref chara.recov, "recuperative_pw", null);
			deckRoot.list[j].GetField(ref chara.hp, "hp", null);
			deckRoot.list[j].GetField(ref chara.level, "total_lv", null);
			chara.models = Share.Instance.dataTableManager.GetMychar(chara.id).main_machine_id;
			chara.affinity = Share.Instance.dataTableManager.GetMychar(chara.id).affinity_id;
			JSONObject skillJson = deckRoot.list[j].GetField("chara_skill");

			if (skillJson != null && !skillJson.IsNull && skillJson.ToString() != "null")
			{
				for (int k = 0; k < skillJson.list.Count; k++)
				{
					Param.MycharctorOugi ougi = new Param.MycharctorOugi();
					skillJson.list[k].GetField(ref ougi.skill_id, "skill_id", null);
					skillJson.list[k].GetField(ref ougi.level, "level", null);
					MYCHAR_SKILL mycharSkill = Share.Instance.dataTableManager.GetMycharSkill(ougi.skill_id, ougi.level);
					ougi.id = mycharSkill.order;
					ougi.property_id = mycharSkill.property_id;
					ougi.name = mycharSkill.name;
					ougi.text = mycharSkill.explain_long;

					int atkId = mycharSkill.target_id;
					// Unlike ConnectMycharData, the text is filled by replacing a run of five ○
					// with the first row's value, not through ChangeSkillText. A text with a
					// single ○ passes the check but is left as it is.
					if (ougi.text.IndexOf("○") >= 0)
					{
						switch (mycharSkill.table_name)
						{
							case "skill_master":
								ougi.text = ougi.text.Replace("○○○○○", SkillUtility.GetSkill(atkId).max_value.ToString());
								break;

							case "skill_abnormal_state_master":
								ougi.text = ougi.text.Replace("○○○○○", SkillUtility.GetSkillAbromal(atkId).max_value.ToString());
								break;

							case "skill_etc_master":
								ougi.text = ougi.text.Replace("○○○○○", SkillUtility.GetSkillEtc(atkId).value.ToString());
								break;
						}
					}
					ougi.sp = mycharSkill.consumer_sp;

					MYCHAR_SKILL[] mycharSkills = Share.Instance.dataTableManager.GetMycharSkills(ougi.skill_id, ougi.level);
					for (int l = 0; l < mycharSkills.Length; l++)
					{

						Param.Skill skill = new Param.Skill();
						skill.id = ougi.skill_id;
						// Compared with ConnectMycharData, etc rows here also store content_id.
						switch (mycharSkills[l].table_name)
						{
							case "skill_master":
								skill.range_type = SkillUtility.GetSkill(mycharSkills[l].target_id).range_type;
								skill.skill_type = SkillUtility.GetSkill(mycharSkills[l].target_id).skill_type;
								skill.skill_subjectType = SkillUtility.GetSkill(mycharSkills[l].target_id).subject_type;
								skill.value = SkillUtility.GetSkill(mycharSkills[l].target_id).max_value;
								skill.influence_place = SkillUtility.GetSkill(mycharSkills[l].target_id).influence_place;
								skill.targetAttribute = SkillUtility.GetSkill(mycharSkills[l].target_id).property_id;
								skill.effect_type = SkillUtility.GetSkill(mycharSkills[l].target_id).effect_type;
								skill.turn = SkillUtility.GetSkill(mycharSkills[l].target_id).persistency_from;
								break;

							case "skill_abnormal_state_master":
								skill.range_type = SkillUtility.GetSkillAbromal(mycharSkills[l].target_id).range_type;
								skill.skill_type = SkillUtility.GetSkillAbromal(mycharSkills[l].target_id).skill_type;
								skill.skill_subjectType = SkillUtility.GetSkillAbromal(mycharSkills[l].target_id).subject_type;
								skill.rate = SkillUtility.GetSkillAbromal(mycharSkills[l].target_id).rate;
								skill.value = SkillUtility.GetSkillAbromal(mycharSkills[l].target_id).max_value;
								skill.influence_place = SkillUtility.GetSkillAbromal(mycharSkills[l].target_id).influence_place;
								skill.targetAttribute = SkillUtility.GetSkillAbromal(mycharSkills[l].target_id).property_id;
								skill.effect_type = SkillUtility.GetSkillAbromal(mycharSkills[l].target_id).effect_type;
								skill.turn = SkillUtility.GetSkillAbromal(mycharSkills[l].target_id).persistency_from;
								break;

							case "skill_etc_master":
								skill.value = SkillUtility.GetSkillEtc(mycharSkills[l].target_id).value;
								skill.effect_type = SkillUtility.GetSkillEtc(mycharSkills[l].target_id).effect_type;
								skill.rate = SkillUtility.GetSkillEtc(mycharSkills[l].target_id).rate;
								skill.skill_type = SkillUtility.GetSkillEtc(mycharSkills[l].target_id).skill_type;
								skill.value = SkillUtility.GetSkillEtc(mycharSkills[l].target_id).value;
								skill.content_id = SkillUtility.GetSkillEtc(mycharSkills[l].target_id).content_id;
								break;
						}
						ougi.skill.Add(skill);
					}
					chara.skill.Add(ougi);
				}
			}

			Share.Instance.param.userDetailData.user.deckData[0].mychar = chara;
		}
	}

    /// <summary>
    /// Reads friend points, then rebuilds loginBonusList from the bonus table using the claimed
    /// bonus id. Only rows with active_flag 1, type 0 and a date window accepted by
    /// NtpDateTimeCheck are listed. "day_list" is copied into calenderList when present.
    /// </summary>
    public static void ConnectLoginBonus()
    {
        if (NetUtility.jsonData == null)
        {
            return;
        }

		NetUtility.jsonData.GetField(ref Share.Instance.param.userData.dayGetFPoint, "get_ap", null);
		NetUtility.jsonData.GetField(ref Share.Instance.param.userData.friendPoint, "user_ap", null);
		JSONObject idRoot = NetUtility.jsonData.GetField("id_list");
		if (idRoot != null)
		{
			// Only the first id in id_list is used. Its lapsed_days is the day claimed today, and
			// every listed bonus stores this same id.
			int id = int.Parse(idRoot[0].ToString());
			Share.Instance.param.loginBonusList.Clear();
			int getday = Share.Instance.dataTableManager.GetBonus(id).lapsed_days;
			for (int i = 0; i < Share.Instance.dataTableManager.bonusTable.Length; i++)
			{
				Param.LoginBonus bonus = new Param.LoginBonus();
				if (Share.Instance.dataTableManager.bonusTable[i].active_flag == 1 && Share.Instance.dataTableManager.bonusTable[i].type == 0)
				{
					bool date3 = GameUtility.NtpDateTimeCheck(Share.Instance.dataTableManager.bonusTable[i].begin_at, Share.Instance.dataTableManager.bonusTable[i].end_at);
					if (date3)
					{
						bonus.id = id;
						bonus.day = Share.Instance.dataTableManager.bonusTable[i].lapsed_days;
						bonus.itemId = Share.Instance.dataTableManager.bonusTable[i].image_file;
						// With getday 3, the row for day 3 is GET_VIEW, day 5 is DISABLE and day 1
						// is GET.
						if (Share.Instance.dataTableManager.bonusTable[i].lapsed_days == getday)
						{
							bonus.isOpen = Param.LoginBonus.OPEN_STETUS.GET_VIEW;
						}
						else if (getday < Share.Instance.dataTableManager.bonusTable[i].lapsed_days)
						{
							bonus.isOpen = Param.LoginBonus.OPEN_STETUS.DISABLE;
						}
						else
						{
							bonus.isOpen = Param.LoginBonus.OPEN_STETUS.GET;
						}
						
						Share.Instance.param.loginBonusList.Add(bonus);
						// Set only when at least one row is listed, and never cleared here.
						Share.Instance.getLoginBonusFlag = true;
					}
				}
			}
		}
		idRoot = NetUtility.jsonData.GetField("day_list");
		if (idRoot != null)
		{
			Share.Instance.param.calenderList.Clear();
			for (int j = 0; j < idRoot.list.Count; j++)
			{
				// Each day is a JSON number read as float and cast to int.
				Share.Instance.param.calenderList.Add((int)idRoot.list[j].f);
			}
		}
	}

    public static void ConnectPicBook()
    {
        if (NetUtility.jsonData == null)
        {
            return;
        }
		// The previous count is kept before it is overwritten, so callers can compare the two. If
		// get_count is missing, both end up equal.
		Share.Instance.param.picBookNumPre = Share.Instance.param.picBookNum;
		NetUtility.jsonData.list[0].GetField(ref Share.Instance.param.picBookNum, "get_count", null);
	}

	/// <summary>
	/// Fills numbered placeholders in a skill text and returns the new string. The first skill
	/// (mainSkill) fills {0} value, {1} target attribute name and {2} duration. Later skills fill
	/// {3}, {4} and {5} the same way. {6} is always replaced with the attribute name for Attribute.
	/// For example, "{0} damage for {2} turns" with value 1200 and duration 3 becomes "1,200 damage
	/// for 3 turns".
	/// </summary>
	public static string ChangeSkillText(string str, bool mainSkill, int value, int targetAttribute, int persistency_from, int Attribute = 0)
	{
		if (mainSkill)
		{
			if (str.IndexOf("{0}") >= 0)
			{
				// N0 adds group separators and no decimals in the current culture, so 1200 becomes
				// "1,200" under en-US.
				str = str.Replace("{0}", string.Format("{0:N0}", value));
			}
			// Texts.ATTRIBUTE is indexed only when the placeholder is present, so the attribute id
			// needs a valid entry only for texts that use it.
			if (str.IndexOf("{1}") >= 0)
			{
				str = str.Replace("{1}", Texts.ATTRIBUTE[targetAttribute]);
			}
			if (str.IndexOf("{2}") >= 0)
			{
				str = str.Replace("{2}", persistency_from.ToString());
			}
		}
		else
		{
			if (str.IndexOf("{3}") >= 0)
			{
				str = str.Replace("{3}", string.Format("{0:N0}", value));
			}
			if (str.IndexOf("{4}") >= 0)
			{
				str = str.Replace("{4}", Texts.ATTRIBUTE[targetAttribute]);
			}
			if (str.IndexOf("{5}") >= 0)
			{
				str = str.Replace("{5}", persistency_from.ToString());
			}
		}
		// Filled on every call. Once a placeholder has been replaced, later calls find nothing
		// left to change.
		if (str.IndexOf("{6}") >= 0)
		{
			str = str.Replace("{6}", Texts.ATTRIBUTE[Attribute]);
		}
		return str;
	}
}
