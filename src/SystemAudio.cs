//
// サウンドシステム
//
// 制作日:2011/10/07
//
using UnityEngine;
using System.Collections.Generic;

//======================================================================================
// class & structure
//======================================================================================

// サウンドクラス
public class SystemAudio : MonoBehaviour
{
	//========================
	// class & structure
	// Class,構造体
	//========================
	// 要素クラス
	public class ElementAudio
	{
		/// <summary>
		/// The AudioSource on this entry's own GameObject; it is null for an empty BGM slot.
		/// </summary>
		private AudioSource m_audio;	// オーディオ情報
		/// <summary>
		/// Lookup key for PauseSe and StopSe. SEs played without a name all share the empty string.
		/// </summary>
		private string m_name;			// 名前
		/// <summary>
		/// Playback position saved on pause and written back after resuming.
		/// </summary>
		private float m_timePause;		// ポーズ時の再生時間
		/// <summary>
		/// Keeps Update from destroying a paused SE, whose isPlaying is false while paused.
		/// </summary>
		private bool m_isPause;			// ポーズフラグ

		// アクセサ
		public AudioSource Audio
		{
			get { return m_audio; }
			set { m_audio = value; }
		}
		public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}
		public float TimePause
		{
			get { return m_timePause; }
			set { m_timePause = value; }
		}
		public bool IsPause
		{
			get { return m_isPause; }
			set { m_isPause = value; }
		}
	}

	//========================
	// constant
	// 定数
	//========================
	private const string	INSTANCE_NAME		= "SystemAudio";
	/// <summary>
	/// Two slots allow a cross-fade: the new track fades in on one slot while the old one fades out
	/// on the other.
	/// </summary>
	private const int		BGM_MAX				= 2;
	private const float		BGM_FADE_TIME		= 0.5f;		// BGMフェード時間
	private const float		VOLUME_MAX			= 1f;		// ボリューム最大値

	//========================
	// 変数
	//========================
	public static SystemPlayerPrefs	systemPP;										// 保存データ
	/// <summary>
	/// Both flags are persisted through systemPP under "playSE" and "playBGM", read in Awake and
	/// changed by SetSeFlag and SetBGMFlag.
	/// </summary>
	public static bool		playSE;													// SE再生フラグ
	public static bool		playBGM;												// BGM再生フラグ

	/// <summary>
	/// Set only by Create. PlayBgm and PlaySe parent their objects under it, so they need Create to
	/// have run first.
	/// </summary>
	static private SystemAudio	sm_instance				= null;						// インスタンス

	static private ElementAudio[]	sm_bgm				= new ElementAudio[BGM_MAX];// BGM情報リスト
	static private List<ElementAudio>	sm_listSe		= new List<ElementAudio>();	// SE情報リスト

	/// <summary>
	/// int.MaxValue means no BGM is current; otherwise it is the slot that fades in or stays at
	/// full volume.
	/// </summary>
	static private int		sm_bgmPlayIndex				= int.MaxValue;				// 再生しているBGM
	/// <summary>
	/// The fade length and the time remaining; their ratio drives the BGM volumes in Update.
	/// </summary>
	static private float	sm_bgmFadeTimeMax			= BGM_FADE_TIME;			// BGMフェード時間最大値
	static private float	sm_bgmFadeTime				= BGM_FADE_TIME;			// BGMフェード時間
	static private bool		sm_isFade					= false;					// フェード中

	/// <summary>
	/// The current slot fades up to this value and other slots fade down from it; the properties
	/// below keep it in 0..1.
	/// </summary>
	static private float	sm_bgmVolumeMax				= VOLUME_MAX;				// BGMボリューム最大値
	/// <summary>
	/// Floor that a fading-out slot never drops below.
	/// </summary>
	static private float	sm_bgmVolumeMin				= 0.0f;						// BGMボリューム最小値

	static private float	sm_seVolumeMax				= VOLUME_MAX;				// SEボリューム最大値
	static private float	sm_seVolumeMin				= 0.0f;						// SEボリューム最小値

	//========================
	// unity関数
	//========================
	// 初期化
	protected void Awake()
	{
		// Fills both slots with empty entries, so later code can index them without creating them.
		for( int i = 0; i < BGM_MAX; ++i )
		{
			sm_bgm[i] = new ElementAudio();
		}

		systemPP = SingleObject<SystemPlayerPrefs>.instance;
		// An empty stored value is replaced by "true", so each flag is on unless "false" was
		// saved.
		if (systemPP.m_LoadData("playSE") == string.Empty)
		{
			systemPP.m_SaveData("playSE", "true");
		}
		if (systemPP.m_LoadData("playBGM") == string.Empty)
		{
			systemPP.m_SaveData("playBGM", "true");
		}
		
		// Convert.ToBoolean accepts "true" or "false" in any letter case and throws
		// FormatException on other text.
		playSE = System.Convert.ToBoolean(systemPP.m_LoadData("playSE"));
		playBGM = System.Convert.ToBoolean(systemPP.m_LoadData("playBGM"));
		
		if (!playBGM) { SetVolumeBgm(0); }
		if (!playSE) { SetSeVolume(0, 0);}
	}

	// 開始
	protected void Start()
	{
		// Runs the rename once, so the object has its counted name from the first frame.
		LateUpdate();
	}

	// 毎フレーム毎に呼ばれる
	protected void Update()
	{
		// The fade only advances while BGM is enabled. With playBGM false the timer is frozen and
		// the volumes stay where they are.
		if( sm_isFade == true && playBGM == true)
		{
			sm_bgmFadeTime -= Time.deltaTime;
			// When time runs out it is pinned at 0 and sm_isFade is cleared, so this frame applies
			// the final volumes and stops the faded-out slots.
			if( sm_bgmFadeTime <= 0 )
			{
				sm_bgmFadeTime = 0;
				sm_isFade = false;
			}

			for( int i = 0; i < BGM_MAX; ++i )
			{
				if( sm_bgm[i] == null || sm_bgm[i].Audio == null ) { continue; }
				// Fraction of the fade left, times the max volume. Example: max 1 and a 0.5 s fade
				// with 0.3 s left gives 0.6, so the old slot plays at 0.6 and the current one at
				// 0.4. A zero-length fade gives 0 and switches at once.
				float volume = sm_bgmFadeTimeMax > 0 ? sm_bgmFadeTime / sm_bgmFadeTimeMax * sm_bgmVolumeMax : 0;
				// Every slot that is not current fades down. After StopAllBgm no slot is current,
				// so both fade out.
				if( i != sm_bgmPlayIndex )
				{
					sm_bgm[i].Audio.volume = volume;
					if( sm_bgm[i].Audio.volume < sm_bgmVolumeMin )
					{
						sm_bgm[i].Audio.volume = sm_bgmVolumeMin;
					}

					// Faded-out slots are stopped, not destroyed; their object is released when
					// PlayBgm next reuses the slot.
					if( sm_isFade == false )
					{
						StopBgm(i);
					}
				}
				else
				{
					sm_bgm[i].Audio.volume = sm_bgmVolumeMax - volume;
				}
			}
		}
		
		// Sound effects that have finished or were stopped, and are not paused, are destroyed and
		// removed from the list.
		for( int i = 0; i < sm_listSe.Count; ++i )
		{
			if( !sm_listSe[i].Audio.isPlaying && !sm_listSe[i].IsPause )
			{
				DestroySe(i);
			}
		}
	}

	// 最終更新
	protected void LateUpdate()
	{
		// Names the object "SystemAudio[ n ]", where n is the number of sound objects currently
		// parented under it.
		if( Instance != null && Instance.transform != null )
		{
			Instance.name = string.Format( "{0}[ {1} ]", INSTANCE_NAME, Instance.transform.GetChildCount() );
		}
	}

	// フラグの変更
	public static void SetBGMFlag (bool _flag)
	{
		// Only stores and persists the flag; no playing source is changed here.
		switch (_flag)
		{
			case false:
				systemPP.m_SaveData("playBGM", "false");
				playBGM = false;
				break;
			case true:
				systemPP.m_SaveData("playBGM", "true");
				playBGM = true;
				break;
		}
	}

	// フラグの変更
	public static void SetSeFlag (bool _flag)
	{
		// Works like SetBGMFlag, but for the SE flag under "playSE".
		switch (_flag)
		{
			case false:
				systemPP.m_SaveData("playSE", "false");
				playSE = false;
				break;
			case true:
				systemPP.m_SaveData("playSE", "true");
				playSE = true;
				break;
		}
	}

	// BGMの再生.
	public static void PlayBgm( AudioClip audioClip, float fadeTime = BGM_FADE_TIME, bool loop = true )
	{
		if( sm_bgm == null ) { return; }

		if( audioClip == null )
		{
			DebugManager.G_SetDebugError( "Not BGM Audio![ ??? ]" );
			return;
		}

		// 既に再生しているオーディオチェック
		if( sm_bgmPlayIndex != int.MaxValue && sm_bgm[sm_bgmPlayIndex] != null && sm_bgm[sm_bgmPlayIndex].Audio != null && audioClip == sm_bgm[sm_bgmPlayIndex].Audio.clip )
		{
			// Asking for the track that is already current creates nothing. The fade restarts, so
			// the current slot's volume rises again from near zero over fadeTime.
			SetBgmFade( fadeTime );
			return;
		}

		// 空いているインデックス取得.
		sm_bgmPlayIndex = GetBgmNonPlayIndex();
		// Returns here when no free slot was found, leaving sm_bgmPlayIndex as int.MaxValue.
		if( sm_bgmPlayIndex == int.MaxValue ) { return; }

		// 空きインデックスの初期化
		DestroyBgm( sm_bgmPlayIndex );

		// サウンドオブジェクト作成
		GameObject obj			= new GameObject();
		sm_bgm[sm_bgmPlayIndex].Audio	= obj.AddComponent<AudioSource>();
		sm_bgm[sm_bgmPlayIndex].Audio.clip	= audioClip;
		sm_bgm[sm_bgmPlayIndex].Audio.loop	= loop;
		sm_bgm[sm_bgmPlayIndex].Audio.name	= "BGM[ " + audioClip.name + " ]";
		// Parenting under the singleton lets LateUpdate count the object and keeps it alive across
		// scene loads along with the singleton.
		sm_bgm[sm_bgmPlayIndex].Audio.transform.parent	= Instance.transform;
		// The new source starts silent; Update raises it to sm_bgmVolumeMax over fadeTime while
		// the previous slot fades down.
		sm_bgm[sm_bgmPlayIndex].Audio.volume = 0;
		sm_bgm[sm_bgmPlayIndex].Audio.Play();

		// Starting the fade after Play is what drives the cross-fade in Update.
		SetBgmFade( fadeTime );
	}
	/// <summary>
	/// Works like the AudioClip overload, but loads the clip from Resources by path and names the
	/// object after that path.
	/// </summary>
	public static void PlayBgm( string fileName, float fadeTime = BGM_FADE_TIME, bool loop = true )
	{
		if( sm_bgm == null ) { return; }

		AudioClip audioClip = Resources.Load( fileName, typeof(AudioClip) ) as AudioClip;
		if( audioClip == null )
		{
			DebugManager.G_SetDebugError( "Not BGM Audio![ " + fileName + " ]" );
			return;
		}

		// 既に再生しているオーディオチェック
		if( sm_bgmPlayIndex != int.MaxValue && sm_bgm[sm_bgmPlayIndex] != null && sm_bgm[sm_bgmPlayIndex].Audio != null && audioClip == sm_bgm[sm_bgmPlayIndex].Audio.clip )
		{
			SetBgmFade( fadeTime );
			return;
		}

		// 空いているインデックス取得.
		sm_bgmPlayIndex = GetBgmNonPlayIndex();
		if( sm_bgmPlayIndex == int.MaxValue ) { return; }

		// 空きインデックスの初期化
		DestroyBgm( sm_bgmPlayIndex );

		// サウンドオブジェクト作成
		GameObject obj			= new GameObject();
		sm_bgm[sm_bgmPlayIndex].Audio	= obj.AddComponent<AudioSource>();
		sm_bgm[sm_bgmPlayIndex].Audio.clip	= audioClip;
		sm_bgm[sm_bgmPlayIndex].Audio.loop	= loop;
		sm_bgm[sm_bgmPlayIndex].Audio.name	= "BGM[ " + fileName + " ]";
		sm_bgm[sm_bgmPlayIndex].Audio.transform.parent	= Instance.transform;
		sm_bgm[sm_bgmPlayIndex].Audio.volume = 0;
		sm_bgm[sm_bgmPlayIndex].Audio.Play();

		SetBgmFade( fadeTime );
	}

	public static void PauseBgm( bool isPause )
	{
		// Does nothing when no BGM is current, such as after StopAllBgm.
		if( sm_bgmPlayIndex == int.MaxValue ) { return; }

		if( isPause == true )
		{
			sm_bgm[sm_bgmPlayIndex].Audio.Pause();
			sm_bgm[sm_bgmPlayIndex].TimePause = sm_bgm[sm_bgmPlayIndex].Audio.time;
			sm_bgm[sm_bgmPlayIndex].IsPause = true;
		}
		else
		{
			sm_bgm[sm_bgmPlayIndex].Audio.Play();
			// Play is called first and the saved time is applied after it, so playback continues
			// from the paused position.
			sm_bgm[sm_bgmPlayIndex].Audio.time = sm_bgm[sm_bgmPlayIndex].TimePause;
			sm_bgm[sm_bgmPlayIndex].IsPause = false;
		}
	}

	// BGM停止
	static private void StopBgm( int index )
	{
		if( sm_bgm == null ) { return; }

		if( sm_bgm[index] != null && sm_bgm[index].Audio != null )
		{
			sm_bgm[index].Audio.Stop();
			sm_bgm[index].IsPause = false;
		}
		
		// Clearing the index when the current slot is stopped marks that no BGM is current.
		if( index == sm_bgmPlayIndex ) { sm_bgmPlayIndex = int.MaxValue; }
	}
	
	// 全BGM停止
	public static void StopAllBgm( float fadeTime = BGM_FADE_TIME )
	{
		if( sm_bgm == null ) { return; }

		// No slot is current after this, so Update fades every slot down and stops each one when
		// the fade ends.
		SetBgmFade( fadeTime );
		
		sm_bgmPlayIndex = int.MaxValue;
	}

	// 指定インデックスBGM削除
	static void DestroyBgm( int index )
	{
		// The entry object is kept and reset, so the slot array never holds null after Awake.
		if( sm_bgm[index] != null && sm_bgm[index].Audio != null )
		{
			sm_bgm[index].Audio.Stop();
			Destroy( sm_bgm[index].Audio.gameObject );
			sm_bgm[index].Audio = null;
			sm_bgm[index].TimePause = 0f;
			sm_bgm[index].Name = string.Empty;
			sm_bgm[index].IsPause = false;
		}
	}

	public static void SetVolumeBgm( float volume )
	{
		// Clamps the value to 0..1. During a fade Update rewrites the volume every frame, so this
		// value holds only once the fade has ended.
		if( volume < 0 ) { volume = 0; }
		else if( volume > VOLUME_MAX ) { volume = VOLUME_MAX; }
		if( sm_bgmPlayIndex != int.MaxValue && sm_bgm[sm_bgmPlayIndex] != null )
		{
			sm_bgm[sm_bgmPlayIndex].Audio.volume = volume;
		}
	}

	// SE再生
	public static void PlaySe( AudioClip audioClip, float volume, bool loop = false, float velocity = 0 )
	{
		// Forwards with an empty name, so PauseSe and StopSe can reach this SE only together with
		// other unnamed ones.
		PlaySe( audioClip, loop, string.Empty, volume, 0 );
	}
	public static void PlaySe( AudioClip audioClip, bool loop = false, string name = "", float volume = 1.0f, float velocity = 0 )
	{
		// オーディオ存在確認
		if( audioClip == null )
		{
			DebugManager.G_SetDebugError( "Not SE![ ??? ]" );
			return;
		}

		// 振れ幅
		if( velocity > 0 )
		{
			if( velocity > 1f ) { velocity = 1f; }
			// velocity is a random spread: it is capped at 1, then replaced by a value in
			// [-velocity, velocity] that is added to the volume.
			velocity = UnityEngine.Random.Range( -velocity, velocity );
		}

		// サウンドオブジェクト作成	
		GameObject obj			= new GameObject();
		AudioSource audio		= obj.AddComponent<AudioSource>();
		audio.name				= "SE[ " + audioClip.name + " ]";
		audio.clip				= audioClip;
		audio.loop				= loop;
		audio.transform.parent	= Instance.transform;
		audio.volume			= volume + velocity;
		// The result is clamped to 0..1. Example: volume 0.8, velocity 0.3 and a random draw of
		// 0.25 give 1.05, which is stored as 1.
		if( audio.volume > 1f ) { audio.volume = 1f; }
		else if( audio.volume < 0 ) { audio.volume = 0; }
		audio.Play();

		ElementAudio elementAudio	= new ElementAudio();
		elementAudio.Audio			= audio;
		elementAudio.Name			= name;
		// Tracked until Update sees it neither playing nor paused, so a looping SE lives until it
		// is stopped.
		sm_listSe.Add( elementAudio );
	}
	/// <summary>
	/// Forwards with an empty name, as the AudioClip overload does.
	/// </summary>
	public static void PlaySe( string fileName, float volume, bool loop = false, float velocity = 0 )
	{
		PlaySe( fileName, loop, string.Empty, volume, 0 );
	}
	/// <summary>
	/// Works like the AudioClip overload, but loads from Resources and names the object after the
	/// path.
	/// </summary>
	public static void PlaySe( string fileName, bool loop = false, string name = "", float volume = 1.0f, float velocity = 0 )
	{
		AudioClip audioClip = Resources.Load( fileName, typeof(AudioClip) ) as AudioClip;
		if( audioClip == null )
		{
			DebugManager.G_SetDebugError( "Not SE![ " + fileName + " ]" );
			return;
		}
		
		// 振れ幅
		if( velocity > 0 )
		{
			if( velocity > 1f ) { velocity = 1f; }
			velocity = UnityEngine.Random.Range( -velocity, velocity );
		}

		// サウンドオブジェクト作成	
		GameObject obj			= new GameObject();
		AudioSource audio		= obj.AddComponent<AudioSource>();
		audio.name				= "SE[ " + fileName + " ]";
		audio.clip				= audioClip;
		audio.loop				= loop;
		audio.transform.parent	= Instance.transform;
		audio.volume			= volume + velocity;
		if( audio.volume > 1f ) { audio.volume = 1f; }
		else if( audio.volume < 0 ) { audio.volume = 0; }
		audio.Play();

		ElementAudio elementAudio	= new ElementAudio();
		elementAudio.Audio			= audio;
		elementAudio.Name			= name;
		sm_listSe.Add( elementAudio );
	}

	// SE ポーズ
	public static void PauseSe( bool isPause, string name )
	{
		// Only the first SE with a live source and the given name is paused or resumed.
		int index = int.MaxValue;
		for( int i = 0; i < sm_listSe.Count; ++i )
		{
			if( sm_listSe[i].Audio == null ) { continue; }
			
			if( sm_listSe[i].Name == name )
			{
				index = i;
				break;
			}
		}
		if( index == int.MaxValue ) { return; }
		
		if( isPause == true )
		{
			sm_listSe[index].Audio.Pause();
			sm_listSe[index].TimePause = sm_listSe[index].Audio.time;
			sm_listSe[index].IsPause = true;
		}
		else
		{
			// Resuming writes back the saved position after Play, as PauseBgm does.
			sm_listSe[index].Audio.Play();
			sm_listSe[index].Audio.time = sm_listSe[index].TimePause;
			sm_listSe[index].IsPause = false;
		}
	}

	// 指定オーディオ停止
	public static void StopSe( string name )
	{
		// Stops every SE with this name. Update destroys them on its next pass, since they are
		// neither playing nor paused.
		for( int i = 0; i < sm_listSe.Count; ++i )
		{
			if( sm_listSe[i].Audio != null && sm_listSe[i].Name == name )
			{
				sm_listSe[i].Audio.Stop();
				sm_listSe[i].IsPause = false;					
			}
		}
	}
	
	// 全オーディオ停止
	public static void StopAllSe()
	{
		// The stopped SEs are cleaned up by Update, not here.
		for( int i = 0; i < sm_listSe.Count; ++i )
		{
			if( sm_listSe[i].Audio != null )
			{
				sm_listSe[i].Audio.Stop();
				sm_listSe[i].IsPause = false;					
			}
		}
	}
	
	// SE削除
	static void DestroySe( int index )
	{
		if( sm_listSe != null && sm_listSe[index] != null && sm_listSe[index].Audio != null )
		{
			sm_listSe[index].Audio.Stop();
			Destroy( sm_listSe[index].Audio.gameObject );
			// RemoveAt shifts every later entry down by one.
			sm_listSe.RemoveAt( index );
		}
	}

	// 全サウンドオブジェクト再生停止
	public static void StopAll()
	{
		// BGM fades out over the default time while every SE stops at once.
		StopAllBgm( BGM_FADE_TIME );
		StopAllSe();
	}

	// Bgm非再生のインデックス取得
	static int GetBgmNonPlayIndex()
	{
		// Returns the first slot that is not current: 1 when slot 0 is current, otherwise 0.
		for( int i = 0; i < BGM_MAX; ++i )
		{
			if( i != sm_bgmPlayIndex )
			{
				return i;
			}
		}

		DebugManager.G_SetDebugWarning( "Audio Not Play BGM!" );
		return int.MaxValue;
	}
	
	// BGMフェード開始
	static void SetBgmFade( float time )
	{
		// Restarts the fade from full length; a fade already in progress is replaced, not
		// extended.
		sm_bgmFadeTimeMax	= time;
		sm_bgmFadeTime		= sm_bgmFadeTimeMax;
		sm_isFade			= true;
	}
	
	// BGM音量
	public static void SetBgmVolume( float volumeMin, float volumeMax )
	{
		// Both bounds go through the clamping properties; min is not checked against max.
		BgmVolumeMin = volumeMin;
		BgmVolumeMax = volumeMax;
	}
	// SE音量
	public static void SetSeVolume( float volumeMin, float volumeMax )
	{
		SeVolumeMin = volumeMin;
		SeVolumeMax = volumeMax;
	}

	/// <summary>
	/// Each of the four volume properties clamps its value to 0..1 before storing it.
	/// </summary>
	public static float BgmVolumeMax
	{
		get { return sm_bgmVolumeMax; }
		set
		{
			if( value > VOLUME_MAX ) { value = VOLUME_MAX; }
			else if( value < 0 ) { value = 0; }
			sm_bgmVolumeMax = value;
		}
	}
	public static float BgmVolumeMin
	{
		get { return sm_bgmVolumeMin; }
		set
		{
			if( value > VOLUME_MAX ) { value = VOLUME_MAX; }
			else if( value < 0 ) { value = 0; }
			sm_bgmVolumeMin = value;
		}
	}

	public static float SeVolumeMax
	{
		get { return sm_seVolumeMax; }
		set
		{
			if( value > VOLUME_MAX ) { value = VOLUME_MAX; }
			else if( value < 0 ) { value = 0; }
			sm_seVolumeMax = value;
		}
	}
	public static float SeVolumeMin
	{
		get { return sm_seVolumeMin; }
		set
		{
			if( value > VOLUME_MAX ) { value = VOLUME_MAX; }
			else if( value < 0 ) { value = 0; }
			sm_seVolumeMin = value;
		}
	}

	// 作成
	public static void Create( GameObject parent = null )
	{
		// Only the first call creates the object. Awake runs during AddComponent, so the slots and
		// flags are ready when this returns.
		if( sm_instance == null )
		{
			GameObject obj = new GameObject();
			if( parent != null )
			{
				obj.transform.parent    = parent .transform; 
			}
			sm_instance = obj.AddComponent( typeof(SystemAudio) ) as SystemAudio;
			DontDestroyOnLoad( obj );
		}
	}

	public static SystemAudio Instance
	{
		// Null until Create has run.
		get { return sm_instance; }
	}
}
