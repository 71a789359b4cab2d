/*
 * Drives a step-by-step tutorial about the monster menu. The `mode` field holds the current step,
 * and three entry points share it. `Update` advances the steps that wait on slide animations.
 * `OKCallBack` advances the steps that wait on button presses, and `NaviCallBack` advances the
 * steps that wait on the navigation character. Each step shows or hides UI, locks or unlocks
 * colliders and aims `naviArrow` at the next target. The steps run from the my-page slide-in,
 * through placing a monster and switching formation, to the quest button and a fade-out that
 * destroys the object. The callbacks are passed to other components by their method names, so
 * renaming them breaks the flow.
 */
using UnityEngine;

public class Tutorial4 : TutorialBase
{
	public enum MODE
	{
		SECTION401 = 0,
		SECTION402 = 1,
		SECTION403 = 2,
		SECTION404 = 3,
		SECTION405 = 4,
		SECTION406 = 5,
		SECTION407 = 6,
		SECTION408 = 7,
		SECTION409 = 8,
		SECTION410 = 9,
		SECTION411 = 10,
		SECTION412 = 11,
		SECTION413 = 12,
		SCENE_END = 13,
		NONE = 14
	}

	/// <summary>
	/// Current tutorial step. Unless it is set in the inspector, it starts at SECTION401, the
	/// enum's zero value. Only the three dispatchers read it, and each handles a different subset
	/// of steps.
	/// </summary>
	public MODE mode;

	/// <summary>
	/// Buttons whose `NGUIButtonBase` components are destroyed in SECTION403 and SECTION404, so
	/// that only the tutorial's own handlers react to them.
	/// </summary>
	public System.Collections.Generic.List<GameObject> selectButton;

	public GameObject locationBase;

	public GameObject formationObj;

	public GameObject monsterBox;

	public GameObject teamManagerLinx;

	public GameObject listInfo;

	public GameObject memberLinxIconParent;

	public GameObject boxLinxIconParent;

	public GameObject infoLinxIconParent;

	public GameObject mypageObj;

	/// <summary>
	/// Container for the model loaded in Start. Destroying it in SECTION402 also removes the model
	/// parented under it.
	/// </summary>
	public GameObject firstMonster;

	public BoxCollider locationButton;

	public BoxCollider changeMemberButton;

	public BoxCollider changeFormationButton;

	public UISprite teamManagerLinxBlock;

	public UISprite selectMask;

	public UISprite normalTabBase;

	public UISprite normalTabFont;

	public UISprite normalTabMask;

	public UISlicedSprite scrollBarBack;

	/// <summary>
	/// Its in-animation reaching Inend moves SECTION401 on. Its out-animation reaching End moves
	/// SECTION402 on.
	/// </summary>
	public NGUISlideAnim mypageLabel;

	public NGUISlideAnim mypageButtons;

	public NGUISlideAnim locationLabel;

	/// <summary>
	/// Whatever is assigned in the inspector is replaced in Start by the `NGUISlideAnim` on the
	/// formation list manager. SECTION408 polls this field.
	/// </summary>
	public NGUISlideAnim formationSlide;

	public NGUITeamManager teamManager;

	public NGUITeamFormation teamFormation;

	public GameObject bannerButton;

	public System.Collections.Generic.List<GameObject> boxMonsterIconParent;

	public System.Collections.Generic.List<UISprite> boxMonsterBlock;

	public System.Collections.Generic.List<UISprite> boxMonsterAttribute;

	public System.Collections.Generic.List<UISprite> memberMonsterBlock;

	public System.Collections.Generic.List<UISprite> memberMonsterAttribute;

	/// <summary>
	/// Start appends two messages to this list, and SECTION410 hands the whole list to the
	/// navigation character.
	/// </summary>
	public System.Collections.Generic.List<string> messageList00;

	/// <summary>
	/// Sprites handed to `naviArrow` at each step. SECTION401 uses list 00, SECTION404 uses 01, and
	/// so on up to 07 for the quest button. Lists 02, 05, 06 and 07 also get a sprite appended at
	/// runtime.
	/// </summary>
	public System.Collections.Generic.List<UISprite> spriteList00;

	public System.Collections.Generic.List<UISprite> spriteList01;

	public System.Collections.Generic.List<UISprite> spriteList02;

	public System.Collections.Generic.List<UISprite> spriteList03;

	public System.Collections.Generic.List<UISprite> spriteList04;

	public System.Collections.Generic.List<UISprite> spriteList05;

