using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// A returning user's screens, typed from the Player's start: the login bonus, the present box, achievements and the
// over-capacity window.
[Collection("engine")]
public class MyPageTests : IDisposable
{
    readonly GameRun run = new GameRun();

    public MyPageTests()
    {
        run.ReturningUser();
    }

    public void Dispose()
    {
        run.Dispose();
    }

    static string Yesterday()
    {
        return DateTime.Now.AddHours(-4).AddDays(-1).ToString("yyyy-MM-dd");
    }

    // The first start of a day stamps the sheet and puts the stamp's reward in the present box; a second start on the
    // same day goes straight to my page; the next day stamps the next one.
    [Fact]
    public void LoginBonusStampsOnceADay()
    {
        run.Play("SceneLoginBonus StartCheckMarkCallBack", "wait 60", "SceneLoginBonus MyPageCallBack", "wait 200");
        Assert.Equal("SceneLogo SceneTitle SceneLoading SceneLoginBonus SceneMyPage", run.Scenes());
        JsonObject state = run.ServerUser();
        Assert.Equal(1, (int)state["login"]["now_stamp_number"]);
        Assert.Equal(1, (int)state["user"]["total_login_count"]);
        Assert.Single(state["presents"].AsArray());
        Assert.Single(SingleObject<SocialHelper>.instance.m_PresentList);

        run.Play("wait 200");
        Assert.Equal("SceneLogo SceneTitle SceneLoading SceneMyPage", run.Scenes());
        Assert.Single(run.ServerUser()["presents"].AsArray());

        run.EditServerUser(s => s["login"]["day"] = Yesterday());
        run.Play("SceneLoginBonus StartCheckMarkCallBack", "wait 60", "SceneLoginBonus MyPageCallBack", "wait 200");
        Assert.Contains("SceneLoginBonus", run.Scenes());
        state = run.ServerUser();
        Assert.Equal(2, (int)state["login"]["now_stamp_number"]);
        Assert.Equal(2, (int)state["user"]["total_login_count"]);
        Assert.Equal(2, state["presents"].AsArray().Count);
    }

    // My page lights its marks from what the server holds (a friend request and two mails from another user, a present),
    // shows the help dialog once, and each of its buttons and its banner leads to its screen and back.
    [Fact]
    public void MyPageShowsWhatTheServerHoldsAndLeadsToEachScreen()
    {
        Assert.Contains("\"value\":2", GameRun.Post(0, "user/setUser00/"));
        GameRun.Post(2, "tutorial/end/");
        GameRun.Post(2, "friend/request/1");
        GameRun.Post(2, "friend/sendMail/", "{\"get_mail_user_id\":1,\"mail_body\":\"Hello\"}");
        GameRun.Post(2, "friend/sendMail/", "{\"get_mail_user_id\":1,\"mail_body\":\"Again\"}");
        run.EditServerUser(s => s["quest_help_history"] = new JsonObject { ["friend_point"] = 250, ["help_user_count"] = 3 });

        run.Play("SceneLoginBonus StartCheckMarkCallBack", "wait 60", "SceneLoginBonus MyPageCallBack", "wait 200");
        SceneMyPage page = GameObject.Find("SceneMyPage").GetComponent<SceneMyPage>();
        foreach (UISprite mark in new[] { page.PresentBlinkSprite, page.FriendBlinkSprite, page.MessageBlinkSprite })
        {
            Assert.True(mark.enabled && mark.transform.parent.GetComponent<BoxCollider>().enabled);
        }
        SocialHelper social = SingleObject<SocialHelper>.instance;
        Assert.Equal(2, social.m_MailNoticeCount);
        run.Command("SceneMyPage AddFriendPointForHelp", "wait 30");
        Assert.Equal(250, social.m_SocialUserData.friend_point);
        Assert.Equal(250, (int)run.ServerUser()["user"]["friend_point"]);
        Assert.Equal(0, (int)run.ServerUser()["quest_help_history"]["friend_point"]);

        foreach (string button in new[] { "OrganizationCallBack", "StrongCallBack", "MonsterBoxCallBack", "QuestCallBack", "PresentCallBack",
            "FriendCallBack", "MessageCallBack", "AchieveCallBack" })
        {
            run.Command("SceneMyPage " + button, "wait 200", "SceneUserInfo ShortcutMyPageCallBack", "wait 200");
        }
        run.Command("m_SubBanner BannerCallBack", "wait 200", "SceneUserInfo ShortcutMyPageCallBack", "wait 200");
        Assert.EndsWith("SceneMyPage SceneLocation SceneMyPage SceneStrong SceneMyPage SceneMonsterBox SceneMyPage SceneQuest SceneMyPage "
            + "ScenePresent SceneMyPage SceneFriend SceneMyPage SceneMailBox SceneMyPage SceneAchievement SceneMyPage SceneGacha SceneMyPage", run.Scenes());
    }

