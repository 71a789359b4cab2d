/*
 * Runs the boss quest-selection step of the tutorial, using the same frame-polled state machine in
 * mode as the earlier quest step. Start fills the labels, sets the course panel clipping and the
 * scroll bar for the platform flag, and slides in the quest board, its label and the course list.
 * Unlike the earlier step, SECTION601 opens a navi dialogue first, so the course arrow appears
 * only when NaviCallBack is called. After the friend choice, the location screen and the start
 * button, SCENE_END fades out, and SceneEnd creates quest data 3, subtracts 4 action points and
 * destroys this object. OnDestroy runs every release helper.
 */
using UnityEngine;
using System.Collections.Generic;

///<summary>
///チュートリアル初期クエスト５(boss戦)
///ゲームの解説
///</summary>
public class Tutorial6 : TutorialBase{
	/// <summary>
	/// Current step. Each of Update, OKCallBack and NaviCallBack handles only certain modes and
	/// does nothing in the others, and mode ends at NONE once SceneEnd has run.
	/// </summary>
	public	MODE						mode;
			public enum MODE{
		SECTION601
	   ,SECTION602
	   ,SECTION603
	   ,SECTION604
	   ,SECTION605
	   ,SECTION606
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
	
	/// <summary>
	/// On iOS, Start replaces the clip range of the course panel with iOSClipping; otherwise the
	/// panel keeps its own clip range.
	/// </summary>
	public	UIPanel						courcePanel;
	public	Vector4						iOSClipping;
	
	public	List<UILabel>				noChangeLabel;
	public	List<UILabel>				noChangeAreaLabel;
	
	public	UILabel						questLabel;
	public	UILabel						questNameLabel;
	
	void Start(){
		questLabel.text		 = GlobalString.g_tutorialQuestBasic[0];	//クエスト説明文
		questNameLabel.text	 = "~初始之島~";	//クエスト名
		
		// Entry i of the quest string table goes to label i, so the table must have at least as
		// many entries as there are labels; the same holds for the area table.
		for(int i=0; i<noChangeLabel.Count; i++){
			noChangeLabel[i].text	= GlobalString.g_tutorialQuestBasic[i];
		}
		for(int i=0; i<noChangeAreaLabel.Count; i++){
			noChangeAreaLabel[i].text	= GlobalString.g_tutorialAreaBasic[i];
		}
		
		if(ProjectData.g_iOSPosition){
			courcePanel.clipRange	= iOSClipping;
		}
		
		// With the iOS flag set, the scroll sprite sits at y -224 with height 388; without it, at
		// -143 with height 222. After the course OK press, ScrollBarChange gives it the
		// friend-list size.
		if(ProjectData.g_iOSPosition){
			scrollSprite.transform.localPosition = new Vector3(scrollSprite.transform.localPosition.x,-224,scrollSprite.transform.localPosition.z);
			scrollSprite.transform.localScale	 = new Vector3(scrollSprite.transform.localScale.x,388,1);	
		}else{
			scrollSprite.transform.localPosition = new Vector3(scrollSprite.transform.localPosition.x,-143,scrollSprite.transform.localPosition.z);
			scrollSprite.transform.localScale	 = new Vector3(scrollSprite.transform.localScale.x,222,1);
		}
		
		// This object must be exactly five levels below the tutorial scene root for this lookup to
		// find SceneTutorial.
		sceneRoot	= transform.Find("../../../../../SceneTutorial").GetComponent<SceneTutorial>();
		sceneRoot.SceneInfoTextChange("請選擇要進行的區域。");
		sceneManager.m_Background.SetActiveRecursively(true);
		tutorialUserInfo.gameObject.SetActiveRecursively(true);
		
		userData.m_GetTutorialMonstersIconNoChange(friendListIconParent, e_TutorialIconType.List, 3);
		
		// The location screen stays hidden until the quest board has slid out in SECTION604.
		locationLabel.gameObject.SetActiveRecursively(false);
		locationObj.SetActiveRecursively(false);
		
		questBoard.Initialize(-50, true, 0);
		questlabel.Initialize(-50, true, 0);
		courceList.Initialize(-50, true, 0);
		friendList.Initialize(-50, true, 0);
		
		// friendList is initialised but not started here; it slides in on the course OK press.
		questBoard.AnimAction	= e_AnimAction.In;
		questlabel.AnimAction	= e_AnimAction.In;	
		courceList.AnimAction	= e_AnimAction.In;
	}
	
