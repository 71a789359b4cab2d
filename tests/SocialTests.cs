using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// Friends, mail, the menu and its web pages, typed from the Player's start as user 1; users 2 and 3 are other players
// whose own requests go to the server as their game sends them.
[Collection("engine")]
public class SocialTests : IDisposable
{
    readonly GameRun run = new GameRun();

    const string ToMyPage = "SceneLoginBonus StartCheckMarkCallBack|wait 60|SceneLoginBonus MyPageCallBack|wait 200";
    const string FriendRow = "Main/SceneManager/SceneFriend/M_nguiFriendListManager/m_contents/Friend_";
    const string MailRow = "Main/SceneManager/SceneMailBox/listContents/MailItem/Board/";

    public SocialTests()
    {
        run.ReturningUser();
        foreach (int user in new[] { 2, 3 })
        {
            GameRun.Post(0, "user/setUser00/");
            GameRun.Post(user, "tutorial/end/");
        }
    }

    public void Dispose()
    {
        run.Dispose();
    }

    JsonObject Server(int user)
    {
        return JsonNode.Parse(File.ReadAllText(Path.Combine(run.dir, "server", "user_" + user + ".json"))).AsObject();
    }

    static int[] Ids(JsonObject state, string key)
    {
        return state[key].AsArray().Select(n => (int)n).ToArray();
    }

    static string Dialog()
    {
        return SingleObject<SceneManager>.instance.m_DialogWindow.m_text.text;
    }

    static SocialHelper Social
    {
        get { return SingleObject<SocialHelper>.instance; }
    }

    // J15: requests from users 2 and 3 wait in the Approval tab; user 1 allows 2 and denies 3, so 2 is a friend on both
    // sides and in the next user/getInit (no longer a guest); 3 is found by view id and asked again; the friend is deleted on both sides.
    [Fact]
    public void FriendsAllowedDeniedRequestedAndDeleted()
    {
        GameRun.Post(2, "friend/request/1");
        GameRun.Post(3, "friend/request/1");
        run.Play((ToMyPage + "|SceneMyPage FriendCallBack|wait 200|SceneFriend TabApprovalCallBack|wait 30|"
            + FriendRow + "2/leftButtonMessage OnClick|wait 30|SceneFriend FriendChangeExecute|wait 60|m_DialogWindow Button00CallBack|wait 30|"
            + FriendRow + "3/rightButtonMessage OnClick|wait 30|SceneFriend FriendChangeExecute|wait 60|m_DialogWindow Button00CallBack|wait 30").Split('|'));
        Assert.Equal(new[] { 2 }, Ids(Server(1), "friends"));
        Assert.Equal(new[] { 1 }, Ids(Server(2), "friends"));
        Assert.Empty(Ids(Server(1), "friend_pending"));

        run.Play("SceneMyPage FriendCallBack", "wait 200", "SceneFriend TabSearchCallBack", "wait 30", "type ID 100000003", "SearchButton OnClick",
            "wait 60", "SceneFriend FriendChangeExecute", "wait 60", "m_DialogWindow Button00CallBack", "wait 30", "SceneFriend TabFriendCallBack", "wait 30");
        Assert.Equal(new[] { 2 }, Social.m_FriendList.Keys.ToArray());
        Assert.Equal(new[] { 3 }, Social.m_GuestList.Keys.ToArray());
        Assert.Equal(new[] { 1 }, Ids(Server(3), "friend_pending"));

        run.Command(FriendRow + "2/rightButtonMessage OnClick", "wait 30", "SceneFriend FriendChangeExecute", "wait 60");
        Assert.Contains("request: http://127.0.0.1:8787/friend/delete/2", run.output.ToString());
        Assert.Empty(Ids(Server(1), "friends"));
        Assert.Empty(Ids(Server(2), "friends"));
        Assert.Empty(Social.m_FriendList);
    }

    // The search takes a view id: a word or 0 is refused by the screen, an id no user has is answered as none.
    [Fact]
    public void SearchRefusesAWordZeroAndAnUnknownId()
    {
        run.Play((ToMyPage + "|SceneMyPage FriendCallBack|wait 200|SceneFriend TabSearchCallBack|wait 30").Split('|'));
        foreach (var (typed, dialog) in new[] { ("abc", "好友ID不正確。"), ("0", "請輸入好友的ID。"), ("555", "找不到該用戶。") })
        {
            run.Command("type ID " + typed, "SearchButton OnClick", "wait 60");
            Assert.Equal(dialog, Dialog());
            run.Command("m_DialogWindow Button00CallBack", "wait 30");
        }
        Assert.DoesNotContain("/user/search/abc", run.output.ToString());
        Assert.DoesNotContain("/user/search/0/", run.output.ToString());
        Assert.Contains("/user/search/555/", run.output.ToString());
    }

