/*
 * Drives one character's skill-tree screen. It builds 110 node objects from server JSON and data
 * tables, shows a learn panel when a node is tapped, and asks the server to open a node paid for
 * with items or diamonds. Each node's state lives in skillBranch (OPEN, NEXT or NONE), indexed by
 * node id minus one like skillObjs. OnButton routes every button by GameObject name. A confirmed
 * purchase runs through SendMycharTreeOpen, ResponceOk, SendGetItem and ResponceItemOk, then two
 * timed Invokes replay the unlock and restore input. The directiong flag blocks pinch and scroll
 * toggling meanwhile, and dialogObj is shared by the tutorial notice and the confirm pop-ups.
 */
using UnityEngine;

public class SkillTreeController : MonoBehaviour
{
	/// <summary>
	/// SKILL_MACHINE3_TREE (110) sizes the node arrays and loops; SKILL_BASIC_TREE and
	/// SKILL_MACHINE2_TREE also feed the dummy character's random ranges in Start.
	/// </summary>
	private const int SKILL_BASIC_TREE = 30;
	private const int SKILL_BASIC2_TREE = 40;
	private const int SKILL_SUB1_TREE = 55;
	private const int SKILL_SUB1_2_TREE = 65;
	private const int SKILL_SUB2_TREE = 75;
	private const int SKILL_SUB2_1_TREE = 80;
	private const int SKILL_MACHINE_TREE = 90;
	private const int SKILL_MACHINE2_TREE = 100;
	private const int SKILL_MACHINE3_TREE = 110;

	/// <summary>
	/// Values match the raw level_up_subject_id codes that GetSkillTypeId remaps to 5 through 8.
	/// </summary>
	private enum TREE_TYPE
	{
		OGI_ADD = 10,
		OGI_LEVEL = 11,
		PUSSIVE_ADD = 20,
		PUSSIVE_LEVEL = 21,
	}
	/// <summary>
	/// State of one node: OPEN is learned, NEXT can be learned now and shows the learn buttons,
	/// NONE is still locked; UpdateSkillPash promotes NONE to NEXT once the node's source is OPEN.
	/// </summary>
	private enum TREE_BRANCH
	{
		OPEN = 0,
		NEXT,	//開けられる
		NONE,	//開けられなくなるかもしれません
	}
	/// <summary>
	/// Number of Item1..Item5 slots in the learn panel, and of entries read from a reward table's
	/// count, item_type and item_id arrays.
	/// </summary>
	private const int ITEM_USE_MAX = 5;

	/// <summary>
	/// Pinch zoom works on parent3d's local z: Start puts it at 1000, RepositionTree accepts only
	/// values strictly between 700 and 3000, and the clip region grows from 500x700 toward
	/// 2000x2000 as z rises.
	/// </summary>
	private const float TREE_PINCH_START_POS = 1000.0f;
	private const float TREE_PINCH_MAX_POS = 3000.0f;
	private const float TREE_PINCH_MIN_POS = 700.0f;
	private const float TREE_PINCH_PANEL_SIZE = 2000.0f;
	private const float TREE_PINCH_PANEL_MIX_X = 500.0f;
	private const float TREE_PINCH_PANEL_MIX_Y = 700.0f;

	/// <summary>
	/// Values for selectItem, telling OkButton and ResponceItemOk whether the pending purchase pays
	/// with items or with diamonds.
	/// </summary>
	private const int SELECT_NONE = 0;
	private const int SELECT_ITEM = 1;
	private const int SELECT_NIJI = 2;
	
	private Transform parent3d;
	private GameObject parent2d;
	/// <summary>
	/// Animated learn panel; its animation being idle is the gate for opening or closing it.
	/// </summary>
	private GameObject learnObj;

	/// <summary>
	/// One-based id of the node shown in the learn panel; set to -1 when the panel closes so the
	/// same node can be tapped again.
	/// </summary>
	private int selectSkillId;
	/// <summary>
	/// Holds whichever pop-up is current: the tutorial notice from Start or a confirm or warning
	/// pop-up, so OkButton and CanselButton act on the latest one.
	/// </summary>
	private GameObject dialogObj;


	Param.Mycharctor mychar;

	/// <summary>
	/// useItem is true only when every required item is owned in enough count; useNiji records
	/// whether the diamond balance covers the charge cost.
	/// </summary>
	private	int selectItem;
	private bool useItem;
	private bool useNiji;

	/// <summary>
	/// True from the moment a purchase request is sent until InvokeAnimEnd; while set, pinch zoom
	/// and the Update scroll toggle do nothing.
	/// </summary>
	private bool directiong;

	//スキルツリーにあるオブジェクト
	private GameObject[] skillObjs = new GameObject[SKILL_MACHINE3_TREE];
	/// <summary>
	/// Both arrays are indexed by node id minus one, so node skill001 is index 0.
	/// </summary>
	private TREE_BRANCH[] skillBranch = new TREE_BRANCH[SKILL_MACHINE3_TREE];

	public int mainTree = 0;
	public int main2Tree = 0;
	public int subTree = 0;
	public int sub2Tree = 0;
	public int subsubTree = 0;
	public int subsub2Tree = 0;
	public int machineTree = 0;
	public int machine2Tree = 0;
	public int machine3Tree = 0;

	/// <summary>
	/// Stat bonuses from nodes learned on this screen; SetMyacharDetail adds them to the
	/// character's base values.
	/// </summary>
	public int AddHp = 0;
	public int AddDef = 0;
	public int AddAtk = 0;
	public int AddRecov = 0;

	/// <summary>
	/// Icon name prefixes indexed by skill type 1..5, with "On" or "Off" appended to pick a child
	/// of the node; every type from 5 up shares "passive".
	/// </summary>
	string[] icons = new string[]{ string.Empty, "kougeki", "baugyo", "kaihuku", "inochi", "passive" };

