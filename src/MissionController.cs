/*
 * Tracks mission progress for a card game: it turns gameplay events into progress on entries of
 * Share.get().param.MissionList, matched by categoryId, or by summaryId for missions tied to the
 * current quest. Event methods each pick a category, pass progress to its first uncleared mission
 * through GameUtility.clearMission, and move on to later missions only once that one reads as
 * cleared. During a quest the counters (ougiCount, drawBonusCount, clearedHpPer, clearedTurn) are
 * filled in by the count methods. missionAllCheck_Quest then judges them against each quest
 * mission's maxCount, feeds the number of quest missions met into category 107, and resets the
 * counters for the next quest.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MissionController
{

	// 状態
	private bool sendFlag;				//送信したか
	/// <summary>
	/// Only read and written through ClearPopupFlag; no method here changes it.
	/// </summary>
	private bool clearPopupFlag;		//クリアポップアップを見たか
	/// <summary>
	/// Written by missionCheckBeginerComplete: true when every beginner mission (categories 1 to 8)
	/// reads as cleared.
	/// </summary>
	private bool beginerCompFlag;		//初心者ミッション（1～8）がすべてコンプリートしていないか

	// どれくらい進んだか
	private int clearedTurn;			// ターン制限カウンタ
	private int ougiCount;				// 奥技使用回数カウンタ
	private int drawBonusCount;			// ドローボーナス回数カウンタ
	/// <summary>
	/// Whole-number percentage of HP left at clear, written by the two-argument missionUseOugi
	/// overload and read by missionCheckHpOver.
	/// </summary>
	private int clearedHpPer;			// HP管理

	/// <summary>
	/// Zeroed at the start of missionAllCheck_Quest and raised once for each quest mission the
	/// in-quest checks clear; a non-zero total is then passed on as progress to category 107.
	/// </summary>
	private int clearChallenge;			//クエストクリア時に更新したミッションの数

	/// <summary>
	/// Values match the categoryId numbers in MissionList, grouped by hundreds: 1–8 beginner,
	/// 101–112 general, 201–208 machine enhancement, 301–308 limit break, 401–405 level max by
	/// rarity, 501–505 single-attribute deck, 601–605 quest conditions, 701–708 single-machine
	/// deck. The methods below compare against literal numbers, so these values and those literals
	/// must change together.
	/// </summary>
	public enum missionName
	{
		missionCategory_beginner_1 = 1,
		missionCategory_beginner_2 = 2,
		missionCategory_beginner_3 = 3,
		missionCategory_beginner_4 = 4,
		missionCategory_beginner_5 = 5,
		missionCategory_beginner_6 = 6,
		missionCategory_beginner_7 = 7,
		missionCategory_beginner_8 = 8,

		missionCategory_all_login = 101,
		missionCategory_all_rank = 102,
		missionCategory_all_questNormal = 103,
		missionCategory_all_questHard = 104,
		missionCategory_all_questVeryhard = 105,
		missionCategory_all_questWeekly = 106,
		missionCategory_all_questChallenge = 107,
		missionCategory_all_raidBuster = 108,
		missionCategory_all_cardGet = 109,
		missionCategory_all_cardCollect = 110,
		missionCategory_all_assistGacya = 111,
		missionCategory_all_growGreat = 112,

		/// <summary>
		/// Suffixes 1 to 8 in this block and in the 301 and 701 blocks match positions 0 to 7 of
		/// machineIdList in the methods that use them.
		/// </summary>
		missionCategory_all_growMachine_1 = 201,	//ジークハルトを強化する
		missionCategory_all_growMachine_2 = 202,	//ロジャーを強化する
		missionCategory_all_growMachine_3 = 203,	//エディシスを強化する
		missionCategory_all_growMachine_4 = 204,	//フェンルーを強化する
		missionCategory_all_growMachine_5 = 205,	//モルドレッドを強化する
		missionCategory_all_growMachine_6 = 206,	//ウェルチを強化する
		missionCategory_all_growMachine_7 = 207,	//マリーを強化する
		missionCategory_all_growMachine_8 = 208,	//リアンを強化する

		missionCategory_all_breakMachine_1 = 301,	//ジークハルトを限界突破する
		missionCategory_all_breakMachine_2 = 302,	//ロジャーを限界突破する
		missionCategory_all_breakMachine_3 = 303,	//エディシスを限界突破する
		missionCategory_all_breakMachine_4 = 304,	//フェンルーを限界突破する
		missionCategory_all_breakMachine_5 = 305,	//モルドレッドを限界突破する
		missionCategory_all_breakMachine_6 = 306,	//ウェルチを限界突破する
		missionCategory_all_breakMachine_7 = 307,	//マリーを限界突破する
		missionCategory_all_breakMachine_8 = 308,	//リアンを限界突破する

		/// <summary>
		/// The suffix is the rarity; missionCheckLevelMaxRarity maps rarity r to 400 + r.
		/// </summary>
		missionCategory_all_levelMaxRarity_1 = 401,
		missionCategory_all_levelMaxRarity_2 = 402,
		missionCategory_all_levelMaxRarity_3 = 403,
		missionCategory_all_levelMaxRarity_4 = 404,
		missionCategory_all_levelMaxRarity_5 = 405,

		missionCategory_quest_heartOnly = 501,
		missionCategory_quest_techniqueOnly = 502,
		missionCategory_quest_physiqueOnly = 503,
		missionCategory_quest_negativeOnly = 504,
		missionCategory_quest_positiveOnly = 505,

		missionCategory_quest_useOugi = 601,
		missionCategory_quest_drawBonus = 602,
		missionCategory_quest_hpOver = 603,
		missionCategory_quest_clearTurn = 604,
		missionCategory_quest_deckNumber = 605,

		missionCategory_quest_machineOnly_1 = 701,
		missionCategory_quest_machineOnly_2 = 702,
		missionCategory_quest_machineOnly_3 = 703,
		missionCategory_quest_machineOnly_4 = 704,
		missionCategory_quest_machineOnly_5 = 705,
		missionCategory_quest_machineOnly_6 = 706,
		missionCategory_quest_machineOnly_7 = 707,
		missionCategory_quest_machineOnly_8 = 708,
	}

	public MissionController()
	{

	}

	#region プロパティ
	public bool SendFlag
	{
		get { return this.sendFlag; }
		set { this.sendFlag = value; }
	}
	
	public bool ClearPopupFlag
	{
		get { return this.clearPopupFlag; }
		set { this.clearPopupFlag = value; }
	}
	
	public bool BeginerCompFlag
	{
		get { return this.beginerCompFlag; }
		set { this.beginerCompFlag = value; }
	}
	
	public int ClearedTurn
	{
		get { return this.clearedTurn; }
		set { this.clearedTurn = value; }
	}
	#endregion

	/// <summary>
	/// フラグの初期化
	/// </summary>
	public void missionControllerInit()
	{
		ougiCount		= 0;
		drawBonusCount	= 0;
		clearedHpPer	= 0;

		if (Share.get().save.totalTurn == 0) {
			clearedTurn = 0;
		}
		else{
			clearedTurn = Share.get().save.totalTurn;
		}

	}

	#region カウント関連

	/// <summary>
	/// 奥技カウント
	/// </summary>
	public void missionUseOugi()
	{
		ougiCount++;
	}

	/// <summary>
	/// ドローカウント
	/// </summary>
	public void missionDrawBonus()
	{
		drawBonusCount++;
	}

	/// <summary>
	/// クリアしたときのHPをパーセンテージで受け取る
	/// </summary>
	/// <param name="nowHp"></param>
	/// <param name="maxHp"></param>
	public void missionUseOugi( int nowHp , int maxHp)
	{
		clearedHpPer = (int)(( (float)nowHp / (float)maxHp) * 100) ;
	}
	
	/// <summary>
	/// ターンカウント
	/// </summary>
	public void missionTurnCount()
	{
		clearedTurn++;
	}
	#endregion
	/// <summary>
	/// 初心者用ミッションがすべて完了しているか
	/// </summary>
	public void missionCheckBeginerComplete()
	{
		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
		// Selects every beginner mission by categoryId range 1 to 8, both ends included.
		missionDataDummy = Share.get().param.MissionList.FindAll(x => x.categoryId >= 1 && x.categoryId <= 8);

		// Starts as true and is cleared on the first mission whose clear is 0, so an empty
		// selection leaves it true.
		beginerCompFlag = true;

		for (int index = 0; index < missionDataDummy.Count; index++) {
			if (missionDataDummy[index].clear == 0) {
				beginerCompFlag = false;
				break;
			}
		}
		GameUtility.CheckMissionList();
	}

	#region 初心者用ミッションチェック関数

	/// <summary>
	/// ログインしたら1を渡すこと
	/// </summary>
	public void missionCheckBeginner1()
	{
		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
		// Every check method below follows this pattern: collect the missions of one category and
		// walk them in MissionList order.
		missionDataDummy = Share.get().param.MissionList.FindAll(x => x.categoryId == 1);

		for (int index = 0; index < missionDataDummy.Count; index++) {
			// Only missions still showing clear 0 get progress; ones already cleared are skipped.
			if (missionDataDummy[index].clear == 0) {
				sendFlag = true;
				// This method always passes 1 as the amount; methods with a num parameter pass the
				// caller's amount instead.
				GameUtility.clearMission( missionDataDummy[index].id , 1);

				// Re-reads the mission from MissionList by id - 1, which relies on the mission
				// with id n being stored at index n-1. If it still shows clear 0 the loop stops,
				// so later missions in the category get nothing. If it is now cleared, the loop
				// goes on and the next uncleared mission gets the same amount as well.
				if (Share.get().param.MissionList[missionDataDummy[index].id - 1].clear == 0) {
					break;
				}
			}
		}
		// Called even when nothing matched or nothing changed.
		GameUtility.CheckMissionList();
	}
	
	/// <summary>
	/// おみくじをひいたら1を渡すこと。
	/// </summary>
	public void missionCheckBeginner2( int num)
	{
		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
		missionDataDummy = Share.get().param.MissionList.FindAll(x => x.categoryId == 2);
		
		for (int index = 0; index < missionDataDummy.Count; index++) {
			if (missionDataDummy[index].clear == 0) {
				sendFlag = true;
				// Passes num as the amount, so one call can add more than one unit of progress to
				// the current mission, and to the next ones if each of them clears in turn.
				GameUtility.clearMission( missionDataDummy[index].id , num);
				
				if (Share.get().param.MissionList[missionDataDummy[index].id - 1].clear == 0) {
					break;
				}
			}
		}
		GameUtility.CheckMissionList();
	}
	/// <summary>
	/// 巧の数（totlaTomo）を渡すこと
	/// お詫び分にはクリアしたことにならないので無視
	/// 最も文字数の多い条件を完了時に渡すこと
	/// </summary>
	public void missionCheckBeginner3()
	{
		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
		// Category 3, with a fixed amount of 1, although the summary above speaks of passing a
		// count; the method takes no argument.
		missionDataDummy = Share.get().param.MissionList.FindAll(x => x.categoryId == 3);
		
		for (int index = 0; index < missionDataDummy.Count; index++) {
			if (missionDataDummy[index].clear == 0) {
				sendFlag = true;
				GameUtility.clearMission( missionDataDummy[index].id , 1);
				
				if (Share.get().param.MissionList[missionDataDummy[index].id - 1].clear == 0) {
					break;
				}
			}
		}
		GameUtility.CheckMissionList();
	}

	/// <summary>
	/// 強化合成を行ったら1を渡すこと
	/// </summary>
	public void missionCheckBeginner4()
	{
		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
		// Category 4, with a fixed amount of 1.
		missionDataDummy = Share.get().param.MissionList.FindAll(x => x.categoryId == 4);
		
		for (int index = 0; index < missionDataDummy.Count; index++) {
			if (missionDataDummy[index].clear == 0) {
				sendFlag = true;
				GameUtility.clearMission( missionDataDummy[index].id , 1);
				
				if (Share.get().param.MissionList[missionDataDummy[index].id - 1].clear == 0) {
					break;
				}
			}
		}
		GameUtility.CheckMissionList();
	}
	
	/// <summary>
	/// 限界突破を行ったら1を渡すこと
	/// </summary>
	public void missionCheckBeginner5()
	{
		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
		// Category 5, with a fixed amount of 1.
		missionDataDummy = Share.get().param.MissionList.FindAll(x => x.categoryId == 5);
		
		for (int index = 0; index < missionDataDummy.Count; index++) {
			if (missionDataDummy[index].clear == 0) {
				sendFlag = true;
				GameUtility.clearMission( missionDataDummy[index].id , 1);
				
				if (Share.get().param.MissionList[missionDataDummy[index].id - 1].clear == 0) {
					break;
				}
			}
		}
		GameUtility.CheckMissionList();
	}
	
	/// <summary>
	/// クエストクリアしたら渡すこと
	/// </summary>
	public void missionCheckBeginner6()
	{
		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
		// Category 6, with a fixed amount of 1.
		missionDataDummy = Share.get().param.MissionList.FindAll(x => x.categoryId == 6);
		
		for (int index = 0; index < missionDataDummy.Count; index++) {
			if (missionDataDummy[index].clear == 0) {
				sendFlag = true;
				GameUtility.clearMission( missionDataDummy[index].id , 1);
				
				if (Share.get().param.MissionList[missionDataDummy[index].id - 1].clear == 0) {
					break;
				}
			}
		}
		GameUtility.CheckMissionList();
	}
	
	/// <summary>
	/// 古代機を使ってクエストをクリアしたら渡すこと
	/// </summary>
	public void missionCheckBeginner7()
	{
		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
		// Category 7, with a fixed amount of 1.
		missionDataDummy = Share.get().param.MissionList.FindAll(x => x.categoryId == 7);
		
		for (int index = 0; index < missionDataDummy.Count; index++) {
			if (missionDataDummy[index].clear == 0) {
				sendFlag = true;
				GameUtility.clearMission( missionDataDummy[index].id , 1);
				
				if (Share.get().param.MissionList[missionDataDummy[index].id - 1].clear == 0) {
					break;
				}
			}
		}
		GameUtility.CheckMissionList();
	}
	/// <summary>
	/// 機械生命体を使ってクエストをクリアしたら渡すこと
	/// </summary>
	public void missionCheckBeginner8()
	{
		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
		// Category 8, the last beginner category, the same range that missionCheckBeginerComplete
		// checks.
		missionDataDummy = Share.get().param.MissionList.FindAll(x => x.categoryId == 8);
		
		for (int index = 0; index < missionDataDummy.Count; index++) {
			if (missionDataDummy[index].clear == 0) {
				sendFlag = true;
				GameUtility.clearMission( missionDataDummy[index].id , 1);
				
				if (Share.get().param.MissionList[missionDataDummy[index].id - 1].clear == 0) {
					break;
				}
			}
		}
		GameUtility.CheckMissionList();
	}

	#endregion

	#region 全共通ミッションチェック関数

	/// <summary>
	/// ログインしたときに渡すこと
	/// </summary>
	public void missionCheckLogin()
	{
		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
		// Category 101, with a fixed amount of 1 for each call.
		missionDataDummy = Share.get().param.MissionList.FindAll(x => x.categoryId == 101);
		
		for (int index = 0; index < missionDataDummy.Count; index++) {
			if (missionDataDummy[index].clear == 0) {
				sendFlag = true;
				GameUtility.clearMission( missionDataDummy[index].id , 1);
				
				if (Share.get().param.MissionList[missionDataDummy[index].id - 1].clear == 0) {
					break;
				}
			}
		}
		GameUtility.CheckMissionList();
	}

	/// <summary>
	/// 司令官ランクが上昇したら渡すこと
	/// </summary>
	public void missionCheckaRank(int num)
	{
		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
		missionDataDummy = Share.get().param.MissionList.FindAll(x => x.categoryId == 102);
		
		for (int index = 0; index < missionDataDummy.Count; index++) {
			if (missionDataDummy[index].clear == 0) {
				sendFlag = true;
				// Passes num as the amount, which the caller supplies.
				GameUtility.clearMission( missionDataDummy[index].id , num);
				
				if (Share.get().param.MissionList[missionDataDummy[index].id - 1].clear == 0) {
					break;
				}
			}
		}
		GameUtility.CheckMissionList();
	}

	/// <summary>
	/// 通常クエスト突破したら渡すこと
	/// </summary>
	public void missionCheckNormalQuestClear()
	{
		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
		// Category 103, with a fixed amount of 1.
		missionDataDummy = Share.get().param.MissionList.FindAll(x => x.categoryId == 103);
		
		for (int index = 0; index < missionDataDummy.Count; index++) {
			if (missionDataDummy[index].clear == 0) {
				sendFlag = true;
				GameUtility.clearMission( missionDataDummy[index].id , 1);
				
				if (Share.get().param.MissionList[missionDataDummy[index].id - 1].clear == 0) {
					break;
				}
			}
		}
		GameUtility.CheckMissionList();
	}
	
	/// <summary>
	/// ハードクエスト突破したら渡すこと
	/// </summary>
	public void missionCheckHardQuestClear()
	{
		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
		// Category 104, with a fixed amount of 1.
		missionDataDummy = Share.get().param.MissionList.FindAll(x => x.categoryId == 104);
		
		for (int index = 0; index < missionDataDummy.Count; index++) {
			if (missionDataDummy[index].clear == 0) {
				sendFlag = true;
				GameUtility.clearMission( missionDataDummy[index].id , 1);
				
				if (Share.get().param.MissionList[missionDataDummy[index].id - 1].clear == 0) {
					break;
				}
			}
		}
		GameUtility.CheckMissionList();
	}
	
	/// <summary>
	/// ベリーハードクエスト突破したら渡すこと
	/// </summary>
	public void missionCheckVeryhardQuestClear()
	{
		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
		// Category 105, with a fixed amount of 1.
		missionDataDummy = Share.get().param.MissionList.FindAll(x => x.categoryId == 105);
		
		for (int index = 0; index < missionDataDummy.Count; index++) {
			if (missionDataDummy[index].clear == 0) {
				sendFlag = true;
				GameUtility.clearMission( missionDataDummy[index].id , 1);
				
				if (Share.get().param.MissionList[missionDataDummy[index].id - 1].clear == 0) {
					break;
				}
			}
		}
		GameUtility.CheckMissionList();
	}
	
	/// <summary>
	/// ウィークリークエスト突破したら渡すこと
	/// </summary>
	public void missionCheckWeeklyQuestClear()
	{
		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
		// Category 106, with a fixed amount of 1.
		missionDataDummy = Share.get().param.MissionList.FindAll(x => x.categoryId == 106);
		
		for (int index = 0; index < missionDataDummy.Count; index++) {
			if (missionDataDummy[index].clear == 0) {
				sendFlag = true;
				GameUtility.clearMission( missionDataDummy[index].id , 1);
				
				if (Share.get().param.MissionList[missionDataDummy[index].id - 1].clear == 0) {
					break;
				}
			}
		}
		GameUtility.CheckMissionList();
	}
	
	/// <summary>
	/// 真なるジークフリートイベント挑戦をクリアしたら渡すこと
	/// </summary>
	public void missionCheckChallengeClear(int num)
	{
		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
		missionDataDummy = Share.get().param.MissionList.FindAll(x => x.categoryId == 107);
		
		for (int index = 0; index < missionDataDummy.Count; index++) {
			if (missionDataDummy[index].clear == 0) {
				sendFlag = true;
				// Besides direct callers, missionAllCheck_Quest calls this with clearChallenge, so
				// clearing three quest missions in one run passes 3 here.
				GameUtility.clearMission( missionDataDummy[index].id , num);
				
				if (Share.get().param.MissionList[missionDataDummy[index].id - 1].clear == 0) {
					break;
				}
			}
		}
		GameUtility.CheckMissionList();
	}
	
	/// <summary>
	/// レイドバスターイベント突破したら渡すこと
	/// </summary>
	public void missionCheckRaidBuster()
	{
		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
		// Category 108, with a fixed amount of 1.
		missionDataDummy = Share.get().param.MissionList.FindAll(x => x.categoryId == 108);
		
		for (int index = 0; index < missionDataDummy.Count; index++) {
			if (missionDataDummy[index].clear == 0) {
				sendFlag = true;
				GameUtility.clearMission( missionDataDummy[index].id , 1);
				
				if (Share.get().param.MissionList[missionDataDummy[index].id - 1].clear == 0) {
					break;
				}
			}
		}
		GameUtility.CheckMissionList();
	}

	/// <summary>
	/// おみくじなどを行いカードを入手したら渡すこと
	/// </summary>
	public void missionCheckCardGet( int num )
	{
		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
		missionDataDummy = Share.get().param.MissionList.FindAll(x => x.categoryId == 109);
		
		for (int index = 0; index < missionDataDummy.Count; index++) {
			if (missionDataDummy[index].clear == 0) {
				sendFlag = true;
				// Category 109, adding num, the caller's amount.
				GameUtility.clearMission( missionDataDummy[index].id , num);
				
				if (Share.get().param.MissionList[missionDataDummy[index].id - 1].clear == 0) {
					break;
				}
			}
		}
		GameUtility.CheckMissionList();
	}

	/// <summary>
	/// 高難度クエストを除外した無印クエストに存在するカードを集めたら渡すこと
	/// </summary>
	public void missionCheckCardCollect( int num )
	{
		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
		missionDataDummy = Share.get().param.MissionList.FindAll(x => x.categoryId == 110);
		
		for (int index = 0; index < missionDataDummy.Count; index++) {
			if (missionDataDummy[index].clear == 0) {
				sendFlag = true;
				// Category 110, adding num, the caller's amount.
				GameUtility.clearMission( missionDataDummy[index].id , num);
				
				if (Share.get().param.MissionList[missionDataDummy[index].id - 1].clear == 0) {
					break;
				}
			}
		}
		GameUtility.CheckMissionList();
	}
	
	/// <summary>
	/// アシストガチャを引いたら渡すこと
	/// </summary>
	public void missionCheckAssistGacha( int num )
	{
		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
		missionDataDummy = Share.get().param.MissionList.FindAll(x => x.categoryId == 111);
		
		for (int index = 0; index < missionDataDummy.Count; index++) {
			if (missionDataDummy[index].clear == 0) {
				sendFlag = true;
				// Category 111, adding num, the caller's amount.
				GameUtility.clearMission( missionDataDummy[index].id , num);
				
				if (Share.get().param.MissionList[missionDataDummy[index].id - 1].clear == 0) {
					break;
				}
			}
		}
		GameUtility.CheckMissionList();
	}
	
	/// <summary>
	/// 育成成功したら渡すこと
	/// </summary>
	public void missionCheckGrowGreat()
	{
		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
		// Category 112, with a fixed amount of 1.
		missionDataDummy = Share.get().param.MissionList.FindAll(x => x.categoryId == 112);
		
		for (int index = 0; index < missionDataDummy.Count; index++) {
			if (missionDataDummy[index].clear == 0) {
				sendFlag = true;
				GameUtility.clearMission( missionDataDummy[index].id , 1);
				
				if (Share.get().param.MissionList[missionDataDummy[index].id - 1].clear == 0) {
					break;
				}
			}
		}
		GameUtility.CheckMissionList();
	}

	/// <summary>
	/// 機械生命体を強化したら渡すこと
	/// </summary>
	public void missionCheckGrowMachine(int machineNo)
	{
		//MasterDataのmachineIdに対応
		//1、5、7、8はハンター
		int[] machineIdList = {25, 28, 23, 20, 13, 19, 6, 15};	

		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
		
		// Turns the machine id into a position in machineIdList and then into category 201 +
		// position. For example machineNo 20 is at position 3 and gives category 204. An id not in
		// the list touches no mission.
		for (int indexList = 0; indexList < machineIdList.Length; indexList++) {
			if (machineIdList[indexList] == machineNo) {	//引数が上記の配列と一致したら以下を実行
				// The loop does not stop after a match, so if an id appeared twice in
				// machineIdList, both categories would get progress.
				missionDataDummy = Share.get().param.MissionList.FindAll(x => x.categoryId == (201+indexList) );
				for (int indexMission = 0; indexMission < missionDataDummy.Count; indexMission++) {
					if (missionDataDummy[indexMission].clear == 0) {
						sendFlag = true;
						// The amount here is a fixed 1, unlike missionCheckBreakMachine, which
						// passes num.
						GameUtility.clearMission( missionDataDummy[indexMission].id , 1);					//1以外にも遷移したい場合は数値を変える
						
						if (Share.get().param.MissionList[missionDataDummy[indexMission].id - 1].clear == 0) {
							break;
						}
					}
				}			
			}
		}
		GameUtility.CheckMissionList();
	}

	/// <summary>
	/// 機械生命体を限界突破したら渡すこと
	/// </summary>
	public void missionCheckBreakMachine(int machineNo , int num)
	{
		//MasterDataのmachineIdに対応
		//1、5、7、8はハンター
		int[] machineIdList = {25, 28, 23, 20, 13, 19, 6, 15};			
		
		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
		
		for (int indexList = 0; indexList < machineIdList.Length; indexList++) {
			if (machineIdList[indexList] == machineNo) {	//引数が上記の配列と一致したら以下を実行
				// Same mapping to a position as missionCheckGrowMachine, but on base 301:
				// machineNo 6 is at position 6 and gives category 307.
				missionDataDummy = Share.get().param.MissionList.FindAll(x => x.categoryId == (301+indexList) );
				for (int indexMission = 0; indexMission < missionDataDummy.Count; indexMission++) {
					if (missionDataDummy[indexMission].clear == 0) {
						sendFlag = true;
						GameUtility.clearMission( missionDataDummy[indexMission].id , num);
						
						if (Share.get().param.MissionList[missionDataDummy[indexMission].id - 1].clear == 0) {
							break;
						}
					}
				}			
			}
		}
		GameUtility.CheckMissionList();
	}

	/// <summary>
	/// 機械生命体をレベルマックスにしたら渡すこと
	/// </summary>
	public void missionCheckLevelMaxRarity( int rarity , int num)
	{
		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
		// Rarity r maps to category 400 + r, so rarity 3 gives 403. A rarity outside 1 to 5
		// matches no category in missionName.
		missionDataDummy = Share.get().param.MissionList.FindAll(x => x.categoryId == 401 + (rarity - 1) );
		
		for (int index = 0; index < missionDataDummy.Count; index++) {
			if (missionDataDummy[index].clear == 0) {
				sendFlag = true;
				GameUtility.clearMission( missionDataDummy[index].id , num);
				
				if (Share.get().param.MissionList[missionDataDummy[index].id - 1].clear == 0) {
					break;
				}
			}
		}
		GameUtility.CheckMissionList();
	}
	#endregion

	#region クエスト内ミッションチェック

	/// <summary>
	/// クエストクリア時に使ったデッキや記録したカウント数などを全部渡す役割の関数
	/// </summary>
	public void missionAllCheck_Quest()
	{
		// Reset first, so only missions cleared in this pass are counted toward category 107.
		clearChallenge = 0;

		// Each of these checks looks up the current quest's missions and raises clearChallenge for
		// each one it clears. They run in sequence on the same shared state.
		missionCheckDeckElement();
		missionCheckDeckMachine();

		missionCheckUseOugiCount();
		missionCheckDrawBonus();
		missionCheckHpOver();
		missionCheckClearTurn();
		missionCheckDeckNumber();

		// Category 107 gets progress only when at least one quest mission was cleared, with that
		// count as the amount.
		if(clearChallenge > 0){
			missionCheckChallengeClear(clearChallenge);
		}

		// Resets the counters only after every check above has read them. Running it earlier would
		// judge the quest on zeroed values.
		missionControllerInit();
		GameUtility.CheckMissionList();
	}

	/// <summary>
	/// クエスト時のデッキの属性確認
	/// </summary>
	public void missionCheckDeckElement()
	{
		// Ends up true only if some attribute matched every card in the deck. elementNo then holds
		// that attribute's value.
		bool ckeckFlg = true;
		int elementNo = 0;

		//属性確認、すべての属性に対して、デッキ内に該当する属性のカードがあるかを確認する
		for(int attributeNo = GameConst.SKILLPROPERTY_ID.SHIN; attributeNo < GameConst.SKILLPROPERTY_ID.MAX; attributeNo++){

			// Each attribute from SHIN up to but not including MAX is tried in turn, and the first
			// one shared by every card wins.
			ckeckFlg = true;

			// Walks the active deck's card array, useDeck selecting the entry in deckData.
			for(int index = 0; index < Share.get().param.userData.deckData[Share.get().param.userData.useDeck].card.Length; index++){
				// A null slot ends the deck, so only the cards before the first null are compared.
				// If the first slot is null, the first attribute tried already counts as matching.
				if(Share.get().param.userData.deckData[Share.get().param.userData.useDeck].card[index] == null){
					break;
				}
				if(attributeNo != Share.get().param.userData.deckData[Share.get().param.userData.useDeck].card[index].Attribute){
					ckeckFlg = false;
					break;
				}
			}
			// If no attribute matched, the flag is left false by the last attempt, and the mission
			// step below is skipped.
			if(ckeckFlg){
				//属性確認におけるデッキ内のカードが統一されていたらそのまま終了
				elementNo = attributeNo;
				break;
			}
		}

		if(ckeckFlg){
			List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
			//フラグがtrueならデッキ内が同属性のカードで構成されているため、ミッションを呼び出す

			//クエスト中のミッションをチェックするためにそのクエストのsummaryIdを検出する
			int l_summaryId = 0;
			// Finds which missions belong to the current quest. Weekly and event quests read
			// eventQuestTable and normal quests read questTabl, both at NowQuest - 1. Any other
			// quest type leaves l_summaryId at 0.
			switch(Share.get().param.userData.questType){
			case (int)GameConst.QUEST_TYPE.WEEKLY_ID:
			case (int)GameConst.QUEST_TYPE.EVENT_ID:
				l_summaryId = Share.get().dataTableManager.eventQuestTable[Share.get().param.userData.NowQuest - 1].mission_summary_id;
				break;
			case (int)GameConst.QUEST_TYPE.NORMAL_ID:
				l_summaryId = Share.get().dataTableManager.questTabl[Share.get().param.userData.NowQuest - 1].mission_summary_id;
				break;
			}

			// Quest missions are chosen by summaryId rather than by categoryId. Category is tested
			// per entry below.
			missionDataDummy = Share.get().param.MissionList.FindAll(x => x.summaryId == l_summaryId);

			for (int index = 0; index < missionDataDummy.Count; index++) {
				// Attribute value a maps to category 500 + a, so attribute 3 gives 503. Only
				// missions whose count is still 0 are cleared, which keeps a repeat clear of the
				// quest from counting again.
				if (missionDataDummy[index].categoryId == 501 + (elementNo - 1) && missionDataDummy[index].count == 0) {
					GameUtility.clearMission( missionDataDummy[index].id , 1);
					clearChallenge++;
				}
			}
		}
		
		GameUtility.CheckMissionList();
	}

	/// <summary>
	/// クエスト時のデッキのマシン確認
	/// </summary>
	public void missionCheckDeckMachine()
	{
		//MasterDataのmachineIdに対応
		//1、5、7、8はハンター
		int[] machineIdList = {25, 28, 23, 20, 13, 19, 6, 15};		
		int elementNo = 0;						//配列の何番目と一致したかが入る変数
		bool ckeckFlg = true;
				
		//一致確認、機械生命体のIDを逐次確認していき、
		//配列内のIDと一致しているかを確認
		for(int indexList = 0; indexList < machineIdList.Length; indexList++){
			
			// Same scan as missionCheckDeckElement, but comparing each card's Models against one
			// machine id at a time. elementNo keeps the position in machineIdList, not the id.
			ckeckFlg = true;
			
			for(int index = 0; index < Share.get().param.userData.deckData[Share.get().param.userData.useDeck].card.Length; index++){
				// A null slot ends the deck here too.
				if(Share.get().param.userData.deckData[Share.get().param.userData.useDeck].card[index] == null){
					break;
				}
				// One card with another Models value rules out this machine id, and the scan moves
				// on to the next id.
				if(machineIdList[indexList] != Share.get().param.userData.deckData[Share.get().param.userData.useDeck].card[index].Models){
					ckeckFlg = false;
					break;
				}
			}
			if(ckeckFlg){
				elementNo = indexList;		//上記の配列の何番目と一致したか
				break;
			}
		}

		// When every card in the deck is the same listed machine, that machine's position p gives
		// category 701 + p. A deck made only of Models 23 matches position 2 and therefore
		// category 703.
		if(ckeckFlg){
			List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();

			//クエスト中のミッションをチェックするためにそのクエストのsummaryIdを検出する
			int l_summaryId = 0;
			switch(Share.get().param.userData.questType){
			case (int)GameConst.QUEST_TYPE.WEEKLY_ID:
			case (int)GameConst.QUEST_TYPE.EVENT_ID:
				l_summaryId = Share.get().dataTableManager.eventQuestTable[Share.get().param.userData.NowQuest - 1].mission_summary_id;
				break;
			case (int)GameConst.QUEST_TYPE.NORMAL_ID:
				l_summaryId = Share.get().dataTableManager.questTabl[Share.get().param.userData.NowQuest - 1].mission_summary_id;
				break;
			}

			missionDataDummy = Share.get().param.MissionList.FindAll(x => x.summaryId == l_summaryId);

			for (int index = 0; index < missionDataDummy.Count; index++) {
				// Like the attribute check, this only clears a quest mission whose count is still
				// 0, and raises clearChallenge for each one it clears.
				if (missionDataDummy[index].categoryId == 701 + elementNo && missionDataDummy[index].count == 0) {
					GameUtility.clearMission( missionDataDummy[index].id , 1);
					clearChallenge++;
				}
			}
		}

		GameUtility.CheckMissionList();
	}

	/// <summary>
	/// クエスト開始から奥技を使った回数
	/// 最大使用回数指定
	/// </summary>
	public void missionCheckUseOugiCount()
	{
		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();

		int l_summaryId = 0;
		// Same summaryId lookup as in the deck checks: event table for weekly and event quests,
		// quest table for normal quests, and 0 for anything else.
		switch(Share.get().param.userData.questType){
		case (int)GameConst.QUEST_TYPE.WEEKLY_ID:
		case (int)GameConst.QUEST_TYPE.EVENT_ID:
			l_summaryId = Share.get().dataTableManager.eventQuestTable[Share.get().param.userData.NowQuest - 1].mission_summary_id;
			break;
		case (int)GameConst.QUEST_TYPE.NORMAL_ID:
			l_summaryId = Share.get().dataTableManager.questTabl[Share.get().param.userData.NowQuest - 1].mission_summary_id;
			break;
		}
		
		missionDataDummy = Share.get().param.MissionList.FindAll(x => x.summaryId == l_summaryId);

		for (int index = 0; index < missionDataDummy.Count; index++) {
			// Cleared when ougiCount is at least maxCount. With maxCount 2, using it twice or more
			// clears the mission and once does not.
			if (missionDataDummy[index].categoryId == 601 && ougiCount >= missionDataDummy[index].maxCount && missionDataDummy[index].count == 0) {
				GameUtility.clearMission( missionDataDummy[index].id , 1);
				clearChallenge++;
			}
		}
		GameUtility.CheckMissionList();
	}
	
	
	
	/// <summary>
	/// クエスト開始からドローブーストを使った回数
	/// 最大使用回数指定
	/// </summary>
	public void missionCheckDrawBonus()
	{
		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
		
		int l_summaryId = 0;
		switch(Share.get().param.userData.questType){
		case (int)GameConst.QUEST_TYPE.WEEKLY_ID:
		case (int)GameConst.QUEST_TYPE.EVENT_ID:
			l_summaryId = Share.get().dataTableManager.eventQuestTable[Share.get().param.userData.NowQuest - 1].mission_summary_id;
			break;
		case (int)GameConst.QUEST_TYPE.NORMAL_ID:
			l_summaryId = Share.get().dataTableManager.questTabl[Share.get().param.userData.NowQuest - 1].mission_summary_id;
			break;
		}
		
		missionDataDummy = Share.get().param.MissionList.FindAll(x => x.summaryId == l_summaryId);

		for (int index = 0; index < missionDataDummy.Count; index++) {
			// Same rule with drawBonusCount: at least maxCount uses are needed to clear.
			if (missionDataDummy[index].categoryId == 602 && drawBonusCount >= missionDataDummy[index].maxCount && missionDataDummy[index].count == 0) {
				GameUtility.clearMission( missionDataDummy[index].id , 1);
				clearChallenge++;
			}
		}
		GameUtility.CheckMissionList();
	}
	
	/// <summary>
	/// クリア時のHPが指定以上
	/// </summary>
	public void missionCheckHpOver()
	{
		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
		
		int l_summaryId = 0;
		switch(Share.get().param.userData.questType){
		case (int)GameConst.QUEST_TYPE.WEEKLY_ID:
		case (int)GameConst.QUEST_TYPE.EVENT_ID:
			l_summaryId = Share.get().dataTableManager.eventQuestTable[Share.get().param.userData.NowQuest - 1].mission_summary_id;
			break;
		case (int)GameConst.QUEST_TYPE.NORMAL_ID:
			l_summaryId = Share.get().dataTableManager.questTabl[Share.get().param.userData.NowQuest - 1].mission_summary_id;
			break;
		}
		
		missionDataDummy = Share.get().param.MissionList.FindAll(x => x.summaryId == l_summaryId);

		for (int index = 0; index < missionDataDummy.Count; index++) {
			// maxCount is read as a percentage here. With maxCount 50, clearedHpPer 50 clears and
			// 49 does not.
			if (missionDataDummy[index].categoryId == 603 && clearedHpPer >= missionDataDummy[index].maxCount && missionDataDummy[index].count == 0) {
				GameUtility.clearMission( missionDataDummy[index].id , 1);
				clearChallenge++;
			}
		}
		GameUtility.CheckMissionList();
	}
	
	/// <summary>
	/// クエスト終了までのターン数
	/// 指定以内でクリアしたら
	/// </summary>
	public void missionCheckClearTurn()
	{
		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
		
		int l_summaryId = 0;
		switch(Share.get().param.userData.questType){
		case (int)GameConst.QUEST_TYPE.WEEKLY_ID:
		case (int)GameConst.QUEST_TYPE.EVENT_ID:
			l_summaryId = Share.get().dataTableManager.eventQuestTable[Share.get().param.userData.NowQuest - 1].mission_summary_id;
			break;
		case (int)GameConst.QUEST_TYPE.NORMAL_ID:
			l_summaryId = Share.get().dataTableManager.questTabl[Share.get().param.userData.NowQuest - 1].mission_summary_id;
			break;
		}
		
		missionDataDummy = Share.get().param.MissionList.FindAll(x => x.summaryId == l_summaryId);

		for (int index = 0; index < missionDataDummy.Count; index++) {
			// The only check that needs the counter at or below maxCount. With maxCount 10, a
			// clear on turn 8 or 10 counts and one on turn 11 does not.
			if (missionDataDummy[index].categoryId == 604 && clearedTurn <= missionDataDummy[index].maxCount && missionDataDummy[index].count == 0) {
				GameUtility.clearMission( missionDataDummy[index].id , 1);
				clearChallenge++;
			}
		}
		GameUtility.CheckMissionList();
	}
	
	/// <summary>
	/// クエスト開始時のデッキ内に指定数以下で挑戦したら
	/// </summary>
	public void missionCheckDeckNumber()
	{
		List<Param.MissionData> missionDataDummy = new List<Param.MissionData>();
		
		int l_summaryId = 0;
		switch(Share.get().param.userData.questType){
		case (int)GameConst.QUEST_TYPE.WEEKLY_ID:
		case (int)GameConst.QUEST_TYPE.EVENT_ID:
			l_summaryId = Share.get().dataTableManager.eventQuestTable[Share.get().param.userData.NowQuest - 1].mission_summary_id;
			break;
		case (int)GameConst.QUEST_TYPE.NORMAL_ID:
			l_summaryId = Share.get().dataTableManager.questTabl[Share.get().param.userData.NowQuest - 1].mission_summary_id;
			break;
		}
		
		missionDataDummy = Share.get().param.MissionList.FindAll(x => x.summaryId == l_summaryId);

		for (int index = 0; index < missionDataDummy.Count; index++) {
			// Deck size is counted afresh for each category-605 mission found.
			if (missionDataDummy[index].categoryId == 605) {
				//デッキ内のカード数を数える
				int num = 0;
				// num stops at the first null slot, or reaches the array length if there is none.
				// An array of 5 with a null at index 3 gives 3.
				for(num=0;num<Share.get().param.userData.deckData[Share.get().param.userData.useDeck].card.Length;num++){
					if(Share.get().param.userData.deckData[Share.get().param.userData.useDeck].card[num] == null){
						break;
					}
				}
				//デッキ内カード数がミッション指定数以下かつクエストのクリア条件を満たしていたらクリア
				if (num <= missionDataDummy[index].maxCount && missionDataDummy[index].count == 0) {
					// Reached when num is at or below maxCount and count is still 0. With the 3
					// cards above and maxCount 3, the mission clears.
					GameUtility.clearMission( missionDataDummy[index].id , 1);
					clearChallenge++;
				}
			}
		}
		// Called once more after the loop, as in every method here, whether or not anything was
		// cleared.
		GameUtility.CheckMissionList();
	}
	#endregion

}
