/*
 * Plays a one-shot map animation after a dungeon is cleared. AnimationPaly consumes the mapAnim
 * flag and works out where the player now stands within the current difficulty level. It then
 * hides stages beyond the previous progress, finds the just-cleared stage, the next stage and the
 * arrow bar between them, scrolls the view to the cleared stage, and queues the first phase.
 * Update then runs a small state machine in which every timed step goes through NextPhaseMove,
 * which parks the machine in the interval phase until its timer runs out. The Barrier object stays
 * active from the start of the animation until the end phase turns it and the component off.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestAnimation : MonoBehaviour {
	private enum QUEST_ANIMATION{
		scrollInit=0,
		scroll,
		stage,
		load,
		man,
		comback,
		combackEnd,
		end,
		idle,
		interval,
	};
	
	/// <summary>
	/// Starts idle so Update does nothing until AnimationPaly queues a phase.
	/// </summary>
	private QUEST_ANIMATION phase = QUEST_ANIMATION.idle;
	/// <summary>
	/// Phase that interval switches to once timeCnt reaches zero; written only by NextPhaseMove.
	/// </summary>
	private QUEST_ANIMATION nextPhase;
	private float timeCnt;

	private int nowDungeon;//今クリアしているDungeonのNum
	private Transform nowStageObj;//クリアした来たdungeon
	private Transform nextStageObj = null;//クリアしてないdungeon
	private Transform scrollObj;
	private GameObject bgObj;
	private Transform loadObj;
	private float loadDistance;
	/// <summary>
	/// Holds the clamped scroll offset after AnimationPaly. It is reset to 0 in the stage phase and
	/// then reused as the distance the arrow bar has grown.
	/// </summary>
	private float distanceCnt;
	
	private MenuQuest mq;

	private UIPanel panel;

	public void AnimationPaly(int beforeDungeon)
	{
		// The flag is cleared here, so a second call returns early until the flag is set to true
		// again.
		if (!Share.get().param.mapAnim) {
			print("return");
			return;
		} else {
			Share.get().param.mapAnim = false;
		}
		mq = GameObject.Find("Controller").GetComponent<MenuQuest>();
		nowDungeon = mq.GetClearArea(Share.get().param.userData.NowMap-1);
		//なぜかTopに戻ると0に戻る対策
		if(beforeDungeon==0 && nowDungeon == 0){
			print ("Dungeon 0");
			return;
		}

		int now_stage_num = nowDungeon;
		//ターミナルの選択しているバトルマップと
		//ちがったら全体のレベルを足していく
		int all_num,i,j,k;
		// For maps past the first, summed dungeon counts are subtracted to get a position within
		// the current level. j is the first map whose first quest mode equals NowLevel, and map k
		// is added only while map k+1 exists, has dungeons and shares that mode. For example, if
		// maps 2, 3 and 4 share the level and map 5 does not, the counts of maps 2 and 3 are
		// summed.
		if(Share.get().param.userData.NowMap-1 > 0){
			all_num = 0;
			j=0;
			for (i = 0; i < Share.get().param.mapData.Count;i++) {
				if (Share.get().param.mapData[i].dungeonState[0].questData[0].mode  == Share.get().param.userData.NowLevel) {
					j = i;
					break;
				}
			}
			for (k = j; k < Share.get().param.mapData.Count;k++) {
				if (Share.get().param.mapData.Count <= k+1) {
					break;
				}
				else if (Share.get().param.mapData[k+1].dungeonState.Count == 0) {
					break;
				}
				else if (Share.get().param.mapData[k+1].dungeonState[0].questData[0].mode != Share.get().param.userData.NowLevel) {
					break;
				}
				else {
					all_num = all_num + Share.get().param.mapData[k].dungeonState.Count;
					print ("Share.get().param.mapData["+k+"].dungeonState.Count = "+Share.get().param.mapData[k].dungeonState.Count);
				}
			}
			now_stage_num = now_stage_num - all_num;
		}
		
		
		//最初の面の場合（veriで１),アニメなし
		if (now_stage_num <= 1) {
			print("FirstDungeon = " + nowDungeon);
			return;
		}
		
		//初期化
		phase = QUEST_ANIMATION.idle;
		nextStageObj = null;
		nowStageObj = null;
		loadObj = null;
		
		panel = base.transform.Find("map_" + string.Format("{0:D2}",Share.get().param.userData.NowMap) + "/ScrollView").GetComponent<UIPanel>();
		
		//あってるstage探し
		Transform mapobj = GameObject.Find("MenuParent").transform.Find("quest_top");
		Transform map_stage_ui_obj = null;
		int num;
		string [] general;
		// Picks the first quest_top child whose name contains "map" and whose number after the
		// first underscore equals NowMap. int.Parse throws if that part is not an integer.
		for (num = 0;num < mapobj.childCount;num++) {
			if (mapobj.GetChild(num).name.IndexOf("map") >= 0) {
				general = mapobj.GetChild(num).name.Split('_');
				if (Share.get().param.userData.NowMap == int.Parse(general[1])) {
					map_stage_ui_obj = mapobj.GetChild(num);
					break;
					
				}
			}
		}
		
		scrollObj = map_stage_ui_obj.Find("ScrollView/ScrollObj");
		bgObj = map_stage_ui_obj.Find("bg").gameObject;
		
		// Nothing newly cleared, so the component is turned off and the stage objects are left as
		// they are.
		if (beforeDungeon >= nowDungeon) {
			print("==========oldDungeon  beforeDungeon = " + beforeDungeon + " nowDungeon = " + nowDungeon);
			this.GetComponent<QuestAnimation>().enabled = false;
			return;
		}

		
		Share.get().param.userData.NowDungeon = 0;
		
		
		//今クリアしているDungeonのstageオブジェクトを取得
		for (num = 0; num < scrollObj.childCount; num++) {
			
			string n = scrollObj.GetChild(num).name;
			string[] s = n.Split('_');
			
			if (s.Length != 2) {
				continue;
			}

			if (beforeDungeon < int.Parse(s[1])) {
				//グレーのもの
				scrollObj.GetChild(num).gameObject.SetActive(false);
			} 
			else {
				if (s[0] != "maparrow") {
					//今クリアした
					if (beforeDungeon == int.Parse(s[1])) {
						if (nowStageObj == null) {
							nowStageObj = scrollObj.GetChild(num);
						}
						//次クリアするところ
						for (int i2 = 0; i2 < scrollObj.childCount;i2++) {
							string n2 = scrollObj.GetChild(i2).name;
							string[] s2 = n2.Split('_');
							
							if (s2.Length != 2) {
								continue;
							}
							
							if (nowDungeon == int.Parse(s2[1]) && s2[0] != "dot") {
								nextStageObj = scrollObj.GetChild(i2);
								break;
							}
						}
					} 
				} 
				else {
					//矢印部分
					if (beforeDungeon == int.Parse(s[1])) {
						loadObj = scrollObj.GetChild(num);
						loadObj.gameObject.SetActive(true);
						loadObj.GetComponent<UIProgressBar>().value = 0;
					}
					
				}
			}
		}
		
		if (nextStageObj != null) {
			scrollObj.GetComponent<UIDragScrollView>().enabled = false;
			
			float change_position = 0f;
			float bgWidth = bgObj.GetComponent<UITexture>().width;
			float panelWidth = scrollObj.parent.GetComponent<UIPanel>().width;
			
			// Clamps the offset to the range from -(collider width - 617) to 0. For example, with
			// a collider width of 1000, a stage at x 500 gives -500, which is clamped to -383,
			// while a stage at x -100 gives 0.
			if (-nowStageObj.localPosition.x > 0.0f) {
				change_position = 0.0f;
			} else {
				if (-nowStageObj.localPosition.x < -(scrollObj.GetComponent<BoxCollider>().size.x - 617f)) {
					change_position = -(scrollObj.GetComponent<BoxCollider>().size.x - 617f);
				} else {
					change_position = -nowStageObj.localPosition.x;
				}
			}
			distanceCnt = change_position;
			// The panel is moved and its clipOffset set to the opposite value, so the clipping
			// window stays in place while the content shifts to the stage.
			scrollObj.parent.localPosition = new Vector2(change_position,0.0f);

			scrollObj.parent.GetComponent<UIPanel>().clipOffset = new Vector2(-change_position,0.0f);

		mq.ClipMove(panel);
			
			// The icon is reparented to the next stage, hidden in the stage phase and shown again
			// in the man phase. Its offset depends on whether that stage has a Sprite child.
			GameObject humanoid = GameObject.Find("humanoidicon");
			if (humanoid) {
				humanoid.transform.parent = nextStageObj;
				humanoid.transform.localPosition = nextStageObj.Find("Sprite")!=null? new Vector3(0f,24f,0f):new Vector3(-64f,-64f,0f);
			}
			
			NextPhaseMove(QUEST_ANIMATION.stage);
		} 
		else {
			// No next stage was found, so Update goes straight to end on the next frame, disabling
			// the component and the Barrier.
			phase = QUEST_ANIMATION.end;
		}
		// Enabling the component is what lets Update run the queued phases.
		this.GetComponent<QuestAnimation>().enabled = true;
		base.transform.Find("Barrier").gameObject.SetActive(true);
	}
	
	private void Update()
	{
		switch (phase) {
		case QUEST_ANIMATION.stage:
			// Reveals the next stage and plays its animation, then measures the path length the
			// arrow bar has to cover.
			nextStageObj.gameObject.SetActive (true);
			nextStageObj.GetComponentInChildren<Animation>().Play();
			loadDistance =  Mathf.Abs(Vector2.Distance(nowStageObj.transform.localPosition,nextStageObj.transform.localPosition));
			distanceCnt = 0;
			nextStageObj.transform.Find("humanoidicon").gameObject.SetActive(false);
			Share.get().sound.PlaySound(0, 40, 0.0f);
			NextPhaseMove(QUEST_ANIMATION.load);
			
			break;
		case QUEST_ANIMATION.load:
			// The bar grows 3 units per frame, so a distance of 150 fills in 50 frames; the value
			// is then set to exactly 1.
			distanceCnt += 3f;
			loadObj.GetComponent<UIProgressBar>().value = distanceCnt / loadDistance;
			
			if (distanceCnt >= loadDistance) {
					loadObj.GetComponent<UIProgressBar>().value = 1f;
				NextPhaseMove(QUEST_ANIMATION.man,0.3f);
			}
			break;
		case QUEST_ANIMATION.man:
			nextStageObj.transform.Find("humanoidicon").gameObject.SetActive(true);
			// Goes to combackEnd after 0.3 seconds, which re-enables dragging the scroll view.
			NextPhaseMove(QUEST_ANIMATION.combackEnd,0.3f);
			break;
		case QUEST_ANIMATION.comback:
			TweenPosition.Begin (scrollObj.gameObject, 1.0f,new Vector3(-nowStageObj.localPosition.x,0f,0f));
			NextPhaseMove(QUEST_ANIMATION.combackEnd);
			break;
		case QUEST_ANIMATION.combackEnd:	
			scrollObj.GetComponent<UIDragScrollView>().enabled = true;
			phase = QUEST_ANIMATION.end;
			break;
		case QUEST_ANIMATION.end:
			this.GetComponent<QuestAnimation>().enabled = false;

			base.transform.Find("Barrier").gameObject.SetActive(false);
			break;
		case QUEST_ANIMATION.idle:
			
			break;
		case QUEST_ANIMATION.interval:
			// Counts down by frame time; once the timer runs out, the stored phase runs on the
			// next frame.
			timeCnt -= Time.deltaTime;
			if (timeCnt <= 0.0f) {
				timeCnt = 0.0f;
				phase = nextPhase;
			}
			break;
		}
	}
	
	private Param.QuestState GetMapInfo( List<Param.QuestState> questList)
	{
		// Range(0,4) gives 0 to 3, so 1 returns NEW, 2 returns PLAY, and 0 or 3 return CLEAR.
		int n = UnityEngine.Random.Range(0,4);
		switch (n) {
		case 1:
			return Param.QuestState.NEW;
		case 2:
			return Param.QuestState.PLAY;
		default:
			return Param.QuestState.CLEAR;
		}
	}
	
	private Param.QuestState GetAreaInfo( List<Param.QuestState> questList)
	{
		// Same random choice as GetMapInfo.
		int n = UnityEngine.Random.Range(0,4);
		switch (n) {
		case 1:
			return Param.QuestState.NEW;
		case 2:
			return Param.QuestState.PLAY;
		default:
			return Param.QuestState.CLEAR;
		}
	}
	
	/// <summary>
	/// time defaults to 1 second, so the stage phase starts one second after AnimationPaly queues
	/// it.
	/// </summary>
	private void NextPhaseMove(QUEST_ANIMATION pr,float time = 1.0f){
		nextPhase = pr;
		timeCnt = time;
		phase = QUEST_ANIMATION.interval;
	}
};