	// Use this for initialization
	void Start ()
	{

		//プレファブから生成してるUIObjを取得
		parent3d = GameObject.Find("Camera3D/obj").transform;
		parent2d = GameObject.Find("Camera2D/2D/2Dobj");
		learnObj = parent2d.transform.Find ("learn/parent").gameObject;

		bool[] validBranch = new bool[SKILL_MACHINE3_TREE];
		for (int kk = 0; kk < SKILL_MACHINE3_TREE; kk++) {
			validBranch [kk] = false;
		}

		JSONObject json = NetUtility.jsonData;

		for (int i = 0; i < json.list.Count; i++) {
			int tree_id = 0;

			// tree_id is one-based, so tree_id 3 marks validBranch[2] as already opened.
			json.list [i].GetField (ref tree_id, "tree_id", null );
			validBranch [tree_id - 1] = true;
		}

		// With no characters loaded, a random dummy is added and selected so the screen can still
		// build; its level is 1 to 29 because the int Range maximum is exclusive, and each stat
		// lies between 100 and 1000 times that level.
		if(Share.get().param.mycharList.Count == 0){
			//怪しいダミーデータ
			Param.Mycharctor dummy = new Param.Mycharctor();
			dummy.id = UnityEngine.Random.Range(0, 4);
			dummy.name = "DUMMY NAME";
			dummy.level = UnityEngine.Random.Range(1, SKILL_BASIC_TREE);
			dummy.atk = UnityEngine.Random.Range(SKILL_MACHINE2_TREE * dummy.level, 1000 * dummy.level);
			dummy.def = UnityEngine.Random.Range(SKILL_MACHINE2_TREE * dummy.level, 1000 * dummy.level);
			dummy.recov = UnityEngine.Random.Range(SKILL_MACHINE2_TREE * dummy.level, 1000 * dummy.level);
			dummy.hp = UnityEngine.Random.Range(SKILL_MACHINE2_TREE * dummy.level, 1000 * dummy.level);
			dummy.models = 1;
			dummy.charId = 1;
			dummy.mysteryId = 1;
			dummy.affinity = 1;
			Share.get().param.mycharList.Add(dummy);
			Share.get().param.selectGrowMychar = 0;

		}

		// The rest of the screen uses the character chosen by selectGrowMychar.
		mychar = Share.get().param.mycharList[Share.get().param.selectGrowMychar];

		for(int i = 0; i < SKILL_MACHINE3_TREE; i++){
			// Node objects are found as skill001 through skill110 under the scroll view.
			skillObjs[i] = parent3d.Find(string.Format("Scroll View/skill/skill{0:D3}", i + 1)).gameObject;

			string status = "Off";
			if (validBranch [i]) {
				status = "On";
			}
			skillBranch[i] = (status == "On") ? TREE_BRANCH.OPEN : TREE_BRANCH.NONE ;

			//開けられていないツリーは１球目を表示する
			if(i == 0 && skillBranch[i] == TREE_BRANCH.NONE){
				skillBranch[i] = TREE_BRANCH.NEXT;
			}


			// Each node's row gives a subject and a value; subjects 10, 11, 20 and 21 are remapped
			// to 5..8 before indexing the icon and label tables.
			MYCHAR_SKILL_LV_UP mySkill = Share.get().dataTableManager.GetMycharSkillLvUp(mychar.id, i + 1);
			int subject = mySkill.level_up_subject_id;
			int value = mySkill.value;

			subject = GetSkillTypeId(subject);

			//HP攻撃防御回復
			int typeNo = 5;
			// Types 5 and above all use icons[5]; e.g. subject 21 becomes 8, picks "passive" and,
			// on an opened node, activates child passiveOn.
			int type = subject >= typeNo ? typeNo : subject ;

			string obj = icons[type] + status;
			skillObjs[i].transform.Find ("skillobj/"+ obj).gameObject.SetActive(true);
			// Stat nodes (subjects 1..4) append the value to the label; remapped skill nodes show
			// only their label text.
			skillObjs[i].transform.Find ("skillobj/label").GetComponent<UILabel> ().text = Texts.skillLabelText[subject] + ( subject >= 5 ? string.Empty :value.ToString() );

			//経路
			if(i > 0 && i < SKILL_MACHINE3_TREE){
				UpdateSkillPash(i);
			}


		}

		// The start00 marker on the first node shows only while no node has been opened.
		if (json.list.Count == 0) {
			skillObjs[0].transform.Find("start00").gameObject.SetActive(true);
		} else {
			skillObjs[0].transform.Find("start00").gameObject.SetActive(false);
		}

		//UIButton登録
		UIButton[] buttons = GameObject.Find("Camera3D").GetComponentsInChildren<UIButton>();
		// Every button under both cameras reports to OnButton, which switches on the button's
		// GameObject name.
		foreach(UIButton button in buttons){
			EventDelegate.Add(button.onClick, OnButton);
		}
		//UIButton登録
		buttons = GameObject.Find("Camera2D").GetComponentsInChildren<UIButton>();
		foreach(UIButton button in buttons){
			EventDelegate.Add(button.onClick, OnButton);
		}

		//学習コンテンツ非表示
		parent2d.transform.Find ("learn").gameObject.SetActive (false);
		SetMyacharDetail (mychar);

		// Any scroll of the tree closes the learn panel through ClipMoveTree.
		parent3d.Find ("Scroll View").GetComponent<UIPanel> ().onClipMove = ClipMoveTree;

		//拡大率
		RepositionTree (-(parent3d.localPosition.z - TREE_PINCH_START_POS));
		parent3d.Find ("Scroll View").GetComponent<UIPanel> ().clipOffset = new UnityEngine.Vector2 (-15, 450);
		parent3d.Find ("Scroll View").transform.localPosition = new Vector3 (-15, -450, 0);

		// Multi-touch stays on for pinch zoom until BackToMenu turns it off.
		DpNGUIUtility.SetMultiTouch (true);
		DpUtility.SetMultiTouch (true);

		// Shows tutorial notice 3 only if its saved flag is not yet 1; it occupies dialogObj.
		OpenTutorialNotice(3);

		Blind.StartFade(true, null, string.Empty, 0.05f);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// With two or more fingers down the scroll view is disabled so a pinch does not also drag
		// the tree; it comes back, with its SpringPanel, only once every finger is lifted. Nothing
		// changes while a purchase plays out.
		if(!directiong){
			if(Input.touchCount >= 2 ){
				if (parent3d.Find ("Scroll View").GetComponent<UIScrollView> ().enabled) {
					parent3d.Find ("Scroll View").GetComponent<UIScrollView> ().enabled = false;
				}
			} else if (!parent3d.Find ("Scroll View").GetComponent<UIScrollView> ().enabled && Input.touchCount == 0) {
				parent3d.Find ("Scroll View").GetComponent<UIScrollView> ().enabled = true;
				parent3d.Find ("Scroll View").GetComponent<SpringPanel> ().enabled = true;
			}
		}

	}
	
