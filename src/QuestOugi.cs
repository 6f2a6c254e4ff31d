/*
 * Drives the special-move gauges shown during a quest: one slot per character skill, each with a
 * current value in ougiSp, a cap in ougiSpMax (-1 for slots without a skill) and a bar whose fill
 * is value over cap scaled by graphMaxValue. Init must run first to find the window and set caps,
 * and InitOugiGraph must run to bind bars and effect objects, since the reset, restore and fill
 * paths use both. AddMator raises a gauge through a coroutine. When a gauge reaches its cap and
 * useOugi is set, its icon turns white, its collider is enabled and its effect is shown, which
 * CheckUseOugi then reports. Draw plays the cut-in when a skill fires.
 */
using UnityEngine;
using System.Collections;

public class QuestOugi : MonoBehaviour
{
	/// CARD_IN_TIMEは入場モーションまで掛かる時間
	private const float CARD_IN_TIME = 1.15f;
	/// <summary>
	/// Seconds the bar animation takes for any added amount, since the rate is computed as amount
	/// divided by this.
	/// </summary>
	private const float METER_UP_TIME = 0.2f;


	/// varid:public
	/// UnityEditor からか設定せされる物
	/// for all ougi window
	public GameObject[] ougiEffObj = new GameObject[GameConst.MYCHARA_SKILLMAX];

	/// UnityEditor からか設定せされる物
	/// for all ougi window
	public UISprite[] ougiBar = new UISprite[GameConst.MYCHARA_SKILLMAX];
	///必殺技数
	public int[] ougiSp = new int[GameConst.MYCHARA_SKILLMAX];
	///必殺技数MAX;
	public int[] ougiSpMax = new int[GameConst.MYCHARA_SKILLMAX];
	/// メーターの属性（メーターの色変更に使用）
	public int[] ougiAttribute = new int[GameConst.MYCHARA_SKILLMAX];
	/// <summary>
	/// A full gauge fills only this fraction of its sprite: 5 of 10 points gives fill 0.165.
	/// </summary>
	public float graphMaxValue = 0.33f; //メーターの最大値（１／３）

	//アニメーションオブジェクト
	private QuestAnimObject shutter;
	private GameObject shutter_effect;
	
	//ウインドウ
	private GameObject ougiWindow;

	//カットイン
	private GameObject cutin;

	//画像
	private int mycharaNum;


	//状態
	public bool bOpenWindow;
	public bool bOpenShutter;
	/// プレゼントまたは突破した場合にオフ
	public bool useOugi = true;

	/// private:
	///無効色
	private Color DISABLE_ICON_COLOR = new Color( 0.274509823322296f, 0.274509823322296f, 0.274509823322296f );

	//ゲージ色
	private Color[][]	METER_GRAPH_COLOR = new Color[][]{
		new Color[7]{
			new Color( 1, 1, 1, 1 ),
			new Color( 1, 0.2470588f, 0.2470588f, 1 ),
			new Color( 0.1411765f, 0.7490196f, 1, 1 ),
			new Color( 0.2784314f, 1, 0, 1 ),
			new Color( 0.7568628f, 0.07450981f, 1, 1 ),
			new Color( 1, 0.9490196f, 0, 1 ),
			new Color( 1, 1, 1, 1 )},
		new Color[7]{
			new Color( 1, 1, 1, 1 ),
			new Color( 0.5019608f, 0.1254902f, 0.1254902f, 1 ),
			new Color( 0.07058824f, 0.3764706f, 0.5019608f, 1 ),
			new Color( 0.1411765f, 0.5019608f, 0, 1 ),
			new Color( 0.3803922f, 0.03921569f, 0.5019608f, 1 ),
			new Color( 0.5019608f, 0.4745098f, 0, 1 ),
			new Color( 1, 1, 1, 1 )}
	};


	//必殺技ゲージ更新コルーチン
	private System.Collections.IEnumerator meterCoroutine;

