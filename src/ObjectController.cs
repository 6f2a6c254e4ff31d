using UnityEngine;

/// <summary>
/// オブジェクト操作コントローラー v_0.1
/// </summary>
public class ObjectController : MonoBehaviour {

	/////////////////////////////////////////////////////////

	// グローバル変数

	/////////////////////////////////////////////////////////


	public static Camera _camera;

	private const string ResourcesPath = "Prefab/";  					//	リソースのパス

	// 利用するGameObject格納変数
	private GameObject[] goUseObject = null;							// 利用する

	// オブジェクトを指定する名前
	private string[] stUseObjectName = null;							// 利用するゲームオブジェクト名
	private string[] stUsePrefabName = null;							// 利用するプレハブの名前


	/// <summary>
	/// 使用するオブジェクトを、初期化.
	/// ゲームオブジェクト名、プレハブ名を指定する
	/// </summary>
	/// <param name="table0">Table0.</param>
	/// <param name="table1">Table1.</param>
	public void UseObjectInit(string[] table0, string[] table1= null) {		// オブジェクト初期化

		// On re-init, the references found by the previous call are cleared first, and the scene
		// objects themselves stay in the scene so the new table can find them again. Only the
		// first stUseObjectName.Length slots are visited, so loaded prefab entries are left alone.
		if (stUseObjectName != null) {
			for (int i = 0; i < stUseObjectName.Length; i++)
			{
				if (goUseObject[i])
				{
					goUseObject[i] = null;
				}
			}
			stUseObjectName = null;
		}

		// オブジェクト名
		stUseObjectName = table0;
		stUsePrefabName = table1;

		// プレハブがあったら、個数を定義する
		int prefabNum = (table1 != null ? table1.Length: 0);

		// 格納先の配列を指定する
		goUseObject = new GameObject[stUseObjectName.Length + prefabNum];

		int i1;

		for (i1 = 0; i1 < stUseObjectName.Length; i1++) {

			// オブジェクトを検索して、見つかったら、格納する
			goUseObject[i1] = GameObject.Find(stUseObjectName[i1]);

			if(goUseObject[i1] == null){
				print("UseObject Init Error!!  Null Object [" + stUseObjectName[i1] + "]");
			}
		}

		// プレハブ
		string path;
		if (stUsePrefabName != null) {
		
			for(int i = 0; i < stUsePrefabName.Length; i++){							// 指定プレハブの個数

				// フルパスを作る
				path = ResourcesPath + stUsePrefabName[i];							// リソースのパスを作る

				print((stUseObjectName.Length + i) + ":" + path);

				// Prefabs are loaded from a Resources folder under "Prefab/", for example
				// "Prefab/Coin". These are assets, not scene instances, so they are meant to be
				// copied with MakePrefabObject rather than shown directly.
				goUseObject[stUseObjectName.Length + i] = (GameObject) Resources.Load(path);		// プレハブを読み込み

				if(goUseObject[stUseObjectName.Length + i] == null){

					print("goUsePrefabt Init Error!!  Null Object [" + stUsePrefabName[i] + "]");

				}

			}
		}

		// デフォルトのカメラをさがす
		Object[] a = FindObjectsOfType(typeof(Camera));
		// Only the first Camera returned is kept, and the order is not chosen here. If the scene
		// has no camera, _camera keeps whatever value it had before, since it is static and shared
		// by every instance.
		for(int i = 0; i < a.Length; i++){
			Camera cam = (Camera)a[i];
			_camera = cam;
			break;
		}

	}



	/// <summary>
	/// すでに初期化したオブジェクトを得る
	/// </summary>
	/// <returns>The use object.</returns>
	/// <param name="idx">Index.</param>
	public GameObject GetUseObject(int idx) {									// オブジェクト取得

		// An index outside the array throws instead of logging. Only an empty slot, such as a
		// failed Find or Load, gets the message and a null result.
		if (goUseObject [idx] != null) {
			return goUseObject [idx];
		}else{
			print("GetUseObject Error!!  Null Object Idx [" + idx + "]");
		}
		return null;

	}