	/// <summary>
	/// Single click handler for all registered buttons, including those on cloned pop-ups: skillobj
	/// fills the learn panel, the learn buttons raise a confirm or warning pop-up and set
	/// selectItem, OkButton sends the purchase, and the others back out.
	/// </summary>
	void OnButton ()
	{
		switch(UIButton.current.name){
		case "skillobj":
			//うごいているときと同じスキルを連続で開けることができないように…
			string treeName = UIButton.current.gameObject.transform.parent.name;
			// Parent names end in a three-digit id: skill012 yields 12.
			int treeId = int.Parse(treeName.Substring(treeName.Length - 3));
			if(selectSkillId != treeId ){
				// Taps are ignored while the panel is mid-animation.
				if (learnObj.animation.isPlaying == false) {
					selectSkillId = treeId;

					// The open animation plays only if the panel was hidden; when moving between
					// nodes the contents are just refreshed.
					bool openDialog = parent2d.transform.Find ("learn").gameObject.activeSelf;
					parent2d.transform.Find ("learn").gameObject.SetActive (true);
					if (!openDialog) {
						//これ無かったら２回目以降で表示しない
						DpUtility.AnimationPlay (learnObj.animation, "DialogMove1", false, 1.0f);
						DpUtility.SetColliderInChildren (parent2d, true);
					}

					MYCHAR_SKILL_TREE_ITEM rewardTable = Share.get ().dataTableManager.GetMycharTreeItem (mychar.id, treeId);

					// Starts true and is cleared when any required item is short, so it ends true
					// only if all listed items are affordable.
					useItem = true;

					for (int i = 0; i < ITEM_USE_MAX; i++) {

						GameObject learnBtn = learnObj.transform.Find ("Item" + (i + 1)).gameObject;
						// Slots whose required count is 0 are hidden and skipped.
						learnBtn.SetActive (rewardTable.count [i] != 0);

						if (rewardTable.count [i] != 0) {
							//1アイテム
							ITEM_CATEGORY itemType = Share.get ().dataTableManager.GetItemCategoryMaster (rewardTable.item_type [i]);
							int imageNo = 0;
							// Only item_master rows supply an image number; the other tables log
							// the id and leave image 0, giving texture item00000.
							switch (itemType.table_name) {
							case "item_charge_master":
							case "card_master":
							case "mycharacter_master":
								Debug.Log ("<color=red>" + rewardTable.item_id [i]+":"+itemType.table_name+"</color>");
								break;
							case "item_master":
								imageNo = Share.get ().dataTableManager.GetItemMaster (rewardTable.item_id [i]).image;
								break;
							}

							GameUtility.SetItemTexture (string.Format ("item{0:D5}", imageNo), learnBtn.GetComponent<UITexture> ());

							learnBtn.transform.Find ("Need_num").GetComponent<UILabel> ().text = "x" + rewardTable.count [i];

							int itemNum = 0;
							// If several inventory entries share the kind, the last one's count is
							// used; with none, the owned count is 0.
							for (int j = 0; j < Share.get ().param.ItemList.Count; j++) {
								if (Share.get ().param.ItemList [j].kind == rewardTable.item_type [i]) {
									itemNum = Share.get ().param.ItemList [j].count;
								}
							}

							learnBtn.transform.Find ("Item_num").GetComponent<UILabel> ().text = string.Format ("所持:{0}", itemNum);

							// E.g. needing x3 while owning 2 makes the node unaffordable with
							// items.
							if (itemNum < rewardTable.count [i]) {
								useItem = false;
							}
						}
					}

					// Learn buttons appear only for NEXT nodes and the learned text only for OPEN
					// ones; NONE nodes show neither.
					learnObj.transform.Find ("ButtonLearn").gameObject.SetActive (skillBranch [treeId - 1] == TREE_BRANCH.NEXT);
					learnObj.transform.Find ("ButtonNijidamaLearn").gameObject.SetActive (skillBranch [treeId - 1] == TREE_BRANCH.NEXT);
					learnObj.transform.Find ("LearndText").gameObject.SetActive (skillBranch [treeId - 1] == TREE_BRANCH.OPEN);

					// Colliders are re-enabled here because the ButtonLearn and
					// ButtonNijidamaLearn cases turn them off.
					DpUtility.SetColliderInChildren(learnObj.transform.Find ("ButtonLearn").gameObject, true);
					DpUtility.SetColliderInChildren(learnObj.transform.Find ("ButtonNijidamaLearn").gameObject, true);

					learnObj.transform.Find ("Learn_name/Label").GetComponent<UILabel> ().text = GetSkillString (mychar.id, selectSkillId);

					//虹玉
					if (skillBranch [treeId - 1] == TREE_BRANCH.NEXT) {
						learnObj.transform.Find ("ButtonNijidamaLearn").gameObject.SetActive (rewardTable.charge_item_count != 0);
						if (rewardTable.charge_item_count != 0) {
							learnObj.transform.Find ("ButtonNijidamaLearn/Label").GetComponent<UILabel> ().text = string.Format ("虹玉{0}個で習得する", rewardTable.charge_item_count);
							learnObj.transform.Find ("ButtonNijidamaLearn/nijidama_num").GetComponent<UILabel> ().text = string.Format ("虹玉所持数:{0:N0}個", Share.get ().param.userData.diamond);
						}
					}


					// A freshly filled panel has no pending purchase until a learn button is
					// pressed.
					selectItem = SELECT_NONE;
				}

			}
			Share.get().sound.PlaySound(SoundMaster.SCN_MENU_INDEX, (int)SoundMenu.SE_MENU_INDEX.MENU_SRTATUS_BUTTON);
			break;
		case "ButtonLearn":
			// Clones either a yes/no confirm (pop00) or an item-shortage notice (pop01) beside the
			// 2D root and routes its buttons back here; selectItem becomes SELECT_ITEM either way,
			// and OkButton checks useItem again before sending.
			if (useItem) {
				dialogObj = DpUtility.Clone (Resources.Load ("Prefab/pop00") as GameObject, parent2d.transform.parent.transform, false);
				dialogObj.transform.Find ("pop/text").GetComponent<UILabel> ().text = GetSkillString (mychar.id, selectSkillId) + "\n\nこちらを習得しますか？";
				dialogObj.transform.Find ("pop/OkButton/Label").GetComponent<UILabel> ().text = "はい";
				dialogObj.transform.Find ("pop/CanselButton/Label").GetComponent<UILabel> ().text = "いいえ";
				UIButton[] buttons = dialogObj.GetComponentsInChildren<UIButton> ();
				foreach (UIButton button in buttons) {
					EventDelegate.Add (button.onClick, OnButton);
				}
				DpUtility.SetColliderInChildren(parent3d.gameObject, false);
			} else {
				dialogObj = DpUtility.Clone (Resources.Load ("Prefab/pop01") as GameObject, parent2d.transform.parent.transform, false);
				dialogObj.transform.Find ("pop/text").GetComponent<UILabel> ().text = "アイテムが足りません";
				UIButton[] buttons = dialogObj.GetComponentsInChildren<UIButton> ();
				foreach (UIButton button in buttons) {
					EventDelegate.Add (button.onClick, OnButton);
				}
			}

			// Learn buttons and the tree stay unclickable until CanselButton, OkButton or
			// InvokeAnimEnd restores them.
			DpUtility.SetColliderInChildren(learnObj.transform.Find ("ButtonLearn").gameObject, false);
			DpUtility.SetColliderInChildren(learnObj.transform.Find ("ButtonNijidamaLearn").gameObject, false);
			DpUtility.SetColliderInChildren(parent3d.gameObject, false);

			selectItem = SELECT_ITEM;
			Share.get().sound.PlaySound(SoundMaster.SCN_MENU_INDEX, (int)SoundMenu.SE_MENU_INDEX.MENU_SRTATUS_BUTTON);
			break;
		case "ButtonNijidamaLearn":
			// Diamond affordability is checked against the current balance at press time; useNiji
			// carries the result to OkButton.
			MYCHAR_SKILL_TREE_ITEM rewardSkillTable = Share.get().dataTableManager.GetMycharTreeItem(mychar.id, selectSkillId);
			if(Share.get ().param.userData.diamond < rewardSkillTable.charge_item_count){
				dialogObj = DpUtility.Clone (Resources.Load ("Prefab/pop01") as GameObject, parent2d.transform.parent.transform, false);
				dialogObj.transform.Find ("pop/text").GetComponent<UILabel> ().text = "虹玉が不足しています。";
				UIButton[] buttons = dialogObj.GetComponentsInChildren<UIButton> ();
				foreach (UIButton button in buttons) {
					EventDelegate.Add (button.onClick, OnButton);
				}
				useNiji = false;
			} else {
				MYCHAR_SKILL_LV_UP sheetMycharSkillTree = Share.get().dataTableManager.GetMycharSkillLvUp(mychar.id, selectSkillId);

				dialogObj = DpUtility.Clone (Resources.Load ("Prefab/pop00") as GameObject, parent2d.transform.parent.transform, false);
				dialogObj.transform.Find ("pop/text").GetComponent<UILabel> ().text = GetSkillString (mychar.id, selectSkillId);
				UIButton[] buttons = dialogObj.GetComponentsInChildren<UIButton> ();
				foreach (UIButton button in buttons) {
					EventDelegate.Add (button.onClick, OnButton);
				}

				useNiji = true;
			}

			DpUtility.SetColliderInChildren(learnObj.transform.Find ("ButtonLearn").gameObject, false);
			DpUtility.SetColliderInChildren(learnObj.transform.Find ("ButtonNijidamaLearn").gameObject, false);
			DpUtility.SetColliderInChildren(parent3d.gameObject, false);

			selectItem = SELECT_NIJI;
			Share.get().sound.PlaySound(SoundMaster.SCN_MENU_INDEX, (int)SoundMenu.SE_MENU_INDEX.MENU_SRTATUS_BUTTON);
			break;
		// Fades out, then the fade calls BackToMenu on this GameObject by name.
		case "ButtonBack":
			// メニュー(育成のトップ)に戻る
			Share.get().sound.PlaySound(SoundMaster.SCN_MENU_INDEX, (int)SoundMenu.SE_MENU_INDEX.MENU_CANCEL);
			
			// フェード開始(フェード完了時に指定メソッドがdelegate呼び出しさせる)
			Blind.StartFade(false, gameObject, "BackToMenu");
			break;

		// ButtonClose and widgd both play DialogMove1 with the flag set to true, hide the panel
		// after the clip's length and clear selectSkillId; they differ only in sound.
		case "ButtonClose":
			if (learnObj.animation.isPlaying == false) {
				DpUtility.AnimationPlay (learnObj.animation, "DialogMove1", true, 1.0f);
				Invoke ("learnDisable", learnObj.animation ["DialogMove1"].length);
				selectSkillId = -1;
				Share.get().sound.PlaySound(SoundMaster.SCN_MENU_INDEX, (int)SoundMenu.SE_MENU_INDEX.MENU_CANCEL);
			}
			break;
		case "widgd":
			if (learnObj.animation.isPlaying == false) {
				DpUtility.AnimationPlay (learnObj.animation, "DialogMove1", true, 1.0f);
				Invoke ("learnDisable", learnObj.animation ["DialogMove1"].length);
				selectSkillId = -1;
				Share.get().sound.PlaySound(SoundMaster.SCN_MENU_INDEX, (int)SoundMenu.SE_MENU_INDEX.MENU_SRTATUS_BUTTON);
			}
			break;
		// Destroys the pop-up and hides the learn panel once their clips finish, then acts on
		// selectItem.
		case "OkButton":
			DpUtility.AnimationPlay (dialogObj.animation, "DialogMove2", true, 1.0f);
			UnityEngine.GameObject.Destroy(dialogObj, dialogObj.animation ["DialogMove2"].length);
			DpUtility.AnimationPlay (learnObj.animation, "DialogMove1", true, 1.0f);
			Invoke ("learnDisable", learnObj.animation ["DialogMove1"].length);

			switch(selectItem){
			case SELECT_NONE:
				break;
			case SELECT_ITEM:
				// Sends the open request with a last argument of 0 for items (1 for diamonds
				// below); the result arrives by name at ResponceOk or ResponceNg, and all input
				// stays blocked meanwhile.
				if (useItem) {
					//使う
					Share.get().sceneManager.ConnectScreen(null);
					GameUtility.SendMycharTreeOpen (gameObject, "ResponceOk", "ResponceNg", mychar.id, selectSkillId, 0);
					directiong = true;
					DpUtility.SetColliderInChildren (parent3d.gameObject, false);
					DpUtility.SetColliderInChildren (parent2d.gameObject, false);
				} else {
					//使わない
					DpUtility.SetColliderInChildren (parent3d.gameObject, true);
					selectSkillId = -1;
				}
				Share.get().sound.PlaySound(SoundMaster.SCN_MENU_INDEX, (int)SoundMenu.SE_MENU_INDEX.MENU_SRTATUS_SUCCESS);
				break;
			case SELECT_NIJI:
				if (useNiji) {
					//使う
					Share.get().sceneManager.ConnectScreen(null);
					GameUtility.SendMycharTreeOpen (gameObject, "ResponceOk", "ResponceNg", mychar.id, selectSkillId, 1);
					directiong = true;
					DpUtility.SetColliderInChildren (parent3d.gameObject, false);
					DpUtility.SetColliderInChildren (parent2d.gameObject, false);
				} else {
					//使わない
					DpUtility.SetColliderInChildren (parent3d.gameObject, true);
					selectSkillId = -1;
				}
				Share.get().sound.PlaySound(SoundMaster.SCN_MENU_INDEX, (int)SoundMenu.SE_MENU_INDEX.MENU_SRTATUS_SUCCESS);
				break;
			}
			
			break;
		// Destroys the pop-up after its close clip and restores input on both layers; the learn
		// panel stays open with the same node selected.
		case "CanselButton":
			DpUtility.AnimationPlay (dialogObj.animation, "DialogMove2", true, 1.0f);
			UnityEngine.GameObject.Destroy(dialogObj, dialogObj.animation ["DialogMove2"].length);
			DpUtility.SetColliderInChildren (parent3d.gameObject, true);
			DpUtility.SetColliderInChildren (parent2d.gameObject, true);
			Share.get().sound.PlaySound(SoundMaster.SCN_MENU_INDEX, (int)SoundMenu.SE_MENU_INDEX.MENU_SRTATUS_BUTTON);
			break;
		default:
			// Buttons with unhandled names only log.
			Debug.Log ("<color=green> default!!!!!!" + UIButton.current.name + "</color>");
			break;
		}

	}

