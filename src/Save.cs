/*
 * Holds one player's persistent data in fixed-size fields: account ids, purchase buffers,
 * settings, version strings and the state of a quest in progress. Strings live as bytes in
 * preallocated arrays, each paired with a length field. The Set methods fill a buffer and its
 * length together. The Get methods turn the buffer and that length back into a string. clear()
 * restores the defaults for the whole record and ends by calling ClearQuest, which resets only the
 * quest block.
 */
using UnityEngine;

public class Save
{
	public int uId;
	public int publicUserId;
	public byte[] password = new byte[16];
	public byte[] skuProduct = new byte[128];
	public byte[] skuData = new byte[10240];
	public byte[] skuSignature = new byte[2048];
	
	/// <summary>
	/// These count the used bytes of skuProduct, skuData and skuSignature. clear() sets them to
	/// zero, but no method in this class writes them otherwise.
	/// </summary>
	public int skuProductLength; 
	public int skuDataLength; 
	public int skuSignatureLength;
	
	public int gameMode;
	public float bgmVolume;
	public float seVolume;
	public bool pushStamina;
	public bool pushSpilit;
	public bool pushNews;
	/// <summary>
	/// Each length is paired with a buffer: aplVerLength with aplVer, masterVerLength with
	/// masterVer, fileVerLength with fileVer, deviceVerLength with deviceId, showIdLength with
	/// showId and domeinLength with dommein. A buffer and its length change together in the Set
	/// methods.
	/// </summary>
	public int aplVerLength;
	public int masterVerLength;
	public int fileVerLength;
	public int[] resourceVersion = new int[Common.Asset.MAX];
	public int deviceVerLength;
	public int showIdLength;
	public int domeinLength;
	
	public int fileVerion;
	public byte[] aplVer = new byte[16];
	public byte[] masterVer = new byte[16];
	public byte[] fileVer = new byte[16];
	public byte[] deviceId = new byte[128];
	public byte[] showId = new byte[32];
	public byte[] dommein = new byte[128];
	public byte[] tutorialFlag = new byte[10];
	/// <summary>The indices of tutorialFlag that Title reads, named after Param.TUTORIAL_FLG's steps.</summary>
	public enum TUTORIAL_FLAG { NICKNAME = (int)Param.TUTORIAL_FLG.NAME, LAST = (int)Param.TUTORIAL_FLG.MYCHAR, QUESTTUTORIAL = (int)Param.TUTORIAL_FLG.FIRSTQUEST, RAID_TUTO1 = (int)Param.TUTORIAL_FLG.RAIDSTART, RAID_TUTO2 = (int)Param.TUTORIAL_FLG.RAIDEND }
	public byte[] noticeTutorial = new byte[10];
	public int [] friendID =  new int[128]; 
	public byte[] newCard = new byte[5000];
	public int useDeck;
	public int useButtleDeck;
	public int ageCheck;
	
	/// <summary>
	/// From here on, these fields hold the state of the current quest. ClearQuest resets most of
	/// them. Fields it does not assign, such as enemyHp, enemyAttackTurn, thisTurnLotNum and
	/// friendId, keep their values across a quest reset.
	/// </summary>
	public int				questId;
	public bool				bReStart;
	public int				waveNum;
	public int[]			handCard_id = new int[3];
	public bool[]			bSpCard = new bool[3];
	public int[]			spCard_id = new int[3];
	public bool[]			bStatusIcon = new bool[3];
	public int[]			statusType = new int[3];
	public int[]			statusSubjectType = new int[3];
	public int[]			statusAttribute = new int[GameConst.PLAYERSTATUS_MAX];
	public int[]			statusInfluence = new int[GameConst.PLAYERSTATUS_MAX];
	public int[]			statusValue = new int[GameConst.PLAYERSTATUS_MAX];
	public int[]			statusTurn = new int[GameConst.PLAYERSTATUS_MAX];
	public int[]			statusRange = new int[GameConst.PLAYERSTATUS_MAX];
	public int[]			statusEffectType = new int[GameConst.PLAYERSTATUS_MAX];
	public int[]			stetusIconNum = new int[GameConst.PLAYERSTATUS_MAX];
	public int[]			ougiMater = new int[3];
	public int				inputSelect;
	public int				playerDamageCorrection;
	public int				EnemyDamageCorrection;
	public int				useDeckNum;
	public int				playerHp;
	public int				thisTurnLotNum;
	public int				playerAttribute;
	public bool				bFuuin;
	public int				friend_handCard_id;
	public int[]			friend_ougiMater = new int[3];
	public int[]			enemyAttackTurn = new int[GameConst.ENEMY_MAX];
	public int[]			enemyThisTurnLotNum = new int[GameConst.ENEMY_MAX];
	public int[]			enemyHp = new int[GameConst.ENEMY_MAX];
	public bool 			bFever;
	public int   			feverGame;
	public bool 			bNijidama;
	public int   			feverCoin;
	public int   			feverNijidama;
	public int   			getCoin;
	public int   			Koukaku;
	public int   			koukakuGameCnt;
	/// <summary>
	/// These are flat arrays with ENEMY_MAX * ENEMYSTATUS_MAX entries, one slot for each enemy and
	/// status pair.
	/// </summary>
	public bool[]			enemy_bStatusIcon = new bool[GameConst.ENEMY_MAX*GameConst.ENEMYSTATUS_MAX];
	public int[]			enemy_statusType = new int[GameConst.ENEMY_MAX*GameConst.ENEMYSTATUS_MAX];
	public int[]			enemy_statusSubjectType = new int[GameConst.ENEMY_MAX*GameConst.ENEMYSTATUS_MAX];
	public int[]			enemy_statusTurn = new int[GameConst.ENEMY_MAX*GameConst.ENEMYSTATUS_MAX];
	public int[]			enemy_statusAttribute = new int[GameConst.ENEMY_MAX*GameConst.ENEMYSTATUS_MAX];
	public int[]			enemy_statusValue = new int[GameConst.ENEMY_MAX*GameConst.ENEMYSTATUS_MAX];
	public int[]			enemy_statusRange = new int[GameConst.ENEMY_MAX*GameConst.ENEMYSTATUS_MAX];
	public int[]			enemy_statusEffectType = new int[GameConst.ENEMY_MAX*GameConst.ENEMYSTATUS_MAX];
	
