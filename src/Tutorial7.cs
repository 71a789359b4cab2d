/*
 * Runs the final tutorial screen. It loads the first monster model, shows a closing navi dialogue,
 * and then guides the player to the gacha button. Start begins loading the model, which is passed
 * by name to GetFirstMonster, and slides in the scene label and button. NaviCallBack enables the
 * gacha button and places the arrow on it. OKCallBack starts the slide-outs, and Update waits for
 * the label to finish before it hands control to the gacha flow and destroys this object.
 */
using UnityEngine;
using System.Collections.Generic;


///<summary>
///チュートリアル初期クエスト7
///ゲームの解説
///</summary>
public class Tutorial7 : TutorialBase{
	/// <summary>
	/// Starts at SECTION701. NaviCallBack moves it to SECTION702 and OKCallBack to SECTION703, and
	/// only SECTION703 has work in Update.
	/// </summary>
	public	MODE						mode;
	
	public	enum MODE{
		SECTION701
	   ,SECTION702
	   ,SECTION703
	}
	
	public	GameObject					myPageObj;
	public	GameObject					firstMonster;
	public	NGUISlideAnim				sceneLabel;
	public	NGUISlideAnim				sceneButton;
	
	public	GameObject					bannerButton;
	
	public	List<UISprite>				spriteList00;
	
	private	SystemPlayerPrefs			systemPP;
	private	ScrollCamera				scrollCamera;
	
	void Start(){
		systemPP	= SingleObject<SystemPlayerPrefs>.instance;
		
		// Must be looked up before the model coroutine starts, because that call reads
		// monsterTypeID from sceneRoot.
		sceneRoot	= transform.Find("../../../../../SceneTutorial").GetComponent<SceneTutorial>();
		
		StartCoroutine(userData.m_GetTutorialModels(gameObject, "GetFirstMonster", sceneRoot.monsterTypeID, e_TutorialModel.strong));
		
		sceneRoot.SceneInfoTextChange("這是有關魔物的選單。");
		naviCharacter.Initialize(gameObject, "NaviCallBack", "我的解說就結束囉！\n最後送你一次限定的\n稀有轉蛋，是否能復甦大地就靠你了…請加油！");
		// Adds the gacha button sprite to the sprite list that the navi arrow receives in
		// NaviCallBack. Each Start adds it again.
		spriteList00.Add(tutorialUserInfo.gachaSprite);
		
		sceneLabel.Initialize(-50, true, 0);
		sceneButton.Initialize(-50, true, 0);
		
		// The scene label and button start their slide-in by setting m_AnimAction directly.
		sceneLabel.m_AnimAction	= e_AnimAction.In;
		sceneButton.m_AnimAction= e_AnimAction.In;
		
		myPageObj.SetActiveRecursively(true);
		
		StartCoroutine(SingleObject<CacheManager>.instance.m_GetCacheEventBannerInfo(bannerButton, e_EventBannerType.EventBanner));
	}
	
	void Update(){
		switch ( mode ){
		case MODE.SECTION703:
			// Waits until the scene label has finished sliding out after the OK press. It then
			// disables the direction camera, starts the scene manager's gacha coroutine, clears
			// the running-tutorial reference, moves the scene root to x 3000 and destroys this
			// object.
			if ( sceneLabel.m_AnimAction == e_AnimAction.End ){
				sceneRoot.directionCamera.enabled = false;
				sceneRoot.SceneInfoTextChange("轉蛋可以得到新魔物。");	
				StartCoroutine(sceneManager.OnTutorialGachaCallBack());
				sceneRoot.nowPlayTutorial	= null;
				sceneRoot.transform.localPosition	= new Vector3(3000, 0, 0);
				Destroy(gameObject);
			}
			break;	
		}
	}
	
