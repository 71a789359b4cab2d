/*
 * Runs one quest-selection step of the tutorial as a state machine held in mode and polled each
 * frame. Start fills the labels, sizes the scroll bar for the platform flag and slides in the
 * quest board, its label and the course list. Update moves mode on only when a slide animation
 * reports Inend or End. OKCallBack handles button presses, and NaviCallBack, which the navi
 * dialogue is given as its callback name, shows the arrow and enables a button. The flow goes from
 * course choice to friend choice to the location screen and the start button, then fades out, and
 * SceneEnd builds the quest data and destroys this object.
 */
using UnityEngine;
using System.Collections.Generic;

///<summary>
///チュートリアル初期クエスト5
///ゲームの解説
///</summary>
public class Tutorial5 : TutorialBase{
	/// <summary>
	/// Current step. Update, OKCallBack and NaviCallBack all switch on it, and a mode with no case
	/// in a switch makes that call do nothing, so only these transitions keep the order from
	/// SECTION501 to SCENE_END and then NONE.
	/// </summary>
	public	MODE						mode;
	public	enum MODE{
		SECTION501
	   ,SECTION502
	   ,SECTION503
	   ,SECTION504
	   ,SECTION505
	   ,SECTION506
	   ,SCENE_END
	   ,NONE
	}
	
	public	GameObject					locationObj;
	public	GameObject					worldMap;
	public	GameObject					friendListIconParent;
	public 	GameObject					questStoryBoard;

	public	BoxCollider					courceOKButton;
	public	BoxCollider					friendOKButton;
	public	BoxCollider					questStartButton;
	public	UISprite					maskSprite;
	public	UISprite					selectCource;
	public	UISprite					selectFriend;
	public	UISlicedSprite				scrollSprite;
	
	public	NGUISlideAnim				questBoard;
	public	NGUISlideAnim 				questlabel;
	public	NGUISlideAnim				courceList;
	public	NGUISlideAnim				friendList;
	public	NGUISlideAnim				location;
	public	NGUISlideAnim				locationLabel;
	
	public 	NGUITeamFormation			teamFormation;
	public	List<NGUIListTab>			locationTabs;
	public	List<UISprite>				spriteList00;
	public	List<UISprite>				spriteList01;
	public	List<UISprite>				spriteList02;
	
	public	List<UILabel>				noChangeLabel;
	public	List<UILabel>				noChangeAreaLabel;
	
	public	UILabel						questLabel;
	public	UILabel						questNameLabel;
	
	void Start(){
		questLabel.text		 = GlobalString.g_tutorialQuestBasic[0];	//クエスト説明文
		questNameLabel.text	 = "~初始之島~";	//クエスト名
		
		// Label i takes entry i of the quest string table, so the table needs at least as many
		// entries as there are labels; the second loop has the same rule for the area table.
		for(int i=0; i<noChangeLabel.Count;i++){
			noChangeLabel[i].text		= GlobalString.g_tutorialQuestBasic[i];
		}
		for(int i=0; i<noChangeAreaLabel.Count;i++){
			noChangeAreaLabel[i].text	= GlobalString.g_tutorialAreaBasic[i];
		}
		// The iOS layout flag sets the scroll sprite's y position and height: -224 and 388 when
		// set, -143 and 222 when not. ScrollBarChange later replaces these with the friend-list
		// values.
		if(ProjectData.g_iOSPosition){
			scrollSprite.transform.localPosition = new Vector3(scrollSprite.transform.localPosition.x,-224,scrollSprite.transform.localPosition.z);
			scrollSprite.transform.localScale	 = new Vector3(scrollSprite.transform.localScale.x,388,1);
		}else{
			scrollSprite.transform.localPosition = new Vector3(scrollSprite.transform.localPosition.x,-143,scrollSprite.transform.localPosition.z);
			scrollSprite.transform.localScale	 = new Vector3(scrollSprite.transform.localScale.x,222,1);
		}

		// sceneRoot is found by walking five parents up and then into SceneTutorial, so this
		// object must sit at exactly that depth. Update, SceneEnd and OnDestroy all depend on the
		// reference.
		sceneRoot	= transform.Find("../../../../../SceneTutorial").GetComponent<SceneTutorial>();
		sceneRoot.SceneInfoTextChange(string.Empty);
		sceneManager.m_Background.SetActiveRecursively(true);
		tutorialUserInfo.gameObject.SetActiveRecursively(true);
		
		userData.m_GetTutorialMonstersIconNoChange(friendListIconParent, e_TutorialIconType.List, 3);
		
		// The location screen starts hidden and is switched on only in SECTION504, after the quest
		// board has slid out.
		locationLabel.gameObject.SetActiveRecursively(false);
		locationObj.SetActiveRecursively(false);
		
		questBoard.Initialize(-50, true, 0);
		questlabel.Initialize(-50, true, 0);
		courceList.Initialize(-50, true, 0);
		friendList.Initialize(-50, true, 0);
		
		// Only three panels slide in now. friendList is initialised but waits for the course OK
		// press, and SECTION501 waits for courceList to reach Inend.
		questBoard.AnimAction	= e_AnimAction.In;
		questlabel.AnimAction	= e_AnimAction.In;	
		courceList.AnimAction	= e_AnimAction.In;
	}
	