	/// <summary>
	/// Gets the child object.
	/// </summary>
	/// <returns>The child object.</returns>
	/// <param name="mother">Mother.</param>
	/// <param name="name">Name.</param>
	public GameObject GetChildObject(GameObject mother, string name) {					// 子をさがす

		GameObject obj = null;

		if(mother){
			// Passing true includes inactive children, so hidden objects can still be found. The
			// result also contains mother itself, and the first match in hierarchy order wins.
			Transform[] children = mother.GetComponentsInChildren<Transform>(true);				// 親の子をすべて格納
			foreach(Transform child in children) {
				if (child.gameObject.name == name) {
					obj = child.gameObject;
					break;
				}
			}
		}else{
			print("GetChildObject Warnning!! null to GameObject");
		}

		return obj;

	}



	/// <summary>
	/// Sets the visible.
	/// オブジェクト表示ON／OFF
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="sw">If set to <c>true</c> sw.</param>
	public void SetVisible(GameObject obj,  bool sw) {									// オブジェクト表示ON/OFF

		if (obj) {				// オブジェクトあるか
			// SetActive is skipped when the state already matches, so repeated calls each frame do
			// no extra work.
			if (obj.active != sw) {					// 初期化以外ではActiveだけを利用する
				DpUtility.SetActive(obj, sw);									// アクティブON/OFF
			}
		}else{
			print("SetVisible Warnning!! null to GameObject");
		}
	}

	/// <summary>
	/// Sets the visible.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="sw">If set to <c>true</c> sw.</param>
	/// <param name="count">Count.</param>
	public void SetVisible(int index, bool sw, int count) {

		// Only the start index is checked. The loop covers index to index+count-1, so index 2 with
		// count 3 touches slots 2, 3 and 4. A count of 0 or less does nothing.
		if (index >= goUseObject.Length) {
			print("SetVisible index[" + index + "] count[" + count + "] Over Error!!");
			return;
		}

		for (int i = index; i < (index + count); i++) {
			SetVisible(GetUseObject(i), sw);
		}

	}




	/// <summary>
	/// Paricle.エミッターOFF
	/// </summary>
	/// <param name="obj">Object.</param>
	public void SetEmitterOff(GameObject obj) {
		if (obj != null) {
			ParticleEmitter emitter = obj.GetComponent<ParticleEmitter>();
			if (emitter != null) {
				emitter.emit = false;
			}
		}else{
			print ("SettEmitterOff Error!!");
		}
	}

	/// <summary>
	/// パーティクルのエミッタON／OFF
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="sw">オンオフ.</param>
	public void SetEmitter(GameObject obj, bool sw) {
		if (obj != null) {
			ParticleEmitter emitter = obj.GetComponent<ParticleEmitter>();
			if (emitter != null) {
				emitter.emit = sw;
			}
		}else{
			print ("SettEmitter Error!!");
		}
	}

	//////////////////////////////////////////////////////////

	//	UI 関連

	/////////////////////////////////////////////////////////


	/// <summary>
	/// Numbers the disp.
	/// </summary>
	/// <param name="Mother">Mother.</param>
	/// <param name="num">Number.</param>
	/// <param name="mode">Mode.</param>
	/// <param name="name">Name.</param>
	public void NumberDisp(GameObject Mother, float num, int mode=0, string name = null) {

		if(Mother){

			NumberFont[] children = Mother.GetComponentsInChildren<NumberFont>();			// 親の子をすべて格納

			foreach(NumberFont child in children) {
				if (child != null) {
					if(name != null){
						child.SetNumberSpriteChange(name);
					}
					// Mode 0 casts to int, which truncates, so 3.9 shows as 3. Mode 1 shows the
					// value as time, and mode 2 as a decimal. Any other mode only applies the
					// sprite change.
					switch(mode){
					case 0:
						child.SetValue((int)num);
						break;
					case 1:
						child.SetTimeValue(num, NumberFont.TIME.MS);
						break;
					case 2:
						child.SetDecimalValue(num);
						break;
					}
				}
			}
		}else{
			print("NumberDisp Warnning!! null to GameObject");
		}
	}

	/// <summary>
	/// Times the number disp.
	/// </summary>
	/// <param name="Mother">Mother.</param>
	/// <param name="num">Number.</param>
	public void TimeNumberDisp(GameObject Mother, float num) {

		NumberDisp(Mother, num, 1, null);

	}

