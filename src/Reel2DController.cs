/*
 * Drives three scrolling slot reels in a Unity scene from a symbol table whose rows are positions
 * and whose columns are the left, center and right reels. The table is padded with wrap-around
 * rows, turned into one sprite object per row on each reel, and scrolled by moving each reel's y
 * position. Callers install the table with SetSymble and SetReelSymbleType, start spinning with
 * RotationAll_Demand and stop single reels with ReelStop_Demand. Update then runs each reel
 * through its own status machine from spin to snap, hit check, bounce and rest, and each time a
 * reel settles CheckHitSymbol records winning and near-winning lines for the getters. ChangeReel
 * swaps one symbol for another in both table and sprites and can put them back.
 */
using UnityEngine;
using System.Collections.Generic;

public class Reel2DController : MonoBehaviour {

	/// <summary>
	/// Row-by-row copy of gReelTable taken in SetReelSymbleType, so it keeps the symbols as
	/// installed even after ChangeReel edits gReelTable.
	/// </summary>
	private int[][] gReelTableMaster;
	/// <summary>
	/// Count of real rows, the table length minus the four wrap rows; one full turn of a reel is
	/// KOMA_LENGTH times this value.
	/// </summary>
	private int REEL_SYMBLE_MAX;
	private int symbolType;

	//SLOT TYPE
	public const int        dfDIA           = 0;
	public const int        dfCOIN          = 1;
	public const int        dfNONE          = 2;
	public const int        dfCARD          = 3;
	public const int        dfJECK          = 4;
	/// <summary>
	/// Count of symbol ids; table values at or above it never form a hit line and are skipped by
	/// SetDesignationReelSymbolColor.
	/// </summary>
	public const int        dfSYM_MAX       = 5;
	//SLOT SIZE
	private const float     dfSYMBOL_WIDTH  = 8.6f;
	private const float     dfSYMBOL_HIGHT  = 115.0f;
	private const float     dfREEL_UNDER_OFFSET_Y = -4.1f;

	private const string	symbolName = "Symbol";

	/// <summary>
	/// Live table used for hit checks and sprite names; SetReelSymbleType points it at the same
	/// array as gReelTableSinario, so ChangeReel edits show up in both.
	/// </summary>
	public  int[][]			gReelTable;

	private GameObject      goReelBase;

	/// <summary>
	/// Sprite names indexed by symbol id, in the same order as dfDIA to dfJECK; used when the
	/// symbol objects are built and by SymbolChange.
	/// </summary>
	private string[]        gSymbolSpriteName = new string[]{"zugara192_dia00",
															"zugara192_coin00",
															"zugara192_dot00",
															"zugara192_card00",
															"zugara192_jackpot00",
															};

	/// <summary>
	/// Scene paths looked up with GameObject.Find in MakeReelSymbolObi; position in this array is
	/// the reel number used everywhere else.
	/// </summary>
	string[] ObjectName = new string[] { "panel/left", "panel/center", "panel/right" };

	public string symbolLightName = "light";

	public const float ROTATION_SPEED_DEF = 1.8f;
	/// <summary>
	/// Per-reel speed in full turns per second: Rotation moves KOMA_LENGTH * REEL_SYMBLE_MAX *
	/// speed units each second, e.g. 115 * 12 * 1.8 = 2484 for the 16-row default table.
	/// </summary>
	public float[] ROTATION_SPEED = new float[] { ROTATION_SPEED_DEF, 
												  ROTATION_SPEED_DEF,
												  ROTATION_SPEED_DEF};

	/// <summary>
	/// Height of one symbol cell; symbol objects sit this far apart and a reel's index is its
	/// offset divided by it.
	/// </summary>
	private const float KOMA_LENGTH = 115.0f;

	/// <summary>
	/// Statuses are ordered: ReelStop_Demand moves a reel from REEL_ROTATIN to REEL_STOP_IN by
	/// adding one, and GetReelStopCount counts every status from REEL_STOP_BOUND_WAIT upward.
	/// </summary>
	public const int 		REEL_INIT = 0;		//リールの初期化
	public const int 		REEL_ROTATIN = 1;	//リールの回転中
	public const int 		REEL_STOP_IN = 2;	//リールの停止を検知した
	public const int 		REEL_SLIDING = 3;	//ボーナスシンボル処理

	public const int 		REEL_STOP_BOUND_IN = 4;	//リール停止中（振動）
	public const int 		REEL_STOP_BOUND_WAIT = 5;	//リール停止中（振動終り）

	public const int 		REEL_STOP_END = 6;	//リール停止

	int[] status = new int[3]; 

	/// <summary>
	/// Reel y offset, zero or negative while spinning; Update copies it to the reel's localPosition
	/// each frame.
	/// </summary>
	float[] nowRotateX = new float[3];
	/// <summary>
	/// Cell count taken as the absolute value of floor(nowRotateX / KOMA_LENGTH), e.g. -200 / 115 =
	/// -1.74, floor -2, index 2.
	/// </summary>
	int[] index = new int[3];
	/// <summary>
	/// Index as it was at the end of the previous Update, so SlidRotation can tell when the reel
	/// has crossed into a new cell.
	/// </summary>
	int[] index_b = new int[] { -1, -1, -1 };
	/// <summary>
	/// Index captured when the stop was detected; -1, set on REEL_INIT, marks a reel that has not
	/// stopped, and CheckHitSymbol leaves that reel's window slots empty.
	/// </summary>
	int[] stop_idx = new int[] { -1, -1, -1 };

