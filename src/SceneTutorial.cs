/*
 * Runs the tutorial scene. Start reads the server tutorial count and the starter monster type,
 * overwrites the user stats with fixed values for that step and instantiates the step's prefab.
 * Each prefab is loaded from "Prefab/Tutorial/Tutorial" + (step + 1), after which tutorialID holds
 * that next number. Update runs FadeMask every frame to fade a full-screen mask according to
 * maskMode. After a battle result is confirmed, the count is sent, m_SendSceneChangeCallback
 * starts a fade-out and records battleNum, and the next prefab is created once the mask is opaque.
 * The second NaviCallBack ends the tutorial and sends the loading scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class SceneTutorial : SceneBase {
	/// <summary>
	/// NaviCallBack moves NAVI00 to NAVI01, and the next call ends the tutorial.
	/// </summary>
	public enum MODE{
		NAVI00,
		NAVI01,
	};
	public MODE			mode;

	public MASKMODE		maskMode;
	
	public Camera		directionCamera;
	public GameObject	NowLoading;
	
	public GameObject	guestIconParent;
	public GameObject	nowPlayTutorial;
	public GameObject	guestBoard;
	public Transform	tutorialRootEvent;
	
	public NGUISceneInfoAnimation	sceneInfoText;
	public NGUINaviCharacter		naviCharacter;
	public NGUINaviArrow			naviArrow;
	
	public UILabel	guestBoardFriendPoint;
	public UILabel	guestBoardMessage;
	
	public TutorialUserInfo	tutorialUserInfo;
	
	public List<string> labelList00;
	
	/// <summary>
	/// After CreateTutorial(n) this holds n + 1, so the values 2, 5 and 6 checked later mean
	/// prefabs Tutorial2, Tutorial5 and Tutorial6 are playing.
	/// </summary>
	public int tutorialID;
	public int sectionID;
	
	public int playerTypeID;
	public int monsterTypeID;
	/// <summary>
	/// The other two types of the three-type cycle, derived from monsterTypeID in Start.
	/// </summary>
	public int subMonster00Type;
	public int subMonster01Type;

	public UILabel	friendPoint;
	public UILabel	friendMonsterName;


	/// <summary>
	/// 拡縮可能なポリゴン変数
	/// </summary>
	public	UISprite	fadeMaskSprite;
	/// <summary>
	/// マスクのコライダー
	/// </summary>
	public	BoxCollider	fadeMaskCollider;
	/// <summary>
	/// フェード速度
	/// </summary>
	public	float		maskFadeSpeed;
	/// <summary>
	/// バトル前に固定黒マスク化を実施したか？
	/// </summary>
	public	bool	fixFadeOut		= false;

	//	バトル前か後かのフラグ．tureがバトル後．
	public bool	isAfterBattle	= false;

	/// <summary>
	/// Passed to CreateTutorial when the post-battle fade-out becomes opaque; for example 2 loads
	/// Tutorial3 and sets tutorialID to 3.
	/// </summary>
	public int	battleNum;

	private	int		startID;
	private	bool	isMaskFadeOut;
	private	UserData				userData;
	private	SocialHelper			socialHelper;


	private void Awake() {
		if(NowLoading == null) {
			// When not assigned, the loading overlay is found by its path under this object.
			NowLoading	= transform.Find("OverLayerCamera/Anchor/UIEvent/NowLoading").gameObject;
		}
		guestBoard.SetActiveRecursively(false);
		
		userData				= SingleObject<UserData>.instance;
		sceneManager			= SingleObject<SceneManager>.instance;

		// Reparented under the SceneManager object.
		transform.parent		= sceneManager.transform;
		socialHelper			= SingleObject<SocialHelper>.instance;
		
		friendMonsterName.text	= GlobalString.g_tutorialQuestBasic[2];
	}
	
	
	private void Start() {
		NowLoading.SetActiveRecursively(false);
		
		sceneManager.m_DeckListManager.SetActiveRecursively(false);
		userData.m_GetTutorialMonstersIconNoChange(guestIconParent, e_TutorialIconType.List, 3);
		
		tutorialID		= socialHelper.m_CurrentTutorialCount;
		startID			= tutorialID;
		playerTypeID	= socialHelper.m_SocialUserData.sex;
		monsterTypeID	= socialHelper.m_SocialUserData.monster_type_id;
		// Types 1 to 3 rotate: 1 gives 2 and 3, 2 gives 3 and 1, 3 gives 1 and 2. Any other value
		// leaves both sub types unchanged.
		switch(monsterTypeID) {
			case 1:
				subMonster00Type	= 2;
				subMonster01Type	= 3;
				break;
				
			case 2:
				subMonster00Type	= 3;
				subMonster01Type	= 1;
				break;
			
			case 3:
				subMonster00Type	= 1;
				subMonster01Type	= 2;
				break;
		}
		

		// BGM starts only when resuming at count 1 or above; a negative count is then clamped to
		// 0.
		if(tutorialID >= 1) {
			SystemAudio.PlayBgm("Sounds/BGM/bgm002", 0.5f, true);
		}
		
		if(tutorialID <= 0) {
			tutorialID	= 0;
		}

		// Both fields are set to 20 first; the switch below overrides them for steps 0 to 6, so
		// higher counts keep 20.
		socialHelper.m_SocialUserData.action_point_max 	= socialHelper.m_SocialUserData.action_point	= 20;
		
		playerTypeID	= socialHelper.m_SocialUserData.sex;
		monsterTypeID	= socialHelper.m_SocialUserData.monster_type_id;

		SocialUserData	socialUserData	= socialHelper.m_SocialUserData;
		
		// Each step gets fixed stats whatever was stored. For example, step 2 sets 11 action
		// points, 5 friend points, 1090 exp and 1600 rupee.
		switch(tutorialID) {
			case 0:
			case 1:
				socialUserData.action_point_max 	= 10;
				socialUserData.action_point			= 10;
				break;
			case 2:
				socialUserData.action_point_max		= 11;
				socialUserData.action_point			= 11;
				socialUserData.friend_point			= 5;
				socialUserData.exp					= 1090;
				socialUserData.rupee				= 1600;
				break;
			case 3:
				socialUserData.action_point_max		= 11;
				socialUserData.action_point			= 11;
				socialUserData.friend_point			= 5;
				socialUserData.exp					= 1090;
				socialUserData.rupee				= 1590;
				break;
			case 4:
				socialUserData.action_point_max		= 11;
				socialUserData.action_point			= 11;
				socialUserData.friend_point			= 5;
				socialUserData.exp					= 1090;
				socialUserData.rupee				= 1590;
				break;
			case 5:
				socialUserData.action_point_max		= 11;
				socialUserData.action_point			= 11;
				socialUserData.friend_point			= 5;
				socialUserData.exp					= 2850;
				socialUserData.rupee				= 2690;
				break;
			case 6:
				socialUserData.action_point_max		= 11;
				socialUserData.action_point			= 11;
				socialUserData.friend_point			= 5;
				socialUserData.exp					= 4420;
				socialUserData.rupee				= 4640;
				break;
		}

		MasterPlayerLevelData	playerLevelData	= new MasterPlayerLevelData();
		// The level is recomputed from the overwritten exp.
		socialUserData.level	= playerLevelData.m_GetPlayerLevel(socialUserData.exp);
		
		socialHelper.m_SocialUserData	= socialUserData;
		// A body id below 1 is raised to 1.
		socialHelper.m_SocialUserData.player_body_id	= socialHelper.m_SocialUserData.player_body_id < 1 ? 1 : socialHelper.m_SocialUserData.player_body_id;
		
		if(tutorialID < 2) {
			fadeMaskSprite.color	= Color.clear;
		}

		CreateTutorial(tutorialID);
		
		StartCoroutine(sceneManager.m_SetFadeAnimation(e_FadeMode.In));
		sceneManager.isSceneInit = true;

		SingleObject<SocialHelper>.instance.webViewManager.Close();

	}
	
	
	private void Update() {
		FadeMask();
	}
	
	/// <summary>
	/// Unloads unused assets asynchronously and logs once the operation finishes.
	/// </summary>
	private System.Collections.IEnumerator	UnloadResources() {
		AsyncOperation async = Resources.UnloadUnusedAssets();
		yield return async;
		DebugManager.G_SetDebugLog("UnloadUnusedAssets");
	}

	/// <summary>
	/// フェード処理
	/// </summary>
	public void FadeMask() {
		switch(maskMode) {
			case MASKMODE.WAIT:
				break;
			
			case MASKMODE.FADE_IN:
				// Lerp by deltaTime * maskFadeSpeed closes a fixed share of the remaining gap each
				// frame, so alpha never reaches 0 on its own. Below 0.03 it snaps to clear and
				// disables the collider so taps pass through.
				fadeMaskSprite.color	= Color.Lerp(fadeMaskSprite.color, Color.clear, Time.deltaTime * maskFadeSpeed);
				fixFadeOut				= false;

				if(fadeMaskSprite.color.a < 0.03f) {
					fadeMaskSprite.color	= Color.clear;
					maskMode	= MASKMODE.WAIT;
					fadeMaskCollider.enabled = false;
				}
				break;

			case MASKMODE.FADE_OUT:
				// Above 0.95 alpha the mask snaps to opaque and its collider blocks input. After a
				// battle, WAIT must be set before CreateTutorial, because CreateTutorial switches
				// the mode to FADE_IN and the new step fades into view.
				fadeMaskSprite.color	= Color.Lerp(fadeMaskSprite.color, Color.white, Time.deltaTime * maskFadeSpeed);

				if(fadeMaskSprite.color.a > 0.95) {
					if(isAfterBattle) {
						fadeMaskSprite.color = Color.white;
						maskMode			= MASKMODE.WAIT;
						fadeMaskCollider.enabled = true;
						fixFadeOut			= true;
						CreateTutorial(battleNum);

						// Cleared so a later fade-out only blocks input without creating another
						// prefab.
						isAfterBattle = false;

						StartCoroutine(	UnloadResources());
					} else {
						fadeMaskSprite.color = Color.white;
						maskMode			= MASKMODE.WAIT;
						fadeMaskCollider.enabled = true;
						fixFadeOut			= true;
					}
				}
				break;
		}
	}


	//	引数でマスクの状態を呼び出すためのメソッド
	/// <summary>
	///Change fade mask collider enabled.
	/// </summary>
	/// <param name="_colliderEnable">If set to <c>true</c> collider enable.</param>
	/// <param name="_isBlack">If set to <c>true</c> sprite black.</param>
	public void ChangeFadeMask(bool _colliderEnable, bool _isBlack) {
		// The comparisons amount to two assignments: the collider is enabled exactly when
		// _colliderEnable is true, and the sprite is white when _isBlack is true, otherwise clear.
		// Turning it white also unloads unused assets.
		const bool	Enable	= true;
		bool		colliderEnable	= _colliderEnable;
		if(colliderEnable == false) {
			fadeMaskCollider.enabled		= false;
		} else if(colliderEnable == Enable) {
			fadeMaskCollider.enabled		= true;
		}
		
		colliderEnable  = _isBlack;
		if(colliderEnable == false) {
			fadeMaskSprite.color			= Color.clear;
		} else if(colliderEnable == Enable) {
			fadeMaskSprite.color			= Color.white;
			StartCoroutine(	UnloadResources());
		}

	}
	

	public void CreateTutorial(int _tutorialNum) {
		// Every step starts fully masked and then fades in.
		ChangeFadeMask(true, true);
		maskMode			= MASKMODE.FADE_IN;

		tutorialUserInfo.SetParam();

		GameObject	tutorialObj	= null;

		// For example _tutorialNum 0 loads Tutorial1 and leaves tutorialID at 1.
		tutorialObj	= Instantiate(Resources.Load("Prefab/Tutorial/Tutorial" + (_tutorialNum+1)) as GameObject) as GameObject;
		tutorialObj.transform.parent			= tutorialRootEvent;
		tutorialObj.transform.localScale		= Vector3.one;
		nowPlayTutorial	= tutorialObj;

		tutorialID	= _tutorialNum + 1;
	}
	
	
	public void BlockAttributeColorChange(List<UISprite> _blockList, List<UISprite> _attributeList) {
		// Both lists need at least three entries: index 0 is the main type and 1 and 2 are the sub
		// types. The attribute sprites are set, then hidden.
		NGUIHelper.g_SetBlockType(_blockList[0],		monsterTypeID);
		NGUIHelper.g_SetBlockType(_blockList[1],		subMonster00Type);
		NGUIHelper.g_SetBlockType(_blockList[2],		subMonster01Type);
		
		// Attribute.
		NGUIHelper.g_GetDetailAttribute(_attributeList[0], monsterTypeID);
		NGUIHelper.g_GetDetailAttribute(_attributeList[1], subMonster00Type);
		NGUIHelper.g_GetDetailAttribute(_attributeList[2], subMonster01Type);
		_attributeList[0].gameObject.SetActiveRecursively(false);
		_attributeList[1].gameObject.SetActiveRecursively(false);
		_attributeList[2].gameObject.SetActiveRecursively(false);
	}
	
	
	/// <summary>
	/// Called after a battle. It shows the guest board with a message and friend points for steps
	/// 2, 5 and 6, adds that step's exp and rupee rewards, refills action points and saves quest id
	/// 1, 2 or 3 as seen. Any other step hides the message and saves quest id 0.
	/// </summary>
	public void ReturnTutorial() {
		guestBoard.SetActiveRecursively(true);
		SceneInfoTextChange(string.Empty);
		
		switch(tutorialID) {
			case 2:
				guestBoardMessage.gameObject.SetActiveRecursively(true);
				guestBoardMessage.text	= "與好友協力闖關！\n獲贈「5」友情點數！。";
				friendPoint.text	= "5";
				break;
			case 5:
				guestBoardMessage.gameObject.SetActiveRecursively(true);
				guestBoardMessage.text	= "與好友協力闖關！\n獲贈「0」友情點數！。";
				friendPoint.text	= "0";
				break;
			case 6:
				guestBoardMessage.gameObject.SetActiveRecursively(true);
				guestBoardMessage.text	= "與好友協力闖關！\n獲贈「0」友情點數！。";
				friendPoint.text	= "0";
				break;			
			default:
				guestBoardMessage.gameObject.SetActiveRecursively(false);
				break;
		}
		
		int						questID			= 0;
		SocialUserData			socialUserData	= socialHelper.m_SocialUserData;
		

		switch(tutorialID) {
			case 2:
				questID								= 1;
				socialUserData.action_point_max		= 11;
				socialUserData.action_point			= 11;
				socialUserData.exp					+= 1090;
				socialUserData.rupee				+= 1600;
				socialUserData.friend_point			+= 5;
				// Refills to the maximum of 11 set just above.
				socialUserData.action_point			= socialUserData.action_point_max;
				break;
			case 5:
				questID								= 2;
				
				socialUserData.exp					+= 1760;
				socialUserData.rupee				+= 1100;
				socialUserData.action_point			= socialUserData.action_point_max;
				break;
			case 6:
				questID								= 3;
				
				socialUserData.exp					+= 1570;
				socialUserData.rupee				+= 1950;
				socialUserData.action_point			= socialUserData.action_point_max;
				break;
		}
		tutorialUserInfo.SetParam();
		
		MasterPlayerLevelData	playerLevelData	= new MasterPlayerLevelData();
		// The level is recomputed after the exp reward.
		socialUserData.level	= playerLevelData.m_GetPlayerLevel(socialUserData.exp);
		
		guestBoardFriendPoint.text	= socialHelper.m_SocialUserData.friend_point.ToString();
		tutorialUserInfo.gameObject.SetActiveRecursively(true);
		
		SingleObject<SystemPlayerPrefs>.instance.m_SaveQuestLook(questID);
	}
	
	
	public void ResultGuestOKCallBack() {
		// Sends the count matching the finished step, naming m_SendSceneChangeCallback on this
		// object as the reply. Other steps send nothing.
		transform.localPosition	= Vector3.zero;
		switch(tutorialID) {
			case 2:
				StartCoroutine(socialHelper.m_SendTutorialCount(gameObject, "m_SendSceneChangeCallback", 2));
				break;
			case 5:
				StartCoroutine(socialHelper.m_SendTutorialCount(gameObject, "m_SendSceneChangeCallback", 5));
				break;
			case 6:
				SceneInfoTextChange("這是有關魔物的選單。");
				
				StartCoroutine(socialHelper.m_SendTutorialCount(gameObject, "m_SendSceneChangeCallback", 6));
				break;
		}
	}


	private void NaviCallBack() {
		switch(mode) {
			case MODE.NAVI00:
				mode	= MODE.NAVI01;
				break;
			case MODE.NAVI01:
				TutorialEndCallback();
				break;
		}
	}
	
	/// <summary>
	/// Completion is reported only on Android and iOS. Unity defers Destroy to the end of the
	/// frame, so the flag reset after it still runs.
	/// </summary>
	public void TutorialEndCallback() {
		switch(Application.platform) {
		case RuntimePlatform.Android:
			TapjoyPlugin.ActionComplete("TAPJOY_ANDROID_ACTION_ID");
			break;
		case RuntimePlatform.IPhonePlayer:
			TapjoyPlugin.ActionComplete("TAPJOY_IOS_ACTION_ID");
			break;
		}
		sceneManager.OnTutorialGachaCallDestory();
		m_SceneEnd(e_Scene.SceneLoading);
		StartCoroutine(	UnloadResources());
		Destroy(gameObject);
		sceneManager.m_TutorialFlag = false;

	}
	
	
	/// <summary>
	/// Makes sure g_SelfObject refers to this object before m_SendSceneMessage runs.
	/// </summary>
	private void m_SceneEnd(e_Scene _Scene) {
		if(g_SelfObject == null) {
			g_SelfObject = gameObject;
		}
		
		m_SendSceneMessage(_Scene);
	}
	

	private void GachaFinishCallBack() {
		// Appends two lines to the navigator list, then hands the list to naviCharacter with this
		// object and "NaviCallBack".
		labelList00.Add("加入了新伙伴！稀有轉蛋可轉出強大的魔物喔。");
		labelList00.Add("我只能陪你到這裡囉！\n今後的冒險可能十分艱辛，\n但你要加油喔！");
		naviCharacter.Initialize(gameObject, "NaviCallBack", labelList00);
	}
	
	
	private void m_SendSceneChangeCallback(int _playScene) {
		guestBoard.SetActiveRecursively(false);
		// FadeMask creates tutorial battleNum once this fade-out is opaque.
		maskMode		= MASKMODE.FADE_OUT;
		
		isAfterBattle	= true;
		battleNum		= _playScene;
	}


	public void SceneInfoTextChange(string _text) {
		sceneInfoText.GetComponent<UILabel>().text	= _text;
		
		// Re-initialized after the text changes so the animation plays the new text.
		sceneInfoText.Initialize();
	}
	
	
	public void SceneInfoChangePanel(bool _wide, bool _disable = false, bool _double = false) {
		if(_wide) {
			// The wide or narrow range is set first; _disable then overrides it, and _double
			// overrides both when set.
			sceneInfoText.transform.parent.GetComponent<UIPanel>().mClipRange	= new Vector4(4f, -2.5f, 632f, 28f);
		} else {
			sceneInfoText.transform.parent.GetComponent<UIPanel>().mClipRange	= new Vector4(-100f, -2.5f, 420f, 28f);
		}
		
		if(_disable) {
			sceneInfoText.transform.parent.GetComponent<UIPanel>().mClipRange	= new Vector4(-38f, -2.5f, 545f, 28f);
		}
		
		if(_double) {
			sceneInfoText.transform.parent.GetComponent<UIPanel>().mClipRange	= new Vector4(-140f, -2.5f, 341.5f, 28f);
		}
	}
	
	void OnDestroy() {
		directionCamera			= null;
		NowLoading				= null;
		guestIconParent			= null;
		nowPlayTutorial			= null;
		guestBoard				= null;
		tutorialRootEvent		= null;
		sceneInfoText			= null;
		naviCharacter			= null;
		naviArrow				= null;
		guestBoardFriendPoint	= null;
		guestBoardMessage		= null;
		// Also destroys the user info object, besides clearing the references.
		Destroy(tutorialUserInfo.gameObject);
	}
}