	public System.Collections.Generic.List<UISprite> spriteList06;

	public System.Collections.Generic.List<UISprite> spriteList07;

	/// <summary>
	/// First holds the formation OK button's original handler name, restored in SECTION409. It then
	/// holds the XChange button's original handler name, restored in SECTION410.
	/// </summary>
	private string cacheFormationFunctionName;

	public System.Collections.Generic.List<UISprite> teamManagerSpriteList;

	public Transform locationBGParent;

	public Transform formationBGParent;

	/// <summary>
	/// Called by name from the `m_GetTutorialModels` coroutine started in Start. It moves the
	/// loaded model onto the display layer, parents it under `firstMonster` at its detail position,
	/// scales the container by 480 and plays the standing motion.
	/// </summary>
	private void GetFirstMonster(GameObject _monster)
	{
		ModelLayerChange(_monster);
		_monster.transform.parent = firstMonster.transform;
		_monster.transform.localPosition = _monster.GetComponent<MonsterSetting>().DetailPosition;
		_monster.transform.localRotation = Quaternion.identity;
		firstMonster.transform.localScale = new Vector3(480f, 480f, 480f);
		_monster.GetComponent<BattleQuestMonster>().SetAnimation(MonsterMotion.STAND);
		_monster.gameObject.SetActiveRecursively(true);
	}

	/// <summary>
	/// GetComponentsInChildren includes the root's own Transform, so the loop sets the root's
	/// layer to 19 again.
	/// </summary>
	private void ModelLayerChange(GameObject _model)
	{
		_model.layer = 19;
		Transform[] componentsInChildren = _model.transform.GetComponentsInChildren<Transform>();
		foreach (Transform transform in componentsInChildren)
		{
			transform.gameObject.layer = 19;
		}
	}

	/// <summary>
	/// Sets up the first step. It builds the tutorial deck and finds the scene root four levels up.
	/// It hides every later panel, starts the my-page slide-in that SECTION401 waits for, and
	/// starts the asynchronous model and banner loads.
	/// </summary>
	private void Start()
	{
		if (userData == null)
		{
			userData = SingleObject<UserData>.instance;
		}
		userData.m_CreateTutorialDeck(false, false, 2);
		sceneRoot = base.transform.Find("../../../../../SceneTutorial").GetComponent<SceneTutorial>();
		sceneRoot.SceneInfoTextChange("這是有關魔物的選單。");
		sceneRoot.SceneInfoChangePanel(false, true, false);
		tutorialUserInfo.mypageButton.enabled = false;
		sceneManager.m_Background.SetActiveRecursively(true);
		locationBase.SetActiveRecursively(false);
		formationObj.gameObject.SetActiveRecursively(false);
		monsterBox.SetActiveRecursively(false);
		listInfo.SetActiveRecursively(false);
		mypageLabel.gameObject.SetActiveRecursively(false);
		mypageButtons.gameObject.SetActiveRecursively(false);
		sceneRoot.BlockAttributeColorChange(memberMonsterBlock, memberMonsterAttribute);
		sceneRoot.BlockAttributeColorChange(boxMonsterBlock, boxMonsterAttribute);
		// The quest button sprite is added here so that SECTION412 can point the arrow at it
		// later.
		spriteList07.Add(tutorialUserInfo.questSprite);
		messageList00.Add("陣型的效果各有不同，多多嘗試！");
		messageList00.Add("這樣就準備就緒了！\n那麼，出發前往新關卡！");
		// Starting and then disabling the formation list manager makes its objects exist, so its
		// slide component can be looked up and cached in `formationSlide`.
		sceneManager.StartFormationListManager(base.gameObject);
		formationSlide = sceneManager.m_FormationSelect.transform.Find("FormationListManager").GetComponent<NGUISlideAnim>();
		sceneManager.m_DisableFormationListManager();
		mypageLabel.gameObject.SetActiveRecursively(true);
		mypageButtons.gameObject.SetActiveRecursively(true);
		mypageLabel.Initialize(-50f, true, 0f);
		mypageLabel.AnimAction = e_AnimAction.In;
		mypageButtons.Initialize(-50f, true, 0f);
		mypageButtons.AnimAction = e_AnimAction.In;
		locationLabel.Initialize(-50f, true, 0f);
		BattleQuestArrangeBase.g_SceneScaleType = SceneScaleType.AddExp;
		StartCoroutine(userData.m_GetTutorialModels(base.gameObject, "GetFirstMonster", sceneRoot.monsterTypeID, e_TutorialModel.strong));
		StartCoroutine(SingleObject<CacheManager>.instance.m_GetCacheEventBannerInfo(bannerButton, e_EventBannerType.EventBanner));
		// Under the iOS layout, each team-manager sprite is switched and scaled to its inner rect
		// size in pixels, and the scroll bar back is resized to 16 by 450.
		if (ProjectData.g_iOSPosition)
		{
			int num = 0;
			while (num < teamManagerSpriteList.Count)
			{
				teamManagerSpriteList[num].spriteName = "UI03002_01";
				teamManagerSpriteList[num].transform.localScale = new Vector3(teamManagerSpriteList[num].sprite.inner.width, teamManagerSpriteList[num].sprite.inner.height, 1f);
				num++;
			}
			scrollBarBack.transform.localScale = new Vector3(16f, 450f, 1f);
		}
	}