	/// <summary>
	/// Turns multi-touch back off and sets MenuTop to "deck_mychara" before switching to the Menu
	/// scene.
	/// </summary>
	private void BackToMenu()
	{
		DpNGUIUtility.SetMultiTouch (false);
		DpUtility.SetMultiTouch (false);
		Share.get().param.MenuTop = "deck_mychara";
		Share.get().sceneManager.SetScene("Menu");
	}

	/// <summary>
	/// Runs by Invoke after the close clip, so the learn panel is hidden only once its animation
	/// finishes.
	/// </summary>
	void learnDisable ()
	{
		parent2d.transform.Find ("learn").gameObject.SetActive (false);
	}
	
	/// <summary>
	/// After the open succeeds, item data is requested; the reply goes to ResponceItemOk or
	/// ResponceItemNg.
	/// </summary>
	void ResponceOk () {
		GameUtility.SendGetItem (gameObject, "ResponceItemOk", "ResponceItemNg");

	}
	
	void ResponceItemNg () {
	}
	
	void ResponceItemOk () {
		
		// The response's first list element replaces NetUtility.jsonData before ConnectItem runs.
		NetUtility.jsonData = NetUtility.jsonData.list[0];
		
		Connect.ConnectItem();

		//use item.
		if(selectItem == SELECT_NIJI){
			MYCHAR_SKILL_TREE_ITEM rewardTable = Share.get().dataTableManager.GetMycharTreeItem(mychar.id, selectSkillId);
			Share.get().param.userData.diamond -= rewardTable.charge_item_count;
			Apsalar.SendEvent("nijidama_usedcount_mychara", rewardTable.charge_item_count);
		} else if(selectItem == SELECT_ITEM){
		}
		
		// getAnim plays on the node; at 3.5 s InvokeAnim swaps the icon and opens paths, and at
		// 5.0 s InvokeAnimEnd returns control. selectSkillId must stay unchanged until then, since
		// both read it.
		skillObjs[selectSkillId - 1].transform.Find ("skillobj/getAnim").gameObject.SetActive(true);
		Invoke ("InvokeAnim", 3.5f);
		Invoke ("InvokeAnimEnd", 5.0f);
		// Purchase flags are reset so a later OkButton cannot reuse them.
		selectItem = 0;
		useItem = false;
		useNiji = false;
		Share.get().sound.PlaySound(SoundMaster.SCN_MENU_INDEX, (int)SoundMenu.SE_MENU_INDEX.MENU_SKILLTREE_OPEN, 1.4f);
		Share.get().sceneManager.ConnectScreenFinish ();
	}
	