	/// <summary>
	/// Extra cells to slide after the stop and how many are still left; SlidRotation counts the
	/// second one down on each cell change.
	/// </summary>
	int[] slid_idx = new int[] { -1, -1, -1 };
	int[] slid_idx_cnt = new int[] { -1, -1, -1 };

	/// <summary>
	/// Reel parent objects found in MakeReelSymbolObi; null until then, so Update skips moving
	/// them.
	/// </summary>
	GameObject[] reel = new GameObject[3];

	/// <summary>
	/// Symbol objects in one reel-major array: reel r, row j sits at r * gReelTable.Length + j.
	/// SetSymble resizes it together with the table.
	/// </summary>
	private GameObject[] goReelDispTable = new GameObject[gReelTableSinario.Length * 3];

// 移動前を定義しておく (＝未移動)
	private int[] gNowReelHitData = new int[9] {
        -1,-1,-1,
        1,-1,-1,
        1,-1,-1
    };

	/// <summary>
	/// While false, SetDesignationReelSymbolColor does nothing; MakeReelSymbolObi clears it.
	/// </summary>
	public bool gDesignationSymbolFlag = true;
	public bool[] gDesignationSymbol = new bool[7];

	//停止したリールのデータ
	private int[] gReelHitData = new int[9] {
        -1,-1,-1,
        1,-1,-1,
        1,-1,-1
    };

	//停止したリールのデータのIndex
	//Indxe - 2　＝　シンボル表で現在index位置にいるシンボルの位置
	//（Index＝ガラスの一番上にいるシンボル位置）
	private int[] gReelHitDataIndex = new int[9] {
        -1,-1,-1,
        1,-1,-1,
        1,-1,-1
    };

	/// <summary>
	/// Symbol objects behind gReelHitData, in the same slot layout, filled by CheckHitSymbol.
	/// </summary>
	private GameObject[] gReelHitDispData = new GameObject[9]{
    	null,null,null,
   	 	null,null,null,
    	null,null,null,							    
		};

	//リールが当選したらフラグを立てる
	private int[] gHitReelFlashData = new int[9] {
        -1,-1,-1,
        -1,-1,-1,
        -1,-1,-1
    };

	private int[] gReelHitSymbolCount = new int[dfSYM_MAX] { 0, 0, 0, 0, 0 };

	//当選ラインの図柄タイプを格納
	private int[] gReelHitLineData = new int[5]
								{ -1, -1, -1, -1, -1 };

	/// <summary>
	/// Per line, the symbol of a near-win or -1, in the same five-line order as gReelHitLineData.
	/// </summary>
	private int[] gReelTenpaiLineData = new int[5]
								{ -1, -1, -1, -1, -1 };

	//Slotの回転座標
	private float[] StopRotPos = new float[] { 0.0F, 0.0F, 0.0F };

	//Slotの振動目標量（ずらす量）
	private float[] VaibSpeed = new float[] { 1.0F, 1.0F, 1.0F };

	private int MaxHitLine = 0;	//当選ライン数
	private int MaxTenpaiLine = 0;	//テンパイ数

	/// <summary>
	/// Default table used until SetSymble replaces it; its 16 rows give REEL_SYMBLE_MAX 12. It is
	/// static, so all instances share it and a SetSymble call on one replaces it for every
	/// instance.
	/// </summary>
	private static int[][] gReelTableSinario = new int[][]
	                                                    	{
		new int[] { 1, 1, 1 },	
		new int[] { 1, 1, 4 },	
		new int[] { 1, 1, 1 },	
		
		new int[] { 0, 0, 0 },	
		
		new int[] { 1, 1, 1 },	
		new int[] { 2, 1, 1 },	
		new int[] { 1, 2, 1 },	
		new int[] { 1, 1, 2 },	
		new int[] { 3, 1, 1 },	
		new int[] { 1, 3, 1 },	
		new int[] { 1, 1, 3 },	

		new int[] { 1, 1, 1 },	

		new int[] { 4, 4, 1 },
		new int[] { 1, 1, 4 },	
		new int[] { 1, 1, 1 },

		new int[] { 0, 0, 0 },
	};

	/// <summary>
	/// Builds the table from symble, where each inner array is one position row with a symbol per
	/// reel, and adds two wrap rows at each end so a window near either end can read the rows above
	/// and below. For input rows A, B, C the result is B, C, A, B, C, A, B. Must run before
	/// SetReelSymbleType, which reads this table.
	/// </summary>
	public void SetSymble(int[][] symble)
	{
		gReelTableSinario = null;
		goReelDispTable = null;

		gReelTableSinario = new int[symble.Length + 4][];
		goReelDispTable = new GameObject[gReelTableSinario.Length * 3];
		for (int i = 0; i < gReelTableSinario.Length; i++)
		{
			// Every row takes the width of the first input row, so all input rows are expected to
			// share that length.
			gReelTableSinario[i] = new int[symble[0].Length];
		}

		for (int reel = 0; reel < symble.Length; reel++ )
		{
			for (int s = 0; s < symble[reel].Length; s++ )
			{
				int s_idx = symble[reel][s];

				if (reel == 0)
				{
					gReelTableSinario[symble.Length + 2][s] = s_idx;
				}
				else if(reel == 1)
				{
					gReelTableSinario[symble.Length + 3][s] = s_idx;
				}
				if (reel == symble.Length - 1)
				{
					gReelTableSinario[1][s] = s_idx;
				}
				else if (reel == symble.Length - 2)
				{
					gReelTableSinario[0][s] = s_idx;
				}

				// Real rows start at 2, which is why readers add 2 to an index.
				gReelTableSinario[reel+2][s] = s_idx;
			}
		}
	}

