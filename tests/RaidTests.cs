using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// Raids, typed from the Player's start: a boss met in a quest during the raid event (master event 3, raid 2 of the Meadow),
// fought with two friends, points counted, help asked; the shop offered without event points and coins.
[Collection("engine")]
public class RaidTests : IDisposable
{
    readonly GameRun run = new GameRun();
    const int RaidEvent = 3;
    const string Members = "Main/SceneManager/m_OverLayerEvent/RaidMemberChange(Clone)";
    const string Places = "Main/SceneManager/m_DeckListManager/m_DeckListBase/m_Contents/DeckListItem(Clone)/TeamFormation";
    const string Friends = "Main/SceneManager/m_ObjectLayerEvent/RaidFriendBoard(Clone)/m_FriendListManager/m_contents";

    public RaidTests()
    {
        run.ReturningUser();
    }

    public void Dispose()
    {
        run.Dispose();
    }

    // Users 2 and 3 ask the user for friendship and the user allows them (friend/request, friend/allow); user 3 makes its
    // second monster its leader (monsterDeck/update): each user's monster ids start at 1, and the raid's friend board tells
    // friends apart by their leader's user_monster_id.
    static void TwoFriends()
    {
        foreach (int user in new[] { 2, 3 })
        {
            GameRun.Post(0, "user/setUser00/");
            GameRun.Post(user, "tutorial/end/");
            GameRun.Post(user, "friend/request/1");
            GameRun.Post(1, "friend/allow/" + user);
        }
        JsonNode deck = JsonNode.Parse(GameRun.Post(3, "user/getInit/"))["value"]["monster_deck_old"][0];
        GameRun.Post(3, "monsterDeck/update/", new JsonObject
        {
            ["deck_number"] = 0, ["user_monsters"] = (string)deck["user_monsters"], ["leader_user_monster_id"] = 2, ["formation_id"] = 0,
        }.ToJsonString());
    }

    static JsonObject Raid(JsonObject state)
    {
        return state["raids"].AsArray().Last().AsObject();
    }

    // Quest 1 (the Meadow) from my page, played to its clear and through the result: a boss met opens the board.
    void MeadowClear()
    {
        run.Command("SceneUserInfo ShortcutQuestCallBack", "wait 200", "QuestArea#1 OnClick", "wait 60", "StartButton OnClick", "wait 60",
            "leftButtonMessage OnClick", "wait 60", "SceneQuest StartQuestCallBack", "wait 300");
        run.FightToTheResult();
    }

    // From the friend board: both friends' leaders into the team, the raid's start, its turns until the boss falls or
    // they run out (then the continue dialog's "no" and the retire), the result, back to my page. The battle's rolls
    // differ from run to run (the navigation hints draw with an unseeded System.Random); in the defence formation the
    // ten turns did 1030 to 1150 damage in the runs, in the normal formation 1040 to 1500.
    void RaidFight(bool defence)
    {
        run.Command(Friends + "/Friend_2/leftButtonMessage OnClick", "wait 30", Friends + "/Friend_3/leftButtonMessage OnClick", "wait 30",
            "SceneManager RaidFriendSelectCallBack", "wait 100",
            Members + "/m_StockMonsters0/m_SelectButton OnClick", "wait 10", Places + "/14/m_SelectButton OnClick", "wait 10",
            Members + "/m_StockMonsters1/m_SelectButton OnClick", "wait 10", Places + "/6/m_SelectButton OnClick", "wait 10",
            "SceneManager StartRaidCallBack", "wait 300");
        Assert.EndsWith("SceneLoading SceneBattleQuest", run.Scenes());
        if (defence)
        {
            // The battle menu, opened and closed first, leaves the fight's end a Miss (an abort would send no damage).
            run.Command("SceneBattleQuest OpenMenu", "wait 30", "SceneBattleQuest CloseMenu", "wait 30", "SceneBattleQuest DefenceFormationCallback", "wait 60");
        }
        for (int i = 0; i < 12 && !run.Scenes().EndsWith("SceneQuestResult"); i++)
        {
            run.Command("SceneBattleQuest GoBattleCallback", "wait 300");
        }
        if (!run.Scenes().EndsWith("SceneQuestResult"))
        {
            run.Command("m_DialogWindow Button01CallBack", "wait 60", "SceneBattleQuest ExitBattleQuestCallBack", "wait 300");
        }
        run.Command("touch", "wait 30", "touch", "wait 30", "touch", "wait 30", "touch", "wait 30", "touch", "wait 30", "touch", "wait 30",
            "SceneQuestResult CloseSceneCallback", "wait 300");
        Assert.EndsWith("SceneBattleQuest SceneQuestResult SceneMyPage", run.Scenes());
    }