	/// <summary>
	/// Handles only the steps that wait on animations or on the fade. The other steps do nothing
	/// here until a callback changes `mode`.
	/// </summary>
	private void Update()
	{
		switch (mode)
		{
			case MODE.SECTION401:
				// The arrow stays hidden until the slide-in finishes. In every arrow call, the end
				// point is 50 units below the start point. For example, the non-iOS layout goes
				// from y -5 to y -55. The iOS layout shifts the whole path down, here to -58
				// through -108.
				if (mypageLabel.AnimAction == e_AnimAction.Inend)
				{
					mode = MODE.SECTION402;
					locationButton.enabled = true;
					if (!ProjectData.g_iOSPosition)
					{
						naviArrow.Initialize(new Vector3(148f, -5f, -900f), new Vector3(148f, -55f, -900f), 100f, null, spriteList00);
					}
					else
					{
						naviArrow.Initialize(new Vector3(148f, -58f, -900f), new Vector3(148f, -108f, -900f), 100f, null, spriteList00);
					}
				}
				break;
			case MODE.SECTION402:
				// SECTION402 is entered before the user acts. Only after `OKCallBack` starts the
				// out-animation and it reaches End does the location screen replace the my-page.
				if (mypageLabel.m_AnimAction != e_AnimAction.End)
				{
					break;
				}
				sceneRoot.SceneInfoTextChange("可以編排隊伍以及變更陣型。");
				locationLabel.Initialize(-50f, true, 0f);
				locationBase.SetActiveRecursively(true);
				locationLabel.gameObject.SetActiveRecursively(true);
				formationObj.gameObject.SetActiveRecursively(true);
				teamFormation.m_SetTutorialParam(false, false, false, 2);
				Object.Destroy(mypageObj);
				teamManager.gameObject.SetActiveRecursively(true);
				teamManager.m_SetTutorialParam();
				selectMask.enabled = false;
				teamManagerLinx.SetActiveRecursively(false);
				locationLabel.AnimAction = e_AnimAction.In;
				mode = MODE.SECTION403;
				Object.Destroy(firstMonster);
				break;
			// Runs for a single frame and then hands control to the navigation character.
			// `NaviCallBack` in SECTION404 later re-enables the member button.
			case MODE.SECTION403:
				mode = MODE.SECTION404;
				sceneRoot.SceneInfoChangePanel(true, false, false);
				naviCharacter.Initialize(base.gameObject, "NaviCallBack", "請將魔物放到隊伍的空位上。");
				for (int num4 = 0; num4 < selectButton.Count; num4++)
				{
					Object.Destroy(selectButton[num4].GetComponent<NGUIButtonBase>());
				}
				changeMemberButton.enabled = false;
				break;
			case MODE.SECTION408:
				// The OK button is looked up by path, which requires the list manager started in
				// SECTION407 to have finished sliding in. Its `UIButtonMessage` is redirected to
				// `OKCallBack` on this object, and the original function name is kept so
				// SECTION409 can restore it.
				if (formationSlide.m_AnimAction == e_AnimAction.Inend)
				{
					mode = MODE.SECTION409;
					cacheFormationFunctionName = sceneManager.m_FormationSelect.transform.Find("FormationListManager/Grid/Contents/Parent0/OKButton").GetComponent<UIButtonMessage>().functionName;
					sceneManager.m_FormationSelect.transform.Find("FormationListManager/Grid/Contents/Parent0/OKButton").GetComponent<UIButtonMessage>().target = base.gameObject;
					sceneManager.m_FormationSelect.transform.Find("FormationListManager/Grid/Contents/Parent0/OKButton").GetComponent<UIButtonMessage>().functionName = "OKCallBack";
					spriteList05.Add(sceneManager.m_FormationSelect.transform.Find("FormationListManager/Grid/Contents/Parent0/OKButton/Background").GetComponent<UISprite>());
					sceneManager.m_FormationSelect.transform.Find("FormationListManager/Grid/Contents/Parent0/OKButton").GetComponent<BoxCollider>().enabled = true;
					naviArrow.Initialize(new Vector3(152f, 82f, -900f), new Vector3(152f, 32f, -900f), 100f, null, spriteList05);
				}
				break;
			case MODE.SCENE_END:
				// Waits for the fade-out requested in `m_SceneEnd`. Destroying the object triggers
				// `OnDestroy`, which requests the next tutorial.
				if (sceneRoot.fixFadeOut)
				{
					Object.Destroy(base.gameObject);
				}
				break;
		}
	}

