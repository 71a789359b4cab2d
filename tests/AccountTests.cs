using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The account's jobs of the menu, typed from the Player's start: serial codes and invitations, e-mail registration and
// migration (as far as a desktop player goes), push registration, costumes.
[Collection("engine")]
public class AccountTests : IDisposable
{
    readonly GameRun run = new GameRun();

    static readonly string[] ToMyPage = { "SceneLoginBonus StartCheckMarkCallBack", "wait 60", "SceneLoginBonus MyPageCallBack", "wait 200" };
    static readonly string[] ToSerials = { "SceneUserInfo ShortcutMenuCallBack", "wait 100", "SceneMenu SerialCallBack", "wait 100" };
    const string Row = "Main/SceneManager/SceneSerialCode/m_nguiSerialList/contents/";

    public AccountTests()
    {
        run.ReturningUser();
    }

    public void Dispose()
    {
        run.Dispose();
    }

    static string[] Redeem(int row, string code)
    {
        return new[] { Row + row + "/ButtonMessage OnClick", "wait 30", "type m_commentField " + code, "SceneSerialCode m_InputSerialCallBack",
            "wait 60", "m_DialogWindow Button00CallBack", "wait 30" };
    }

    static int[] Presents(JsonObject state, int action)
    {
        return state["presents"].AsArray().Where(p => (int)p["action"] == action).Select(p => (int)p["item_type"]).ToArray();
    }

    // J23: the invitation (another user's view id) and a campaign code: their bonuses go to the present box, which the
    // next start shows.
    [Fact]
    public void InvitationAndSerialCodeGiveTheirBonus()
    {
        GameRun.Post(0, "user/setUser00/");
        GameRun.Post(2, "tutorial/end/");
        run.Play(ToMyPage.Concat(ToSerials).Concat(Redeem(1, "100000002")).Concat(Redeem(2, "KNIGHT2026")).ToArray());
        Assert.Contains("request: http://127.0.0.1:8787/invite/setId/", run.output.ToString());
        Assert.Contains("request: http://127.0.0.1:8787/serial/setBonus/", run.output.ToString());
        JsonObject state = run.ServerUser();
        Assert.Equal(100000002, (int)state["invite_view_user_id"]);
        Assert.Equal(new[] { 5, 10, 3 }, Presents(state, 6));
        Assert.Contains("\"action\":6", GameRun.Post(2, "present/get/"));

        run.Play("wait 100");
        Assert.Equal(4, SingleObject<SocialHelper>.instance.m_PresentList.Count);
    }

    // J2: the registration screen shows the view id and passcode; the address's confirmation goes on to the sign-in
    // plug-in only on a phone (the Player is a desktop player: the code's "not supported" dialog).
    [Fact]
    public void RegistrationShowsTheAccountAndAsksThePhone()
    {
        run.Play(ToMyPage.Concat(new[] { "SceneUserInfo ShortcutMenuCallBack", "wait 100", "SceneMenu RegistrationCallBack", "wait 30",
            "type m_InputComment player@example.com", "SceneMenu MailEntryCallBack", "wait 30", "m_DialogWindow Button00CallBack", "wait 30" }).ToArray());
        JsonObject user = run.ServerUser()["user"].AsObject();
        SceneMenu menu = GameObject.Find("SceneMenu").GetComponent<SceneMenu>();
        Assert.Equal(((int)user["view_user_id"]).ToString(), menu.m_UserID.text);
        Assert.Equal(((int)user["passcode"]).ToString(), menu.m_userPassCode.text);
        Assert.Equal("不支援這一款型號的流動裝置。", SingleObject<SceneManager>.instance.m_DialogWindow.m_textLeft.text);
    }

    // J25: the push id the GCM plug-in gives is sent to the server; the next start holds it.
    [Fact]
    public void PushIdIsRegistered()
    {
        run.Play(ToMyPage.Concat(new[] { "GCMEventListener OnRegistered APA91bRegId1", "wait 60" }).ToArray());
        Assert.Contains("request: http://127.0.0.1:8787/user/setRegistrationId/", run.output.ToString());
        Assert.Equal("APA91bRegId1", (string)run.ServerUser()["user"]["registration_id"]);
        run.Play("wait 100");
        Assert.Equal("APA91bRegId1", SingleObject<SocialHelper>.instance.m_SocialUserData.PushNotificationID);
    }

    // J27: a costume from the present box (the campaign code's) is worn from the costume screen; the next start wears it.
    [Fact]
    public void CostumeIsChanged()
    {
        run.Play(ToMyPage.Concat(ToSerials).Concat(Redeem(2, "KNIGHT2026")).Concat(new[] { "SceneSerialCode BackCallBack", "wait 30",
            "SceneSerialCode BackCallBack", "wait 100", "SceneUserInfo ShortcutMyPageCallBack", "wait 100" }).Concat(GameRun.TakePresents).Concat(new[] {
            "SceneUserInfo ShortcutMenuCallBack", "wait 100", "SceneMenu CostumeCallBack",
            "wait 100", "Main/SceneManager/SceneCostume/m_CostumeList/2 ButtonCallBack", "wait 60" }).ToArray());
        Assert.EndsWith("SceneMenu SceneCostume", run.Scenes());
        Assert.Contains("request: http://127.0.0.1:8787/user/setBody/", run.output.ToString());
        Assert.Equal(2, (int)run.ServerUser()["user"]["player_body_id"]);
        run.Play("wait 100");
        Assert.Equal(2, SingleObject<SocialHelper>.instance.m_SocialUserData.player_body_id);
    }

    // The rules: an id no user has is refused (nothing recorded); a serial is given once (a second entry refused, a
    // wrong code refused); an unchanged push id isn't sent again.
    [Fact]
    public void RefusalsAndRepeats()
    {
        run.Play(ToMyPage.Concat(ToSerials).Concat(Redeem(1, "999999")).Concat(new[] { "SceneSerialCode BackCallBack", "wait 30" })
            .Concat(Redeem(2, "WRONG")).Concat(Redeem(2, "KNIGHT2026")).Concat(Redeem(2, "KNIGHT2026")).ToArray());
        string output = run.output.ToString();
        Assert.Contains("\"code\":40070", output);
        Assert.Contains("\"code\":40072", output);
        Assert.Contains("\"code\":40071", output);
        JsonObject state = run.ServerUser();
        Assert.Null(state["invite_view_user_id"]);
        Assert.Equal(new[] { 10, 3 }, Presents(state, 6));

        run.Play("GCMEventListener OnRegistered APA91bRegId1", "wait 60");
        run.Play("GCMEventListener OnRegistered APA91bRegId1", "wait 60");
        Assert.DoesNotContain("setRegistrationId", run.output.ToString());
    }
}
