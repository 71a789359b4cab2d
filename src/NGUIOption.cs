/*
 * Runs the options screen: it shows and toggles the BGM, sound-effect and push-notification
 * settings, and can replay the opening or start a monster-book restore. Initialize reads the
 * current SystemAudio flags and the saved push flag and feeds them through ChangeBGM, ChangeSE and
 * ChangePushNotificationFlag. Those methods apply the audio state, swap sprites and enable only
 * the collider of the button that would change the setting. The CallBack methods are the button
 * entry points. Push changes reach the UI only after SocialHelper's coroutine invokes the callback
 * passed to it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NGUIOption : MonoBehaviour {

	public SystemPlayerPrefs systemPP;
	private SceneManager sceneManager;
    private SocialHelper socialHelper;

    public enum ButtonType
    {
        ON,
        OFF,
    }
    /// <summary>
    /// The type chooses the ON or OFF button, and _flag chooses the _00 or _01 variant. The caller
    /// passes !_flag for ON, so the two buttons always show opposite variants.
    /// </summary>
    private string GetButtonSpriteName(ButtonType _type, bool _flag)
    {
        switch (_type)
        {
            case ButtonType.ON: return _flag ? "UI15509_00" : "UI15509_01";
            case ButtonType.OFF: return _flag ? "UI15510_00" : "UI15510_01";
            default: return string.Empty;
        }
    }
	public GameObject buttonsParent;
	public List<GameObject> buttonsList;

    public Transform m_PushOnButton;
    public Transform m_PushOffButton;
    
    public UISprite m_bgmON;
	public UISprite m_bgmOFF;
	public UISprite m_seON;
	public UISprite m_seOFF;
	
	public BoxCollider m_seONColider;
	public BoxCollider m_seOFFColider;
	public BoxCollider m_bgmONColider;
	public BoxCollider m_bgmOFFColider;

    public string openingObj = "Data/Opening";

    private void Awake()
    {
        sceneManager = SingleObject<SceneManager>.instance;
        socialHelper = SingleObject<SocialHelper>.instance;
        // On iPhone the third entry is hidden and the fourth, fifth and the parent are moved, so
        // buttonsList needs at least five entries.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            buttonsList[2].gameObject.SetActiveRecursively(false);
            buttonsList[3].transform.localPosition = new Vector3(0, 50, -2);
            buttonsList[4].transform.localPosition = new Vector3(0, -40, -2);
            buttonsParent.transform.localPosition = new Vector3(0, -40, 0);
        }
    }

    public void Initialize()
    {
        // flg is simply true, so each if/else pair just branches on the bool being read.
        bool flg = true;
        bool playBGMFlag = SystemAudio.playBGM;
        if (playBGMFlag == !flg)
        {

            ChangeBGM(false);
        }
        else if (playBGMFlag == flg)
        {
            ChangeBGM(true);
        }
        bool playSEFlag = SystemAudio.playSE;
        if (playSEFlag == !flg)
        {
            ChangeSE(false);

        }
        else if (playSEFlag == flg)
        {
            ChangeSE(true);
        }
        // ChangeSE runs first and fills systemPP from the singleton if it is null, so systemPP is
        // set by the time it is read here.
        ChangePushNotificationFlag(systemPP.PushNotificationFlag);

    }
    
    
    /// <summary>
    /// In the off branch, SE volume is muted and only the ON collider accepts presses. In the on
    /// branch, volume returns to 1.0 and only the OFF collider accepts presses. Either way the
    /// choice is saved through m_SaveButtonSound.
    /// </summary>
    private void ChangeSE(bool _isOnSoundFX)
    {
        bool flg = true;
		if(systemPP == null)
		{
			systemPP = SingleObject<SystemPlayerPrefs>.instance;
		}
        if (_isOnSoundFX == !flg)
        {
			
            SystemAudio.SetSeFlag(false);
			m_seONColider.enabled = true;
			m_seOFFColider.enabled = false;
			m_seON.spriteName = "UI15509_00";
            m_seOFF.spriteName = "UI15510_01";
            m_seOFF.color = Color.white;
            SystemAudio.SetSeVolume(0.0f, 0.0f);
            UserData.g_CheckButtonSe = false;
			systemPP.m_SaveButtonSound(!flg);
        }
        else if (_isOnSoundFX == flg)
        {
            SystemAudio.SetSeFlag(true);
			m_seONColider.enabled = false;
			m_seOFFColider.enabled = true;
			m_seON.spriteName = "UI15509_01";
            m_seOFF.spriteName = "UI15510_00";
           
            m_seON.color = Color.white;
            SystemAudio.SetSeVolume(1.0f, 1.0f);
            // The check comes before the flag is set, so the confirmation sound plays only when SE
            // switches on from off, not when Initialize reapplies an already-on state.
            if (UserData.g_CheckButtonSe == false)
            {
                m_seON.transform.parent.gameObject.SendMessage("PlaySE");
            }
            UserData.g_CheckButtonSe = true;
            systemPP.m_SaveButtonSound(flg);
        }

    }

    /// <summary>
    /// Works like ChangeSE but only changes the flag, sprites, colliders and volume, without saving
    /// anything through systemPP.
    /// </summary>
    private void ChangeBGM(bool _isOnBGM)
    {
        bool flg = true;
        if (_isOnBGM == !flg)
        {
            SystemAudio.SetBGMFlag(false);
            m_bgmONColider.enabled = true;
            m_bgmOFFColider.enabled = false;
			m_bgmON.spriteName = "UI15509_00";
			m_bgmOFF.spriteName = "UI15510_01";
            m_bgmOFF.color = Color.white;
			SystemAudio.SetVolumeBgm(0.0f);
        }
        else if (_isOnBGM == flg)
        {
            SystemAudio.SetBGMFlag(true);
            m_bgmONColider.enabled = false;
            m_bgmOFFColider.enabled = true;
            m_bgmON.spriteName = "UI15509_01";
            m_bgmOFF.spriteName = "UI15510_00";
            m_bgmON.color = Color.white;
            SystemAudio.SetVolumeBgm(1.0f);
        }
    }

    private void PushInfoOnCallBack()
    {
        // The buttons change only inside the callback, after the server request coroutine reports
        // back; if it never calls back, they stay as they were.
        StartCoroutine(socialHelper.m_SendPushNotificationFlag(true, () =>
        {
            ChangePushNotificationFlag(true);
        }));
    }
    private void PushInfoOFFCallBack()
    {
        StartCoroutine(socialHelper.m_SendPushNotificationFlag(false, () =>
            {
                ChangePushNotificationFlag(false);
            }));
    }

    private void ChangePushNotificationFlag(bool _flag)
    {
        // When notifications are on, only the OFF button is clickable, and vice versa, so each
        // press can only change the state.
        m_PushOnButton.GetComponent<BoxCollider>().enabled = !_flag;
        m_PushOnButton.FindChild("Background").GetComponent<UISprite>().spriteName = GetButtonSpriteName(ButtonType.ON,!_flag);

        m_PushOffButton.GetComponent<BoxCollider>().enabled = _flag;
        m_PushOffButton.FindChild("Background").GetComponent<UISprite>().spriteName = GetButtonSpriteName(ButtonType.OFF, _flag);

    }

    private void SEONCallBack()
    {
        ChangeSE(true);
    }
    private void SEOFFCallBack()
    {
        ChangeSE(false);
    }
    private void BGMONCallBack()
    {
        ChangeBGM(true);
    }
    private void BGMOFFC1llBack()
    {
        ChangeBGM(false);
    }

    private void OpeningCallBack()
    {
        // Loads the prefab at the openingObj resource path and parents it under this object at
        // unit scale, offset to z -180.
        GameObject ex = Instantiate(Resources.Load(openingObj)) as GameObject;
        ex.transform.parent = transform;
        ex.transform.localScale = Vector3.one;

        
        ex.transform.localPosition = new Vector3(0, 0, -180);
    }

    private void RestoreCallBack()
    {
        string mes = "會失去部分圖鑑資料：\n\uEEBD未獲得的魔物情報、\n\uEEBD魔物已讀情報。\n\n是否確定？";
        // Hands the dialog this object and the method name RestoreData, along with the message and
        // mode 2.
        sceneManager.m_SetDialogWindow("※注意", mes, this.gameObject, "RestoreData", 2);
    }

    public void RestoreData()
    {
        StartCoroutine(RestoreBookCoroutine());
    }

    private IEnumerator RestoreBookCoroutine()
    {
        // Waits for the monster-book repair coroutine to finish before showing the completion
        // dialog, which has no target object or callback.
        yield return StartCoroutine(socialHelper.m_RepairMonsterBook());
        SingleObject<SceneManager>.instance.m_SetDialogWindow(
            string.Empty,
            "恢原完成。", 
            null, null, 0);
    }
    private void OnDestory()
    {
        // Drops the sprite and collider references and empties the opening path.
        m_seON = null;
        m_seOFF = null;
        m_bgmON = null;
        m_bgmOFF = null;
        m_seONColider = null;
        m_seOFFColider = null;
        m_bgmONColider = null;
        m_bgmOFFColider = null;
        openingObj = string.Empty;
    }
}
