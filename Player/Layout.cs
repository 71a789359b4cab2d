// The layout of the missing art that the code relies on, as the start gives it to the engine stand-in: how many blank
// elements an inspector list of a level or prefab holds (the code indexes them by the game's own counts), where a
// level's linked object sits when the code finds something from it by a path, and the inspector values without
// which a screen can't go on. Everything else of the art stays blank.
using UnityEngine;

static class Layout
{
    static readonly string[] s_Lists =
    {
        // Lesson 1: four sections, three starters, the two sub monsters shown, the lesson's eight texts.
        "Tutorial1.scene 4", "Tutorial1.firstMonsters 3", "Tutorial1.firstMonsterIcons 3", "Tutorial1.firstMonsterRotation 3",
        "Tutorial1.noChangeMonsterLabel 3", "Tutorial1.noChangeLabel 8", "Tutorial1.selectMonsters 2", "Tutorial1.selectMonsterAttribute 2",
        // The gacha screen: its three detail texts and three detail buttons; a banner row's up to three draw buttons.
        "SceneGacha.m_GachaInfoText 3", "SceneGacha.m_gachaButtonList 3",
        "NGUIGachaListItem.m_GachaSprite 3", "NGUIGachaListItem.m_GachaButtonColliders 3",
        // The gacha's direction: six effects, the two effect points and two crystals, a crystal texture per rarity step.
        "NGUIGachaAnimater.effectPrefab 6", "NGUIGachaAnimater.fxDummy 2", "NGUIGachaAnimater.crystalObj 2", "NGUIGachaAnimater.crystalTex 4",
        // The gacha's ten-draw direction and its result: two timed effects, a crystal (inner, outer, in the result) per
        // draw of a rare ten-draw (E_ContinuityType.Rare = 11, its service crystal the eleventh), a texture per rarity
        // step; the result's root, icon, effect, frame and box item per crystal.
        "NGUIGachaAnimaterTen.effectList 2", "NGUIGachaAnimaterTen.effectActiveTime 2", "NGUIGachaAnimaterTen.effectActiveFlag 2",
        "NGUIGachaAnimaterTen.innerCrystal 11", "NGUIGachaAnimaterTen.outerCrystal 11", "NGUIGachaAnimaterTen.crystalList 11",
        "NGUIGachaAnimaterTen.textureList 4", "NGUIContinuityGachaResult.crystalRootList 11", "NGUIContinuityGachaResult.iconParentList 11",
        "NGUIContinuityGachaResult.effectParentList 11", "NGUIContinuityGachaResult.frameList 11", "NGUIContinuityGachaResult.boxItemBaseList 11",
        // The monster detail: the ability's 15-cell range map (BM_Common.GetAbilityTargetRangeColors).
        "NGUIMonsterDetail.m_abilityScope 15",
        // Lesson 3: the three team monsters' icons, blocks and attributes; the target icon highlighted first.
        "Tutorial3.iconParent 3", "Tutorial3.boxMonsterBlock 3", "Tutorial3.boxMonsterAttribute 3", "Tutorial3.spriteList01 1",
        // Lesson 3's power-up: four timed effects (FxFlg/FxStartTime 0..3), three closing effects, the one model's effect
        // at its dummy, two sounds.
        "TutorialStrongDirection.FxFlg 4", "TutorialStrongDirection.FxStartTime 4", "TutorialStrongDirection.fxCenter 3",
        "TutorialStrongDirection.fxOne 1", "TutorialStrongDirection.fxOneDummy 1",
        "TutorialStrongDirection.effectSETime 2", "TutorialStrongDirection.effectSEFlag 2",
        // Lesson 4: the three team monsters' blocks and attributes in the team and in the box, and their box icons.
        "Tutorial4.boxMonsterIconParent 3", "Tutorial4.boxMonsterBlock 3", "Tutorial4.boxMonsterAttribute 3",
        "Tutorial4.memberMonsterBlock 3", "Tutorial4.memberMonsterAttribute 3",
        // A formation's picture and a team's formation: the 15 places of the formation grid (positions 1..15 of the master rows).
        "NGUIFormationImage.m_FormationObject 15", "NGUITeamFormation.LocationBaseList 15",
        // A team's five member boards (four monsters and the helper).
        "NGUITeamManager.m_BoxDetailBaseList 5",
        // Lessons 2, 5, 6: the team tabs normal, attack, defense (TutorialBase.m_SetTeamTabDepth).
        "Tutorial2.locationTabs 3", "Tutorial5.locationTabs 3", "Tutorial6.locationTabs 3",
        // The battle's progress bar: battle points 0..10 and the boss point 11 (ProgressCtrl.Setup).
        "ProgressCtrl.m_BattlePoint 12",
        // The battle: a button per formation of the deck (3), a unit per deck slot 0..5 on either side, the awake
        // gauge's five segments and its blinking last one (AwakeCtrl.MoralUp).
        "FormationViewCtrl.m_FormButton 3", "FormationViewCtrl.m_ButtonName 3", "FormationViewCtrl.m_NumberList 3",
        "FormationCtrl.m_UnitArray 6", "AwakeCtrl.m_GaugeList 6",
        // The opening: three pictures, each with its mask fade in and out.
        "NGUIOpeningManager.picture 3", "NGUIOpeningManager.maskFadeInTime 3", "NGUIOpeningManager.maskFadeOutTime 3",
        // The login bonus: a board per stamp of the sheet, seven days (the sheet is complete at stamp 7).
        "SceneLoginBonus.m_UILoginBoard 7",
        // A list's page change: its back and forward arrows, the page number and the page count.
        "NGUIPageChange.m_Arrow 2", "NGUIPageChange.Numbers 2",
        // The achievements: the tabs QUEST, MONSTER, OTHER (SceneAchievement.TAB_MODE), each with its tab sprite, list
        // parent, list slide and new mark.
        "SceneAchievement.tabButtonSpriteList 3", "SceneAchievement.itemParentList 3", "SceneAchievement.itemListSlide 3",
        "SceneAchievement.newMarkList 3",
        // A row of the box list: five slots (NGUIBoxListBase.CreateListItem, slot i * 5 + j).
        "NGUIListItemParent.m_ChildItem 5",
        // The power-up's material slots: five (NGUIStrongCheck.m_SetMaterialMonster, "the limit of 5").
        "NGUIStrongCheck.strong_monsters 5",
        // The evolution's check board: a board per item of the monster's evolution rows, two (monster_evolution_item).
        "NGUIEvolutionCheck.m_MaterialItems 2",
        // The evolution's direction: the items' icon parents (two, as above), the four material effects at their four
        // points and the three centre effects (loops i <= 3, i <= 2), the seven timed steps (directionTime 0..6, flags 0..5)
        // and the two sounds.
        "NGUIEvolutionAnimater.spriteParent 2", "NGUIEvolutionAnimater.firstFx 4", "NGUIEvolutionAnimater.firstDummy 4",
        "NGUIEvolutionAnimater.centerFx 3", "NGUIEvolutionAnimater.directionTime 7", "NGUIEvolutionAnimater.directionFlg 6",
        "NGUIEvolutionAnimater.effectSETime 2", "NGUIEvolutionAnimater.effectSEFlag 2",
        // The power-up's direction: six material effects at their six points (fxOne 0..5), three centre effects, four timed
        // steps, two sounds, and an icon set per material count 1..6 (DirectionData[count - 1]).
        "NGUIStrongdirection.fxOne 6", "NGUIStrongdirection.fxOneDummy 6", "NGUIStrongdirection.fxCenter 3",
        "NGUIStrongdirection.FxFlg 4", "NGUIStrongdirection.FxStartTime 4", "NGUIStrongdirection.effectSETime 2",
        "NGUIStrongdirection.effectSEFlag 2", "NGUIStrongdirection.DirectionData 6",
        // The power-up's result: a rising label for hp, attack and defense (StrongDetailDirection.LevelUp, 0..2).
        "StrongDetailDirection.strongLabelDirection 3",
        // A present's count: a digit box each, "0005" is five digits (NGUIPresentValue.Initialize).
        "NGUIPresentValue.valueList 5",
        // The quest-event rewards: a tab per open event, four at most (NGUIRewardObject.m_CheckStartNewMark, indices 0..3).
        "NGUIRewardObject.m_TabButtonList 4",
        // The monster book: a row of the book holds five monsters (NGUIMonsterBook: rows of five); a row of the formation
        // book bonus list two bonuses (NGUILibraryBonusList: two per parent row).
        "NGUIMonsterBookParent.m_ChildItem 5", "NGUILibraryBonusParent.m_ChildFormation 2",
        // A bonus's detail draws its formation on the 15 places of the formation grid.
        "NGUIBonusDetail.m_FormationObject 15",
        // The team screen: its two arrows, to the team on the left and on the right (NGUIStorageArrow, e_ArrowDirection).
        "SceneLocation.m_StorageArrow 2",
        // The team status: a row per team member, six (NGUITeamStatus.m_SetStatus).
        "NGUITeamStatus.TeamStatusBaseList 6",
        // The raid's member change: four friend slots (NGUIRaidMemberChange.m_SetFriendMonsters, SM.m_RaidFriendArray).
        "NGUIRaidMemberChange.m_StockMonsters 4",
        // The battle's target markers: one per place of a side's 15-place formation grid (SelectPanelCtrl.AddSelect).
        "SelectPanelCtrl.m_SelectList 15",
    };

