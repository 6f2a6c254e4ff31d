/*
 * Runs scene changes and the "connecting" overlay, all built from the shared "Loading" scene. A
 * scene change first loads Loading on its own, then loads the target scene additively on top. The
 * Loading UI is later destroyed: either directly, or through a shutter that a caller must open
 * with CloseSceneShutter. The connecting overlay loads Loading additively, animates a label and
 * fades out on ConnectScreenFinish. The nowLoading flag connects the two paths: ConnectFadein
 * waits until it is false. The loader's copy of "Loading UI Root" is renamed, so that name lookups
 * find only the overlay.
 */
using UnityEngine;
using System.Collections;

public class SceneManager : MonoBehaviour
{
	public string nowScene;
	/// <summary>
	/// This holds the last requested scene name. SetScene and SetSceneShutter ignore a request that
	/// repeats it, until SceneNameReset clears it.
	/// </summary>
	private string nextSene;
	public string loadingString = string.Empty;
	public string loadingSubString = string.Empty;
	public AsyncOperation ope;
	public bool nowLoading;
	public int connectingAnimCount;
	public bool lodingSubString;	// trueなら表示 falseなら非表示
	public bool useShutter;

	private GameObject loadingObj;
	private UISlider sprFore;
	private GameObject connectObj;
	private GameObject blockObj;
	private int connectScreenCnt;
	
	/// <summary>
	/// DontDestroyOnLoad keeps this manager and its running coroutines alive through the
	/// non-additive load of Loading.
	/// </summary>
	private void Start()
	{
		nowScene	= Application.loadedLevelName;
		DontDestroyOnLoad(gameObject);
		sprFore = null;
	}

	/// <summary>
	/// Clears the guard, so the same scene name can be requested again.
	/// </summary>
	public void SceneNameReset()
	{
		nextSene = string.Empty;
	}
	
	/// <summary>
	/// Copies load progress into the bar on each frame, but only while Loading has provided a
	/// slider and a load is running.
	/// </summary>
	public void Update(){
		if((ope != null) && (sprFore != null)){
			sprFore.value = ope.progress;
		}
	}
	
	//同じシーンがロードされないように
	public void SetScene(string sceneName){
		// Returns early without starting a coroutine, and nowLoading is left as it was.
		if(nextSene == sceneName){
			return;
		}
		nowLoading = true;
		nextSene = sceneName;
		
		StartCoroutine(Loading());
	}
	
	public void SetSceneShutter(string sceneName,int type = 0){
		if(nextSene == sceneName){
			return;
		}
		nowLoading = true;
		nextSene = sceneName;
		useShutter = true;
		
		StartCoroutine(LoadingShutter(type));
	}

	/// <summary>
	/// Loads Loading, which replaces the current scene. Then it loads the target scene additively
	/// on top and destroys the Loading UI once the target has finished.
	/// </summary>
	IEnumerator Loading(){
		ope = Application.LoadLevelAsync("Loading");
		
		yield return ope;
		
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator();

		// どんなシーンからでもLoadingに移行できるじゃん。
		loadingObj = GameObject.Find("Loading UI Root").gameObject;
		// The rename means a later GameObject.Find("Loading UI Root") cannot find this object, so
		// ConnectFinish and ConnectFadein do not mistake the scene loader for the overlay.
		loadingObj.name += "SceneLoad";
		GameObject camera = loadingObj.transform.Find("Camera").gameObject;
		if(camera.transform.Find("LoadingBar/Progress Bar") != null){
			sprFore = camera.transform.Find("LoadingBar/Progress Bar").GetComponent<UISlider>();
		}
		camera.transform.Find("Connecting").gameObject.SetActive(false);
		camera.transform.Find("LoadingBar").gameObject.SetActive(true);
		camera.transform.Find("sabohani").gameObject.SetActive(true);

		// The additive load keeps the Loading UI on screen while the target scene loads.
		ope = Application.LoadLevelAdditiveAsync(nextSene);
		Utility.loadedLevelName	= nextSene;
		
		yield return ope;
		
		// Destroys the Loading UI and clears nowLoading. Only after this can a waiting
		// ConnectFadein continue.
		SceneLoadObjectDestroy();

		sprFore.value = 1f;
		sprFore = null;
		
		nowScene = nextSene;
		// Unloading and collecting after the switch frees the assets of the old scene.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		Handheld.StopActivityIndicator();
	}
	
