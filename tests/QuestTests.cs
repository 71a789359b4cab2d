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

    // Quest 4 (Forest Path, the second area, open once the tutorial's quests 1 to 3 are cleared): the server spends its
    // action points, the battle clears its three floors, and quest/end adds the floors' rupee and exp and the drops.
    [Fact]
    public void QuestClearedAddsItsRewards()
    {
        run.Play("SceneLoginBonus StartCheckMarkCallBack", "wait 60", "SceneLoginBonus MyPageCallBack", "wait 200");
        run.EditServerUser(s =>
        {
            foreach (int quest in new[] { 1, 2, 3 })
            {
                s["quest_history"].AsArray().Add(new JsonObject { ["quest_id"] = quest, ["status"] = 1 });
            }
        });
        JsonObject before = run.ServerUser();
        run.Play("SceneUserInfo ShortcutQuestCallBack", "wait 200", "QuestArea#2 OnClick", "wait 60", "StartButton OnClick", "wait 60",
            "leftButtonMessage OnClick", "wait 60", "SceneQuest StartQuestCallBack", "wait 300");
        for (int i = 0; i < 24 && !run.Scenes().Contains("SceneQuestResult"); i++)
        {
            run.Command("SceneBattleQuest GoBattleCallback", "wait 300");
        }
        run.Command("touch", "wait 30", "touch", "wait 30", "touch", "wait 30", "touch", "wait 30", "touch", "wait 30", "touch", "wait 30",
            "SceneQuestResult CloseSceneCallback", "wait 120", "SceneQuestResult CancelPlayerCallback", "wait 300");
        Assert.EndsWith("SceneQuest SceneLoading SceneBattleQuest SceneQuestResult SceneQuest", run.Scenes());

        JsonObject state = run.ServerUser();
        Assert.Contains(state["quest_history"].AsArray(), q => (int)q["quest_id"] == 4 && (int)q["status"] == 1);
        Assert.Equal((int)before["user"]["action_point"] - 4, (int)state["user"]["action_point"]);
        Assert.Equal((int)before["user"]["rupee"] + 120, (int)state["user"]["rupee"]);
        Assert.Equal((int)before["user"]["exp"] + 120, (int)state["user"]["exp"]);
        Assert.True(state["monsters"].AsArray().Count > before["monsters"].AsArray().Count);
        Assert.Equal((int)state["user"]["rupee"], SingleObject<SocialHelper>.instance.m_SocialUserData.rupee);
    }
}
