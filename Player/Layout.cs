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
        // The opening fades in a second, from a clear skip mask (the lesson starts while it fades).
        NGUIOpeningManager opening = Script<NGUIOpeningManager>(go);
        if (opening != null)
        {
            opening.textFadeSpeed = 1f;
            opening.skipMask.color = Color.clear;
        }
    }
}