	void Update(){
		switch ( mode ){
		case MODE.SECTION601:
			// Unlike the earlier quest step, this opens the navi dialogue instead of calling
			// NaviCallBack directly, so the course arrow and OK button wait until the dialogue
			// calls back.
			if ( courceList.m_AnimAction == e_AnimAction.Inend ){
				mode	= MODE.SECTION602;
				sceneRoot.SceneInfoTextChange("請選擇要進行的區域。");
				naviCharacter.Initialize(gameObject, "NaviCallBack", "終於到達最後一個區域副本了!\n這裡有著強大的BOSS守候著，\n不過我相信你一定會取勝的！");
			}
			break;
		case MODE.SECTION603:
			if ( friendList.m_AnimAction == e_AnimAction.Inend ){
				mode	= MODE.SECTION604;
				naviCharacter.Initialize(gameObject, "NaviCallBack", "我的朋友說他願意幫忙喔。\n帶他一起去戰鬥吧！");
			}
			break;
		case MODE.SECTION604:
			// Reached after the OK press in SECTION604, which starts the slide-outs but leaves
			// mode as it is. Once questBoard reports End, this switches to the location screen and
			// sets up the deck, formation and tabs.
			if ( questBoard.m_AnimAction == e_AnimAction.End ){
				mode	= MODE.SECTION605;
				worldMap.SetActiveRecursively(false);
				locationObj.SetActiveRecursively(true);
				locationLabel.gameObject.SetActiveRecursively(true);
				maskSprite.enabled	= false;
				location.AnimAction	= e_AnimAction.In;
				locationLabel.AnimAction	= e_AnimAction.In;
				
				userData.m_CreateTutorialDeck(true, true, 2);
				teamFormation.m_SetTutorialParam(true, true, true, 2);
				m_SetTeamTabDepth(locationTabs, e_formation_type.normal);
				sceneRoot.SceneInfoTextChange("出發前往關卡。");
			}
			break;
		case MODE.SECTION605:
			if ( location.m_AnimAction == e_AnimAction.Inend ){
				mode	= MODE.SECTION606;
				questStartButton.enabled	= true;
				// Enables the start button and points the arrow at it; the iOS flag moves both
				// arrow points 42 units lower.
				if(!ProjectData.g_iOSPosition){
					naviArrow.Initialize(new Vector3(0,-90,-900), new Vector3(0,-140,-900), 100, null, spriteList02);
				}else{
					naviArrow.Initialize(new Vector3(0,-132,-900), new Vector3(0,-182,-900), 100, null, spriteList02);
				}
			}
			break;
		case MODE.SCENE_END:
			// The fade-out request repeats every frame until fixFadeOut. mode then becomes NONE,
			// so SceneEnd is called only once.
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
		// Compared with the earlier quest step, this creates quest data with 3 and subtracts 4
		// action points. It also moves the scene root to x 3000 and destroys this object.
		sceneRoot.maskMode	= MASKMODE.FADE_IN;
		sceneManager.GetComponentInChildren<SceneTutorial>().NowLoading.SetActiveRecursively(true);
	
		naviArrow.gameObject.SetActiveRecursively(false);
		tutorialUserInfo.gameObject.SetActiveRecursively(false);
		questStartButton.enabled	= false;
		
		userData.m_CreateTutorialDeck(true, true, 2);
		StartCoroutine(userData.m_CreateTutorialQuestData(3));
		socialHelper.m_SocialUserData.action_point	-= 4;
		
		sceneRoot.transform.localPosition	= new Vector3(3000, 0, 0);
		Destroy(gameObject);
	}

	///<summary>
	///ボタンClick
	///</summary>
	void OKCallBack(){
		switch ( mode ){
		// SECTION601 is listed but does nothing, so a press before the navi dialogue has finished
		// is ignored.
		case MODE.SECTION601:
			break;
		case MODE.SECTION602:
			mode	= MODE.SECTION603;
			naviArrow.gameObject.SetActiveRecursively(false);
			questStoryBoard.SetActiveRecursively(false);
			selectCource.enabled	= false;
			selectFriend.enabled	= true;
			// Resizes the scroll bar for the friend list before the friend list slides in.
			ScrollBarChange(scrollSprite);
			courceList.AnimAction	= e_AnimAction.Out;
			friendList.AnimAction	= e_AnimAction.In;
			sceneRoot.SceneInfoTextChange("請選擇戰友。");
			break;
		case MODE.SECTION604:
			naviArrow.gameObject.SetActiveRecursively(false);
			questlabel.AnimAction	= e_AnimAction.Out;
			questBoard.AnimAction	= e_AnimAction.Out;
			friendList.AnimAction	= e_AnimAction.Out;
			break;
		case MODE.SECTION606:
			// Only sets the mode; Update starts the fade-out on the next frame.
			mode	= MODE.SCENE_END;
			break;
		}
	}
	
	///<summary>
	///ナビ章Click
	///</summary>
	void NaviCallBack(){
		switch ( mode ){
		// Called by the navi dialogue. For the course step (arrow y 30 to -20, or 109 to 59 on
		// iOS) and the friend step (248 to 198, or 360 to 310), it shows the arrow and enables the
		// matching OK button.
		case MODE.SECTION602:
			naviArrow.gameObject.SetActiveRecursively(true);
			courceOKButton.enabled	= true;
			if(!ProjectData.g_iOSPosition){
				naviArrow.Initialize(new Vector3(198, 30, -400), new Vector3(198, -20, -400), 100, null, spriteList00);
			}else{
				naviArrow.Initialize(new Vector3(198, 109, -400), new Vector3(198, 59, -400), 100, null, spriteList00);	
			}
			break;
		case MODE.SECTION604:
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
		// Clears the scene's reference to the running tutorial, then drops the held references
		// through each release helper in turn, and finally hands the tab list to the
		// clear-resource routine.
		sceneRoot.nowPlayTutorial	= null;
		GameObjectDestroy();
		NGUIDestroy();
		BoxColliderDestroy();
		ClassDestroy();
		ListDestroy();
	}
	
	///<summary>
	///GameObjectの削除
	///</summary>
	void GameObjectDestroy(){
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
		// questStartButton is already cleared by BoxColliderDestroy, which OnDestroy calls before
		// this, so clearing it again has no effect.
		questStartButton= null;
		teamFormation	= null;
	}
	
	///<summary>
	///リストの削除
	///</summary>
	void ListDestroy(){
		ClearResource.g_CheckDestroyObject(locationTabs);
	}
}
