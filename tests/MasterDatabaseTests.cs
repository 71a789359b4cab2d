using System;
using System.IO;
using System.Runtime.CompilerServices;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Data.Sqlite;
using UnityEngine;
using Xunit;

// The master database as SceneLoading gets it: SocialHelper.m_GetMasterDatabase reads the password zip (here the
// debug option's local file), opens the image on SH.dbConnection, and Master*Data classes query it.
[Collection("engine")]
public class MasterDatabaseTests : IDisposable
{
    /// <summary>
    /// A fresh directory for each test instance, so no database or zip is shared between runs.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "tests-master-" + Guid.NewGuid().ToString("N"));
    readonly SocialHelper helper;

    public MasterDatabaseTests()
    {
        // Engine state is static across tests; the "engine" collection keeps them from running at
        // once, and Reset clears what a previous test left behind.
        EngineLoop.Reset();
        Directory.CreateDirectory(dir);
        // The local zip is written into this same directory further down.
        Application.persistentDataPath = dir;
        // Awake reads Resources/Data/conf (environment 0: the master database comes zipped).
        Resources.rootPath = RepoResources();

        // SocialHelper.Awake links the loading window under the root's SceneManager.
        GameObject root = new GameObject("Main");
        // Built inactive so SocialHelper's Awake waits until the whole tree, window included, is
        // in place and the root is switched on.
        root.active = false;
        GameObject window = new GameObject("MiniLoadingWindow");
        window.AddComponent<NGUILoadingMiniWindow>();
        Transform at = root.transform;
        // The window ends up at
        // Main/SceneManager/SceneOverLayer/UICamera/Anchor/UIEvent/MiniLoadingWindow.
        foreach (string part in new[] { "SceneManager", "SceneOverLayer", "UICamera", "Anchor", "UIEvent" })
        {
            Transform next = new GameObject(part).transform;
            next.parent = at;
            at = next;
        }
        window.transform.parent = at;
        GameObject social = new GameObject("SocialHelper");
        social.transform.parent = root.transform;
        helper = social.AddComponent<SocialHelper>();
        root.active = true;
        EngineLoop.Frame();
        // What the missing SceneManager hierarchy throws is not this test's concern.
        EngineLoop.Exceptions.Clear();
    }

    /// <summary>
    /// CallerFilePath is this source file's build-time path, so Resources is found beside the tests
    /// folder whatever the working directory.
    /// </summary>
    static string RepoResources([CallerFilePath] string file = "")
    {
        return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", "Resources"));
    }

    public void Dispose()
    {
        // Closed before the directory is deleted, so the opened image is not held open during the
        // delete.
        helper.dbConnection.Close();
        EngineLoop.Reset();
        Directory.Delete(dir, true);
    }

    // A tiny master image: the level table MasterPlayerLevelData reads, zipped the way the server sends it.
    byte[] MasterZip()
    {
        string db = Path.Combine(dir, "build.db");
        // Pooling=False lets disposing the connection release the file, so it can be read and
        // deleted straight after.
        using (var conn = new SqliteConnection("Data Source=" + db + ";Pooling=False"))
        {
            conn.Open();
            SqliteCommand create = conn.CreateCommand();
            create.CommandText = "CREATE TABLE level (id INTEGER, level INTEGER, exp INTEGER)";
            create.ExecuteNonQuery();
            // Rows as (id, level, exp): level 2 starts at 100 exp, level 3 at 250.
            foreach (int[] row in new[] { new[] { 1, 1, 0 }, new[] { 2, 2, 100 }, new[] { 3, 3, 250 } })
            {
                SqliteCommand insert = conn.CreateCommand();
                insert.CommandText = "INSERT INTO level VALUES ($id, $level, $exp)";
                insert.Parameters.AddWithValue("$id", row[0]);
                insert.Parameters.AddWithValue("$level", row[1]);
                insert.Parameters.AddWithValue("$exp", row[2]);
                insert.ExecuteNonQuery();
            }
        }
        byte[] data = File.ReadAllBytes(db);
        File.Delete(db);

        Crc32 crc = new Crc32();
        crc.Update(data);
        MemoryStream output = new MemoryStream();
        using (ZipOutputStream zip = new ZipOutputStream(output))
        {
            // Leaves the MemoryStream open when the zip stream is disposed.
            zip.IsStreamOwner = false;
            // The game's own password, so m_GetMasterDatabase can open the entry.
            zip.Password = SocialHelper.g_ZipPass;
            ZipEntry entry = new ZipEntry("montak_master.db");
            entry.Size = data.Length;
            entry.Crc = crc.Value;
            zip.PutNextEntry(entry);
            zip.Write(data, 0, data.Length);
            zip.CloseEntry();
        }
        return output.ToArray();
    }

    [Fact]
    public void ZippedMasterImage_OpensOnTheSharedConnection_AndMasterDataReadsIt()
    {
        File.WriteAllBytes(Path.Combine(dir, "montak_master.zip"), MasterZip());
        SingleObject<DebugManager>.instance.m_UseLocalDatabase = true;

        helper.StartCoroutine(helper.m_GetMasterDatabase());
        Assert.True(EngineLoop.RunUntil(() => helper.m_CheckLoadMasterDB(), 5));

        MasterPlayerLevelData levels = new MasterPlayerLevelData();
        // 180 exp is at least 100 and below 250, so the level is 2.
        Assert.Equal(2, levels.m_GetPlayerLevel(180));
        // From level 2 the next threshold is level 3's stored 250, not the 150 difference.
        Assert.Equal(250, levels.m_GetExpForNextLevel(2));
        // Only exceptions raised after the constructor's Clear count here.
        Assert.Empty(EngineLoop.Exceptions);
    }
}