    // The present box takes one present, then all the others; the server moves each into the user's state and the
    // game holds the new amounts. The book's Spirits reach three (with the Moss Golem at the latest): their book bonus's
    // formation dialog (formation 5, owned from now on).
    [Fact]
    public void PresentBoxTakesOneThenAll()
    {
        run.Play("SceneLoginBonus StartCheckMarkCallBack", "wait 60", "SceneLoginBonus MyPageCallBack", "wait 200");
        run.EditServerUser(s =>
        {
            GameServer.UserStore.AddPresent(s, 1, 4, 0, 30, 1);
            GameServer.UserStore.AddPresent(s, 1, 1, 19, 1, 1);
        });
        JsonObject before = run.ServerUser();
        int monsters = before["monsters"].AsArray().Count;
        int first = (int)before["presents"][0]["id"];
        run.Play("SceneMyPage PresentCallBack", "wait 200",
            "Main/SceneManager/ScenePresent/m_nguiPresentList/present_parent" + first + "/button OnClick", "wait 60",
            "m_DialogWindow Button00CallBack", "wait 30", "ScenePresent ListCloseCallback", "wait 30");
        Assert.Contains("request: http://127.0.0.1:8787/present/pickup/", run.output.ToString());
        Assert.Equal(2, run.ServerUser()["presents"].AsArray().Count);
        Assert.Equal(1000, (int)run.ServerUser()["user"]["rupee"]);

        run.Command("ScenePresent m_PresentReceiveAllCallback", "wait 60", "m_DialogWindow Button00CallBack", "wait 30",
            "ScenePresent ListCloseCallback", "wait 30", "ScenePresent BackCallBack", "wait 200");
        JsonObject state = run.ServerUser();
        Assert.Empty(state["presents"].AsArray());
        Assert.Equal(30, (int)state["user"]["friend_point"]);
        Assert.Equal(monsters + 1, state["monsters"].AsArray().Count);
        SocialHelper social = SingleObject<SocialHelper>.instance;
        Assert.Equal(1000, social.m_SocialUserData.rupee);
        Assert.Equal(30, social.m_SocialUserData.friend_point);
        Assert.Equal(monsters + 1, SingleObject<UserData>.instance.M_MonsterDic.Count);
        Assert.EndsWith("ScenePresent SceneMyPage", run.Scenes());
        Assert.Contains(run.output.ToString().Split('\n'), l => l.StartsWith("dialog: ■圖鑑獎勵■") && l.Contains("Spirit：3 個"));
        Assert.Contains(5, state["formations"].AsArray().Select(f => (int)f));
    }

    // With the monster box full, the box refuses a monster present before any request, and a change to the quest
    // screen shows the over window, whose buttons lead to the shop, the monster box and the power-up.
    [Fact]
    public void FullMonsterBoxRefusesAMonsterAndShowsTheOverWindow()
    {
        run.Play("SceneLoginBonus StartCheckMarkCallBack", "wait 60");
        run.EditServerUser(s =>
        {
            s["user"]["monster_max"] = 3;
            GameServer.UserStore.AddPresent(s, 1, 1, 19, 1, 1);
        });
        int present = (int)run.ServerUser()["presents"].AsArray().Last()["id"];
        run.Play("wait 200", "SceneMyPage PresentCallBack", "wait 200",
            "Main/SceneManager/ScenePresent/m_nguiPresentList/present_parent" + present + "/button OnClick", "wait 60");
        Assert.DoesNotContain("present/pickup", run.output.ToString());
        Assert.Equal(2, run.ServerUser()["presents"].AsArray().Count);

        foreach (string over in new[] { "OverExtensionCallBack", "OverSellCallBack", "OverSynthesisCallBack" })
        {
            run.Command("m_DialogWindow Button00CallBack", "wait 30", "SceneUserInfo ShortcutQuestCallBack", "wait 60", "SceneManager " + over, "wait 100");
        }
        Assert.EndsWith("ScenePresent SceneShop SceneMonsterBox SceneStrong", run.Scenes());
    }

    // Achievements reached by the user's counters are claimed one, then all; the server records the history and puts
    // each bonus in the present box; the next start's user/get shows the history.
    [Fact]
    public void AchievementsClaimOneThenAll()
    {
        run.Play("SceneLoginBonus StartCheckMarkCallBack", "wait 60");
        run.EditServerUser(s =>
        {
            s["user"]["clear_quest_count"] = 3;
            s["user"]["get_monster_count"] = 5;
        });
        run.QuestsCleared(1, 2, 3);
        int presents = run.ServerUser()["presents"].AsArray().Count;
        run.Play("wait 200", "SceneMyPage SendGetAchieveNews", "wait 100",
            "Main/SceneManager/SceneAchievement/AchieveList0/Grid/itemParentList0/AchievementItem(Clone) ButtonCallBack", "wait 60",
            "SceneAchievement receiveOKCallBack", "SceneAchievement AllReceiveCallBack", "wait 120",
            "SceneAchievement receiveOKCallBack", "SceneAchievement BackCallBack", "wait 100");
        JsonObject state = run.ServerUser();
        Assert.Equal(new[] { 1, 4, 5, 6 }, state["user"]["achieve_history_ids"].AsArray().Select(n => (int)n).ToArray());
        Assert.Equal(presents + 4, state["presents"].AsArray().Count);
        Assert.EndsWith("SceneMyPage SceneAchievement SceneMyPage", run.Scenes());

        run.Play("wait 100");
        Assert.Equal(new[] { 1, 4, 5, 6 }, SingleObject<SocialHelper>.instance.m_SocialUserData.achieve_history_ids);
    }
}
