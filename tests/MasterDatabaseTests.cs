using System;
using System.Globalization;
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
    readonly string dir = Path.Combine(Path.GetTempPath(), "tests-master-" + Guid.NewGuid().ToString("N"));
    readonly SocialHelper helper;

    public MasterDatabaseTests()
    {
        EngineLoop.Reset();
        Directory.CreateDirectory(dir);
        Application.persistentDataPath = dir;
        // Awake reads Resources/Data/conf (environment 0: the master database comes zipped).
        Resources.rootPath = RepoResources();

        // SocialHelper.Awake links the loading window under the root's SceneManager.
        GameObject root = new GameObject("Main");
        root.active = false;
        GameObject window = new GameObject("MiniLoadingWindow");
        window.AddComponent<NGUILoadingMiniWindow>();
        Transform at = root.transform;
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

    static string RepoResources([CallerFilePath] string file = "")
    {
        return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", "Resources"));
    }

    public void Dispose()
    {
        helper.dbConnection.Close();
        EngineLoop.Reset();
        Directory.Delete(dir, true);
    }

    // A tiny master image of one table and its rows (the values of $0, $1, ...), zipped the way the server sends it.
    byte[] MasterZip(string table, string insertSql, params object[][] rows)
    {
        string db = Path.Combine(dir, "build.db");
        using (var conn = new SqliteConnection("Data Source=" + db + ";Pooling=False"))
        {
            conn.Open();
            SqliteCommand create = conn.CreateCommand();
            create.CommandText = table;
            create.ExecuteNonQuery();
            foreach (object[] row in rows)
            {
                SqliteCommand insert = conn.CreateCommand();
                insert.CommandText = insertSql;
                for (int i = 0; i < row.Length; i++)
                {
                    insert.Parameters.AddWithValue("$" + i, row[i]);
                }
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
            zip.IsStreamOwner = false;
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
        // The level table MasterPlayerLevelData reads.
        LoadMaster(MasterZip("CREATE TABLE level (id INTEGER, level INTEGER, exp INTEGER)", "INSERT INTO level VALUES ($0, $1, $2)",
            new object[] { 1, 1, 0 }, new object[] { 2, 2, 100 }, new object[] { 3, 3, 250 }));

        MasterPlayerLevelData levels = new MasterPlayerLevelData();
        Assert.Equal(2, levels.m_GetPlayerLevel(180));
        Assert.Equal(250, levels.m_GetExpForNextLevel(2));
        Assert.Empty(EngineLoop.Exceptions);
    }

    // The zip as the debug option's local file, opened by the game's own load.
    void LoadMaster(byte[] zip)
    {
        File.WriteAllBytes(Path.Combine(dir, "montak_master.zip"), zip);
        SingleObject<DebugManager>.instance.m_UseLocalDatabase = true;
        helper.StartCoroutine(helper.m_GetMasterDatabase());
        Assert.True(EngineLoop.RunUntil(() => helper.m_CheckLoadMasterDB(), 5));
    }

    // A quest event open from the start of this hour is open now under a culture whose time separator is not a colon
    // (Finnish: 17.05.00), as the master's dates are written with colons.
    [Fact]
    public void QuestEventOpenedThisHourIsOpenUnderAFinnishCulture()
    {
        DateTime now = DateTime.Now;
        string open = new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        LoadMaster(MasterZip("CREATE TABLE quest_event_master (id INTEGER, quest_area_ids INTEGER, quest_event_get_open_date TEXT, quest_event_get_end_date TEXT)",
            "INSERT INTO quest_event_master VALUES ($0, $1, $2, $3)", new object[] { 1, 7, open, "2099-12-31 23:59:59" }));

        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("fi-FI");
        try
        {
            Assert.Equal(7, new MasterAchievementData().m_GetAreaId(1));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }
}
