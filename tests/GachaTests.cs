using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The gacha screen from the footer, typed from the Player's start: the list of open gachas, their detail, the draws.
[Collection("engine")]
public class GachaTests : IDisposable
{
    readonly GameRun run = new GameRun();

    public GachaTests()
    {
        run.ReturningUser();
    }

    public void Dispose()
    {
        run.Dispose();
    }

    // The stamp, my page, its new-achievements dialog (its callback opens the achievements), then the gacha screen.
    static readonly string[] ToGacha = { "SceneLoginBonus StartCheckMarkCallBack", "wait 60", "SceneLoginBonus MyPageCallBack", "wait 200",
        "m_DialogWindow Button00CallBack", "wait 100", "SceneUserInfo ShortcutGatshaCallBack", "wait 200" };

    // A gacha's button (its banner row's n-th active button), its play, the direction, then back to the list: a single
    // draw's monster detail, a ten-draw's result; a formation of the book bonus shows its dialog first.
    static string[] Draw(string button, bool ten)
    {
        return new[] { button + " OnClick", "wait 60", "SceneGacha GachaPlayCallback", "wait 300", "m_DialogWindow Button00CallBack", "wait 30",
            ten ? "GachaResult(Clone) CloseCallBack" : "SceneGacha BackCallBack", "wait 60" };
    }

    static SceneGacha Gacha()
    {
        return GameObject.Find("SceneGacha").GetComponent<SceneGacha>();
    }

    // Rows of the list (priority): first-time, rare, friend, step-up, event. The user takes 100 coins and 2500 friend
    // points from the present box, draws friend x1 and x10, rare x1 (its free ticket) and x10 (50 coins, eleven monsters
    // with the service one), a step-up (3 coins, its odds from gacha/getStepInfo) and the first-time gacha (1 coin, then
    // gone from the list); the friend ten-draw is then refused for want of points. The next start shows it all.
    [Fact]
    public void DrawsOnceAndTenTimesAndIsRefusedForWantOfPoints()
    {
        // Presents the server holds for the user (no game path gives these amounts).
        run.EditServerUser(s =>
        {
            GameServer.UserStore.AddPresent(s, 3, 5, 0, 100, 1);
            GameServer.UserStore.AddPresent(s, 3, 4, 0, 2500, 1);
        });
        int monsters = run.ServerUser()["monsters"].AsArray().Count;
        run.Play("SceneLoginBonus StartCheckMarkCallBack", "wait 60", "SceneLoginBonus MyPageCallBack", "wait 200");
        run.Command(GameRun.TakePresents);
        run.Command("m_DialogWindow Button00CallBack", "wait 100", "SceneUserInfo ShortcutGatshaCallBack", "wait 200");
        run.Command(Draw("m_GachaButtonColliders1#3", false));
        run.Command(Draw("m_GachaButtonColliders0#3", true));
        run.Command(Draw("m_GachaButtonColliders1#2", false));
        run.Command(Draw("m_GachaButtonColliders0#2", true));
        run.Command(Draw("m_GachaButtonColliders0#4", false));
        Assert.Equal("Step 1: rarity 3 to 5", Gacha().m_probabilityLabel.text);
        run.Command(Draw("m_GachaButtonColliders0#1", false));
        Assert.NotNull(GameObject.Find("GachaNewsItem"));
        run.Command("m_GachaButtonColliders0#2 OnClick", "wait 30");
        Assert.Equal("友情點數不足", Gacha().m_GachaInfoText[2].text);
        run.Command("SceneGacha BackCallBack", "wait 60");

        string output = run.output.ToString();
        foreach (int id in new[] { 1, 5, 2, 3, 6, 8 })
        {
            Assert.Contains("request: http://127.0.0.1:8787/gacha/play/" + id + "\n", output);
        }
        Assert.DoesNotContain("gacha/play/7", output);
        JsonObject state = run.ServerUser();
        JsonObject user = state["user"].AsObject();
        Assert.Equal(monsters + 1 + 10 + 1 + 11 + 1 + 1, state["monsters"].AsArray().Count);
        Assert.Equal(300, (int)user["friend_point"]);
        Assert.Equal(105 - 50 - 3 - 1, (int)user["stone_counts"]["beast_stone_count"] + (int)user["stone_counts"]["beast_stone_lite_count"]);
        Assert.Equal(0, (int)user["gacha_ticket"]["1"]);
        Assert.False((bool)user["gacha_first_flag"]);
        Assert.DoesNotContain(8, Gacha().m_GachaListManager.m_GachaListDic.Keys);

        run.Play();
        SocialUserData data = SingleObject<SocialHelper>.instance.m_SocialUserData;
        Assert.Equal(300, data.friend_point);
        Assert.Equal(51, data.user_beast_stone);
        Assert.Equal(state["monsters"].AsArray().Count, SingleObject<UserData>.instance.M_MonsterDic.Count);
    }

