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
        // Lesson 2: the team tabs normal, attack, defense (TutorialBase.m_SetTeamTabDepth).
        "Tutorial2.locationTabs 3",
        // A formation picture: one slot per position 1..15 (NGUIFormationImage.m_SetData).
        "NGUIFormationImage.m_FormationObject 15", "NGUITeamFormation.LocationBaseList 15",
        // The battle's progress bar: battle points 0..10 and the boss point 11 (ProgressCtrl.Setup).
        "ProgressCtrl.m_BattlePoint 12",
        // The battle: a button per formation of the deck (3), a unit per deck slot 0..5 on either side, the awake
        // gauge's five segments and its blinking last one (AwakeCtrl.MoralUp).
        "FormationViewCtrl.m_FormButton 3", "FormationViewCtrl.m_ButtonName 3", "FormationViewCtrl.m_NumberList 3",
        "FormationCtrl.m_UnitArray 6", "AwakeCtrl.m_GaugeList 6",
        // The opening: three pictures, each with its mask fade in and out.
        "NGUIOpeningManager.picture 3", "NGUIOpeningManager.maskFadeInTime 3", "NGUIOpeningManager.maskFadeOutTime 3",
    };

    public static void Apply()
    {
        foreach (string entry in s_Lists)
        {
            string[] parts = entry.Split(' ');
            Resources.listLengths[parts[0]] = int.Parse(parts[1]);
        }
        Resources.placeholderLayout = Placeholder;
    }

    static T Script<T>(GameObject go) where T : Component
    {
        return go.GetComponent(typeof(T).Name) as T;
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
        // The player's stats in a tutorial deck are the team's average times the rate for the team's size, 1 to 5
        // (UserData.m_GetActiveMonsterAttack): the plain average.
        ProjectData project = Script<ProjectData>(go);
        if (project != null)
        {
            project.m_PlayerHpRate = new System.Collections.Generic.List<float> { 1f, 1f, 1f, 1f, 1f };
            project.m_PlayerAttackRate = new System.Collections.Generic.List<float>(project.m_PlayerHpRate);
            project.m_PlayerDefenseRate = new System.Collections.Generic.List<float>(project.m_PlayerHpRate);
        }
        // The battle level holds its UI effect manager (SingleObject<BattleUIEffectManager>, found by type).
        if (Script<SceneBattleQuest>(go) != null)
        {
            UnityEngine.Object.FillPlaceholders(Player.Make(go, "BattleUIEffectManager", typeof(BattleUIEffectManager)));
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
    }
}