	/// <summary>
	/// Called by name when the `m_SendTutorialCount` coroutine from SECTION413 completes.
	/// </summary>
	private void m_SceneEnd()
	{
		mode = MODE.SCENE_END;
		sceneRoot.maskMode = MASKMODE.FADE_OUT;
	}

	/// <summary>
	/// Advances each step that finishes with a button press. Any mode not listed, including
	/// SECTION401, is ignored, so presses made too early do nothing.
	/// </summary>
	private void OKCallBack()
	{
		switch (mode)
		{
			// Does not change `mode`. `Update` notices when the out-animation ends and advances
			// from there.
			case MODE.SECTION402:
				naviArrow.gameObject.SetActiveRecursively(false);
				mypageLabel.AnimAction = e_AnimAction.Out;
				mypageButtons.AnimAction = e_AnimAction.Out;
				break;
			case MODE.SECTION404:
				NormalTabHide();
				sceneRoot.SceneInfoTextChange("請選擇要編入隊伍的魔物。");
				mode = MODE.SECTION405;
				changeMemberButton.enabled = false;
				selectMask.enabled = true;
				monsterBox.SetActiveRecursively(true);
				teamFormation.gameObject.SetActiveRecursively(false);
				userData.m_GetTutorialMonstersIcon(boxMonsterIconParent, e_TutorialIconType.List, sceneRoot.monsterTypeID, false);
				userData.m_GetTutorialMonstersIconNoChange(boxLinxIconParent, e_TutorialIconType.List, 1);
				spriteList02.Add(boxLinxIconParent.transform.GetChild(0).GetComponent<UISprite>());
				naviArrow.Initialize(new Vector3(98f, 202f, -900f), new Vector3(98f, 152f, -900f), 100f, null, spriteList02);
				for (int num4 = 0; num4 < selectButton.Count; num4++)
				{
					Object.Destroy(selectButton[num4].GetComponent<NGUIButtonBase>());
				}
				break;
			case MODE.SECTION405:
				{
					mode = MODE.SECTION406;
					listInfo.SetActiveRecursively(true);
					ManagerStatusProxy managerStatusProxy = new ManagerStatusProxy();
					// Shows the details of element 3 of the generated tutorial monster IDs, so
					// that list must have at least four entries.
					managerStatusProxy.m_SetMasterData(userData.m_CreateTutorialMonsterIDs(1, true)[3], false);
					listInfo.GetComponent<NGUIMonsterListInfo>().M_UpdateMonsterInfo(managerStatusProxy, e_ListInfoMode.Select);
					userData.m_GetTutorialMonstersIconNoChange(infoLinxIconParent, e_TutorialIconType.List, 1);
					naviArrow.Initialize(new Vector3(0f, 182f, -950f), new Vector3(0f, 132f, -950f), 100f, null, spriteList03);
					break;
				}
			case MODE.SECTION406:
				NormalTabShow();
				mode = MODE.SECTION407;
				selectMask.enabled = false;
				listInfo.SetActiveRecursively(false);
				monsterBox.SetActiveRecursively(false);
				naviArrow.gameObject.SetActiveRecursively(false);
				teamManagerLinx.SetActiveRecursively(true);
				NGUIHelper.g_SetBlockType(teamManagerLinxBlock, 4);
				userData.m_GetTutorialMonstersIconNoChange(memberLinxIconParent, e_TutorialIconType.Member, 1);
				naviCharacter.Initialize(base.gameObject, "NaviCallBack", "編入了新魔物，快試試剛才在戰鬥中所學會的新陣型。");
				teamFormation.gameObject.SetActiveRecursively(true);
				teamFormation.m_SetTutorialParam(true, false, false, 2);
				teamManager.m_SetTutorialParam();
				changeMemberButton.enabled = false;
				break;
			// Opens the formation list with its OK and Info colliders off. They stay off until
			// SECTION408 in `Update` has rewired the OK button after the slide-in.
			case MODE.SECTION407:
				NormalTabHide();
				sceneRoot.SceneInfoTextChange("請選擇要轉換的陣型。");
				mode = MODE.SECTION408;
				changeFormationButton.enabled = false;
				userData.m_SetTutorialFormation(true);
				sceneManager.StartFormationListManager(base.gameObject);
				teamFormation.transform.Find("formationImage/FormationImage").gameObject.SetActiveRecursively(false);
				sceneManager.m_FormationSelect.transform.Find("FormationListManager/Grid/Contents/Parent0/OKButton").GetComponent<BoxCollider>().enabled = false;
				sceneManager.m_FormationSelect.transform.Find("FormationListManager/Grid/Contents/Parent0/InfoButton").GetComponent<BoxCollider>().enabled = false;
				naviArrow.gameObject.SetActiveRecursively(false);
				break;
			// Restores the OK button's handler name and then reuses the same cache for the XChange
			// button. That button's press then comes back here as SECTION410.
			case MODE.SECTION409:
				mode = MODE.SECTION410;
				naviArrow.gameObject.SetActiveRecursively(false);
				sceneManager.XChangeMask(false);
				sceneManager.m_FormationSelect.transform.Find("FormationListManager/Grid/Contents/Parent0/OKButton").GetComponent<BoxCollider>().enabled = false;
				sceneManager.m_FormationSelect.transform.Find("FormationListManager/Grid/Contents/Parent0/OKButton").GetComponent<UIButtonMessage>().functionName = cacheFormationFunctionName;
				cacheFormationFunctionName = sceneManager.m_FormationSelect.transform.Find("MoveObject/XChangeButton").GetComponent<UIButtonMessage>().functionName;
				sceneManager.m_FormationSelect.transform.Find("MoveObject/XChangeButton").GetComponent<UIButtonMessage>().target = base.gameObject;
				sceneManager.m_FormationSelect.transform.Find("MoveObject/XChangeButton").GetComponent<UIButtonMessage>().functionName = "OKCallBack";
				spriteList06.Add(sceneManager.m_FormationSelect.transform.Find("MoveObject/XChangeButton/Background").GetComponent<UISprite>());
				if (!ProjectData.g_iOSPosition)
				{
					naviArrow.Initialize(new Vector3(165f, -134f, -900f), new Vector3(165f, -184f, -900f), 100f, null, spriteList06);
				}
				else
				{
					naviArrow.Initialize(new Vector3(165f, -186f, -900f), new Vector3(165f, -236f, -900f), 100f, null, spriteList06);
				}
				teamFormation.m_SetTutorialParam(true, true, false, 2);
				teamManager.m_SetTutorialParam();
				break;
			case MODE.SECTION410:
				NormalTabShow();
				mode = MODE.SECTION411;
				sceneManager.m_FormationSelect.transform.Find("FormationListManager/Grid/Contents/Parent0/OKButton").GetComponent<BoxCollider>().enabled = false;
				sceneManager.m_FormationSelect.transform.Find("FormationListManager/Grid/Contents/Parent0/InfoButton").GetComponent<BoxCollider>().enabled = false;
				sceneRoot.SceneInfoTextChange("可以編排隊伍以及變更陣型。");
				// Puts back the XChange handler name cached in SECTION409. The navigation
				// character then plays both messages from `messageList00`.
				sceneManager.m_FormationSelect.transform.Find("MoveObject/XChangeButton").GetComponent<UIButtonMessage>().functionName = cacheFormationFunctionName;
				naviArrow.gameObject.SetActiveRecursively(false);
				naviCharacter.Initialize(base.gameObject, "NaviCallBack", messageList00);
				sceneManager.EndFormationListManager();
				teamFormation.transform.Find("formationImage/FormationImage").gameObject.SetActiveRecursively(true);
				break;
			// Reached when the quest button, wired to this object in SECTION412, is pressed. The
			// scene ends only after the tutorial count has been sent.
			case MODE.SECTION413:
				StartCoroutine(socialHelper.m_SendTutorialCount(base.gameObject, "m_SceneEnd", 4));
				break;
		}
	}