	//////////////////////////////////////////////////
	//初期化
	//////////////////////////////////////////////////
// Param.Mycharctor対応
	public void
	Init( string windowPath, Param.Mycharctor mychar )
	{
		// The window is looked up by path and hidden until OpenWindow; every later window access
		// goes through this reference.
		ougiWindow = GameObject.Find( windowPath );
		ougiWindow.SetActive( false );

		//ゲージ下の必殺スキルアイコン設定
		for ( int i = 0; i < GameConst.MYCHARA_SKILLMAX; ++i )
		{
			ougiSp[ i ] = 0;
			// Slots without an "ougi<n>" child under the window are skipped for icon and cap
			// setup.
			if ( ougiWindow.transform.Find( ( "ougi" + ( i + 1 ) ) ) != null )
			{
				UISprite ougiIcon = ougiWindow.transform.Find( ( "ougi" + ( i + 1 ) ) ).GetComponent<UISprite>();

				ougiIcon.color = DISABLE_ICON_COLOR;

// Param.Mycharctor対応
				if ( i < mychar.skill.Count )
				{
					// The cap is the skill's sp value, and the icon sprite name is built from the
					// skill's attribute ID.
					ougiSpMax[ i ] = mychar.skill[ i ].sp;
					ougiIcon.spriteName	= "L_element_0" + mychar.skill[i].property_id;
// Param.Mycharctor対応
					ougiWindow.transform.Find( ( "ougi" + ( i + 1 ) + "/Label" ) ).GetComponent<UILabel>().text	= mychar.skill[i].name;
				}
				else
				{
					// -1 marks an empty slot: AddMator, MaterReset and SetMeterRestert skip caps
					// that are not positive, and IsEndCalcHp ignores it.
					ougiSpMax[ i ] = -1;
					ougiIcon.spriteName	= "icon32_element_00";
					ougiWindow.transform.Find( "ougi" + ( i + 1 ) + "/window" + ( i + 1 ) ).gameObject.SetActive( false );
					ougiWindow.transform.Find( ( "ougi" + ( i + 1 ) + "/Label" ) ).gameObject.SetActive( false );
				}

				// Every icon starts unclickable; it is enabled only when its gauge fills.
				ougiWindow.transform.Find( ( "ougi" + ( i + 1 ) ) ).GetComponent<BoxCollider>().enabled = false;
			}
		}

// Param.Mycharctor対応
		mycharaNum = mychar.id;
	}

	/**
	 * 必殺技グラフの属性初期化
	 */
	public void
	InitOugiGraph( string path, int [] attribute )
	{
		//グラフ必要なパラメータを初期化
		for ( int i = 0; i < GameConst.MYCHARA_SKILLMAX; ++i )
		{
			GameObject fillGraph = GameObject.Find( ( path + "/graph" + ( i + 1 ) ) );
			if ( fillGraph != null )
			{
				ougiBar[ i ] = fillGraph.GetComponent<UISprite>();
				ougiBar[ i ].fillAmount = 0.0f;									//ゲージの開始位置（初期化）
				// The gauge colour is row 0 of the colour table at the slot's attribute, so each
				// attribute must be 0 to 6.
				ougiBar[ i ].color = METER_GRAPH_COLOR[0][attribute[i]];		//ゲージの色変更
				ougiAttribute[ i ] = attribute[ i ];
			}

			// Effect objects start hidden and are shown when the gauge fills.
			GameObject _ougiEffObj = GameObject.Find( ( path + "/effect" + ( i + 1 ) ) );
			if ( _ougiEffObj != null )
			{
				ougiEffObj[ i ] = _ougiEffObj;
				ougiEffObj[ i ].SetActive( false );
			}
		}
	}

