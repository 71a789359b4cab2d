/*
 * Runs the first tutorial stage as a step machine. After the opening object finishes, the player
 * enters a name, chooses a boy or girl model, then picks one of three starting monsters and
 * confirms. OKCallBack and BackCallBack move `mode` one section forward or back and switch which
 * `scene` panel is active. Model loaders report back by method name (GetFirstMonster,
 * GetSelectMonsters), and the Go flag holds back name entry and model switching until the boy
 * model exists. The final confirm sends the tutorial count; m_SceneEnd hands the choices to the
 * scene root, Update fades out and destroys the object, and OnDestroy requests the next tutorial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Lesson index for SceneTutorial.CreateTutorial, which loads prefab Tutorial<index + 1>.
public static class MODE_TUTORIALS
{
	/// <summary>
	/// Tutorial1.OnDestroy passes this value when it requests the next lesson.
	/// </summary>
	public const int TUTORIAL_2 = 1;
}

// Count sent by SocialHelper.m_SendTutorialCount; count 1 also sends the name, sex and monster type.
public static class TUTORIAL_SEND_FLAG_LIST
{
	/// <summary>
	/// Used once, from the final confirm step of Tutorial1, after the name, sex and monster type
	/// have all been stored in the social user data.
	/// </summary>
	public const int TUTORIAL_BASIC_END = 1;
}

/// <summary>
/// チュートリアル１
/// </summary>
public class Tutorial1 : TutorialBase
{
	/// <summary>
	/// SECTION101 does nothing in either callback. SECTION102 to SECTION106 are the working steps.
	/// SCENE_END is handled only by Update, and NONE is the idle state once destruction has been
	/// requested.
	/// </summary>
	public enum MODE
	{
		SECTION101	= 101,
		SECTION102	= 102,
		SECTION103	= 103,
		SECTION104	= 104,
		SECTION105	= 105,
		SECTION106	= 106,
		SCENE_END	= 107,
		NONE		= 108,
	}
	//----------------------------------
	// 変数定義
	//----------------------------------
	//　ゲームオブジェクト
	public List<GameObject>scene;
	/// <summary>
	/// Until OpeningFinishCallBack sets SECTION102, the OK and back handlers act on whatever value
	/// the prefab assigns.
	/// </summary>
	public	MODE					mode;
	/// <summary>
	/// Created in Start from Data/Opening and parented under this object; GameObjectDestroy drops
	/// the reference.
	/// </summary>
	public	GameObject				openingObj;

	//----------------------------------
	// 変数定義（Tutorial00プレハブ内）
	//----------------------------------
	//　ゲームオブジェクト
	public	GameObject				confirmBoard;				
	public	GameObject				playerBoyModel;			
	public	GameObject				playerGirlModel;	
	/// <summary>
	/// Two anchors filled by GetSelectMonsters. Several OK and back steps destroy their first child
	/// to clear a previously loaded model.
	/// </summary>
	public	GameObject[]			selectMonsters;					
	/// <summary>
	/// Filled in order by GetFirstMonster, indexed by count together with firstMonsterRotation.
	/// </summary>
	public	GameObject[]			firstMonsters;	
				
	public	Transform				board;
			
	public  UISprite 				characterTypeSprite;
	public 	UISprite				boardMap;
	public	UISprite				okMaskSprite;
	public	UISprite 				monsterAttribute;
	
	/// <summary>
	/// Text typed by the player. Update checks its length to place okMaskSprite, and SECTION102
	/// turns its HTML-encoded form into the player name.
	/// </summary>
	public UILabel					inputPlayerName;
	public UILabel					playerName;
	public 	UILabel					monsterName;	
	public UILabel					banLabel;
	
	/// <summary>
	/// AttributeChange sets these two sprites for the two types other than monsterType.
	/// </summary>
	public UISprite[]				selectMonsterAttribute;
	
	public UISprite					iOSPicture;
	
	public 	List<GameObject>		selectMonsterList;
	/// <summary>
	/// One icon per monster type; MonsterConfirmIcon indexes it as type minus one.
	/// </summary>
	public	List<GameObject>		firstMonsterIcons;
	public 	List<UILabel>			noChangeLabel;
	public 	List<UILabel>			noChangeMonsterLabel;
				
	//　基本
	public 	bool 					Go 					= false;
	/// <summary>
	/// Next free slot in firstMonsters and firstMonsterRotation; each GetFirstMonster call advances
	/// it by one.
	/// </summary>
	public 	int 					count 				= 0;
	/// <summary>
	/// 0 means no monster is picked. The three SelectMonster callbacks set 1, 2 or 3, and backing
	/// out of SECTION105 resets it to 0.
	/// </summary>
	public 	int						monsterType			= 0;
	/// <summary>
	/// 1 for the boy model, 2 for the girl. OpeningFinishCallBack defaults it to 1, and
	/// ChangeActiveModel keeps it in step with the visible model.
	/// </summary>
	public 	int						characterType		= 0;
	public 	float 					playerSize;
	public 	float 					selectMonsterScale;
	public float					firstMonsterScale;
	public float					firstMonsterIconScale;
	public 	float[]					firstMonsterRotation;									// 初心者ダンジョン竜の向き
	public 	Vector3					playerRotation;											// プレイヤーの向き
	
	int selectCount					= 0;
	/// <summary>
	/// Result of the last word check in SECTION102; when true the step stays put and banLabel is
	/// shown.
	/// </summary>
	bool							banWord 			= false;
	
	SystemPlayerPrefs Prefs;									// 新衣装駅弁チェック用	
	/// <summary>
	/// Prefix for the attribute sprite name. Appending the type digit gives, for example,
	/// UI00014_01 for type 1, which matches the names AttributeChange assigns.
	/// </summary>
	string g_attributeName  = "UI00014_0";
	
	// Use this for initialization
	void Start ()
	{
		noChangeMonsterLabel[0].text =  "赤焰龍";
		noChangeMonsterLabel[1].text =  "碧海龍";
		noChangeMonsterLabel[2].text =  "蒼翼龍";
		
		// Labels map to strings by index, so GlobalString.g_tutorial1 must have at least
		// noChangeLabel.Count entries.
		for(int i = 0;i < noChangeLabel.Count;i++)
		{
			noChangeLabel[i].text = GlobalString.g_tutorial1[i];
		}
		
		Prefs = SingleObject<SystemPlayerPrefs>.instance;
		
		Prefs.m_SaveNewCostumeMark(1);
		
		// Extra boards are added only for the iOS layout: one under board, and one under scene[2]
		// placed 67 units lower.
		if(ProjectData.g_iOSPosition)
		{
			GameObject tmpBoard =  Instantiate(Resources.Load("Prefab/Tutorial/iOS_tutorial1Board")) as GameObject;
			tmpBoard.transform.parent = board.transform;
			tmpBoard.transform.localPosition = Vector3.zero;
			tmpBoard.transform.localScale = Vector3.one;
			
			GameObject tmpBoard2 = Instantiate(Resources.Load("Prefab/Tutorial/iOS_tutorial1Board2")) as GameObject;
			tmpBoard2.transform.parent = scene[2].transform;
			tmpBoard2.transform.localPosition = new Vector3(0,-67,0);
			tmpBoard2.transform.localScale = Vector3.one;
			
		}
		
		
		// Walks five parents up and then looks up SceneTutorial by name. If this object is moved
		// to another depth, Find returns null and GetComponent throws.
		sceneRoot		 		= transform.Find( "../../../../../SceneTutorial" ).GetComponent<SceneTutorial>();
		// Cleared here so the SCENE_END branch of Update waits for a new fade-out instead of
		// seeing one that has already finished.
		sceneRoot.fixFadeOut	= false;
		
		openingObj 	= Instantiate(Resources.Load("Data/Opening")) as GameObject;
		openingObj.transform.parent		= transform;
		openingObj.transform.localScale = Vector3.one;
		
		tutorialUserInfo.gameObject.SetActiveRecursively(false);										// プレイヤー情報UIを消す
		sceneRoot.ChangeFadeMask( false , false );																		// フェードアウトを解除
		
		
		// Every panel starts hidden. OpeningFinishCallBack shows scene[0], and the OK and back
		// handlers then switch among panels 0 to 3.
		for(int i = 0;i < scene.Count;i++)
		{
			scene[i].SetActiveRecursively(false);
		}
		
		
	}

	/// <summary>
	/// Waits 0.2 seconds, then starts both model loaders side by side without waiting for either;
	/// only the boy loader sets Go.
	/// </summary>
	public  IEnumerator Initialize()
	{
		yield return new WaitForSeconds(0.2f);							// メニューバーが消えるのを待つ
		// プレイヤー読み込み
		StartCoroutine(GetModelGIRL());
		StartCoroutine(GetModelBOY());
	}
	
	/// <summary>
	/// Callback named in SECTION106's send request. It passes the player type and the two remaining
	/// monster types to the scene root, then sets SCENE_END so Update starts the fade.
	/// </summary>
	void m_SceneEnd()
	{
		sceneManager.m_ScrollCamera.camera.depth = 0.0f;
		// Each case picks the two types other than the chosen one, in rotating order; for example,
		// monsterType 2 gives 3 and 1. With monsterType 0 the previous sub types are left
		// untouched.
		switch(monsterType)
		{
		case 1:
			sceneRoot.subMonster00Type = 2;
			sceneRoot.subMonster01Type = 3;
			break;
			
		case 2:
			sceneRoot.subMonster00Type = 3;
			sceneRoot.subMonster01Type = 1;
			break;
			
		case 3:
			sceneRoot.subMonster00Type = 1;
			sceneRoot.subMonster01Type = 2;
			break;
		}
		sceneRoot.playerTypeID = characterType;
		
		mode = MODE.SCENE_END;
	}
	
	/// <summary>
	/// Called once for each loaded model. It places the model in firstMonsters[count] with that
	/// slot's scale and rotation, then advances count; a call past the array length throws.
	/// </summary>
	void GetFirstMonster( GameObject _monster )
	{
		ModelLayerChange(_monster);
		_monster.transform.parent			= firstMonsters[count].transform;
		_monster.transform.localPosition	= Vector3.zero;
		
		firstMonsters[count].transform.localScale			= new Vector3(firstMonsterScale, firstMonsterScale, firstMonsterScale);
		firstMonsters[count].transform.rotation				= Quaternion.Euler(0, firstMonsterRotation[count], 0);
		
		_monster.GetComponent<BattleQuestMonster>().SetAnimation( MonsterMotion.STAND );				// スタンディングへ
		count++;																						// カウントアップ	

		_monster.gameObject.SetActiveRecursively( false );										
	}
	
	/// <summary>
	/// Callback for the models loaded in SECTION105. A model named MON002_A1 goes under
	/// selectMonsters[0] and any other goes under selectMonsters[1], so two non-matching models
	/// would share slot 1.
	/// </summary>
	void GetSelectMonsters(GameObject _monster)
	{
		ModelLayerChange(_monster);
		
		if(_monster.name == "MON002_A1")
		{
			_monster.transform.parent			= selectMonsters[0].transform;
		} 
		else 
		{
			_monster.transform.parent			= selectMonsters[1].transform;
		}
		
		_monster.transform.localPosition	= Vector3.zero;
		
		// This sets the world rotation, not the local one, so the anchor's own rotation does not
		// change which way the model faces.
		_monster.transform.rotation				= Quaternion.Euler(0, 150, 0);
		
	}
	
	//----------------------------------
	// 主人公モデル読み込み
	//----------------------------------
	
	// 女の子読み込み
	IEnumerator GetModelGIRL()
	{
		// Builds the girl model (sex 2, body 1) through PlayerCreater, which returns it in _catch.
		// The model is parented, scaled by playerSize and hidden until ChangeActiveModel picks it.
		PlayerCreater.PlayerCreateParameter		playerParameterGirl		= new PlayerCreater.PlayerCreateParameter();
		
		GameObject	playerGirl						= null;
		
		playerParameterGirl._sexID					= 2;
		playerParameterGirl._bodyID					= 1;
		
		yield return StartCoroutine( SingleObject<PlayerCreater>.instance.Create( playerParameterGirl ) );
		
		playerGirl = playerParameterGirl._catch;
		
		playerGirl.transform.parent				= playerGirlModel.transform;
		playerGirl.transform.localPosition		= Vector3.zero;
		
		playerGirlModel.transform.localScale 	= new Vector3(playerSize, playerSize, playerSize);	// 大きさ
		playerGirlModel.transform.localPosition = Vector3.zero;
		
		playerGirlModel.SetActiveRecursively(false);
		SetAnimation( playerGirl );
	}

	// 男の子読み込み
	IEnumerator GetModelBOY()
	{
		// Besides loading the boy (sex 1, body 1), this scales the select anchors, shows the
		// background and hides the board and user info. The boy model is left active.
		selectMonsters[0].transform.localScale 				= new Vector3(selectMonsterScale, selectMonsterScale, selectMonsterScale);
		selectMonsters[1].transform.localScale 				= new Vector3(selectMonsterScale, selectMonsterScale, selectMonsterScale);
		
		sceneManager.m_Background.SetActiveRecursively(true);
		board.gameObject.SetActiveRecursively(false);
		tutorialUserInfo.gameObject.SetActiveRecursively( false );
		
		PlayerCreater.PlayerCreateParameter		playerParameterBoy		= new PlayerCreater.PlayerCreateParameter();
		
		GameObject	playerBoy						= null;
		
		playerParameterBoy._sexID					= 1;
		playerParameterBoy._bodyID					= 1;
		
		yield return StartCoroutine( SingleObject<PlayerCreater>.instance.Create( playerParameterBoy ) );
		
		playerBoy = playerParameterBoy._catch;
		
		playerBoy.transform.parent				= playerBoyModel.transform;
		playerBoy.transform.localPosition		= Vector3.zero;
		
		playerBoyModel.transform.localScale 	= new Vector3(playerSize, playerSize, playerSize);	// 大きさ
		playerBoyModel.transform.localPosition = Vector3.zero;
		SetAnimation( playerBoy );

		// Raises the scroll camera to depth 70 when one exists; m_SceneEnd sets the manager's
		// scroll camera back to 0.
		if ( SingleObject<ScrollCamera>.isInstance() )
		{
			SingleObject<ScrollCamera>.instance.camera.depth = 70.0f;
		}
		
		// Go is set only here, once the boy model is in place; the girl loader may still be
		// running.
		Go = true;
	}
	
	// レイヤー変更：デフォルト
	void ModelLayerChange( GameObject _model )
	{
		// Layer 14 is the default used for monster models; OpeningFinishCallBack moves the player
		// models to layer 10.
		ModelLayerChange( _model , 14 );
	}
	
	// レイヤー変更：手動で変更
	void ModelLayerChange( GameObject _model , int layer )
	{
		_model.layer = layer;
		// With true, GetComponentsInChildren also returns inactive children and the root itself,
		// so hidden parts change layer too.
		foreach ( Transform _child in _model.transform.GetComponentsInChildren<Transform>( true ) )
		{
			_child.gameObject.layer = layer;
		}		
	}
	
	/// <summary>
	/// Loops and plays CHA001_MT_0000 on each Animation in the hierarchy that has that clip.
	/// Hierarchies with no Animation, or without that clip, are left unchanged.
	/// </summary>
	void SetAnimation( GameObject obj )
	{
		Animation[] animationSet = obj.GetComponentsInChildren<Animation>( true );
		if( animationSet.Length == 0 ){ return; }

		string clipName = "CHA001_MT_0000";
		
		foreach( Animation animationChild in animationSet )
		{
			if( animationChild[clipName] != null )
			{
				animationChild[clipName].wrapMode = WrapMode.Loop;
				animationChild.Play( clipName );
			}
		}
	}
	
	/// <summary>
	/// Toggles the model: if the sprite shows UI27006_01 (the girl), it switches to the boy,
	/// otherwise to the girl. Ignored until Go is set.
	/// </summary>
	void CharacterSelectCallback()					// 立ち位置変更
	{
		if(!Go)return;

		ChangeActiveModel(characterTypeSprite.spriteName == "UI27006_01" );							// ボーイかガール		
	}
	
	/// <summary>
	/// Re-applies the current choice instead of toggling (UI27006_00 keeps the boy) and resets the
	/// scroll camera to playerRotation. Used when backing into SECTION103 after both models were
	/// hidden.
	/// </summary>
	void ChangeActiveModel()
	{
		SingleObject<ScrollCamera>.instance.Set(playerRotation);
		ChangeActiveModel(characterTypeSprite.spriteName == "UI27006_00" );
	}
	
	/// <summary>
	/// Keeps the sprite, characterType and the active model in step. True gives UI27006_00, type 1
	/// and the boy model; false gives UI27006_01, type 2 and the girl.
	/// </summary>
	void ChangeActiveModel( bool boy_active )
	{
		characterTypeSprite.spriteName = boy_active ? "UI27006_00" : "UI27006_01";
		characterType	= (boy_active) ? 1 : 2;									// タイプ
		
		playerBoyModel.SetActiveRecursively( boy_active  );
		playerGirlModel.SetActiveRecursively( !boy_active );
		
		SetAnimation( boy_active ?playerBoyModel : playerGirlModel );
	}
	
	void ActivePlayerBoyAndGirl( bool active )
	{
		playerBoyModel.SetActiveRecursively( active );
		playerGirlModel.SetActiveRecursively( active );
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The mask sits at y 0 while the name field is empty and is pushed to y -2000 otherwise,
		// keeping its x.
		if(inputPlayerName.text.Length != 0)
		{
			okMaskSprite.transform.localPosition = new Vector3(okMaskSprite.transform.localPosition.x,-2000,0);
		}
		else
		{
			okMaskSprite.transform.localPosition = new Vector3(okMaskSprite.transform.localPosition.x,0,0);
		}

		switch(mode)
		{
		// Requests a fade-out every frame until the scene root reports it has finished. Switching
		// to NONE then stops Destroy from being called again, and OnDestroy starts the next
		// tutorial.
		case MODE.SCENE_END:
			sceneRoot.maskMode	= MASKMODE.FADE_OUT;
			if(sceneRoot.fixFadeOut)
			{
				mode = MODE.NONE;
				Destroy(gameObject);
			}
			break;
		}
	}
	
	/// <summary>
	/// Advances one section per call. The SelectMonster callbacks also call it, so picking a
	/// monster in SECTION104 moves to SECTION105 and shows the confirm board.
	/// </summary>
	void OKCallBack()
	{
		switch(mode)
		{
		case MODE.SECTION101:
			break;
			
		case MODE.SECTION102:
			// Name confirmation is blocked until the boy model exists.
			if(!Go)return;
			
			// Both the word check and the stored name use the HTML-encoded text, so the encoded
			// form is what later gets sent.
			string encodedName = SocialHelper.HtmlEncode(inputPlayerName.text);
			
			banWord = BM_Common.WordCheck(encodedName);
			
			if(banWord)
			{
				banLabel.enabled = true;
			}
			else
			{
				mode = MODE.SECTION103;
				banLabel.enabled = false;
				playerName.text = socialHelper.m_SocialUserData.name = encodedName;
				scene[0].SetActiveRecursively(false);
				scene[1].SetActiveRecursively(true);
			}
			break;
			
		case MODE.SECTION103:
			mode					= MODE.SECTION104;
			DebugManager.G_SetDebugWarning("MODE.SECTION103");
			// Stores characterType (1 boy, 2 girl) as the sex value.
			socialHelper.m_SocialUserData.sex = characterType;
			boardMap.enabled 		= false;
			ActivePlayerBoyAndGirl(false);
			scene[1].SetActiveRecursively(false);
			scene[2].SetActiveRecursively(true);
			confirmBoard.SetActiveRecursively(false);
			
			if(ProjectData.g_iOSPosition)
			{
				iOSPicture.enabled = true;
			}
			
			break;
			
		case MODE.SECTION104:
			DebugManager.G_SetDebugWarning("MODE.SECTION104");
			mode = MODE.SECTION105;
			confirmBoard.SetActiveRecursively(true);
			// 現在セットされている竜があったら消す
			if(selectMonsters[0].transform.childCount > 0)
			{
				Destroy(selectMonsters[0].transform.GetChild(0).gameObject);
			}
			
			if(selectMonsters[1].transform.childCount > 0)
			{
				Destroy(selectMonsters[1].transform.GetChild(0).gameObject);
			}
			
			break;
			
		case MODE.SECTION105:
			scene[2].SetActiveRecursively(false);
			scene[3].SetActiveRecursively(true);
			mode = MODE.SECTION106;
			// Loads the models for monsterType in Menber mode; each one comes back through
			// GetSelectMonsters by name.
			StartCoroutine(userData.m_GetTutorialModels(gameObject,"GetSelectMonsters",monsterType ,e_TutorialModel.Menber));
			AttributeChange();
			
			sceneRoot.monsterTypeID = monsterType;
			socialHelper.m_SocialUserData.monster_type_id = monsterType;
			
			break;
			
		case MODE.SECTION106:
			// Passes m_SceneEnd as the callback name, so the scene ends only when that request
			// invokes it.
			StartCoroutine(socialHelper.m_SendTutorialCount(gameObject,"m_SceneEnd",TUTORIAL_SEND_FLAG_LIST.TUTORIAL_BASIC_END));
			break;
		}
	}
	
	/// <summary>
	/// Reverses OKCallBack one section at a time; SECTION101 and SECTION102 have no earlier step to
	/// return to.
	/// </summary>
	void BackCallBack()
	{
		switch(mode)
		{
		case MODE.SECTION101:
			break;
			
		case MODE.SECTION102:
			break;
			
		case MODE.SECTION103:
			scene[0].SetActiveRecursively(true);
			scene[1].SetActiveRecursively(false);
			mode	= MODE.SECTION102;
			break;
			
		case MODE.SECTION104:
			iOSPicture.enabled		= false;
			// Brings back the model chosen before SECTION103 hid both of them.
			ChangeActiveModel();
			scene[1].SetActiveRecursively(true);
			scene[2].SetActiveRecursively(false);
			boardMap.enabled 		= true;
			mode					= MODE.SECTION103;
			break;
			
		case MODE.SECTION105:
			confirmBoard.SetActiveRecursively(false);
			mode 					= MODE.SECTION104;
			
			// Clearing the type makes MonsterConfirmIcon, AttributeChange and m_SceneEnd fall
			// through their switches until a new pick is made.
			monsterType = 0;
			
			if(selectMonsters[0].transform.childCount > 0)
			{
				Destroy(selectMonsters[0].transform.GetChild(0).gameObject);
			}
			if(selectMonsters[1].transform.childCount > 0)
			{
				Destroy(selectMonsters[1].transform.GetChild(0).gameObject);
			}
			
			break;
			
		case MODE.SECTION106:
			scene[2].SetActiveRecursively(true);
			scene[3].SetActiveRecursively(false);
			if(selectMonsters[0].transform.childCount > 0)
			{
				Destroy(selectMonsters[0].transform.GetChild(0).gameObject);
			}
			if(selectMonsters[1].transform.childCount > 0)
			{
				Destroy(selectMonsters[1].transform.GetChild(0).gameObject);
			}
			
			// Returns to the confirm step and shows the icon for the monsterType that is still
			// set.
			MonsterConfirmIcon();
			mode = MODE.SECTION105;
			break;
		}
	}
	
	/// <summary>
	/// Each SelectMonster callback sets the type, name and attribute sprite before advancing, so
	/// OKCallBack and MonsterConfirmIcon see the new type.
	/// </summary>
	void SelectMonster01CallBack()
	{
		monsterType = 1;
		
		monsterName.text = "赤焰龍";
		
		monsterAttribute.spriteName = g_attributeName + "1";
		
		OKCallBack();
		MonsterConfirmIcon();
	}
	
	void SelectMonster02CallBack()
	{
		monsterType = 2;
		
		monsterName.text = "碧海龍";
		
		monsterAttribute.spriteName = g_attributeName + "2";
		
		OKCallBack();
		MonsterConfirmIcon();
	}
	
	void SelectMonster03CallBack()
	{
		monsterType = 3;
		
		monsterName.text = "蒼翼龍";
		
		monsterAttribute.spriteName = g_attributeName + "3";
		
		OKCallBack();
		MonsterConfirmIcon();
	}
	
	/// <summary>
	/// Shows only the icon at index monsterType - 1; with monsterType 0 the icons keep their
	/// previous state.
	/// </summary>
	void MonsterConfirmIcon()
	{
		switch(monsterType)
		{
		case 1:
			firstMonsterIcons[0].SetActiveRecursively(true);
			firstMonsterIcons[1].SetActiveRecursively(false);
			firstMonsterIcons[2].SetActiveRecursively(false);
			break;
			
		case 2:
			firstMonsterIcons[0].SetActiveRecursively(false);
			firstMonsterIcons[1].SetActiveRecursively(true);
			firstMonsterIcons[2].SetActiveRecursively(false);
			break;
			
		case 3:
			firstMonsterIcons[0].SetActiveRecursively(false);
			firstMonsterIcons[1].SetActiveRecursively(false);
			firstMonsterIcons[2].SetActiveRecursively(true);
			break;
		}
	}
	/// <summary>
	/// Entry into SECTION102. It loads the icons and the first-monster models (each returned
	/// through GetFirstMonster), shows scene[0] and the board, moves both player models to layer 10
	/// and defaults characterType to 1.
	/// </summary>
	void OpeningFinishCallBack()
	{
		mode = MODE.SECTION102;															// チュートリアル名前/性別説明
		
		userData.m_GetTutorialLeaderIocns(firstMonsterIcons,firstMonsterIconScale);	// 最初のモンスターを影に表示するためにアイコンを読み込む
		StartCoroutine(userData.m_GetTutorialModels(gameObject,"GetFirstMonster",0,e_TutorialModel.Select));				// 最初のモンスターを影に表示するためにモデルを読み込む

		scene[0].SetActiveRecursively(true);
		board.gameObject.SetActiveRecursively(true);
		
		SingleObject<ScrollCamera>.instance.Set(playerRotation);
		
		ModelLayerChange( playerBoyModel  , 10 );
		ModelLayerChange( playerGirlModel , 10 );

		characterType = 1;
	}
	
	/// <summary>
	/// Shows the attributes of the two types other than monsterType, in the same rotation as
	/// m_SceneEnd; for example, type 1 gives _02 and _03.
	/// </summary>
	void AttributeChange()
	{
		switch(monsterType)
		{
		case 1:
			selectMonsterAttribute[0].spriteName = "UI00014_02";
			selectMonsterAttribute[1].spriteName = "UI00014_03";
			break;
			
		case 2:
			selectMonsterAttribute[0].spriteName = "UI00014_03";
			selectMonsterAttribute[1].spriteName = "UI00014_01";
			break;
			
		case 3:
			selectMonsterAttribute[0].spriteName = "UI00014_01";
			selectMonsterAttribute[1].spriteName = "UI00014_02";
			break;
		}
	}
	
	/// <summary>
	/// Requests the next tutorial before the references are released, so sceneRoot must still be
	/// set at this point.
	/// </summary>
	void OnDestroy()
	{
		sceneRoot.nowPlayTutorial	= null;
		sceneRoot.gameObject.SendMessage("CreateTutorial" , MODE_TUTORIALS.TUTORIAL_2 );
		GameObjectDestroy();
		NGUIDestroy();
		ListDestroy();
	}
	
	/// <summary>
	/// Only the two monster arrays go through ClearResource; the other fields are simply set to
	/// null.
	/// </summary>
	void GameObjectDestroy()
	{
		openingObj					= null;
		confirmBoard				= null;
		playerBoyModel				= null;
		playerGirlModel				= null;
		board						= null;
		
		ClearResource.g_CheckDestroyObject(selectMonsters);
		ClearResource.g_CheckDestroyObject(firstMonsters);
	}
	
	void NGUIDestroy()
	{
		
		characterTypeSprite			= null;
		boardMap					= null;
		okMaskSprite				= null;
		monsterAttribute			= null;
		inputPlayerName				= null;
		playerName					= null;
		monsterName					= null;
		banLabel					= null;
		
		ClearResource.g_CheckDestroyObject(selectMonsterAttribute);
	}
	
	void ListDestroy()
	{
		ClearResource.g_CheckDestroyObject(selectMonsterList);
		ClearResource.g_CheckDestroyObject(firstMonsterIcons);	
	}
}
