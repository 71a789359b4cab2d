using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The user's monsters, typed from the Player's start: the monster box (sort, favourite, sell), the power-up and the
// evolution.
[Collection("engine")]
public class MonsterTests : IDisposable
{
    readonly GameRun run = new GameRun();


    // A returning user at my page whose present box holds six Green Slimes, four Red Slimes, two Reef Crabs, a King
    // Slime (3 stars), a Gale Chick, the two evolution items of the Pyro Pup and 2000 rupee (set up in the state file:
    // no game path gives these presents); the starter Pyro Pup (user monster 1) is at its max level 20 (set up the same way).
    public MonsterTests()
    {
        run.ReturningUser();
        run.Play("SceneLoginBonus StartCheckMarkCallBack", "wait 60", "SceneLoginBonus MyPageCallBack", "wait 200");
        run.EditServerUser(s =>
        {
            int[][] presents = new[] { 101, 101, 101, 101, 101, 101, 102, 102, 102, 102, 25, 25, 103, 4 }.Select(m => new[] { 1, m, 1 })
                .Concat(new[] { new[] { 2, 1, 1 }, new[] { 2, 2, 1 }, new[] { 3, 0, 2000 } }).ToArray();
            foreach (int[] p in presents)
            {
                GameServer.UserStore.AddPresent(s, 1, p[0], p[1], p[2], 1);
            }
            s["monsters"][0]["monster_exp"] = 18050;
            // The tutorial's draw (random, the fifth monster) is a Moss Golem here: not a King Slime, which the tests look
            // up as the present's, nor a Beast that would reach the evolution's book bonus first.
            s["monsters"][4]["monster_id"] = 19;
            s["book"][4] = 19;
        });
    }

    public void Dispose()
    {
        run.Dispose();
    }

    // The user monsters of a master monster, as the server holds them.
    int[] Monsters(int monsterId)
    {
        return run.ServerUser()["monsters"].AsArray().Where(m => (int)m["monster_id"] == monsterId).Select(m => (int)m["user_monster_id"]).ToArray();
    }

    // The button of a monster's slot in the shared box list, as a command.
    static string Slot(int userMonsterId)
    {
        foreach (NGUIBoxItemBase box in UnityEngine.Object.FindObjectsOfType(typeof(NGUIBoxItemBase)))
        {
            if (box.m_UserMonsterId == userMonsterId && box.transform.parent.name.StartsWith("ListRow"))
            {
                string path = box.M_SelectButton.name;
                for (Transform t = box.M_SelectButton.transform.parent; t != null; t = t.parent)
                {
                    path = t.name + "/" + path;
                }
                return path + " OnClick";
            }
        }
        throw new InvalidOperationException("no slot for " + userMonsterId);
    }

    static string DialogText()
    {
        return GameObject.Find("Main/SceneManager/m_DialogWindow/m_text").GetComponent<UILabel>().text;
    }

    static UserData User => SingleObject<UserData>.instance;