	/// <summary>
	/// Installs the current table, builds the symbol objects and puts all three reels at position
	/// 0; needed before any spin, since Rotation and SlidRotation use REEL_SYMBLE_MAX and Update
	/// moves reel[] only once it is set.
	/// </summary>
	public void SetReelSymbleType()
	{
		
		gReelTable = gReelTableSinario;

		gReelTableMaster = new int[gReelTable.Length][];
		for (int i = 0; i < gReelTable.Length; i++)
		{
			// Cloning each int row gives an independent copy, so later edits to gReelTable leave
			// the master intact.
			gReelTableMaster[i] = (int[])gReelTable[i].Clone();
		}

		REEL_SYMBLE_MAX = gReelTable.Length - 4;
		symbolType = 0;
		
		MakeReelSymbolObi();
		
		SetReelIndexPos(0, 0, 0);
	}

	

	// Update is called once per frame
	void Update () {

		for (int i = 0; i < 3; i++)
		{
			switch (status[i])
			{
				case REEL_INIT:
					{
						status[i] = REEL_ROTATIN;
						stop_idx[i] = -1;
						break;
					}

				case REEL_ROTATIN:
					{
						Rotation(i);

						break;
					}

				case REEL_STOP_IN:
					{
						////////////////////////////////////////////////
						//停止検知

						//停止した初めの位置
						stop_idx[i] = index[i];

						// SlidBonusSymbol returns 0, so the reel slides no extra cells and only
						// finishes the cell it is in.
						slid_idx[i] = SlidBonusSymbol();

						slid_idx_cnt[i] = slid_idx[i];

						status[i] = REEL_SLIDING;

						////////////////////////////////////////////////
						goto case REEL_SLIDING;
					}
				

				case REEL_SLIDING:

					if (SlidRotation(i))
					{
						status[i] = REEL_STOP_BOUND_IN;
					}

					break;

				case (REEL_STOP_BOUND_IN):

					// Runs whenever any one reel settles, so hit data is rebuilt after each stop
					// while reels still spinning stay empty.
					CheckHitSymbol();

					// The snapped offset becomes the rest position that the bounce oscillates
					// around and returns to.
					StopRotPos[i] = nowRotateX[i];
					status[i] = REEL_STOP_BOUND_WAIT;

					VaibSpeed[i] = 1.0F;	//振動の強さ

					break;


				case REEL_STOP_BOUND_WAIT:

					RotationVibration(i);

				break;

				case (REEL_STOP_END): //リール停止中
				{
					break;
				}

				default:
					break;
			}

			// ここで位置を画面上のリールに反映しておく
			if (reel[i] != null)
			{
				//==================================================
				//XY移動させる場合
				//==================================================
				reel[i].transform.localPosition = new Vector3(
					reel[i].transform.localPosition.x,
					nowRotateX[i],
					reel[i].transform.localPosition.z
				);
			}
			
			// Recorded after the position update so the next frame's SlidRotation compares against
			// this frame's index.
			index_b[i] = index[i];

			

		}	//End of For

	}

	//////////////////////////////////////////////////////////////////
	///
	///　指定位置にスロットの図柄を遷移
	///
	//////////////////////////////////////////////////////////////////	
	void SetReelIndexPos(int l, int c, int r)
	{
		// Values above 20 or below 0 are refused with a log and nothing moves. A valid l puts the
		// reel at -KOMA_LENGTH * l, so index comes back as l, e.g. 3 gives -345 and index 3.
		if (l > 20 || c > 20 || r > 20)
		{
			print("SetReelIndexPos ERROR!!!  index over!!!!!!");
			return;
		}

		if (l < 0 || c < 0 || r < 0)
		{
			print("SetReelIndexPos ERROR!!!  index over!!!!!!");
			return;
		}

		nowRotateX[0] = (KOMA_LENGTH * l) * -1;
		nowRotateX[1] = (KOMA_LENGTH * c) * -1;
		nowRotateX[2] = (KOMA_LENGTH * r) * -1;

		for (int i = 0; i < 3;i++ )
		{
			index[i] = Mathf.FloorToInt(nowRotateX[i] / KOMA_LENGTH);
			index[i] = index[i] >= 0 ? index[i] : index[i] * -1;	
		}
	}

	//////////////////////////////////////////////////////////////////
	///
	///　画面外のシンボル表を非表示にする
	///
	//////////////////////////////////////////////////////////////////	
	void SetReelFrameOutsideSymbolDispOff()
	{
		// Shows only objects whose world y is below 5.5 and hides the rest.
		// GetComponentsInChildren includes the reel itself and by default skips inactive objects,
		// so anything hidden by an earlier call is not looked at again.
		for (int i = 0; i < 3;i++ )
		{
			Transform[] children = reel[i].GetComponentsInChildren<Transform>();
			
			foreach (Transform child in children)
			{
				float y = child.position.y;
				bool bFlag = false;

				if (y < 5.5f)
				{
					
					print(child.name + " y[" + y + "]");
					bFlag = true;
				}

				child.gameObject.SetActive(bFlag);
						 
			}//End of foreach
		}//End of for
	}//End of Function

