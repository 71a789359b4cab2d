/*
 * Drives the option menu's background-music and sound-effect toggles. Each setting has an ON and
 * an OFF sprite plus one collider per side. The side matching the current state gets its "_01"
 * sprite and a disabled collider, so only the opposite choice can be tapped. SetState syncs the
 * display from SystemAudio's flags, and the four public callbacks route to ChangeBGM or ChangeSE,
 * which update SystemAudio, the sprites and the colliders. ChangeSE also records the choice in
 * UserData and through SystemPlayerPrefs.
 */
using UnityEngine;

public class OptionMenuCtrl : MonoBehaviour
{
	public 		SystemPlayerPrefs	systemPP;
	public      UISprite            m_BGM_ON;
	public      UISprite            m_BGM_OFF;
	public      UISprite            m_SE_ON;
	public      UISprite            m_SE_OFF;

	public      BoxCollider         m_BGMOnBox;
	public      BoxCollider         m_BGMOffBox;
	public      BoxCollider         m_SEOnBox;
	public      BoxCollider         m_SEOffBox;

    /// <summary>
    /// Written only by SetState; ChangeBGM and ChangeSE leave these flags untouched.
    /// </summary>
    private bool   m_bBGMON = true;
    private bool   m_bSEON = true;

	void Update()
	{
	}
	
	/// <summary>
	/// Call when the menu opens so the buttons reflect SystemAudio's current BGM and SE flags.
	/// </summary>
	public void SetState()
	{
		m_bBGMON = SystemAudio.playBGM;
		m_bSEON  = SystemAudio.playSE;
		SetBGMButton();
		SetSEButton();
	}

	void  SetBGMButton()
	{
		// The ON state shows ON's "_01" and OFF's "_00" sprite and enables only the OFF collider;
		// the OFF state is the mirror image.
		if( m_bBGMON == true )
		{
			m_BGM_ON.spriteName         = "UI15509_01";
			m_BGM_OFF.spriteName        = "UI15510_00";
			m_BGMOnBox.enabled          = false;
			m_BGMOffBox.enabled         = true;
        }
		else
		{
			m_BGM_ON.spriteName         = "UI15509_00";
			m_BGM_OFF.spriteName        = "UI15510_01";
			m_BGMOnBox.enabled          = true;
			m_BGMOffBox.enabled         = false;
		}
	}

	void  SetSEButton()
	{
		if( m_bSEON == true )
		{
			m_SE_ON.spriteName          = "UI15509_01";
			m_SE_OFF.spriteName         = "UI15510_00";
			m_SEOnBox.enabled           = false;
			m_SEOffBox.enabled          = true;
		}
		else
		{
			m_SE_ON.spriteName          = "UI15509_00";
			m_SE_OFF.spriteName         = "UI15510_01";
			m_SEOnBox.enabled           = true;
			m_SEOffBox.enabled          = false;
		}
	}

	//	ボタンのコールバック登録。

	public void BGMoffCallBack()
	{
		ChangeBGM( false );
	}
	public void BGMonCallBack()
	{
		ChangeBGM( true );
	}

	public void SEoffCallBack()
	{
		ChangeSE( false );
	}
	public void SEonCallBack()
	{
		ChangeSE( true );
	}

	void ChangeSE(bool _isOnSoundFX)
	{
		bool is_OnSEbtn = true;
		bool is_OffSEbtn = false;
		
		// Falls back to the SystemPlayerPrefs singleton when no instance was assigned; only
		// ChangeSE needs it.
		if (null == systemPP)
		{
			systemPP = SingleObject<SystemPlayerPrefs>.instance;
		}
		
		// The two local constants make these branches simply "_isOnSoundFX is false" and
		// "_isOnSoundFX is true".
		if(is_OffSEbtn == _isOnSoundFX)
		{
			SystemAudio.SetSeFlag( false );
			m_SEOnBox.enabled = true;
			m_SEOffBox.enabled = false;
			m_SE_ON.spriteName = "UI15509_00";
			m_SE_OFF.spriteName = "UI15510_01";
			m_SE_OFF.color = Color.white;
			SystemAudio.SetSeVolume( 0.0f, 0.0f );
			UserData.g_CheckButtonSe = false;
			systemPP.m_SaveButtonSound( false );
		}
		else if(is_OnSEbtn == _isOnSoundFX)
		{
			SystemAudio.SetSeFlag( true );
			m_SEOnBox.enabled = false;
			m_SEOffBox.enabled = true;
			m_SE_ON.spriteName = "UI15509_01";
			m_SE_OFF.spriteName = "UI15510_00";
			m_SE_ON.color = Color.white;
			SystemAudio.SetSeVolume( 1.0f, 1.0f );

			// The parent's PlaySE handler runs only when switching on from a recorded off state,
			// so the confirmation sound plays with effects already enabled.
			if( UserData.g_CheckButtonSe == false )
			{
				m_SE_ON.transform.parent.gameObject.SendMessage( "PlaySE" );
			}
			UserData.g_CheckButtonSe = true;
			systemPP.m_SaveButtonSound ( true );
		}
	}
	
	/// <summary>
	/// Same widget handling as ChangeSE, but it changes only SystemAudio's BGM flag and volume and
	/// writes nothing to UserData or SystemPlayerPrefs.
	/// </summary>
	void ChangeBGM(bool _isOnBGM)
	{
		bool is_OnBGMbtn = true;
		bool is_OffBGMbtn = false;
		
		if(is_OffBGMbtn == _isOnBGM)
		{
			SystemAudio.SetBGMFlag( false );
			m_BGMOnBox.enabled = true;
			m_BGMOffBox.enabled = false;
			m_BGM_ON.spriteName = "UI15509_00";
			m_BGM_OFF.spriteName = "UI15510_01";
			m_BGM_OFF.color = Color.white;
			SystemAudio.SetVolumeBgm(0f);
			
		}
		else if(is_OnBGMbtn == _isOnBGM)
		{
			SystemAudio.SetBGMFlag( true );
			m_BGMOnBox.enabled = false;
			m_BGMOffBox.enabled = true;
			m_BGM_ON.spriteName = "UI15509_01";
			m_BGM_OFF.spriteName = "UI15510_00";
			m_BGM_ON.color = Color.white;
			SystemAudio.SetVolumeBgm(1f);
		}
	}

	void	OnDestroy()
	{
		m_BGM_ON		=	null;
		m_BGM_OFF		=	null;
		m_SE_ON			=	null;
		m_SE_OFF		=	null;

		m_BGMOnBox		=	null;
		m_BGMOffBox		=	null;
		m_SEOnBox		=	null;
		m_SEOffBox		=	null;
	}


}
