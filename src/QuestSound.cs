/*
 * Loads and plays quest audio on a set of AudioSources taken from one object, with
 * GameConst.SOUND.AUDIOSOURCE indices choosing which source serves music or sound effects. Init
 * must run first: it fills the source array and loads every BGM clip, while sound-effect clips are
 * loaded on each PlaySe call. Clips come from Resources and fall back to the shared asset bundles.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// QuestSound
/// </summary>
public class QuestSound : MonoBehaviour {

	public AudioClip[] acBgm;
	public AudioClip[] acSe;
	public AudioSource[] audioSource;

	//サウンド初期化
	public void Init(GameObject _haveAudioGameObject){

		//AudioSource取得
		audioSource = _haveAudioGameObject.GetComponents<AudioSource>();
		//AudioClip取得
		acBgm = new AudioClip[QuestData.PRE.SOUND.BGM.ID.MAX];
		// A missing BGM clip is only logged, so its entry in acBgm stays null.
		for(int i = 0; i < QuestData.PRE.SOUND.BGM.ID.MAX; i++){
			acBgm[i] = new AudioClip();
			acBgm[i] = GetAudioClip(QuestData.PRE.SOUND.BGM.STR[i], "Sound/Bgm/");
			//リソースにサウンドがあるかＣｈｅｃｋ。
			if (acBgm[i] == null) {
				Debug.LogWarning("<color=red>Can not load sound " + QuestData.PRE.SOUND.BGM.STR[i] + "</color>");
			}
		}
		acSe = new AudioClip[QuestData.PRE.SOUND.SE.ID.MAX];
		for(int i = 0; i < QuestData.PRE.SOUND.SE.ID.MAX; i++){
			acSe[i] = new AudioClip();
		}
	}

	public void PlayVoice(int _id){

	}

	//BGM再生
	public void PlayBgm(int _id){

		// BGM3 is used unless it is already playing, in which case the next source index is taken.
		int num = GameConst.SOUND.AUDIOSOURCE.BGM3;


		//既にBGMが再生されている場合は次のSourceを使う
		if(audioSource[num].isPlaying){
			num++;
		}
		
		//指定したSourceにClipを紐付ける
		audioSource[num].clip = acBgm[_id];
		audioSource[num].loop = true;
		audioSource[num].volume = Share.get().save.bgmVolume;
		
		//再生
		audioSource[num].Play();
	}

	//BGMフェード
	public void PlayBgm(int _id, int _nextId, float delayTime = 0.0f){

		//再生中の音源を止めておく
		audioSource[GameConst.SOUND.AUDIOSOURCE.BGM1].Stop();
		audioSource[GameConst.SOUND.AUDIOSOURCE.BGM2].Stop();

		//指定したSourceにClipを紐付ける
		audioSource[GameConst.SOUND.AUDIOSOURCE.BGM1].clip = acBgm[_id];
		audioSource[GameConst.SOUND.AUDIOSOURCE.BGM2].clip = acBgm[_nextId];
		audioSource[GameConst.SOUND.AUDIOSOURCE.BGM1].loop = false;
		audioSource[GameConst.SOUND.AUDIOSOURCE.BGM2].loop = true;
		

		audioSource[GameConst.SOUND.AUDIOSOURCE.BGM1].volume = Share.get().save.bgmVolume;
		audioSource[GameConst.SOUND.AUDIOSOURCE.BGM2].volume = Share.get().save.bgmVolume;

		//ｾｯﾄしたNextBgmを再生
		if(audioSource[GameConst.SOUND.AUDIOSOURCE.BGM1].clip != null){
			// The intro on BGM1 plays once and the looping BGM2 starts when it ends, e.g. a 4 s
			// intro with delayTime 1 starts BGM1 at 1 s and BGM2 at 5 s; with no intro clip, BGM2
			// starts after delayTime alone.
			audioSource[GameConst.SOUND.AUDIOSOURCE.BGM1].PlayDelayed(delayTime);
			audioSource[GameConst.SOUND.AUDIOSOURCE.BGM2].PlayDelayed(audioSource[GameConst.SOUND.AUDIOSOURCE.BGM1].clip.length + delayTime);
		}else{
			audioSource[GameConst.SOUND.AUDIOSOURCE.BGM2].PlayDelayed(delayTime);
		}
	}

	//SE再生
	public IEnumerator PlaySe(int _id, float delayTime){
		// This coroutine overload runs only when started with StartCoroutine.
		yield return new WaitForSeconds(delayTime);
		PlaySe(_id);
	}
	public void PlaySe(int _id){

		int srcNum = 0;
		// Takes the first idle source from SE1 upward, with SE_MAX as the last usable index; if
		// every source is busy, the sound is dropped.
		while(audioSource[GameConst.SOUND.AUDIOSOURCE.SE1+srcNum].isPlaying){
			//再生中だった場合
			srcNum++;
			if(GameConst.SOUND.AUDIOSOURCE.SE1 + srcNum > GameConst.SOUND.AUDIOSOURCE.SE_MAX){
				return ;
			}
		}
		
		// The clip is loaded again on every call, replacing the cached entry.
		acSe[_id] = GetAudioClip(QuestData.PRE.SOUND.SE.STR[_id], "Sound/Se/");
		//指定したSourceにClipを紐付ける
		audioSource[GameConst.SOUND.AUDIOSOURCE.SE1+srcNum].clip = acSe[_id];
		audioSource[GameConst.SOUND.AUDIOSOURCE.SE1+srcNum].volume = Share.get().save.seVolume;
		//再生
		audioSource[GameConst.SOUND.AUDIOSOURCE.SE1+srcNum].PlayOneShot(audioSource[GameConst.SOUND.AUDIOSOURCE.SE1+srcNum].clip);
	}

	//BGM再生中の場合はその曲のLength
	public float GetNowBgmLength(){
		// Needs a clip on BGM1, as set by the two-argument PlayBgm.
		return audioSource[GameConst.SOUND.AUDIOSOURCE.BGM1].clip.length;
	}

	//BGM終了
	public void StopBgm(int _id){
		
		// Stops every source from BGM1 up to but excluding BGM_MAX, whatever _id is.
		for(int i = GameConst.SOUND.AUDIOSOURCE.BGM1; i < GameConst.SOUND.AUDIOSOURCE.BGM_MAX; i++){
			audioSource[i].Stop();
		}
	}

	//BGMバトル入った時に小さくする為のモノ
	public void DelayBgmVolume(float sec){

		// Lowers both music sources to a third of the saved volume, e.g. 0.9 becomes 0.3, and
		// ResetBgmVolume restores it after sec seconds.
		audioSource[GameConst.SOUND.AUDIOSOURCE.BGM1].volume = Share.get().save.bgmVolume/3;
		audioSource[GameConst.SOUND.AUDIOSOURCE.BGM2].volume = Share.get().save.bgmVolume/3;
		Invoke("ResetBgmVolume", sec);


	}
	//BGM音量リセット
	void ResetBgmVolume(){

		audioSource[GameConst.SOUND.AUDIOSOURCE.BGM1].volume = Share.get().save.bgmVolume;
		audioSource[GameConst.SOUND.AUDIOSOURCE.BGM2].volume = Share.get().save.bgmVolume;
	}

	//PARAMETER設定・GetAudioClip 
	AudioClip GetAudioClip(string name,string pash){

		AudioClip clip = null;

		// Resources is tried first, then the BGM, SE and voice bundles in that order; the result
		// is null if none of them holds the name.
		clip = Resources.Load(pash + name) as AudioClip;
		if (clip == null) {
			if(Share.get().sound.bundleBgm.Contains(name)){
				clip = Share.get().sound.bundleBgm.Load(name) as AudioClip;
			}else if(Share.get().sound.bundleSe.Contains(name)){
				clip = Share.get().sound.bundleSe.Load(name) as AudioClip;
			}else if(Share.get().sound.bundleVoice.Contains(name)){
				clip = Share.get().sound.bundleVoice.Load(name) as AudioClip;
			}
		} 
		return clip;
	}


	// Use this for initialization
	void Start () {
	}

	void Update () {
	}

}