	void Update(){
		switch ( mode ){
		case MODE.SECTION501:
			// NaviCallBack is called directly here, not through the navi dialogue, so the course
			// arrow and OK button appear as soon as the list is in.
			if ( courceList.m_AnimAction == e_AnimAction.Inend ){
				mode	= MODE.SECTION502;
				sceneRoot.SceneInfoTextChange("請選擇要進行的區域。");
				NaviCallBack();
			}
			break;
		case MODE.SECTION503:
			if ( friendList.m_AnimAction == e_AnimAction.Inend ){
				mode	= MODE.SECTION504;
				// Opens the navi dialogue with NaviCallBack as its callback. The friend arrow and
				// the friend OK button are set up only in that method's SECTION504 case.
				naviCharacter.Initialize(gameObject, "NaviCallBack", "我的朋友說他願意幫忙喔。\n帶他一起去戰鬥吧！");
			}
			break;
		case MODE.SECTION504:
			// The OK press in SECTION504 starts the slide-outs without changing mode, so this case
			// waits for questBoard to reach End before it swaps the world map for the location
			// screen.
			if ( questBoard.m_AnimAction == e_AnimAction.End ){
				mode	= MODE.SECTION505;
				worldMap.SetActiveRecursively(false);
				locationObj.SetActiveRecursively(true);
				locationLabel.gameObject.SetActiveRecursively(true);
				maskSprite.enabled	= false;
				location.AnimAction	= e_AnimAction.In;
				locationLabel.AnimAction	= e_AnimAction.In;
				
				// The deck, the formation parameters and the tab states are set before the
				// location screen slides in, with tab 0 shown as the normal formation.
				userData.m_CreateTutorialDeck(true, true, 2);
				teamFormation.m_SetTutorialParam(true, true, true, 2);
				m_SetTeamTabDepth(locationTabs, e_formation_type.normal);
				sceneRoot.SceneInfoTextChange("出發前往關卡。");
			}
			break;
		case MODE.SECTION505:
			if ( location.m_AnimAction == e_AnimAction.Inend ){
				mode	= MODE.SECTION506;
				questStartButton.enabled	= true;
				if(!ProjectData.g_iOSPosition){
					naviArrow.Initialize(new Vector3(0,-90,-900), new Vector3(0,-140,-900), 100, null, spriteList02);
				}else{
					naviArrow.Initialize(new Vector3(0,-132,-900), new Vector3(0,-182,-900), 100, null, spriteList02);
				}
			}
			break;
		case MODE.SCENE_END:
			// Fade-out is requested every frame until sceneRoot reports fixFadeOut. Setting mode
			// to NONE afterwards makes SceneEnd run only once.
			sceneRoot.maskMode	= MASKMODE.FADE_OUT;
			if ( sceneRoot.fixFadeOut ){
				SceneEnd();
				mode	= MODE.NONE;
			}
			break;
		}
	}
	
	///<summary>
	///シーン終了
	///</summary>
	void SceneEnd(){
		// Fades back in behind the loading display, hides the arrow and the user info, rebuilds
		// the deck, starts the quest-data coroutine with 2, subtracts 3 action points, moves the
		// scene root to x 3000 and destroys this object.
		sceneRoot.maskMode	= MASKMODE.FADE_IN;
		sceneManager.GetComponentInChildren<SceneTutorial>().NowLoading.SetActiveRecursively(true);
	
		naviArrow.gameObject.SetActiveRecursively(false);
		tutorialUserInfo.gameObject.SetActiveRecursively(false);
		questStartButton.enabled	= false;
		
		userData.m_CreateTutorialDeck(true, true, 2);
		StartCoroutine(userData.m_CreateTutorialQuestData(2));
		socialHelper.m_SocialUserData.action_point	-= 3;
		
		sceneRoot.transform.localPosition	= new Vector3(3000, 0, 0);
		Destroy(gameObject);
	}