    // J12: the box lists the monsters (the received ones marked new) and sorts them through the whole cycle; a favourite
    // goes on, another on and off; in the sale a favourite can't be picked and an eleventh is refused; two sold go from
    // the server with their sell value (55 for a Green Slime, 110 for a King Slime) added to the rupee.
    [Fact]
    public void MonsterBoxSortsFavoursAndSells()
    {
        run.Play(GameRun.TakePresents.Concat(new[] { "SceneMyPage MonsterBoxCallBack", "wait 100" }).ToArray());
        Assert.EndsWith("SceneMonsterBox", run.Scenes());
        int[] slimes = Monsters(101), red = Monsters(102);
        int king = Monsters(103)[0];
        Assert.Equal(19, UnityEngine.Object.FindObjectsOfType(typeof(NGUIBoxItemBase)).Cast<NGUIBoxItemBase>().Count(b => b.transform.parent.name.StartsWith("ListRow")));
        Assert.Contains(UnityEngine.Object.FindObjectsOfType(typeof(NGUIBoxItemBase)).Cast<NGUIBoxItemBase>(), b => b.m_UserMonsterId == king && b.m_New.gameObject.active);
        SceneManager manager = SingleObject<SceneManager>.instance;
        int[] order = User.M_MonsterDic.Keys.ToArray();
        run.Command("SceneMonsterBox ChangeAttributeViewCallBack");
        Assert.Equal(e_MonsterSortType.Hp, manager.m_MonsterSortType);
        Assert.NotEqual(order, User.M_MonsterDic.Keys.ToArray());
        for (int i = 1; i < Enum.GetNames(typeof(e_MonsterSortType)).Length; i++)
        {
            run.Command("SceneMonsterBox ChangeAttributeViewCallBack");
        }
        Assert.Equal((e_MonsterSortType)0, manager.m_MonsterSortType);

        run.Command(Slot(slimes[0]), "wait 10", "ChangeDeckMonsterButton OnClick", "wait 30",
            Slot(slimes[1]), "wait 10", "ChangeDeckMonsterButton OnClick", "wait 30", Slot(slimes[1]), "wait 10", "ChangeDeckMonsterButton OnClick", "wait 30");
        JsonObject state = run.ServerUser();
        Assert.Equal(1, (int)state["monsters"].AsArray().First(m => (int)m["user_monster_id"] == slimes[0])["favorite"]);
        Assert.Equal(0, (int)state["monsters"].AsArray().First(m => (int)m["user_monster_id"] == slimes[1])["favorite"]);
        Assert.True(User.M_MonsterDic[slimes[0]].favorite);

        SceneMonsterBox box = GameObject.Find("SceneMonsterBox").GetComponent<SceneMonsterBox>();
        run.Command("SceneMonsterBox SellCallBack", "wait 30", Slot(slimes[0]));
        Assert.Empty(box.M_SellList);
        foreach (int id in slimes.Skip(1).Concat(red).Concat(Monsters(25)).Append(king).Take(11))
        {
            run.Command(Slot(id));
        }
        run.Command("wait 30");
        Assert.Equal(10, box.M_SellList.Count);
        Assert.Equal("超過選擇\n上限。", DialogText());
        run.Command("m_DialogWindow Button00CallBack", "wait 30", "SceneMonsterBox SelectClearCallBack", "wait 5",
            Slot(slimes[1]), Slot(king), "SceneMonsterBox SellDecisionCheckCallBack", "wait 30");
        Assert.Contains("★3", DialogText());
        run.Command("m_DialogWindow Button00CallBack", "wait 30");
        Assert.Contains("165", DialogText());
        int rupee = (int)run.ServerUser()["user"]["rupee"];
        run.Command("m_DialogWindow Button00CallBack", "wait 60");

        state = run.ServerUser();
        Assert.Equal(rupee + 165, (int)state["user"]["rupee"]);
        Assert.DoesNotContain(state["monsters"].AsArray(), m => (int)m["user_monster_id"] == slimes[1] || (int)m["user_monster_id"] == king);
        run.Play();
        Assert.False(User.M_MonsterDic.ContainsKey(king));
        Assert.Equal(rupee + 165, SingleObject<SocialHelper>.instance.m_SocialUserData.rupee);
    }

    // J18: a target (a Spark Imp, 10 rupee a material) and four materials are more than the 30 rupee held (the power-up
    // button gives way to the no-money sign); with two (a Green Slime and the 3-star King Slime, warned of) the server
    // spends 20 rupee, adds their exp (132 + 264, both of the target's type) and removes them.
    [Fact]
    public void PowerUpWithTwoMaterials()
    {
        run.Play(GameRun.TakePresents);
        // A user short of rupee (set up in the state file).
        run.EditServerUser(s => s["user"]["rupee"] = 30);
        int target = Monsters(271)[0], king = Monsters(103)[0];
        int[] slimes = Monsters(101);
        run.Play("SceneMyPage StrongCallBack", "wait 100");
        run.Command(Slot(target), "wait 10", "SceneStrong SelectMaterialCallBack", "wait 10");
        run.Command(Slot(slimes[0]), Slot(king), Slot(slimes[1]), Slot(slimes[2]), "wait 10", "SceneStrong SellDecisionCallBack", "wait 10");
        Assert.Equal("40", GameObject.Find("Main/SceneManager/SceneStrong/m_StrongRupee").GetComponent<UILabel>().text);
        Assert.Null(GameObject.Find("StrongOKButton"));
        Assert.True(GameObject.Find("StrongNoMoneySprite").active);
        run.Command("SceneStrong BackCallBack", "wait 10", Slot(slimes[1]), Slot(slimes[2]), "wait 10", "SceneStrong SellDecisionCallBack", "wait 10");
        Assert.Equal("20", GameObject.Find("Main/SceneManager/SceneStrong/m_StrongRupee").GetComponent<UILabel>().text);
        Assert.Equal("396", GameObject.Find("Main/SceneManager/SceneStrong/get_exp").GetComponent<UILabel>().text);
        run.Command("StrongOKButton OnClick", "wait 30");
        Assert.Contains("★3", DialogText());
        run.Command("m_DialogWindow Button00CallBack", "wait 300");

        JsonObject state = run.ServerUser();
        Assert.Equal(10, (int)state["user"]["rupee"]);
        Assert.Equal(396, (int)state["monsters"].AsArray().First(m => (int)m["user_monster_id"] == target)["monster_exp"]);
        Assert.DoesNotContain(state["monsters"].AsArray(), m => (int)m["user_monster_id"] == slimes[0] || (int)m["user_monster_id"] == king);
        Assert.Equal(396, User.M_MonsterDic[target].monster_exp);
        Assert.False(User.M_MonsterDic.ContainsKey(king));
        Assert.Equal(10, SingleObject<SocialHelper>.instance.m_SocialUserData.rupee);
        run.Command("SceneStrong BackCallBack", "wait 60", "SceneStrong BackCallBack", "wait 100");
        Assert.EndsWith("SceneStrong SceneMyPage", run.Scenes());
    }