	public byte[] selectRaidCod = new byte[128];
	public int selectRaidCodLength;
	/// <summary>
	/// The literal 20 here matches WaveMax. ClearQuest rebuilds these arrays with WaveMax, so if
	/// the two values ever differ, the array sizes change after the first reset.
	/// </summary>
	public int[]		enemyDropId = new int[GameConst.ENEMY_MAX*20];
	public int[]		enemyDropCategory = new int[GameConst.ENEMY_MAX*20];
	public int[]		enemyDropCount = new int[GameConst.ENEMY_MAX*20];
	public int[]		enemyDropEnemy = new int[GameConst.ENEMY_MAX*20];
	public int [] waveEnemy = new int [20];
	public int [] waveItem = new int [20];
	public int friendId;
	public int[] enemyId = new int[GameConst.ENEMY_MAX*20];
	public int[] enemyLevel = new int[GameConst.ENEMY_MAX*20];
	public int[] charengeCount = new int[4];
	
	public int eventType;
	public int eventId;
	public int useRaidEnergy;
	public int nowLevel;
	public int nowMap;
	public int itemDeleteCnt;
	public int presentDeleteCnt;
	public int totalTurn;
	public int homeNotice;
	public int gachaFotterEvent;
	public int questFotterEvent;
	public int[] zWorkTmp = new int[494];
	/// <summary>
	/// Sets the per-wave dimension that ClearQuest uses when it reallocates the wave and drop
	/// arrays.
	/// </summary>
	private const int WaveMax = 20;