	//////////////////////////////////////////////////
	//必殺技呼び出し演出
	//pos			:何番目の演出か
	//////////////////////////////////////////////////
// Param.Mycharctor対応
	public void
	Draw(				GameObject _effectCameraGobj,
						int pos,
						int _ougiNum )
	{
		// どのボタンが押されても、現れる演出は同じ
		GameObject effectCameraGobj = GameObject.Find(GameConst.OBJPATH.EFFECT2D_CAMERA);

		//カットイン描画
		GameObject effects = DpUtility.Clone((GameObject)Resources.Load("Quest/sp_pre_effect"), effectCameraGobj.transform, true);
		// The clone gets a DestroyObject component with a timer of 3.4.
		effects.AddComponent<DestroyObject>().timer = 3.4f;
		if( effects == null )
		{
			Debug.Log( "ougi draw null" );
		}

// Param.Mycharctor対応
		string str = "mycharacutin0000" + mycharaNum + "_" + _ougiNum;
		GameUtility.SetOugiTexture( str, effects.transform.FindChild("Texture").GetComponent<UITexture>() );
		// pos is 1-based. The animator trigger is named by the slot's attribute minus one, so
		// attribute 2 fires trigger "1".
		int trigger = ougiAttribute[pos - 1] - 1;
		effects.GetComponent<Animator>().SetTrigger(trigger.ToString());
	}

	/**
	 * ゲージリセット
	 */
	public void
	MaterReset()
	{
		for ( int i = 0; i < GameConst.MYCHARA_SKILLMAX; ++i )
		{
			MaterReset( i );
		}
	}

	/**
	 * ゲージリセット( 個別 )
	 * _Num	リセットしたいゲージのポジション
	 */
	public void
	MaterReset( int _Num )
	{
		// The count is zeroed for every slot, but empty or zero-cap slots leave their bar, icon
		// and effect untouched.
		ougiSp[ _Num ] = 0;

		if( 0 < ougiSpMax[ _Num ] )
		{
			ougiBar[ _Num ].fillAmount = ( float )ougiSp[ _Num ] / ( float )ougiSpMax[ _Num ] * graphMaxValue;
			ougiWindow.transform.Find( ( "ougi" + ( _Num + 1 ) ) ).GetComponent<BoxCollider>().enabled = false;
			ougiWindow.transform.Find( ( "ougi" + ( _Num + 1 ) ) ).GetComponent<UISprite>().color = DISABLE_ICON_COLOR;
			ougiEffObj[ _Num ].SetActive( false );
		}
	}

	/**
	 * ウィンドウ開閉
	 */
	public void
	OpenWindow()
	{
		bOpenWindow = true;
		ougiWindow.SetActive( true );
	}

	public void
	CloseWindow()
	{
		bOpenWindow = false;
		ougiWindow.SetActive( false );
	}


	//////////////////////////////////////////////////
	// 状態チェック
	//////////////////////////////////////////////////
	public void OpenShutter()
	{
	}
	public void CloseShutter()
	{
	}
	public void ChargeOugi()
	{
	}


	//////////////////////////////////////////////////
	// 必殺技メーター加算
	//////////////////////////////////////////////////

	public bool IsEndCalcHp()
	{
		// True only when every slot with a skill (cap not -1) holds exactly its cap; with no
		// skills at all it returns true.
		for ( int i = 0; i < GameConst.MYCHARA_SKILLMAX; ++i )
		{
			if ( ougiSpMax[ i ] != -1 )
			{
				if ( ougiSp[ i ] != ougiSpMax[ i ] )
				{
					return false;
				}
			}
		}

		return true;
	}

	//////////////////////////////////////////////////
	// 必殺技メーター加算
	//////////////////////////////////////////////////
	public void
	AddMator( int _addOugiPos, int val = 3, float waitTime = CARD_IN_TIME )
	{
		if ( ougiSpMax[ _addOugiPos ] > 0 )
		{
			// Clamps the amount so the gauge stops at its cap: value 8, cap 10 and val 3 make val
			// 2.
			if( ougiSp[ _addOugiPos ] + val > ougiSpMax[ _addOugiPos ] )
			{
				val = ougiSpMax[ _addOugiPos ] - ougiSp[ _addOugiPos ];
			}

			//ゲージ上げる

			//n秒かけて上げる
			meterCoroutine = UpdateOugiMeter( _addOugiPos, val, waitTime );
			// meterCoroutine holds only the latest started coroutine; earlier ones keep running.
			StartCoroutine( meterCoroutine );
		}
	}

