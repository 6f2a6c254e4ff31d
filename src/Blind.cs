using UnityEngine;

/// <summary>
/// All state is static and Awake fills the sprite, so the static methods need one instance to have
/// woken first; a second instance replaces the sprite.
/// </summary>
public class Blind : MonoBehaviour
{
	private static UISprite blind = null;// ブライン

	private static bool fadeType = false;// フェードタイプの判定 true:視界いっぱいになる false:消える
	private static bool fadeFlg = false;// フェードの判定

	private static float fadeSpeed;// フェードの変化速度
	
	// フェード処理後に行うメソッドの記述
	private static GameObject delegateObj;// 実行するオブジェクトの入れ物
	private static string methodName;// メソッド名

	void Awake()
	{
		// ブラインの探索
		blind = this.transform.Find("blind").GetComponent<UISprite>();
		blind.gameObject.SetActive(false);
	}


	// Update is called once per frame
	void Update ()
	{
		// fadeType true runs alpha from 1 down to 0; false runs it from 0 up to 1.
		if( fadeFlg == true ){// フェードスタート
			// 視界いっぱいに広がる
			if( fadeType == true ){
				// 透明度を减らす
				blind.alpha -= fadeSpeed;

				// 透明度が0以下にならないように修正
				if( blind.alpha <= 0 ){
					blind.alpha = 0.0f;// 終了時は完全透明にする
					// Only this direction hides the blind; the other leaves it active and opaque.
					blind.gameObject.SetActive(false);
					fadeFlg = false;

					// The callback fires only when both a target and a method name were given.
					if( delegateObj != null && methodName != "" ){
						delegateObj.SendMessage(methodName);
					}

				}

			}else{
				// 透明度を增やす
				blind.alpha += fadeSpeed;
				
				// 透明度が1以上にならないように修正
				if( blind.alpha >= 1.0f ){
					blind.alpha = 1.0f;// 終了時は完全不透明にする
					fadeFlg = false;


					// もし指定されてたらメソッドを叩く
					if( delegateObj != null && methodName != "" ){
						delegateObj.SendMessage(methodName);
					}

				}
			}
		}
	}
	



	/// <summary>
	/// フェードを開始する
	/// </summary>
	/// <param name="fade">If set to <c>true</c>.</param>
	public static void StartFade ( bool fade = true , GameObject deleObj = null , string method = "" , float speed = 0.05f ){

		blind.gameObject.SetActive(true);

		// The collider is switched on so the blind catches input while shown.
		blind.GetComponent<BoxCollider>().enabled = true;

		fadeType = fade;

		// フェード終わった後に実行するメソッド
		delegateObj = deleObj;
		methodName = method;
		// Speed is alpha per frame, not per second: 0.05 takes about 20 frames.
		fadeSpeed = speed;
		

		// フェードのタイプで透明度を初期化
		if( fade == true ){
			blind.alpha = 1.0f;
		}else{
			blind.alpha = 0.0f;
		}

		fadeFlg = true;
	}
	
	
	/// <summary>
	/// フェード中かどうか
	/// </summary>
	/// <returns><c>true</c> if this instance is fadeing; otherwise, <c>false</c>.</returns>
	public static bool isFadeing (){
		return fadeFlg;
	}
	
	/// <summary>
	/// 操作を無効に
	/// </summary>
	public static void Barrier (bool on){
		blind.gameObject.SetActive(on);
		// Alpha is set near zero, so the active blind stays almost invisible.
		blind.alpha = 0.005f;
	}
	
	
	/// <summary>
	/// フェードを強制キャンセル。使用者まかせ
	/// </summary>
	/// <param name="flg">If set to <c>true</c>.</param>
	public static void CancelFade ( bool flg = true ){
		// Neither branch sends the completion callback; false leaves the blind opaque and active.
		if( flg ){
			blind.alpha = 0.0f;
			blind.gameObject.SetActive(false);
			fadeFlg = false;
		}else{
			blind.alpha = 1.0f;
			fadeFlg = false;
		}
	}
	
}