	/* スロットを回転させる */
	void Rotation(int n)
	{
		nowRotateX[n] = nowRotateX[n] - (KOMA_LENGTH * REEL_SYMBLE_MAX) * (Time.deltaTime * ROTATION_SPEED[n]);

		// Past one full turn the offset is moved up by one turn, keeping it between about
		// -KOMA_LENGTH * REEL_SYMBLE_MAX and 0.
		if (nowRotateX[n] < (KOMA_LENGTH * REEL_SYMBLE_MAX) * -1)
		{
			nowRotateX[n] = nowRotateX[n] + (KOMA_LENGTH * REEL_SYMBLE_MAX);
		}

		index[n] = Mathf.FloorToInt(nowRotateX[n] / KOMA_LENGTH);
		index[n] = index[n] >= 0 ? index[n] : index[n] * -1;
	}

	/// <summary>
	/// Returns true on the frame the reel is snapped to its final cell; false means keep calling.
	/// Without a valid stop_idx and slid_idx it does nothing and returns false.
	/// </summary>
	bool SlidRotation(int n)
	{
		////////////////////////////////////////////////
		////スリップ減速処理
		bool prog = false;

		if (stop_idx[n] < 0 || slid_idx[n] < 0)
		{
			return prog;
		}

		// m is the target cell wrapped into the real rows; m_dp is the unwrapped value compared
		// against the predicted index.
		int m = (stop_idx[n] + slid_idx[n]) % (REEL_SYMBLE_MAX);
		int m_dp = stop_idx[n] + slid_idx[n];
		
		//indexの残り Reel外にある個数
		if (slid_idx_cnt[n] > 0)
		{
			// While extra cells remain the reel keeps spinning, and each frame whose index differs
			// from the previous frame's uses up one cell.
			Rotation(n);

			if (index[n] != index_b[n])
			{	// (回転)
				slid_idx_cnt[n]--;
			}
		}
		else
		{
			float delta = Time.deltaTime;
			float komaMax = (float)(KOMA_LENGTH * REEL_SYMBLE_MAX);
			// Predicts where one more Rotation step would land, with the same wrap, without moving
			// the reel yet.
			float ntx = nowRotateX[n] - komaMax * (delta * ROTATION_SPEED[n]);

			if (ntx < (KOMA_LENGTH * REEL_SYMBLE_MAX) * -1)
			{
				ntx += (KOMA_LENGTH * REEL_SYMBLE_MAX);
			}

			int ii = Mathf.FloorToInt(ntx / KOMA_LENGTH);
			ii = ii >= 0 ? ii : ii * -1;

			// The reel spins on until the next step would leave the target cell, then snaps to
			// that cell's far edge. Example: stop_idx 3, no extra cells; index 3 covers offsets
			// below -230 down to -345, so once the next step would pass -345 the reel is set to
			// exactly -345.
			if (ii != m_dp)
			{
				int nIndex = (int)(m % (REEL_SYMBLE_MAX));
				nowRotateX[n] = (float)((KOMA_LENGTH * nIndex) * -1);
				index[n] = m;
				prog = true;
			}
			else
			{
				Rotation(n);
			}
		}
		////////////////////////////////////////////////

		return prog;
	}

	public bool IsReelStopAll()
	{
		// True only when all three reels have finished the bounce and reached REEL_STOP_END.
		bool rt = false;

		int j;
		for (j = 0; j < 3; j++)
		{
			if (status[j] != REEL_STOP_END) break;
		}

		//リールが全て止まっていると検知
		if (j == 3) rt = true;

		return rt;
	}

	//最後に動いているリールを返す
	public int GetLastRotationReel()
	{
		// Update turns REEL_STOP_IN into REEL_SLIDING in the same frame it sees it, so the third
		// reel is found only between its ReelStop_Demand call and its next Update; otherwise -1.
		int rt = -1;

		if (GetReelStopCount() == 2)
		{
			int j;
			for (j = 0; j < 3; j++)
			{
				if (status[j] == REEL_STOP_IN) {
					rt = j;
					break;
				}
			}
		}

		return rt;
	}

