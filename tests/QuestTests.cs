using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// A quest after the tutorial, typed from the Player's start: the quest screen, the start, the battle, the result.
[Collection("engine")]
public class QuestTests : IDisposable
{
    readonly GameRun run = new GameRun();

    public QuestTests()
    {
        run.ReturningUser();
        // Another user, whose leader helps as a guest.
        GameRun.Post(0, "user/setUser00/");
        GameRun.Post(2, "tutorial/end/");
    }

    public void Dispose()
    {
        run.Dispose();
    }

    void QuestsOneToThreeCleared()
    {
        run.Play("SceneLoginBonus StartCheckMarkCallBack", "wait 60", "SceneLoginBonus MyPageCallBack", "wait 200");
        run.QuestsCleared(1, 2, 3);
    }

    const string StartQuestFour = "SceneUserInfo ShortcutQuestCallBack|wait 200|QuestArea#2 OnClick|wait 60|StartButton OnClick|wait 60|"
        + "leftButtonMessage OnClick|wait 60|SceneQuest StartQuestCallBack|wait 300";

    // Quest 4 (Forest Path, the second area, open once the tutorial's quests 1 to 3 are cleared): the server spends its
    // action points, the battle clears its three floors, and quest/end adds the floors' rupee and exp and the drops; the
    // result shows the guest helper's points (HelperInfo) and the book bonus the dropped Green Slimes reach (the
    // Spirits': formation 5), owned from now on.
    [Fact]
    public void QuestClearedAddsItsRewards()
    {
        QuestsOneToThreeCleared();
        JsonObject before = run.ServerUser();
        run.Play(StartQuestFour.Split('|'));
        // Rank 0 is the player's unit, not the helper's leader.
        Assert.IsType<BattleQuestPlayer>(SingleObject<BattleQuestManager>.instance._PlayerData);
        run.FightToTheResult();
        Assert.EndsWith("SceneQuest SceneLoading SceneBattleQuest SceneQuestResult SceneQuest", run.Scenes());

        JsonObject state = run.ServerUser();
        Assert.Contains(state["quest_history"].AsArray(), q => (int)q["quest_id"] == 4 && (int)q["status"] == 1);
        Assert.Equal((int)before["user"]["action_point"] - 4, (int)state["user"]["action_point"]);
        Assert.Equal((int)before["user"]["rupee"] + 120, (int)state["user"]["rupee"]);
        Assert.Equal((int)before["user"]["exp"] + 120, (int)state["user"]["exp"]);
        Assert.True(state["monsters"].AsArray().Count > before["monsters"].AsArray().Count);
        Assert.Equal((int)state["user"]["rupee"], SingleObject<SocialHelper>.instance.m_SocialUserData.rupee);
        Assert.Equal(5, SingleObject<SocialHelper>.instance.m_ResultHelpPoint);
        Assert.Contains(run.output.ToString().Split('\n'), l => l.StartsWith("dialog: ■圖鑑獎勵■") && l.Contains("Spirit：3 個"));
        Assert.Contains(5, state["formations"].AsArray().Select(f => (int)f));
        // The Green Slime, seen in the battle before it dropped, is owned in the book.
        Assert.True(SingleObject<SocialHelper>.instance.m_MonsterBookContainer[101]);
    }

    // A quit in the middle of the battle: the next start goes from SceneLoading back into the same quest's battle (the
    // user database and Prefs hold it, user/getInit answers the running quest), which then clears once, paid once.
    [Fact]
    public void QuestQuitMidBattleResumesOnTheNextStart()
    {
        QuestsOneToThreeCleared();
        run.Play(StartQuestFour.Split('|'));
        run.Command("SceneBattleQuest GoBattleCallback", "wait 300", "SceneBattleQuest GoBattleCallback", "wait 300");
        JsonObject started = run.ServerUser();
        Assert.NotNull(started["quest"]);

        run.Play();
        Assert.EndsWith("SceneLoading SceneBattleQuest", run.Scenes());
        run.FightToTheResult();
        Assert.EndsWith("SceneBattleQuest SceneQuestResult SceneQuest", run.Scenes());
        JsonObject state = run.ServerUser();
        Assert.Contains(state["quest_history"].AsArray(), q => (int)q["quest_id"] == 4 && (int)q["status"] == 1);
        Assert.Equal((int)started["user"]["action_point"], (int)state["user"]["action_point"]);
        Assert.Equal((int)started["user"]["rupee"] + 120, (int)state["user"]["rupee"]);
    }