	///<summary>
	///ボタンClick
	///</summary>
	void OKCallBack(){
		// Presses count only in SECTION502, SECTION504 and SECTION506. In any other mode, such as
		// while a list is still sliding, the press is ignored.
		switch ( mode ){
		case MODE.SECTION502:
			mode	= MODE.SECTION503;
			naviArrow.gameObject.SetActiveRecursively(false);
			questStoryBoard.SetActiveRecursively(false);
			selectCource.enabled	= false;
			selectFriend.enabled	= true;
			// Switches the scroll bar to the taller friend-list size for the current platform
			// flag.
			ScrollBarChange(scrollSprite);
			courceList.AnimAction	= e_AnimAction.Out;
			friendList.AnimAction	= e_AnimAction.In;
			sceneRoot.SceneInfoTextChange("請選擇戰友。");
			break;
		case MODE.SECTION504:
			naviArrow.gameObject.SetActiveRecursively(false);
			questlabel.AnimAction	= e_AnimAction.Out;
			questBoard.AnimAction	= e_AnimAction.Out;
			friendList.AnimAction	= e_AnimAction.Out;
			break;
		case MODE.SECTION506:
			// Update sees SCENE_END on the next frame and starts the fade-out.
			mode	= MODE.SCENE_END;
			break;
		}
	}
	
	///<summary>
	///ナビ章Click
	///</summary>
	void NaviCallBack(){
		// Shows the arrow over the button for the current step and enables that button's collider.
		// The arrow moves 50 units down between its two points, and the iOS flag raises it by 79
		// for the course button and by 112 for the friend button.
		switch ( mode ){
		case MODE.SECTION502:
			naviArrow.gameObject.SetActiveRecursively(true);
			courceOKButton.enabled	= true;
			if(!ProjectData.g_iOSPosition){
				naviArrow.Initialize(new Vector3(198, 30, -400), new Vector3(198, -20, -400), 100, null, spriteList00);
			}else{
				naviArrow.Initialize(new Vector3(198, 109, -400), new Vector3(198, 59, -400), 100, null, spriteList00);	
			}
			break;
		case MODE.SECTION504:
			naviArrow.gameObject.SetActiveRecursively(true);
			friendOKButton.enabled	= true;
			if(!ProjectData.g_iOSPosition){
				naviArrow.Initialize(new Vector3(65, 248, -400), new Vector3(65, 198, -400), 100, null, spriteList01);
			}else{
				naviArrow.Initialize(new Vector3(65, 360, -400), new Vector3(65, 310, -400), 100, null, spriteList01);
			}
			break;
		}
	}
	
	void OnDestroy(){
		sceneRoot.nowPlayTutorial	= null;
	}
	
	///<summary>
	///GameObjectの削除
	///</summary>
	void GameObjectDestroy(){
		// Each release helper drops this component's references by setting them to null.
		locationObj			= null;
		worldMap				= null;
		friendListIconParent	= null;
		questStoryBoard			= null;
	}
	
	///<summary>
	///NGUIの削除
	///</summary>
	void NGUIDestroy(){
		maskSprite				= null;
		selectCource			= null;
		selectFriend			= null;
		scrollSprite			= null;
	}
	
	///<summary>
	///BoxColliderの削除
	///</summary>
	void BoxColliderDestroy(){
		courceOKButton		= null;
		friendOKButton		= null;
		questStartButton	= null;
	}
	
	///<summary>
	///クラスの削除
	///</summary>
	void ClassDestroy(){
		questBoard		= null;
		questlabel		= null;
		
		courceList		= null;
		friendList		= null;
		location		= null;
		questStartButton= null;
		teamFormation	= null;
	}
	
	///<summary>
	///リストの削除
	///</summary>
	void ListDestroy(){
		// Passes the location tab list to the shared clear-resource routine.
		ClearResource.g_CheckDestroyObject(locationTabs);
	}
}
