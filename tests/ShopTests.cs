using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The shop, typed from the Player's start: coin products and billing, restore, expansions and refills paid in coins.
[Collection("engine")]
public class ShopTests : IDisposable
{
    readonly GameRun run = new GameRun();

    public ShopTests()
    {
        run.ReturningUser();
        run.Play("SceneLoginBonus StartCheckMarkCallBack", "wait 60", "SceneLoginBonus MyPageCallBack", "wait 200");
    }

    public void Dispose()
    {
        GoogleIAB.testPurchases.Clear();
        GoogleIAB.unbindService();
        run.Dispose();
    }

    const string Ok = "m_DialogWindow Button00CallBack";

    static SocialUserData User()
    {
        return SingleObject<SocialHelper>.instance.m_SocialUserData;
    }

    static string Dialog()
    {
        NGUIPopUpWindow window = SingleObject<SceneManager>.instance.m_DialogWindow;
        return window.m_text.gameObject.active ? window.m_text.text : window.m_textLeft.text;
    }

    // Presses a shop button of a tab (its confirm dialog's OK calls the shop's selecter); the dialog that follows.
    string Buy(string tab, string button)
    {
        run.Command("SceneShop " + tab, "wait 30", button + " OnClick", "wait 30", Ok, "wait 60");
        return Dialog();
    }

    // Commands run with the engine's log (Debug.Log, LogError: the console) kept; that log.
    string Logged(params string[] commands)
    {
        var log = new System.IO.StringWriter();
        System.IO.TextWriter output = Console.Out, error = Console.Error;
        Console.SetOut(log);
        Console.SetError(log);
        try
        {
            run.Command(commands);
        }
        finally
        {
            Console.SetOut(output);
            Console.SetError(error);
        }
        return log.ToString();
    }

    static void Coins(JsonObject state, int paid, int free)
    {
        Assert.Equal(paid, (int)state["user"]["stone_counts"]["beast_stone_count"]);
        Assert.Equal(free, (int)state["user"]["stone_counts"]["beast_stone_lite_count"]);
    }

    // Billing answers unpaid and restore has nothing; 300 coins taken from a present pay a monster box expansion and a
    // refill of action points (100 each); the next start's user/get shows the new limit, the points and the coins.
    [Fact]
    public void BuyRestoreExpandAndRefillFromPresentCoins()
    {
        // Set-up: the server holds a present of 300 (free) coins for the user, who has spent 7 action points.
        run.EditServerUser(s =>
        {
            GameServer.UserStore.AddPresent(s, 1, 7, 0, 300, 1);
            s["user"]["action_point"] = 3;
        });
        string output = run.Play(GameRun.TakePresents.Concat(new[] { "SceneUserInfo ShortcutShopCallBack", "wait 200", "stone_001 OnClick", "wait 30",
            "SceneShop RestoreCallBack", "wait 30", Ok, "wait 30" }).ToArray());
        Assert.EndsWith("SceneShop", run.Scenes());
        Assert.DoesNotContain("paymentGoogle", output);
        string log = Logged("SceneShop LegalCallback", "SceneShop AttentionCallback");
        Assert.Contains("OpenURL: http://127.0.0.1:8787/webview/commercial?pf=2", log);
        Assert.Contains("OpenURL: http://127.0.0.1:8787/webview/funds?pf=2", log);
        Coins(run.ServerUser(), 0, 305);

        Assert.Equal("已進行擴充。", Buy("ExpansionTabCallBack", "ExMonsterBox"));
        Assert.Equal("回復了行動力", Buy("RecoveryTabCallBack", "RecoverAction"));
        JsonObject state = run.ServerUser();
        Assert.Equal(55, (int)state["user"]["monster_max"]);
        Assert.Equal(10, (int)state["user"]["action_point"]);
        Coins(state, 0, 105);

        run.Play("wait 30");
        Assert.Equal(55, User().monster_max);
        Assert.Equal(10, User().action_point);
        Assert.Equal(105, User().user_beast_stone);
    }

    // Each expansion adds 5 and each refill fills the points, for 100 coins; fewer than 100 is the server's refusal, none
    // the shop's own, full points need no refill, a box at its limit (200) can't be pressed; a paid purchase (the test's
    // own billing) adds the product's coins as paid coins, an unpaid one shows the cancel and adds none.
    [Fact]
    public void PricesLimitsAndRefusals()
    {
        run.Play("SceneUserInfo ShortcutShopCallBack", "wait 200");
        Assert.Equal("Not enough to pay for this.", Buy("ExpansionTabCallBack", "ExMonsterBox"));
        Assert.True(SingleObject<SceneManager>.instance.m_DialogWindow.transform.GetChild(0).gameObject.active);
        run.Command(Ok, "wait 30");
        Assert.False(SingleObject<SceneManager>.instance.m_DialogWindow.transform.GetChild(0).gameObject.active);
        Assert.Equal("行動力已經回復。", Buy("RecoveryTabCallBack", "RecoverAction"));
        Assert.DoesNotContain("cureActionPoint", run.output.ToString());
        Assert.Equal(50, (int)run.ServerUser()["user"]["monster_max"]);
        Coins(run.ServerUser(), 0, 5);

        // Set-up: no coins left.
        run.EditServerUser(s => s["user"]["stone_counts"]["beast_stone_lite_count"] = 0);
        run.Play("SceneUserInfo ShortcutShopCallBack", "wait 200");
        Assert.Equal("魔獸幣不足", Buy("ExpansionTabCallBack", "ExItemBox"));
        Assert.DoesNotContain("upItem", run.output.ToString());

        // Set-up: 300 coins, spent event points, a monster box at the shop's limit.
        run.EditServerUser(s =>
        {
            s["user"]["stone_counts"]["beast_stone_lite_count"] = 300;
            s["user"]["event_point"] = 0;
            s["user"]["monster_max"] = 200;
        });
        run.Play("SceneUserInfo ShortcutShopCallBack", "wait 200");
        Assert.Equal("已進行擴充。", Buy("ExpansionTabCallBack", "ExItemBox"));
        Assert.Equal("已進行擴充。", Buy("ExpansionTabCallBack", "ExFriendLimit"));
        Assert.False(GameObject.Find("ExMonsterBox").GetComponent<BoxCollider>().enabled);
        Assert.Equal("回復了突擊點數", Buy("RecoveryTabCallBack", "RecoverStamina"));
        JsonObject state = run.ServerUser();
        Assert.Equal(55, (int)state["user"]["item_max"]);
        Assert.Equal(25, (int)state["user"]["friend_limit"]);
        Assert.Equal(3, (int)state["user"]["event_point"]);
        Coins(state, 0, 0);
        Assert.Equal(0, User().user_beast_stone);
        Assert.Equal(55, User().item_max);

        GoogleIAB.init("test");
        run.Command("SceneShop BuyTabCallBack", "wait 30", "stone_001 OnClick", "wait 30");
        Assert.Equal("已取消購買", Dialog());
        run.Command(Ok, "wait 30");
        Assert.All(GameObject.Find("SceneShop").GetComponentsInChildren<BoxCollider>(), c => Assert.True(c.enabled));
        GoogleIAB.testPurchases.Add(new GooglePurchase { productId = "stone_006", originalJson = "{\"productId\":\"stone_006\"}", signature = "s" });
        run.Command("stone_006 OnClick", "wait 60");
        Assert.Equal("購買了6個魔獸幣。", Dialog());
        Assert.Empty(GoogleIAB.testPurchases);
        Coins(run.ServerUser(), 6, 0);
        Assert.Equal(6, User().stone_counts.beast_stone_count);
    }
}
