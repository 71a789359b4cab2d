/* DebugManager.cs
 * 
 * デバックマネージャー
 */

using UnityEngine;
using System.Collections;

public class DebugManager : SingleObject<DebugManager> {
    //IconTest:スプライトシートの変数
    public int m_IconTestSheet = 1;

    public int             m_DebugQuestProgress;
    public bool            m_DebugResourceView;
    public static bool     M_DeckFlag;
    public static bool     g_CheckLog;
    public bool            m_TutorialSkipFlag;
    public bool            m_CacheClearFlag;
    public bool            m_MonsterBookFree;
    public bool            m_TutorialQuestWriter;
    public bool            m_UseLocalDatabase;

    //生成テスト用
    public static GameObject spriteFont;
    public static GameObject parent;
    public static int user_id;              //ユーザー：ID

    //デバック用　コスト
    public static int g_cost = 999;
    //デバック用　BOSS
    public static bool g_RaidBossStatus = true;


    void Awake()
    {
        // On iPhone and Android players the inspector value of m_DebugQuestProgress is replaced
        // with 0; every other platform keeps it.
        switch(Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                m_DebugQuestProgress = 0;
                break;
            case RuntimePlatform.Android:
                m_DebugQuestProgress = 0;
                break;        
        }
    }

    void Start()
    {
        // Forced off on every start, whatever the inspector value.
        m_UseLocalDatabase = false;
        switch (Application.platform)
        {        
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
                G_SetDebugLog("persistentDataPath: " + Application.persistentDataPath);
                break;
        }
        // Opens the g_CheckLog gate that G_SetDebugLog, G_SetDebugWarning and G_SetDebugText test
        // before anything else.
        if (isDebugMode)
        {
            g_CheckLog = true;
        }
    }
    public void m_ResetDebugCacheClear()
    {
        // Wipes every PlayerPrefs key and then resets quest data, only when m_CacheClearFlag is
        // set; otherwise nothing happens.
        if (m_CacheClearFlag)
        {
            SystemPlayerPrefs.instance.m_ClearData();
            SocialHelper.instance.m_ResetQuestData();
        }
    }
    /// <summary>
    /// On Android and iPhone this is true only in development builds; any other platform, the
    /// editor included, returns true unconditionally.
    /// </summary>
    public static bool isDebugMode
    {
        get{
            switch(Application.platform){
            case RuntimePlatform.Android :
            case RuntimePlatform.IPhonePlayer :
                if (UnityEngine.Debug.isDebugBuild) 
                {
	                return true;
            	}
                break;
            default :
                return true;
            }
	        return false;
        }
    }
    /// <summary>
    /// Constant false, so ResolutionSwitch.DisplayDetail always uses the non-I5 reference size.
    /// </summary>
    public static bool isIPhone5
    {
        get{
            return false;
        }
    }
    /// <summary>
    /// Checks only isDebugMode, not g_CheckLog, so errors are still logged while the log gate is
    /// closed.
    /// </summary>
    public static void G_SetDebugError(object str) 
    {
        if (isDebugMode) 
        {
            UnityEngine.Debug.LogError(str);
        }
    }
    public static bool G_DeckFlag
    {
        get
        {
            return DebugManager.M_DeckFlag;
        }
    }

    // global log
    public static void G_DebugLogTestIphone(string log)
    {
    }
    /// <summary>
    /// Logs only when both g_CheckLog and isDebugMode are true.
    /// </summary>
    public static void G_SetDebugWarning(object str) 
    {
        if (!g_CheckLog)
        {
            return;
        }
        if (isDebugMode) 
        {
            UnityEngine.Debug.LogWarning(str);
        }
    }
    public static void G_SetDebugLog(object str) 
    {
        if (!g_CheckLog)
        {
            return;
        }
        if (isDebugMode) 
        {
            UnityEngine.Debug.Log(str);
        }
    }
    /// <summary>
    /// Same gate as the overload above; context lets the Unity console highlight that object when
    /// the entry is selected.
    /// </summary>
    public static void G_SetDebugLog(object str,UnityEngine.Object context) 
    {
        if (!g_CheckLog)
        {
            return;
        }
        if (isDebugMode) 
        {
            UnityEngine.Debug.Log(str,context);
        }
    }
    /// <summary>
    /// Gated only by g_CheckLog; GUI.Label draws only when called from an OnGUI pass.
    /// </summary>
    public static void G_SetDebugText(Rect rect, string str)
    {
        if (!g_CheckLog)
        {
            return;
        }
        GUI.Label(rect, str); 
    }

    
    /// <summary>
    /// メモリ警告
    /// </summary>
    /// <param name="_object"></param>
    void ReceiveMemoryWarning(string _object)
    {
        UnityEngine.Debug.Log("Unity - ReceiveMemoryWarning");
		// Runs the release as a coroutine so the asset unload can finish across frames before
		// garbage collection.
		StartCoroutine(ReleaseMemory());
    }
	private IEnumerator ReleaseMemory(){
		// Asynchronously unloads unused assets.
		var async = Resources.UnloadUnusedAssets();
		UnityEngine.Debug.Log("ResourceClearStart");
		// Suspends until Resources.UnloadUnusedAssets completes, so GC.Collect below runs only
		// after the assets are released.
		yield return async;
		UnityEngine.Debug.Log("ResourceClearEnd");
		// The purpose of GC.Collect() is to force a garbage collection immediately.
		System.GC.Collect();
		UnityEngine.Debug.Log("Collect");
	}
}
