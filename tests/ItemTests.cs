using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The item box, the monster book and the team formation, typed from the Player's start.
[Collection("engine")]
public class ItemTests : IDisposable
{
    const string Box = "Main/SceneManager/SceneObjectLayer/UICamera/Anchor/UIEvent/BoxListManager/Grid/Contents/ListRow";
    const string Team = "Main/SceneManager/m_DeckListManager/m_DeckListBase/m_Contents/DeckListItem(Clone)/TeamManager/";

    readonly GameRun run = new GameRun();

    public ItemTests()
    {
        run.ReturningUser();
        run.Play("SceneLoginBonus StartCheckMarkCallBack", "wait 60", "SceneLoginBonus MyPageCallBack", "wait 200");
    }

    public void Dispose()
    {
        run.Dispose();
    }

    // Presents the server holds for the run (set up in the state file): item_type 1 monsters, 2 items.
    void Presents(int type, params int[] ids)
    {
        run.EditServerUser(s =>
        {
            foreach (int id in ids)
            {
                GameServer.UserStore.AddPresent(s, 1, type, id, 1, 1);
            }
        });
    }

    // The box list's button of a monster, as the list shows the user's monsters (the first slot is the remove entry).
    static string BoxSlot(int userMonsterId)
    {
        int slot = SingleObject<UserData>.instance.M_MonsterDic.Keys.ToList().IndexOf(userMonsterId) + 1;
        return Box + "[" + slot / 5 + "]/" + slot + "/M_SelectButton OnClick";
    }

    static int UserMonsterOf(JsonObject state, int monsterId)
    {
        return (int)state["monsters"].AsArray().Last(m => (int)m["monster_id"] == monsterId)["user_monster_id"];
    }

    // Three items from the present box: the first is made a favourite (the server records it, the game holds it), the
    // favourite can't be picked for sale, the two others are sold for their master price; the next start holds the rest.
    [Fact]
    public void ItemBoxFavoursAndSellsItems()
    {
        Presents(2, 1, 2, 3);
        run.Play(GameRun.TakePresents);
        int rupee = (int)run.ServerUser()["user"]["rupee"];
        run.Command("SceneMyPage MonsterBoxCallBack", "wait 200", "SceneMonsterBox ItemBoxCallBack", "wait 200",
            Box + "[0]/0/M_SelectButton OnClick", "wait 30",
            "Main/SceneManager/SceneItemBox/m_nGUIItemListInfo/M_SelectButton OnClick", "wait 60",
            "SceneItemBox SellCallBack", "wait 30", Box + "[0]/0/M_SelectButton OnClick", Box + "[0]/1/M_SelectButton OnClick",
            Box + "[0]/2/M_SelectButton OnClick", "wait 10", "SceneItemBox SellDecisionCheckCallBack", "wait 30",
            "m_DialogWindow Button00CallBack", "wait 60", "SceneItemBox BackCallBack", "wait 30", "SceneItemBox BackCallBack", "wait 200");
        Assert.EndsWith("SceneMonsterBox SceneItemBox SceneMyPage", run.Scenes());
        JsonObject state = run.ServerUser();
        JsonNode kept = Assert.Single(state["items"].AsArray());
        Assert.Equal(1, (int)kept["item_id"]);
        Assert.Equal(1, (int)kept["favorite"]);
        Assert.Equal(rupee + 400, (int)state["user"]["rupee"]);
        Assert.Equal(rupee + 400, SingleObject<SocialHelper>.instance.m_SocialUserData.rupee);
        Assert.True(Assert.Single(SingleObject<UserData>.instance.ItemList).favorite);

        run.Play("wait 30");
        Assert.True(Assert.Single(SingleObject<UserData>.instance.ItemList).favorite);
    }