	/// <summary>
	/// Sets the button enabled.
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="sw">If set to <c>true</c> sw.</param>
	public void SetButtonEnabled(GameObject obj, bool sw) {

		if (obj) {
			UIImageButton button = obj.GetComponent<UIImageButton>();
			if(button){
				button.isEnabled = sw;
			}
		}else{
			print("SetButtonEnabled Warnning!! null to GameObject");
		}


	}

	/// <summary>
	/// Gages the disp.
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="val">Value.</param>
	/// <param name="move">If set to <c>true</c> move.</param>
	public void GageDisp(GameObject obj, float val, bool move=false){

		if (obj) {
			UISlider progress = obj.GetComponent<UISlider>();
			if(progress){
				if(!move){
					progress.sliderValue = val;
				}else{
					// The gauge moves toward val by at most deltaTime per call, which is one full
					// gauge per second. Going from 0.2 to 0.8 at 60 fps takes about 36 frames.
					// This only works if it is called every frame until the gauge arrives.
					Vector3 pos = new Vector3(progress.sliderValue, 0, 0);
					Vector3 target = new Vector3(val, 0, 0);
					Vector3 fPos = Vector3.MoveTowards(pos, target, Time.deltaTime*1f);
					progress.sliderValue = fPos.x;
				}
			}else{
				print("GageDisp Error!! UIProgressBar null!!!");
			}
		}else{
			print("GageDisp Error!! GameObject null!!!");
		}

	}

	/// <summary>
	/// Makes the prefab object.
	/// 指定のオブジェクトのプレハブを作る
	/// </summary>
	/// <returns>The prefab object.</returns>
	/// <param name="org">Org.</param>
	/// <param name="mo">Mo.</param>
	public GameObject MakePrefabObject(int org, int mo) {				// 親の場所に指定Orgオブジェクトのプレハブを作る, MOはマザーオブジェクト名

		// org and mo are both slots in goUseObject. Usually org is a prefab slot and mo is a scene
		// object slot.
		return MakePrefabObject(GetUseObject(org), GetUseObject(mo));

	}

	/// <summary>
	/// Makes the prefab object.
	/// </summary>
	/// <returns>The prefab object.</returns>
	/// <param name="org">Org.</param>
	/// <param name="mo">Mo.</param>
	public GameObject MakePrefabObject(GameObject org, GameObject mo) {				// 親の場所に指定Orgオブジェクトのプレハブを作る, MOはマザーオブジェクト名

		return MakePrefabObject(org, mo, org.transform.localPosition);

	}

	/// <summary>
	/// Makes the prefab object.
	/// </summary>
	/// <returns>The prefab object.</returns>
	/// <param name="org">Org.</param>
	/// <param name="mo">Mo.</param>
	/// <param name="pos">Position.</param>
	public GameObject MakePrefabObject(GameObject org, GameObject mo, Vector3 pos) {				// 親の場所に指定Orgオブジェクトのプレハブを作る, MOはマザーオブジェクト名

		GameObject obj = null;

		if (org && mo) {

			// プレハブを作る
			obj = (GameObject)Instantiate(org);				// プレハブ

			// The parent is set before localPosition, so pos is read relative to mo and not in
			// world space.
			obj.transform.parent = mo.transform;				// 親へ
			obj.transform.localPosition	= pos;					// ポジションリセット
			// The clone's local rotation takes org's world rotation, while its scale copies org's
			// local scale.
			obj.transform.localRotation	= org.transform.rotation;		// ローテーションリセット
			obj.transform.localScale	= org.transform.localScale;		// スケールリセット
			// Instantiate appends "(Clone)", so "Coin(Clone)" becomes "Coin". This keeps name
			// lookups such as GetChildObject and IsHitCollider working on copies.
			obj.name	= obj.name.Replace("(Clone)", string.Empty);		// 名前のCloneを削除

		}else{
			print("MakePrefabObject Warnning!! null to GameObject");
		}

		return obj;
	}



