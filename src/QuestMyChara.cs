/*
 * Loads the player's chosen character for a quest from the active deck and exposes its stats,
 * special skills and passive skills to battle code. Init must run before any getter or voice call,
 * since they all read the mychar it sets. Init fills the per-slot skill attribute array, then
 * creates a QuestOugi component on the same object and hands it the character and those
 * attributes, so the gauge colours follow each slot's attribute. Voice methods build a sound name
 * from the character ID and a per-event offset.
 */
using UnityEngine;

public class QuestMyChara : MonoBehaviour
{
	//===============================================
	// メンバ変数
	//===============================================

	// 1.ユーザーマイキャラパラメーター
	private int							id;								// マイキャラID
	private int							name;							// マイキャラ名
	// 2. 属性
	private int[]						affinity = null;				// 兵科（相性）
	private int							bonusStatusKind;				// ボーナスステータスの種別
	private int							bonusNum;						// ボーナスステータス数値
	// 3. パッシブスキル情報
	// 武器パッシブスキル
	public int[]						psvTargetProperty = null;		// 武器スキル、属性
	public int[]						psvTargetMachineGroup = null;	// 武器スキル、兵科
	public int[]						psvTargetSkillType = null;		// 武器スキル、スキルタイプ
	public int[]						psvSkillValue = null;			// 武器スキル、スキル値
	public int							psvPropertySkillValue = 0;		// 属性のパッシブスキル
	public int							psvAttackSkillValue = 0;		// 攻撃力のパッシブスキル
	// アジトUI操作用
	public QuestOugi					ougi;
	private GameObject parentObj;
	/// <summary>
	/// Reset to 10000 by every Init; being static, the value is shared by all instances.
	/// </summary>
	public static int atk;

	public Param.Mycharctor mychar;			// マイキャラデータ
	/// <summary>
	/// One entry per gauge slot; Init fills it from the character's skills and
	/// QuestOugi.InitOugiGraph uses it to colour each gauge.
	/// </summary>
	public int[]						SpSkillAttribute = new int[GameConst.MYCHARA_SKILLMAX];
	private int[]						SpSkillID = new int[GameConst.MYCHARA_SKILLMAX];
	private int[]						SpSkillType = new int[GameConst.MYCHARA_SKILLMAX];				// 0:回復, 1:攻撃, 2:守備
	private int[]						SpSkillPower = new int[GameConst.MYCHARA_SKILLMAX];				///<特殊スキルの効果値(パーセンテージ)


	//===============================================
	// 初期化
	//===============================================

	/**
	 * 生成
	 */
	public void
	Init ()
	{
		// Index of the deck in use; the character is taken from that deck's entry.
		int deckNum = Share.get().param.userData.useDeck;
		atk = 10000;

		// マイキャラをもとに各種初期化
		{
			var tex = GameObject.Find("ougi_graph_pc/pc_mychara");
			mychar = Share.get().param.userData.deckData[deckNum].mychar;

			// The first run on this icon object adds a UITexture that copies the sprite's depth
			// and size, then hides the sprite so the texture takes its place; later runs reuse the
			// existing texture.
			if ( tex.GetComponent<UITexture>() == null )
			{
				UITexture newObj;

				newObj = tex.AddComponent<UITexture>();
				GameUtility.SetMycharIconTexture( mychar.id, newObj );
				newObj.depth	= tex.GetComponent<UISprite>().depth;
				newObj.width	= tex.GetComponent<UISprite>().width;
				newObj.height	= tex.GetComponent<UISprite>().height;
				tex.GetComponent<UISprite>().enabled = false;
			}
			else
			{
				var texture = tex.GetComponent<UITexture>();
				GameUtility.SetMycharIconTexture( mychar.id, texture );
			}


			for( int j = 0; j < GameConst.MYCHARA_SKILLMAX; ++j )
			{
				// Slots past the character's skill count get attribute ALL, and their SpSkillID
				// entries are not written.
				if( j < mychar.skill.Count )
				{
					SpSkillAttribute[j]	= mychar.skill[j].property_id;
					SpSkillID[j]		= mychar.skill[j].skill_id;
				}
				else
				{
					SpSkillAttribute[j]	= GameConst.SKILLPROPERTY_ID.ALL;
				}
			}

			// Created only after SpSkillAttribute is filled, because InitOugiGraph reads it to
			// pick the gauge colours.
			ougi = gameObject.AddComponent<QuestOugi>( );
			ougi.Init( GameConst.OBJPATH.OUGIWINDOW, mychar );
			ougi.InitOugiGraph( GameConst.OBJPATH.OUGIGRAPH, SpSkillAttribute );

			//- パッシブスキル値をロード
			psvTargetProperty	= new int[mychar.passiveSkill.Count];
			psvTargetMachineGroup	= new int[mychar.passiveSkill.Count];
			psvTargetSkillType	= new int[mychar.passiveSkill.Count];
			psvSkillValue		= new int[mychar.passiveSkill.Count];
			for(int i=0; i<mychar.passiveSkill.Count; ++i)
			{
				// The table row keyed by passive skill ID and level gives a target skill; the
				// fields below come from that skill's entry at index 0.
				int target = Share.get().dataTableManager.GetMycharPassive(mychar.passiveSkill[i].skill_id, mychar.passiveSkill[i].level).target_id;
				psvTargetProperty[i] = SkillUtility.GetSkill(target, 0).property_id;
				psvTargetMachineGroup[i] = SkillUtility.GetSkill(target, 0).machine_group_id;
				psvTargetSkillType[i]	= SkillUtility.GetSkill(target, 0).subject_type;
				psvSkillValue[i]	= SkillUtility.GetSkill(target, 0).base_value;
				int value = SkillUtility.GetSkill(target, 0).base_value;
				int type = SkillUtility.GetSkill(target, 0).subject_type;
			}
		}
	}

// Param.Mycharctor対応
// 特殊スキル情報を取得
	public Param.Skill GetSkill( int _ougi = 0, int _skill = 0 )
	{
		// Both indexes must lie inside their lists, or the List indexer throws.
		return ( mychar.skill[_ougi].skill[_skill] );
	}

// Param.Mycharctor対応
	public int GetSkillId( int _ougi = 0, int _skill = 0 )
	{
		return ( mychar.skill[_ougi].skill[_skill].id );
	}

// Param.Mycharctor対応
	public int GetOugiCnt()
	{
		return( mychar.skill.Count );
	}

// Param.Mycharctor対応
	public int GetSkillCnt( int _num )
	{
		// _num must be below GetOugiCnt().
		return( mychar.skill[_num].skill.Count );
	}

// Param.Mycharctor対応
	public int GetSkillValue(int _skillNum)
	{
		return mychar.skill[_skillNum].value;
	}

// Param.Mycharctor対応
	public int GetSkillAttribute(int _skillNum)
	{
		return mychar.skill[_skillNum].property_id;
	}

// Param.Mycharctor対応
	public int GetSkillEffectId( int _pos = 0 )
	{
		// The effect type comes from the data table row keyed by this skill's ID and level, not
		// from mychar itself.
		MYCHAR_SKILL dataTableCell = Share.get().dataTableManager.GetMycharSkill( mychar.skill[_pos].skill_id, mychar.skill[_pos].level );
		return dataTableCell.effect_type_id;
	}


// Param.Mycharctor対応
	public int GetMycharID()
	{
		return mychar.id;
	}

// Param.Mycharctor対応
	public int GetAtk()
	{
		return mychar.atk;
	}

// Param.Mycharctor対応
	public int GetDef()
	{
		return mychar.def;
	}
	