	void ResponceNg () {
		
	}

	/// <summary>
	/// Applies the node at selectSkillId: shows its On icon, marks it OPEN, redraws the paths
	/// around it so following nodes can become NEXT, and adds its stat to the displayed totals.
	/// </summary>
	void InvokeAnim(){
		//10=>5   11=>6  20=>7  21=>8
		MYCHAR_SKILL_LV_UP mySKill = Share.get().dataTableManager.GetMycharSkillLvUp(mychar.id, selectSkillId);
		int subject = mySKill.level_up_subject_id;
		int value = mySKill.value;

		subject = GetSkillTypeId(subject);
		
		//図のすりかえ
		int typeNo = 5;
		// Icon choice follows Start: types 5 and up use the passive icon.
		int type = subject >= typeNo ? typeNo : subject ;

		string str = icons[type];
		skillObjs[selectSkillId-1].transform.Find ("skillobj/"+str+"On").gameObject.SetActive(true);
		skillObjs[selectSkillId-1].transform.Find ("skillobj/"+str+"Off").gameObject.SetActive(false);

		//一個目だったらソレを消す
		if(selectSkillId -1 == 0){
			skillObjs[selectSkillId-1].transform.Find ("start00").gameObject.SetActive (false);
		}

		// The node must be OPEN before UpdateSkillPash runs, or paths leading out of it could not
		// promote their targets to NEXT.
		skillBranch[selectSkillId-1] = TREE_BRANCH.OPEN;

		// Redraws the path entering this node, which now shows as fully open.
		UpdateSkillPash(selectSkillId-1);
		MYCHAR_SKILL_TREE_MASTER tree_1 =  Share.get().dataTableManager.GetMycharTreeMaster(selectSkillId);
		MYCHAR_SKILL_TREE_MASTER tree_2 =  Share.get().dataTableManager.GetMycharTreeMaster(selectSkillId + 1);

		// If the next id has the same tree_id, its straight path is redrawn, turning it from NONE
		// into NEXT; e.g. opening id 12 with 12 and 13 in one tree makes 13 learnable.
		if(tree_2 != null && tree_1.tree_id == tree_2.tree_id){
			UpdateSkillPash(selectSkillId);
		}

		// Subjects 1..4 add to attack, defense, recovery and HP respectively; remapped skill
		// subjects 5..8 add nothing.
		switch (subject) {
		case 1:
			AddAtk += value;
			break;
		case 2:
			AddDef += value;
			break;
		case 3:
			AddRecov += value;
			break;
		case 4:
			AddHp += value;
			break;
		default:
			break;
		}

		SetMyacharDetail(this.mychar);

		// Nodes that branch off the one just opened (diverge_id equal to selectSkillId) get their
		// path redrawn too; index i stands for id i + 1.
		for (int i = 0; i < Share.get().dataTableManager.mycharTreeMasterTabl.Length; i++) {
			MYCHAR_SKILL_TREE_MASTER tree_3 =  Share.get().dataTableManager.GetMycharTreeMaster(i+1);
			if(tree_3.diverge_id == selectSkillId){
				UpdateSkillPash(i);
			}
		}


	}
	