	/// <summary>
	/// Tests given per-reel positions without touching the stopped-reel data: it fills
	/// gNowReelHitData from rows now_index+1 to now_index+3 and returns true if any row or diagonal
	/// holds three equal values.
	/// </summary>
	bool IsNowReelHitData(int[] now_index)
	{
		bool rt = false;

		for (int i = 0; i < 3; i++)
		{
			int idx = now_index[i] + 2;

			gNowReelHitData[i * 3 ] =
			gNowReelHitData[i * 3 + 1] =
			gNowReelHitData[i * 3 + 2] = -1;

			if (index[i] >= 0)
			{
				gNowReelHitData[i * 3 + 2] = gReelTable[idx - 1][i];
				gNowReelHitData[i * 3 + 1] = gReelTable[idx][i];
				gNowReelHitData[i * 3    ] = gReelTable[idx + 1][i];
			}
		}

		int[] Hit = new int[15] {
            gNowReelHitData[0],
            gNowReelHitData[3],
            gNowReelHitData[6],

            gNowReelHitData[1],
            gNowReelHitData[4],
            gNowReelHitData[7],

            gNowReelHitData[2],
            gNowReelHitData[5],
            gNowReelHitData[8],

            gNowReelHitData[0],
            gNowReelHitData[4],
            gNowReelHitData[8],

            gNowReelHitData[2],
            gNowReelHitData[4],
            gNowReelHitData[6],
        };

		//当選ラインチェック
		for (int i = 0; i < 5; i++)
		{
			//横、ナナメのラインに同じ図柄が揃えばHit
			if (Hit[i * 3] == Hit[i * 3 + 1] && Hit[i * 3] == Hit[i * 3 + 2])
			{
				rt = true;
				break;
			}
		}

		return rt;
	}
	////////////////////////////////////////////////
	/// ｽﾘｯﾌﾟﾎﾞｰﾅｽ数算出
	////////////////////////////////////////////////
	int SlidBonusSymbol()
	{
		// Result becomes the count of extra cells SlidRotation slides past the stop cell.
		int rt = 0;

		return rt;
	}

	/// <summary>
	/// Creates one instance of the Prefab/Symbol resource per table row on each reel, stacked so
	/// row j sits at y = KOMA_LENGTH * j, and names it by row so it can be found again.
	/// </summary>
	void MakeReelSymbolObi()
	{
		string path = "Prefab/Symbol";
		GameObject obj = (GameObject)Resources.Load(path);

		for (int i = 0; i < 3; i++)
		{
			reel[i] = GameObject.Find(ObjectName[i]).gameObject;
			reel[i].transform.localRotation = new Quaternion(0.0F, 0.0F, 0.0F, 0.0F);
			reel[i].transform.localScale = Vector3.one;

			for (int j = 0; j < gReelTable.Length; j++)
			{
				GameObject sym = Instantiate(obj) as GameObject;
				sym.name = j.ToString();
				sym.transform.parent = reel[i].transform;
				sym.transform.localPosition = new Vector3(0.0F, KOMA_LENGTH * j, 0.0F);
				sym.transform.localScale = Vector3.one;
				sym.transform.localRotation = new Quaternion(0.0F, 0.0F, 0.0F, 0.0F);
				goReelDispTable[gReelTable.Length * i + j] = sym;
			}

			for (int j = 0; j < gReelTable.Length; j++)
			{
				// Table values must be valid indexes into gSymbolSpriteName, 0 to 4.
				string spriteName = gSymbolSpriteName[gReelTable[j][i]];
				reel[i].transform.Find(j.ToString()).GetComponent<UISprite>().spriteName = spriteName;
			}
		}

		gDesignationSymbolFlag = false;
	}

	//////////////////////////////////////////////////
	/// シンボル色変更
	//////////////////////////////////////////////////
	public void SetReelSymbolColor(int reel, int idx, bool sw)
	{
		// The Unity null test below also skips destroyed objects.
		int num_tbl = gReelTable.Length * reel + idx;
		GameObject goImgSymbl = goReelDispTable[num_tbl];

		if (goImgSymbl)
		{
			Transform[] children = goImgSymbl.GetComponentsInChildren<Transform>();

			foreach (Transform child in children)
			{
				// The name test against the symbol itself keeps the root out even if it shares
				// symbolLightName.
				if (child.gameObject.name != goImgSymbl.name && child.gameObject.name == symbolLightName)
				{
					child.gameObject.GetComponent<UISprite>().alpha = sw == false ? 0 : 255;
				}
			}

		}
	}

	//////////////////////////////////////////////////
	/// シンボル色変更
	//////////////////////////////////////////////////
	public void SetReelSymbolColorAll(bool sw)
	{
		// Covers every row including the four wrap rows, so lit state matches wherever a row is
		// drawn.
		for (int r = 0; r < 3; r++)
		{
			for (int j = 0; j < gReelTable.Length; j++)
			{
				SetReelSymbolColor(r, j, sw);
			}
		}
	}

	//////////////////////////////////////////////////
	/// シンボル色変更
	//////////////////////////////////////////////////
	public void SetDesignationReelSymbolColor()
	{
		// Lights rows whose symbol is switched on in gDesignationSymbol and darkens the rest, only
		// for reels still in REEL_ROTATIN.
		for (int r = 0; r < 3; r++)
		{
			if (gDesignationSymbolFlag == false) continue;
			if (status[r] != REEL_ROTATIN) continue;

			for (int j = 0; j < gReelTable.Length; j++)
			{
				int tbl_idx = gReelTable[j][r];

				if (tbl_idx < dfSYM_MAX)
				{
					bool sw = gDesignationSymbol[tbl_idx];
					SetReelSymbolColor(r, j, sw);
				}
			}
		}
	}

	// リール停止後の図柄IDを取得
	public int GetReelStopSymbol(int idx)
	{
		// Slot layout is reel * 3 + row, row 0 from table row index+3, 1 from index+2, 2 from
		// index+1; 9 or more logs and gives -1, a negative idx throws.
		int rt = -1;

		if (idx < 9)
		{
			rt = gReelHitData[idx];
		}
		else
		{
			print("!!!!GetReelStopSymbol call ERROR!!! [" + idx + "]");
		}

		return rt;
	}