	//終了したら画面黒
	IEnumerator LoadingShutter(int type){
		// Works like Loading, but shows a shutter. It never destroys the Loading UI, so the
		// shutter stays closed until CloseSceneShutter is called.
		ope = Application.LoadLevelAsync("Loading");
		
		yield return ope;

		LoadShutterType(type);
		Share.get().sound.PlaySound((int)SoundController.SoundType.SE,43,0.1f);
		// This pause gives the shutter animation and its sound time to play before the target
		// scene starts loading.
		yield return new WaitForSeconds(0.3f);

		ope = Application.LoadLevelAdditiveAsync(nextSene);
		Utility.loadedLevelName	= nextSene;
		
		yield return ope;
		
		nowScene = nextSene;

		Share.get().resource.CardCashClear();
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		// nowLoading is cleared here even though loadingObj still exists. Its destruction is left
		// to CloseSceneShutter.
		nowLoading = false;
	}
	
	//外部から終了要請
	public void CloseSceneShutter(){
		// useShutter limits each shutter load to one open. A second call does nothing.
		if(useShutter){
			useShutter = false;
			// The shutter opens at 0.6 s, and the Loading UI is destroyed at 0.8 s, after the open
			// animation has started.
			Invoke("SceneShutterOpen",0.6f);
			Invoke("SceneLoadObjectDestroy",0.8f);
		}
	}
	
	void SceneShutterOpen(){
		loadingObj.transform.Find("Camera").transform.Find("SceneChangeShutter").GetComponent<Animator>().SetTrigger("OPEN");
		Share.get().sound.PlaySound((int)SoundController.SoundType.SE,44,0.0f);
	}
	
	/// <summary>
	/// Also ends a load by clearing nowLoading, whether or not there is an object to destroy.
	/// </summary>
	void SceneLoadObjectDestroy(){
		GameObject obj = loadingObj;
		if(obj != null){
			Destroy(obj);
		}
		nowLoading = false;
	}
	
	// 通信待ち演出画面
	public void ConnectScreen(GameObject obj = null)
	{
		// Each call stores only the latest blockObj. If an earlier caller's object is overwritten,
		// its colliders are not re-enabled by ConnectScreenFinish.
		loadingSubString = string.Empty;
		
		connectScreenCnt ++;
		
		blockObj = obj;
		if(blockObj != null){
			DpUtility.SetColliderInChildren(blockObj,false);
		}
		StartCoroutine(ConnectFadein());
	}
	
	IEnumerator ConnectFadein(){
		// Waits for any scene change to finish, so the overlay is not loaded into a scene that is
		// being replaced.
		while(nowLoading){
			yield return null;
		}
		Application.LoadLevelAdditive("Loading");
		
		// The short wait comes before the lookup of "Loading UI Root", which the additive load has
		// just added.
		yield return new WaitForSeconds(0.02f);
		connectObj = GameObject.Find("Loading UI Root");
		connectObj.transform.Find("Camera/Connecting").gameObject.SetActive(true);
		connectObj.transform.Find("Camera/sabohani").gameObject.SetActive(true);
		connectObj.transform.Find("Camera/LoadingBar").gameObject.SetActive(false);		// Bar要いらないやろ

		connectingAnimCount = 0;
		StartCoroutine(ConnectAnimation());
		
		yield return null;
	}

	/// <summary>
	/// Updates the label every 0.5 s and stops once ObjectDestory has cleared connectObj.
	/// </summary>
	IEnumerator ConnectAnimation(){
		
		while(true){
			yield return new WaitForSeconds(0.5f);
			if(connectObj == null){
				yield break;
			}
				
			if(loadingString == string.Empty){
				string connectStr = "Connecting";
				// Starting from 0, the count becomes 1, 2, 3 and 4, and the modulo returns 4 to 0.
				// So the label cycles from one dot to four dots.
				connectingAnimCount ++;
				for(int i = 0;i < connectingAnimCount;i ++){
					connectStr += ".";
				}
				connectingAnimCount %= 4;
				connectObj.transform.Find("Camera/Connecting/Label").GetComponent<UILabel>().text = connectStr;
				connectObj.transform.Find("Camera/Connecting/SubLabel").GetComponent<UILabel>().text = string.Empty;
			}
			else{
				// A custom loadingString replaces the dots. The SubLabel is shown only when
				// lodingSubString is true.
				if(lodingSubString){
					connectObj.transform.Find("Camera/Connecting/SubLabel").gameObject.SetActive(true);
				}else{
					connectObj.transform.Find("Camera/Connecting/SubLabel").gameObject.SetActive(false);
				}
				connectObj.transform.Find("Camera/Connecting/Label").GetComponent<UILabel>().text = loadingString;
				connectObj.transform.Find("Camera/Connecting/SubLabel").GetComponent<UILabel>().text = loadingSubString;
			}
		}
	}

