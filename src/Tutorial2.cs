/*
 * Runs the quest-start tutorial as a step machine driven by slide animations. Update polls the
 * animation state of the current panel and advances mode; naviCharacter and naviArrow prompt the
 * player, and OKCallBack starts the next slide. The flow goes from course selection (SECTION202)
 * to friend selection (SECTION203–204), then the location and team view (SECTION205), and ends at
 * the start button (SECTION206). NaviCallBack enables each step's OK collider once the navi prompt
 * calls back. On SCENE_END it waits for the fade, builds the tutorial deck and quest data, and
 * destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

// ********************************
// チュートリアル２　＊クエスト開始
// ********************************

public class Tutorial2 : TutorialBase
{
	/// <summary>
	/// Values begin at SECTION201 = 0, so mode starts at SECTION201 unless the prefab sets
	/// something else.
	/// </summary>
	public enum MODE
	{
		SECTION201	= 0,
		SECTION202	= 1,
		SECTION203	= 2,
		SECTION204	= 3,
		SECTION205	= 4,
		SECTION206	= 5,
		SCENE_END	= 6,
		NONE		= 7,
	}
	//----------------------------------
	// 変数定義
	//----------------------------------
	//　ゲームオブジェクト
	public MODE									mode;
	public GameObject							locationObj;
	public GameObject							worldMap;
	public GameObject							friendListIconParent;
	public GameObject							questStoryBoard;

	/// <summary>
	/// NaviCallBack enables the course and friend colliders, and Update enables the quest start
	/// collider, when their step is reached.
	/// </summary>
	public BoxCollider							courceOKButton;
	public BoxCollider							friendOKButton;
	public BoxCollider							questStartButton;
	
	public 	UISprite							maskSprite;
	public 	UISprite							selectCource;
	public 	UISprite							selectFriend;
	/// <summary>
	/// Resized per platform in Start and passed to ScrollBarChange when the friend list appears.
	/// </summary>
	public 	UISlicedSprite						scrollSprite;
	
	public NGUISlideAnim						questBoard;
	public NGUISlideAnim						questlabel;
	public NGUISlideAnim						courceList;
	public NGUISlideAnim						friendList;
	public NGUISlideAnim						location;
	public NGUISlideAnim						locationLabel;	
	
	public NGUITeamFormation					teamFormation;
	
	
	/// <summary>
	/// m_SetTeamTabDepth sets the depth of these tabs on entering SECTION205, and ListDestroy
	/// releases them.
	/// </summary>
	public 	List<NGUIListTab>					locationTabs;
	/// <summary>
	/// Sprite sets passed to naviArrow for the course, friend and start steps, in that order.
	/// </summary>
	public 	List<UISprite>						spriteList00;
	public 	List<UISprite>						spriteList01;
	public 	List<UISprite>						spriteList02;
	public 	List<UILabel>						noChangeLabel;
	public 	List<UILabel>						noChangeAreaLabel;
	
	public 	UILabel								questLabel;
	public 	UILabel								questNameLabel;
	
	// Use this for initialization
	void Start ()
	{
		// questLabel gets the same first entry of g_tutorialQuestBasic that noChangeLabel[0]
		// receives below.
		questLabel.text = GlobalString.g_tutorialQuestBasic[0];
		questNameLabel.text = "~初始之島~";
		// Requires g_tutorialQuestBasic and g_tutorialAreaBasic to be at least as long as their
		// label lists.
		for(int i = 0;i < noChangeLabel.Count;i++)
		{
			noChangeLabel[i].text = GlobalString.g_tutorialQuestBasic[i];
		}
		
		for(int i = 0;i < noChangeAreaLabel.Count;i++)
		{
			noChangeAreaLabel[i].text = GlobalString.g_tutorialAreaBasic[i];
		}
		
		// The iOS layout moves the scroll sprite lower (y -224 instead of -143) and makes it
		// taller (388 instead of 222).
		if(ProjectData.g_iOSPosition)
		{
			scrollSprite.transform.localPosition = new Vector3(scrollSprite.transform.localPosition.x,-224f,scrollSprite.transform.localPosition.z);
        	scrollSprite.transform.localScale = new Vector3(scrollSprite.transform.localScale.x,388,1);
		} else 
		{
			scrollSprite.transform.localPosition = new Vector3(scrollSprite.transform.localPosition.x,-143f,scrollSprite.transform.localPosition.z);
        	scrollSprite.transform.localScale = new Vector3(scrollSprite.transform.localScale.x,222,1);
		}
					
		// Uses the same five-level relative lookup as Tutorial1, so it also depends on the
		// hierarchy depth.
		sceneRoot		 = transform.Find( "../../../../../SceneTutorial" ).GetComponent<SceneTutorial>();
		sceneRoot.SceneInfoTextChange(string.Empty);
		
		sceneManager.m_Background.SetActiveRecursively(true);
		tutorialUserInfo.gameObject.SetActiveRecursively(true);
		
		userData.m_GetTutorialMonstersIconNoChange(friendListIconParent,e_TutorialIconType.List,3);
		
		locationLabel.gameObject.SetActiveRecursively(false);
		locationObj.SetActiveRecursively(false);
		
		// All four panels are prepared the same way, but only three slide in now; friendList waits
		// for OKCallBack in SECTION202.
		questBoard.Initialize(  -50.0f ,  true , 0.0f );
		questlabel.Initialize(  -50.0f ,  true , 0.0f );
		courceList.Initialize(  -50.0f ,  true , 0.0f );
		friendList.Initialize(  -50.0f ,  true , 0.0f );
		
		questBoard.AnimAction	= e_AnimAction.In;
		questlabel.AnimAction	= e_AnimAction.In;
		courceList.AnimAction	= e_AnimAction.In;
		
	}

	void Update ()
	{
		switch(mode)
		{
		// Each case waits for one animation to reach its end state before switching mode, so a
		// step is entered only once even though Update runs every frame.
		case	MODE.SECTION201:
			if(courceList.m_AnimAction == e_AnimAction.Inend)
			{
				mode = MODE.SECTION202;
				sceneRoot.SceneInfoTextChange("請選擇要進行的區域。");
				naviCharacter.Initialize(gameObject,"NaviCallBack","選擇要冒險的關卡！");	// ナビキャラ初期化オブジェクトメッセージ、チュートリアルメッセージ
			}
			break;

		case 	MODE.SECTION203:
			if(friendList.m_AnimAction == e_AnimAction.Inend)
			{
				mode = MODE.SECTION204;
				naviCharacter.Initialize(gameObject,"NaviCallBack","我的朋友說他願意幫忙喔。\n帶他一起去戰鬥吧！");		// ナビキャラ初期化オブジェクトメッセージ、チュートリアルメッセージ
			}
			break;

		case	MODE.SECTION204:
			// Waits for the quest board to finish sliding out after OKCallBack in SECTION204. It
			// then swaps the world map for the location view and builds the tutorial deck.
			if(questBoard.m_AnimAction == e_AnimAction.End)
			{
				mode = MODE.SECTION205;
			
				worldMap.SetActiveRecursively(false);							     
			
				locationLabel.gameObject.SetActiveRecursively(true);
				locationObj.SetActiveRecursively(true);
			
			
				maskSprite.enabled = false;
			
				
				locationLabel.AnimAction = e_AnimAction.In;
			
				userData.m_CreateTutorialDeck( false , false, 1 );
				teamFormation.m_SetTutorialParam( false , false , true , 1 );
				m_SetTeamTabDepth( locationTabs , e_formation_type.normal);
				sceneRoot.SceneInfoTextChange("出發前往關卡。");
			}
			break;

		case	MODE.SECTION205:
			if(locationLabel.m_AnimAction == e_AnimAction.Inend)
			{
				mode = MODE.SECTION206;
				questStartButton.enabled = true;
				// Arrow positions differ by platform; the iOS layout uses y values 42 units lower.
				if(!ProjectData.g_iOSPosition)
				{
				naviArrow.Initialize(new Vector3(0,-90,-900),new Vector3(0,-140,-900),100.0f,null,spriteList02);
				} else {
					naviArrow.Initialize(new Vector3(0,-132,-900),new Vector3(0,-182,-900),100.0f,null,spriteList02);
				}
			
			}
			break;

		// Destroy takes effect at the end of the frame, so setting NONE after SceneEnd still runs
		// and prevents a second call.
		case	MODE.SCENE_END:
			sceneRoot.maskMode			= MASKMODE.FADE_OUT;
			if(sceneRoot.fixFadeOut)
			{				
				SceneEnd();
				mode = MODE.NONE;
			}
			break;
		}
	}
	
	/// <summary>
	/// Disables the start button, shows the loading object, builds the deck and quest data, takes 3
	/// action points, then moves the scene root aside and destroys this object.
	/// </summary>
	void SceneEnd()
	{
		sceneRoot.maskMode				= MASKMODE.FADE_IN;
		sceneManager.GetComponentInChildren<SceneTutorial>().NowLoading.SetActiveRecursively(true);
		naviArrow.gameObject.SetActiveRecursively(false);
		tutorialUserInfo.gameObject.SetActiveRecursively(false);
		questStartButton.enabled = false;																	// ボタンを触れないように
		
		userData.m_CreateTutorialDeck( false , false, 1 );
		StartCoroutine( userData.m_CreateTutorialQuestData(1));
		
		socialHelper.m_SocialUserData.action_point -= 3;

		// 一番最初のシーンはサーバーと切れているので、チュートリアルの素材を消しておく
		sceneRoot.transform.localPosition = new Vector3(3000,0,0);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// SECTION204 does not change mode here; Update moves on once questBoard reaches End.
	/// </summary>
	void OKCallBack()
	{
		switch(mode)
		{
		case	MODE.SECTION202:
			naviArrow.gameObject.SetActiveRecursively(false);													// ナビ案内UIを消す
			questStoryBoard.SetActiveRecursively(false);
			
			selectCource.enabled = false;
			selectFriend.enabled = true;
			ScrollBarChange(scrollSprite);
			
			courceList.AnimAction = e_AnimAction.Out;
			friendList.AnimAction = e_AnimAction.In;
			
			mode = MODE.SECTION203;
			sceneRoot.SceneInfoTextChange("請選擇戰友。");
			break;
		
		case	MODE.SECTION204:
			naviArrow.gameObject.SetActiveRecursively(false);													// ナビ案内UIを消す
			questlabel.AnimAction     = e_AnimAction.Out;
			questBoard.AnimAction     = e_AnimAction.Out;
		
			friendList.AnimAction		= e_AnimAction.Out;
			break;
		case	MODE.SECTION206:
			mode = MODE.SCENE_END;
			break;
		}
	}

	/// <summary>
	/// Called back by the navi character. In the course and friend steps it enables that step's OK
	/// collider and points the arrow at it, using higher positions for the iOS layout.
	/// </summary>
	void NaviCallBack()
	{
		switch(mode)
		{
		case	MODE.SECTION202:
			courceOKButton.enabled = true;
			if(!ProjectData.g_iOSPosition)
			{
			naviArrow.Initialize(new Vector3(198,30,-400),new Vector3(198,-20,-400),100.0f,null,spriteList00);	// ナビ案内UIを出す
			} else {
				naviArrow.Initialize(new Vector3(198,109,-400),new Vector3(198,59,-400),100.0f,null,spriteList00);	// ナビ案内UIを出す
			
			}
			break;
		case	MODE.SECTION204:
			friendOKButton.enabled = true;
			if(!ProjectData.g_iOSPosition)
			{
			naviArrow.Initialize(new Vector3(65,248,-400),new Vector3(65,198,-400),100.0f,null,spriteList01);	// ナビ案内UIを出す
			} else {
				naviArrow.Initialize(new Vector3(65,360,-400),new Vector3(65,310,-400),100.0f,null,spriteList01);	// ナビ案内UIを出す
			}
			break;
		}
	}
	/// <summary>
	/// Unlike Tutorial1, it does not request a follow-up tutorial; it only clears nowPlayTutorial
	/// and drops its references.
	/// </summary>
	void OnDestroy()
	{
	sceneRoot.nowPlayTutorial	= null;
		GameObjectDestroy();
		NGUIDestroy();
		BoxColliderDestroy();
		ClassDestroy();
		ListDestroy();
	}
	
	void GameObjectDestroy()
	{
		locationObj 		= null;
		worldMap 			= null;
		friendListIconParent= null;
		questStoryBoard		= null;
	}
	
	void NGUIDestroy()
	{
		maskSprite			= null;
		selectCource		= null;
		selectFriend		= null;
		scrollSprite		= null;
	}
	void BoxColliderDestroy()
	{
		courceOKButton		= null;
		friendOKButton		= null;
		questStartButton	= null;	
	}
	
	void ClassDestroy()
	{
		questBoard			= null;
		questlabel			= null;
		courceList			= null;
		friendList			= null;
		location			= null;
		questStartButton	= null;	
		teamFormation		= null;
	
	}
	
	/// <summary>
	/// Only locationTabs goes through ClearResource; the other fields are simply set to null.
	/// </summary>
	void ListDestroy()
	{
		ClearResource.g_CheckDestroyObject(locationTabs);
	}
}