    // Quest 1 (the Meadow) cleared during the raid event meets raid 2; left (my page's raid list, its escape), the next
    // clear meets a new boss. The fight, from that board in the same session, takes both friends' leaders into the team;
    // the raid's loading runs its script (NGUIRaidLoading2: its stones rise); the raid battle, in the defence formation,
    // runs out of turns (a Miss): raid/end lowers the boss's HP by the damage and counts the points (damage times
    // point_rate, plus the first-battle bonus), which the game adds to the event info it holds; one event point is spent.
    // Help asked of both friends shows the boss in their raid lists. A second fight, in the normal formation, defeats the
    // boss: the game sends all the HP the boss has lost, and the points are this fight's own damage (the HP the boss had
    // left) plus the defeat bonus.
    [Fact]
    public void RaidBossMetFoughtAndHelpAsked()
    {
        TwoFriends();
        run.Play("SceneLoginBonus StartCheckMarkCallBack", "wait 60", "SceneLoginBonus MyPageCallBack", "wait 200");
        MeadowClear();
        JsonObject left = Raid(run.ServerUser());
        Assert.Equal(2, (int)left["raid_id"]);
        run.Command("SceneManager RaidCloseCallBack", "wait 200", "SceneManager RaidCallBack", "wait 100", "RightButton#1 OnClick", "wait 60",
            "m_DialogWindow Button00CallBack", "wait 60", "SceneManager RaidCloseCallBack", "wait 100");
        Assert.True((bool)Raid(run.ServerUser())["escape"]);
        MeadowClear();
        JsonObject met = Raid(run.ServerUser());
        Assert.NotEqual((int)left["encount_id"], (int)met["encount_id"]);
        Assert.Equal(1500, (int)met["active_hp"]);

        // Right away, from the quest screen's board on the boss (the quest's start has turned the team list off).
        run.Command("SceneManager RaidChallengeButton", "wait 100");
        RaidFight(true);
        Assert.DoesNotContain("no class named NGUIRaidLoading", run.output.ToString());
        NGUIRaidLoading2 loading = (NGUIRaidLoading2)UnityEngine.Object.FindObjectOfType(typeof(NGUIRaidLoading2));
        Assert.Equal(196f, loading.transform.Find("stoneA").localPosition.y);

        JsonObject state = run.ServerUser();
        JsonObject fought = Raid(state);
        int damage = 1500 - (int)fought["active_hp"];
        Assert.InRange(damage, 1, 1499);
        JsonNode points = state["raid_events"][RaidEvent.ToString()];
        Assert.Equal(damage + 500, (int)points["total_point"]);
        Assert.Equal(2, (int)state["user"]["event_point"]);
        SocialUserEventData held = SingleObject<SocialHelper>.instance.m_EventDataContainer[RaidEvent];
        Assert.Equal((int)points["total_point"], held.total_point);

        run.Command("SceneManager RaidHelpCallBack", "wait 60", "m_DialogWindow Button00CallBack", "wait 30");
        Assert.Equal(new[] { 2, 3 }, Raid(run.ServerUser())["help"].AsArray().Select(id => (int)id));
        string list = GameRun.Post(2, "raid/getList/", "{\"event_id\":\"3\"}");
        Assert.Contains("\"encount_id\":" + (int)fought["encount_id"], list);

        // No event point and no coins (set in the server's state: no short game path spends them all): the fight button
        // offers the shop, and its "yes" opens it.
        run.EditServerUser(s => { s["user"]["event_point"] = 0; s["user"]["stone_counts"]["beast_stone_lite_count"] = 0; });
        run.Play("SceneManager RaidCallBack", "wait 100", "LeftButton#1 OnClick", "wait 60", "m_DialogWindow Button00CallBack", "wait 200");
        Assert.EndsWith("SceneMyPage SceneShop", run.Scenes());

        // The event point given back (as the shop's refill would), the second fight from my page's raid list.
        run.EditServerUser(s => s["user"]["event_point"] = 1);
        run.Play("SceneManager RaidCallBack", "wait 100", "LeftButton#1 OnClick", "wait 60");
        RaidFight(false);
        state = run.ServerUser();
        JsonObject defeated = Raid(state);
        Assert.Equal(0, (int)defeated["active_hp"]);
        Assert.Equal(1500, (int)defeated["party"][0]["damage_amount"]);
        Assert.Equal(damage + 500 + (1500 - damage) + 100, (int)state["raid_events"][RaidEvent.ToString()]["total_point"]);
    }