    // J16: user 2's mail shows in All and Friend (not Conduct), is read (its mark kept), answered and deleted.
    [Fact]
    public void MailReadAnsweredAndDeleted()
    {
        GameRun.Post(2, "friend/request/1");
        GameRun.Post(1, "friend/allow/2");
        GameRun.Post(2, "friend/sendMail/", "{\"get_mail_user_id\":1,\"mail_body\":\"Hello\"}");
        run.Play((ToMyPage + "|SceneMyPage MessageCallBack|wait 200|SceneMailBox FrienTabCallBack|wait 30").Split('|'));
        NGUIMailBase mail = GameObject.Find("SceneMailBox").GetComponent<SceneMailBox>().m_mail.Single();
        Assert.True(mail.gameObject.active);
        run.Command("SceneMailBox ConductTabCallBack", "wait 30");
        Assert.False(mail.gameObject.active);
        run.Command("SceneMailBox AllTabCallBack", "wait 30", MailRow + "OpenButton OnClick", "wait 30");
        Assert.True(SingleObject<SystemPlayerPrefs>.instance.m_LoadMailCheck(mail.m_mail_id));

        run.Command("SceneMailBox ReplyCallBack", "wait 30", "type m_comment Hi back", "SendFriendMail(Clone) SendMailCallBack", "wait 30",
            "m_DialogWindow Button00CallBack", "wait 60", "m_DialogWindow Button00CallBack", "wait 30",
            MailRow + "DeleteButton OnClick", "wait 30", "m_DialogWindow Button00CallBack", "wait 60");
        Assert.Equal("Hi back", (string)Server(2)["mail"][0]["detail"]);
        Assert.Equal(1, (int)Server(2)["mail"][0]["user_id"]);
        Assert.Empty(Server(1)["mail"].AsArray());
        run.Play("wait 30");
        Assert.Empty(Social.m_MailData);
    }

    // A mail deleted in the Friend tab: the friend mail left moves up to the tab's first row, past the official notice
    // (a mail of no user) that the tab hides.
    [Fact]
    public void MailDeletedInTheFriendTabLeavesNoGap()
    {
        GameRun.Post(2, "friend/request/1");
        GameRun.Post(1, "friend/allow/2");
        run.EditServerUser(s => s["mail"].AsArray().Add(new JsonObject { ["id"] = 900, ["user_id"] = 99, ["detail"] = "Notice", ["created"] = "2026-01-01 00:00:00" }));
        GameRun.Post(2, "friend/sendMail/", "{\"get_mail_user_id\":1,\"mail_body\":\"One\"}");
        GameRun.Post(2, "friend/sendMail/", "{\"get_mail_user_id\":1,\"mail_body\":\"Two\"}");
        run.Play((ToMyPage + "|SceneMyPage MessageCallBack|wait 200|SceneMailBox FrienTabCallBack|wait 30").Split('|'));
        SceneMailBox box = GameObject.Find("SceneMailBox").GetComponent<SceneMailBox>();
        Assert.Equal(3, box.m_mail.Count);

        run.Command(MailRow + "DeleteButton#1 OnClick", "wait 30", "m_DialogWindow Button00CallBack", "wait 60");
        Assert.Equal(2, box.m_mail.Count);
        Assert.Equal(180f, box.m_mail.Single(m => m.gameObject.active).transform.localPosition.y);
    }

    // A mail over 250 characters or with a word of Data/no_word isn't sent; a name with such a word isn't asked for.
    [Fact]
    public void MailLengthAndNgWordsAreRefused()
    {
        GameRun.Post(2, "friend/request/1");
        GameRun.Post(1, "friend/allow/2");
        run.Play((ToMyPage + "|SceneMyPage FriendCallBack|wait 200|" + FriendRow + "2/leftButtonMessage OnClick|wait 30|SceneFriend SendMailCallBack|wait 30").Split('|'));
        run.Command("type m_comment " + new string('a', 251), "SendFriendMail(Clone) SendMailCallBack", "wait 30");
        Assert.Equal("超過了可發送文字的數目限制。", Dialog());
        run.Command("m_DialogWindow Button00CallBack", "wait 30", "type m_comment you admin", "SendFriendMail(Clone) SendMailCallBack", "wait 30");
        Assert.True(GameObject.Find("SendFriendMail(Clone)").GetComponent<NGUISendFriendMail>().m_banWord.enabled);
        run.Command("type m_comment " + new string('a', 250), "SendFriendMail(Clone) SendMailCallBack", "wait 30", "m_DialogWindow Button00CallBack", "wait 60");
        Assert.Equal(250, ((string)Server(2)["mail"].AsArray().Single()["detail"]).Length);

        run.Command("SceneUserInfo ShortcutMenuCallBack", "wait 200", "SceneMenu ProfileCallBack", "wait 60", "type inputName admin",
            "m_profile NameOKCallBack", "wait 30");
        Assert.Equal("[FF0000]含有不能使用的字詞。", Dialog());
        Assert.DoesNotContain("/user/editName/", run.output.ToString());
    }