	public int GetReelStopIndex(int idx)
	{
		// Gives the table row behind a window slot, in the form SetReelSymbolColor takes as idx.
		int rt = -1;

		if (idx < 9)
		{
			rt = gReelHitDataIndex[idx];
		}
		else
		{
			print("!!!!GetReelStopIndex call ERROR!!! [" + idx + "]");
		}

		return rt;
	}

	GameObject GetReelHitDispGameObject(int idx)
	{
		GameObject gobj = null;

		if (idx < 9)
		{
			gobj = gReelHitDispData[idx];
		}
		else
		{
			print("!!!!GetReelHitDispGameObject call ERROR!!! [" + idx + "]");
		}

		return gobj;
	}

	public int GetHitReelFlashData(int idx)
	{
		// 2 marks a cell on a winning line, -1 any other cell.
		int rt = -1;

		if (idx < 9)
		{
			rt = gHitReelFlashData[idx];
		}
		else
		{
			print("!!!!GetHitReelFlashData call ERROR!!! [" + idx + "]");
		}

		return rt;
	}

	//図柄指定の多さ
	public int GetReelHitSymbolCount(int idx)
	{
		int rt = -1;

		if (idx < dfSYM_MAX)
		{
			rt = gReelHitSymbolCount[idx];
		}
		else
		{
			print("!!!!GetReelHitSymbolCount call ERROR!!! [" + idx + "]");
		}

		return rt;
	}

	//ラインが当選したか
	public int GetReelHitLineData(int idx)
	{
		// Line order is the rows at slots 0-3-6, 1-4-7, 2-5-8, then the diagonals 0-4-8 and 2-4-6.
		int rt = -1;

		if (idx < 5)
		{
			rt = gReelHitLineData[idx];
		}
		else
		{
			print("!!!!GetReelHitLineData call ERROR!!! [" + idx + "]");
		}

		return rt;
	}

	public int GetReelTenpaiLineData(int idx)
	{
		int rt = -1;

		if (idx < 5)
		{
			rt = gReelTenpaiLineData[idx];
		}
		else
		{
			print("!!!!GetReelTenpaiLineData call ERROR!!! [" + idx + "]");
		}

		return rt;
	}

	//リールの当選数を取得
	public int GetMaxHitLine()
	{
		return MaxHitLine;
	}

	//リールのテンパイ数を取得
	public int GetMaxTenpaiLine()
	{
		return MaxTenpaiLine;
	}
	///////////////////////////////////////////////////////////////
	//処理
	///////////////////////////////////////////////////////////////
	//当選したシンボルをチェックし内部データ格納する
	private bool CheckHitSymbol()
	{
		//ラインが当たってるか
		bool rt = false;

		//データ初期化
		for (int i = 0; i < 9; i++)
		{
			// Everything is cleared first, so a reel that has not stopped ends up as -1 and null
			// in all its slots.
			gHitReelFlashData[i] = -1;
			gReelHitData[i] = -1;
			gReelHitDataIndex[i] = -1;
			gReelHitDispData[i] = null;
			gHitReelFlashData[i] = -1;
		}

		for (int i = 0; i < dfSYM_MAX; i++)
		{
			gReelHitSymbolCount[i] = 0;
		}


		//入力された値を元に各リールの図柄を取得
		//しくみ:停止位置をIndexにして現在の表示エリア位置の図柄を取得する
		for (int i = 0; i < 3; i++)
		{
			// The two leading wrap rows keep idx-1 at least 1 and, at index REEL_SYMBLE_MAX, idx+1
			// equal to the last row.
			int idx = index[i] + 2;

			gReelHitData[i * 3] =
			gReelHitData[i * 3 + 1] =
			gReelHitData[i * 3 + 2] = -1;

			gReelHitDispData[i * 3] =
			gReelHitDispData[i * 3 + 1] =
			gReelHitDispData[i * 3 + 2] = null;

			if (stop_idx[i] >= 0)
			{
				// Slot i*3 takes row idx+1, the one placed a cell higher, so each reel's three
				// slots run from top to bottom.
				gReelHitData[i * 3 + 2] = gReelTable[idx - 1][i];
				gReelHitData[i * 3 + 1] = gReelTable[idx][i];
				gReelHitData[i * 3] = gReelTable[idx + 1][i];

				gReelHitDispData[i * 3 + 2] 
						= goReelDispTable[(idx - 1) + gReelTable.Length * i];

				gReelHitDispData[i * 3 + 1]
						= goReelDispTable[(idx) + gReelTable.Length * i];

				gReelHitDispData[i * 3]
						= goReelDispTable[(idx + 1) + gReelTable.Length * i];

				gReelHitDataIndex[i * 3 + 2] = (idx - 1);

				gReelHitDataIndex[i * 3 + 1] = (idx);

				gReelHitDataIndex[i * 3 + 0] = (idx + 1);
			
			}
			
		}//End of for

		int[] Hit = new int[15] {
            gReelHitData[0],
            gReelHitData[3],
            gReelHitData[6],

            gReelHitData[1],
            gReelHitData[4],
            gReelHitData[7],
	    
            gReelHitData[2],
            gReelHitData[5],
            gReelHitData[8],

            gReelHitData[0],
            gReelHitData[4],
            gReelHitData[8],

            gReelHitData[2],
            gReelHitData[4],
            gReelHitData[6],
        };

		// Window slot of each Hit entry, so a winning line can flag its three cells.
		int[] HitIndex = new int[15] {
            0,
            3,
            6,

            1,
            4,
            7,
	    
            2,
            5,
            8,

            0,
            4,
            8,

            2,
            4,
            6,
        };
		
		
		MaxHitLine = 0;	//入賞ライン初期化
		for (int i = 0; i < 5; i++)
		{
		
			gReelHitLineData[i] = -1;

			//横、ナナメのラインに同じ図柄が揃えばHit
			if (Hit[i * 3] == Hit[i * 3 + 1] && Hit[i * 3] == Hit[i * 3 + 2]
				&& Hit[i * 3] < dfSYM_MAX
				)
			{
				//入賞ラインチェック
				gReelHitLineData[i] = Hit[i * 3];
				MaxHitLine++;
				
				//当たった
				for (int j = 0; j < 3; j++)
				{
					gHitReelFlashData[HitIndex[i * 3 + j]] = 2;
				}
				
			}

			//ライン当選チェック
			if (gReelHitLineData[i] >= 0)
			{
				rt = true;
			}
			
		}

		MaxTenpaiLine = 0;	//テンパイラインも初期化
		for (int i = 0; i < 5; i++)
		{
			gReelTenpaiLineData[i] = -1;

			//ラインの先頭と同じ図柄があればテンパイ
			if (Hit[i * 3] >= 0 && (Hit[i * 3] == Hit[i * 3 + 1] || Hit[i * 3] == Hit[i * 3 + 2]))
			{
				//テンパイラインチェック
				gReelTenpaiLineData[i] = Hit[i * 3];
				MaxTenpaiLine++;
			}
		}
		
		return rt;
	}

