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
    readonly GameRun run = new GameRun();

    public void Dispose()
    {
        run.Dispose();
    }

    // The commands of a run as the README gives them (tests/tutorial-N.txt), up to its quit.
    static string[] Commands(string file)
    {
        string path = Path.Combine(Resources.rootPath, "..", "tests", file);
        return Array.FindAll(File.ReadAllLines(path), line => line.Trim() != "quit");
    }

    // The whole tutorial as the README's example run: lessons 1 and 2, a quit, a new start that resumes at lesson 3,
    // lessons 3 to 7 (the tutorial gacha ends it), then the returning user's way to the login bonus.
    [Fact]
    public void NewPlayerPlaysTheTutorialToTheLoginBonus()
    {
        string[] first = Commands("tutorial-1.txt");
        string log = run.Play(first[5..]);
        Assert.Contains("scene: SceneBattleQuest", log);
        Assert.Contains("scene: SceneQuestResult", log);
        Assert.Contains("request: http://127.0.0.1:8787/tutorial/count02/", log);
        Assert.Equal(2, (int)run.ServerUser()["tutorial"]);

        string[] second = Commands("tutorial-2.txt");
        run.Play();
        // The new start resumes at lesson 3: its first message and wait, then the lesson is there.
        Player.Command(second[5]);
        Player.Command(second[6]);
        Assert.NotNull(GameObject.Find("Tutorial3(Clone)"));
        foreach (string command in second[7..])
        {
            Player.Command(command);
        }
        log = run.output.ToString();
        // Every command of the second file met its button: the lessons went as it expects (lesson 5's ability acts on OK).
        Assert.DoesNotContain("no such button", log);
        foreach (int step in new[] { 3, 4, 5, 6 })
        {
            Assert.Contains("request: http://127.0.0.1:8787/tutorial/count0" + step + "/", log);
        }
        Assert.Contains("request: http://127.0.0.1:8787/tutorial/end/", log);
        Assert.Contains("request: http://127.0.0.1:8787/user/getInit/", log);
        Assert.EndsWith("SceneLoginBonus", run.Scenes());

        JsonObject state = run.ServerUser();
        Assert.True((bool)state["tutorial_end"]);
        Assert.Equal("Taro", (string)state["user"]["name"]);
        Assert.Equal(2, (int)state["user"]["sex"]);
        Assert.Equal(2, (int)state["user"]["monster_type_id"]);
        // The starter team of type 2 and the monster the tutorial gacha drew, as the game now holds them from user/getInit.
        Assert.Equal(5, state["monsters"].AsArray().Count);
        Assert.Equal(4, (int)state["monsters"][0]["monster_id"]);
        SocialHelper social = SingleObject<SocialHelper>.instance;
        Assert.Equal("Taro", social.m_SocialUserData.name);
        Assert.Equal(5, social.m_UserMonsterContainer.Count);
    }

    // Lesson 1: a name holding a word of Data/no_word is refused (the ban label shows, nothing is sent), an empty name
    // leaves OK under its mask; a good name is sent with the chosen sex and starter after HtmlEncode.
    [Fact]
    public void LessonOneRefusesBadNamesAndSendsTheChosenPlayer()
    {
        run.Play("Opening(Clone) SkipCallBack", "wait 60", "type inputPlayerName xadminx", "Tutorial1(Clone) OKCallBack", "wait 2");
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
        Assert.Contains("request: http://127.0.0.1:8787/tutorial/count01/", run.output.ToString());
        JsonObject state = run.ServerUser();
        Assert.Equal("Taro", (string)state["user"]["name"]);
        Assert.Equal(2, (int)state["user"]["sex"]);
        Assert.Equal(3, (int)state["user"]["monster_type_id"]);
        Assert.Equal(1, (int)state["tutorial"]);
        Assert.NotNull(GameObject.Find("Tutorial2(Clone)"));
    }
}