    // The event land's first quest (Dragon Festival, 3 action points), whose one floor's Elder Drake beats the starter team.
    // The new-achievements dialog of my page is closed first (its "no" button).
    const string StartDragonFestival = "m_DialogWindow Button01CallBack|wait 60|SceneUserInfo ShortcutQuestCallBack|wait 200|SceneQuest SelectEventWorld|wait 30|"
        + "QuestArea#1 OnClick|wait 60|StartButton OnClick|wait 60|leftButtonMessage OnClick|wait 60|SceneQuest StartQuestCallBack|wait 300";

    // A lost battle: the continue window; "yes" with fewer than 100 coins is the code's buy dialog and coin shop (no
    // quest/restart), back from it, "no", then the exit check's exit: quest/end with the failed status. The server closes
    // the running quest without a reward or a clear; the action points stay spent; the game is back on the quest screen.
    [Fact]
    public void QuestFailedAndContinueDeclinedEndsWithoutRewards()
    {
        QuestsOneToThreeCleared();
        JsonObject before = run.ServerUser();
        run.Command(StartDragonFestival.Split('|'));
        NGUIPopUpWindow dialog = SingleObject<SceneManager>.instance.m_DialogWindow;
        for (int i = 0; i < 30 && !dialog.gameObject.active; i++)
        {
            run.Command("SceneBattleQuest GoBattleCallback", "wait 300");
        }
        Assert.NotNull(run.ServerUser()["quest"]);
        run.Command("m_DialogWindow Button00CallBack", "wait 60", "m_DialogWindow Button00CallBack", "wait 60", "SceneBattleQuest BackBuy", "wait 60",
            "m_DialogWindow Button01CallBack", "wait 60", "SceneBattleQuest ExitBattleQuestCallBack", "wait 300");
        Assert.EndsWith("SceneQuest SceneLoading SceneBattleQuest SceneQuest", run.Scenes());
        Assert.DoesNotContain("quest/restart/", run.output.ToString());

        JsonObject state = run.ServerUser();
        Assert.Null(state["quest"]);
        Assert.DoesNotContain(state["quest_history"].AsArray(), q => (int)q["quest_id"] == 16);
        Assert.Equal((int)before["user"]["action_point"] - 3, (int)state["user"]["action_point"]);
        Assert.Equal((int)before["user"]["rupee"], (int)state["user"]["rupee"]);
        Assert.Equal((int)before["user"]["exp"], (int)state["user"]["exp"]);
        Assert.Equal(before["monsters"].AsArray().Count, state["monsters"].AsArray().Count);
        Assert.Equal((int)state["user"]["action_point"], SingleObject<SocialHelper>.instance.m_SocialUserData.action_point);
    }

    // The Meadow's First Steps (its third row: two floors, three enemies) from the quest screen.
    const string StartFirstSteps = "QuestArea#1 OnClick|wait 60|StartButton#3 OnClick|wait 60|leftButtonMessage OnClick|wait 60|"
        + "SceneQuest StartQuestCallBack|wait 300";