	//ラインが当選したか
	public bool IsReelHitLine(int symbol)
	{
		// Passing -1 matches any line that did not hit, since -1 marks a miss.
		bool rt = false;

		for (int i = 0; i < 5; i++)
		{
			if (gReelHitLineData[i] == symbol)
			{
				rt = true;
			}
		}

		return rt;
	}

	//テンパイしたか
	public bool IsReelTenpaiLine()
	{
		bool rt = false;

		for (int i = 0; i < 5; i++)
		{
			if (gReelTenpaiLineData[i] != -1)
			{
				rt = true;
			}
		}

		return rt;
	}

	//当選チェックの初期化
	public void ClearReelHitLineData()
	{
		//データ初期化
		for (int i = 0; i < 9; i++)
		{
			// Resets the same data CheckHitSymbol rebuilds, so the getters report nothing until
			// the next reel settles.
			gHitReelFlashData[i] = -1;
			gReelHitData[i] = -1;
			gReelHitDataIndex[i] = -1;
			gReelHitDispData[i] = null;
			gHitReelFlashData[i] = -1;
		}

		for (int i = 0; i < dfSYM_MAX; i++)
		{
			gReelHitSymbolCount[i] = 0;
		}

		//当選したシンボル初期化
		for (int i = 0; i < 5; i++)
		{
			gReelHitLineData[i] = -1;
			gReelTenpaiLineData[i] = -1;
		}

		MaxHitLine = 0;
		MaxTenpaiLine = 0;
	}

	#region ステータス関連
	void Awake () {

		// Reels start at rest, so Update leaves them alone until RotationAll_Demand sets
		// REEL_INIT.
		for (int i = 0; i < 3; i++)
		{
			status[i] = REEL_STOP_END;
		}
	}

	public void SetStatus (int n,int st){
		// No bounds or order checks; Update continues from whatever status is set.
		status[n] = st;
	}

	public int GetStatus (int n){
		return status[n];
	}

	//ｽﾛｯﾄかかる指定
	public void RotationAll_Demand ()
	{
		// Takes effect on the next Update, where REEL_INIT becomes REEL_ROTATIN and clears
		// stop_idx; until then isReelStop still reports these reels as stopped.
		for (int i = 0; i < 3; i++) {
			ROTATION_SPEED[i] = ROTATION_SPEED_DEF;
			status[i] = REEL_INIT;
		}
	}

	//ｽﾛｯﾄ止める指定
	public bool ReelStop_Demand (int n)
	{
		bool rt = false;

		// Accepted only while spinning; returns false for a reel already stopping or at rest.
		if (status[n] == REEL_ROTATIN)
		{
			status[n]++;
			rt = true;
		}
		
		return rt;
	}

	//ｽﾛｯﾄ止められてるか
	public bool isReelStop(int n)
	{
		// Every status but REEL_ROTATIN counts, including REEL_INIT and the slide and bounce
		// states.
		return (status[n] != REEL_ROTATIN) ? (true) : (false);
	}
	//ｽﾛｯﾄStop数
	public int GetReelStopCount()
	{
		int rt = 0;

		for (int i = 0; i < 3; i++)
		{
			// A reel still sliding does not count yet.
			if (status[i] >= REEL_STOP_BOUND_WAIT)
			{
				rt++;
			}
		}

		return rt;
	}
	//ｽﾛｯﾄの現在位置
	public int GetReelIndex(int n)
	{
		return (n < index.Length) ? index[n] : -1;
	}

	//ｽﾛｯﾄの現在表示されているドラム内の値
	public int GetReelSymble(int n)
	{
		// Out-of-range n returns 0, which is also dfDIA.
		int rt = 0;
		if (n < index.Length)
		{
			int idx = index[n] + 2;
			rt = gReelTable[idx][n];

		}

		return rt;
	}