    // The chain's time limit (RaidChainCtrl's timer): the last defeat plus the duration of the raid_chain_rate row with the
    // highest chain count not above the chain (event 3: 600 s from 1, 300 s from 3); no row, the time now.
    [Fact]
    public void RaidChainLimitTime()
    {
        run.Play();
        MasterRaidData master = new MasterRaidData();
        DateTime last = new DateTime(2026, 1, 1, 12, 0, 0);
        Assert.Equal(last.AddSeconds(600), master.GetChainLimitTime(RaidEvent, 1, last));
        Assert.Equal(last.AddSeconds(600), master.GetChainLimitTime(RaidEvent, 2, last));
        Assert.Equal(last.AddSeconds(300), master.GetChainLimitTime(RaidEvent, 7, last));
        Assert.True(master.GetChainLimitTime(RaidEvent, 0, last) > DateTime.Now.AddSeconds(-5));
    }

    // The raid points as the game shows them: the raid battle's top menu shows the raid point (the HP the boss and its parts
    // lost) times the raid level's point_rate, floored, and no negative turn count; the continue dialog's first-battle
    // bonus is the raid level's raid_status row, 1 without one.
    [Fact]
    public void RaidPointsShown()
    {
        run.Play();
        MasterRaidData master = new MasterRaidData();
        MasterRaidData.s_RaidContents level2 = master.m_GetRaidDataContents(1, 2);
        Assert.Equal(1.2f, level2.status.point_rate);
        Assert.Equal(700, master.m_GetRaidFirstBonusPoint(1, 2));
        Assert.Equal(1, master.m_GetRaidFirstBonusPoint(3, 2));

        SingleObject<BattleQuestManager>.instance._RaidContents = level2;
        BattleQuestManager._LocalRaidData.active_raid_point = 251;
        BattleQuestManager._LocalRaidData.turn = -2;
        SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo = new SocialRaidQuestInfo();
        TopMenuCtrl menu = new GameObject("TopMenu").AddComponent<TopMenuCtrl>();
        menu.m_RaidPointLabel = new GameObject("m_RaidPointLabel").AddComponent<UILabel>();
        menu.m_RaidTurnLabel = new GameObject("m_RaidTurnLabel").AddComponent<UILabel>();
        run.Command("wait 1");
        Assert.Equal("301", menu.m_RaidPointLabel.text);
        Assert.Equal("0", menu.m_RaidTurnLabel.text);
        BattleQuestManager._LocalRaidData = new LocalRaidData.s_RaidData();
    }
}