    // The payment rules, the game's ConsumePoint against the server's: a ten-draw spends the paid coins first, then the
    // free ones (m_PlayBeastStone) even with a free ticket held; a single rare draw takes the free ticket instead; a ticket
    // gacha its ticket, a limited gacha one of its limit (and its 5 coins) and an event gacha the event's points, the last two rows then
    // gone from the list. The game's balances after each draw are the server's.
    [Fact]
    public void EachPaymentIsSpentAsTheGameCountsIt()
    {
        // A paid coin only comes through billing (unpaid here), a premium ticket, a limit and event points through events
        // not run here.
        run.EditServerUser(s =>
        {
            s["user"]["stone_counts"] = new JsonObject { ["beast_stone_count"] = 2, ["beast_stone_lite_count"] = 60 };
            s["user"]["gacha_ticket"]["2"] = 1;
            s["user"]["gacha_limit"]["10"] = 1;
            s["raid_events"] = new JsonObject { ["3"] = new JsonObject { ["point"] = 10, ["total_point"] = 10, ["total_defeat_count"] = 0, ["chain_count"] = 0, ["last_defeat_time"] = "" } };
        });
        run.Play(ToGacha);
        // Rows: first-time, rare, friend, step-up, event, premium ticket, limited.
        run.Command(Draw("m_GachaButtonColliders0#2", true));
        SocialUserData data = SingleObject<SocialHelper>.instance.m_SocialUserData;
        Assert.Equal(new[] { 0, 12 }, new[] { data.stone_counts.beast_stone_count, data.stone_counts.beast_stone_lite_count });
        run.Command(Draw("m_GachaButtonColliders1#2", false));
        run.Command(Draw("m_GachaButtonColliders0#6", false));
        run.Command(Draw("m_GachaButtonColliders0#6", false));
        run.Command(Draw("m_GachaButtonColliders0#5", false));

        JsonObject user = run.ServerUser()["user"].AsObject();
        Assert.Equal(0, (int)user["stone_counts"]["beast_stone_count"]);
        Assert.Equal(12 - 5, (int)user["stone_counts"]["beast_stone_lite_count"]);
        Assert.Equal(12 - 5, data.user_beast_stone);
        Assert.Equal(new[] { 0, 0 }, new[] { (int)user["gacha_ticket"]["1"], (int)user["gacha_ticket"]["2"] });
        Assert.Equal(new[] { 0, 0 }, new[] { data.GetGachaTicket(1), data.GetGachaTicket(2) });
        Assert.Equal(0, (int)user["gacha_limit"]["10"]);
        Assert.Equal(0, data.GetGachaLimit(10));
        Assert.Equal(0, (int)run.ServerUser()["raid_events"]["3"]["point"]);
        Assert.Equal(0, SingleObject<SocialHelper>.instance.m_EventDataContainer[3].point);
        Assert.DoesNotContain(9, Gacha().m_GachaListManager.m_GachaListDic.Keys);
        Assert.DoesNotContain(10, Gacha().m_GachaListManager.m_GachaListDic.Keys);
    }

    // With the monster box full, a draw shows the over window before any request, and nothing is spent.
    [Fact]
    public void FullMonsterBoxShowsTheOverWindowInsteadOfADraw()
    {
        run.EditServerUser(s => s["user"]["monster_max"] = s["monsters"].AsArray().Count);
        run.Play(ToGacha);
        run.Command("m_GachaButtonColliders1#2 OnClick", "wait 30", "SceneGacha GachaPlayCallback", "wait 60");
        Assert.DoesNotContain("gacha/play", run.output.ToString());
        Assert.StartsWith("魔物欄位已到達上限，\n無法進行轉蛋。", SingleObject<SceneManager>.instance.m_OverListWindow.m_MainText.text);
        Assert.Equal(1, (int)run.ServerUser()["user"]["gacha_ticket"]["1"]);
    }
}