	/// <summary>
	/// Sets the anmation.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="name">Name.</param>
	/// <param name="sw">If set to <c>true</c> sw.</param>
	public void SetAnmation(int index, string name, bool sw) {

		SetAnmation(GetUseObject(index), name, sw) ;

	}

	/// <summary>
	/// アニメーションのスタート／ストップ
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="name">Name.</param>
	/// <param name="sw">If set to <c>true</c> sw.</param>
	public void SetAnmation(GameObject obj, string name, bool sw) {

		if (obj) {
			
			Animation[] children = obj.GetComponentsInChildren<Animation>();			// 親の子をすべて格納
			
			foreach(Animation child in children) {
				
				if (sw) {
					// The time is reset to 0 so Play restarts the clip from its beginning.
					// Children without a clip by this name are skipped.
					if (child[name] != null) {
						child[name].time = 0;
						child.Play(name);
					}
				}else{
					if (child[name] != null) {
						child[name].time = 0;
					}
					// Stop is called even when the clip is missing, and the time is rewound first
					// so the next Play starts fresh.
					child.Stop(name);
				}
			}
		}else{
			print("SetAnmation Warnning!! null to GameObject [" + obj + "]");
		}
	}

	/// <summary>
	/// Sets the particle anmation.
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="sw">パーティクルアニメ On/OFF.</param>
	public void SetParticleAnmation(GameObject obj, bool sw) {
		
		if (obj) {
			
			ParticleSystem[] children = obj.GetComponentsInChildren<ParticleSystem>();			// 親の子をすべて格納

			foreach(ParticleSystem child in children) {
				
				if (sw) {
					
					child.Play();

				}else{

					child.Stop();

				}
			}
		}else{
			print("SetAnmation Warnning!! null to GameObject [" + obj + "]");
		}

	}



	/// <summary>
	/// Determines whether this instance is anmation the specified obj.
	/// </summary>
	/// <returns><c>true</c> if this instance is anmation the specified obj; otherwise, <c>false</c>.</returns>
	/// <param name="obj">Object.</param>
	public bool IsAnmation(GameObject obj) {
		
		bool sw = false;

		if (obj) {
			Animation[] children = obj.GetComponentsInChildren<Animation>();			// 親の子をすべて格納
			
			// Each child overwrites sw, so the result only reflects the last Animation found. With
			// no Animation components, the result is false.
			foreach(Animation child in children) {
				sw = child.isPlaying;
			}
		}

		return sw;
	}

	/// <summary>
	/// Determines whether this instance is particle anmation the specified obj.
	/// </summary>
	/// <returns><c>true</c> if this instance is particle anmation the specified obj; otherwise, <c>false</c>.</returns>
	/// <param name="obj">Object.</param>
	public bool IsParticleAnmation(GameObject obj) {
		
		bool sw = false;

		if (obj) {

			ParticleSystem[] children = obj.GetComponentsInChildren<ParticleSystem>();			// 親の子をすべて格納

			foreach(ParticleSystem child in children) {
				// As above, the result reflects only the last ParticleSystem in the hierarchy.
				sw = child.isPlaying;
			}

		}
		
		return sw;
	}

	/// <summary>
	/// Determines whether this instance is hit collider the specified name cam.
	/// MainCameraのレイキャストでのヒット
	/// 引数*、検索名を指定しなければ、何もあたってなければ、nullだが、
	/// ヒットしたオブジェクトを返す!
	/// </summary>
	/// <returns>The hit collider.</returns>
	/// <param name="name">Name.</param>
	/// <param name="cam">Cam.</param>
	public GameObject IsHitCollider(string name = null, Camera cam = null) {

		GameObject rv = null;

		// camera の指定がなかったら、初期化時のカメラをいれるよ
		if (cam == null) {
			cam = ObjectController._camera;
		}

		Ray ray = cam.ScreenPointToRay(Input.mousePosition);				// マウスの位置で、レイを画面へ飛ばす
		RaycastHit hit;													// ヒットしたオブジェクトを入れるための箱
		
		// The ray length of 10000000 acts as an effectively unlimited distance. Only the nearest
		// collider is tested.
		if (Physics.Raycast(ray, out hit, 10000000f)) {				// マウスの先に当たり判定を持っているオブジェクトがあった場合
			// An exact name match returns the object. When name is null, any hit is returned. A
			// hit on an object with a different name gives null.
			if (hit.collider.gameObject.name == name) {					// ターゲットカメラで、レイを発射し、当たり判定を持つオブジェクトに当たった場合
				rv = hit.collider.gameObject;
				return rv;
			}else{
				// 何も指定がなかったぱあい
				if (name == null) {
					rv = hit.collider.gameObject;
				}
			}
		}

		return rv;
	}