    // J22: the profile's name and comment, the options (sound, music, push, the opening, the book repair), the credits
    // and the menu's screens; the next user/get shows the new name and comment.
    [Fact]
    public void MenuProfileAndOptionsSet()
    {
        run.Play((ToMyPage + "|SceneUserInfo ShortcutMenuCallBack|wait 200|SceneMenu ProfileCallBack|wait 60|type inputName Alice|m_profile NameOKCallBack|wait 30|"
            + "m_DialogWindow Button00CallBack|wait 60|type inputComment I like dragons|m_profile CommentOKCallBack|wait 30|m_DialogWindow Button00CallBack|wait 60|"
            + "SceneMenu BackCallBack|wait 30|SceneMenu OptionCallBack|wait 30|m_Option SEOFFCallBack|m_Option BGMOFFC1llBack|m_Option PushInfoOFFCallBack|wait 30|"
            + "m_Option OpeningCallBack|wait 30|Opening(Clone) SkipCallBack|wait 60|m_Option RestoreCallBack|wait 30|m_DialogWindow Button00CallBack|wait 60|"
            + "SceneMenu BackCallBack|wait 30|SceneMenu CreditCallBack|wait 30|SceneMenu BackCallBack|wait 30|"
            + "SceneMenu FriendCallBack|wait 200|SceneFriend BackCallBack|wait 200|SceneMenu MailBoxCallBack|wait 200|SceneMailBox BackCallBack|wait 200|"
            + "SceneMenu LibraryCallBack|wait 200|SceneUserInfo ShortcutMenuCallBack|wait 200|SceneMenu AchieveCallBack|wait 200").Split('|'));
        Assert.EndsWith("SceneMenu SceneFriend SceneMenu SceneMailBox SceneMenu SceneMonsterBook SceneMenu SceneAchievement", run.Scenes());
        JsonObject state = run.ServerUser();
        Assert.Equal("Alice", (string)state["user"]["name"]);
        Assert.Equal("I like dragons", (string)state["user"]["comment"]);
        Assert.Equal(0, (int)state["push_flag"]);
        Assert.Contains("request: http://127.0.0.1:8787/monster/getBook/", run.output.ToString());
        Assert.False(SystemAudio.playSE || SystemAudio.playBGM);
        SystemPlayerPrefs prefs = SingleObject<SystemPlayerPrefs>.instance;
        Assert.False(prefs.m_LoadButtonSound() || prefs.PushNotificationFlag);

        run.Play("wait 30");
        Assert.Equal("Alice", Social.m_SocialUserData.name);
        Assert.Equal("I like dragons", Social.m_SocialUserData.comment);
    }

    // J24: the menu's web pages reach the output (the engine's log, where OpenURL goes) with their full URLs, under
    // web_root or outside it.
    [Fact]
    public void MenuWebPagesPrinted()
    {
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            run.Play((ToMyPage + "|SceneUserInfo ShortcutMenuCallBack|wait 200|SceneMenu NewsCallBack|SceneMenu SupportCallBack|"
                + "SceneMenu RegistrationCallBack|wait 30|SceneMenu AgreementCallBack|SceneMenu PrivacyPolicyCallBack|SceneMenu BackCallBack|wait 30").Split('|'));
        }
        finally
        {
            Console.SetOut(console);
        }
        string output = log.ToString();
        foreach (string url in new[] { "http://www.publisher.example/MonsterTakt/news/noticeapp.aspx", "http://www.publisher.example/MonsterTakt",
            "http://127.0.0.1:8787/webview/helpEtc", "http://127.0.0.1:8787/webview/policy" })
        {
            Assert.Contains("OpenURL: " + url + "\n", output);
        }
    }
}
