// Stand-in for the game's server: the item box's endpoints, and the monster book as user/getInit gives it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Api
    {
        // item/sell {sell_user_item_ids}: each of the user's items named is removed and its master sell_price added to
        // the user's rupee (capped as the game's UserData.m_ChangeRupee caps it); ids the user doesn't hold are skipped.
        private Reply ItemSell(Request r)
        {
            JsonObject state = r.State, user = r.User;
            int rupee = 0;
            foreach (int id in r.DataInts("sell_user_item_ids"))
            {
                JsonObject item = UserStore.Find(state, "items", "user_item_id", id);
                if (item == null)
                {
                    continue;
                }
                rupee += master.Int("SELECT sell_price FROM item WHERE id = @p0", (int)item["item_id"]);
                state["items"].AsArray().Remove(item);
            }
            user["rupee"] = Math.Min(999999999, (int)user["rupee"] + rupee);
            return Reply.Ok(new JsonObject { ["user_rupee"] = (int)user["rupee"] });
        }

        // The monster book: each monster the user has owned (get_flag 1), then each only seen (book_seen, get_flag 0).
        private static JsonArray MonsterBook(JsonObject state)
        {
            JsonArray owned = state["book"].AsArray();
            return new JsonArray(owned.Select(id => (JsonNode)new JsonObject { ["monster_id"] = (int)id, ["get_flag"] = 1 })
                .Concat(((state["book_seen"] as JsonArray) ?? new JsonArray()).Where(id => !owned.Any(o => (int)o == (int)id))
                    .Select(id => (JsonNode)new JsonObject { ["monster_id"] = (int)id, ["get_flag"] = 0 })).ToArray());
        }

        // The formation book bonuses reached: the formation_book_bonus rows whose race the user's book holds at least
        // bonus_num owned monsters of (as the game's bonus detail counts them).
        private JsonArray FormationBookBonus(JsonObject state)
        {
            return new JsonArray(ReachedBookBonuses(state).Select(b => (JsonNode)Convert.ToInt32(b["id"])).ToArray());
        }

        // The formation_book_bonus rows the user's book reaches: bonus_num owned monsters of the row's race.
        private IEnumerable<Dictionary<string, object>> ReachedBookBonuses(JsonObject state)
        {
            int[] owned = state["book"].AsArray().Select(id => (int)id).ToArray();
            return master.Rows("SELECT id, monster_race_id, bonus_num, formation_id FROM formation_book_bonus ORDER BY id")
                .Where(b => master.Rows("SELECT id FROM monster WHERE monster_race_id = @p0", b["monster_race_id"])
                    .Count(m => owned.Contains(Convert.ToInt32(m["id"]))) >= Convert.ToInt32(b["bonus_num"]));
        }

        // The monsters of a quest's floors (its quest/start answer) are seen in the user's monster book once the quest ends.
        private static void BookSeen(JsonObject state, JsonNode quest)
        {
            JsonArray seen = (JsonArray)(state["book_seen"] ??= new JsonArray());
            foreach (JsonNode floor in quest?["start"]?["info"]?.AsObject().Select(f => f.Value) ?? Enumerable.Empty<JsonNode>())
            {
                foreach (JsonNode enemy in floor["quest_battle_monster_formation"].AsArray())
                {
                    if (!Holds(seen, (int)enemy["monster_id"]))
                    {
                        seen.Add((int)enemy["monster_id"]);
                    }
                }
            }
        }
    }
}