	///
	//(idx_pos_box, reel)->判定に必要な図柄IDを取得
	///
	public int GetReelTbleSymble(int pos, int reel)
	{
		// pos is an index as GetReelIndex returns it; the + 2 skips the leading wrap rows.
		int rt = 0;
		if (reel < index.Length)
		{
			int idx = pos + 2;
			rt = gReelTable[idx][reel];
		}

		return rt;
	}

	//マスターの情報取得用
	public int GetReelTbleSymbleMaster(int pos, int reel)
	{
		int rt = 0;
		if (reel < index.Length)
		{
			int idx = pos + 2;
			// Reads the copy made in SetReelSymbleType, so ChangeReel swaps do not show here.
			rt = gReelTableMaster[idx][reel];
		}

		return rt;
	}
	//ｽﾛｯﾄﾊﾞｳﾝﾄﾞ(振動)
	private void RotationVibration(int n)
	{
		// Lifts the reel up to 0.9 above its rest position; VaibSpeed shrinks by 0.3 each frame
		// (1, 0.3, 0.09), so the sine's rate settles toward 30.
		nowRotateX[n] = StopRotPos[n] + (float)Mathf.Abs(Mathf.Sin(Time.time * ((float)30 + VaibSpeed[n]))) * (float)0.9;

		VaibSpeed[n] = VaibSpeed[n] * (float)0.3;

		// The Invoke is queued once while the reel waits. The method name is built
		// from the reel number, so only reels 0 to 2 have a handler. That handler puts the reel
		// back at its resting position and marks it stopped.
		if (!this.IsInvoking("RotationVibrationEnd" + n))
		{
			this.Invoke("RotationVibrationEnd" + n, (float)0.2);
		}
	}

	void _RotationVibrationEnd(int n)
	{
		// Returns the reel exactly to its snapped offset so the bounce leaves no drift.
		nowRotateX[n] = StopRotPos[n];
		status[n] = REEL_STOP_END;
	}

	/// <summary>
	/// Invoke calls a method by name without arguments, hence one wrapper per reel.
	/// </summary>
	void RotationVibrationEnd0()
	{
		_RotationVibrationEnd(0);
	}

	void RotationVibrationEnd1()
	{
		_RotationVibrationEnd(1);
	}

	void RotationVibrationEnd2()
	{
		_RotationVibrationEnd(2);
	}
#endregion

#region シンボル変更

	/// <summary>
	/// One table cell, reel column, row and symbol id, used to log cells ChangeReel swaps.
	/// </summary>
	public class REEL_INFO
	{
		public int reel;
		public int index;
		public int symbol;

		public REEL_INFO(int arg0, int arg1, int arg2)
		{
			reel = arg0;
			index = arg1;
			symbol = arg2;
		}
	}

	REEL_INFO[] backWildReel = new REEL_INFO[] { new REEL_INFO(0, 0, 0), new REEL_INFO(0, 0, 0) };

	/// <summary>
	/// Cells changed by the latest ChangeReel start, with their old ids, for the restore call.
	/// </summary>
	List<REEL_INFO> backChangeReel = new List<REEL_INFO>();

	GameObject GetSymbolObj(int reel, int idx)
	{
		int num_tbl = gReelTable.Length * reel + idx;
		GameObject obj = goReelDispTable[num_tbl];
		return obj;
	}

	//リールidxの図柄変更
	void SymbolChange(int reel, int index, int symbol)
	{
		GameObject obj = GetSymbolObj(reel, index);

		// Only sprites named dark under the symbol get the new sprite name; symbol must index
		// gSymbolSpriteName.
		UISprite[] sprites = obj.GetComponentsInChildren<UISprite>();

		for (int i = 0; i < sprites.Length; ++i)
		{
			if (sprites[i].name == "dark")
			{
				sprites[i].spriteName = gSymbolSpriteName[symbol];
			}
		}
	}

	//backChangeの中身リストは消さない感じで
	public void ChangeReel(bool isStart, int before = 0, int after = 0)
	{
		// before and after are one-based: before 3, after 1 turns every id 2 (dfNONE) into id 0
		// (dfDIA) in both table and sprites.
		if (isStart)
		{
			int max = gReelTable.Length;
			int myBefore = before - 1;
			int myAfter = after - 1;

			// Each start replaces the log, so a restore undoes only the latest swap.
			backChangeReel.Clear();

			// All rows are scanned, wrap rows included, so padded copies change along with their
			// real rows.
			for (int index = 0; index < max; index++)
			{
				for (int reel = 0; reel < 3; reel++)
				{
					if (gReelTable[index][reel] == myBefore)
					{
						backChangeReel.Add(new REEL_INFO(reel, index, myBefore));
						SymbolChange(reel, index, myAfter);	//これで動的にゲームオブジェのスプライトの名前を入れ替える
						gReelTable [index] [reel] = myAfter;

					}
				}
			}
		}
		else
		{
			int length = backChangeReel.Count;

			for (int i = 0; i < length; i++)
			{
				SymbolChange(backChangeReel[i].reel, backChangeReel[i].index, backChangeReel[i].symbol);
				gReelTable [backChangeReel [i].index] [backChangeReel [i].reel] = backChangeReel [i].symbol;
			}
		}
	}
#endregion
}