    // The book marks the monsters owned and the ones only seen (the enemies of a quest played, set up in the state file),
    // shows a monster's detail, its pages and sorts, and the formation book bonus the owned race reaches (formation 2:
    // three monsters of race 1); the option's repair asks the server for the book and deletes the user database.
    [Fact]
    public void MonsterBookMarksSeenAndOwnedAndItsBonuses()
    {
        Presents(1, 3);
        run.EditServerUser(s => s["book_seen"] = new JsonArray(101, 102));
        run.Play(GameRun.TakePresents);
        run.Play("SceneUserInfo ShortcutMenuCallBack", "wait 200", "SceneMenu LibraryCallBack", "wait 200");
        SceneMonsterBook book = GameObject.Find("SceneMonsterBook").GetComponent<SceneMonsterBook>();
        NGUIMonsterBookBase[] entries = book.m_nGUIMonsterBook.GetComponentsInChildren<NGUIMonsterBookBase>();
        NGUIMonsterBookBase.s_Book Entry(string name) => entries.First(e => e.name == name).m_bookStatus;
        Assert.True(Entry("Pyro Wolf").enable && Entry("Pyro Wolf").get_flag);
        Assert.True(Entry("Green Slime").enable && !Entry("Green Slime").get_flag);
        Assert.False(Entry("Gale Chick").enable);

        const string Bonus = "Main/SceneManager/SceneMonsterBook/m_nGUIFormationBonus/m_BonusList/m_contents/LibraryBonus0/2 OnClick";
        run.Command("m_select_button#1 OnClick", "wait 60", "SceneMonsterBook BackCallBack", "wait 30",
            "SceneMonsterBook PagerRightCallback", "SceneMonsterBook ChangeAttributeViewCallBack", "wait 30",
            "SceneMonsterBook LibraryBonusCallback", "wait 60", Bonus, "wait 30",
            "SceneMonsterBook BackCallBack", "wait 30", "SceneMonsterBook BackCallBack", "wait 30", "SceneMonsterBook BackCallBack", "wait 200");
        SystemPlayerPrefs prefs = SingleObject<SystemPlayerPrefs>.instance;
        Assert.True(prefs.m_LoadBookFormation(2));
        Assert.False(prefs.m_LoadBookFormation(3));
        Assert.Equal("1", prefs.m_LoadData("Bonus2"));
        Assert.EndsWith("SceneMenu SceneMonsterBook SceneMenu", run.Scenes());

        run.Command("SceneMenu OptionCallBack", "wait 60", "m_Option RestoreCallBack", "wait 30", "m_DialogWindow Button00CallBack", "wait 100");
        Assert.Contains("request: http://127.0.0.1:8787/monster/getBook/", run.output.ToString());
        Assert.False(File.Exists(Path.Combine(run.dir, "game", "montak_user.db")));
    }

    // Two teams changed: team 1 takes a Moss Golem and tries on, then keeps, formation 21; team 2 takes a Reef Crab as its
    // leader and is formed automatically; the team status is shown. Leaving sends the three teams, each with its own
    // leader; the next start holds them and the next quest starts with team 2, the one in use.
    [Fact]
    public void TeamFormationChangesTwoDecksAndTheQuestStartsWithThem()
    {
        Presents(1, 19, 25);
        run.Play(GameRun.TakePresents);
        JsonObject before = run.ServerUser();
        int golem = UserMonsterOf(before, 19), crab = UserMonsterOf(before, 25);
        run.Command("SceneMyPage OrganizationCallBack", "wait 200", "SceneLocation StatusCallBack", "wait 30", "SceneLocation BackCallBack", "wait 30",
            Team + "4/m_SelectButton#1 OnClick", "wait 30", BoxSlot(golem), "wait 30", "SceneLocation ChangeDeckMonsterCallBack", "wait 30",
            "SceneLocation ChangeFormationCallBack", "wait 60",
            "Main/SceneManager/m_ObjectLayerEvent/FormationSelect(Clone)/FormationListManager/Grid/Contents/Parent0/OKButton OnClick", "wait 30",
            "SceneLocation FormationXChangeCallBack", "wait 30", "m_StorageArrow1 OnClick", "wait 30",
            Team + "1/m_SelectButton#2 OnClick", "wait 30", BoxSlot(crab), "wait 30", "SceneLocation ChangeDeckMonsterCallBack", "wait 30",
            "SceneLocation AutomateFormationCallBack", "wait 30", "SceneLocation BackCallBack", "wait 200");
        Assert.EndsWith("SceneMyPage SceneLocation SceneMyPage", run.Scenes());
        JsonArray decks = run.ServerUser()["decks"].AsArray();
        string first = (string)decks[0]["user_monsters"], second = (string)decks[1]["user_monsters"];
        Assert.StartsWith("21=", first);
        Assert.Contains("," + golem + ":", first);
        Assert.Contains(crab + ":", second);
        Assert.DoesNotContain("," + golem + ":", second);
        Assert.Equal(1, (int)decks[0]["leader_user_monster_id"]);
        Assert.Equal(crab, (int)decks[1]["leader_user_monster_id"]);

        run.QuestsCleared(1, 2, 3);
        GameRun.Post(0, "user/setUser00/");
        GameRun.Post(2, "tutorial/end/");
        run.Play("wait 30");
        UserData user = SingleObject<UserData>.instance;
        Assert.Equal(1, user.M_UseDeck);
        Assert.Equal(crab, user.m_GetLeaderMonsterStatus(1).user_monster_id);
        Assert.Contains(user.m_LocationDeck[0].m_Monsters, m => m != null && m.user_monster_id == golem);
        run.Command("SceneUserInfo ShortcutQuestCallBack", "wait 200", "QuestArea#2 OnClick", "wait 60", "StartButton OnClick", "wait 60",
            "leftButtonMessage OnClick", "wait 60", "SceneQuest StartQuestCallBack", "wait 300");
        Assert.EndsWith("SceneLoading SceneBattleQuest", run.Scenes());
        Assert.Contains(SingleObject<BattleQuestManager>.instance._MineMonsters, m => m._Status.user_monster_id == crab);
    }

