using UnityEngine;


/// <summary>
/// 色の変換.
/// </summary>
public class ColorFade : MonoBehaviour {

	/// <summary>
	/// Colour parts are kept apart so only alpha changes each frame.
	/// </summary>
	private float _r = 0;
	private float _g = 0;
	private float _b = 0;
	private float _a = 0;

	private float _a1 = 0;
	private float _a2 = 0;

	/// <summary>
	/// Paused until start() is called.
	/// </summary>
	private bool _pause = true;
	private bool _end = false;

	private float _timer = 0;
	private float _sec = 0;
	private float _param = 0;

	private bool _disp = false;

	private UISprite _spr = null;


	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake(){
		// 最初は何もしない.
		_pause = true;
		_disp = false;

		_spr = this.gameObject.GetComponent<UISprite>();
	}



	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {

		// 時間.
		if( !_pause ){
			_timer += Time.deltaTime;

			// A sec of zero or less ends on the first frame, so the division below is never
			// reached.
			if( _timer >= _sec ){
				_a = _a2;
				_pause = true;

				_end = true;
			}else{
				// Linear blend: a1 0, a2 1, sec 2, timer 0.5 gives 0.25.
				_a = _a1 + (_timer/_sec)*_param;
			}
		}

		// 描画.
		if( _disp ){
			// Clamp alpha into 0..1.
			_a = (_a<0)?0:_a;
			_a = (_a>1)?1:_a;
			_spr.color = new Color(_r,_g,_b,_a);
			
			// Reaching alpha 0 hides the sprite, so a fade to 0 ends with isDisp false.
			if( _spr && _a <= 0 ){
				this.setDisp(false);
			}
		}
	}



	/// <summary>
	/// 開始.
	/// </summary>
	/// <param name="r">The red component.</param>
	/// <param name="g">The green component.</param>
	/// <param name="b">The blue component.</param>
	/// <param name="a1">アルファ1.</param>
	/// <param name="a2">アルファ2.</param>
	/// <param name="sec">時間.</param>
	public void start( float r , float g , float b , float a1 , float a2 , float sec ){
		_r = r;
		_g = g;
		_b = b;
		_a = a1;
		_a1 = a1;
		_a2 = a2;
		_timer = 0;
		_sec = sec;
		_param = _a2 - _a1;

		_pause = false;
		_disp = true;
		_end = false;

		if( _spr ){
			// Drawn opaque at once; the next Update replaces alpha with the blended value.
			_spr.color = new Color(_r,_g,_b,1);
		}
	}



	/// <summary>
	/// 終了したか.
	/// </summary>
	/// <returns><c>true</c>, if end was ised, <c>false</c> otherwise.</returns>
	public bool isEnd(){
		return _end;
	}



	/// <summary>
	/// 表示したか.
	/// </summary>
	/// <returns><c>true</c>, if disp was ised, <c>false</c> otherwise.</returns>
	public bool isDisp(){
		return _disp;
	}



	/// <summary>
	/// 表示するかどうか.
	/// </summary>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	public void setDisp( bool flag ){
		_disp = flag;
	}
}
