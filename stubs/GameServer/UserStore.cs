// Stand-in for the game's server: per-user state, one JSON file per user in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    public class UserStore
    {
        // A new account: "user" has the fields of the game's SocialUserData; the rest is server-side state.
        private const string Template = @"{
  ""user"": { ""user_id"": 0, ""view_user_id"": 0, ""name"": """", ""passcode"": 0, ""exp"": 0, ""level"": 1, ""sex"": 1,
    ""player_body_id"": 1, ""monster_type_id"": 1, ""last_login_date"": """", ""created"": """", ""updated"": """",
    ""action_point_updated"": """", ""event_point_updated"": """", ""action_point"": 10, ""action_point_max"": 10,
    ""event_point"": 3, ""event_point_max"": 3, ""comment"": ""False"", ""friend_point"": 0, ""cost"": 30, ""rupee"": 0,
    ""leader_monster"": null, ""monster_max"": 50, ""item_max"": 50, ""gacha_ticket"": { ""1"": 1 }, ""gacha_limit"": {},
    ""friend_limit"": 20, ""gacha_first_flag"": true, ""stone_counts"": { ""beast_stone_count"": 0, ""beast_stone_lite_count"": 5 },
    ""registration_id"": ""False"", ""ban_user_flag"": false, ""clear_quest_count"": 0, ""clear_quest_area_count"": 0,
    ""get_monster_count"": 0, ""monster_buildup_count"": 0, ""monster_evolution_count"": 0,
    ""monster_evolution_history_count"": 0, ""total_login_count"": 0, ""achieve_history_ids"": [], ""achieve_history"": [] },
  ""tutorial"": 0, ""tutorial_end"": false, ""push_flag"": 1, ""next_id"": 1, ""player_body"": [1],
  ""monsters"": [], ""items"": [], ""decks"": [], ""formations"": [], ""book"": [], ""book_seen"": [], ""presents"": [], ""quest_history"": [], ""quest_event_history"": [],
  ""friend_pending"": [], ""friends"": [], ""mail"": [], ""quest_help_history"": { ""friend_point"": 0, ""help_user_count"": 0 },
  ""login"": { ""login_stamp_id"": 1, ""now_stamp_number"": 0, ""day"": """" },
  ""gacha_history"": [], ""gacha_step"": {},
  ""raids"": [], ""raid_events"": {}, ""raid_battle"": null
}";

        private readonly string folder;
        private readonly Random random = new Random();

        public UserStore(string folder)
        {
            this.folder = folder;
        }

        private string FileOf(int userId)
        {
            return Path.Combine(folder, "user_" + userId + ".json");
        }

        public static string Now()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        // The next free user id: one past the highest user file.
        public int NextUserId()
        {
            return UserIds().DefaultIfEmpty(0).Max() + 1;
        }

        // The ids of all users kept.
        public IEnumerable<int> UserIds()
        {
            return Directory.GetFiles(folder, "user_*.json")
                .Select(f => int.TryParse(Path.GetFileNameWithoutExtension(f).Substring(5), out int id) ? id : 0).Where(id => id > 0).OrderBy(id => id);
        }

        public JsonObject Load(int userId)
        {
            string file = FileOf(userId);
            return File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsObject() : null;
        }

        public JsonObject Create(int userId)
        {
            JsonObject state = JsonNode.Parse(Template).AsObject();
            JsonObject user = state["user"].AsObject();
            string now = Now();
            user["user_id"] = userId;
            user["view_user_id"] = 100000000 + userId;
            user["passcode"] = random.Next(100000, 1000000);
            foreach (string key in new[] { "last_login_date", "created", "updated", "action_point_updated", "event_point_updated" })
            {
                user[key] = now;
            }
            Save(state);
            return state;
        }

        public void Save(JsonObject state)
        {
            int userId = (int)state["user"]["user_id"];
            state["user"]["updated"] = Now();
            File.WriteAllText(FileOf(userId), state.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }

        public static int NextId(JsonObject state)
        {
            int id = (int)state["next_id"];
            state["next_id"] = id + 1;
            return id;
        }

        public static JsonObject AddMonster(JsonObject state, int monsterId)
        {
            string now = Now();
            JsonObject monster = new JsonObject
            {
                ["user_monster_id"] = NextId(state), ["user_id"] = (int)state["user"]["user_id"], ["monster_id"] = monsterId,
                ["monster_exp"] = 0, ["ability_level"] = 1, ["add_attack"] = 0, ["add_defense"] = 0, ["favorite"] = 0,
                ["created"] = now, ["updated"] = now,
            };
            state["monsters"].AsArray().Add(monster);
            JsonArray book = state["book"].AsArray();
            if (!book.Any(id => (int)id == monsterId))
            {
                book.Add(monsterId);
            }
            Add(state["user"], "get_monster_count", 1);
            return monster;
        }

        public static JsonObject AddItem(JsonObject state, int itemId)
        {
            JsonObject item = new JsonObject
            {
                ["item_id"] = itemId, ["user_item_id"] = NextId(state), ["favorite"] = 0, ["created"] = Now(),
            };
            state["items"].AsArray().Add(item);
            return item;
        }

        public static JsonObject AddPresent(JsonObject state, int action, int itemType, int itemId, int count, int num)
        {
            int id = NextId(state);
            string now = Now();
            JsonObject present = new JsonObject
            {
                ["id"] = id, ["user_id"] = (int)state["user"]["user_id"], ["action"] = action, ["item_id"] = itemId,
                ["item_type"] = itemType, ["count"] = count, ["num"] = num, ["ability_lv"] = 1, ["lv"] = 1,
                ["user_present_id"] = id, ["limit_date"] = DateTime.Now.AddDays(30).ToString("yyyy-MM-dd HH:mm:ss"),
                ["created"] = now, ["updated"] = now,
            };
            state["presents"].AsArray().Add(present);
            return present;
        }

        public static void Add(JsonNode node, string key, int amount)
        {
            node[key] = (int)node[key] + amount;
        }

        public static JsonObject Find(JsonObject state, string list, string key, int id)
        {
            return state[list].AsArray().FirstOrDefault(n => (int)n[key] == id)?.AsObject();
        }
    }
}
