/*
 * Looks up card, skill and enemy-skill rows in the shared data tables, works out a card skill's
 * value at a given level, and loads skill effect prefabs. Most lookups scan a table in order and
 * return the pos-th row whose id matches, so pos 0 is the first match and a pos past the last
 * match gives null. Card lookups go card → skill_id → card skill rows → skill rows. Enemy lookups
 * first filter the enemy's skill rows by level and then send the chosen row to the table named in
 * its table_name. Effect prefabs are cached in the asset bundle entry's object list after their
 * first load.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;

/// <summary>
/// スキル処理関連
/// </summary>
public class SkillUtility
{
	/// <summary>The attributes by GameConst.SKILLPROPERTY_ID's numbers; Ave (0) is none.</summary>
	public enum PROPERTY_ID { Ave, Sin, Giko, Taitai, Inyo, Youki }
    /// <summary>
    /// カードスキルデータ一覧取得
    /// </summary>
    public static CARD_SKILL[] GetCardSkilDatas(int cardId) {
        // Returns null when the card is missing; otherwise the loop below always yields an array,
        // which is empty when no card skill row matches.
        CARD_DATA data = Share.Instance.dataTableManager.GetCardData(cardId);
        if (data == null) {
			return null;
		}
        int condtion = 0;
        bool endFlg = false;
        List<CARD_SKILL> list = new List<CARD_SKILL>();
        // Asks for positions 0, 1, 2 and so on until a lookup returns null, so the array holds
        // every matching row in table order; each call rescans the whole table.
        do {
            CARD_SKILL skill = GetCardSkilDataForSkillId(data.skill_id, condtion);
            condtion++;
            if (skill != null) {
                list.Add(skill);
            }
            else {
                endFlg = true;
            }
        } while (!endFlg);

        return list.ToArray();
    }

    /// <summary>
    /// カードスキルデータ取得（カードIDから）
    /// </summary>
    public static CARD_SKILL GetCardSkilData(int cardId, int pos = 0) {
        CARD_DATA data = Share.Instance.dataTableManager.GetCardData(cardId);
        if (data == null)
        {
            return null;
        }

        return GetCardSkilDataForSkillId(data.skill_id, pos);
    }

    /// <summary>
    /// カードスキルデータ取得（スキルIDから）
    /// </summary>
    public static CARD_SKILL GetCardSkilDataForSkillId(int skillId, int pos = 0)
    {
        // Counts matches only, so pos is a position among rows with this skill_id. For example, if
        // matching rows sit at table indices 2, 7 and 9, pos 1 returns index 7 and pos 3 returns
        // null.
        int count = 0;
        for (int i = 0; i < Share.Instance.dataTableManager.cardSkillTabl.Length; ++i)
        {
            if (Share.Instance.dataTableManager.cardSkillTabl[i].skill_id == skillId)
            {
                if (count == pos)
                {
                    return Share.Instance.dataTableManager.cardSkillTabl[i];
                }
                count++;
            }
        }
        return null;
    }

    /// <summary>
    /// スキル内容取得
    /// </summary>
    public static SKILL GetSkill(int target_id, int pos = 0) 
    {
        int count = 0;
        for (int i = 0; i < Share.Instance.dataTableManager.skillTabl.Length; ++i)
        {
            SKILL data = Share.Instance.dataTableManager.skillTabl[i];
            // Null table entries are skipped and are not counted toward pos.
            if (data != null && target_id == data.id)
            {
                if (count == pos)
                {
                    return data;
                }
                count++;
            }
        }
        return null;
    }

    /// <summary>
    /// スキル異常状態内容取得
    /// </summary>
    public static SKILL_ABNORMAL GetSkillAbromal(int target_id, int pos = 0)
    {
        int count = 0;
        for (int i = 0; i < Share.Instance.dataTableManager.skillAbnormalTabl.Length; ++i)
        {
            SKILL_ABNORMAL data = Share.Instance.dataTableManager.skillAbnormalTabl[i];
            if (data != null && target_id == data.id)
            {
                if (count == pos)
                {
                    return data;
                }
                count++;
            }
        }
        return null;
    }

    /// <summary>
    /// スキル固有内容取得
    /// </summary>
    public static SKILL_ETC GetSkillEtc(int target_id, int pos = 0)
    {
        int count = 0;
        for (int i = 0; i < Share.Instance.dataTableManager.skillEtdTabl.Length; ++i)
        {
            SKILL_ETC data = Share.Instance.dataTableManager.skillEtdTabl[i];
            if (data != null && target_id == data.id)
            {
                if (count == pos)
                {
                    return data;
                }
                count++;
            }
        }
        return null;
    }

    /// <summary>
    /// カードスキルから値計算
    /// </summary>
    public static int GetCardSkillValue(int cardID, int level, int pos = 0)
    {
        // The card, its card skill row at pos, and the skill row it targets must all exist,
        // because their fields are read without null checks.
        CARD_SKILL cardSkillData = GetCardSkilData(cardID, pos);

        double skillRange = 0;
        double grow       = 0;
        double oneGrow    = 0;

        int base_value  = 0;
        int max_value   = 0;
        int limit_level = 0;
        int value       = 0;

        SKILL skillData = GetSkill(cardSkillData.target_id);
        skillRange = skillData.max_value - skillData.base_value;

        base_value  = skillData.base_value;
        max_value   = skillData.max_value;

        // Collects every grow row of this card skill's grow type in table order; limit_level ends
        // up as the max_level of the last such row.
        List<SKILL_CARD_GROW> skillDate = new List<SKILL_CARD_GROW>();
        //レートの算出
        
        for (int i = 0; i < Share.Instance.dataTableManager.skillCardGrpwTabl.Length; ++i)
        {
            SKILL_CARD_GROW data = Share.Instance.dataTableManager.skillCardGrpwTabl[i];
            if (cardSkillData.skill_card_grow_type == data.grow_type)
            {
                limit_level = data.max_level;
                skillDate.Add(data);
            }
        }
        // For example, rows (stage 10, coefficient 1) and (stage 20, coefficient 2) give 9*1 +
        // (20/2)*2 = 29: the first row adds (stage-1)*coefficient and the row at list index i adds
        // stage/(i+1)*coefficient.
        for (int i = 0; i < skillDate.Count; ++i )
        {
            SKILL_CARD_GROW data = skillDate[i];
            if (i == 0)
            {
                oneGrow = (oneGrow + (data.stage - 1)) * data.coefficient;
            }
            else
            {
                oneGrow += (((double)data.stage / (double)(i + 1.0f)) * data.coefficient);
            }
        }

        //レベルの計算
        for (int i = 1; oneGrow != 0 && i < level; ++i)
        {
            foreach(SKILL_CARD_GROW skillData2 in Share.Instance.dataTableManager.skillCardGrpwTabl)
            {
                if (cardSkillData.skill_card_grow_type == skillData2.grow_type && skillData2.stage >= i+1)
                {
                    // Continuing the example with base 100 and max 390 (range 290): steps 1 to 9
                    // add floor(290/29*1) = 10 and later steps add 20, so level 5 gives 100 + 40 =
                    // 140.
                    double val = Math.Floor(skillRange / oneGrow * skillData2.coefficient);
                    grow += val;
                    break;
                }
            }
        }
        
        // Level 1 always returns base_value and a level equal to limit_level always returns
        // max_value, whatever grow works out to.
        if (level == 1)
        {
            value = base_value;
        }
        else if (level == limit_level)
        {
            value = max_value;
        }
        else
        {
            value = (int)(grow + base_value);
        }
        
        return value;
    }

    /// <summary>
    /// エネミースキル取得
    /// </summary>
    public static ENEMY_SKILL[] GetEnemySkill(int enemyId, int level) {
        ENEMY enemyData = Share.Instance.dataTableManager.GetEnemyMaster(enemyId);
        List<ENEMY_SKILL> list = new List<ENEMY_SKILL>();
        for (int i = 0; i < Share.Instance.dataTableManager.enemySkillTabl.Length; ++i)
        {
            if (Share.Instance.dataTableManager.enemySkillTabl[i].skill_id == enemyData.skill_id)
            {
                ENEMY_SKILL data = Share.Instance.dataTableManager.enemySkillTabl[i];
                // Keeps rows whose inclusive level_from..level_to range contains level; the result
                // keeps table order, and pos in the getters below indexes into it.
                if (data.level_from <= level && level <= data.level_to)
                list.Add(Share.Instance.dataTableManager.enemySkillTabl[i]);
            }
        }

        return list.ToArray();
    }

    /// <summary>
    /// エネミースキルから値取得
    /// </summary>
    public static int GetEnemySkillValue(int enemyId, int level, int pos = 0) {
        ENEMY_SKILL[] enemySkill = GetEnemySkill(enemyId, level);
        // Unknown table_name values fall through and return int.MaxValue.
        switch (enemySkill[pos].table_name)
        {
            case "skill_master": return GetSkill(enemySkill[pos].target_id).base_value;
            case "skill_abnormal_state_master": return GetSkillAbromal(enemySkill[pos].target_id).base_value;
        }
        return int.MaxValue;
    }

    /// <summary>
    /// エネミースキルから範囲タイプ取得
    /// </summary>
    public static int GetEnemySkillRange(int enemyId, int level, int pos = 0)
    {
        ENEMY_SKILL[] enemySkill = GetEnemySkill(enemyId, level);
        switch (enemySkill[pos].table_name)
        {
            case "skill_master": return GetSkill(enemySkill[pos].target_id).range_type;
            case "skill_abnormal_state_master": return GetSkillAbromal(enemySkill[pos].target_id).range_type;
        }
        return int.MaxValue;
    }

    /// <summary>
    /// エネミースキルから属性取得
    /// </summary>
    public static int GetEnemySkillAttribute(int enemyId, int level, int pos = 0)
    {
        ENEMY_SKILL[] enemySkill = GetEnemySkill(enemyId, level);
        switch (enemySkill[pos].table_name)
        {
            case "skill_master": return GetSkill(enemySkill[pos].target_id).property_id;
            case "skill_abnormal_state_master": return GetSkillAbromal(enemySkill[pos].target_id).property_id;
        }
        return int.MaxValue;
    }

    /// <summary>
    /// エネミースキルから効果取得
    /// </summary>
    public static int GetEnemySkillEffectType(int enemyId, int level, int pos = 0)
    {
        ENEMY_SKILL[] enemySkill = GetEnemySkill(enemyId, level);
        switch (enemySkill[pos].table_name)
        {
            case "skill_master": return GetSkill(enemySkill[pos].target_id).effect_type;
            case "skill_abnormal_state_master": return GetSkillAbromal(enemySkill[pos].target_id).effect_type;
            // Only this getter also reads skill_etc_master rows; in the others that table falls
            // through to int.MaxValue.
            case "skill_etc_master": return GetSkillEtc(enemySkill[pos].target_id).effect_type;
        }
        return int.MaxValue;
    }

    /// <summary>
    /// エネミースキルからの効果継続ターン
    /// </summary>
    public static int GetEnemySkillTurn(int enemyId, int level, int pos = 0)
    {
        ENEMY_SKILL[] enemySkill = GetEnemySkill(enemyId, level);
        switch (enemySkill[pos].table_name)
        {
            case "skill_master": return GetSkill(enemySkill[pos].target_id).persistency_from;
            case "skill_abnormal_state_master": return GetSkillAbromal(enemySkill[pos].target_id).persistency_from;
        }
        return int.MaxValue;
    }

    /// <summary>
    /// Finds or loads the effect prefab whose name is skillId formatted as three zero-padded
    /// digits, for example 7 → "007".
    /// </summary>
    public static GameObject LoadSkillEff(int skillId)
    {
        GameObject obj = null;
        AssetBundleData skillEff = Share.Instance.resource.GetAssetBundleData("other/skillEff");
        string skillEffName = string.Format("{0:D3}", skillId);
        // Checks the objects already cached on the bundle entry first, so a repeat call skips the
        // bundle load.
        for (int i = 0; i < skillEff.obj.Count; ++i)
        {
            if (skillEff.obj[i].name == skillEffName)
            {
                obj = skillEff.obj[i] as GameObject;
                break;
            }
        }
        if (obj == null)
        {
            // A non-null loaded object is appended to the cache so the search above finds it on
            // later calls; a result that is not a GameObject is returned as null.
            UnityEngine.Object objOrg = skillEff.bundle.Load(string.Format("{0:D3}", skillId));
            if (objOrg != null)
            {
                skillEff.obj.Add(objOrg);
            }
            obj = objOrg as GameObject;
        }
        return obj;
    }
}