    // J19: the Gale Chick at level 1 is refused by the check board (level shortage: no request); the Pyro Pup at its max
    // level with a Growth Seed and a Fire Stone and 3000 rupee (the Pyro Hound's evolution rupee) becomes a Pyro Hound,
    // the book's third Beast: their book bonus's formation dialog (formation 2, the game's at the next start).
    [Fact]
    public void EvolutionAtMaxLevel()
    {
        run.Play(GameRun.TakePresents.Concat(new[] { "SceneMyPage StrongCallBack", "wait 100", "SceneStrong ItemBoxCallBack", "wait 100" }).ToArray());
        Assert.EndsWith("SceneStrong SceneEvolution", run.Scenes());
        NGUIEvolutionCheck check = GameObject.Find("SceneEvolution").GetComponent<SceneEvolution>().m_EvolutionCheck;
        run.Command(Slot(Monsters(4)[0]), "wait 10", "ChangeDeckMonsterButton OnClick", "wait 60");
        Assert.Equal(e_EvolutionStatus.LevelShortage, check.m_EvolutionStatus);
        run.Command("SceneEvolution EvolutionStartCheckCallBack", "wait 30", "SceneEvolution BackCallBack", "wait 30");
        Assert.DoesNotContain("monster/evolution", run.output.ToString());

        run.Command(Slot(1), "wait 10", "ChangeDeckMonsterButton OnClick", "wait 60");
        Assert.Equal(e_EvolutionStatus.Evolution, check.m_EvolutionStatus);
        Assert.Equal("3000", check.m_UseRupee.text);
        run.Command("SceneEvolution EvolutionStartCheckCallBack", "wait 300");
        JsonObject state = run.ServerUser();
        Assert.Equal(2, (int)state["monsters"][0]["monster_id"]);
        Assert.Empty(state["items"].AsArray());
        Assert.Equal(0, (int)state["user"]["rupee"]);
        Assert.Equal(2, User.M_MonsterDic[1].data.id);
        Assert.Empty(User.ItemList);
        Assert.Contains(run.output.ToString().Split('\n'), l => l.StartsWith("dialog: ■圖鑑獎勵■") && l.Contains("Beast：3 個"));

        run.Play();
        Assert.Equal(2, User.M_MonsterDic[1].data.id);
        Assert.Contains(User.m_UserFormationStatus, f => f.m_Formation.id == 2);
        Assert.Equal(0, SingleObject<SocialHelper>.instance.m_SocialUserData.rupee);
    }

    // The game's own figures from the master rows (ManagerStatusProxy), which the sale and the power-up show and the
    // server charges: a monster's sell value at its level, a power-up's rupee cost for its target and a material's exp.
    [Fact]
    public void SellValueAndBuildupRules()
    {
        run.Play(GameRun.TakePresents);
        int red = Monsters(102)[0], crab = Monsters(25)[0];
        run.EditServerUser(s => s["monsters"].AsArray().First(m => (int)m["user_monster_id"] == red)["monster_exp"] = 4050);
        run.Play();
        Assert.Equal(10, User.M_MonsterDic[red].monster_level);
        Assert.Equal(100, User.M_MonsterDic[red].sellRupeeValue);
        Assert.Equal(20, User.M_MonsterDic[1].m_GetBuildupRupee());
        Assert.Equal(88, User.M_MonsterDic[crab].m_GetBuildupExp(false));
    }
}
