using System;
using System.IO;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The new player's tutorial, typed from the Player's start as a player runs it.
[Collection("engine")]
public class TutorialTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "tutorial-test-" + Guid.NewGuid().ToString("N"));
    readonly Microsoft.AspNetCore.Builder.WebApplication server;
    readonly StringWriter output = new StringWriter();

    public TutorialTests()
    {
        server = GameServer.Program.Create(8787, Path.Combine(dir, "server"));
        server.StartAsync().Wait();
    }

    public void Dispose()
    {
        server.StopAsync().Wait();
        EngineLoop.Reset();
    }

    // The start up to the first lesson, then the given commands.
    string Play(params string[] commands)
    {
        EngineLoop.Reset();
        output.GetStringBuilder().Clear();
        Player.Out = output;
        Player.Start(Path.Combine(dir, "game"));
        foreach (string command in new[] { "wait 60", "SceneLogo m_SceneEnd SceneTitle", "wait 60", "SceneTitle StartCallBack", "wait 300" })
        {
            Player.Command(command);
        }
        foreach (string command in commands)
        {
            Player.Command(command);
        }
        return output.ToString();
    }

    JsonObject ServerUser()
    {
        return JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "server", "user_1.json"))).AsObject();
    }

    // Lesson 1: a name holding a word of Data/no_word is refused (the ban label shows, nothing is sent), an empty name
    // leaves OK under its mask; a good name is sent with the chosen sex and starter after HtmlEncode.
    [Fact]
    public void LessonOneRefusesBadNamesAndSendsTheChosenPlayer()
    {
        Play("Opening(Clone) SkipCallBack", "wait 60", "type inputPlayerName xadminx", "Tutorial1(Clone) OKCallBack", "wait 2");
        Tutorial1 lesson = GameObject.Find("Tutorial1(Clone)").GetComponent<Tutorial1>();
        Assert.Equal(Tutorial1.MODE.SECTION102, lesson.mode);
        Assert.True(lesson.banLabel.enabled);

        Player.Command("type inputPlayerName");
        Player.Run(2);
        Assert.Equal(0f, lesson.okMaskSprite.transform.localPosition.y);

        Player.Command("type inputPlayerName <Taro>");
        Player.Run(2);
        Assert.Equal(-2000f, lesson.okMaskSprite.transform.localPosition.y);
        foreach (string command in new[] { "Tutorial1(Clone) OKCallBack", "wait",
            "Tutorial1(Clone) CharacterSelectCallback", "Tutorial1(Clone) OKCallBack", "wait", "Tutorial1(Clone) SelectMonster03CallBack",
            "wait", "Tutorial1(Clone) OKCallBack", "wait", "Tutorial1(Clone) OKCallBack", "wait 120" })
        {
            Player.Command(command);
        }
        Assert.Contains("request: http://127.0.0.1:8787/tutorial/count01/", output.ToString());
        JsonObject state = ServerUser();
        Assert.Equal("Taro", (string)state["user"]["name"]);
        Assert.Equal(2, (int)state["user"]["sex"]);
        Assert.Equal(3, (int)state["user"]["monster_type_id"]);
        Assert.Equal(1, (int)state["tutorial"]);
        Assert.NotNull(GameObject.Find("Tutorial2(Clone)"));
    }
}
