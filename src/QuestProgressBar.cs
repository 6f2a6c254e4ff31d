/*
 * Drives a UIProgressBar gauge whose value is the integer count num divided by max. The gauge
 * either jumps to a new count or animates toward it over half a second in a coroutine. Init or
 * Reset must set max first, since every step and ratio divides by it. isEndCalc is false while an
 * animation runs and true once it ends, and IsEndCalc reports it to callers waiting on the gauge.
 */
using UnityEngine;
using System.Collections;

public class QuestProgressBar : MonoBehaviour {

	// ゲージの最新状態・最大値
	int now;
	int max;
	int num;

	private GameObject parentObj;
	private UIProgressBar bar;
	private UISprite metor;
	private UISprite bg;
	
	// ゲージの1回の計算値
	public float stepPerOne;
	// ゲージの計算状態について
	public bool isEndCalc;
	private int calcBefNum;
	private int calcNum;
	private int calcCnt;
	private int calcAgainCnt;
	private int calcSurplus;
	private float CALCSEC = 0.5f;
	private float timer;
	private float calcValue;
	private float tempValue;

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="_gObjPath"></param>
	/// <param name="_max"></param>
	public void Init(string _gObjPath, int _max) {
        parentObj = GameObject.Find(_gObjPath);
        if(parentObj == null)
            Debug.Log(_gObjPath);

        bar = parentObj.GetComponent<UIProgressBar>();
		bar.value = 1.0f;
		num = _max;
		max = _max;
		now = _max;
		// With _max 4 the step is 0.25, so a count of 3 shows as 0.75.
		stepPerOne = (float)( 1.0 / _max);
		calcBefNum = 0;
		calcNum = 0;
		calcCnt = 0;
		InitEndCalc();
	}

	public void InitEndCalc() {
		calcCnt = 0;
		isEndCalc = true;
	}

	/// <summary>
	/// 現在のゲージの表示数値を一瞬で数値を変更する.
	/// </summary>
	/// <param name="_num"></param>
	public void SetNum( int _num ) {
		// Clamps to 0..max and changes only the displayed count num, leaving now untouched, unlike
		// SetValue.
		if(_num < 0) { _num = 0; }
		if(_num > max) { _num = max; }
		bar.value =  _num * stepPerOne;
		num = _num;
	}

	public void SetValue( int _num ) {
		if(_num < 0) { _num = 0; }
		if(_num > max) { _num = max; }
		stepPerOne = 1.0f / max;
		bar.value = stepPerOne * _num;
		now = _num;
		num = _num;
	}


	/// <summary>
	/// ゲージのパラメータを更新して初期化.
	/// </summary>
	/// <param name="_max"></param>
	public void Reset( int _max ) {
		bar.value = 1.0f;
		num = _max;
		max = _max;
		now = _max;
		stepPerOne = (float)( 1.0 / _max );
		isEndCalc = true;
	}

	/// <summary>
	/// ゲージを増加させる.
	/// </summary>
	/// <param name="_num"></param>
	public void AddNum( int _num ) {
		// num is clamped at max at once, while the bar itself moves gradually in Add.
		num += _num;
		if( num >= max ) { num = max; }
		InitEndCalc();
		isEndCalc = false;
		StartCoroutine(Add( _num ));
	}
	
	private IEnumerator Add( int _num) {
		while(timer < CALCSEC) {
			// Each frame adds _num/max scaled by deltaTime over CALCSEC, so a whole run adds about
			// _num/max: with max 10 and _num 2, roughly 0.2 over half a second. timer is a field
			// shared with Sub and is reset only when a run finishes.
			bar.value += (1.0f/max) * ((_num*1.0f)/CALCSEC * Time.deltaTime);
			timer += Time.deltaTime;
			yield return null;
		}
		if(bar.value >= 1 ) { bar.value = 1; }
		timer = 0;
		isEndCalc = true;
	}

	/// <summary>
	/// ゲージを減少させる.
	/// </summary>
	/// <param name="_num"></param>
	public void SubNum( int _num ) {
		num -= _num;
		// Reaching zero skips the animation and empties the bar at once.
		if( num <= 0 ) {
			bar.value = 0.0f;
			num = 0;
			isEndCalc = true;
		}
		else {
			InitEndCalc();
			isEndCalc = false;
			StartCoroutine( Sub(_num ) );
		}
	}
	
	private IEnumerator Sub(int _num) {
		while(timer < CALCSEC) {
			bar.value -= (1.0f/max) * ((_num*1.0f)/CALCSEC * Time.deltaTime);
			timer += Time.deltaTime;
			yield return null;
		}
		// A run that ends at or below zero leaves the bar at 0.01 rather than empty, so only the
		// immediate path in SubNum shows exactly zero.
		if(bar.value <= 0 ) { bar.value = 0.01f; }
		timer = 0;
		isEndCalc = true;
	}

	/// <summary>
	/// 	予備
	/// </summary>
	/// <returns><c>true</c>, if zero was ised, <c>false</c> otherwise.</returns>
	public bool IsZero() {
		if(num==0) { return true; } else { return false; }
	}

	public bool IsMax() {
		if(num==max) { return true; } else { return false; }
	}

	public int getMax() {
		return max;
	}

	/// <summary>
	/// 予備
	/// </summary>
	/// <returns>The number.</returns>
	public int getNum() {
		return num;
	}

	public void GobjSetActive( bool _flag ) {
		parentObj.SetActive( _flag );
	}

	public bool IsEndCalc() { return isEndCalc; }
}
