using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

// The user database (persistentDataPath/montak_user.db) through CheatCheck, in the order the game uses it:
// the quest start clears the table, the battle end saves the monsters, the next request reads the code.
[Collection("engine")]
public class UserDatabaseTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "tests-user-" + Guid.NewGuid().ToString("N"));

    public UserDatabaseTests()
    {
        EngineLoop.Reset();
        Application.persistentDataPath = dir;
    }

    public void Dispose()
    {
        Application.platform = RuntimePlatform.WindowsPlayer;
        if (Directory.Exists(dir))
        {
            Directory.Delete(dir, true);
        }
    }

    static void SaveQuest(params CheatCheck.s_CheatData[] monsters)
    {
        // SceneBattleQuest takes the path from a ModelBase built with no path.
        string path = new ModelBase(null).m_databasePath;

        // InitQuestRoutine: on a fresh file the DELETE fails and m_Execute creates the table first.
        CheatCheck init = new CheatCheck(path);
        init.m_Open(path);
        init.m_InitTable();
        init.m_Close();

        CheatCheck check = new CheatCheck(path);
        check.m_Open(path);
        check.BeginTransaction();
        foreach (CheatCheck.s_CheatData m in monsters)
        {
            CheatCheck.s_CheatData data = m;
            check.m_Update(ref data);
        }
        check.Commit();
        check.m_Close();
    }

    // SetCheatCheck's read.
    static string ReadCode()
    {
        CheatCheck data = new CheatCheck(null);
        data.m_Open(null);
        string code = data.m_GetCode();
        data.m_Close();
        return code;
    }

    static CheatCheck.s_CheatData Monster(int uid, int id, int hp, int attack, int defense)
    {
        return new CheatCheck.s_CheatData { u_id = uid, id = id, hp = hp, attack = attack, defense = defense };
    }

    [Fact]
    public void SavedQuestMonstersComeBackAsTheCheatCode_OneRowPerUserMonster()
    {
        SaveQuest(Monster(10, 3, 120, 40, 30), Monster(20, 7, 90, 25, 60), Monster(10, 3, 150, 40, 30));

        Assert.True(File.Exists(Path.Combine(dir, "montak_user.db")));
        Assert.Equal("[UMI:3,HP:150,ATK:40,DEF:30][UMI:7,HP:90,ATK:25,DEF:60]", ReadCode());
    }

    [Fact]
    public void ReleaseBuildOnDevice_EncryptsTheFileWithTheQueryKey_AndReadsItBack()
    {
        Application.platform = RuntimePlatform.Android;
        Assert.True(SocialHelper.m_DatabaseEncryptFlag);

        SaveQuest(Monster(5, 2, 80, 10, 20));

        byte[] head = new byte[16];
        using (FileStream f = File.OpenRead(Path.Combine(dir, "montak_user.db")))
        {
            f.ReadExactly(head);
        }
        Assert.NotEqual("SQLite format 3\0", Encoding.ASCII.GetString(head));
        Assert.Equal("[UMI:2,HP:80,ATK:10,DEF:20]", ReadCode());
    }

    [Fact]
    public void ClearingAtQuestStart_LeavesAnEmptyCode()
    {
        SaveQuest(Monster(5, 2, 80, 10, 20));
        SaveQuest();

        Assert.Equal(string.Empty, ReadCode());
    }
}
