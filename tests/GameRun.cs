using System;
using System.IO;
using System.Net.Http;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;

// A game run from the Player's start against the server stand-in, in a folder of its own.
public class GameRun : IDisposable
{
    public readonly string dir = Path.Combine(Path.GetTempPath(), "game-run-" + Guid.NewGuid().ToString("N"));
    public readonly StringWriter output = new StringWriter();
    readonly Microsoft.AspNetCore.Builder.WebApplication server;

    public GameRun()
    {
        server = GameServer.Program.Create(8787, Path.Combine(dir, "server"));
        server.StartAsync().Wait();
    }

    public void Dispose()
    {
        server.StopAsync().Wait();
        EngineLoop.Reset();
    }

    // The start up to the first screen after SceneLoading, then the given commands; the output of this start.
    public string Play(params string[] commands)
    {
        EngineLoop.Reset();
        // A new start is a new process: the game's icon sheets, kept in statics, aren't loaded yet.
        SceneManager.g_MonsterSheet.Clear();
        SceneManager.g_PlayerSheet.Clear();
        SceneManager.g_mPlayerSheet.Clear();
        SceneManager.g_ItemSheet = SceneManager.g_CostumeSheet = SceneManager.g_RaidSheet = null;
        output.GetStringBuilder().Clear();
        Player.Out = output;
        Player.Start(Path.Combine(dir, "game"));
        foreach (string command in new[] { "wait 60", "SceneLogo m_SceneEnd SceneTitle", "wait 60", "SceneTitle StartCallBack", "wait 300" })
        {
            Player.Command(command);
        }
        Command(commands);
        return output.ToString();
    }

    public void Command(params string[] commands)
    {
        foreach (string command in commands)
        {
            Player.Command(command);
        }
    }

    // From my page: every present taken from the present box, then back to my page.
    public static readonly string[] TakePresents = { "SceneMyPage PresentCallBack", "wait 200", "ScenePresent m_PresentReceiveAllCallback",
        "wait 60", "m_DialogWindow Button00CallBack", "wait 30", "ScenePresent ListCloseCallback", "wait 30", "ScenePresent BackCallBack", "wait 200" };

    // A user whose tutorial has ended: registered by the game's start, the tutorial ended on the server.
    public void ReturningUser()
    {
        Play();
        Post(1, "tutorial/end/");
    }

    // A request of another user to the server, as the game sends it: the token and the JSON of its params.
    public static string Post(int userId, string path, string data = null)
    {
        var fields = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>
        {
            new System.Collections.Generic.KeyValuePair<string, string>("token", "{\"user_id\":" + userId + ",\"token\":\"debug\"}"),
        };
        if (data != null)
        {
            fields.Add(new System.Collections.Generic.KeyValuePair<string, string>("data", data));
        }
        using (var client = new HttpClient())
        {
            return client.PostAsync("http://127.0.0.1:8787/" + path, new FormUrlEncodedContent(fields)).Result.Content.ReadAsStringAsync().Result;
        }
    }

    public JsonObject ServerUser()
    {
        return JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "server", "user_1.json"))).AsObject();
    }

    // Sets up the server's state for a run, between starts (the server reads the user's state file per request).
    public void EditServerUser(Action<JsonObject> edit)
    {
        JsonObject state = ServerUser();
        edit(state);
        File.WriteAllText(Path.Combine(dir, "server", "user_1.json"), state.ToJsonString());
    }

    // Sets up the quests the user has cleared.
    public void QuestsCleared(params int[] quests)
    {
        EditServerUser(s =>
        {
            foreach (int quest in quests)
            {
                s["quest_history"].AsArray().Add(new JsonObject { ["quest_id"] = quest, ["status"] = 1 });
            }
        });
    }

    // Presses go until the quest's battle ends (it is random), then goes on from the result to the quest screen.
    public void FightToTheResult()
    {
        for (int i = 0; i < 24 && !Scenes().EndsWith("SceneQuestResult"); i++)
        {
            Command("SceneBattleQuest GoBattleCallback", "wait 300");
        }
        Command("touch", "wait 30", "touch", "wait 30", "touch", "wait 30", "touch", "wait 30", "touch", "wait 30", "touch", "wait 30",
            "SceneQuestResult CloseSceneCallback", "wait 120", "SceneQuestResult CancelPlayerCallback", "wait 300");
    }

    // The scenes the run went through, in order.
    public string Scenes()
    {
        return string.Join(" ", Array.FindAll(output.ToString().Split('\n'), l => l.StartsWith("scene: ")).Select(l => l.Substring(7).Trim()));
    }
}