    public static void Apply()
    {
        foreach (string entry in s_Lists)
        {
            string[] parts = entry.Split(' ');
            Resources.listLengths[parts[0]] = int.Parse(parts[1]);
        }
        // The gacha screen builds its list in its Awake, from a list manager woken before it; the battle sets up its
        // top menu in its Awake, from the menu's own Awake.
        Resources.lateScripts.Add("SceneGacha");
        Resources.lateScripts.Add("SceneBattleQuest");
        Resources.placeholderLayout = Placeholder;
        // The game's scripts its code adds itself (the AddComponent calls of src/): a prefab holding its own script holds
        // none of them (NGUIRewardObject.CreateListItem adds its AchievementBase when it has none).
        var added = new System.Collections.Generic.HashSet<string> { "AchievementBase", "BattleQuestMonster", "BattleQuestPlayer",
            "BattleQuestTreasureBox", "EffectScale", "NGUIBannerItem" };
        Resources.addedScript = t => added.Contains(t.Name);
        // The art's textures lie in sourceimages folders (a drop's chest or crystal loads its texture by path alone).
        Resources.missingAssetType = path => path.Contains("sourceimages/") ? typeof(Texture) : null;
    }

    static T Script<T>(GameObject go) where T : Component
    {
        return go.GetComponent(typeof(T).Name) as T;
    }

