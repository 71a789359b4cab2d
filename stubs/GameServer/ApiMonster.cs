// Stand-in for the game's server: the monster box's sale, power-up (buildup) and evolution, from the user's monsters,
// items and rupee and the master rows of the monsters (their rarity's max level and evolution rupee, trade and build
// bases), with the formulas the game shows (ManagerStatusProxy.sellRupeeValue, m_GetBuildupExp, m_GetBuildupRupee).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Api
    {
        // Too little rupee for a power-up or an evolution; an evolution whose monster, level or items don't fit.
        private const int CodeNoRupee = 40050, CodeCannotEvolve = 40051;

        // A monster's master row with its rarity's max level and evolution rupee.
        private Dictionary<string, object> MonsterRow(int monsterId)
        {
            return master.Rows("SELECT m.monster_type_id, m.monster_rarity, m.next_evolution_monster_id, m.trade_base_count, m.build_base_count,"
                + " r.max_level, r.evolution_rupee FROM monster m JOIN monster_rarity r ON r.id = m.monster_rarity WHERE m.id = @p0", monsterId).FirstOrDefault();
        }

        // A user monster's level: the highest monster_level its exp reaches, at most its max level (1 at exp 0).
        private int MonsterLevel(JsonNode monster, Dictionary<string, object> row)
        {
            int exp = (int)monster["monster_exp"];
            int level = exp == 0 ? 1 : Math.Max(1, master.Int("SELECT monster_level FROM monster_level WHERE monster_exp <= @p0 ORDER BY monster_level DESC LIMIT 1", exp));
            return Math.Min(level, Convert.ToInt32(row["max_level"]));
        }

        private static int Column(Dictionary<string, object> row, string key)
        {
            return Convert.ToInt32(row[key]);
        }

        // monster/sell {sell_user_monster_ids}: each monster goes, its sell value floor(trade_base * (1 + level / 10))
        // into the user's rupee.
        private Reply MonsterSell(Request r)
        {
            int rupee = 0;
            foreach (int id in r.DataInts("sell_user_monster_ids"))
            {
                JsonObject monster = UserStore.Find(r.State, "monsters", "user_monster_id", id);
                if (monster == null)
                {
                    continue;
                }
                Dictionary<string, object> row = MonsterRow((int)monster["monster_id"]);
                rupee += (int)Math.Floor(Column(row, "trade_base_count") * (1 + MonsterLevel(monster, row) / 10.0));
                r.State["monsters"].AsArray().Remove(monster);
            }
            r.User["rupee"] = Math.Min(999999999, (int)r.User["rupee"] + rupee);
            return Reply.Ok(new JsonObject { ["rupee"] = (int)r.User["rupee"] });
        }

        // monster/buildup {base_user_monster_id, use_user_monster_ids}: costs the base's buildup rupee per material
        // (floor(build_base * 0.1 * rarity^0.2 * (1 + level / 10) / 10) * 10), adds each material's buildup exp
        // (floor(build_base * (1 + level / 10)), x1.5 for the base's type) up to the base's max level, removes the materials.
        private Reply MonsterBuildup(Request r)
        {
            JsonObject state = r.State, user = r.User;
            JsonObject target = UserStore.Find(state, "monsters", "user_monster_id", r.DataInt("base_user_monster_id"));
            List<JsonObject> materials = r.DataInts("use_user_monster_ids").Where(id => id != r.DataInt("base_user_monster_id"))
                .Select(id => UserStore.Find(state, "monsters", "user_monster_id", id)).Where(m => m != null).ToList();
            if (target == null || materials.Count == 0)
            {
                return Reply.Fail(CodeNoUser);
            }
            Dictionary<string, object> row = MonsterRow((int)target["monster_id"]);
            int level = MonsterLevel(target, row);
            int cost = (int)(Math.Floor(Column(row, "build_base_count") * 0.1f * Math.Pow(Column(row, "monster_rarity"), 0.2f) * (1 + level / 10.0) * 0.1f) * 10) * materials.Count;
            if ((int)user["rupee"] < cost)
            {
                return Reply.Fail(CodeNoRupee);
            }
            int exp = 0;
            foreach (JsonObject material in materials)
            {
                Dictionary<string, object> materialRow = MonsterRow((int)material["monster_id"]);
                float bonus = Column(materialRow, "monster_type_id") == Column(row, "monster_type_id") ? 1.5f : 1.0f;
                exp += (int)Math.Floor(Column(materialRow, "build_base_count") * (1 + MonsterLevel(material, materialRow) / 10.0f) * bonus);
                state["monsters"].AsArray().Remove(material);
            }
            int maxExp = master.Int("SELECT monster_exp FROM monster_level WHERE monster_level = @p0", Column(row, "max_level"));
            target["monster_exp"] = Math.Min(maxExp, (int)target["monster_exp"] + exp);
            target["updated"] = UserStore.Now();
            user["rupee"] = (int)user["rupee"] - cost;
            UserStore.Add(user, "monster_buildup_count", 1);
            return Reply.Ok(new JsonObject
            {
                ["base_user_monster"] = target.DeepClone(), ["user_rupee"] = new JsonObject { ["rupee"] = (int)user["rupee"] },
                ["formation_book_bonus"] = new JsonArray(), ["big_win_flag"] = false, ["plus_ability_level"] = (int)target["ability_level"],
            });
        }

        // monster/evolution {base_user_monster_id, use_user_item_ids}: a monster at its max level with a next form and the
        // items of its monster_evolution_item rows becomes that form (exp from 0); the items and the evolution rupee of the
        // form's rarity (what NGUIEvolutionCheck shows and checks) are spent.
        private Reply MonsterEvolution(Request r)
        {
            JsonObject state = r.State, user = r.User;
            JsonObject target = UserStore.Find(state, "monsters", "user_monster_id", r.DataInt("base_user_monster_id"));
            Dictionary<string, object> row = target == null ? null : MonsterRow((int)target["monster_id"]);
            if (row == null || Column(row, "next_evolution_monster_id") == 0 || MonsterLevel(target, row) < Column(row, "max_level"))
            {
                return Reply.Fail(CodeCannotEvolve);
            }
            List<JsonObject> items = new List<JsonObject>();
            foreach (Dictionary<string, object> need in master.Rows("SELECT evolution_item_id FROM monster_evolution_item WHERE monster_id = @p0", (int)target["monster_id"]))
            {
                JsonObject item = state["items"].AsArray().Select(i => i.AsObject())
                    .FirstOrDefault(i => (int)i["item_id"] == Column(need, "evolution_item_id") && !items.Contains(i));
                if (item == null)
                {
                    return Reply.Fail(CodeCannotEvolve);
                }
                items.Add(item);
            }
            int next = Column(row, "next_evolution_monster_id");
            int rupee = Column(MonsterRow(next), "evolution_rupee");
            if ((int)user["rupee"] < rupee)
            {
                return Reply.Fail(CodeNoRupee);
            }
            foreach (JsonObject item in items)
            {
                state["items"].AsArray().Remove(item);
            }
            user["rupee"] = (int)user["rupee"] - rupee;
            target["monster_id"] = next;
            target["monster_exp"] = 0;
            target["updated"] = UserStore.Now();
            if (!Holds(state["book"].AsArray(), next))
            {
                state["book"].AsArray().Add(next);
            }
            UserStore.Add(user, "monster_evolution_count", 1);
            return Reply.Ok(new JsonObject
            {
                ["base_user_monster"] = target.DeepClone(), ["user_rupee"] = new JsonObject { ["rupee"] = (int)user["rupee"] },
                ["formation_book_bonus"] = BookBonusFormations(state), ["big_win_flag"] = false, ["plus_ability_level"] = (int)target["ability_level"],
            });
        }
    }
}
