using UnityEngine;
using System.Collections;

/// <summary>
/// 音の再生. チャンネルごとに AudioSource を 1 つ持つ.
/// チャンネル 0-10 は SE, 12 は BGM, 13 はボイス.
/// 音はアセットバンドル(無ければ Resources)から名前で読む: SE は se_NNN, BGM は bgm_NN.
/// </summary>
public class Sound : MonoBehaviour
{
	/// <summary>
	/// チャンネル.
	/// </summary>
	public enum TYPE
	{
		SYSTEM = 0,
		VOICE = 13,
	}

	/// <summary>
	/// システム SE の番号.
	/// </summary>
	public enum SYSTEM
	{
		DECIDE = 25,
		CANCEL = 27,
	}

	/// <summary>
	/// キューシート 0 のチャンネルと SE 番号.
	/// </summary>
	public enum CRI_CUESHEET_0
	{
		BS = 0,
		BS_0027_SE012_ON = 27,
	}

	private const int CHANNEL_MAX = 14;
	private const int CH_BGM = 12;
	private const int EX_VOICE = 0;			// PlaySoundEx の type: ボイス(それ以外は SE)
	private const float FADE_TIME = 1.0f;

	public AssetBundle bundleBgmMenu;
	public AssetBundle bundleBgm;
	public AssetBundle bundleSe;
	public AssetBundle bundleVoice;

	private AudioSource[] source;
	private float[] volume;
	private int bgmId = -1;
	private int fadeCount = 0;		// 増やすと再生中のフェードが止まる

	/// <summary>
	/// SE 番号 id をチャンネル ch で鳴らす.
	/// </summary>
	public void PlaySound(int ch, int id, float delay = 0f)
	{
		Play(ch, LoadClip(string.Format("se_{0:D3}", id), "Sound/Se/", bundleSe), false, delay);
	}

	/// <summary>
	/// BGM 番号 id をループで鳴らす. restart が false で同じ BGM が鳴っていればそのまま.
	/// </summary>
	public void PlaySoundBgm(int id, bool restart)
	{
		if (!restart && bgmId == id && Channel(CH_BGM).isPlaying)
		{
			return;
		}
		fadeCount++;
		bgmId = id;
		Play(CH_BGM, LoadClip(string.Format("bgm_{0:D2}", id), "Sound/Bgm/", bundleBgmMenu, bundleBgm), true, 0f);
	}

	/// <summary>
	/// 名前 cue の音をチャンネル ch で鳴らす. type がボイスならボイス、それ以外は SE から探す.
	/// </summary>
	public void PlaySoundEx(int ch, int type, string cue, float delay = 0f)
	{
		AudioClip clip;
		if (type == EX_VOICE)
		{
			clip = LoadClip(cue, "Sound/Voice/", bundleVoice, bundleSe);
		}
		else
		{
			clip = LoadClip(cue, "Sound/Se/", bundleSe, bundleVoice);
		}
		Play(ch, clip, false, delay);
	}

	public void stop(int ch)
	{
		AudioSource s = Channel(ch);
		if (s == null)
		{
			return;
		}
		if (ch == CH_BGM)
		{
			fadeCount++;
			bgmId = -1;
		}
		s.Stop();
	}

	public void stopAll()
	{
		for (int i = 0; i < CHANNEL_MAX; i++)
		{
			stop(i);
		}
	}

	/// <summary>
	/// チャンネルの音量(0-1).
	/// </summary>
	public void setVolume(int ch, float vol)
	{
		AudioSource s = Channel(ch);
		if (s == null)
		{
			return;
		}
		volume[ch] = vol;
		s.volume = vol;
	}

	/// <summary>
	/// チャンネルの音量を設定値(0-10)に戻す.
	/// </summary>
	public void setMasterVolume(int ch, int vol)
	{
		setVolume(ch, vol / 10f);
	}

	public float getVolume(int ch)
	{
		if (Channel(ch) == null)
		{
			return 0f;
		}
		return volume[ch];
	}

	/// <summary>
	/// チャンネルの音の長さ(秒). 音が無ければ 0.
	/// </summary>
	public float getTotalTime(int ch)
	{
		AudioSource s = Channel(ch);
		if (s == null || s.clip == null)
		{
			return 0f;
		}
		return s.clip.length;
	}

	public void setLoop(int ch, bool loop)
	{
		AudioSource s = Channel(ch);
		if (s != null)
		{
			s.loop = loop;
		}
	}

	/// <summary>
	/// BGM 番号 id が鳴っていれば、だんだん小さくして止める.
	/// </summary>
	public void FadeOutBgm(int id)
	{
		if (bgmId != id || !Channel(CH_BGM).isPlaying)
		{
			return;
		}
		fadeCount++;
		StartCoroutine(FadeOut(fadeCount));
	}

	private IEnumerator FadeOut(int count)
	{
		AudioSource s = Channel(CH_BGM);
		float start = s.volume;
		float time = 0f;
		while (time < FADE_TIME)
		{
			yield return null;
			if (count != fadeCount)
			{
				yield break;
			}
			time += Time.deltaTime;
			s.volume = start * Mathf.Clamp01(1f - time / FADE_TIME);
		}
		s.Stop();
		s.volume = volume[CH_BGM];
		bgmId = -1;
	}

	private void Play(int ch, AudioClip clip, bool loop, float delay)
	{
		AudioSource s = Channel(ch);
		if (s == null)
		{
			return;
		}
		s.Stop();
		s.clip = clip;
		s.loop = loop;
		s.volume = volume[ch];
		if (clip == null)
		{
			return;
		}
		if (delay > 0f)
		{
			s.PlayDelayed(delay);
		}
		else
		{
			s.Play();
		}
	}

	/// <summary>
	/// バンドルを順に探し、無ければ Resources の folder から読む.
	/// </summary>
	private AudioClip LoadClip(string name, string folder, params AssetBundle[] bundles)
	{
		foreach (AssetBundle bundle in bundles)
		{
			if (bundle != null && bundle.Contains(name))
			{
				AudioClip clip = bundle.Load(name, typeof(AudioClip)) as AudioClip;
				if (clip != null)
				{
					return clip;
				}
			}
		}
		return Resources.Load(folder + name, typeof(AudioClip)) as AudioClip;
	}

	/// <summary>
	/// チャンネルの AudioSource. 範囲外は null. 初めて使うときに全チャンネル分を作る.
	/// </summary>
	private AudioSource Channel(int ch)
	{
		if (source == null)
		{
			source = new AudioSource[CHANNEL_MAX];
			volume = new float[CHANNEL_MAX];
			for (int i = 0; i < CHANNEL_MAX; i++)
			{
				source[i] = gameObject.AddComponent<AudioSource>();
				source[i].playOnAwake = false;
				volume[i] = 1f;
			}
		}
		if (ch < 0 || ch >= CHANNEL_MAX)
		{
			return null;
		}
		return source[ch];
	}
}
