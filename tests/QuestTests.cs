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

    // Presses go until the battle ends (it is random), then goes on from the result to the quest screen.
    void FightToTheResult()
    {
        for (int i = 0; i < 24 && !run.Scenes().Contains("SceneQuestResult"); i++)
        {
            run.Command("SceneBattleQuest GoBattleCallback", "wait 300");
        }
        run.Command("touch", "wait 30", "touch", "wait 30", "touch", "wait 30", "touch", "wait 30", "touch", "wait 30", "touch", "wait 30",
            "SceneQuestResult CloseSceneCallback", "wait 120", "SceneQuestResult CancelPlayerCallback", "wait 300");
    }

    // Quest 4 (Forest Path, the second area, open once the tutorial's quests 1 to 3 are cleared): the server spends its
    // action points, the battle clears its three floors, and quest/end adds the floors' rupee and exp and the drops.
    [Fact]
    public void QuestClearedAddsItsRewards()
    {
        QuestsOneToThreeCleared();
        JsonObject before = run.ServerUser();
        run.Play(StartQuestFour.Split('|'));
        FightToTheResult();
        Assert.EndsWith("SceneQuest SceneLoading SceneBattleQuest SceneQuestResult SceneQuest", run.Scenes());

        JsonObject state = run.ServerUser();
        Assert.Contains(state["quest_history"].AsArray(), q => (int)q["quest_id"] == 4 && (int)q["status"] == 1);
        Assert.Equal((int)before["user"]["action_point"] - 4, (int)state["user"]["action_point"]);
        Assert.Equal((int)before["user"]["rupee"] + 120, (int)state["user"]["rupee"]);
        Assert.Equal((int)before["user"]["exp"] + 120, (int)state["user"]["exp"]);
        Assert.True(state["monsters"].AsArray().Count > before["monsters"].AsArray().Count);
        Assert.Equal((int)state["user"]["rupee"], SingleObject<SocialHelper>.instance.m_SocialUserData.rupee);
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
        FightToTheResult();
        Assert.EndsWith("SceneBattleQuest SceneQuestResult SceneQuest", run.Scenes());
        JsonObject state = run.ServerUser();
        Assert.Contains(state["quest_history"].AsArray(), q => (int)q["quest_id"] == 4 && (int)q["status"] == 1);
        Assert.Equal((int)started["user"]["action_point"], (int)state["user"]["action_point"]);
        Assert.Equal((int)started["user"]["rupee"] + 120, (int)state["user"]["rupee"]);
    }
}