	/// <summary>
	/// Advances each step that waits on the navigation character. SECTION411 and SECTION412 each
	/// move forward one step per call, so two calls are needed to reach SECTION413.
	/// </summary>
	private void NaviCallBack()
	{
		switch (mode)
		{
			case MODE.SECTION404:
				changeMemberButton.enabled = true;
				if (!ProjectData.g_iOSPosition)
				{
					naviArrow.Initialize(new Vector3(145f, 430f, -900f), new Vector3(145f, 380f, -900f), 100f, null, spriteList01);
				}
				else
				{
					naviArrow.Initialize(new Vector3(145f, 498f, -900f), new Vector3(145f, 448f, -900f), 100f, null, spriteList01);
				}
				break;
			case MODE.SECTION407:
				changeFormationButton.enabled = true;
				if (!ProjectData.g_iOSPosition)
				{
					naviArrow.Initialize(new Vector3(237f, 222f, -900f), new Vector3(237f, 172f, -900f), 100f, null, spriteList04);
				}
				else
				{
					naviArrow.Initialize(new Vector3(237f, 252f, -900f), new Vector3(237f, 202f, -900f), 100f, null, spriteList04);
				}
				break;
			case MODE.SECTION411:
				mode = MODE.SECTION412;
				break;
			case MODE.SECTION412:
				mode = MODE.SECTION413;
				tutorialUserInfo.questButton.enabled = true;
				// Makes the quest button report to this object, which is how its press reaches
				// `OKCallBack` in SECTION413.
				tutorialUserInfo.QuestButtonDelegate(base.gameObject);
				if (!ProjectData.g_iOSPosition)
				{
					naviArrow.Initialize(new Vector3(-128f, -252f, -900f), new Vector3(-128f, -302f, -900f), 100f, null, spriteList07);
				}
				else
				{
					naviArrow.Initialize(new Vector3(-128f, -342f, -900f), new Vector3(-128f, -392f, -900f), 100f, null, spriteList07);
				}
				break;
		}
	}