    // The event area's reward button: quest/getQuestEvent per played quest of each open event's area, the list; the Meadow
    // event's tab, its reached goals claimed (Slime Hill cleared once, by the tutorial; First Steps cleared three times,
    // by the tutorial and twice here, whose floors beat six monsters): quest/setQuestEvent puts each goal's
    // quest_event_bonus row into the present box, and the rows turn received.
    [Fact]
    public void QuestEventRewardClaimedIntoThePresentBox()
    {
        QuestsOneToThreeCleared();
        run.Command("SceneUserInfo ShortcutQuestCallBack", "wait 200");
        for (int i = 0; i < 2; i++)
        {
            run.Command(StartFirstSteps.Split('|'));
            run.FightToTheResult();
        }
        const string Goal = "Main/SceneManager/m_ObjectLayerEvent/Reward_Object(Clone)/listContents/2/RewardItem(Clone)#";
        run.Command("SceneQuest SelectEventWorld", "wait 30", "QuestArea#1 OnClick", "wait 60",
            "SceneQuest RewardCallBack", "wait 120", "Main/SceneManager/m_ObjectLayerEvent/Reward_Object(Clone)/2 TabCallBack", "wait 30",
            Goal + "1 ButtonCallBack", "wait 60", "m_DialogWindow Button00CallBack", "wait 30", Goal + "2 ButtonCallBack", "wait 60",
            "m_DialogWindow Button00CallBack", "wait 30", Goal + "3 ButtonCallBack", "wait 60", "m_DialogWindow Button00CallBack", "wait 30",
            "Reward_Object(Clone) BackCallback", "wait 30");
        Assert.Contains("quest/getQuestEvent/", run.output.ToString());

        JsonObject state = run.ServerUser();
        Assert.Equal(new[] { 2, 3, 4 }, state["quest_event_history"].AsArray().Select(h => (int)h["quest_event_id"]));
        Assert.Contains(state["presents"].AsArray(), p => (int)p["action"] == 5 && (int)p["item_type"] == 3 && (int)p["count"] == 300);
        Assert.Contains(state["presents"].AsArray(), p => (int)p["action"] == 5 && (int)p["item_type"] == 4 && (int)p["count"] == 30);
        Assert.Contains(state["presents"].AsArray(), p => (int)p["action"] == 5 && (int)p["item_type"] == 2 && (int)p["item_id"] == 1);
        var goals = SingleObject<SceneManager>.instance.m_RewardItemCache[2];
        Assert.All(goals, g => Assert.Equal(NGUIAchievementItem.BUTTON_MODE.ALREADY, g.m_ButtonMode));
    }

    // Action points: the server refuses a start the user's points don't cover (40030: here spent on another device since
    // the game read them), the code's dialog reloads them; then the code's own check asks first and offers the shop.
    [Fact]
    public void QuestStartNeedsTheActionPoints()
    {
        QuestsOneToThreeCleared();
        GameRun.Post(1, "quest/start/", "{\"quest_id\":7}");
        GameRun.Post(1, "quest/end/", "{\"quest_status\":3}");
        run.Command(StartQuestFour.Split('|'));
        Assert.Contains("\"code\":40030", run.output.ToString());
        run.Command("m_DialogWindow Button00CallBack", "wait 60");
        Assert.Equal(0, SingleObject<SocialHelper>.instance.m_SocialUserData.action_point);

        run.Command("m_DialogWindow Button00CallBack", "wait 30", "SceneQuest BackButtonCallBack", "wait 30", "SceneQuest BackButtonCallBack", "wait 30",
            "StartButton OnClick", "wait 60", "m_DialogWindow Button00CallBack", "wait 200");
        Assert.EndsWith("SceneQuest SceneShop", run.Scenes());
        Assert.Equal(1, run.output.ToString().Split("quest/start/").Length - 1);
        Assert.Equal(0, (int)run.ServerUser()["user"]["action_point"]);
    }

    // The battle from the master rows: Dragon Festival's one floor holds the Elder Drake at the quest's difficulty (level 5),
    // its HP the game's from the master row (2000 at level 1 up to 6000 at rarity 5's level 50); the first go reaches the
    // floor, the next lowers the drake's HP by the damage the game computes from the stats, and its blows the party's.
    [Fact]
    public void QuestBattleFightsTheMasterMonsters()
    {
        QuestsOneToThreeCleared();
        run.Command(StartDragonFestival.Split('|'));
        BattleQuestManager battle = SingleObject<BattleQuestManager>.instance;
        run.Command("SceneBattleQuest GoBattleCallback", "wait 300");
        BattleQuestMonster drake = Assert.Single(battle.GetAllEnemyMonsters());
        Assert.Equal(244, drake._Status.data.id);
        Assert.Equal(2408, drake._LIMIT);
        int party = battle._MineMonsters.Sum(m => m._LIFE);

        run.Command("SceneBattleQuest GoBattleCallback", "wait 300");
        Assert.InRange(drake._LIFE, 1, 2407);
        Assert.True(battle._MineMonsters.Sum(m => m._LIFE) < party);
    }
}