	/// <summary>
	/// Resets the quest block to a fresh state. The settings, account and version fields are left
	/// as they are.
	/// </summary>
	public void ClearQuest()
	{
		// selectRaidCod is zeroed in place, while most of the other arrays below get new
		// instances. Any outside reference to an old quest array therefore keeps the old values,
		// but a reference to selectRaidCod sees the zeros.
		for (int i = 0; i < selectRaidCod.Length; i++) {
			selectRaidCod [i] = 0;
		}
		selectRaidCodLength = 0;
		
		questId				= 0;
		bReStart			= false;
		waveNum				= 0;
		useDeckNum			= 0;
		playerHp			= playerHp;
		handCard_id			= new int[3];
		bSpCard				= new bool[3];
		spCard_id			= new int[3];
		bStatusIcon			= new bool[3];
		statusType			= new int[3];
		statusSubjectType	= new int[3];
		stetusIconNum		= new int[3];
		statusAttribute		= new int[GameConst.PLAYERSTATUS_MAX];
		statusInfluence		= new int[GameConst.PLAYERSTATUS_MAX];
		statusValue			= new int[GameConst.PLAYERSTATUS_MAX];
		statusTurn			= new int[GameConst.PLAYERSTATUS_MAX];
		statusRange			= new int[GameConst.PLAYERSTATUS_MAX];
		statusEffectType	= new int[GameConst.PLAYERSTATUS_MAX];
		ougiMater			= new int[3];
		playerAttribute		= 0;
		bFuuin				= false;
		friend_handCard_id	= 0;
		friend_ougiMater	= new int[3];
		bFever				= false;
		feverGame			= 0;
		bNijidama			= false;
		feverCoin			= 0;
		feverNijidama		= 0;
		getCoin				= 0;
		Koukaku				= 0;
		koukakuGameCnt		= 0;
		eventType			= 0;
		eventId				= 0;
		nowLevel			= 0;
		nowMap				= 0;
		// inputSelect starts at -1, unlike the other fields, which are reset to zero or false.
		inputSelect			= -1;
		playerDamageCorrection	= 0;
		EnemyDamageCorrection	= 0;
		
		enemy_bStatusIcon			= new bool[GameConst.ENEMY_MAX*GameConst.ENEMYSTATUS_MAX];
		enemy_statusType			= new int[GameConst.ENEMY_MAX*GameConst.ENEMYSTATUS_MAX];
		enemy_statusSubjectType		= new int[GameConst.ENEMY_MAX*GameConst.ENEMYSTATUS_MAX];
		enemy_statusTurn			= new int[GameConst.ENEMY_MAX*GameConst.ENEMYSTATUS_MAX];
		enemy_statusAttribute		= new int[GameConst.ENEMY_MAX*GameConst.ENEMYSTATUS_MAX];
		enemy_statusValue			= new int[GameConst.ENEMY_MAX*GameConst.ENEMYSTATUS_MAX];
		enemy_statusRange			= new int[GameConst.ENEMY_MAX*GameConst.ENEMYSTATUS_MAX];
		enemy_statusEffectType		= new int[GameConst.ENEMY_MAX*GameConst.ENEMYSTATUS_MAX];
		
		enemyDropId					= new int[GameConst.ENEMY_MAX*(int)WaveMax];
		enemyDropCategory			= new int[GameConst.ENEMY_MAX*(int)WaveMax];
		enemyDropCount				= new int[GameConst.ENEMY_MAX*(int)WaveMax];
		enemyDropEnemy				= new int[GameConst.ENEMY_MAX*(int)WaveMax];
		waveEnemy					= new int[(int)WaveMax];
		waveItem					= new int[(int)WaveMax];
		enemyId						= new int[GameConst.ENEMY_MAX*(int)WaveMax];
		enemyLevel					= new int[GameConst.ENEMY_MAX * (int)WaveMax];
		charengeCount				= new int[4];
		
		useRaidEnergy				= 0;
		itemDeleteCnt				= 0;
		presentDeleteCnt			= 0;
		totalTurn					= 0;
	}

	/// <summary>
	/// Resets the whole record to first-launch defaults and then calls ClearQuest. Arrays not
	/// listed here, such as resourceVersion, friendID, newCard and zWorkTmp, keep their contents.
	/// </summary>
	public void clear(){
		uId	= 0;
		publicUserId = 0;
		for(int i = 0;i < password.Length;i ++) password[i] = 0;
		for(int i = 0;i < skuProduct.Length;i ++) skuProduct[i] = 0;
		for(int i = 0;i < skuData.Length;i ++) skuData[i] = 0;
		for(int i = 0;i < skuSignature.Length;i ++) skuSignature[i] = 0;
		for(int i = 0;i < aplVer.Length;i ++) aplVer[i] = 0;
		for(int i = 0;i < masterVer.Length;i ++) masterVer[i] = 0;
		for(int i = 0;i < fileVer.Length;i ++) fileVer[i] = 0;
		for(int i = 0;i < tutorialFlag.Length;i ++) tutorialFlag[i] = 0;
		for(int i = 0;i < deviceId.Length;i ++) deviceId[i] = 0;
		for(int i = 0;i < showId.Length;i ++) showId[i] = 0;
		for(int i = 0;i < dommein.Length;i ++) dommein[i] = 0;
		for(int i = 0;i < noticeTutorial.Length;i ++) noticeTutorial[i] = 0;
		
		aplVerLength		= 0;
		masterVerLength		= 0;
		fileVerLength		= 0;
		fileVerion			= 0;
		deviceVerLength		= 0;
		showIdLength		= 0;
		skuProductLength	= 0;
		skuDataLength		= 0;
		skuSignatureLength	= 0;
		
		gameMode			= 0;
		// The defaults are full volume, all push notifications on and battle deck 1.
		bgmVolume			= 1.0f;
		seVolume       		= 1.0f;
		pushStamina			= true;
		pushNews			= true;
		pushSpilit			= true;
		homeNotice			= 0;
		
		useDeck				= 0;
		useButtleDeck		= 1;
		ageCheck			= 0;
		
		domeinLength		= 0;
		
		// These calls run after the buffers have been zeroed, so each version buffer ends up
		// holding only the default string, and its length field is that string's byte count.
		SetAppVersion("0.0.59");
		SetMasterVersion("0.0.0");
		SetFileVersion("0");
		SetDommein(string.Empty);
		SetDeviceVersion(string.Empty);
		// ClearQuest runs last, so the quest block is reset even though the loops above do not
		// touch it.
		ClearQuest();
	}
	
