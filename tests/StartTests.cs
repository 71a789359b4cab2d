/*
 * Starts a local game server on port 8787 over a fresh temporary folder, then plays the game from
 * its start twice against that folder. The first run must register a new user, download the master
 * database and stop in the tutorial. The test then ends the tutorial on the server directly, and
 * the second run must log in as the same user and reach the login bonus. The server is stopped and
 * the engine reset even when an assertion fails.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class StartTests
{
    // Main -> SceneLogo -> SceneTitle -> (StartCallBack) -> SceneLoading -> a new user registered, the master database
    // downloaded and opened -> SceneTutorial; once the server has the tutorial ended, the same user reaches the login bonus.
    [Fact]
    public async Task NewUserReachesTheTutorialAndAfterItTheLoginBonus()
    {
        // A unique folder per run keeps the game's and the server's files apart from those of
        // other runs.
        string dir = Path.Combine(Path.GetTempPath(), "start-test-" + Guid.NewGuid().ToString("N"));
        var server = GameServer.Program.Create(8787, Path.Combine(dir, "server"));
        await server.StartAsync();
        try
        {
            string first = Play(dir);
            Assert.Contains("request: http://127.0.0.1:8787/user/setUser00/", first);
            Assert.Contains("\"code\":40035", first);
            Assert.Contains("request: http://127.0.0.1:8787/download/dbMonsterMaster/", first);
            Assert.EndsWith("scene: SceneTutorial", first.Trim());
            Assert.True(SingleObject<SocialHelper>.instance.dbConnection.isOpen);

            using (var client = new HttpClient())
            {
                // Posts as user 1, the user the first run registered on the fresh server.
                var token = new FormUrlEncodedContent(new[] { new System.Collections.Generic.KeyValuePair<string, string>("token", "{\"user_id\":1,\"token\":\"debug\"}") });
                (await client.PostAsync("http://127.0.0.1:8787/tutorial/end/", token)).EnsureSuccessStatusCode();
            }
            // Uses the same folder, so the game finds its saved user and skips setUser00.
            string second = Play(dir);
            Assert.DoesNotContain("setUser00", second);
            Assert.Contains("request: http://127.0.0.1:8787/user/getInit/", second);
            Assert.EndsWith("scene: SceneLoginBonus", second.Trim());
            // The game reports the exceptions it catches to the server: none on either way.
            Assert.DoesNotContain("debug/bugTracker", first + second);
        }
        finally
        {
            await server.StopAsync();
            EngineLoop.Reset();
        }
    }

    /// <summary>
    /// Each call resets the engine and gives the Player a fresh output writer, so the returned log
    /// holds only this run.
    /// </summary>
    static string Play(string dir)
    {
        EngineLoop.Reset();
        var output = new StringWriter();
        Player.Out = output;
        Player.Start(Path.Combine(dir, "game"));
        Player.Run(60);
        Player.Command("SceneLogo m_SceneEnd SceneTitle");
        Player.Run(60);
        Player.Command("SceneTitle StartCallBack");
        Player.Run(400);
        return output.ToString();
    }
}