	/// <summary>
	/// Ends the unlock sequence: clears directiong and the selection and restores colliders on both
	/// camera layers.
	/// </summary>
	void InvokeAnimEnd(){
		directiong = false;
		selectSkillId = -1;
		DpUtility.SetColliderInChildren (parent3d.gameObject, true);
		DpUtility.SetColliderInChildren (parent2d.gameObject, true);

	}


	/// <summary>
	/// mychar.models resolves to a machine group whose machine_id gives the shown model name; each
	/// stat shown is base value plus this screen's bonus, with thousands separators.
	/// </summary>
	private void SetMyacharDetail(Param.Mycharctor mychar)
	{
		Transform trans = parent2d.transform.Find("mychara_detail");
		
		//mechine model
		int machine = Share.get().dataTableManager.GetMachineGroup(mychar.models).machine_id;	//models
		trans.transform.Find("model_name").GetComponent<UILabel>().text = Share.get().dataTableManager.GetMachine(machine).name;

		trans.transform.Find("mychara_name").GetComponent<UILabel>().text = Share.get().dataTableManager.GetMychar(mychar.id).name;

		//ステータス
		trans.transform.Find("mycharahp/cardlv_num").GetComponent<UILabel>().text = string.Format("{0:N0}", mychar.hp + AddHp);
		trans.transform.Find("mycharabougyo/cardlv_num").GetComponent<UILabel>().text = string.Format("{0:N0}", mychar.def + AddDef);
		trans.transform.Find("mycharakougeki/cardlv_num").GetComponent<UILabel>().text = string.Format("{0:N0}", mychar.atk + AddAtk);
		trans.transform.Find("mycharakaihuku/cardlv_num").GetComponent<UILabel>().text = string.Format("{0:N0}", mychar.recov + AddRecov);
		
		GameUtility.SetMycharDetailTexture(mychar.id, trans.transform.Find("mychara").GetComponent<UITexture>());

	}

	void OnEnable()
	{
		// The pinch handler is subscribed only while this component is enabled and removed again
		// in OnDisable, so the static event does not call a disabled screen.
		Gesture.onPinchE += new Gesture.PinchHandler(OnPinch);
	}

	void OnDisable()
	{
		Gesture.onPinchE -= new Gesture.PinchHandler(OnPinch);
	}


	private void OnPinch(PinchInfo PI)
	{
		if(!directiong){
			// Pinch magnitude is scaled by 3 before moving the tree in z.
			RepositionTree (PI.magnitude * 3);
		}
	}

	//カメラ変動でくりっぴんぐ
	public void ClipMoveTree(UIPanel panel)
	{

		// Runs on each clip move, so scrolling the tree closes an open, idle learn panel and
		// clears the selection.
		if (learnObj.activeSelf && learnObj.animation.isPlaying == false) {
			DpUtility.AnimationPlay (learnObj.animation, "DialogMove1", true, 1.0f);
			Invoke ("learnDisable", learnObj.animation ["DialogMove1"].length);
			selectSkillId = -1;
		}
	}

	/// <summary>
	/// Adds add to the tree's z and applies it only when the result lies strictly between 700 and
	/// 3000; otherwise nothing moves. Width and height follow value = (z - 700) / 2300: at z = 1000
	/// value is about 0.13, giving roughly 696 by 870; near 3000 both approach 2000.
	/// </summary>
	void RepositionTree(float add){
		Vector3 pos = parent3d.localPosition;
		float y = add + pos.z;

		if(y > (TREE_PINCH_MIN_POS ) && y < (TREE_PINCH_MAX_POS )){
			parent3d.localPosition = new Vector3(pos.x ,pos.y ,y);
			Vector4 oldRegion = parent3d.Find ("Scroll View").GetComponent<UIPanel> ().baseClipRegion;
			float value = 1f - ((TREE_PINCH_MAX_POS - y) / (TREE_PINCH_MAX_POS - TREE_PINCH_MIN_POS));
			float x = ((TREE_PINCH_PANEL_SIZE - TREE_PINCH_PANEL_MIX_X) * value) + TREE_PINCH_PANEL_MIX_X;
			float yy = ((TREE_PINCH_PANEL_SIZE - TREE_PINCH_PANEL_MIX_Y) * value) + TREE_PINCH_PANEL_MIX_Y;
			parent3d.Find ("Scroll View").GetComponent<UIPanel> ().baseClipRegion = new Vector4(oldRegion.x, oldRegion.y, x, yy);
		}

	}

