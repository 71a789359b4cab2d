/*
 * Runs a step-by-step monster enhancement tutorial as a state machine driven by the mode field.
 * Update moves through the first steps when slide animations report their end states, and in
 * SECTION309 it animates an experience gauge. OKCallBack and NaviCallBack move mode further;
 * NaviCallBack is the callback name passed to each naviCharacter.Initialize call. On each step
 * they enable one collider and point naviArrow at the matching sprites. After the enhancement
 * effect, DirectionFinishCallBack enters SECTION309, and SECTION314 ends in m_SceneEnd, which asks
 * the scene to create the next tutorial and destroys this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tutorial3 : TutorialBase
{
	/// <summary>
	/// Steps run in order from 0 to 13. No handler acts on SECTION308: the flow waits there until
	/// DirectionFinishCallBack jumps to SECTION309.
	/// </summary>
	public enum MODE
	{
		SECTION301 = 0,
		SECTION302 = 1,
		SECTION303 = 2,
		SECTION304 = 3,
		SECTION305 = 4,
		SECTION306 = 5,
		SECTION307 = 6,
		SECTION308 = 7,
		SECTION309 = 8,
		SECTION310 = 9,
		SECTION311 = 10,
		SECTION312 = 11,
		SECTION313 = 12,
		SECTION314 = 13,
	}
	/// <summary>
	/// Every handler branches on this field, so the same callback does different work at each step.
	/// If it is left at the zero default it starts at SECTION301.
	/// </summary>
	public MODE mode;
	public GameObject strong;
	public GameObject strongBase;
	public GameObject strongCheck;
	public GameObject strongButtonMask;
	public GameObject strongMonsterCount;
	public GameObject detailMonsterParent;
	public GameObject materialMask;
	public GameObject material;
	public GameObject firstMonster;
	public GameObject gobrinIconParent;
	public GameObject linxIconParent;
	public GameObject mypageObj;
	public GameObject gaugeRoot;
	public Transform arrow;

	public BoxCollider strongButton;
	public BoxCollider targetButton;
	public BoxCollider materialSelectButton;
	public BoxCollider materialButton;
	public BoxCollider materialOKButton;
	public BoxCollider strongStartButton;
	public BoxCollider backButton;

	public UIPanel boxPanel;

	public UISprite strongMonsterSprite;
	public UISprite strongCompositSprite;
	public UISprite firstMonsterRightNumSprite;
	public UISprite scrollBar;
	public UISlicedSprite scrollBarBack;

	public UILabel m_NowRupee;
	public UILabel m_StrongRupee;
	public UILabel monsterCountController;
	public UILabel getExpController;
	public UILabel needRupyController;
	public UILabel labelMonsterCount;
	public UILabel nextLevelLabel;
	public UILabel checkExp;
	public UILabel evoNaviLabel;

	public NGUISlideAnim mypageLabel;
	public NGUISlideAnim mypageButtons;
	public NGUISlideAnim strongLabel;
	public NGUISlideAnim strongSelectController;
	public NGUISlideAnim strongController;
	public TutorialEvolution evolutionDirection;
	public NGUIMonsterDetail monsterDetail;

	public GameObject bannerButton;

	public List<string> messageList00;

	public List<GameObject> iconParent;

	public List<UISprite> boxMonsterBlock;
	public List<UISprite> boxMonsterAttribute;

	public List<UISprite> spriteList00;
	public List<UISprite> spriteList01;
	public List<UISprite> spriteList02;
	public List<UISprite> spriteList03;
	public List<UISprite> spriteList04;
	public List<UISprite> spriteList05;
	public List<UISprite> spriteList06;
	public List<UISprite> spriteList07;

	/// <summary>
	/// Target x scale for gaugeRoot in SECTION309. Update grows the x scale toward this value at
	/// gaugeSpeed units per second.
	/// </summary>
	public float gaugeFinishScale;
	public float gaugeSpeed;
	/// <summary>
	/// Base value for the remaining-experience label. While the gauge moves, the label shows
	/// m_ExpCount multiplied by one minus the current x scale.
	/// </summary>
	public int m_ExpCount;
	public int finishExp;
	public int finishDragonExp;

	/// <summary>
	/// Its name is passed as a string to userData.m_GetTutorialModels in Start, so it receives the
	/// loaded model. It parents the model under firstMonster, places it at its DetailPosition and
	/// plays the stand motion.
	/// </summary>
	void GetFirstMonster(GameObject _monster)
	{
		ModelLayerChange(_monster);
		_monster.transform.parent = firstMonster.transform;
		_monster.transform.localPosition = _monster.GetComponent<MonsterSetting>().DetailPosition;
		_monster.transform.localRotation = Quaternion.identity;
		// The scale is set on the parent, not on the model, so the model keeps its own local scale
		// and appears 480 times larger through firstMonster.
		firstMonster.transform.localScale = new Vector3(480, 480, 480);
		_monster.GetComponent<BattleQuestMonster>().SetAnimation(MonsterMotion.STAND);
		_monster.gameObject.SetActiveRecursively(true);
	}
	/// <summary>
	/// Parents a model under detailMonsterParent at its origin. DirectionFinishCallBack later reads
	/// child 0 of that parent, so a model has to be present there by then.
	/// </summary>
	void GetFirstMonsterDetail(GameObject _monster)
	{
		ModelLayerChange(_monster);
		_monster.transform.parent = detailMonsterParent.transform;
		_monster.transform.localPosition = Vector3.zero;
	}
	/// <summary>
	/// The root and every child, including the root itself as returned by GetComponentsInChildren,
	/// go to layer 19.
	/// </summary>
	void ModelLayerChange(GameObject _model)
	{
		_model.layer = 19;
		foreach (Transform _root in _model.transform.GetComponentsInChildren<Transform>())
		{
			_root.gameObject.layer = 19;
		}
	}

	/// <summary>
	/// Status of the monster being enhanced, set in OKCallBack at SECTION303.
	/// DirectionFinishCallBack uses it as the before state, so it must be set before the
	/// enhancement effect finishes.
	/// </summary>
	ManagerStatusProxy m_FirstMonsterStatus;

	public UIPanel uiPanel;

	/// <summary>
	/// Finds sceneRoot by a fixed relative path, so this object has to sit exactly five levels
	/// below the parent of SceneTutorial. It also fills the sprite and message lists that later
	/// steps hand to naviArrow and naviCharacter.
	/// </summary>
	void Start()
	{
		evoNaviLabel.text = "這個魔物\n會像這樣子進化喔。";
		sceneRoot = base.transform.Find("../../../../../SceneTutorial").GetComponent<SceneTutorial>();
		sceneRoot.SceneInfoTextChange("這是有關魔物的選單。");
		sceneManager.m_Background.SetActiveRecursively(true);

		// Icons for the player's chosen monster type go into iconParent. Fixed types 1 and 2 go
		// into linxIconParent and gobrinIconParent, which later give the arrow its targets.
		userData.m_GetTutorialMonstersIcon(iconParent, e_TutorialIconType.List, sceneRoot.monsterTypeID, false);
		userData.m_GetTutorialMonstersIconNoChange(linxIconParent, e_TutorialIconType.List, 1);
		userData.m_GetTutorialMonstersIconNoChange(gobrinIconParent, e_TutorialIconType.List, 2);
		sceneRoot.BlockAttributeColorChange(boxMonsterBlock, boxMonsterAttribute);

		evolutionDirection.gameObject.SetActiveRecursively(false);
		monsterDetail.gameObject.SetActiveRecursively(false);

		spriteList06.Add(tutorialUserInfo.mypageSprite);
		// Replaces element 0, so spriteList01 must already hold one entry from the inspector; an
		// empty list throws here. The same applies to the child lookups if the icon parents have
		// no children yet.
		spriteList01[0] = iconParent[0].transform.GetChild(0).GetComponent<UISprite>();
		spriteList03.Add(gobrinIconParent.transform.GetChild(0).GetComponent<UISprite>());

		// These two messages are appended for the list form of naviCharacter.Initialize used at
		// SECTION311.
		messageList00.Add("將魔物升級至MAX，並集齊所需進化素材才能夠進化，一定要細心培養才能讓他們進化喔！");
		messageList00.Add("剛剛的關卡有新同伴加入了，把他編入隊伍。");

		// Both labels and both controllers are initialized at offset -50. Only the my-page label
		// and buttons are set to slide in now; strongLabel and strongController slide in at later
		// steps.
		mypageLabel.Initialize(-50, true, 0f);
		mypageButtons.Initialize(-50, true, 0f);
		strongController.Initialize(-50, true, 0f);
		strongLabel.Initialize(-50, true, 0f);
		mypageLabel.AnimAction = e_AnimAction.In;
		mypageButtons.AnimAction = e_AnimAction.In;

		strong.SetActiveRecursively(false);
		sceneRoot.SceneInfoChangePanel(true, true, false);
		// Sets a global scene scale type shared with the battle arrange code. It is written before
		// the model coroutine starts, so that load runs with AddExp in place.
		BattleQuestArrangeBase.g_SceneScaleType = SceneScaleType.AddExp;

		StartCoroutine(userData.m_GetTutorialModels(gameObject, "GetFirstMonster", sceneRoot.monsterTypeID, e_TutorialModel.strong));
		StartCoroutine(CacheManager.instance.m_GetCacheEventBannerInfo(bannerButton, e_EventBannerType.EventBanner));

		// The iOS layout uses a taller clip window (height 780 against 492) on the same centre.
		// OKCallBack sets these same values again at SECTION306.
		if (ProjectData.g_iOSPosition == true)
		{
			boxPanel.mClipRange = new Vector4(0, -31.5f, 640f, 780f);
		}
		else
		{
			boxPanel.mClipRange = new Vector4(0, -31.5f, 640f, 492f);
		}
	}

	/// <summary>
	/// Only SECTION301 and SECTION302 advance here, by polling animation states each frame. Later
	/// steps move on through the callbacks, apart from the gauge work for SECTION309 below the
	/// switch.
	/// </summary>
	void Update()
	{
		switch (mode)
		{
			case MODE.SECTION301:
				// Inend marks the end of the slide-in. Initialize then shows the navigator, whose
				// callback at SECTION302 enables strongButton.
				if (mypageLabel.m_AnimAction == e_AnimAction.Inend)
				{
					mode = MODE.SECTION302;
					naviCharacter.Initialize(gameObject, "NaviCallBack", "強化魔物可以讓冒險變得更輕鬆！馬上試試！");
				}
				break;
			case MODE.SECTION302:
				// Once the my-page slide-out reaches End, the state is set back to None so the
				// setup below runs on one frame only. Without that reset, strongLabel would be
				// restarted on every frame.
				if (mypageLabel.m_AnimAction == e_AnimAction.End)
				{
					sceneRoot.SceneInfoTextChange("請選擇要強化的魔物。如果選擇同樣的魔物做素材，技能有機會升級喔。");
					sceneRoot.SceneInfoChangePanel(false, false, false);
					mypageLabel.m_AnimAction = e_AnimAction.None;
					strongLabel.AnimAction = e_AnimAction.In;
					strongLabel.gameObject.SetActiveRecursively(true);
					strongBase.SetActiveRecursively(true);
					materialMask.SetActiveRecursively(false);

					linxIconParent.transform.Find("../Block").gameObject.SetActiveRecursively(false); 
					gobrinIconParent.transform.Find("../Block").gameObject.SetActiveRecursively(false);
					// The my-page object is moved far off screen rather than deactivated.
					mypageObj.transform.localPosition = new Vector3(10000, 0, 0);
				}
				if (strongLabel.m_AnimAction == e_AnimAction.Inend)
				{
					mode = MODE.SECTION303;
					naviCharacter.Initialize(gameObject, "NaviCallBack", "先選擇要強化的魔物。");
				}
				// This scroll bar setup runs on every frame while the mode is SECTION302. The iOS
				// layout hides the bar and lengthens its back to 632, against 462 with the bar
				// shown.
				if(ProjectData.g_iOSPosition == true)
				{
					scrollBar.enabled = false;
					scrollBarBack.transform.localScale = new Vector3(16, 632, 1);
				}
				else
				{
					scrollBar.enabled = true;
					scrollBarBack.transform.localScale = new Vector3(16, 462, 1);
				}
			break;
		}

		// Runs outside the switch, on every frame for as long as the mode is SECTION309.
		if (mode == MODE.SECTION309)
		{
			if (gaugeRoot.transform.localScale.x < gaugeFinishScale)
			{
				// MoveTowards limits each frame's step to deltaTime times gaugeSpeed and never
				// overshoots. The y and z scales are forced to 1.
				gaugeRoot.transform.localScale = Vector3.MoveTowards(gaugeRoot.transform.localScale, new Vector3(gaugeFinishScale, 1, 1), Time.deltaTime * gaugeSpeed);
				// Worked example: with m_ExpCount 200 and an x scale of 0.25, the label shows
				// (int)(200 × 0.75) = 150. The count falls as the gauge fills.
				float _gaugeScale = 1 - gaugeRoot.transform.localScale.x;
				nextLevelLabel.text = ((int)(m_ExpCount * _gaugeScale)).ToString();
			}
			else if (sceneRoot.monsterTypeID != 3)
			{
				// Once the gauge reaches its target, the final value is written again on every
				// frame. Monster type 3 shows finishDragonExp and any other type shows finishExp.
				nextLevelLabel.text = finishExp.ToString();
			}
			else
			{
				nextLevelLabel.text = finishDragonExp.ToString();
			}
		}
	}

	/// <summary>
	/// Its name is passed to m_SendTutorialCount at SECTION314. It sends 3 to CreateTutorial on the
	/// scene root and then destroys this object, which runs OnDestroy.
	/// </summary>
	void m_SceneEnd()
	{
		sceneRoot.gameObject.SendMessage("CreateTutorial", 3);
		sceneRoot.SceneInfoChangePanel(true, false, false);
		Object.Destroy(this.gameObject);
	}

	/// <summary>
	/// Each case except SECTION302 and SECTION314 sets the next mode first. SECTION302 only starts
	/// the my-page slide-out, and Update changes the mode when that slide-out ends.
	/// </summary>
	void OKCallBack()
	{
		switch (mode)
		{
			case MODE.SECTION302:
				mypageLabel.AnimAction = e_AnimAction.Out;
				mypageButtons.AnimAction = e_AnimAction.Out;
				naviArrow.gameObject.SetActiveRecursively(false);
				break;
			case MODE.SECTION303:
				mode = MODE.SECTION304;
				sceneRoot.SceneInfoTextChange("請注意強化素材在魔物合成後會消失，失誤按錯是無法挽回的喔！ ");
				targetButton.enabled = false;

				
				// Maps the chosen monster type to a master data id: type 1 gives 1, type 2 gives
				// 4, type 3 gives 7. The index is monsterTypeID minus 1, so the type must be
				// between 1 and 3 or the array index throws.
				int[] _monsterId = new int[3] { 1, 4, 7 };

				ManagerStatusProxy _mst = new ManagerStatusProxy();
				// This status is stored in m_FirstMonsterStatus, and DirectionFinishCallBack later
				// compares the enhanced copy against it.
				_mst.m_SetMasterData(_monsterId[sceneRoot.monsterTypeID - 1], false);
				m_FirstMonsterStatus = _mst;
				strongCheck.SetActiveRecursively(true);
				strongCheck.GetComponent<NGUIStrongCheck>().Initialize();
				strongCheck.GetComponent<NGUIStrongCheck>().m_SetTargetMonster(_mst);

				m_NowRupee.text = socialHelper.m_SocialUserData.rupee.ToString();
				m_StrongRupee.text = "0";
				naviArrow.gameObject.SetActiveRecursively(false);
				naviCharacter.Initialize(gameObject, "NaviCallBack", "然後選擇作為素材的魔物。");
				break;
			case MODE.SECTION304:
				mode = MODE.SECTION305;
				// Shrinks the box clip window so that it fits above the material controller
				// sliding in below. The non-iOS layout moves the centre up to y 96.
				if (ProjectData.g_iOSPosition == true)
				{
					boxPanel.mClipRange =  new Vector4(0, -31.5f, 640f, 853f);
				}
				else
				{
					boxPanel.mClipRange = new Vector4(0, 96f, 640f, 491.5f);
				}
				sceneRoot.SceneInfoTextChange("請選擇素材魔物。");
				materialSelectButton.enabled = false;
				materialButton.enabled = true;
				strongController.AnimAction = e_AnimAction.In;
				strongController.gameObject.SetActiveRecursively(true);
				strongCheck.SetActiveRecursively(false);

				if (ProjectData.g_iOSPosition == false)
				{
					naviArrow.Initialize(new Vector3(212, 300, -900), new Vector3(212, 250, -900), 100, null, spriteList03);
					scrollBarBack.transform.localScale = new Vector3(16, 332, 1);
					scrollBar.enabled = true;
				}
				else
				{
					// iOS positions reuse the non-iOS ones plus a fixed offset. For example, y 300
					// becomes 376 and the scroll back height 332 becomes 506.
					naviArrow.Initialize(new Vector3(212, 300 + 76f, -900), new Vector3(212, 250 + 76f, -900), 100, null, spriteList03);
					scrollBarBack.transform.localScale = new Vector3(16, 332 + 174f, 1);
					scrollBar.enabled = true;
				}

				linxIconParent.transform.Find("../Block").gameObject.SetActiveRecursively(false);
				gobrinIconParent.transform.Find("../Block").gameObject.SetActiveRecursively(false);
				break;
			case MODE.SECTION305:
				mode = MODE.SECTION306;
				// The cost, experience and count shown for the material choice are fixed strings
				// and are not computed from any monster data.
				needRupyController.text = "10";
				getExpController.text = "110";
				monsterCountController.text = "1/6";
				m_StrongRupee.text = "10";
				materialButton.enabled = false;
				materialOKButton.enabled = true;
				materialMask.SetActiveRecursively(true);
				if (ProjectData.g_iOSPosition == false)
				{
					naviArrow.Initialize(new Vector3(-144, -110, -900), new Vector3(-144, -160, -900), 100, null, spriteList04);
				}
				else
				{
					naviArrow.Initialize(new Vector3(-144, -110 - 96f, -900), new Vector3(-144, -160 - 96f, -900), 100, null, spriteList04);
				}
				break;
			case MODE.SECTION306:
				mode = MODE.SECTION307;
				sceneRoot.SceneInfoTextChange("基礎魔物得到強化，素材魔物則會消失。");
				// Builds the material monster from tutorial monster 2 with user_monster_id 1. It
				// then adds it to the strong check list so the check panel can show it as the
				// material.
				ManagerStatusProxy mst = new ManagerStatusProxy();

				mst.m_SetMasterData(userData.GetTutorialMonsterId(2), false);
				mst.user_monster_id = 1;

				checkExp.text = "110";

				strongCheck.SetActiveRecursively(true);
				strongCheck.GetComponent<NGUIStrongCheck>().managerStatusList.Add(mst);
				strongCheck.GetComponent<NGUIStrongCheck>().m_SetMaterialMonster();
				strongButtonMask.SetActiveRecursively(false);
				naviArrow.gameObject.SetActiveRecursively(false);
				arrow.gameObject.SetActiveRecursively(false);
				if (ProjectData.g_iOSPosition == true)
				{
					boxPanel.mClipRange = new Vector4(0, -31.5f, 640f, 780f);
				}
				else
				{
					boxPanel.mClipRange = new Vector4(0, -31.5f, 640f, 492f);
				}
				naviCharacter.Initialize(gameObject, "NaviCallBack", "那麼強化看看！素材魔物會消失，一定要注意喔！");
				break;
			case MODE.SECTION307:
				mode = MODE.SECTION308;
				SocialUserData data = socialHelper.m_SocialUserData;
				// Sets the user's rupee value to 1590 directly, then SetParam refreshes the user
				// info display before the enhancement effect starts.
				data.rupee = (1500 + 90);
				tutorialUserInfo.SetParam();
				sceneRoot.SceneInfoTextChange(string.Empty);
				StrongDirection();
				naviArrow.gameObject.SetActiveRecursively(false);
				break;
			// Reached after DirectionFinishCallBack has set SECTION309. The sprite's scale is
			// reset to its inner width and height after the sprite name changes, so the new sprite
			// draws at its own size.
			case MODE.SECTION309:
				mode = MODE.SECTION310;
				sceneRoot.SceneInfoTextChange("請選擇要強化的魔物。");
				firstMonsterRightNumSprite.spriteName = "UI90001_02";

				firstMonsterRightNumSprite.transform.localScale = new Vector3(firstMonsterRightNumSprite.sprite.inner.width, firstMonsterRightNumSprite.sprite.inner.height, 1);
				monsterDetail.gameObject.SetActiveRecursively(false);
				detailMonsterParent.transform.localPosition = new Vector3(10000, 0, 0);

				strongBase.gameObject.SetActiveRecursively(true);
				strongMonsterCount.SetActiveRecursively(true);
				backButton.enabled = false;
				naviArrow.gameObject.SetActiveRecursively(false);

				linxIconParent.transform.Find("../Block").gameObject.SetActiveRecursively(false);
				naviCharacter.Initialize(gameObject, "NaviCallBack", "通過強化，讓魔物變得愈來愈強！當等級升至MAX時便能使魔物進化囉！");
				sceneRoot.SceneInfoChangePanel(false, false, false);
				break;
			// Does not change the mode. Its next step is m_SceneEnd, which runs once the tutorial
			// count request calls back.
			case MODE.SECTION314:
				StartCoroutine(socialHelper.m_SendTutorialCount(gameObject, "m_SceneEnd", 3));
				break;
		}
	}

	/// <summary>
	/// Loads and starts the enhancement effect prefab under this object, switches the monster
	/// sprite for the composite sprite and hides the enhancement screens and background. Material
	/// is moved off screen rather than deactivated.
	/// </summary>
	void StrongDirection()
	{
		GameObject _root = Instantiate(Resources.Load("Prefab/Tutorial/TutorialStrongDirection")) as GameObject;
		_root.transform.parent = transform;
		_root.transform.localScale = Vector3.one;
		_root.GetComponent<TutorialStrongDirection>().Initialize();
		strongMonsterSprite.enabled = false;
		strongCompositSprite.enabled = true;

		labelMonsterCount.text = "4/20";
		strongCheck.gameObject.SetActiveRecursively(false);
		strongBase.gameObject.SetActiveRecursively(false);

		strongController.gameObject.SetActiveRecursively(false);
		strongMonsterCount.SetActiveRecursively(false);
		sceneManager.m_Background.gameObject.SetActiveRecursively(false);
		material.transform.localPosition = new Vector3(10000, 0, 0);
	}

	/// <summary>
	/// Runs when a navigator message sequence ends. For SECTION302 to SECTION307 it only enables
	/// that step's collider and points the arrow, leaving the mode change to OKCallBack. For
	/// SECTION310 to SECTION313 it advances the mode itself.
	/// </summary>
	void NaviCallBack()
	{
		switch (mode)
		{
			case MODE.SECTION302:
				strongButton.enabled = true;
				if (ProjectData.g_iOSPosition == false)
				{
					naviArrow.Initialize(new Vector3(-142, -90, -900), new Vector3(-142, -140, -900), 100, null, spriteList00);
				}
				else
				{
					// Unlike the other arrow setups, the iOS branch here uses a depth of -400 and
					// lowers y by 60.
					naviArrow.Initialize(new Vector3(-142, -90 - 60f, -400), new Vector3(-142, -140 - 60f, -400), 100, null, spriteList00);
				}
				break;
			case MODE.SECTION303:
				targetButton.enabled = true;
				if (ProjectData.g_iOSPosition == false)
				{
					naviArrow.Initialize(new Vector3(-240, 300, -900), new Vector3(-240, 250, -900), 100, null, spriteList01);
				}
				else
				{
					naviArrow.Initialize(new Vector3(-240, 300 + 76f, -900), new Vector3(-240, 250 + 76f, -900), 100, null, spriteList01);
				}
				break;
			case MODE.SECTION304:
				materialSelectButton.enabled = true;
				if (ProjectData.g_iOSPosition == false)
				{
					naviArrow.Initialize(new Vector3(-215, 258, -900), new Vector3(-215, 208, -900), 100, null, spriteList02);
				}
				else
				{
					naviArrow.Initialize(new Vector3(-215, 194f, -900), new Vector3(-215, 144f, -900), 100, null, spriteList02);
				}
				break;
			case MODE.SECTION307:
				strongStartButton.enabled = true;
				if (ProjectData.g_iOSPosition == false)
				{
					naviArrow.Initialize(new Vector3(0, 4, -900), new Vector3(0, -46, -900), 100, null, spriteList05);
				}
				else
				{
					naviArrow.Initialize(new Vector3(0, 4 - 68, -900), new Vector3(0, -46 - 68, -900), 100, null, spriteList05);
				}
				break;

			// Starts the evolution display with the chosen monster type. The next NaviCallBack, at
			// SECTION311, shows the two messages from messageList00.
			case MODE.SECTION310:
				mode = MODE.SECTION311;
				evolutionDirection.gameObject.SetActiveRecursively(true);
				evolutionDirection.Initialize(sceneRoot.monsterTypeID, gameObject);
				break;
			case MODE.SECTION311:
				mode = MODE.SECTION312;
				naviCharacter.Initialize(gameObject, "NaviCallBack", messageList00);
				break;
			// Only advances the mode, so the following callback reaches the SECTION313 setup.
			case MODE.SECTION312:
				mode = MODE.SECTION313;
				break;
			case MODE.SECTION313:
				mode = MODE.SECTION314;
				if (ProjectData.g_iOSPosition == false)
				{
					naviArrow.Initialize(new Vector3(-258, -252, -900), new Vector3(-258, -302, -900), 100, null, spriteList06);
				}
				else
				{
					// The iOS start point is y -354 and the end point is -394, so the arrow
					// travels 40 units here instead of the 50 used elsewhere.
					naviArrow.Initialize(new Vector3(-258, -154 - 200f, -900), new Vector3(-258, -194 - 200, -900), 100, null, spriteList06);
				}
				tutorialUserInfo.MypageButtonDelegate(gameObject);
				tutorialUserInfo.mypageButton.enabled = true;
				break;
			default:
				break;
		}
	}



	/// <summary>
	/// Enters SECTION309, which starts the gauge animation in Update. It builds the before and
	/// after states, shows them in monsterDetail and restores the sprites and background that
	/// StrongDirection changed.
	/// </summary>
	void DirectionFinishCallBack()
	{
		mode = MODE.SECTION309;
		monsterDetail.gameObject.SetActiveRecursively(true);
		backButton.gameObject.SetActiveRecursively(true);
		// The after state is built from m_FirstMonsterStatus. It gains the buildup experience of
		// master data 10, calculated by m_GetBuildupExp on a fresh status.
		ManagerStatusProxy _afterMst = new ManagerStatusProxy(m_FirstMonsterStatus, true);
		ManagerStatusProxy _mst = new ManagerStatusProxy();
		_mst.m_SetMasterData(10, false);
		_afterMst.monster_exp += _mst.m_GetBuildupExp(false);
		StrongResultParam _srp = new StrongResultParam(1, 0, 1);
		_srp.m_SetBuildUpParam(m_FirstMonsterStatus, _afterMst);
		// Takes the first child of detailMonsterParent as the model to show. The layer change then
		// covers the whole parent, including the objects monsterDetail has just set up.
		monsterDetail.Initialize(detailMonsterParent.transform.GetChild(0).gameObject, e_CharType.Monster, _srp, false);
		ModelLayerChange(detailMonsterParent.gameObject);
		backButton.enabled = true;
		strongMonsterSprite.enabled = true;
		strongCompositSprite.enabled = false;
		sceneManager.m_Background.gameObject.SetActiveRecursively(true);
		// The scroll bar settings match the SECTION302 ones in Update. The iOS arrow positions are
		// lowered by 88, so y -190 becomes -278.
		if (ProjectData.g_iOSPosition == false)
		{
			naviArrow.Initialize(new Vector3(218, -190, -900), new Vector3(218, -240, -900), 100, null, spriteList07);
			scrollBarBack.transform.localScale = new Vector3(16, 462, 1);
			scrollBar.enabled = true;
		}
		else
		{
			naviArrow.Initialize(new Vector3(218, -190 - 88f, -900), new Vector3(218, -240 - 88f, -900), 100, null, spriteList07);
			scrollBarBack.transform.localScale = new Vector3(16, 632, 1);
			scrollBar.enabled = false;
		}
		sceneRoot.SceneInfoChangePanel(true, true, true);
	}

	/// <summary>
	/// Clears the scene's reference to the current tutorial, then releases the inspector references
	/// through the four helpers.
	/// </summary>
	void OnDestroy()
	{
		sceneRoot.nowPlayTutorial = null;
		DestroyGameObject();
		DestroyBoxColider();
		DestroyNGUI();
		DestroyClass();
	}

	/// <summary>
	/// Setting these to null only drops this component's references. It does not destroy the
	/// objects, which stay owned by the scene hierarchy.
	/// </summary>
	void DestroyGameObject()
	{
		strong = null;
		strongBase = null;
		strongCheck = null;
		strongButtonMask = null;
		strongMonsterCount = null;
		detailMonsterParent = null;
		materialMask = null;
		material = null;
		firstMonster = null;
		gobrinIconParent = null;
		linxIconParent = null;
		mypageObj = null;
		gaugeRoot = null;
		arrow = null;
	}

	void DestroyBoxColider()
	{
		strongButton = null;
		targetButton = null;
		materialSelectButton = null;
		materialButton = null;
		materialOKButton = null;
		strongStartButton = null;
		backButton = null;
	}

	void DestroyNGUI()
	{
		checkExp = null;
		boxPanel = null;
		strongMonsterSprite = null;
		strongCompositSprite = null;
		firstMonsterRightNumSprite = null;
		m_NowRupee = null;
		m_StrongRupee = null;
		monsterCountController = null;
		getExpController = null;
		needRupyController = null;
		labelMonsterCount = null;
		nextLevelLabel = null;
	}

	void DestroyClass()
	{
		boxPanel = null;
		mypageButtons = null;
		strongLabel = null;
		strongSelectController = null;
		strongController = null;
		evolutionDirection = null;
		monsterDetail = null;
	}
}