	/// <summary>
	/// Ises the hit collider.
	/// </summary>
	/// <returns>The hit collider.</returns>
	/// <param name="obj">Object.</param>
	/// <param name="name">Name.</param>
	public GameObject IsHitCollider(GameObject obj, string name) {
		
		GameObject rv = null;

		// カメラを指定して、境界線チェック
		if (obj) {
			// obj is expected to carry a Camera component, and the ray is cast through that
			// camera.
			Camera cam = obj.GetComponent<Camera>();
			Ray ray = cam.ScreenPointToRay(Input.mousePosition);				// マウスの位置で、レイを画面へ飛ばす
			RaycastHit hit;													// ヒットしたオブジェクトを入れるための箱
			
			if (Physics.Raycast(ray, out hit, 10000000f)) {				// マウスの先に当たり判定を持っているオブジェクトがあった場合
				print ("hit.collider.gameObject.name\t[" + hit.collider.gameObject.name + "]");
				if (hit.collider.gameObject.name == name) {					// ターゲットカメラで、レイを発射し、当たり判定を持つオブジェクトに当たった場合
					rv = hit.collider.gameObject;
				}
			}
		}else{
			print("IsHitCollider Warnning!! null to GameObject [" + obj + "]");
		}

		return rv;

	}




	/// <summary>
	/// Ises the hit collider.
	/// </summary>
	/// <returns>The hit collider.</returns>
	/// <param name="cam">Cam.</param>
	public GameObject IsHitCollider(Camera cam) {
		
		GameObject rv = null;

		if (cam == null) {
			cam = ObjectController._camera;
		}

		// カメラを指定して、境界線チェック
		Ray ray = cam.ScreenPointToRay(Input.mousePosition);				// マウスの位置で、レイを画面へ飛ばす
		RaycastHit hit;													// ヒットしたオブジェクトを入れるための箱
		
		if (Physics.Raycast(ray, out hit, 10000000f)) {				// マウスの先に当たり判定を持っているオブジェクトがあった場合
			rv = hit.collider.gameObject;
		}

		return rv;

	}

	/// <summary>
	/// Ises the hit collider.
	/// 画面座標で当たり判定
	/// </summary>
	/// <returns>The hit collider.</returns>
	/// <param name="pos">Position.</param>
	public GameObject IsHitCollider(Vector2 pos) {
		
		GameObject rv = null;
		
		// カメラを指定して、境界線チェック
		Camera cam = ObjectController._camera;
		// pos is in screen pixels, as with Input.mousePosition. It always uses the camera stored
		// by UseObjectInit.
		Ray ray = cam.ScreenPointToRay(pos);				// マウスの位置で、レイを画面へ飛ばす
		RaycastHit hit;													// ヒットしたオブジェクトを入れるための箱
		
		if (Physics.Raycast(ray, out hit, 10000000f)) {				// レイの先に当たり判定を持っているオブジェクトがあった場合
			
			print ("hit.collider.gameObject.name\t[" + hit.collider.gameObject.name + "]");
			
			rv = hit.collider.gameObject;
			
		}

		return rv;
		
	}

	/// <summary>
	/// Sets the collider visible.
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="sw">If set to <c>true</c> sw.</param>
	public void SetColliderVisible(GameObject obj, bool sw) {
		
		if (obj) {
			// GetComponentsInChildren without true skips inactive children, so colliders under
			// hidden objects keep their current state.
			BoxCollider[] children = obj.GetComponentsInChildren<BoxCollider>();			// 親の子をすべて格納
			foreach(BoxCollider child in children) {
				child.enabled = sw;
			}
		}else{
			print("SetColliderVisible Warnning!! null to GameObject [" + obj + "]");
		}
	}