	/// <summary>
	/// Pushes the normal tab's base and font to depths -8 and -7, keeping the font one above the
	/// base. It then enables the mask over them while the box or formation list is open.
	/// </summary>
	private void NormalTabHide()
	{
		normalTabBase.depth = -8;
		normalTabFont.depth = -7;
		normalTabMask.enabled = true;
	}

	/// <summary>
	/// Reverses `NormalTabHide`, setting depths back to -1 and 0 and removing the mask.
	/// </summary>
	private void NormalTabShow()
	{
		normalTabBase.depth = -1;
		normalTabFont.depth = 0;
		normalTabMask.enabled = false;
	}

	/// <summary>
	/// Clears the scene root's current tutorial and sends it `CreateTutorial` with 4, the same
	/// number passed to `m_SendTutorialCount`. The reference fields are released afterwards, so the
	/// scene root must still be set at this point.
	/// </summary>
	private void OnDestroy()
	{
		sceneRoot.nowPlayTutorial = null;
		sceneRoot.gameObject.SendMessage("CreateTutorial", 4);
		GameObjectDestroy();
		BoxColliderDestroy();
		NGUIDestroy();
		ClassDestroy();
		ListDestroy();
	}

	private void GameObjectDestroy()
	{
		locationBase = null;
		formationObj = null;
		monsterBox = null;
		teamManagerLinx = null;
		listInfo = null;
		memberLinxIconParent = null;
		boxLinxIconParent = null;
		infoLinxIconParent = null;
		mypageObj = null;
		firstMonster = null;
	}

	private void BoxColliderDestroy()
	{
		locationButton = null;
		changeMemberButton = null;
		changeFormationButton = null;
	}

	private void NGUIDestroy()
	{
		teamManagerLinxBlock = null;
		selectMask = null;
		normalTabBase = null;
		normalTabFont = null;
		normalTabMask = null;
	}

	private void ClassDestroy()
	{
		mypageLabel = null;
		mypageButtons = null;
		locationLabel = null;
		formationSlide = null;
		teamManager = null;
		teamFormation = null;
	}

	/// <summary>
	/// Only these five lists go to `ClearResource`. The other reference fields are just set to null
	/// by the methods above.
	/// </summary>
	private void ListDestroy()
	{
		ClearResource.g_CheckDestroyObject(boxMonsterIconParent);
		ClearResource.g_CheckDestroyObject(boxMonsterBlock);
		ClearResource.g_CheckDestroyObject(boxMonsterAttribute);
		ClearResource.g_CheckDestroyObject(memberMonsterBlock);
		ClearResource.g_CheckDestroyObject(memberMonsterAttribute);
	}
}