    // A shop button named after its kind, messaging the shop.
    static NGUIShopButton ShopButton(GameObject parent, E_ShopButton kind, GameObject shop)
    {
        NGUIShopButton button = Player.Make(parent, kind.ToString(), typeof(UISprite), typeof(BoxCollider), typeof(NGUIShopButton)).GetComponent<NGUIShopButton>();
        button.e_shopButton = kind;
        button.m_delegate = shop;
        return button;
    }

    // A copy of a level or prefab, blanks filled, before it wakes.
    static void Placeholder(GameObject go)
    {
        // The lessons find the tutorial scene five levels up from where they are put (tutorialRootEvent).
        SceneTutorial tutorial = Script<SceneTutorial>(go);
        if (tutorial != null)
        {
            tutorial.tutorialRootEvent = Player.Make(go, "ObjectCamera/Anchor/UIEvent").transform;
        }
        // Lesson 3's evolution picture shrinks away when touched, then the lesson goes on (in a fifth of a second).
        Tutorial3 lesson3 = Script<Tutorial3>(go);
        if (lesson3 != null)
        {
            lesson3.evolutionDirection.scalingSpeed = 5f;
        }
        // The formation list: its list manager is its first child, and the list's items go under the manager's
        // Grid/Contents (the lessons find "FormationListManager/Grid/Contents/Parent0/OKButton").
        if (go.name == "FormationSelect(Clone)")
        {
            Transform manager = go.transform.Find("FormationListManager");
            manager.GetComponentInChildren<NGUIFormationSubList>().m_Contens = manager.Find("Grid/Contents");
        }
        // The scene manager's windows: a dialog button's first child is its sprite (NGUIPopUpWindow.TypeSelect); the
        // over-capacity window holds its synthesis button (NGUIOverListWindow.m_SetParam).
        SceneManager sceneManager = Script<SceneManager>(go);
        if (sceneManager != null)
        {
            NGUIPopUpWindow dialog = sceneManager.m_DialogWindow;
            foreach (Transform button in new[] { dialog.m_button00, dialog.m_button01, dialog.m_button02 })
            {
                Player.Make(button.gameObject, "Sprite", typeof(UISprite));
            }
            Player.Make(sceneManager.m_OverListWindow.gameObject, "SynthesisButton");
            // The raid's member change: no place and no friend's monster picked when it opens (references the art leaves
            // unset; SelectLocationCallBack / SelectRaidMemberCallBack clear them after a swap).
            sceneManager.SelectLocation = null;
            sceneManager.SelectRaidMember = null;
            // The team list is the list of its scroll panel (m_DeckListManager's NGUIStoragePosition.m_DeckListBase, the
            // panel the list's items scroll in): the screens turn it on and off with the panel (SceneLoading builds it
            // with the panel on, SceneManager.m_CreateList turns the panel back on with its buttons).
            UnityEngine.Object.Destroy(sceneManager.m_DeckList.gameObject);
            sceneManager.m_DeckList = sceneManager.m_DeckListManager.GetComponent<NGUIStoragePosition>().m_DeckListBase;
        }
        // The player's stats in a tutorial deck are the team's average times the rate for the team's size, 1 to 5
        // (UserData.m_GetActiveMonsterAttack): the plain average.
        ProjectData project = Script<ProjectData>(go);
        if (project != null)
        {
            project.m_PlayerHpRate = new System.Collections.Generic.List<float> { 1f, 1f, 1f, 1f, 1f };
            project.m_PlayerAttackRate = new System.Collections.Generic.List<float>(project.m_PlayerHpRate);
            project.m_PlayerDefenseRate = new System.Collections.Generic.List<float>(project.m_PlayerHpRate);
        }
        // The banner bundle (ui/banner/banner): its sprite is a child of its object (CacheManager.m_SetMyPageBanner keeps
        // the sprite as my page's banner and destroys the rest).
        if (go.name == "banner(Clone)")
        {
            Player.Make(go, "Sprite", typeof(UISprite));
        }
        // The battle level holds its UI effect manager (SingleObject<BattleUIEffectManager>, found by type).
        SceneBattleQuest battle = Script<SceneBattleQuest>(go);
        if (battle != null)
        {
            UnityEngine.Object.FillPlaceholders(Player.Make(go, "BattleUIEffectManager", typeof(BattleUIEffectManager)));
            // The enemy side's formation and its units are the enemy's (an ability's target must be an enemy unit,
            // AbilityInputCtrl.SetTarget).
            // The raid boss's gauge holds its back bar, a sprite (ProgressCtrl.Initialize: its first sprite).
            UnityEngine.Object.FillPlaceholders(Player.Make(battle.m_ProgressCtrl.m_RaidBossGaugeObj, "Back", typeof(UISprite)));
            battle.m_EnemryFormationCtrl.m_nType = FormationCtrl.TYPE.ENEMY;
            foreach (UnitCtrl unit in battle.m_EnemryFormationCtrl.m_UnitArray)
            {
                unit.m_nType = UnitCtrl.TYPE.ENEMY;
            }
        }
        // A battle stage (map bundle MAPnnn) holds its parts named "name_order_view_rot"; the background of rotation
        // group 2 turns slowly (BattleQuestFloor.Initialize makes SlowRotObject for it, which LocalUpdate turns).
        if (go.name.StartsWith("MAP"))
        {
            Player.Make(go, "background_0_1_2");
        }
        // A unit's shadow (Shadow/OBJ000_SD*) is a mesh; BattleQuestArrangeBase.AttachShadow sets its material.
        if (go.name.StartsWith("OBJ000_SD"))
        {
            go.AddComponent<MeshRenderer>();
        }
        // The opening fades in a second, from a clear skip mask (the lesson starts while it fades).
        NGUIOpeningManager opening = Script<NGUIOpeningManager>(go);
        if (opening != null)
        {
            opening.textFadeSpeed = 1f;
            opening.skipMask.color = Color.clear;
        }
        // A banner row (Prefab/Gacha/GachaBannerItem, the gacha list's item): its draw button holds its collider and
        // message, its sprite under it (the code climbs sprite -> button -> row).
        NGUIGachaListItem row = go.name == "GachaBannerItem(Clone)" ? go.GetComponent<NGUIGachaListItem>() : null;
        if (row != null)
        {
            // The art leaves the row's button parent unset: the row's first layout puts the gacha's banner in, then sets it.
            row.m_ButtonParent = null;
            for (int i = 0; i < row.m_GachaSprite.Length; i++)
            {
                row.m_GachaSprite[i].transform.parent = row.m_GachaButtonColliders[i].transform;
            }
        }
        // The gacha's direction (Prefab/Gacha/GachaDirection): its rarity sprites draw from the direction's atlas.
        NGUIGachaAnimater direction = go.name == "GachaDirection(Clone)" ? go.GetComponent<NGUIGachaAnimater>() : null;
        if (direction != null)
        {
            direction.UIScript.baseSprite.atlas = direction.UIScript.addSprite.atlas = direction.m_Base.atlas;
        }
        // The ten-draw's result (Prefab/Gacha/GachaResult) fades in, in a second, before its crystals break.
        NGUIContinuityGachaResult gachaResult = Script<NGUIContinuityGachaResult>(go);
        if (gachaResult != null)
        {
            gachaResult.fadeInSpeed = 1f;
        }
        // The achievements: each tab's list parent is the grid of its own draggable, clipped list panel (the scroll bar
        // reads the panel two levels up from the list parent).
        SceneAchievement achievement = Script<SceneAchievement>(go);
        if (achievement != null)
        {
            for (int i = 0; i < achievement.itemParentList.Count; i++)
            {
                GameObject list = Player.Make(go, "AchieveList" + i, typeof(UIPanel), typeof(UIDraggablePanel));
                achievement.itemParentList[i].parent = Player.Make(list, "Grid").transform;
            }
        }
        // The present box: its list's rows message the box; a row's button takes its present (the code climbs button -> row).
        ScenePresent present = Script<ScenePresent>(go);
        if (present != null)
        {
            present.m_nguiPresentList.m_delegate = go;
        }
        NGUIPresentItem presentRow = go.name == "PresentListItem(Clone)" ? go.GetComponent<NGUIPresentItem>() : null;
        if (presentRow != null)
        {
            presentRow.button.functionName = "m_PresentReceiveCallback";
        }
        // The raid board: a boss row (Prefab/NGUI/common/RaidBossInfoListItem) holds its left button (fight, or the
        // boss's detail) and its right button (escape), each messaging the row (the code climbs button -> row).
        if (go.name == "RaidBossInfoListItem(Clone)")
        {
            foreach (string button in new[] { "LeftButton", "RightButton" })
            {
                UIButtonMessage message = Player.Make(go, button).AddComponent<UIButtonMessage>();
                message.functionName = button + "Message";
                message.target = go;
            }
        }
        // The raid's friend board (Prefab/Raid/RaidFriendBoard, script NGUIRaidFriendBorad): a friend row's left button
        // takes that friend into the raid (SceneManager.FriendJoinCallBack).
        if (go.name == "RaidFriendBoard(Clone)")
        {
            NGUIRaidFriendBorad board = go.AddComponent<NGUIRaidFriendBorad>();
            UnityEngine.Object.FillPlaceholders(go);
            board.m_FriendListManager.m_delegate = SingleObject<SceneManager>.instance.gameObject;
            board.m_FriendListManager.LeftFunctionName = "FriendJoinCallBack";
        }
        // A team's places (Prefab/Location/DeckListItem, its NGUITeamFormation.LocationBaseList): each is named by its
        // index, the formation position less one (SceneManager.SelectLocationCallBack parses it), holds its monster's status (read from the place by its select
        // button, which climbs button -> place) and picks the place (SelectLocationCallBack, on the screen the team
        // list messages). Its member boards (the team screen) are named by their slot and hold the member's status
        // too; a board's button picks the member (the screen climbs from the button to the board).
        if (go.name == "DeckListItem(Clone)")
        {
            NGUIDeckItemBase deck = go.AddComponent<NGUIDeckItemBase>();
            UnityEngine.Object.FillPlaceholders(go);
            NGUITeamFormation formation = deck.TeamFormation;
            for (int i = 0; i < formation.LocationBaseList.Count; i++)
            {
                NGUILocationBase place = formation.LocationBaseList[i];
                place.name = i.ToString();
                place.m_ManagerStatus = place.GetComponent<ManagerStatus>() ?? place.gameObject.AddComponent<ManagerStatus>();
                place.m_SelectButton.functionName = "SelectLocationCallBack";
            }
            for (int i = 0; i < deck.TeamManager.m_BoxDetailBaseList.Count; i++)
            {
                NGUIBoxDetailBase board = deck.TeamManager.m_BoxDetailBaseList[i];
                board.name = i.ToString();
                board.m_ManagerStatus = board.gameObject.AddComponent<ManagerStatus>();
                board.m_ManagerStatus.status = new ManagerStatusProxy();
                board.m_SelectButton.functionName = "SelectTeamMonsterCallBack";
            }
        }
        // The raid's member change: the four friends' monsters, each holding its status, picked by its select button
        // (SceneManager.SelectRaidMemberCallBack climbs button -> slot).
        NGUIRaidMemberChange members = Script<NGUIRaidMemberChange>(go);
        if (members != null)
        {
            foreach (NGUILocationBase slot in members.m_StockMonsters)
            {
                slot.m_ManagerStatus = slot.GetComponent<ManagerStatus>() ?? slot.gameObject.AddComponent<ManagerStatus>();
                slot.m_SelectButton.functionName = "SelectRaidMemberCallBack";
            }
        }
        // A row of the box list (Prefab/NGUI/common/ListItemParent): a slot's block holds its overlay sprite as its first
        // child (NGUIBoxItemBase.M_UpdateBoxItem: in use, in use and disabled); its selection mask lies in a frame of its
        // own (m_ActiveMask / m_NoActiveMask show and hide the mask's parent, not the slot).
        NGUIListItemParent boxRow = go.name == "ListItemParent(Clone)" ? go.GetComponent<NGUIListItemParent>() : null;
        if (boxRow != null)
        {
            foreach (NGUIBoxItemBase slot in boxRow.m_ChildItem)
            {
                UnityEngine.Object.FillPlaceholders(Player.Make(slot.M_Block, "Sprite", typeof(UISprite)));
                // A slot holds its monster's and its item's status itself (the screens climb from its button to the slot).
                slot.M_managerStatus = slot.gameObject.AddComponent<ManagerStatus>();
                slot.M_managerStatus.status = new ManagerStatusProxy();
                slot.M_managerItemStatus = slot.gameObject.AddComponent<ManagerItemStatus>();
                slot.M_managerItemStatus.status = new ManagerItemStatusProxy();
                slot.m_Mask.transform.parent = Player.Make(slot.gameObject, "MaskFrame").transform;
            }
        }
        // The item box: its item's info holds the item's status itself, and its favourite button (M_SelectButton, the
        // star's sprite) messages the item box.
        SceneItemBox itemBox = Script<SceneItemBox>(go);
        if (itemBox != null)
        {
            itemBox.m_nGUIItemListInfo.gameObject.AddComponent<ManagerItemStatus>().status = new ManagerItemStatusProxy();
            UIButtonMessage favourite = itemBox.m_nGUIItemListInfo.M_SelectButton.gameObject.AddComponent<UIButtonMessage>();
            favourite.target = go;
            favourite.functionName = "DecisionItemCallBack";
        }
        // The team screen: no monster is picked when it opens (its picked monster is a reference the art leaves unset;
        // SceneLocation.Update clears a pick on the team it left).
        SceneLocation location = Script<SceneLocation>(go);
        if (location != null)
        {
            location.SelectLocation = null;
        }
        // The team screen's arrows: the first to the left, the second to the right, each a button of the team screen.
        if (location != null)
        {
            location.m_StorageArrow[1].m_ArrowDirection = e_ArrowDirection.Right;
            foreach (NGUIStorageArrow arrow in location.m_StorageArrow)
            {
                arrow.gameObject.AddComponent<UIButtonMessage>().functionName = "ChangeFormationCallback";
            }
        }
        // A formation of the formation list (Prefab/NGUI/common/newFormationImageItem): its OK button tries it on the team
        // (the screen climbs from the button to the formation; the lessons find it as OKButton).
        if (go.name == "newFormationImageItem(Clone)" && go.GetComponent<NGUIFormationImage>() != null)
        {
            GameObject ok = go.transform.Find("OKButton").gameObject;
            ok.AddComponent<BoxCollider>();
            ok.AddComponent<UIButtonMessage>().functionName = "FormationOKCallBack";
        }
        // The quest screen: its team the same (SceneQuest.Update clears a pick on the deck it left).
        SceneQuest quest = Script<SceneQuest>(go);
        if (quest != null)
        {
            quest.SelectLocation = null;
            // Each world grid holds the page the land maps are put under (CacheManager.m_CreateWorldMapCoroutine: its first child).
            foreach (Transform grid in new[] { quest.WorldGrid, quest.SpecialWorldGrid, quest.EventWorldGrid })
            {
                Player.Make(grid.gameObject, "Grid");
            }
            // The helper list is the clipped, draggable panel in the helper slide (the scroll bar reads the slide's first
            // child); a helper row's left button takes that helper, its right one shows the helper's details.
            GameObject helpers = quest.M_nguiFriendListManager.gameObject;
            helpers.AddComponent<UIPanel>();
            helpers.AddComponent<UIDraggablePanel>();
            helpers.transform.parent = quest.m_FriendListAnim.transform;
            quest.M_nguiFriendListManager.m_delegate = go;
            quest.M_nguiFriendListManager.LeftFunctionName = "FriendDecisionCallBack";
            quest.M_nguiFriendListManager.RightFunctionName = "FriendInfomationCallBack";
        }
        // An area button of a world map (Data/quest_button): its main and sub frames hold their background and locked
        // sprites (NGUIQuestButton.g_Background 0, g_Disable 1); a tap opens the area's quests.
        NGUIQuestButton area = go.name == "quest_button(Clone)" ? go.GetComponent<NGUIQuestButton>() : null;
        if (area != null)
        {
            foreach (Transform frame in new[] { area.m_MainArea, area.m_SubArea })
            {
                Player.Make(frame.gameObject, "Background");
                Player.Make(frame.gameObject, "Disable");
            }
            go.AddComponent<UIButtonMessage>().functionName = "SelectQuestCallBack";
        }
        // A quest row (Prefab/Quest/QuestListItem): its start button two levels below it (SceneQuest.start_dungeon_callback
        // climbs button -> frame -> row); the list sets the target of its buttons.
        if (go.name == "QuestListItem(Clone)" && go.GetComponent<NGUIQuestListItemBase>() != null)
        {
            Player.Make(go, "Frame/StartButton").AddComponent<UIButtonMessage>().functionName = "start_dungeon_callback";
        }
        // The quest-event reward window: its tabs are named 1..4 (NGUIQuestEventTabButton.TabCallBack reads its index
        // from its name).
        NGUIRewardObject reward = Script<NGUIRewardObject>(go);
        if (reward != null)
        {
            for (int i = 0; i < reward.m_TabButtonList.Count; i++)
            {
                reward.m_TabButtonList[i].name = (i + 1).ToString();
            }
        }
        // The quest-event mark (Data/quest_event_symbol): its second child is the new mark (SceneManager.m_CreateQuestEvent).
        if (go.name == "quest_event_symbol(Clone)")
        {
            Player.Make(go, "Symbol");
            Player.Make(go, "NewMark");
        }
        // The power-up screen: its held-coins label holds a number in the art (SceneStrong.m_SetFontView parses it when
        // the screen opens; the code fills it once materials are picked).
        SceneStrong strong = Script<SceneStrong>(go);
        if (strong != null)
        {
            strong.m_NowRupee.text = "0";
            // Its sort label lies on its sort button (the direction hides the label's parent, not the screen).
            strong.m_SortLabelSprite.transform.parent = Player.Make(go, "SortButton").transform;
            // Its power-up button (shown while the coins suffice, NGUIStrongButton) starts the power-up.
            UIButtonMessage powerUp = strong.StrongCheck.StrongButton.StrongOKButton.AddComponent<UIButtonMessage>();
            powerUp.target = go;
            powerUp.functionName = "StartStrongCheckCallBack";
        }
        // The monster box: a monster's list info (Prefab/NGUI/common/ListInfo) holds its favourite button, whose parent
        // (the info) carries the monster's status (NGUIMonsterListInfo.ResetSelectButton, SceneMonsterBox.ChangeDeckMonsterCallBack).
        if (go.name == "ListInfo(Clone)" && go.GetComponent<NGUIMonsterListInfo>() != null)
        {
            Player.Make(go, "ChangeDeckMonsterButton", typeof(BoxCollider), typeof(UIButtonMessage)).GetComponent<UIButtonMessage>().functionName = "ChangeDeckMonsterCallBack";
        }
        // The evolution screen: its check board reports to the screen (NGUIEvolutionCheck.m_DelegateObject: the models it
        // loads become the screen's BaseMonster and EvoMonster); its object layer holds the screen's board as its first child
        // (SceneEvolution.EvolutionStartCallBack hides it for the direction).
        SceneEvolution evolution = Script<SceneEvolution>(go);
        if (evolution != null)
        {
            evolution.m_EvolutionCheck.m_DelegateObject = go;
            Player.Make(evolution.m_ObjectLayerUIEvent.gameObject, "Board");
        }
        // The power-up's direction (Prefab/Strong/StrongDirection): the icon set for n materials holds a place per material
        // (GetStrongIconCallBack puts the n-th icon under its n-th child). Its script (NGUIStrongdirection, not of the prefab's
        // name) is the blank one the screen asks it for.
        NGUIStrongdirection strongDirection = go.name == "StrongDirection(Clone)" ? go.GetComponent<NGUIStrongdirection>() : null;
        if (strongDirection != null)
        {
            for (int i = 0; i < strongDirection.DirectionData.Length; i++)
            {
                for (int j = 0; j <= i; j++)
                {
                    Player.Make(strongDirection.DirectionData[i], "Icon" + j);
                }
            }
        }
        // The serial code screen: its list's rows message the screen; a row's button opens that serial's input (the code
        // climbs button -> row).
        SceneSerialCode serialCode = Script<SceneSerialCode>(go);
        if (serialCode != null)
        {
            serialCode.m_nguiSerialList.rootObj = go.transform;
        }
        NGUISerialCode serialRow = go.name == "SerialListItem(Clone)" ? go.GetComponent<NGUISerialCode>() : null;
        if (serialRow != null)
        {
            serialRow.ButtonMessage.functionName = "SerialSelectCallBack";
        }
        // The friend screen (SceneFriend): it opens on its Top tab (an inspector value: the ticker reads the tab's tag); its
        // list's rows message the screen (left: profile / allow, right: delete / deny); the search section holds the ID
        // field and, beside it, the search button (FriendSearch reads "../ID" from the button touched).
        SceneFriend friend = Script<SceneFriend>(go);
        if (friend != null)
        {
            friend.e_FriendScene = E_FriendScene.Top;
            friend.M_nguiFriendListManager.m_delegate = go;
            friend.M_nguiFriendListManager.LeftFunctionName = "FriendListLeftButtonCallBack";
            friend.M_nguiFriendListManager.RightFunctionName = "FriendListRightButtonCallBack";
            Player.Make(friend.m_searchSection.gameObject, "ID", typeof(UILabel));
            UIButtonMessage search = Player.Make(friend.m_searchSection.gameObject, "SearchButton", typeof(UIButtonMessage)).GetComponent<UIButtonMessage>();
            search.target = go;
            search.functionName = "FriendListRightButtonCallBack";
        }
        // A mail row (Prefab/NGUI/common/MailListItem): its open and delete buttons sit two levels below it (the mail box
        // climbs button -> board -> row).
        NGUIMailBase mailRow = go.name == "MailListItem(Clone)" ? go.GetComponent<NGUIMailBase>() : null;
        if (mailRow != null)
        {
            foreach (string button in new[] { "OpenButton MailOpenCallBack", "DeleteButton MailDeleteCallBack" })
            {
                UIButtonMessage message = Player.Make(go, "Board/" + button.Split(' ')[0]).AddComponent<UIButtonMessage>();
                message.target = go;
                message.functionName = button.Split(' ')[1];
            }
        }
        // The menu's options (Prefab/Menu/Option, or the menu's own option object): the menu wires its "close" child; each
        // push button holds its "Background" sprite (NGUIOption.ChangePushNotificationFlag).
        SceneMenu menu = Script<SceneMenu>(go);
        foreach (NGUIOption option in new[] { menu == null ? null : menu.m_Option, Script<NGUIOption>(go) })
        {
            if (option != null)
            {
                Player.Make(option.gameObject, "close");
                Player.Make(option.m_PushOnButton.gameObject, "Background", typeof(UISprite));
                Player.Make(option.m_PushOffButton.gameObject, "Background", typeof(UISprite));
            }
        }
        // The monster book: its list messages the book; a monster's button (its collider switched by whether the monster was seen) opens its detail;
        // a formation book bonus is its own button (the book reads the bonus and its formation id from the button), its
        // plate the button's Board.
        SceneMonsterBook book = Script<SceneMonsterBook>(go);
        if (book != null)
        {
            book.m_nGUIMonsterBook.m_delegate = go;
        }
        NGUIMonsterBookParent bookRow = go.name == "MonsterBookParent(Clone)" ? go.GetComponent<NGUIMonsterBookParent>() : null;
        if (bookRow != null)
        {
            foreach (NGUIMonsterBookBase monster in bookRow.m_ChildItem)
            {
                monster.m_select_button.gameObject.AddComponent<BoxCollider>();
                monster.m_select_button.functionName = "MonsterDetailOpenCallBack";
            }
        }
        NGUILibraryBonusParent bonusRow = go.name == "LibraryBonusParent(Clone)" ? go.GetComponent<NGUILibraryBonusParent>() : null;
        if (bonusRow != null)
        {
            foreach (NGUIBonusFormationImage bonus in bonusRow.m_ChildFormation)
            {
                bonus.m_SelectButton = bonus.gameObject.AddComponent<UIButtonMessage>();
                bonus.m_SelectButton.functionName = "BonusFormationCallBack";
                UnityEngine.Object.FillPlaceholders(Player.Make(bonus.gameObject, "Board", typeof(UISprite)));
            }
        }
        // The gacha list's buttons message the gacha screen.
        SceneGacha gacha = Script<SceneGacha>(go);
        if (gacha != null)
        {
            gacha.m_GachaListManager.sceneGacha = gacha;
            // The art leaves the pick-up panel unset: the screen puts in its prefab (Prefab/Gacha/3PickUp) when it opens.
            gacha.m_nguiPickUpMonster = null;
            // The direction, put under the over layer, finds the direction camera four levels up and the back button beside it.
            gacha.overLayerEvent = Player.Make(go, "OverLayerCamera/Anchor/UIEvent").transform;
            // The ten-draw direction, put under the object layer, finds the same camera four levels up.
            gacha.objectLayerEvent = Player.Make(go, "ObjectLayerCamera/Anchor/UIEvent").transform;
            Player.Make(go, "DirectionCamera", typeof(Camera));
            gacha.m_BackButton.parent = gacha.overLayerEvent;
            gacha.m_BackButton.name = "BackButton";
        }
        // The shop: its expansion and recovery buttons (NGUIShopButton, their E_ShopButton set in the art) message the
        // shop; the expansion buttons' masks and colliders (NGUIExpansionButtons: 0 monster box, 1 item box, 2 friends).
        SceneShop shop = Script<SceneShop>(go);
        if (shop != null)
        {
            NGUIExpansionButtons expansion = shop.m_expansionButtons.gameObject.AddComponent<NGUIExpansionButtons>();
            E_ShopButton[] kinds = { E_ShopButton.ExMonsterBox, E_ShopButton.ExItemBox, E_ShopButton.ExFriendLimit };
            expansion.ButtonMasks = new UISprite[kinds.Length];
            expansion.ButtonColliders = new BoxCollider[kinds.Length];
            for (int i = 0; i < kinds.Length; i++)
            {
                NGUIShopButton button = ShopButton(expansion.gameObject, kinds[i], go);
                expansion.ButtonMasks[i] = button.GetComponent<UISprite>();
                expansion.ButtonColliders[i] = button.GetComponent<BoxCollider>();
            }
            ShopButton(shop.m_recoveryButtons.gameObject, E_ShopButton.RecoverAction, go);
            ShopButton(shop.m_recoveryButtons.gameObject, E_ShopButton.RecoverStamina, go);
        }
    }
}
