/*
 * Runs the enemy side of a turn-based battle: it binds up to ENEMY_MAX enemy positions to scene
 * objects, loads each wave's or a raid boss's stats, skills and models, and resolves player
 * damage, buffs, debuffs and abnormal statuses against them. Init or RaidInit must run first,
 * because they create every per-position array and bind the scene objects. LoadEnemy, LoadRaidBoss
 * or ReStartLoadEnemy then fill a wave, and Pop or ReStartPop bind the status icons for display.
 * Per-enemy state lives in parallel arrays indexed by position, and statuses live in parallel
 * two-dimensional arrays indexed by position and slot. A player hit goes from the skill value
 * through attribute bonus, buffed defence, the raid energy ratio and a small random spread into
 * the HP bars, and Death turns zero HP into kills, effects and treasure drops.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// Death plays sounds through a GameMain or RaidMainGame on this same GameObject, and Init adds
/// QuestProgressBar components to it, so the component must share its GameObject with one of those.
/// </summary>
public class QuestEnemy : MonoBehaviour
{
	/// <summary>
	/// Per-position enemy stats filled by the load methods; skill and skillValueBase both hold
	/// ENEMY_SKILLMAX entries, and Init and RaidInit replace the skill entries with fresh objects.
	/// </summary>
	public class Data
	{
		private int id;

		public int size;

		public int attribute;

		public int defence;

		/// <summary>
		/// Skill slots beyond the enemy's own skill count keep the objects Init gave them, and
		/// GetOddsRange still adds their odds.
		/// </summary>
		public Param.EnemySkill[] skill = new Param.EnemySkill[GameConst.ENEMY_SKILLMAX];

		/// <summary>
		/// Unmodified skill values from SkillUtility; the load methods copy each one into
		/// skill[j].value.
		/// </summary>
		public int[] skillValueBase = new int[GameConst.ENEMY_SKILLMAX];

		public Data()
		{
			id = 0;
			size = 0;
			attribute = 0;
			defence = 0;
		}
	}

	public QuestEnemy.Data[] data;

	private bool bTarget;

	private bool bAtkBuf;

	private bool bAtkDeBuf;

	private bool bDefBuf;

	private bool bDefDeBuf;

	/// <summary>
	/// The status arrays from here down to statusEffectType run in parallel, indexed [enemy
	/// position, status slot]. A slot counts as in use only while its bStatusIcon entry is true.
	/// SetStatus, InitStatus and the slot shifting in UpdateStatusIcon must keep all of them in
	/// step.
	/// </summary>
	private int[,] statusType;

	private int[,] statusSubjectType;

	private bool[,] bStatusIcon;

	/// <summary>
	/// Icon objects under the lifegage of the enemy's size; LoadEnemy, Pop and ReStartPop rebind
	/// them because the path depends on data[i].size.
	/// </summary>
	private GameObject[,] statusIcon;

	private int[,] statusValue;

	/// <summary>
	/// Remaining turns of each status; UpdateStatusIcon counts them down and frees a non-DOKU slot
	/// when it reaches 0.
	/// </summary>
	private int[,] statusTurn;

	private int[,] statusAttribute;

	private int[,] statusInfluence;

	private int[,] statusRange;

	private int[,] statusEffectType;

	public float changeValue;

	private QuestAnimObject objParent;

	private QuestAnimObject[] prefabAddObj;

	private GameObject[] posParent;

	private GameObject[] enemyPrefab;

	/// <summary>
	/// Set by Death for enemies killed since the last InitThisTurnDie, while die stays set for the
	/// rest of the wave.
	/// </summary>
	private bool[] thisTurnDie;

	/// <summary>
	/// Number of positions in the current wave layout, taken from ENEMY_NUMLIST; most loops stop
	/// here rather than at ENEMY_MAX.
	/// </summary>
	public int thisWaveEnemyNum;

	/// <summary>
	/// Row of SIZE_TABLE matched for a wave; after Init it holds the row of the last wave that
	/// matched.
	/// </summary>
	public int thisWaveEnemySizeNum;

	public int[] skillValue;

	private QuestProgressBar[] hp;

	private bool[] die;

	/// <summary>
	/// Turns left before each enemy attacks; SubAttackTurn counts down and ResetAttackTurn refills
	/// from ATTACKTURN.
	/// </summary>
	private int[] attacktTurnNum;

	private UILabel[] attacktTurnLabel;

	/// <summary>
	/// Position whose target marker SetTarget last showed, or -1 when none has been chosen since
	/// the last load.
	/// </summary>
	private int nowTargetNum = -1;

	private QuestAnimObject[] target;

	private QuestAnimObject[] damageLabel;

	private GameObject raidFriendDamageLabel;

	private GameObject[] treasureBox;

	private QuestAnimObject treasureConsole;

	private bool bTreasure;

	/// <summary>
	/// Treasure boxes collected; Death and ReStartLoadEnemy raise it, and the lpoint label displays
	/// it.
	/// </summary>
	private int getTreasure;

	public int hoseiDamage;

	/// <summary>
	/// Percent spread set by SetRange and added to every damage result in the private Damage.
	/// </summary>
	private int rangeDamage;

	/// <summary>
	/// Set by SetRestart. Init, Pop and LotThisTurnLotNum read it to restore saved statuses and
	/// rolls instead of starting fresh.
	/// </summary>
	private bool reStartTurn;

	public int nowCheckSkillNum;

	/// <summary>
	/// Enemy last hit by Damage or getDamage, or -1. SetAbnormalStatus uses it to aim single-target
	/// statuses, and Death clears it when that enemy dies.
	/// </summary>
	public int nowTargetEnemyNum;

	/// <summary>
	/// Per-position roll for this turn from LotThisTurnLotNum; SetAbnormalStatus applies a status
	/// when the roll is at or below its threshold.
	/// </summary>
	public int[] thisTurnLotNum = new int[GameConst.ENEMY_MAX];

	/// <summary>
	/// Marks positions still carrying an undropped treasure box; it is set from item data at load
	/// and cleared when Death drops the box.
	/// </summary>
	private bool[] dropTreasureBox = new bool[GameConst.ENEMY_MAX];

	public int lastDamage;

	/// <summary>
	/// Damage multiplier chosen from raidBossData.useEnergy: 3.5 when it is 3, otherwise 1.
	/// </summary>
	private float energyRatio = 1f;

	private ulong debugDamage;

	public QuestEnemy()
	{
	}

	/// <summary>
	/// Creates every per-position array and binds each position to its scene objects, with
	/// graphics, lifegages and damage labels hidden and colliders off until a wave loads. It then
	/// works out the layout row of every wave and, on a resumed battle, restores the saved
	/// statuses.
	/// </summary>
	public void Init()
	{
		objParent = new QuestAnimObject();
		objParent.Init(GameConst.OBJPATH.ENEMYPARENT);
		prefabAddObj = new QuestAnimObject[GameConst.ENEMY_MAX];
		hp = new QuestProgressBar[GameConst.ENEMY_MAX];
		thisTurnDie = new bool[GameConst.ENEMY_MAX];
		die = new bool[GameConst.ENEMY_MAX];
		posParent = new GameObject[GameConst.ENEMY_MAX];
		enemyPrefab = new GameObject[GameConst.ENEMY_MAX];
		statusType = new int[GameConst.ENEMY_MAX, GameConst.ENEMYSTATUS_MAX];
		statusSubjectType = new int[GameConst.ENEMY_MAX, GameConst.ENEMYSTATUS_MAX];
		bStatusIcon = new bool[GameConst.ENEMY_MAX, GameConst.ENEMYSTATUS_MAX];
		statusIcon = new GameObject[GameConst.ENEMY_MAX, GameConst.ENEMYSTATUS_MAX];
		statusTurn = new int[GameConst.ENEMY_MAX, GameConst.ENEMYSTATUS_MAX];
		statusAttribute = new int[GameConst.ENEMY_MAX, GameConst.ENEMYSTATUS_MAX];
		statusValue = new int[GameConst.ENEMY_MAX, GameConst.ENEMYSTATUS_MAX];
		statusRange = new int[GameConst.ENEMY_MAX, GameConst.ENEMYSTATUS_MAX];
		statusInfluence = new int[GameConst.ENEMY_MAX, GameConst.ENEMYSTATUS_MAX];
		statusEffectType = new int[GameConst.ENEMY_MAX, GameConst.ENEMYSTATUS_MAX];
		skillValue = new int[GameConst.ENEMY_MAX];
		attacktTurnNum = new int[GameConst.ENEMY_MAX];
		attacktTurnLabel = new UILabel[GameConst.ENEMY_MAX];
		target = new QuestAnimObject[GameConst.ENEMY_MAX];
		damageLabel = new QuestAnimObject[GameConst.ENEMY_MAX];
		treasureBox = new GameObject[GameConst.ENEMY_MAX];
		treasureConsole = new QuestAnimObject();
		treasureConsole.Init(GameConst.OBJPATH.CONSOLE_CAMERA + "/consol/treasure");
		getTreasure = 0;
		// Puts the reset treasure count on screen at the start of the quest.
		GameObject.Find(GameConst.OBJPATH.UIROOT + "/front_Camera/treasure/lpoint").GetComponent<UILabel>().text = getTreasure.ToString();
		data = new QuestEnemy.Data[GameConst.ENEMY_MAX];
		for (int i = 0; i < GameConst.ENEMY_MAX; i++)
		{
			data[i] = new QuestEnemy.Data();
			for (int j = 0; j < GameConst.ENEMY_SKILLMAX; j++)
			{
				data[i].skillValueBase[j] = 0;
				data[i].skill[j] = new Param.EnemySkill();
			}
			// Scene object names are 1-based, so position 0 maps to enemy_control1.
			posParent[i] = GameObject.Find(GameConst.OBJPATH.ENEMYPARENT + "/enemy_control" + (i + 1));
			posParent[i].GetComponent<BoxCollider>().enabled = false;
			attacktTurnLabel[i] = GameObject.Find(GameConst.OBJPATH.ENEMYPARENT + "/enemy_control" + (i + 1) + "/lifegage/S/ato").GetComponent<UILabel>();
			prefabAddObj[i] = new QuestAnimObject();
			prefabAddObj[i].Init(GameConst.OBJPATH.ENEMYPARENT + "/enemy_control" + (i + 1) + "/graphic_control");
			if (prefabAddObj[i] == null)
			{
				MonoBehaviour.print("enemy_control" + (i + 1) + "/graphic_control/root");
			}
			// One progress bar component per position is added to this GameObject, so each call of
			// Init adds another set.
			hp[i] = base.gameObject.AddComponent<QuestProgressBar>();
			prefabAddObj[i].GobjSetActive(false);
			posParent[i].transform.FindChild("lifegage/S").gameObject.SetActive(false);
			posParent[i].transform.FindChild("lifegage/M").gameObject.SetActive(false);
			posParent[i].transform.FindChild("lifegage/L").gameObject.SetActive(false);
			thisTurnDie[i] = false;
			die[i] = false;
			target[i] = new QuestAnimObject();
			target[i].Init(GameConst.OBJPATH.ENEMYPARENT + "/enemy_control" + (i + 1) + "/target");
			damageLabel[i] = new QuestAnimObject();
			damageLabel[i].Init(GameConst.OBJPATH.ENEMYPARENT + "/enemy_control" + (i + 1) + "/dammage_count");
			damageLabel[i].GobjSetActive(false);
			dropTreasureBox[i] = false;
		}
		// Array.Resize keeps existing entries and zero-fills new ones, so a wave whose sizes match
		// no SIZE_TABLE row keeps 0 or an earlier value.
		Array.Resize(ref QuestData.PRE.ENEMY.WAVE_SIZEDATA, Share.get().param.questGameData.Count);
		for (int wave = 0; wave < Share.get().param.questGameData.Count; wave++)
		{
			// Positions without an enemy stay ENEMY_NODRAW. A wave of two enemies with sizes a and
			// b gives {a, b, NODRAW, ...}, which must equal a SIZE_TABLE row exactly, order
			// included, to pick a layout.
			int[] c = Enumerable.ToArray(Enumerable.Repeat(GameConst.ENEMY_NODRAW, GameConst.ENEMY_MAX));
			for (int pos = 0; pos < Share.get().param.questGameData[wave].enemy_id.Count; pos++)
			{
				ENEMY enemyMaster = Share.get().dataTableManager.GetEnemyMaster(Share.get().param.questGameData[wave].enemy_id[pos]);
				c[pos] = enemyMaster.size_id;
			}
			for (int row = 0; row < GameConst.SIZE_TABLE.Length; row++)
			{
				if (Enumerable.SequenceEqual(c, GameConst.SIZE_TABLE[row]))
				{
					QuestData.PRE.ENEMY.WAVE_SIZEDATA[wave] = row;
					thisWaveEnemySizeNum = row;
					break;
				}
			}
			QuestData.PRE.WAVEMAX = Share.get().param.questGameData.Count;
		}
		changeValue = 1f;
		// On a resumed battle the status slots are read back from the flat save arrays with the
		// same flattening EnemySave writes, and then drawn.
		if (reStartTurn)
		{
			for (int pos = 0; pos < GameConst.ENEMY_MAX; pos++)
			{
				for (int slot = 0; slot < GameConst.ENEMYSTATUS_MAX; slot++)
				{
					bStatusIcon[pos, slot] = Share.get().save.enemy_bStatusIcon[pos * GameConst.ENEMY_MAX + slot];
					statusType[pos, slot] = Share.get().save.enemy_statusType[pos * GameConst.ENEMY_MAX + slot];
					statusSubjectType[pos, slot] = Share.get().save.enemy_statusSubjectType[pos * GameConst.ENEMY_MAX + slot];
					statusTurn[pos, slot] = Share.get().save.enemy_statusTurn[pos * GameConst.ENEMY_MAX + slot];
					statusAttribute[pos, slot] = Share.get().save.enemy_statusAttribute[pos * GameConst.ENEMY_MAX + slot];
					statusValue[pos, slot] = Share.get().save.enemy_statusValue[pos * GameConst.ENEMY_MAX + slot];
					statusRange[pos, slot] = Share.get().save.enemy_statusRange[pos * GameConst.ENEMY_MAX + slot];
					statusEffectType[pos, slot] = Share.get().save.enemy_statusEffectType[pos * GameConst.ENEMY_MAX + slot];
				}
			}
			UpdateStatusIcon();
		}
		bTarget = false;
	}

	/// <summary>
	/// Does the same setup as Init for a single raid boss, without restoring statuses or resetting
	/// the treasure count, and also binds the friend damage counter. It writes layout entry 0
	/// without resizing WAVE_SIZEDATA, so that array must already hold an entry.
	/// </summary>
	public void RaidInit()
	{
		objParent = new QuestAnimObject();
		objParent.Init(GameConst.OBJPATH.ENEMYPARENT);
		prefabAddObj = new QuestAnimObject[GameConst.ENEMY_MAX];
		hp = new QuestProgressBar[GameConst.ENEMY_MAX];
		thisTurnDie = new bool[GameConst.ENEMY_MAX];
		die = new bool[GameConst.ENEMY_MAX];
		posParent = new GameObject[GameConst.ENEMY_MAX];
		enemyPrefab = new GameObject[GameConst.ENEMY_MAX];
		statusType = new int[GameConst.ENEMY_MAX, GameConst.ENEMYSTATUS_MAX];
		statusSubjectType = new int[GameConst.ENEMY_MAX, GameConst.ENEMYSTATUS_MAX];
		bStatusIcon = new bool[GameConst.ENEMY_MAX, GameConst.ENEMYSTATUS_MAX];
		statusIcon = new GameObject[GameConst.ENEMY_MAX, GameConst.ENEMYSTATUS_MAX];
		statusTurn = new int[GameConst.ENEMY_MAX, GameConst.ENEMYSTATUS_MAX];
		statusAttribute = new int[GameConst.ENEMY_MAX, GameConst.ENEMYSTATUS_MAX];
		statusValue = new int[GameConst.ENEMY_MAX, GameConst.ENEMYSTATUS_MAX];
		statusRange = new int[GameConst.ENEMY_MAX, GameConst.ENEMYSTATUS_MAX];
		statusEffectType = new int[GameConst.ENEMY_MAX, GameConst.ENEMYSTATUS_MAX];
		skillValue = new int[GameConst.ENEMY_MAX];
		attacktTurnNum = new int[GameConst.ENEMY_MAX];
		attacktTurnLabel = new UILabel[GameConst.ENEMY_MAX];
		target = new QuestAnimObject[GameConst.ENEMY_MAX];
		damageLabel = new QuestAnimObject[GameConst.ENEMY_MAX];
		treasureBox = new GameObject[GameConst.ENEMY_MAX];
		treasureConsole = new QuestAnimObject();
		treasureConsole.Init(GameConst.OBJPATH.CONSOLE_CAMERA + "/consol/treasure");
		data = new QuestEnemy.Data[GameConst.ENEMY_MAX];
		for (int i = 0; i < GameConst.ENEMY_MAX; i++)
		{
			data[i] = new QuestEnemy.Data();
			for (int j = 0; j < GameConst.ENEMY_SKILLMAX; j++)
			{
				data[i].skill[j] = new Param.EnemySkill();
			}
			posParent[i] = GameObject.Find(GameConst.OBJPATH.ENEMYPARENT + "/enemy_control" + (i + 1));
			attacktTurnLabel[i] = GameObject.Find(GameConst.OBJPATH.ENEMYPARENT + "/enemy_control" + (i + 1) + "/lifegage/S/ato").GetComponent<UILabel>();
			prefabAddObj[i] = new QuestAnimObject();
			prefabAddObj[i].Init(GameConst.OBJPATH.ENEMYPARENT + "/enemy_control" + (i + 1) + "/graphic_control");
			if (prefabAddObj[i] == null)
			{
				MonoBehaviour.print("enemy_control" + (i + 1) + "/graphic_control/root");
			}
			hp[i] = base.gameObject.AddComponent<QuestProgressBar>();
			prefabAddObj[i].GobjSetActive(false);
			posParent[i].transform.FindChild("lifegage/S").gameObject.SetActive(false);
			posParent[i].transform.FindChild("lifegage/M").gameObject.SetActive(false);
			posParent[i].transform.FindChild("lifegage/L").gameObject.SetActive(false);
			thisTurnDie[i] = false;
			die[i] = false;
			target[i] = new QuestAnimObject();
			target[i].Init(GameConst.OBJPATH.ENEMYPARENT + "/enemy_control" + (i + 1) + "/target");
			damageLabel[i] = new QuestAnimObject();
			damageLabel[i].Init(GameConst.OBJPATH.ENEMYPARENT + "/enemy_control" + (i + 1) + "/dammage_count");
			damageLabel[i].GobjSetActive(false);
		}
		raidFriendDamageLabel = GameObject.Find(GameConst.OBJPATH.EFFECT2D_CAMERA + "/raid_damage_counter");
		raidFriendDamageLabel.SetActive(false);
		// Only position 0 gets the boss's size and every other position is NODRAW; the matching
		// SIZE_TABLE row becomes the layout of the one wave.
		int[] sizeIds = Enumerable.ToArray(Enumerable.Repeat(GameConst.ENEMY_NODRAW, GameConst.ENEMY_MAX));
		ENEMY enemyMaster = Share.get().dataTableManager.GetEnemyMaster(Share.get().param.raidBossData.id);
		sizeIds[0] = enemyMaster.size_id;
		for (int row = 0; row < GameConst.SIZE_TABLE.Length; row++)
		{
			if (Enumerable.SequenceEqual(sizeIds, GameConst.SIZE_TABLE[row]))
			{
				QuestData.PRE.ENEMY.WAVE_SIZEDATA[0] = row;
				thisWaveEnemySizeNum = row;
				break;
			}
		}
		QuestData.PRE.WAVEMAX = 1;
		bTarget = false;
	}

	/// <summary>
	/// Toggles the target marker. With no target yet, choosing 2 shows marker 2; choosing 1 then
	/// hides 2 and shows 1; choosing 1 again hides it and sets atkTargetNum to -1; choosing 1 once
	/// more shows it and sets atkTargetNum to 1. The first two cases leave atkTargetNum as it was,
	/// and choosing a dead enemy only clears atkTargetNum.
	/// </summary>
	public void SetTarget(int _num)
	{
		if (_num < 0)
		{
			return;
		}
		if (die[_num])
		{
			QuestManager.atkTargetNum = -1;
			return;
		}
		// Only the iteration where i equals _num does any work.
		for (int i = 0; i < GameConst.ENEMY_MAX; i++)
		{
			if (i == _num && !die[i])
			{
				if (nowTargetNum == -1)
				{
					nowTargetNum = _num;
					target[nowTargetNum].SetTrigger("ON");
					bTarget = true;
				}
				else if (nowTargetNum != -1 && nowTargetNum != _num)
				{
					if (bTarget)
					{
						target[nowTargetNum].SetTrigger("OFF");
					}
					nowTargetNum = _num;
					target[nowTargetNum].SetTrigger("ON");
					bTarget = true;
				}
				else if (bTarget)
				{
					target[_num].SetTrigger("OFF");
					bTarget = false;
					MonoBehaviour.print("OFF " + _num);
					QuestManager.atkTargetNum = -1;
				}
				else
				{
					target[_num].SetTrigger("ON");
					bTarget = true;
					MonoBehaviour.print("ON " + _num);
					QuestManager.atkTargetNum = _num;
				}
			}
		}
	}

	/// <summary>
	/// A position is targetable while its collider is on. LoadEnemy and FeverMode(false) enable it
	/// for living enemies, and Death and FeverMode(true) disable it.
	/// </summary>
	public bool TargetActive(int _pos)
	{
		if (_pos < 0)
		{
			return false;
		}
		if (posParent[_pos].GetComponent<BoxCollider>().enabled)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns true when the enemy should attack this turn. An enemy with a MAHI status keeps its
	/// countdown unchanged, runs a status tick and returns false. Otherwise the countdown drops by
	/// one and the method returns true once it reaches zero.
	/// </summary>
	public bool AttackCheck(int _pos)
	{
		if (die[_pos])
		{
			return false;
		}
		if (!CheckStatus(_pos, GameConst.SKILLSUBJECTTYPE_ID.MAHI))
		{
			return SubAttackTurn(_pos);
		}
		// Ticks the slots whose type equals the MAHI id up to this enemy, then redraws all icons.
		UpdateStatusIcon(true, _pos, GameConst.SKILLSUBJECTTYPE_ID.MAHI);
		UpdateStatusIcon();
		return false;
	}

	/// <summary>
	/// Plays the skill's effect, sound and ATTACK animation, and only when the skill's skill_eff is
	/// nonzero.
	/// </summary>
	public void Attack(int _pos, int _skillNum)
	{
		if (data[_pos].skill[_skillNum].skill_eff != 0)
		{
			LoadAttackEffct(data[_pos].skill[_skillNum].skill_eff);
			PlaySkillSe(data[_pos].skill[_skillNum].skill_eff);
			prefabAddObj[_pos].SetTrigger("ATTACK");
		}
	}

	/// <summary>
	/// Applies each in-use slot of the given skill type to the base value in slot order. FIXEDVALUE
	/// adds or subtracts the value. MAGNI multiplies by value percent for buffs and by (100 -
	/// value) percent for debuffs, truncating to int. Example: base 200 with a MAGNI buff of 150
	/// gives 300, a MAGNI debuff of 30 gives 140, and a FIXEDVALUE buff of 20 gives 220.
	/// </summary>
	public int CalcBufDebuf(int _skillType, int _baseValue, int _pos)
	{
		int result = _baseValue;
		bool inRange = false;
		for (int i = 0; i < GameConst.ENEMYSTATUS_MAX; i++)
		{
			if (!bStatusIcon[_pos, i] || _skillType != statusType[_pos, i])
			{
				continue;
			}
			// ATTRIBUTE range counts when the enemy's attribute equals the attribute stored in the
			// slot; ALL and ONE always count.
			if (statusRange[_pos, i] == GameConst.RANGE_TYPE.ATTRIBUTE)
			{
				if (data[_pos].attribute == statusAttribute[_pos, i])
				{
					inRange = true;
				}
			}
			else if (statusRange[_pos, i] == GameConst.RANGE_TYPE.ALL || statusRange[_pos, i] == GameConst.RANGE_TYPE.ONE)
			{
				inRange = true;
			}
			if (inRange)
			{
				if (statusEffectType[_pos, i] == GameConst.EFFECT_TYPE.FIXEDVALUE)
				{
					if (_skillType == GameConst.SKILLTYPE_ID.ATK_BUF || _skillType == GameConst.SKILLTYPE_ID.DEF_BUF)
					{
						GameMain.debugRightStr = GameMain.debugRightStr + "BUF + [" + statusValue[_pos, i] + "]";
						result += statusValue[_pos, i];
						GameMain.debugRightStr = GameMain.debugRightStr + "]val= [" + result + "]";
					}
					else if (_skillType == GameConst.SKILLTYPE_ID.ATK_DEBUF || _skillType == GameConst.SKILLTYPE_ID.DEF_DEBUF)
					{
						GameMain.debugRightStr = GameMain.debugRightStr + "DEBUF - [" + statusValue[_pos, i] + "]";
						result -= statusValue[_pos, i];
						GameMain.debugRightStr = GameMain.debugRightStr + "]val= [" + result + "]";
					}
					continue;
				}
				if (statusEffectType[_pos, i] != GameConst.EFFECT_TYPE.MAGNI)
				{
					continue;
				}
				if (_skillType == GameConst.SKILLTYPE_ID.ATK_BUF || _skillType == GameConst.SKILLTYPE_ID.DEF_BUF)
				{
					GameMain.debugRightStr = GameMain.debugRightStr + "BUF * [" + (statusValue[_pos, i] * 0.01f).ToString() + "]";
					GameMain.debugRightStr = GameMain.debugRightStr + "]val= [" + result + "]";
					result = (int)((result * statusValue[_pos, i]) * 0.01f);
				}
				else if (_skillType == GameConst.SKILLTYPE_ID.ATK_DEBUF || _skillType == GameConst.SKILLTYPE_ID.DEF_DEBUF)
				{
					GameMain.debugRightStr = GameMain.debugRightStr + "DEBUF* [" + ((100 - statusValue[_pos, i]) * 0.01f).ToString() + "]";
					result = (int)((result * (100 - statusValue[_pos, i])) * 0.01f);
					GameMain.debugRightStr = GameMain.debugRightStr + "]val= [" + result + "]";
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Matches on statusSubjectType alone without reading bStatusIcon; slots freed by InitStatus or
	/// Death hold -1.
	/// </summary>
	public bool CheckStatus(int _enemyPos, int _status)
	{
		for (int i = 0; i < GameConst.ENEMYSTATUS_MAX; i++)
		{
			if (statusSubjectType[_enemyPos, i] == _status)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Refills only counters at zero or below, so enemies still counting down keep their value.
	/// </summary>
	public void ResetAttackTurn()
	{
		for (int i = 0; i < thisWaveEnemyNum; i++)
		{
			if (attacktTurnNum[i] <= 0)
			{
				attacktTurnNum[i] = QuestData.PRE.ENEMY.ATTACKTURN[i];
				UpdateAttackTurnLabel(i);
			}
		}
	}

	public void ResetAttackTurn(int _pos)
	{
		if (attacktTurnNum[_pos] <= 0)
		{
			attacktTurnNum[_pos] = QuestData.PRE.ENEMY.ATTACKTURN[_pos];
			UpdateAttackTurnLabel(_pos);
		}
	}

	/// <summary>
	/// Example: ATTACKTURN 3 shows 2, then 1 in red, then 0 with true returned; ResetAttackTurn
	/// then refills it to 3.
	/// </summary>
	public bool SubAttackTurn(int _pos)
	{
		attacktTurnNum[_pos]--;
		UpdateAttackTurnLabel(_pos);
		if (attacktTurnNum[_pos] <= 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The NGUI colour code in front of the text makes the count red only when one turn remains.
	/// </summary>
	public void UpdateAttackTurnLabel(int _pos)
	{
		if (attacktTurnNum[_pos] == 1)
		{
			attacktTurnLabel[_pos].text = "[FF0000]あと" + attacktTurnNum[_pos];
		}
		else
		{
			attacktTurnLabel[_pos].text = "[FFFFFF]あと" + attacktTurnNum[_pos];
		}
	}

	/// <summary>
	/// Uses the layout of the current wave; waveNum is 1-based. It re-finds status icons and the
	/// attack label under the lifegage of the size chosen at load and shows graphics and HP only
	/// for living positions. It clears status flags unless a restart is being resumed, which keeps
	/// the statuses restored by Init.
	/// </summary>
	public void Pop()
	{
		int layout = QuestData.PRE.ENEMY.WAVE_SIZEDATA[QuestManager.waveNum - 1];
		for (int i = 0; i < GameConst.ENEMY_NUMLIST[layout]; i++)
		{
			prefabAddObj[i].GobjSetActive(!die[i]);
			// Only icon slots 0 to 2 are rebound here.
			statusIcon[i, 0] = posParent[i].transform.FindChild("lifegage/" + GameConst.SIZELIST_STR[data[i].size] + "/status_icon/status_icon" + 1).gameObject;
			statusIcon[i, 1] = posParent[i].transform.FindChild("lifegage/" + GameConst.SIZELIST_STR[data[i].size] + "/status_icon/status_icon" + 2).gameObject;
			statusIcon[i, 2] = posParent[i].transform.FindChild("lifegage/" + GameConst.SIZELIST_STR[data[i].size] + "/status_icon/status_icon" + 3).gameObject;
			hp[i].GobjSetActive(!die[i]);
			if (!die[i])
			{
				attacktTurnLabel[i] = GameObject.Find(GameConst.OBJPATH.ENEMYPARENT + "/enemy_control" + (i + 1) + "/lifegage/" + GameConst.SIZELIST_STR[data[i].size] + "/ato").GetComponent<UILabel>();
			}
			UpdateAttackTurnLabel(i);
			if (reStartTurn)
			{
				continue;
			}
			for (int j = 0; j < GameConst.ENEMYSTATUS_MAX; j++)
			{
				bStatusIcon[i, j] = false;
			}
		}
		UpdateStatusIcon();
	}

	/// <summary>
	/// Triggers and flashes every position up to ENEMY_MAX, empty or dead ones included.
	/// </summary>
	public void SetTrigger(string _trigger)
	{
		for (int i = 0; i < GameConst.ENEMY_MAX; i++)
		{
			prefabAddObj[i].SetTrigger(_trigger);
			StartCoroutine(DamegeRed(prefabAddObj[i].gObj));
		}
	}

	public void SetTrigger(string _trigger, int _enemuNum)
	{
		prefabAddObj[_enemuNum].SetTrigger(_trigger);
		StartCoroutine(DamegeRed(prefabAddObj[_enemuNum].gObj));
	}

	/// <summary>
	/// Flashes the sprites red, white, red, white at 0.1 second steps. The sprites are fetched
	/// again at each step, so children added in between are included.
	/// </summary>
	private IEnumerator DamegeRed(GameObject obj)
	{
		UISprite[] sprites = obj.transform.GetComponentsInChildren<UISprite>();
		foreach (UISprite sprite in sprites)
		{
			sprite.color = Color.red;
		}
		yield return new WaitForSeconds(0.1f);
		sprites = obj.transform.GetComponentsInChildren<UISprite>();
		foreach (UISprite sprite in sprites)
		{
			sprite.color = Color.white;
		}
		yield return new WaitForSeconds(0.1f);
		sprites = obj.transform.GetComponentsInChildren<UISprite>();
		foreach (UISprite sprite in sprites)
		{
			sprite.color = Color.red;
		}
		yield return new WaitForSeconds(0.1f);
		sprites = obj.transform.GetComponentsInChildren<UISprite>();
		foreach (UISprite sprite in sprites)
		{
			sprite.color = Color.white;
		}
	}

	public int getEnemyHp(int num)
	{
		return hp[num].getNum();
	}

	/// <summary>
	/// True only when every bar in the current wave has finished its calculation.
	/// </summary>
	public bool IsEndCalcHp()
	{
		bool result = true;
		for (int i = 0; i < thisWaveEnemyNum; i++)
		{
			if (!hp[i].IsEndCalc())
			{
				result = false;
			}
		}
		return result;
	}

	/// <summary>
	/// Helper damage goes to the boss at position 0 and shows on the separate friend counter.
	/// </summary>
	public void RaidHelperDamage(int _gapAtk)
	{
		SetRaidFriendDamageLabel(_gapAtk);
		hp[0].SubNum(_gapAtk);
	}

	/// <summary>
	/// Computes damage without subtracting HP or showing labels. For ALL range the return value
	/// comes from the last enemy hit; with a chosen target that enemy is used; otherwise it is the
	/// first living enemy. During fever main the previous labels and bar states stay as they are.
	/// </summary>
	public int getDamage(Param.Skill _skill, int _skillNum, int[] _attribute, int attributeCount)
	{
		int result = 0;
		nowTargetEnemyNum = -1;
		if (!QuestManager.checkScene(GameConst.SCENE.FEVER, GameConst.SUBSCENE.FEVER_MAIN))
		{
			for (int i = 0; i < thisWaveEnemyNum; i++)
			{
				hp[i].InitEndCalc();
				damageLabel[i].GobjSetActive(false);
			}
		}
		// Must be set before any damage calculation below reads it.
		if (Share.get().param.raidBossData.useEnergy == 1)
		{
			energyRatio = 1f;
		}
		else if (Share.get().param.raidBossData.useEnergy == 3)
		{
			energyRatio = 3.5f;
		}
		else
		{
			energyRatio = 1f;
		}
		if (_skill.range_type == GameConst.RANGE_TYPE.ALL)
		{
			for (int j = 0; j < thisWaveEnemyNum; j++)
			{
				if (!die[j] && hp[j].getNum() > 0 && IsTargetAttribute(_skill.targetAttribute, j))
				{
					nowTargetEnemyNum = j;
					result = Damage(j, _skill, _skillNum, _attribute, attributeCount);
				}
			}
		}
		else if (QuestManager.atkTargetNum != -1)
		{
			nowTargetEnemyNum = QuestManager.atkTargetNum;
			result = Damage(QuestManager.atkTargetNum, _skill, _skillNum, _attribute, attributeCount);
		}
		else
		{
			for (int k = 0; k < thisWaveEnemyNum; k++)
			{
				if (!die[k] && hp[k].getNum() > 0)
				{
					result = Damage(k, _skill, _skillNum, _attribute, attributeCount);
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Applies the same flat damage to every living enemy. Enemies already at 0 HP lose no HP but
	/// still get the label and flash.
	/// </summary>
	public void feverDamage(int _damage)
	{
		for (int i = 0; i < thisWaveEnemyNum; i++)
		{
			if (!die[i])
			{
				if (hp[i].getNum() > 0)
				{
					hp[i].SubNum(_damage);
				}
				SetDamageLabel(i, _damage);
				damageLabel[i].SetTrigger("DAMAGE");
				SetTrigger("DAMAGE", i);
			}
		}
	}

	/// <summary>
	/// Applies a skill hit: the private Damage computes the amount for each target, and drawDamage
	/// shows it and subtracts it. ALL hits every living enemy that passes the attribute filter, and
	/// ATTRIBUTE hits those whose attribute equals the skill's. Otherwise a chosen target takes the
	/// hit, or else the first living enemy. Outside fever main, labels and bar end flags are reset
	/// first.
	/// </summary>
	public void Damage(Param.Skill _skill, int _skillNum, int[] _attribute, int attributeCount)
	{
		if (Share.get().param.raidBossData.useEnergy == 1)
		{
			energyRatio = 1f;
		}
		else if (Share.get().param.raidBossData.useEnergy == 3)
		{
			energyRatio = 3.5f;
		}
		else
		{
			energyRatio = 1f;
		}
		if (!QuestManager.checkScene(GameConst.SCENE.FEVER, GameConst.SUBSCENE.FEVER_MAIN))
		{
			for (int i = 0; i < thisWaveEnemyNum; i++)
			{
				hp[i].InitEndCalc();
				damageLabel[i].GobjSetActive(false);
			}
		}
		if (_skill.range_type == GameConst.RANGE_TYPE.ALL)
		{
			for (int j = 0; j < thisWaveEnemyNum; j++)
			{
				if (!die[j] && hp[j].getNum() > 0)
				{
					if (IsTargetAttribute(_skill.targetAttribute, j))
					{
						nowTargetEnemyNum = j;
						int calcDamage = 0;
						calcDamage = Damage(j, _skill, _skillNum, _attribute, attributeCount);
						drawDamage(j, _skill, _skillNum, _attribute, attributeCount, calcDamage);
					}
				}
				else if (QuestManager.checkScene(GameConst.SCENE.FEVER, GameConst.SUBSCENE.FEVER_MAIN))
				{
					// During fever main, dead or zero-HP enemies still flash under an ALL hit.
					SetTrigger("DAMAGE", j);
				}
			}
		}
		else if (_skill.range_type == GameConst.RANGE_TYPE.ATTRIBUTE)
		{
			for (int k = 0; k < thisWaveEnemyNum; k++)
			{
				if (_skill.targetAttribute == data[k].attribute && !die[k] && hp[k].getNum() > 0)
				{
					int calcDamage = 0;
					calcDamage = Damage(k, _skill, _skillNum, _attribute, attributeCount);
					drawDamage(k, _skill, _skillNum, _attribute, attributeCount, calcDamage);
				}
			}
		}
		else if (QuestManager.atkTargetNum != -1)
		{
			int calcDamage = 0;
			calcDamage = Damage(QuestManager.atkTargetNum, _skill, _skillNum, _attribute, attributeCount);
			drawDamage(QuestManager.atkTargetNum, _skill, _skillNum, _attribute, attributeCount, calcDamage);
			nowTargetEnemyNum = QuestManager.atkTargetNum;
		}
		else
		{
			for (int pos = 0; pos < thisWaveEnemyNum; pos++)
			{
				if (!die[pos] && hp[pos].getNum() > 0)
				{
					int calcDamage = 0;
					calcDamage = Damage(pos, _skill, _skillNum, _attribute, attributeCount);
					drawDamage(pos, _skill, _skillNum, _attribute, attributeCount, calcDamage);
					nowTargetEnemyNum = pos;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Example: value 1000 with a 1.25 attribute average gives 1250; defence 50 leaves 1200; energy
	/// ratio 3.5 gives 4200; a spread of 2 adds 84 for 4284, capped at MAXVALUE. It returns 0 when
	/// the skill's target attribute excludes this enemy, and lastDamage is updated either way.
	/// </summary>
	private int Damage(int pos, Param.Skill _skill, int _skillNum, int[] _attribute, int attributeCount)
	{
		int damage = 0;
		if (IsTargetAttribute(_skill.targetAttribute, pos))
		{
			damage = _skill.value;
			damage = CalcDamage(pos, damage, _attribute, attributeCount);
			damage = DefCalc(damage, pos);
			GameMain.debugRightStr = GameMain.debugRightStr + " * raidEna[" + energyRatio + "]";
			damage = (int)(damage * energyRatio);
			damage += (int)(damage * (rangeDamage / 100f));
			GameMain.debugRightStr = GameMain.debugRightStr + " 上ぶれ下ぶれ[" + rangeDamage / 100f + "] ";
			GameMain.debugRightStr = GameMain.debugRightStr + " totalDamage = [" + damage + "]\n";
			GameMain.debugRightStr += "  ------------------------ PLAYER ATTACK END ------------------------ \n";
		}
		if (damage > GameConst.MAXVALUE)
		{
			damage = GameConst.MAXVALUE;
		}
		lastDamage = damage;
		return damage;
	}

	/// <summary>
	/// In the tutorial, until CheckOugi is true, the HP loss comes from the tutorial percentage
	/// instead. Otherwise it shows and subtracts calcDamage and picks one of three sounds by its
	/// share of max HP: above 0.7, above 0.4, or the rest. For example, 800 of 1000 takes the first
	/// sound.
	/// </summary>
	private void drawDamage(int pos, Param.Skill _skill, int _skillNum, int[] _attribute, int attributeCount, int calcDamage)
	{
		if (GameObject.Find("Controler").GetComponent<TutorialQuest>() && !GameObject.Find("Controler").GetComponent<TutorialQuest>().CheckOugi())
		{
			int damagePercentage = GameObject.Find("Controler").GetComponent<TutorialQuest>().TutorialDamage();
			TutorialdrawDamage(pos, _skill, _skillNum, _attribute, attributeCount, calcDamage, damagePercentage);
		}
		else if (IsTargetAttribute(_skill.targetAttribute, pos))
		{
			SetDamageLabel(pos, calcDamage);
			damageLabel[pos].SetTrigger("DAMAGE");
			SetTrigger("DAMAGE", pos);
			hp[pos].SubNum(calcDamage);
			float damageRatio = (float)calcDamage / hp[pos].getMax();
			if (damageRatio > 0.7f)
			{
				Share.get().sound.PlaySound(0, 53);
			}
			else if (damageRatio > 0.4f)
			{
				Share.get().sound.PlaySound(0, 54);
			}
			else
			{
				Share.get().sound.PlaySound(0, 55);
			}
		}
	}

	/// <summary>
	/// Buffs apply before debuffs, so MAGNI effects chain: 200 with a 150 buff then a 20 debuff
	/// goes to 300, then 240.
	/// </summary>
	public int AtkCalc(int _calcValue, int _pos)
	{
		int attack = _calcValue;
		GameMain.debugRightStr = GameMain.debugRightStr + " - 敵攻撃 buf/debuf[" + attack + " -> ";
		attack = CalcBufDebuf(GameConst.SKILLTYPE_ID.ATK_BUF, attack, _pos);
		attack = CalcBufDebuf(GameConst.SKILLTYPE_ID.ATK_DEBUF, attack, _pos);
		GameMain.debugRightStr = GameMain.debugRightStr + string.Empty + attack + "]";
		if (attack > GameConst.MAXVALUE)
		{
			attack = GameConst.MAXVALUE;
		}
		return attack;
	}

	/// <summary>
	/// Buffed defence is subtracted from damage; a difference below zero becomes 1, and an exact 0
	/// stays 0. Example: 1250 against defence 50 with a MAGNI defence debuff of 40 gives defence 30
	/// and damage 1220.
	/// </summary>
	public int DefCalc(int _calcDamage, int _pos)
	{
		int damage = _calcDamage;
		int defence = data[_pos].defence;
		GameMain.debugRightStr = GameMain.debugRightStr + " - 敵防御 buf/debuf[" + defence + " -> ";
		defence = CalcBufDebuf(GameConst.SKILLTYPE_ID.DEF_BUF, defence, _pos);
		defence = CalcBufDebuf(GameConst.SKILLTYPE_ID.DEF_DEBUF, defence, _pos);
		GameMain.debugRightStr = GameMain.debugRightStr + " = " + defence + "]";
		damage -= defence;
		if (damage < 0)
		{
			damage = 1;
		}
		return damage;
	}

	/// <summary>
	/// Attack changes share one slot per enemy, and defence changes share another. A new attack
	/// buff or debuff overwrites an existing attack buff or debuff slot (the last one found), so
	/// they replace rather than stack; otherwise the first free slot is taken. Returns false when
	/// nothing was written, as when every slot is full or no enemy has the attribute.
	/// </summary>
	public bool SetBufDeBufChangeValueStatus(Param.Skill _skill, int _skillNum = 0, int _pos = 0)
	{
		bool changed = false;
		int skill_type = _skill.skill_type;
		int targetAttribute = _skill.targetAttribute;
		int range_type = _skill.range_type;
		bool[] hasStatSlot = new bool[GameConst.ENEMY_MAX];
		int[] statSlot = new int[GameConst.ENEMY_MAX];
		if (skill_type == GameConst.SKILLTYPE_ID.ATK_BUF || skill_type == GameConst.SKILLTYPE_ID.ATK_DEBUF)
		{
			for (int i = 0; i < thisWaveEnemyNum; i++)
			{
				for (int j = 0; j < GameConst.ENEMYSTATUS_MAX; j++)
				{
					if (bStatusIcon[i, j] && (statusType[i, j] == GameConst.SKILLTYPE_ID.ATK_BUF || statusType[i, j] == GameConst.SKILLTYPE_ID.ATK_DEBUF))
					{
						hasStatSlot[i] = true;
						statSlot[i] = j;
					}
				}
			}
		}
		if (skill_type == GameConst.SKILLTYPE_ID.DEF_BUF || skill_type == GameConst.SKILLTYPE_ID.DEF_DEBUF)
		{
			for (int i = 0; i < thisWaveEnemyNum; i++)
			{
				for (int j = 0; j < GameConst.ENEMYSTATUS_MAX; j++)
				{
					if (bStatusIcon[i, j] && (statusType[i, j] == GameConst.SKILLTYPE_ID.DEF_BUF || statusType[i, j] == GameConst.SKILLTYPE_ID.DEF_DEBUF))
					{
						hasStatSlot[i] = true;
						statSlot[i] = j;
					}
				}
			}
		}
		// ALL range covers every position in the wave without checking die.
		if (range_type == GameConst.RANGE_TYPE.ALL)
		{
			for (int i = 0; i < thisWaveEnemyNum; i++)
			{
				if (hasStatSlot[i])
				{
					SetStatus(i, statSlot[i], _skill);
					hasStatSlot[i] = false;
					changed = true;
					continue;
				}
				for (int j = 0; j < GameConst.ENEMYSTATUS_MAX; j++)
				{
					if (!bStatusIcon[i, j])
					{
						bStatusIcon[i, j] = true;
						SetStatus(i, j, _skill);
						changed = true;
						break;
					}
				}
			}
		}
		else if (range_type == GameConst.RANGE_TYPE.ONE)
		{
			if (hasStatSlot[_pos])
			{
				SetStatus(_pos, statSlot[_pos], _skill);
				changed = true;
			}
			else
			{
				for (int j = 0; j < GameConst.ENEMYSTATUS_MAX; j++)
				{
					if (!bStatusIcon[_pos, j])
					{
						bStatusIcon[_pos, j] = true;
						SetStatus(_pos, j, _skill);
						changed = true;
						break;
					}
				}
			}
		}
		else if (range_type == GameConst.RANGE_TYPE.ATTRIBUTE)
		{
			for (int i = 0; i < thisWaveEnemyNum; i++)
			{
				if (targetAttribute != data[i].attribute)
				{
					continue;
				}
				if (hasStatSlot[i])
				{
					SetStatus(i, statSlot[i], _skill);
					changed = true;
					continue;
				}
				for (int j = 0; j < GameConst.ENEMYSTATUS_MAX; j++)
				{
					if (!bStatusIcon[i, j])
					{
						bStatusIcon[i, j] = true;
						SetStatus(i, j, _skill);
						changed = true;
						break;
					}
				}
			}
		}
		UpdateStatusIcon();
		return changed;
	}

	/// <summary>
	/// Copies every status field from the skill into one slot; callers set bStatusIcon themselves.
	/// </summary>
	public void SetStatus(int _enemyPos, int _statusPos, Param.Skill _skill)
	{
		statusType[_enemyPos, _statusPos] = _skill.skill_type;
		statusSubjectType[_enemyPos, _statusPos] = _skill.skill_subjectType;
		statusTurn[_enemyPos, _statusPos] = _skill.turn;
		statusAttribute[_enemyPos, _statusPos] = _skill.targetAttribute;
		statusValue[_enemyPos, _statusPos] = _skill.value;
		statusRange[_enemyPos, _statusPos] = _skill.range_type;
		statusEffectType[_enemyPos, _statusPos] = _skill.effect_type;
	}

	/// <summary>
	/// -1 marks a cleared slot for CheckStatus and the type comparisons.
	/// </summary>
	public void InitStatus(int _enemyPos, int _statusPos)
	{
		statusType[_enemyPos, _statusPos] = -1;
		statusSubjectType[_enemyPos, _statusPos] = -1;
		statusTurn[_enemyPos, _statusPos] = -1;
		statusAttribute[_enemyPos, _statusPos] = -1;
		statusValue[_enemyPos, _statusPos] = -1;
		statusRange[_enemyPos, _statusPos] = -1;
		statusEffectType[_enemyPos, _statusPos] = -1;
	}

	/// <summary>
	/// threshold is rate / 100 with integer division, so rate 5000 gives 50 and any roll from 0 to
	/// 50 succeeds. If the enemy being checked already has a slot of the same skill type, the
	/// method returns false at once without trying further enemies. Success fills the first free
	/// slot; if no slot is free the result is still true but nothing is stored.
	/// </summary>
	public bool SetAbnormalStatus(Param.Skill _skill)
	{
		int threshold = _skill.rate / 100;
		int range_type = _skill.range_type;
		bool result = false;
		bool singleTarget = false;
		// A chosen target takes a single-target status directly.
		if (range_type == GameConst.RANGE_TYPE.ONE && QuestManager.atkTargetNum != -1)
		{
			for (int i = 0; i < GameConst.ENEMYSTATUS_MAX; i++)
			{
				if (bStatusIcon[QuestManager.atkTargetNum, i] && _skill.skill_type == statusType[QuestManager.atkTargetNum, i])
				{
					return false;
				}
			}
			if (thisTurnLotNum[QuestManager.atkTargetNum] <= threshold)
			{
				result = true;
				for (int j = 0; j < GameConst.ENEMYSTATUS_MAX; j++)
				{
					if (!bStatusIcon[QuestManager.atkTargetNum, j])
					{
						bStatusIcon[QuestManager.atkTargetNum, j] = true;
						SetStatus(QuestManager.atkTargetNum, j, _skill);
						UpdateStatusIcon();
						break;
					}
				}
			}
		}
		else
		{
			for (int pos = 0; pos < thisWaveEnemyNum; pos++)
			{
				// For single-target skills with a remembered target, the loop jumps straight to
				// that enemy. If the roll fails, singleTarget makes the loop end instead of trying
				// other enemies.
				if (range_type == GameConst.RANGE_TYPE.ONE && nowTargetEnemyNum != -1)
				{
					singleTarget = true;
					pos = nowTargetEnemyNum;
				}
				if (die[pos])
				{
					continue;
				}
				for (int slot = 0; slot < GameConst.ENEMYSTATUS_MAX; slot++)
				{
					if (bStatusIcon[pos, slot] && _skill.skill_type == statusType[pos, slot])
					{
						return false;
					}
				}
				if (thisTurnLotNum[pos] <= threshold)
				{
					result = true;
					for (int slot = 0; slot < GameConst.ENEMYSTATUS_MAX; slot++)
					{
						if (!bStatusIcon[pos, slot])
						{
							bStatusIcon[pos, slot] = true;
							SetStatus(pos, slot, _skill);
							UpdateStatusIcon();
							// Single-target use, or any remembered target, stops after the first
							// enemy that takes the status.
							if (range_type == GameConst.RANGE_TYPE.ONE || nowTargetEnemyNum != -1)
							{
								return result;
							}
							break;
						}
					}
				}
				else if (singleTarget)
				{
					pos = thisWaveEnemyNum;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Sets the remaining turn to 1 so the following tick of ADD_ABNORMALSTATUS slots brings them
	/// to 0, which frees the non-DOKU ones. With a specific _type the slots are shortened the same
	/// way, but result stays false.
	/// </summary>
	public bool RecoveryAbnormalStatus(int _type = -1)
	{
		bool result = false;
		for (int i = 0; i < GameConst.ENEMYSTATUS_MAX; i++)
		{
			for (int j = 0; j < thisWaveEnemyNum; j++)
			{
				if (bStatusIcon[j, i])
				{
					if (_type == -1)
					{
						if (statusSubjectType[j, i] == GameConst.SKILLSUBJECTTYPE_ID.DOKU || statusSubjectType[j, i] == GameConst.SKILLSUBJECTTYPE_ID.MAHI || statusSubjectType[j, i] == GameConst.SKILLSUBJECTTYPE_ID.FUUIN)
						{
							statusTurn[j, i] = 1;
							result = true;
						}
					}
					else if (statusSubjectType[j, i] == _type)
					{
						statusTurn[j, i] = 1;
					}
				}
			}
		}
		UpdateStatusIcon(true, -1, GameConst.SKILLTYPE_ID.ADD_ABNORMALSTATUS);
		return result;
	}

	/// <summary>
	/// Works in two modes. With _bCalcTurn, each in-use slot whose type equals _type loses a turn,
	/// except DOKU slots unless _subjectType is 0, and a slot that reaches 0 is freed while the
	/// later slots shift down. DOKU slots deal 5% of max HP per call, so max 2000 loses 100, and
	/// then Death runs. Without _bCalcTurn, it shows icons for in-use slots and hides the rest.
	/// </summary>
	public bool UpdateStatusIcon(bool _bCalcTurn = false, int _pos = -1, int _type = -1, int _subjectType = -1)
	{
		int iconBase = 0;
		int element = 0;
		bool result = false;
		for (int i = 0; i < thisWaveEnemyNum; i++)
		{
			for (int j = 0; j < GameConst.ENEMYSTATUS_MAX; j++)
			{
				if (bStatusIcon[i, j] && _bCalcTurn)
				{
					if (statusType[i, j] == _type)
					{
						result = true;
						if (_subjectType == 0 || statusSubjectType[i, j] != GameConst.SKILLSUBJECTTYPE_ID.DOKU)
						{
							statusTurn[i, j]--;
							if (statusTurn[i, j] == 0 && statusSubjectType[i, j] != GameConst.SKILLSUBJECTTYPE_ID.DOKU)
							{
								bStatusIcon[i, j] = false;
								InitStatus(i, j);
								statusIcon[i, j].SetActive(false);
								if (statusType[i, j] == GameConst.SKILLTYPE_ID.ATK_BUF)
								{
									bAtkBuf = false;
								}
								else if (statusType[i, j] == GameConst.SKILLTYPE_ID.ATK_DEBUF)
								{
									bAtkDeBuf = false;
								}
								else if (statusType[i, j] == GameConst.SKILLTYPE_ID.DEF_BUF)
								{
									bDefBuf = false;
								}
								else if (statusType[i, j] == GameConst.SKILLTYPE_ID.DEF_DEBUF)
								{
									bDefDeBuf = false;
								}
								// Moves each in-use slot into a free slot just before it, keeping
								// in-use slots packed from index 0.
								for (int k = 1; k < GameConst.PLAYERSTATUS_MAX; k++)
								{
									if (bStatusIcon[i, k] && !bStatusIcon[i, k - 1])
									{
										statusIcon[i, k - 1].GetComponent<UISprite>().spriteName = statusIcon[i, k].GetComponent<UISprite>().spriteName;
										bStatusIcon[i, k - 1] = true;
										statusType[i, k - 1] = statusType[i, k];
										statusSubjectType[i, k - 1] = statusSubjectType[i, k];
										statusValue[i, k - 1] = statusValue[i, k];
										statusRange[i, k - 1] = statusRange[i, k];
										statusTurn[i, k - 1] = statusTurn[i, k];
										statusAttribute[i, k - 1] = statusAttribute[i, k];
										statusEffectType[i, k - 1] = statusEffectType[i, k];
										bStatusIcon[i, k] = false;
										statusType[i, k] = -1;
										statusIcon[i, k - 1].SetActive(true);
										statusIcon[i, k].SetActive(false);
									}
								}
								// The slot shifted into this index is ticked on the next pass.
								j--;
								continue;
							}
						}
						if (statusSubjectType[i, j] == GameConst.SKILLSUBJECTTYPE_ID.DOKU)
						{
							int poison = (int)(hp[i].getMax() * 0.05f);
							GameMain.debugRightStr = GameMain.debugRightStr + " enemy[" + _pos + "] poison[" + poison + "]\n";
							SetDamageLabel(i, poison);
							damageLabel[i].SetTrigger("DAMAGE");
							hp[i].SubNum(poison);
							GameObject.Find(GameConst.OBJPATH.CONSOLE_CAMERA + "/consol").GetComponent<Animator>().SetTrigger("DAMAGE");
							Death();
						}
					}
					// Returns true once position _pos has been ticked; in tick mode, in-use slots
					// skip the drawing below.
					if (_pos != -1 && i == _pos)
					{
						return true;
					}
					continue;
				}
				// The sprite name is "status" plus iconBase + element as five digits: iconBase 2
				// gives status00002, and 10000 with element 0 gives status10000.
				if (bStatusIcon[i, j])
				{
					statusIcon[i, j].SetActive(true);
					if (statusType[i, j] == GameConst.SKILLTYPE_ID.ATK_BUF || statusType[i, j] == GameConst.SKILLTYPE_ID.ATK_DEBUF || statusType[i, j] == GameConst.SKILLTYPE_ID.DEF_BUF || statusType[i, j] == GameConst.SKILLTYPE_ID.DEF_DEBUF)
					{
						if (statusAttribute[i, j] == GameConst.SKILLPROPERTY_ID.SHIN)
						{
							element = GameConst.SKILLPROPERTY_ID.SHIN;
						}
						else if (statusAttribute[i, j] == GameConst.SKILLPROPERTY_ID.GI)
						{
							element = GameConst.SKILLPROPERTY_ID.GI;
						}
						else if (statusAttribute[i, j] == GameConst.SKILLPROPERTY_ID.TAI)
						{
							element = GameConst.SKILLPROPERTY_ID.TAI;
						}
						else if (statusAttribute[i, j] == GameConst.SKILLPROPERTY_ID.INN)
						{
							element = GameConst.SKILLPROPERTY_ID.INN;
						}
						else if (statusAttribute[i, j] == GameConst.SKILLPROPERTY_ID.YOU)
						{
							element = GameConst.SKILLPROPERTY_ID.YOU;
						}
					}
					else
					{
						element = 0;
					}
					if (statusType[i, j] == GameConst.SKILLTYPE_ID.ADD_ABNORMALSTATUS)
					{
						if (statusSubjectType[i, j] == GameConst.SKILLSUBJECTTYPE_ID.MAHI)
						{
							iconBase = 2;
						}
						else if (statusSubjectType[i, j] == GameConst.SKILLSUBJECTTYPE_ID.DOKU)
						{
							iconBase = 1;
						}
						else if (statusSubjectType[i, j] == GameConst.SKILLSUBJECTTYPE_ID.FUUIN)
						{
							iconBase = 3;
						}
					}
					else if (statusSubjectType[i, j] == GameConst.SKILLSUBJECTTYPE_ID.ATK_BUF)
					{
						iconBase = 10000;
					}
					else if (statusSubjectType[i, j] == GameConst.SKILLSUBJECTTYPE_ID.ATK_DEBUF)
					{
						iconBase = 10010;
					}
					else if (statusSubjectType[i, j] == GameConst.SKILLSUBJECTTYPE_ID.DEF_BUF)
					{
						iconBase = 10020;
					}
					else if (statusSubjectType[i, j] == GameConst.SKILLSUBJECTTYPE_ID.DEF_DEBUF)
					{
						iconBase = 10030;
					}
					statusIcon[i, j].GetComponent<UISprite>().spriteName = "status" + string.Format("{0:D5}", iconBase + element);
				}
				else if (statusIcon[i, j].activeSelf)
				{
					statusIcon[i, j].SetActive(false);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Adds the skill value to every counter up to ENEMY_MAX, empty positions included; a negative
	/// value shortens the wait.
	/// </summary>
	public bool AddTurn(Param.Skill _skill)
	{
		for (int i = 0; i < attacktTurnNum.Length; i++)
		{
			attacktTurnNum[i] += _skill.value;
			UpdateAttackTurnLabel(i);
		}
		return true;
	}

	/// <summary>
	/// Stamps the enemy's own attribute onto each skill and returns the stored array itself, so
	/// callers see and change the same objects.
	/// </summary>
	public Param.EnemySkill[] GetSkillData(int _pos)
	{
		for (int i = 0; i < data[_pos].skill.Length; i++)
		{
			data[_pos].skill[i].attribute = data[_pos].attribute;
		}
		return data[_pos].skill;
	}

	/// <summary>
	/// A target attribute of 0 matches any enemy; any other value needs an exact match.
	/// </summary>
	public bool IsTargetAttribute(int _targetAttribute, int _pos)
	{
		if (_targetAttribute != 0)
		{
			if (_targetAttribute == data[_pos].attribute)
			{
				return true;
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Scales the skill attack by the mean bonus over the first count attacker attributes. Example:
	/// bonuses 2 and 0.5 average 1.25, so 1000 becomes 1250. The mean divides by count, so count
	/// must be at least 1.
	/// </summary>
	public int CalcDamage(int pos, int _skillAtk, int[] _attribute, int count)
	{
		int result = 0;
		float bonusSum = 0f;
		GameMain.debugRightStr += "属性[";
		for (int i = 0; i < count; i++)
		{
			bonusSum += CalcAttributeBonus(_attribute[i], pos);
			GameMain.debugRightStr += CalcAttributeBonus(_attribute[i], pos);
			GameMain.debugRightStr += ",";
		}
		result = (int)(_skillAtk * (bonusSum / count));
		GameMain.debugRightStr = GameMain.debugRightStr + " / " + count + " = " + bonusSum / count + "] ";
		return result;
	}

	public void OugiDamage()
	{
	}

	/// <summary>
	/// Gives 1 when either side is MU or the attributes match. INN and YOU give 2 against each
	/// other and 1 against the other three. Among SHIN, GI and TAI, SHIN on GI, GI on TAI and TAI
	/// on SHIN give 0.5, the other pairings give 2, and hits from them into INN or YOU give 1.
	/// </summary>
	public float CalcAttributeBonus(int _attribute, int _enemyPos)
	{
		float result = 1f;
		int atkAttribute = _attribute;
		int enemyAttribute = data[_enemyPos].attribute;
		if (atkAttribute != GameConst.SKILLPROPERTY_ID.MU && enemyAttribute != GameConst.SKILLPROPERTY_ID.MU && atkAttribute != enemyAttribute)
		{
			if (atkAttribute == GameConst.SKILLPROPERTY_ID.INN || atkAttribute == GameConst.SKILLPROPERTY_ID.YOU)
			{
				if (enemyAttribute == GameConst.SKILLPROPERTY_ID.INN || enemyAttribute == GameConst.SKILLPROPERTY_ID.YOU)
				{
					result = 2f;
				}
			}
			else if (enemyAttribute != GameConst.SKILLPROPERTY_ID.INN && enemyAttribute != GameConst.SKILLPROPERTY_ID.YOU)
			{
				if ((atkAttribute == GameConst.SKILLPROPERTY_ID.SHIN && enemyAttribute == GameConst.SKILLPROPERTY_ID.GI) || (atkAttribute == GameConst.SKILLPROPERTY_ID.GI && enemyAttribute == GameConst.SKILLPROPERTY_ID.TAI) || (atkAttribute == GameConst.SKILLPROPERTY_ID.TAI && enemyAttribute == GameConst.SKILLPROPERTY_ID.SHIN))
				{
					result = 0.5f;
				}
				else
				{
					result = 2f;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Digit sprites c1 to c6 hold the number from the ones digit upward: 345 sets c1 to d5, c2 to
	/// d4 and c3 to d3, and hides c4 to c6. Only the lowest six digits appear, and 0 shows d0.
	/// Turning the object off and on again restarts its animation.
	/// </summary>
	public void SetDamageLabel(int _pos, int _num)
	{
		if (damageLabel[_pos].gObj.activeSelf)
		{
			damageLabel[_pos].GobjSetActive(false);
		}
		damageLabel[_pos].GobjSetActive(true);
		int rest = _num;
		int digitCount = 6;
		bool showDigit = true;
		for (int i = 0; i < digitCount; i++)
		{
			GameObject digit = damageLabel[_pos].gObj.transform.FindChild("c" + (i + 1)).gameObject;
			if (showDigit)
			{
				digit.GetComponent<UISprite>().spriteName = "d" + rest % 10;
				digit.SetActive(true);
				if (rest < 10)
				{
					showDigit = false;
				}
				else
				{
					rest /= 10;
				}
			}
			else
			{
				digit.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Uses the same digit layout with twelve sprites, base/d1 to base/d12.
	/// </summary>
	public void SetRaidFriendDamageLabel(int _num)
	{
		if (raidFriendDamageLabel.gameObject.activeInHierarchy)
		{
			raidFriendDamageLabel.SetActive(false);
		}
		raidFriendDamageLabel.SetActive(true);
		int rest = _num;
		int digitCount = 12;
		bool showDigit = true;
		for (int i = 0; i < digitCount; i++)
		{
			GameObject digit = raidFriendDamageLabel.transform.Find("base/d" + (i + 1)).gameObject;
			if (showDigit)
			{
				digit.GetComponent<UISprite>().spriteName = "d" + rest % 10;
				digit.SetActive(true);
				if (rest < 10)
				{
					showDigit = false;
				}
				else
				{
					rest /= 10;
				}
			}
			else
			{
				digit.SetActive(false);
			}
		}
	}

	/// <summary>
	/// FIXEDVALUE heals by the value. MAGNI heals by value percent of max HP. The heal amount is shown
	/// with the HEAL animation.
	/// </summary>
	public void Heal(Param.Skill _skill, int _pos)
	{
		int amount = 0;
		int effect_type = _skill.effect_type;
		if (effect_type == GameConst.EFFECT_TYPE.FIXEDVALUE)
		{
			amount = _skill.value;
		}
		else if (effect_type == GameConst.EFFECT_TYPE.MAGNI)
		{
			// Example: value 20 on max 5000 heals 1000; any other effect type heals 0.
			amount = (int)(_skill.value * (0.01f * hp[_pos].getMax()));
		}
		hp[_pos].AddNum(amount);
		SetDamageLabel(_pos, amount);
		damageLabel[_pos].GobjSetActive(true);
		damageLabel[_pos].SetTrigger("HEAL");
	}

	public void InitThisTurnDie()
	{
		for (int i = 0; i < thisWaveEnemyNum; i++)
		{
			thisTurnDie[i] = false;
		}
	}

	public bool CheckThisTurnDie()
	{
		for (int i = 0; i < thisWaveEnemyNum; i++)
		{
			if (thisTurnDie[i])
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Kills each wave position whose HP is exactly 0 and not yet dead. It clears the enemy's
	/// statuses and target, removes its cloned model, disables its collider, plays a die effect at
	/// the slot the layout gives, and plays the death sound through GameMain or RaidMainGame.
	/// </summary>
	public void Death()
	{
		for (int i = 0; i < thisWaveEnemyNum; i++)
		{
			if (hp[i].getNum() != 0)
			{
				continue;
			}
			if (die[i])
			{
				continue;
			}
			die[i] = true;
			thisTurnDie[i] = true;
			if (nowTargetEnemyNum == i)
			{
				nowTargetEnemyNum = -1;
			}
			for (int j = 0; j < GameConst.ENEMYSTATUS_MAX; j++)
			{
				bStatusIcon[i, j] = false;
				statusType[i, j] = -1;
				statusSubjectType[i, j] = -1;
			}
			target[i].GobjSetActive(false);
			QuestManager.atkTargetNum = -1;
			UnityEngine.Object.Destroy(GameObject.Find(GameConst.OBJPATH.ENEMYPARENT + "/enemy_control" + (i + 1) + "/graphic_control/root(Clone)"));
			prefabAddObj[i].GobjSetActive(false);
			hp[i].GobjSetActive(false);
			posParent[i].GetComponent<BoxCollider>().enabled = false;
			bTreasure = true;
			GameObject effectParent = GameObject.Find(GameConst.OBJPATH.EFFECT_CAMERA + "/enemy_effect_parent");
			effectParent.transform.Find("enemy_effect" + GameConst.ENEMY_DIEEFFECTTABLE[QuestData.PRE.ENEMY.WAVE_SIZEDATA[QuestManager.waveNum - 1], i]).gameObject.SetActive(true);
			DpUtility.Clone(Resources.Load("Quest/effects/enemy_die") as GameObject, effectParent.transform.Find("enemy_effect" + GameConst.ENEMY_DIEEFFECTTABLE[QuestData.PRE.ENEMY.WAVE_SIZEDATA[QuestManager.waveNum - 1], i]).gameObject.transform).AddComponent<DestroyObject>();
			if (base.gameObject.GetComponent<GameMain>() != null)
			{
				base.gameObject.GetComponent<GameMain>().GetQuestSound().PlaySe(QuestData.PRE.SOUND.SE.ID.DEAD);
			}
			else
			{
				base.gameObject.GetComponent<RaidMainGame>().GetRaidSound().PlaySe(QuestData.PRE.SOUND.SE.ID.DEAD);
			}
			// The box flies from the enemy's x position to the treasure counter. The count rises
			// now, but the label changes only when TreasureBoxEnd runs at the end of the flight.
			if (dropTreasureBox[i])
			{
				Transform parent = GameObject.Find(GameConst.OBJPATH.UIROOT + "/front_Camera").transform;
				treasureBox[i] = DpUtility.Clone(Resources.Load("Prefab/t_box_parent") as GameObject, parent);
				LarpObject larp = treasureBox[i].GetComponent<LarpObject>();
				Vector3 startPos = new Vector3(GameConst.ENEMY_POSTABLE[QuestData.PRE.ENEMY.WAVE_SIZEDATA[QuestManager.waveNum - 1], i], 114f, 1f);
				Vector3 a = GameObject.Find(GameConst.OBJPATH.UIROOT + "/front_Camera/treasure").transform.localPosition;
				a += GameObject.Find(GameConst.OBJPATH.UIROOT + "/front_Camera/treasure/treasure/treasurebox").transform.localPosition;
				treasureBox[i].transform.localPosition = startPos;
				larp.SetTarget(startPos, a);
				larp.SetEndDelegate(base.gameObject, "TreasureBoxEnd");
				larp.StartObject();
				dropTreasureBox[i] = false;
				getTreasure++;
			}
			Share.get().sound.PlaySound(0, 80);
		}
	}

	private void TreasureBoxEnd(GameObject obj)
	{
		GameObject.Find(GameConst.OBJPATH.UIROOT + "/front_Camera/treasure/lpoint").GetComponent<UILabel>().text = getTreasure.ToString();
		UnityEngine.Object.Destroy(obj);
	}

	/// <summary>
	/// While any bar is still calculating, it returns true without checking HP. Otherwise it
	/// returns true only when every position in the wave is at 0 or below.
	/// </summary>
	public bool AllDeath()
	{
		if (IsEndCalcHp())
		{
			for (int i = 0; i < thisWaveEnemyNum; i++)
			{
				if (hp[i].getNum() > 0)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// For ONE range, -1 counts as dead, a position inside the wave returns its die flag, and a
	/// position past the wave returns false; other ranges defer to AllDeath.
	/// </summary>
	public bool CheckDie(Param.Skill _skill, int _pos)
	{
		if (_skill.range_type == GameConst.RANGE_TYPE.ONE)
		{
			if (_pos == -1)
			{
				return true;
			}
			if (_pos < thisWaveEnemyNum)
			{
				return die[_pos];
			}
		}
		else
		{
			return AllDeath();
		}
		return false;
	}

	public bool ThisWaveItemDrop()
	{
		for (int i = 0; i < thisWaveEnemyNum; i++)
		{
			if (dropTreasureBox[i])
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Fills the current wave. Positions marked NODRAW in the layout are flagged dead and skipped.
	/// The others get master stats, a fresh HP bar under their size's lifegage, skills, status
	/// icons, a treasure flag and a screen position, and start loading their model in the
	/// background.
	/// </summary>
	public void LoadEnemy()
	{
		GameMain.debugRightStr += " ------ ENEMY LOAD ----------\n";
		thisWaveEnemyNum = GameConst.ENEMY_NUMLIST[QuestData.PRE.ENEMY.WAVE_SIZEDATA[QuestManager.waveNum - 1]];
		for (int i = 0; i < thisWaveEnemyNum; i++)
		{
			if (GameConst.ENEMY_NODRAW == GameConst.ENEMY_POSTABLE[QuestData.PRE.ENEMY.WAVE_SIZEDATA[QuestManager.waveNum - 1], i])
			{
				die[i] = true;
				continue;
			}
			int enemy_id = Share.get().param.questGameData[QuestManager.waveNum - 1].enemy_id[i];
			int enemy_level = Share.get().param.questGameData[QuestManager.waveNum - 1].enemy_level[i];
			ENEMY enemyMaster = Share.get().dataTableManager.GetEnemyMaster(enemy_id);
			Param.EnemyData enemyParamData = GameUtility.GetEnemyParamData(enemy_id, enemy_level);
			attacktTurnNum[i] = enemyMaster.wait_count;
			data[i].size = enemyMaster.size_id;
			data[i].defence = enemyMaster.base_defense_power;
			data[i].attribute = enemyMaster.property_id;
			posParent[i].transform.FindChild("lifegage/" + GameConst.SIZELIST_STR[data[i].size]).gameObject.SetActive(true);
			posParent[i].GetComponent<BoxCollider>().enabled = true;
			GameObject attributeIcon = GameObject.Find(GameConst.OBJPATH.ENEMYPARENT + "/enemy_control" + (i + 1) + "/lifegage/" + GameConst.SIZELIST_STR[data[i].size] + "/attribute_icon");
			attributeIcon.GetComponent<UISprite>().spriteName = "L_element_0" + data[i].attribute;
			GameObject lifegage = GameObject.Find(GameConst.OBJPATH.ENEMYPARENT + "/enemy_control" + (i + 1) + "/lifegage/" + GameConst.SIZELIST_STR[data[i].size]);
			UIProgressBar progressBar = DpUtility.AddComponentOnce<UIProgressBar>(lifegage);
			progressBar.foregroundWidget = lifegage.transform.Find("life/life_gage").GetComponent<UIWidget>();
			hp[i].Init(GameConst.OBJPATH.ENEMYPARENT + "/enemy_control" + (i + 1) + "/lifegage/" + GameConst.SIZELIST_STR[data[i].size], 10000);
			hp[i].GobjSetActive(true);
			hp[i].Reset(enemyParamData.hp * 1);
			hp[i].GobjSetActive(false);
			ENEMY_SKILL[] enemySkill = SkillUtility.GetEnemySkill(enemy_id, enemy_level);
			GameMain.debugRightStr = GameMain.debugRightStr + i + "enemyId." + enemy_id + " enemyLv." + enemy_level + " def:" + data[i].defence + " attribute:" + data[i].attribute;
			for (int j = 0; j < enemySkill.Length; j++)
			{
				data[i].skillValueBase[j] = SkillUtility.GetEnemySkillValue(enemy_id, enemy_level, j);
				data[i].skill[j].id = enemySkill[j].id;
				data[i].skill[j].value = data[i].skillValueBase[j];
				data[i].skill[j].skill_type = enemySkill[j].skill_type;
				data[i].skill[j].skill_subjectType = enemySkill[j].subject_type;
				data[i].skill[j].odds = enemySkill[j].odds;
				data[i].skill[j].skill_eff = enemySkill[j].effect_type_id;
				data[i].skill[j].range_type = SkillUtility.GetEnemySkillRange(enemy_id, enemy_level, j);
				data[i].skill[j].effect_type = SkillUtility.GetEnemySkillEffectType(enemy_id, enemy_level, j);
				data[i].skill[j].turn = SkillUtility.GetEnemySkillTurn(enemy_id, enemy_level, j);
				GameMain.debugRightStr = GameMain.debugRightStr + " skillId:" + data[i].skill[j].id + " val:" + data[i].skill[j].value;
			}
			GameMain.debugRightStr += "\n";
			QuestData.PRE.ENEMY.ATTACKTURN[i] = enemyMaster.wait_count;
			// The picture id is zero-padded to five digits to form the resource name, so 12
			// becomes Enemy/00012.
			StartCoroutine(LoadEnemyObj(string.Format("Enemy/{0:D5}", enemyMaster.enemy_picture_id), enemyPrefab[i], prefabAddObj[i].gObj.transform));
			for (int k = 0; k < GameConst.ENEMYSTATUS_MAX; k++)
			{
				statusIcon[i, k] = posParent[i].transform.FindChild("lifegage/" + GameConst.SIZELIST_STR[data[i].size] + "/status_icon/status_icon" + (k + 1)).gameObject;
				statusIcon[i, k].SetActive(false);
			}
			for (int itemIndex = 0; itemIndex < Share.get().param.questGameData[QuestManager.waveNum - 1].item.Count; itemIndex++)
			{
				// Item param2 is a 1-based position, so 1 drops from position 0.
				int dropPos = Share.get().param.questGameData[QuestManager.waveNum - 1].item[itemIndex].param2 - 1;
				if (dropPos == i)
				{
					dropTreasureBox[i] = true;
				}
			}
			posParent[i].transform.localPosition = new Vector3(GameConst.ENEMY_POSTABLE[QuestData.PRE.ENEMY.WAVE_SIZEDATA[QuestManager.waveNum - 1], i], GameConst.ENEMY_POSTABLE_Y[QuestData.PRE.ENEMY.WAVE_SIZEDATA[QuestManager.waveNum - 1], i], 0f);
			die[i] = false;
			damageLabel[i].GobjSetActive(false);
			target[i].GobjSetActive(true);
			UpdateAttackTurnLabel(i);
			nowTargetNum = -1;
		}
	}

	/// <summary>
	/// Loads the boss at position 0, with x from layout row 7 and a fixed y. HP starts at maxHp and
	/// drops by what is missing: max 100000 with nowHp 60000 subtracts 40000. A resume reads the
	/// saved attack countdown. Only skill values, types, odds and effects are set.
	/// </summary>
	public void LoadRaidBoss(bool bReStart)
	{
		int pos = 0;
		QuestManager.waveNum = 1;
		thisWaveEnemyNum = 1;
		if (GameConst.ENEMY_NODRAW == GameConst.ENEMY_POSTABLE[7, pos])
		{
			die[pos] = true;
			return;
		}
		ENEMY enemyMaster = Share.get().dataTableManager.GetEnemyMaster(Share.get().param.raidBossData.id);
		data[pos].size = enemyMaster.size_id;
		posParent[pos].transform.FindChild("lifegage/" + GameConst.SIZELIST_STR[data[pos].size]).gameObject.SetActive(true);
		string lifegagePath = GameConst.OBJPATH.ENEMYPARENT + "/enemy_control" + (pos + 1) + "/lifegage/" + GameConst.SIZELIST_STR[data[pos].size];
		GameObject lifegage = GameObject.Find(lifegagePath);
		UIProgressBar progressBar = DpUtility.AddComponentOnce<UIProgressBar>(lifegage);
		progressBar.foregroundWidget = lifegage.transform.Find("life/life_gage").GetComponent<UIWidget>();
		hp[pos].Init(GameConst.OBJPATH.ENEMYPARENT + "/enemy_control" + (pos + 1) + "/lifegage/" + GameConst.SIZELIST_STR[data[pos].size], 9999);
		hp[pos].Reset(Share.get().param.raidBossData.maxHp);
		if (Share.get().param.raidBossData.maxHp != Share.get().param.raidBossData.nowHp)
		{
			hp[pos].SubNum(Share.get().param.raidBossData.maxHp - Share.get().param.raidBossData.nowHp);
		}
		hp[pos].GobjSetActive(false);
		if (bReStart)
		{
			attacktTurnNum[pos] = Share.get().save.enemyAttackTurn[pos];
		}
		else
		{
			attacktTurnNum[pos] = enemyMaster.wait_count;
		}
		data[pos].size = enemyMaster.size_id;
		data[pos].defence = enemyMaster.base_defense_power;
		data[pos].attribute = enemyMaster.property_id;
		QuestData.PRE.ENEMY.ATTACKTURN[pos] = enemyMaster.wait_count;
		GameObject attributeIcon = lifegage.transform.Find("attribute_icon").gameObject;
		attributeIcon.GetComponent<UISprite>().spriteName = "L_element_0" + data[pos].attribute;
		int lv = Share.get().param.raidBossData.lv;
		int id = Share.get().param.raidBossData.id;
		ENEMY_SKILL[] enemySkill = SkillUtility.GetEnemySkill(id, lv);
		for (int i = 0; i < enemySkill.Length; i++)
		{
			data[0].skillValueBase[i] = SkillUtility.GetEnemySkillValue(id, lv, i);
			data[0].skill[i].value = data[0].skillValueBase[i];
			data[0].skill[i].skill_type = enemySkill[i].skill_type;
			data[0].skill[i].skill_subjectType = enemySkill[i].subject_type;
			data[0].skill[i].odds = enemySkill[i].odds;
			data[0].skill[i].skill_eff = enemySkill[i].effect_type_id;
		}
		StartCoroutine(LoadEnemyObj(string.Format("Enemy/{0:D5}", enemyMaster.enemy_picture_id), enemyPrefab[pos], prefabAddObj[pos].gObj.transform));
		posParent[pos].transform.localPosition = new Vector3(GameConst.ENEMY_POSTABLE[7, pos], 240f, 0f);
		for (int j = 0; j < GameConst.ENEMYSTATUS_MAX; j++)
		{
			statusIcon[pos, j] = posParent[pos].transform.FindChild("lifegage/" + GameConst.SIZELIST_STR[data[pos].size] + "/status_icon/status_icon" + (j + 1)).gameObject;
			statusIcon[pos, j].SetActive(false);
		}
		die[pos] = false;
		damageLabel[pos].GobjSetActive(false);
		raidFriendDamageLabel.SetActive(false);
		UpdateAttackTurnLabel(pos);
	}

	/// <summary>
	/// Rebuilds the current wave from the save, where a saved HP of 0 marks the enemy dead and
	/// skips its model. getTreasure adds every item of earlier waves plus the items of enemies in
	/// this wave that are already dead; living holders keep their box for Death to drop.
	/// getTreasure is not reset here.
	/// </summary>
	public void ReStartLoadEnemy()
	{
		thisWaveEnemyNum = GameConst.ENEMY_NUMLIST[QuestData.PRE.ENEMY.WAVE_SIZEDATA[QuestManager.waveNum - 1]];
		for (int i = 0; i < Share.get().param.questGameData.Count; i++)
		{
			if (i < QuestManager.waveNum - 1)
			{
				getTreasure += Share.get().param.questGameData[i].item.Count;
			}
		}
		for (int j = 0; j < thisWaveEnemyNum; j++)
		{
			if (GameConst.ENEMY_NODRAW == GameConst.ENEMY_POSTABLE[QuestData.PRE.ENEMY.WAVE_SIZEDATA[QuestManager.waveNum - 1], j])
			{
				die[j] = true;
				continue;
			}
			die[j] = Share.get().save.enemyHp[j] == 0;
			int enemy_id = Share.get().param.questGameData[QuestManager.waveNum - 1].enemy_id[j];
			int enemy_level = Share.get().param.questGameData[QuestManager.waveNum - 1].enemy_level[j];
			ENEMY enemyMaster = Share.get().dataTableManager.GetEnemyMaster(enemy_id);
			Param.EnemyData enemyParamData = GameUtility.GetEnemyParamData(enemy_id, enemy_level);
			attacktTurnNum[j] = Share.get().save.enemyAttackTurn[j];
			data[j].size = enemyMaster.size_id;
			data[j].defence = enemyMaster.base_defense_power;
			data[j].attribute = enemyMaster.property_id;
			posParent[j].transform.FindChild("lifegage/" + GameConst.SIZELIST_STR[data[j].size]).gameObject.SetActive(true);
			posParent[j].GetComponent<BoxCollider>().enabled = true;
			GameObject lifegage = GameObject.Find(GameConst.OBJPATH.ENEMYPARENT + "/enemy_control" + (j + 1) + "/lifegage/" + GameConst.SIZELIST_STR[data[j].size]);
			UIProgressBar progressBar = DpUtility.AddComponentOnce<UIProgressBar>(lifegage);
			progressBar.foregroundWidget = lifegage.transform.Find("life/life_gage").GetComponent<UIWidget>();
			hp[j].Init(GameConst.OBJPATH.ENEMYPARENT + "/enemy_control" + (j + 1) + "/lifegage/" + GameConst.SIZELIST_STR[data[j].size], 9999);
			hp[j].Reset(enemyParamData.hp);
			hp[j].SetValue(Share.get().save.enemyHp[j]);
			hp[j].GobjSetActive(false);
			GameObject attributeIcon = lifegage.transform.Find("attribute_icon").gameObject;
			attributeIcon.GetComponent<UISprite>().spriteName = "L_element_0" + data[j].attribute;
			ENEMY_SKILL[] enemySkill = SkillUtility.GetEnemySkill(enemy_id, enemy_level);
			for (int k = 0; k < enemySkill.Length; k++)
			{
				data[j].skillValueBase[k] = SkillUtility.GetEnemySkillValue(enemy_id, enemy_level, k);
				data[j].skill[k].value = data[j].skillValueBase[k];
				data[j].skill[k].skill_type = enemySkill[k].skill_type;
				data[j].skill[k].skill_subjectType = enemySkill[k].subject_type;
				data[j].skill[k].odds = enemySkill[k].odds;
				data[j].skill[k].skill_eff = enemySkill[k].effect_type_id;
			}
			QuestData.PRE.ENEMY.ATTACKTURN[j] = enemyMaster.wait_count;
			if (!die[j])
			{
				StartCoroutine(LoadEnemyObj(string.Format("Enemy/{0:D5}", enemyMaster.enemy_picture_id), enemyPrefab[j], prefabAddObj[j].gObj.transform));
			}
			for (int slot = 0; slot < GameConst.ENEMYSTATUS_MAX; slot++)
			{
				statusIcon[j, slot] = posParent[j].transform.FindChild("lifegage/" + GameConst.SIZELIST_STR[data[j].size] + "/status_icon/status_icon" + (slot + 1)).gameObject;
				statusIcon[j, slot].SetActive(false);
			}
			for (int itemIndex = 0; itemIndex < Share.get().param.questGameData[QuestManager.waveNum - 1].item.Count; itemIndex++)
			{
				int dropPos = Share.get().param.questGameData[QuestManager.waveNum - 1].item[itemIndex].param2 - 1;
				if (dropPos == j)
				{
					dropTreasureBox[j] = !die[j];
					if (die[j])
					{
						getTreasure++;
					}
				}
			}
			posParent[j].transform.localPosition = new Vector3(GameConst.ENEMY_POSTABLE[QuestData.PRE.ENEMY.WAVE_SIZEDATA[QuestManager.waveNum - 1], j], GameConst.ENEMY_POSTABLE_Y[QuestData.PRE.ENEMY.WAVE_SIZEDATA[QuestManager.waveNum - 1], j], 0f);
			damageLabel[j].GobjSetActive(false);
			UpdateAttackTurnLabel(j);
		}
		GameObject.Find(GameConst.OBJPATH.UIROOT + "/front_Camera/treasure/lpoint").GetComponent<UILabel>().text = getTreasure.ToString();
	}

	/// <summary>
	/// Shows every position's graphic and HP bar, dead or not, and clears all status flags before
	/// redrawing.
	/// </summary>
	public void ReStartPop()
	{
		int layout = QuestData.PRE.ENEMY.WAVE_SIZEDATA[QuestManager.waveNum - 1];
		for (int i = 0; i < GameConst.ENEMY_NUMLIST[layout]; i++)
		{
			prefabAddObj[i].GobjSetActive(true);
			statusIcon[i, 0] = posParent[i].transform.FindChild("lifegage/" + GameConst.SIZELIST_STR[data[i].size] + "/status_icon/status_icon" + 1).gameObject;
			statusIcon[i, 1] = posParent[i].transform.FindChild("lifegage/" + GameConst.SIZELIST_STR[data[i].size] + "/status_icon/status_icon" + 2).gameObject;
			statusIcon[i, 2] = posParent[i].transform.FindChild("lifegage/" + GameConst.SIZELIST_STR[data[i].size] + "/status_icon/status_icon" + 3).gameObject;
			hp[i].GobjSetActive(true);
			for (int j = 0; j < GameConst.ENEMYSTATUS_MAX; j++)
			{
				bStatusIcon[i, j] = false;
			}
		}
		UpdateStatusIcon();
	}

	/// <summary>
	/// Hides HP bars and colliders of living enemies during fever and restores them afterwards. The
	/// opposite trigger is reset first so that a still-pending trigger cannot fire after the new
	/// state.
	/// </summary>
	public void FeverMode(bool _fever)
	{
		for (int i = 0; i < thisWaveEnemyNum; i++)
		{
			if (!die[i])
			{
				hp[i].GobjSetActive(!_fever);
			}
		}
		if (_fever)
		{
			for (int j = 0; j < thisWaveEnemyNum; j++)
			{
				if (!die[j])
				{
					posParent[j].GetComponent<BoxCollider>().enabled = false;
				}
			}
			objParent.ResetTrigger("FEVEREND");
			objParent.SetTrigger("FEVERSTART");
			return;
		}
		for (int k = 0; k < thisWaveEnemyNum; k++)
		{
			if (!die[k])
			{
				posParent[k].GetComponent<BoxCollider>().enabled = true;
			}
		}
		objParent.ResetTrigger("FEVERSTART");
		objParent.SetTrigger("FEVEREND");
	}

	/// <summary>
	/// Each position gets an int from 0 to its odds sum minus 1, and Unity returns 0 when the sum
	/// is 0. On a resume the field is replaced by the saved array itself, so later writes go into
	/// the save object.
	/// </summary>
	public void LotThisTurnLotNum()
	{
		for (int i = 0; i < GameConst.ENEMY_MAX; i++)
		{
			thisTurnLotNum[i] = UnityEngine.Random.Range(0, GetOddsRange(i));
		}
		if (reStartTurn)
		{
			thisTurnLotNum = Share.get().save.enemyThisTurnLotNum;
		}
	}

	/// <summary>
	/// Adds the odds of every skill slot, filled or not.
	/// </summary>
	public int GetOddsRange(int _pos)
	{
		int oddsSum = 0;
		for (int i = 0; i < data[_pos].skill.Length; i++)
		{
			oddsSum += data[_pos].skill[i].odds;
		}
		return oddsSum;
	}

	/// <summary>
	/// Brings each living enemy down to 1 HP and shows that amount.
	/// </summary>
	public void TutorialOugi()
	{
		for (int i = 0; i < thisWaveEnemyNum; i++)
		{
			hp[i].InitEndCalc();
			damageLabel[i].GobjSetActive(false);
		}
		for (int j = 0; j < thisWaveEnemyNum; j++)
		{
			if (!die[j] && hp[j].getNum() > 0)
			{
				SetDamageLabel(j, hp[j].getNum() - 1);
				damageLabel[j].SetTrigger("DAMAGE");
				hp[j].SubNum(hp[j].getNum() - 1);
				SetTrigger("DAMAGE", j);
				hp[j].SubNum(hp[j].getNum() - 1);
			}
		}
	}

	/// <summary>
	/// Removes all current HP. Single use aims at the chosen target or position 0, and moves to the
	/// first living enemy if that one is dead.
	/// </summary>
	public void Instantdeath(bool allRange)
	{
		for (int i = 0; i < thisWaveEnemyNum; i++)
		{
			hp[i].InitEndCalc();
			damageLabel[i].GobjSetActive(false);
		}
		if (allRange)
		{
			for (int j = 0; j < thisWaveEnemyNum; j++)
			{
				if (!die[j] && hp[j].getNum() > 0)
				{
					SetDamageLabel(j, hp[j].getNum());
					damageLabel[j].SetTrigger("DAMAGE");
					hp[j].SubNum(hp[j].getNum());
					SetTrigger("DAMAGE", j);
				}
			}
			return;
		}
		int pos = QuestManager.atkTargetNum;
		if (pos == -1)
		{
			pos = 0;
		}
		if (die[pos])
		{
			for (int k = 0; k < thisWaveEnemyNum; k++)
			{
				if (!die[k])
				{
					pos = k;
					break;
				}
			}
		}
		SetDamageLabel(pos, hp[pos].getNum());
		damageLabel[pos].SetTrigger("DAMAGE");
		hp[pos].SubNum(hp[pos].getNum());
		SetTrigger("DAMAGE", pos);
	}

	/// <summary>
	/// Takes a third of max HP, for example 3000 of 9000, from the same choice of enemy as
	/// Instantdeath.
	/// </summary>
	public void WeakAttack()
	{
		for (int i = 0; i < thisWaveEnemyNum; i++)
		{
			hp[i].InitEndCalc();
			damageLabel[i].GobjSetActive(false);
		}
		int pos = QuestManager.atkTargetNum;
		if (pos == -1)
		{
			pos = 0;
		}
		if (die[pos])
		{
			for (int j = 0; j < thisWaveEnemyNum; j++)
			{
				if (!die[j])
				{
					pos = j;
					break;
				}
			}
		}
		SetDamageLabel(pos, hp[pos].getMax() / 3);
		damageLabel[pos].SetTrigger("DAMAGE");
		hp[pos].SubNum(hp[pos].getMax() / 3);
		SetTrigger("DAMAGE", pos);
	}

	/// <summary>
	/// Above 0.34 of max HP it takes a third of max; otherwise it leaves 1 HP. With max 900, an
	/// enemy at 400 (0.44) loses 300, and one at 300 (0.33) loses 299.
	/// </summary>
	public void ProtectDamage()
	{
		for (int i = 0; i < thisWaveEnemyNum; i++)
		{
			hp[i].InitEndCalc();
			damageLabel[i].GobjSetActive(false);
		}
		int pos = QuestManager.atkTargetNum;
		if (pos == -1)
		{
			pos = 0;
		}
		if (die[pos])
		{
			for (int j = 0; j < thisWaveEnemyNum; j++)
			{
				if (!die[j])
				{
					pos = j;
					break;
				}
			}
		}
		float hpRatio = (float)hp[pos].getNum() / hp[pos].getMax();
		if (hpRatio > 0.34f)
		{
			SetDamageLabel(pos, hp[pos].getMax() / 3);
			hp[pos].SubNum(hp[pos].getMax() / 3);
		}
		else
		{
			SetDamageLabel(pos, hp[pos].getNum() - 1);
			hp[pos].SubNum(hp[pos].getNum() - 1);
		}
		damageLabel[pos].SetTrigger("DAMAGE");
		SetTrigger("DAMAGE", pos);
	}

	/// <summary>
	/// Returns the boss's current HP at position 0 after clearing labels and bar end flags.
	/// </summary>
	public int RaidDeathDamage()
	{
		for (int i = 0; i < thisWaveEnemyNum; i++)
		{
			hp[i].InitEndCalc();
			damageLabel[i].GobjSetActive(false);
		}
		return hp[0].getNum();
	}

	/// <summary>
	/// The label shows calcDamage, but HP falls by the tutorial percentage of max: 30 on max 5000
	/// removes 1500. The sound still follows calcDamage.
	/// </summary>
	private void TutorialdrawDamage(int pos, Param.Skill _skill, int _skillNum, int[] _attribute, int attributeCount, int calcDamage, int damagePercentage)
	{
		if (IsTargetAttribute(_skill.targetAttribute, pos))
		{
			SetDamageLabel(pos, calcDamage);
			damageLabel[pos].SetTrigger("DAMAGE");
			SetTrigger("DAMAGE", pos);
			float hpLoss = hp[pos].getMax() / 100f * damagePercentage;
			hp[pos].SubNum((int)hpLoss);
			float damageRatio = (float)calcDamage / hp[pos].getMax();
			if (damageRatio > 0.7f)
			{
				Share.get().sound.PlaySound(0, 53);
			}
			else if (damageRatio > 0.4f)
			{
				Share.get().sound.PlaySound(0, 54);
			}
			else
			{
				Share.get().sound.PlaySound(0, 55);
			}
		}
	}

	/// <summary>
	/// Bundles are shared through Share.asset. The first caller loads a bundle and marks it with
	/// loadCount, and later callers wait one frame at a time until it appears. All assets are
	/// cached once, then the first asset named root is cloned under parent when the bundle contains
	/// the name after the slash.
	/// </summary>
	private IEnumerator LoadEnemyObj(string enemyName, GameObject obj, Transform parent)
	{
		int bundleIndex = Share.get().resource.GetAssetBundleNum(enemyName);
		if (Share.get().asset[bundleIndex].bundle == null)
		{
			if (Share.get().asset[bundleIndex].loadCount == 0)
			{
				Share.get().asset[bundleIndex].loadCount++;
				yield return StartCoroutine(Share.get().resource.GetAssetBundle(bundleIndex));
			}
			else
			{
				while (Share.get().asset[bundleIndex].bundle == null)
				{
					yield return null;
				}
			}
		}
		GameObject rtnObject = null;
		if (Share.get().asset[bundleIndex].bundle != null)
		{
			if (Share.get().asset[bundleIndex].obj.Count == 0)
			{
				UnityEngine.Object[] assets = Share.get().asset[bundleIndex].bundle.LoadAll();
				foreach (UnityEngine.Object item in assets)
				{
					Share.get().asset[bundleIndex].obj.Add(item);
				}
			}
			string numberStr = enemyName.Split('/')[1];
			if (Share.get().asset[bundleIndex].bundle.Contains(numberStr))
			{
				int i = 0;
				while (i < Share.get().asset[bundleIndex].obj.Count)
				{
					if (Share.get().asset[bundleIndex].obj[i].name == "root" && rtnObject == null)
					{
						rtnObject = DpUtility.Clone(Share.get().asset[bundleIndex].obj[i] as GameObject, parent, false);
					}
					i++;
				}
			}
		}
		obj = rtnObject;
	}

	/// <summary>
	/// Spawns the effect under the effect camera and adds DestroyObject to it once.
	/// </summary>
	private void LoadAttackEffct(int skillId)
	{
		GameObject parent = GameObject.Find(GameConst.OBJPATH.EFFECT_CAMERA);
		GameObject obj = SkillUtility.LoadSkillEff(skillId);
		DpUtility.AddComponentOnce<DestroyObject>(DpUtility.Clone(obj, parent.transform));
	}

	/// <summary>
	/// Keeps the last two digits and folds each six-id band to its first id: 1247 becomes 47 and
	/// then 46, which plays se_skill_46; 5 plays se_skill_05.
	/// </summary>
	private void PlaySkillSe(int skillSoundId)
	{
		skillSoundId %= 100;
		if (skillSoundId >= 40 && skillSoundId <= 45)
		{
			skillSoundId = 40;
		}
		else if (skillSoundId >= 46 && skillSoundId <= 51)
		{
			skillSoundId = 46;
		}
		else if (skillSoundId >= 52 && skillSoundId <= 57)
		{
			skillSoundId = 52;
		}
		else if (skillSoundId >= 58 && skillSoundId <= 63)
		{
			skillSoundId = 58;
		}
		string cueName = string.Format("se_skill_{0:D2}", skillSoundId);
		Share.get().sound.PlaySoundEx(7, 2, cueName);
	}

	/// <summary>
	/// Turn counters and rolls are stored as references to the live arrays. In raid mode, HP and
	/// statuses are not written.
	/// </summary>
	public void EnemySave(bool isRaid = false)
	{
		Share.get().save.enemyAttackTurn = attacktTurnNum;
		Share.get().save.enemyThisTurnLotNum = thisTurnLotNum;
		if (!isRaid)
		{
			for (int i = 0; i < hp.Length; i++)
			{
				Share.get().save.enemyHp[i] = hp[i].getNum();
			}
			for (int j = 0; j < GameConst.ENEMY_MAX; j++)
			{
				for (int k = 0; k < GameConst.ENEMYSTATUS_MAX; k++)
				{
					Share.get().save.enemy_bStatusIcon[j * GameConst.ENEMY_MAX + k] = bStatusIcon[j, k];
					Share.get().save.enemy_statusType[j * GameConst.ENEMY_MAX + k] = statusType[j, k];
					Share.get().save.enemy_statusSubjectType[j * GameConst.ENEMY_MAX + k] = statusSubjectType[j, k];
					Share.get().save.enemy_statusTurn[j * GameConst.ENEMY_MAX + k] = statusTurn[j, k];
					Share.get().save.enemy_statusAttribute[j * GameConst.ENEMY_MAX + k] = statusAttribute[j, k];
					Share.get().save.enemy_statusValue[j * GameConst.ENEMY_MAX + k] = statusValue[j, k];
					Share.get().save.enemy_statusRange[j * GameConst.ENEMY_MAX + k] = statusRange[j, k];
					Share.get().save.enemy_statusEffectType[j * GameConst.ENEMY_MAX + k] = statusEffectType[j, k];
				}
			}
		}
	}

	/// <summary>
	/// Must be called before Init, Pop and LotThisTurnLotNum to affect them.
	/// </summary>
	public void SetRestart(bool flg)
	{
		reStartTurn = flg;
	}

	public ulong GetDamage()
	{
		return debugDamage;
	}

	/// <summary>
	/// Unity's float Random.Range is truncated toward zero here, so -2.7 gives -2 and most rolls
	/// fall from -2 to 2.
	/// </summary>
	public void SetRange()
	{
		rangeDamage = (int)UnityEngine.Random.Range(-3f, 3f);
	}
}