	/// <summary>
	/// Copies the bytes into aplVer only when they are strictly shorter than the 16-byte buffer. A
	/// value of 16 bytes or more is ignored, and both the buffer and the length stay unchanged.
	/// Leftover bytes beyond a shorter new value stay in the array; only aplVerLength marks the
	/// valid part.
	/// </summary>
	public void SetAppVersion(string version){
		byte [] tmp = DpUtility.StringToByte(version);
		
		if(tmp.Length < aplVer.Length){
			for(int i = 0;i < tmp.Length;i ++){
				aplVer[i] = tmp[i];
			}
			
			// The getter reads only through this length, so stale trailing bytes do not enter the
			// returned string.
			aplVerLength = tmp.Length;
		}

	}
	
	/// <summary>
	/// Follows the same rule as SetAppVersion, with the 16-byte masterVer buffer and
	/// masterVerLength.
	/// </summary>
	public void SetMasterVersion(string version){
		byte [] tmp = DpUtility.StringToByte(version);

		if(tmp.Length < masterVer.Length){
			for(int i = 0;i < tmp.Length;i ++){
				masterVer[i] = tmp[i];
			}

			masterVerLength = tmp.Length;
		}
	}
	
	/// <summary>
	/// Follows the same rule, with the 16-byte fileVer buffer. It does not touch the separate int
	/// field fileVerion.
	/// </summary>
	public void SetFileVersion(string version){
		byte [] tmp = DpUtility.StringToByte(version);
		
		if(tmp.Length < fileVer.Length){
			for(int i = 0;i < tmp.Length;i ++){
				fileVer[i] = tmp[i];
			}
			
			fileVerLength = tmp.Length;
		}
	}
	
	/// <summary>
	/// Writes into deviceId and deviceVerLength. The 128-byte limit applies, and a value that is
	/// too long is ignored.
	/// </summary>
	public void SetDeviceVersion(string version){
		byte [] tmp = DpUtility.StringToByte(version);
		
		if(tmp.Length < deviceId.Length){
			for(int i = 0;i < tmp.Length;i ++){
				deviceId[i] = tmp[i];
			}
			
			deviceVerLength = tmp.Length;
		}
	}
	
	/// <summary>
	/// Follows the same rule with the 32-byte showId buffer. clear() does not call it, so
	/// showIdLength becomes zero there, and this method does not run.
	/// </summary>
	public void SetShowId(string version){
		byte [] tmp = DpUtility.StringToByte(version);
		
		if(tmp.Length < showId.Length){
			for(int i = 0;i < tmp.Length;i ++){
				showId[i] = tmp[i];
			}
			
			showIdLength = tmp.Length;
		}
	}
	
	/// <summary>
	/// Follows the same rule with the 128-byte dommein buffer and domeinLength.
	/// </summary>
	public void SetDommein(string version){
		byte [] tmp = DpUtility.StringToByte(version);
		
		if(tmp.Length < dommein.Length){
			for(int i = 0;i < tmp.Length;i ++){
				dommein[i] = tmp[i];
			}
			
			domeinLength = tmp.Length;
		}
	}
	
	/// <summary>
	/// Follows the same rule with the 128-byte selectRaidCod buffer. ClearQuest undoes it by
	/// zeroing both the buffer and selectRaidCodLength.
	/// </summary>
	public void SetRaidCode(string version){
		byte [] tmp = DpUtility.StringToByte(version);
		
		if(tmp.Length < selectRaidCod.Length){
			for(int i = 0;i < tmp.Length;i ++){
				selectRaidCod[i] = tmp[i];
			}
			
			selectRaidCodLength = tmp.Length;
		}
	}
	
	/// <summary>
	/// Each getter passes its buffer together with the stored length. The result is whatever the
	/// matching Set wrote last, or the default from clear().
	/// </summary>
	public string GetAppVersion(){
		return Utility.ByteToString2(aplVer,aplVerLength);
	}
	
	public string GetMasterVersion(){
		return Utility.ByteToString2(masterVer,masterVerLength);
	}

	public string GetFileVersion(){
		return Utility.ByteToString2(fileVer,fileVerLength);
	}
	
	public string GetDeviceVersion(){
		return Utility.ByteToString2(deviceId,deviceVerLength);
	}
	
	public string GetShowId(){
		return Utility.ByteToString2(showId,showIdLength);
	}
	
	public string GetDommein(){
		return Utility.ByteToString2(dommein,domeinLength);
	}
	
	public string GetRaidCode(){
		return Utility.ByteToString2(selectRaidCod, selectRaidCodLength);
	}
}