	/// <summary>
	/// Redraws the path into node index i (id i + 1) and may unlock it. The straight path is
	/// path{i}{i+1}: i = 4 looks for path004005, joining id 4 (index 3) to id 5 (index 4).
	/// </summary>
	private void UpdateSkillPash(int i){
		Transform path = parent3d.Find (string.Format("Scroll View/path/path{0:D3}{1:D3}/pathobj", i, i + 1));

		int nowTree = i;
		int prev = i - 1;

		// Without a straight path, the node's diverge_id names its source: diverge_id 7 with i =
		// 11 looks for path007012 and compares against index 6.
		if (path == null) {
			//ダイバージェンスみたいな
			MYCHAR_SKILL_TREE_MASTER tree_1 =  Share.get().dataTableManager.GetMycharTreeMaster(i + 1);

			string str = string.Format ("Scroll View/path/path{0:D3}{1:D3}/pathobj", tree_1.diverge_id, i + 1);

			path = parent3d.Find (str);
			nowTree = i;
			prev = tree_1.diverge_id - 1;

		} 

		// If neither path exists, the node's state is left as it is.
		if (path != null) {
			path.Find ("path00").gameObject.SetActive (false);
			path.Find ("path01").gameObject.SetActive (false);
			path.Find ("path02").gameObject.SetActive (false);
		
			// Both ends OPEN shows path02; a NONE node after an OPEN source becomes NEXT and
			// path01 scales in from zero over 0.35 s; anything else shows path00.
			if (skillBranch [nowTree] == TREE_BRANCH.OPEN && skillBranch [prev] == TREE_BRANCH.OPEN) {
				path.Find ("path02").gameObject.SetActive (true);
			} else if (skillBranch [nowTree] == TREE_BRANCH.NONE && skillBranch [prev] == TREE_BRANCH.OPEN) {
				skillBranch [nowTree] = TREE_BRANCH.NEXT;
				path.Find ("path01").gameObject.SetActive (true);
				path.transform.localScale = Vector3.zero;
				TweenScale.Begin (path.gameObject, 0.35f, Vector3.one);
			} else {
				path.Find ("path00").gameObject.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Maps raw subject ids 10, 11, 20 and 21 to 5, 6, 7 and 8 for the Texts arrays and icon
	/// lookup; 1..4 and any others pass through unchanged.
	/// </summary>
	private int GetSkillTypeId(int upSkillId){
		switch(upSkillId){
		case 10://OGI_ADD
			return 5;
		case 11://OGI_LVUP
			return 6;
		case 20://PUS_ADD:
			return 7;
		case 21://PUS_LVUP:
			return 8;
		default:
			return upSkillId;
		}
	}

	/// <summary>
	/// Builds a node's description: a special-skill text when mycharacter_skill_id is set, else a
	/// passive text when passive_skill_id is set, else a stat line of skillText plus value.
	/// </summary>
	private string GetSkillString(int mycharId, int treeId){
		string explain = string.Empty;
		MYCHAR_SKILL_LV_UP mychar_skill_lv_up = Share.get().dataTableManager.GetMycharSkillLvUp(mycharId, treeId);
		int subject = mychar_skill_lv_up.level_up_subject_id;
		if (mychar_skill_lv_up.mycharacter_skill_id != 0) {
			//技
			int no = Share.get().dataTableManager.GetMychar (mychar.id).mycharacter_skill_id == mychar_skill_lv_up.mycharacter_skill_id ? 1 : 0;
			
			for (int i = 0; i < Share.get().dataTableManager.mycharSkillLvUpTabl.Length; i++) {
				MYCHAR_SKILL_LV_UP tmp = Share.get ().dataTableManager.mycharSkillLvUpTabl [i];
				if (tmp.mycharacter_id == mycharId && tmp.skill_tree_id <= treeId && tmp.mycharacter_skill_id == mychar_skill_lv_up.mycharacter_skill_id) {
					no++;
				}
			}
			
			MYCHAR_SKILL[] skills = Share.get().dataTableManager.GetMycharSkills(mychar_skill_lv_up.mycharacter_skill_id, no);
			// Name and long text come from the first returned entry; each entry then rewrites
			// explain through ChangeSkillText, with the true flag only for the first.
			explain = "奥義 " + skills[0].name + " ";
			explain += skills[0].explain_long;
			
			for (int i = 0; i < skills.Length; i++) {
				Param.Skill skill = new Param.Skill ();
				int persistency = 0;
				int Property = skills[i].target_id;
				
				switch (skills [i].table_name) {
				case "skill_master":
					skill.value = SkillUtility.GetSkill (skills [i].target_id, 0).max_value;
					skill.targetAttribute = SkillUtility.GetSkill (skills [i].target_id, 0).property_id;
					persistency = SkillUtility.GetSkill (skills [i].target_id, 0).persistency_from;
					explain = Connect.ChangeSkillText (explain, i != 0 ? false : true, skill.value, skill.targetAttribute, persistency, skills[i].property_id);
					
					break;
				case "skill_abnormal_state_master"://効果系
					skill.value = SkillUtility.GetSkillAbromal (skills [i].target_id, 0).max_value;
					skill.targetAttribute = SkillUtility.GetSkill (skills [i].target_id, 0).property_id;
					persistency = SkillUtility.GetSkillAbromal (skills [i].target_id, 0).persistency_from;
					
					explain = Connect.ChangeSkillText (explain, i != 0 ? false : true, skill.value, skill.targetAttribute, persistency, skills[i].property_id);
					
					break;
				case "skill_etc_master":
					skill.value = SkillUtility.GetSkillEtc (skills [i].target_id, 0).value;
					
					explain = Connect.ChangeSkillText (explain, i != 0 ? false : true, skill.value, 0, 0, skills[i].property_id);
					
					break;
				}
			}
			
		} else if (mychar_skill_lv_up.passive_skill_id != 0) {
			//パッシブスキル
			int no = 0;
			// Passive level counts matching rows at or before treeId, with no starting level.
			for (int i = 0; i < Share.get().dataTableManager.mycharSkillLvUpTabl.Length; i++) {
				MYCHAR_SKILL_LV_UP tmp = Share.get ().dataTableManager.mycharSkillLvUpTabl [i];
				if (tmp.mycharacter_id == mycharId && tmp.skill_tree_id <= treeId && tmp.passive_skill_id == mychar_skill_lv_up.passive_skill_id) {
					no++;
				}
			}
			
			MYCHAR_PASSIVE skills = Share.get().dataTableManager.GetMycharPassive(mychar_skill_lv_up.passive_skill_id, no);
			explain = "パッシブ " + skills.name + " ";
			explain += skills.text;

		} else {
			// The remapped subject indexes skillText the same way Start indexes skillLabelText.
			subject = GetSkillTypeId (subject);
			int value = mychar_skill_lv_up.value;
			explain = Texts.skillText [subject] + " " + value;
		}
		
		return explain;
	}

	public void ConnectError(MonoBehaviour delegateObj, string method)
	{
		// With a target and a non-empty method name the error is forwarded by SendMessage;
		// otherwise input on both layers is restored and the connecting screen is closed.
		if (delegateObj != null && method != string.Empty) {
			delegateObj.SendMessage (method);
		} else {
			DpUtility.SetColliderInChildren(parent3d.gameObject, true);
			DpUtility.SetColliderInChildren(parent2d.gameObject, true);
			Share.get().sceneManager.ConnectScreenFinish();
		}
	}

	/// <summary>
	/// Shows tutorial page num unless its saved flag is already 1, and returns whether it opened.
	/// Cases 2 and 4 place a second image at y = -(tex0 height - tex0 y): height 600 at y 100 puts
	/// tex1 at -500.
	/// </summary>
	public bool OpenTutorialNotice(int num)
	{
		if(Share.get().save.noticeTutorial[num] == 1){
			return false;
		}
		dialogObj = DpUtility.Clone(Resources.Load("Prefab/menu_tutorial") as GameObject, parent2d.transform, true);

		Transform bg = dialogObj.transform.Find ("Parent/bg/scroll");
		switch (num) {
		case 0:
			//クエスト選択チュートリアル
			bg.Find ("tex0").GetComponent<UITexture> ().mainTexture = Resources.Load ("Images/tutorial_raid_00") as Texture;
			bg.Find ("tex0").GetComponent<UITexture>().MakePixelPerfect();
			
			bg.Find ("tex1").gameObject.SetActive(false);
			break;
		case 1:
			//ミッションモードチュートリアル
			bg.Find ("tex0").GetComponent<UITexture> ().mainTexture = Resources.Load ("Images/tutorial_mission_00") as Texture;
			bg.Find ("tex0").GetComponent<UITexture>().MakePixelPerfect();
			
			bg.Find ("tex1").gameObject.SetActive(false);
			break;
		case 2:
			//マシンデッキチュートリアル
			bg.Find ("tex0").GetComponent<UITexture> ().mainTexture = Resources.Load ("Images/tutorial_deck_00_00") as Texture;
			bg.Find ("tex0").GetComponent<UITexture>().MakePixelPerfect();
			
			bg.Find ("tex1").gameObject.SetActive(true);
			bg.Find ("tex1").GetComponent<UITexture> ().mainTexture = Resources.Load ("Images/tutorial_deck_00_01") as Texture;
			bg.Find ("tex1").GetComponent<UITexture>().MakePixelPerfect();
			//高さの調整
			bg.Find ("tex1").localPosition = new Vector3 (bg.Find ("tex1").localPosition.x, (bg.Find ("tex0").GetComponent<UITexture>().height - bg.Find ("tex0").localPosition.y) * -1,  bg.Find ("tex1").localPosition.z);
			break;
		case 3:
			//マイキャラ強化
			bg.Find ("tex0").GetComponent<UITexture> ().mainTexture = Resources.Load ("Images/tutorial_mychara_01") as Texture;
			bg.Find ("tex0").GetComponent<UITexture>().MakePixelPerfect();
			
			bg.Find ("tex1").gameObject.SetActive(false);
			
			bg.Find ("tex1").GetComponent<UITexture>().MakePixelPerfect();
			break;
		case 4:
			//カードチュートリアル
			bg.Find ("tex0").GetComponent<UITexture> ().mainTexture = Resources.Load ("Images/tutorial_card_00_00") as Texture;
			bg.Find ("tex0").GetComponent<UITexture>().MakePixelPerfect();
			
			bg.Find ("tex1").gameObject.SetActive(true);
			bg.Find ("tex1").GetComponent<UITexture> ().mainTexture = Resources.Load ("Images/tutorial_card_00_01") as Texture;
			bg.Find ("tex1").GetComponent<UITexture>().MakePixelPerfect();
			//高さの調整
			bg.Find ("tex1").localPosition = new Vector3 (bg.Find ("tex1").localPosition.x, (bg.Find ("tex0").GetComponent<UITexture>().height - bg.Find ("tex0").localPosition.y) * -1,  bg.Find ("tex1").localPosition.z);
			break;
		case 5:
			//マイキャラバトル能力
			bg.Find ("tex0").GetComponent<UITexture> ().mainTexture = Resources.Load ("Images/tutorial_mychara_00") as Texture;
			bg.Find ("tex0").GetComponent<UITexture>().MakePixelPerfect();
			
			bg.Find ("tex1").gameObject.SetActive(false);
			break;
		case 6:
			//クエスト進捗
			bg.Find ("tex0").GetComponent<UITexture> ().mainTexture = Resources.Load ("Images/tutorial_quest_00") as Texture;
			bg.Find ("tex0").GetComponent<UITexture>().MakePixelPerfect();
			
			bg.Find ("tex1").gameObject.SetActive(false);
			break;
		}

		UIButton[] buttons = dialogObj.GetComponentsInChildren<UIButton>();
		foreach(UIButton button in buttons){
			EventDelegate.Add(button.onClick, OnButtonTutorialNotice);
		}
		
		// The flag is written as 1, except num 1 which stores 2; it reaches storage when
		// OnButtonTutorialNotice calls Save.
		Share.get().save.noticeTutorial[num] = 1;
		if(num == 1){
			Share.get().save.noticeTutorial[num] = 2;
		}
		
		// Passes the Collider child, the Parent's DialogMove1 length and false to SetActiveDelay.
		DpUtility.SetActiveDelay(this, dialogObj.transform.Find ("Collider").gameObject, dialogObj.transform.Find ("Parent").animation ["DialogMove1"].length, false);
		
		return true;
	}

	/// <summary>
	/// Plays the Parent's DialogMove1 with the flag true, destroys dialogObj after that clip, turns
	/// its colliders off at once so it cannot be pressed twice, and saves.
	/// </summary>
	public void OnButtonTutorialNotice()
	{
		DpUtility.AnimationPlay(dialogObj.transform.Find ("Parent").animation, "DialogMove1", true, 1.0f);
		GameObject.Destroy(dialogObj, dialogObj.transform.Find ("Parent").animation ["DialogMove1"].length);
		DpUtility.SetColliderInChildren(dialogObj, false);
		Share.get().file.Save();
	}
}
