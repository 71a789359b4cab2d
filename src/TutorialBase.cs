/*
 * Holds the state shared by every tutorial step. Awake caches the shared singletons before any
 * subclass's Start runs, so subclasses can use them there. It also provides the scroll-bar resize
 * used on the friend-list switch and the formation tab setup used on the location screen.
 */
using UnityEngine;
using System.Collections.Generic;


///<summary>
///チュートリアルで使用するクラス全て
///</summary>
public class TutorialBase : MonoBehaviour{
			/// <summary>
			/// Not set in this class; each subclass finds the scene root in its own Start.
			/// </summary>
			public	SceneTutorial				sceneRoot;
			public NGUINaviCharacter			naviCharacter;
			public NGUINaviArrow				naviArrow;
	protected		UserData					userData;
	protected		SceneManager				sceneManager;
	protected		TutorialUserInfo			tutorialUserInfo;
	protected		SocialHelper				socialHelper;
	
	void Awake(){
		// Each reference comes from the singleton holder. Inspector values for naviCharacter and
		// naviArrow are replaced here.
		userData			= SingleObject<UserData>.instance;
		sceneManager		= SingleObject<SceneManager>.instance;
		tutorialUserInfo	= SingleObject<TutorialUserInfo>.instance;
		naviCharacter		= SingleObject<NGUINaviCharacter>.instance;
		naviArrow			= SingleObject<NGUINaviArrow>.instance;
		socialHelper		= SingleObject<SocialHelper>.instance;
		
		// The arrow starts hidden; each step shows it when it points at a button.
		naviArrow.gameObject.SetActiveRecursively(false);
		sceneManager.m_Background.SetActiveRecursively(true);
	}
	
	///<summary>
	///モンスター情報
	///</summary>
	void GetFirstMonster(GameObject _monster, GameObject _parent){
		// Places a model under the given parent at its detail position with no rotation. It scales
		// the parent to 480, starts the stand motion and shows the model.
		ModelLayerChange(_monster);
		_monster.transform.parent 		= _parent.transform;
		_monster.transform.localPosition= _monster.GetComponent<MonsterSetting>().DetailPosition;
		_monster.transform.localRotation= Quaternion.identity;
		_parent.transform.localScale						= new Vector3(480, 480, 480);
		_monster.GetComponent<BattleQuestMonster>().SetAnimation(MonsterMotion.STAND);
		_monster.gameObject.SetActiveRecursively(true);
	}

	///<summary>
	///エフェクト調整：モデルのレイヤー情報
	///</summary>
	void ModelLayerChange(GameObject _model){
		// The root and every child go on layer 19; GetComponentsInChildren includes the root as
		// well.
		_model.layer	= 19;
		foreach ( Transform child in _model.transform.GetComponentsInChildren<Transform>() ){
			child.gameObject.layer = 19;
		}
	}
	
	///<summary>
	///スクロールバーの変更
	///</summary>
	protected void ScrollBarChange(UISlicedSprite _uiSprite){
		// Gives the friend list its larger scroll bar: y -116 and height 604 with the iOS flag,
		// -36 and 434 without, against -224 and 388 or -143 and 222 at Start.
		if(ProjectData.g_iOSPosition){
			_uiSprite.transform.localPosition = new Vector3(_uiSprite.transform.localPosition.x,-116,_uiSprite.transform.localPosition.z);
			_uiSprite.transform.localScale	 = new Vector3(_uiSprite.transform.localScale.x,604,1);
		}else{
			_uiSprite.transform.localPosition = new Vector3(_uiSprite.transform.localPosition.x,-36,_uiSprite.transform.localPosition.z);
			_uiSprite.transform.localScale	 = new Vector3(_uiSprite.transform.localScale.x,434,1);
		}
	}	
	
	///<summary>
	///全パーティ描画変更
	///</summary>
	protected void m_SetTeamTabDepth(List<NGUIListTab> _tabs, e_formation_type _formation_type){
		// Needs at least three tabs, in the order normal, attack, defense. The first flag is true
		// only for the tab that matches the type, and the second is true only for tab 0. Any other
		// type leaves the tabs as they are.
		switch ( _formation_type ){
			case e_formation_type.normal:
				_tabs[0].m_UpdateTab(true, true, e_formation_type.normal);
				_tabs[1].m_UpdateTab(false, false, e_formation_type.attack);
				_tabs[2].m_UpdateTab(false, false, e_formation_type.defense);
				break;
			case e_formation_type.attack:
				_tabs[0].m_UpdateTab(false, true, e_formation_type.normal);
				_tabs[1].m_UpdateTab(true, false, e_formation_type.attack);
				_tabs[2].m_UpdateTab(false, false, e_formation_type.defense);
				break;
			case e_formation_type.defense:
				_tabs[0].m_UpdateTab(false, true, e_formation_type.normal);
				_tabs[1].m_UpdateTab(false, false, e_formation_type.attack);
				_tabs[2].m_UpdateTab(true, false, e_formation_type.defense);
				break;
		}
	}
	
	void OnDestory(){
		// Drops the shared references on teardown.
		sceneRoot		= null;
		naviCharacter	= null;
		naviArrow		= null;
		tutorialUserInfo= null;
	}
}