	/// <summary>
	/// Sets the text mesh string.
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="txt">Text.</param>
	public void SetTextMeshString(GameObject obj, string txt) {

		if (obj) {
			TextMesh[] children = obj.GetComponentsInChildren<TextMesh>();			// 親の子をすべて格納

			if(children != null){
				foreach(TextMesh child in children) {
					child.text = txt;
				}
			}else{
				print("SetTextMeshString Warnning!! not Text Component is [" + obj + "] GameObject");
			}
			
		}else{
			print("SetTextMeshString Warnning!! null to GameObject [" + obj + "]");
		}
	}

	/// <summary>
	/// Gets the text mesh string.
	/// </summary>
	/// <returns>The text mesh string.</returns>
	/// <param name="obj">Object.</param>
	public string GetTextMeshString(GameObject obj) {
		
		string st = string.Empty;

		if (obj) {
			TextMesh[] children = obj.GetComponentsInChildren<TextMesh>();			// 親の子をすべて格納
			
			// Each TextMesh overwrites st, so the last one found wins. The result is the empty
			// string when there is no TextMesh.
			foreach(TextMesh child in children) {
				st = child.text;
			}
		}else{
			print("SetTextMeshString Warnning!! null to GameObject [" + obj + "]");
		}

		return st;
	}




	// 新型Ngui用

	/// <summary>
	/// Sets the Ngui disp depth.
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="depth">Depth.</param>
	public void SetNguiDispDepth(GameObject obj, int depth) {

		// まずはルートのSpriteを検索
		UISprite root = obj.GetComponent<UISprite>();

		// If obj has its own UISprite, only that sprite's depth changes. Otherwise every active
		// child sprite gets the same depth, and their relative order is not kept.
		if (root == null) {
	
			// 指定したノードスプライトがなかったら、子供のスプライトを検索して、
			// 子供のレイヤーはルートからのスプライト+depth
			UISprite[] sprites = obj.gameObject.GetComponentsInChildren<UISprite>();
			
			foreach(UISprite ui in sprites) {

				ui.depth = depth;
				// Update is called directly so the new depth takes effect now rather than on the
				// next frame.
				ui.Update();
			}

		}else{

			// ノードのスプライトがあったら、
			// ルートレイヤーを指定ルーレイヤーにして
			root.depth = depth;
			root.Update();
		}

	}

	/// <summary>
	/// Gets the Ngui disp depth.
	/// </summary>
	/// <returns>The Ngui disp depth.</returns>
	/// <param name="obj">Object.</param>
	public int GetNguiDispDepth(GameObject obj) {

		// Spriteの深度を感知する
		int depth = -1;

		// -1 means obj itself has no UISprite. Sprites on its children are not consulted.
		UISprite sprite = obj.GetComponent<UISprite>();
		if(sprite){
			depth = sprite.depth;
		}

		return depth;
	}

	/// <summary>
	/// Sets the sprite.
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="name">Name.</param>
	public void SetSprite(GameObject obj, string name) {
		
		UISprite sprite = obj.GetComponent<UISprite>();
		if(sprite){
			sprite.spriteName = name;
		}
	}

	/// <summary>
	/// Sets the sprites in children.
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="name">Name.</param>
	public void SetSpritesInChildren(GameObject obj, string name) {
		
		// The list includes obj itself, so its own sprite changes too. Inactive children are
		// skipped.
		Transform[] children = obj.GetComponentsInChildren<Transform>();			// 親の子をすべて格納
		foreach(Transform child in children) {
			UISprite sprite = child.GetComponent<UISprite>();
			if(sprite){
				sprite.spriteName = name;
			}
		}
	}

	/// <summary>
	/// r, g, b, a1, a2 and sec are passed unchanged to every active ColorFade under obj, including
	/// one on obj itself.
	/// </summary>
	public void SetNguiColorFade(GameObject obj, float r, float g, float b, float a1, float a2, float sec) {

		ColorFade[] children = obj.GetComponentsInChildren<ColorFade>();			// 親の子をすべて格納
		
		foreach(ColorFade child in children) {

			if(child){
				child.start(r, g, b, a1, a2, sec);
			}
		}
	}

}