    // An item's sell value is its master sell_price; the sell controller keeps a running total of the picks.
    [Fact]
    public void ItemSellValueIsTheMasterPrice()
    {
        Assert.Equal(100, new ManagerItemStatusProxy(1).sellRupeeValue);
        Assert.Equal(200, new ManagerItemStatusProxy(2).sellRupeeValue);
        NGUISellController seller = SingleObject<SceneManager>.instance.m_SellController;
        var picked = new System.Collections.Generic.List<int> { 1, 2 };
        seller.M_UpdateItemInfo();
        seller.M_UpdateItemInfo(Status(1), picked);
        seller.M_UpdateItemInfo(Status(2), picked);
        seller.M_UpdateItemInfo(Status(1), picked, true);
        Assert.Equal(200, seller.SellRupeeValue);
    }

    static ManagerItemStatus Status(int itemId)
    {
        ManagerItemStatus status = new GameObject("item").AddComponent<ManagerItemStatus>();
        status.status = new ManagerItemStatusProxy(itemId);
        return status;
    }

    // The deck string (formation=member:position:user monster per formation, the helper -1, three formations) and the team
    // cost (the members' master costs, 11 for the starter team); a monster over the cost limit can't be picked, and a team
    // over the limit (the user's cost lowered in the state file: no game path lowers it) can't be left, once; with a
    // cheaper member it leaves.
    [Fact]
    public void DeckStringAndCostLimit()
    {
        UserData user = SingleObject<UserData>.instance;
        string[] formations = user.m_GetFormationDeckString(0).Split(';');
        Assert.Equal(3, formations.Length);
        Assert.All(formations, f => Assert.Equal(5, f.Split('=')[1].Split(',').Length));
        Assert.StartsWith("25=1:", formations[0]);
        Assert.Contains(",-1:", formations[0]);
        Assert.Equal(11, user.m_GetLocationCost(0));

        Presents(1, 244, 101);
        run.Play(GameRun.TakePresents);
        run.EditServerUser(s => s["user"]["cost"] = 10);
        JsonObject state = run.ServerUser();
        int drake = UserMonsterOf(state, 244), slime = UserMonsterOf(state, 101);
        run.Play("SceneMyPage OrganizationCallBack", "wait 200", Team + "4/m_SelectButton#1 OnClick", "wait 30");
        run.Command(BoxSlot(drake), "wait 30", "SceneLocation BackCallBack", "wait 30", "SceneLocation BackCallBack", "wait 60");
        Assert.EndsWith("SceneLocation", run.Scenes());
        Assert.DoesNotContain("monsterDeck/update", run.output.ToString());
        Assert.DoesNotContain(user.m_LocationDeck[0].m_Monsters, m => m != null && m.user_monster_id == drake);

        run.Command("m_DialogWindow Button00CallBack", "wait 30", Team + "4/m_SelectButton#1 OnClick", "wait 30", BoxSlot(slime), "wait 30",
            "SceneLocation ChangeDeckMonsterCallBack", "wait 30", "SceneLocation BackCallBack", "wait 200");
        Assert.EndsWith("SceneLocation SceneMyPage", run.Scenes());
        Assert.Contains("," + slime + ":", (string)run.ServerUser()["decks"][0]["user_monsters"]);
    }
}