	// 情報更新終了&通信終了
	public void ConnectFinish()
	{
		// Only the unrenamed overlay counts, so a Loading UI still held by a scene change does not
		// trigger a finish.
		if(GameObject.Find("Loading UI Root") != null){
			ConnectScreenFinish();
		}
	}

	public void ConnectScreenFinish()
	{
		// Resets the text state for the next overlay, starts the fade and re-enables input on the
		// blocked object.
		connectScreenCnt --;
		
		lodingSubString = false;
		loadingString = string.Empty;
		StartCoroutine(ObjectDestory());
		if(blockObj != null){
			DpUtility.SetColliderInChildren(blockObj,true);
			blockObj = null;
		}
	}

	/// <summary>
	/// If ConnectFadein has not yet found the overlay, this waits for connectObj to be set.
	/// </summary>
	IEnumerator ObjectDestory(){
		
		while(connectObj == null){
			yield return null;
		}
		
		// Starts a fade to alpha 0 and then shortens its duration to 0.3 s. The wait below uses
		// the same duration.
		TweenAlpha.Begin(connectObj,1f,0f);
		connectObj.GetComponent<TweenAlpha>().duration = 0.3f;
		connectObj.GetComponent<TweenAlpha>().Play();
		// After the rename, a new overlay's lookup of "Loading UI Root" cannot return this object
		// while it fades out.
		connectObj.name = "Destroy";
		GameObject fadeObj = connectObj;
		yield return new WaitForSeconds(fadeObj.GetComponent<TweenAlpha>().duration);
		Destroy(fadeObj);
		// connectObj is cleared only if no newer overlay has replaced it during the fade.
		if(connectObj == fadeObj){
			connectObj = null;
		}
	}

	/// <summary>
	/// Hides the other Loading elements and shows the shutter, skinned by type.
	/// </summary>
	void LoadShutterType(int type){
		GameObject camera = GameObject.Find("Loading UI Root/Camera");
		loadingObj = GameObject.Find("Loading UI Root");
		loadingObj.name += "SceneLoad";
		camera.transform.Find("Connecting").gameObject.SetActive(false);
		camera.transform.Find("LoadingBar").gameObject.SetActive(false);
		camera.transform.Find("sabohani").gameObject.SetActive(false);
		
		GameObject shutter = camera.transform.Find("SceneChangeShutter").gameObject;
		shutter.SetActive(true);
		
		// type 2, for example, loads "Prefab/Atlas/SceneChangeShutter02p".
		GameObject atlasObj = Instantiate(Resources.Load("Prefab/Atlas/SceneChangeShutter0" + type + "p")) as GameObject;
		// Putting the atlas under the Loading root means it is destroyed together with loadingObj.
		atlasObj.transform.parent = camera.transform.parent;
		
		foreach(Transform t in shutter.transform.GetComponentsInChildren<Transform>()){
				UISprite spr = t.GetComponent<UISprite>();
			if(spr != null){
				spr.atlas = atlasObj.GetComponent<UIAtlas>();
				// With type 2, top_base and under_base get "SceneChangeShutter02_00", top gets
				// "_01" and under gets "_02". Other sprites get the new atlas but keep their
				// sprite names.
				switch(t.name){
					case "top_base":
					case "under_base":
						spr.spriteName = "SceneChangeShutter0" + type + "_00";
						break;
					case "top":
						spr.spriteName = "SceneChangeShutter0" + type + "_01";
						break;
					case "under":
						spr.spriteName = "SceneChangeShutter0" + type + "_02";
						break;
					default:
						break;
				}
			}
		}
	}
}
