/*
 * Schedules Android local notifications for the moments stamina and energy become full, through a
 * Java plugin object kept in static state. The first instance survives scene loads and creates the
 * plugin; later instances destroy themselves. Nothing is scheduled until setSending is called.
 * After that, pausing the app cancels both notifications and schedules them again from current
 * values, and resuming cancels them.
 */
using UnityEngine;
/// <summary>
/// ゲームオブジェクトLocalNotifiに配置
/// スタミナ、エナジー通知を出す
/// </summary>
public class gameLocalNotifi : MonoBehaviour
{
	private const float STAMINA_UPDATE_TIME = 300f;	// スタミナの更新時間　5分＊60秒
	private const float ENERGY_UPDATE_TIME = 1800f;	// エナジーの更新時間　30分*60秒
	private const int ENAGRY_MAX = 3;	// エナジー最大値

	/// <summary>
	/// Static so the check in Awake holds across every instance and every scene.
	/// </summary>
	private static bool _isInitialized = false;
	private static bool _isSending = false;

	
	static long staminaTimeNano = 0;
	static long EnagyTimeNano = 0;

	private static AndroidJavaObject m_plugin = null;	//通知プラグイン

	void Awake()
	{
		if( !_isInitialized )
		{
			_isInitialized = true;
			DontDestroyOnLoad( gameObject );

			_isSending = false;	//通知しない
			//通知プラグインクラスオブジェクトを取得
	        m_plugin = new AndroidJavaObject("com.obdador.localnotifi.LocalNotifi");
		}
		else
		{
			Destroy( gameObject );
		}
	}

	// 通知を可にする
	// ログアウトになるまで通知を出ない
	public void setSending()
	{
		_isSending = true;
	}

	// 通知を出す
	public void setLocalNotification()
	{
		if( !_isSending )
		{
			return;
		}

		// 中止する
		initLocalNotification();

		if( Share.get().save.pushStamina == false && Share.get().save.pushSpilit == false )
		{
			return;
		}

		// スタミナのチェック
		if( Share.get().save.pushStamina == true )
		{
			// 現在とMAXまでの差を求める
			int stamina_max = Share.get().param.userData.maxStamina;
			int stamina = Share.get().param.userData.stamina;
			// Seconds until full: missing points times the regen period. For example, max 10 and
			// current 7 give 3 * 300 = 900.
			float staminaTime = (stamina_max - stamina) * STAMINA_UPDATE_TIME;

			// Nothing is scheduled when already full. The plugin call takes the message, the delay
			// and an id: 0 for stamina, 1 for energy, the same ids that initLocalNotification
			// cancels.
			if( stamina_max != stamina && m_plugin != null )
			{
				// プラグインを呼ぶ
		        m_plugin.Call("sendNotification", "スタミナが全回復しました。", (int)staminaTime, 0);
			}
		}

		// エナジーのチェック
		if( Share.get().save.pushSpilit == true )
		{
			// 現在とMAXまでの差を求める
			int energy_max = ENAGRY_MAX;
			int energy = Share.get().param.userData.energy;
			// For example, energy 1 gives (3 - 1) * 1800 = 3600 seconds.
			float energy_time = (energy_max - energy) * ENERGY_UPDATE_TIME;

			if( energy_max != energy && m_plugin != null )
			{
				// プラグインを呼ぶ
		        m_plugin.Call("sendNotification", "エナジーが全回復しました。", (int)energy_time, 1);
			}
		}
	}
	
	// 通知を中止する
	private void initLocalNotification()
	{
		if( m_plugin != null )
		{
	        m_plugin.Call("stopNotification", 0);
	        m_plugin.Call("stopNotification", 1);
		}
	}

	void OnApplicationPause( bool pauseStatus )
	{
		if( !_isSending )
		{
			return;
		}
		
		// Going to the background schedules, and coming back cancels, so pending notifications are
		// dropped once the app is in front again.
		if( pauseStatus == true )
		{
			setLocalNotification();
		}
		else
		{
			initLocalNotification();
		}
	}
}