	//////////////////////////////////////////////////
	// リソース表示
	//////////////////////////////////////////////////
	public void
	AddEffect( int _useCardPos )
	{
	}

	public void
	ResetStockEffect()
	{ }

	// 指定位置の必殺技が発動可能かチェック
	public bool
	CheckUseOugi( int pos )
	{
		// Only the upper bound is checked. Empty slots compare 0 with -1 and so return false.
		if( ougiSp.Length <= pos )
		{
			return false;
		}
		return ( ougiSp[ pos ] == ougiSpMax[ pos ] );
	}

	public void
	SetMeterRestert( int [] val )
	{
		for ( int i = 0; i < val.Length; ++i )
		{
			// Slots without an effect object are skipped entirely, so their counts are not
			// restored.
			if( ougiEffObj.Length <= i || ougiEffObj[ i ] == null )
			{
				continue;
			}

			if ( ougiSpMax[ i ] <= 0 )
			{
				ougiEffObj[ i ].SetActive( false );
				continue;
			}

			ougiSp[ i ] = val[ i ];
			// The fill is computed from val as given; the count is clamped to the cap just after.
			ougiBar[ i ].fillAmount = ( float )val[ i ] / ougiSpMax[ i ] * graphMaxValue;

			if ( ougiSp[ i ] >= ougiSpMax[ i ] )
			{
				ougiSp[ i ] = ougiSpMax[ i ];

				if ( useOugi == true )
				{
					ougiWindow.transform.Find( ( "ougi" + ( i + 1 ) ) ).GetComponent<UISprite>().color = new Color( 1, 1, 1, 1 );
					ougiWindow.transform.Find( ( "ougi" + ( i + 1 ) ) ).GetComponent<BoxCollider>().enabled = true;
					ougiEffObj[ i ].SetActive( true );
				}
			}
		}
	}

	//一定時間かけてゲージアップ
	private IEnumerator
	UpdateOugiMeter( int pos, int _add, float cardInTime )
	{
		// The start value and cap are read before the wait, and the bar animates from this start
		// value.
		float sp = ( float )ougiSp[ pos ];
		float max = ( float )ougiSpMax[ pos ];

		float timer = 0.0f;
		// This is the rate per second that covers _add in METER_UP_TIME: adding 3 gives 15 per
		// second, reaching 3 after 0.2 s.
		float incTime = ( float ) _add / METER_UP_TIME;


		yield return new WaitForSeconds( cardInTime );

		// The count is raised right after the wait, before the bar finishes, so CheckUseOugi can
		// report a full gauge while the bar is still rising.
		ougiSp[ pos ] += _add;

		for(;;)
		{
			timer += Time.deltaTime;

			float val = ( incTime * timer );
			ougiBar[ pos ].fillAmount = ( ( ( sp + val ) / max ) * graphMaxValue );

			// With _add 0 this breaks on the first frame.
			if( _add <= val)
			{
				break;
			}

			yield return null;
		}

		// Snaps the fill to the exact ratio, removing any overshoot from the last frame's step.
		ougiBar[ pos ].fillAmount = ( float )ougiSp[ pos ] / ( float )ougiSpMax[ pos ] * graphMaxValue;

		if ( ougiSp[ pos ] >= ougiSpMax[ pos ] )
		{
			ougiSp[ pos ] = ougiSpMax[ pos ];

			if ( useOugi == true )
			{
				ougiWindow.transform.Find( ( "ougi" + ( pos + 1 ) ) ).GetComponent<UISprite>().color = new Color( 1, 1, 1, 1 );
				ougiWindow.transform.Find( ( "ougi" + ( pos + 1 ) ) ).GetComponent<BoxCollider>().enabled = true;
				ougiEffObj[ pos ].SetActive( true );
			}
		}

		meterCoroutine = null;
	}
} //public class QuestOugi : MonoBehaviour