	///<summary>
	///モンスター詳細情報情報
	///</summary>
	void GetDetailMonsterCallBack(GameObject _monster){
		// Puts a monster on layer 10 at the local origin, turned 168 degrees about Y, with its
		// detail-view scale. It wraps its current status in a new ManagerStatusProxy, so each call
		// adds another wrapper, then plays the stand motion and builds the detail info.
		BattleQuestMonster	_ctrl		= _monster.GetComponent<BattleQuestMonster>();
		MonsterDetail.g_SetMonsterModel(_monster.transform);
		foreach ( Transform child in _monster.GetComponentsInChildren<Transform>() ){
			child.gameObject.layer = 10;
		}
		_monster.transform.localPosition	= Vector3.zero;
		_monster.transform.localRotation	= Quaternion.identity;
		
		float iMultiple							= _monster.GetComponent<MonsterSetting>().MultiDetailView;
		_ctrl._MultiScale							= iMultiple;
		_monster.transform.Rotate(new Vector3(0, 168, 0));
		SceneManager.g_SetMonsterModelPosition(e_MonsterPositionType.Detail, _ctrl);
		SceneManager.g_DeleteMonsterShadow(_monster);
		_ctrl._Status								= new ManagerStatusProxy(_ctrl._Status, true);
		_ctrl.SetAnimation(MonsterMotion.STAND, AnimMode.PLAY);
		
		sceneManager.m_CreateMonsterDetailInfo(_monster, e_CharType.Monster, false, null, true);
	}
	
	///<summary>
	///進化モンスター表示位置
	///</summary>
	void GetFirstMonster(GameObject _monster){
		// Receives the loaded model from the Start coroutine. It places the model under
		// firstMonster at the model's own detail position, with the parent scaled to 480 and the
		// model's scale factor set to 0.756, and then shows it.
		ModelLayerChange(_monster);
		_monster.transform.parent 		= firstMonster.transform;
		_monster.transform.localPosition= _monster.GetComponent<MonsterSetting>().DetailPosition;
		_monster.transform.localRotation= Quaternion.identity;
		firstMonster.transform.localScale = new Vector3(480, 480, 480);
		_monster.GetComponent<BattleQuestMonster>().SetAnimation(MonsterMotion.STAND);
		_monster.GetComponent<BattleQuestMonster>()._MultiScale	= 0.756f;
		_monster.gameObject.SetActiveRecursively(true);
	}

	///<summary>
	///エフェクト調整：モデルのレイヤー情報
	///</summary>
	void ModelLayerChange(GameObject _model){
		// The root and every descendant go on layer 19. GetComponentsInChildren also returns the
		// root, so the loop sets the root to 19 again.
		_model.layer	= 19;
		foreach ( Transform child in _model.transform.GetComponentsInChildren<Transform>() ){
			child.gameObject.layer = 19;
		}
	}

	///<summary>
	///最後の話始まり
	///</summary>
	void OKCallBack(){
		// Sets SECTION703 whatever the current mode is, so the first press always starts the
		// ending. Disabling the gacha button here stops further presses from the button.
		mode	= MODE.SECTION703;
		naviArrow.gameObject.SetActiveRecursively(false);
		sceneLabel.m_AnimAction	= e_AnimAction.Out;
		sceneButton.m_AnimAction= e_AnimAction.Out;
		
		tutorialUserInfo.gachaButton.enabled = false;
	}
	
	///<summary>
	///Navi話終わり
	///</summary>
	void NaviCallBack(){
		switch ( mode ){
		case MODE.SECTION701:
			// Runs only after the opening dialogue. It enables the gacha button, registers this
			// object with the button and points the arrow at it, 83 units lower on iOS.
			mode	= MODE.SECTION702;
			tutorialUserInfo.gachaButton.enabled = true;
			sceneRoot.SceneInfoChangePanel(true, true, false);
			tutorialUserInfo.GachaButtonDelegate(gameObject);

			if(!ProjectData.g_iOSPosition){
				naviArrow.Initialize(new Vector3(128, -255, -400), new Vector3(128, -305, -400), 100, null, spriteList00);
			}else{
				naviArrow.Initialize(new Vector3(128, -338, -400), new Vector3(128, -388, -400), 100, null, spriteList00);
			}
			break;
		}
	}
	
	void OnDestroy(){
		// Update has already cleared nowPlayTutorial before the destroy; clearing it here again
		// has no effect.
		sceneRoot.nowPlayTutorial	= null;
		myPageObj	= null;
		firstMonster= null;
		sceneLabel	= null;
		sceneButton	= null;		
	}
}