	public int GetRecov()
	{
		return mychar.recov;
	}

	
	public int GetHp()
	{
		int tmpHp = mychar.hp;
		
		return tmpHp;
	}

// Param.Mycharctor対応
	public int GetAffinty()
	{
		int tmpClass = mychar.affinity;
		
		return tmpClass;
	}

// Param.Mycharctor対応
	public System.Collections.Generic.List<Param.MycharctorPassiveSkill> GetPsvSkill()
	{
		return mychar.passiveSkill;
	}
	
// Param.Mycharctor対応
	public Param.MycharctorPassiveSkill GetPsvSkill(int _pos)
	{
		return mychar.passiveSkill[_pos];
	}

	//===============================================
	// 音声
	//===============================================

	//////////////////////////////////////////////////
	//ゲーム開始--------------------------
	//////////////////////////////////////////////////
	public void
	StartVoice()
	{
		// Random.Range with int arguments excludes the upper bound, so rand is 0 or 1 and one of
		// two lines plays.
		int rand = Random.Range(0, 2);
		PlayVoice( 1, rand );
	}

	//////////////////////////////////////////////////
	//リトライ、ポッド進出--------------------------
	//////////////////////////////////////////////////
	public void
	ConteVoice()
	{
		int rand = Random.Range(0, 2);
		PlayVoice( 6, rand );
	}

	//////////////////////////////////////////////////
	//クリア--------------------------
	//////////////////////////////////////////////////
	public void ClearVoice()
	{
		int rand = Random.Range(0, 2);
		PlayVoice( 8, rand );
	}

	//////////////////////////////////////////////////
	//発動--------------------------
	//////////////////////////////////////////////////
// Param.Mycharctor対応
	public void OugiVoice( int _pos )
	{
		// _pos is added to base 3; OugiDraw passes the skill ID minus one.
		PlayVoice( 3, _pos );
	}

	//////////////////////////////////////////////////
	//ボイス再生
	//basePos	:	ボイスのベースポジションはいくつから始まるか(ベースポジション)
	//pos		: 	idに付属する値
	//////////////////////////////////////////////////
	private void PlayVoice( int basePos, int pos )
	{
		// The name is "m_" followed by the character ID and by basePos + pos, each zero-padded to
		// at least two digits: ID 5, basePos 8 and pos 1 give "m_0509".
		var str = "m_" + string.Format( "{0:D2}", GetMycharID() ) + string.Format( "{0:D2}", pos + basePos );
		Share.get().sound.PlaySoundEx( GameConst.SOUND_TYPE.SE, GameConst.FADE_TYPE.NONE, str );
	}

	//===============================================
	// 描画
	//===============================================

	//////////////////////////////////////////////////
	//必殺技呼び出し演出
	//num			:何番目の演出か
	//////////////////////////////////////////////////
// Param.Mycharctor対応
	public void
	OugiDraw(GameObject _effectCameraGobj, int num)
	{
		// num is 1-based, so num 1 draws slot 0's skill. The skill ID selects the cut-in texture,
		// and the ID minus one becomes the voice offset, so skill ID 1 plays voice 03.
		ougi.Draw(_effectCameraGobj, num, mychar.skill[num-1].id);

		OugiVoice(mychar.skill[num - 1].id - 1);
	}
}
