// Stand-in for the game's server: raids. A boss met in a quest during a raid event (master event type 1), kept by the user
// who met it ("raids"), fought with event points, helped by friends, escaped; the user's points per event ("raid_events").
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Api
    {
        // Raid refusals that SocialHelper.RaidStateErrorHandler / RaidStartErrorHandle read: 40107..40114 close the raid
        // (RaidCloseCallBack; here: the boss is gone, defeated or escaped), 40116 reloads the event points.
        private const int CodeRaidGone = 40107, CodeNoEventPoint = 40116;
        // encount_id = owner user id * EncountBase + the owner's next id, so any user's request finds the owner.
        private const int EncountBase = 100000;

        // The raid event running now: the newest open event of type 1 (as MasterEventData.m_GetCurrentEventIds picks it).
        private Dictionary<string, object> RaidEvent()
        {
            return master.Rows("SELECT event_id, disable_date FROM event WHERE type = 1 AND @p0 BETWEEN enable_date AND disable_date ORDER BY enable_date DESC LIMIT 1",
                UserStore.Now()).FirstOrDefault();
        }

        private static JsonArray Raids(JsonObject state)
        {
            return (state["raids"] ??= new JsonArray()).AsArray();
        }

        // The user's points in one event: {point, total_point, total_defeat_count, chain_count, last_defeat_time}.
        private static JsonObject RaidPoints(JsonObject state, int eventId)
        {
            JsonObject events = (state["raid_events"] ??= new JsonObject()).AsObject();
            return (events[eventId.ToString()] ??= new JsonObject
            {
                ["point"] = 0, ["total_point"] = 0, ["total_defeat_count"] = 0, ["chain_count"] = 0, ["last_defeat_time"] = UserStore.Now(),
            }).AsObject();
        }

        // quest/end's encounter: a clear during a raid event, in the quest area of a raid master row, meets that raid's boss
        // at its lowest level, when the user has no boss left alive; it stays until the event ends. Null otherwise.
        private JsonObject RaidEncounter(JsonObject state, int questId)
        {
            Dictionary<string, object> raidEvent = RaidEvent();
            if (raidEvent == null || Raids(state).Any(e => Alive(e.AsObject())))
            {
                return null;
            }
            Dictionary<string, object> raid = master.Rows("SELECT r.raid_id, s.lv, s.max_hp FROM raid r JOIN quest q ON q.quest_area_id = r.quest_area_id"
                + " JOIN raid_status s ON s.raid_id = r.raid_id WHERE q.id = @p0 ORDER BY s.lv LIMIT 1", questId).FirstOrDefault();
            if (raid == null)
            {
                return null;
            }
            int raidId = Convert.ToInt32(raid["raid_id"]), lv = Convert.ToInt32(raid["lv"]), maxHp = Convert.ToInt32(raid["max_hp"]);
            int owner = (int)state["user"]["user_id"];
            JsonObject encounter = new JsonObject
            {
                ["encount_id"] = owner * EncountBase + UserStore.NextId(state), ["event_id"] = Convert.ToInt32(raidEvent["event_id"]), ["user_id"] = owner,
                ["raid_id"] = raidId, ["lv"] = lv, ["max_hp"] = maxHp, ["active_hp"] = maxHp, ["battle_count"] = 0,
                ["limit_time"] = (string)raidEvent["disable_date"], ["escape"] = false,
                ["parts"] = new JsonArray(master.Rows("SELECT p.parts_id, s.max_hp FROM raid_parts p JOIN raid_parts_status s ON s.parts_id = p.parts_id"
                    + " WHERE p.raid_id = @p0 AND s.lv = @p1 ORDER BY p.parts_id", raidId, lv)
                    .Select(p => (JsonNode)new JsonObject { ["parts_id"] = Convert.ToInt32(p["parts_id"]), ["active_hp"] = Convert.ToInt32(p["max_hp"]) }).ToArray()),
                ["party"] = new JsonArray(new JsonObject { ["user_id"] = owner, ["user_type"] = 1, ["point"] = 0, ["damage_amount"] = 0, ["battle_count"] = 0 }),
                ["help"] = new JsonArray(),
            };
            Raids(state).Add(encounter);
            return EncounterValue(encounter);
        }

        // An encounter by id with the state of the user who met it (the caller's own state when it is theirs).
        private (JsonObject owner, JsonObject encounter) FindEncounter(Request r, int encountId)
        {
            int ownerId = encountId / EncountBase;
            JsonObject owner = ownerId == (int)r.User["user_id"] ? r.State : store.Load(ownerId);
            JsonObject encounter = owner == null ? null : Raids(owner).FirstOrDefault(e => (int)e["encount_id"] == encountId)?.AsObject();
            return (owner, encounter);
        }

        private void SaveOwner(Request r, JsonObject owner)
        {
            if (owner != r.State)
            {
                store.Save(owner);
            }
        }

        // A user as the raid lists show them (g_RaidUserParam: user_id, name, level, leader_monster).
        private JsonObject RaidUser(int userId)
        {
            JsonObject state = store.Load(userId);
            if (state == null)
            {
                return null;
            }
            JsonObject user = UserValue(state);
            return new JsonObject { ["user_id"] = userId, ["name"] = (string)user["name"], ["level"] = (int)user["level"], ["leader_monster"] = user["leader_monster"]?.DeepClone() };
        }

        // SocialRaidEncountData.
        private JsonObject EncounterValue(JsonObject e)
        {
            return new JsonObject
            {
                ["encount_id"] = (int)e["encount_id"], ["event_id"] = (int)e["event_id"], ["user_id"] = (int)e["user_id"], ["raid_id"] = (int)e["raid_id"],
                ["lv"] = (int)e["lv"], ["max_hp"] = (int)e["max_hp"], ["active_hp"] = (int)e["active_hp"], ["battle_count"] = (int)e["battle_count"],
                ["limit_time"] = (string)e["limit_time"], ["user"] = RaidUser((int)e["user_id"]),
            };
        }

        // SocialRaidPartsData[]: the master row of each part at the boss's level, with its HP left.
        private JsonArray PartsValue(JsonObject e)
        {
            return new JsonArray(e["parts"].AsArray().Select(p =>
            {
                Dictionary<string, object> row = master.Rows("SELECT max_hp, attack, defense, ability_rate FROM raid_parts_status WHERE parts_id = @p0 AND lv = @p1",
                    (int)p["parts_id"], (int)e["lv"]).First();
                return (JsonNode)new JsonObject
                {
                    ["parts_id"] = (int)p["parts_id"], ["lv"] = (int)e["lv"], ["max_hp"] = Convert.ToInt32(row["max_hp"]), ["attack"] = Convert.ToInt32(row["attack"]),
                    ["defense"] = Convert.ToInt32(row["defense"]), ["ability_rate"] = Convert.ToDouble(row["ability_rate"]), ["bonus_point"] = 0, ["active_hp"] = (int)p["active_hp"],
                };
            }).ToArray());
        }

        private static bool Alive(JsonObject e)
        {
            return e != null && (int)e["active_hp"] > 0 && !(bool)e["escape"];
        }

        // event/getMyInfo[/cols] {event_id}: the user's points in the event, the rank among all users by total points, and
        // the defeat chain.
        private Reply EventGetMyInfo(Request r)
        {
            int eventId = r.DataInt("event_id");
            JsonObject points = RaidPoints(r.State, eventId);
            int total = (int)points["total_point"];
            int rank = 1 + store.UserIds().Where(id => id != (int)r.User["user_id"])
                .Select(id => store.Load(id)?["raid_events"]?[eventId.ToString()]).Count(p => p != null && (int)p["total_point"] > total);
            return Reply.Ok(new JsonObject
            {
                ["rank"] = rank, ["point"] = (int)points["point"], ["total_point"] = total, ["total_defeat_count"] = (int)points["total_defeat_count"],
                ["raid_chain"] = new JsonObject { ["event_id"] = eventId, ["chain_count"] = (int)points["chain_count"], ["last_defeat_time"] = (string)points["last_defeat_time"] },
            });
        }

        // raid/getList {event_id}: the user's own bosses alive in the event, and those of other users who asked them for help.
        private Reply RaidGetList(Request r)
        {
            int eventId = r.DataInt("event_id"), self = (int)r.User["user_id"];
            IEnumerable<JsonObject> own = Raids(r.State).Select(e => e.AsObject());
            IEnumerable<JsonObject> helped = store.UserIds().Where(id => id != self).SelectMany(id => Raids(store.Load(id)).Select(e => e.AsObject()))
                .Where(e => Holds(e["help"].AsArray(), self));
            return Reply.Ok(new JsonArray(own.Concat(helped).Where(e => Alive(e) && (int)e["event_id"] == eventId).Select(e => (JsonNode)EncounterValue(e)).ToArray()));
        }

        // raid/getDetail {encount_id}: the boss, its parts and the party that fought it.
        private Reply RaidGetDetail(Request r)
        {
            JsonObject e = FindEncounter(r, r.DataInt("encount_id")).encounter;
            if (e == null)
            {
                return Reply.Fail(CodeRaidGone);
            }
            return Reply.Ok(new JsonObject
            {
                ["encount"] = EncounterValue(e), ["parts"] = PartsValue(e),
                ["party"] = new JsonArray(e["party"].AsArray().Select((p, i) => (JsonNode)new JsonObject
                {
                    ["party_id"] = i + 1, ["encount_id"] = (int)e["encount_id"], ["user_id"] = (int)p["user_id"], ["point"] = (int)p["point"],
                    ["damage_amount"] = (int)p["damage_amount"], ["battle_count"] = (int)p["battle_count"], ["user_type"] = (int)p["user_type"],
                    ["finish_flag"] = (int)e["active_hp"] > 0 ? 0 : 1, ["escape_flag"] = (bool)e["escape"] ? 1 : 0, ["user"] = RaidUser((int)p["user_id"]),
                }).ToArray()),
            });
        }

        // raid/checkState {encount_id}: a boss still alive can be fought; the answer gives the event points and the users
        // of its party other than the caller (the friend board lists those, or the friends when fewer than two).
        private Reply RaidCheckState(Request r)
        {
            JsonObject e = FindEncounter(r, r.DataInt("encount_id")).encounter;
            if (!Alive(e))
            {
                return Reply.Fail(CodeRaidGone);
            }
            int self = (int)r.User["user_id"];
            return Reply.Ok(new JsonObject
            {
                ["event_point"] = new JsonObject { ["event_point"] = (int)r.User["event_point"], ["event_point_max"] = (int)r.User["event_point_max"] },
                ["member"] = new JsonArray(e["party"].AsArray().Select(p => (int)p["user_id"]).Where(id => id != self).Select(id => (JsonNode)id).ToArray()),
            });
        }

        // raid/start {encount_id, deck, members[{user_id, user_monster_id}]}: spends one event point, counts the battle on the
        // boss and the caller's party entry, and answers the boss with its parts and the members' monsters. The battle is
        // kept for raid/end, with the HP the boss and each part had lost when it started.
        private Reply RaidStart(Request r)
        {
            int encountId = r.DataInt("encount_id");
            (JsonObject owner, JsonObject e) = FindEncounter(r, encountId);
            if (!Alive(e))
            {
                return Reply.Fail(CodeRaidGone);
            }
            JsonObject user = r.User;
            if ((int)user["event_point"] < 1)
            {
                return Reply.Fail(CodeNoEventPoint);
            }
            UserStore.Add(user, "event_point", -1);
            user["event_point_updated"] = UserStore.Now();
            int self = (int)user["user_id"];
            JsonObject party = e["party"].AsArray().FirstOrDefault(p => (int)p["user_id"] == self)?.AsObject();
            bool first = party == null || (int)party["battle_count"] == 0;
            if (party == null)
            {
                party = new JsonObject { ["user_id"] = self, ["user_type"] = 2, ["point"] = 0, ["damage_amount"] = 0, ["battle_count"] = 0 };
                e["party"].AsArray().Add(party);
            }
            UserStore.Add(party, "battle_count", 1);
            UserStore.Add(e, "battle_count", 1);
            SaveOwner(r, owner);
            JsonArray members = (r.Data["members"] as JsonArray)?.DeepClone().AsArray() ?? new JsonArray();
            JsonArray memberMonsters = new JsonArray(members.Select(m => store.Load((int)m["user_id"]) is JsonObject friend
                ? UserStore.Find(friend, "monsters", "user_monster_id", (int)m["user_monster_id"])?.DeepClone() : null).Where(m => m != null).ToArray());
            JsonArray parts = PartsValue(e);
            r.State["raid_battle"] = new JsonObject
            {
                ["encount_id"] = encountId, ["first"] = first, ["members"] = members.DeepClone(), ["lost"] = (int)e["max_hp"] - (int)e["active_hp"],
                ["parts_lost"] = new JsonObject(parts.Select(p => KeyValuePair.Create(((int)p["parts_id"]).ToString(), (JsonNode)((int)p["max_hp"] - (int)p["active_hp"])))),
            };
            return Reply.Ok(new JsonObject
            {
                ["user_id"] = self, ["raid"] = new JsonObject { ["encount"] = EncounterValue(e), ["parts"] = parts }, ["deck"] = r.DataString("deck"),
                ["members"] = members, ["member_monsters"] = memberMonsters, ["continue_count"] = 0, ["point"] = (int)RaidPoints(r.State, (int)e["event_id"])["point"],
            });
        }

        // raid/end {encount{encount_id, active_hp, damage}, parts[{parts_id, active_hp, damage}]}: the damage sent is all the
        // boss (or part) has lost (its max HP less its HP left), so the battle's damage is that less what it had lost at
        // raid/start; it lowers the boss's and the parts' HP (not below 0); the battle's points are that damage times the
        // raid status's point_rate (floored, as the continue dialog of SceneBattleQuest shows them), with its
        // first_bonus_point for the user's first battle on the boss and its bonus_point for the one that defeats it. A defeat
        // counts in the user's defeats and chain (one more when within the raid_chain_rate duration of the last defeat, else
        // 1) and gives the boss's master drops (monster and item) as the reward.
        private Reply RaidEnd(Request r)
        {
            JsonObject state = r.State, user = r.User;
            JsonNode battle = state["raid_battle"];
            JsonNode sent = r.Data["encount"];
            int encountId = sent == null ? 0 : (int)sent["encount_id"];
            (JsonObject owner, JsonObject e) = FindEncounter(r, encountId);
            if (battle == null || (int)battle["encount_id"] != encountId || e == null)
            {
                return Reply.Fail(CodeRaidGone);
            }
            state["raid_battle"] = null;
            bool wasAlive = Alive(e);
            int damage = Math.Max(0, (int)sent["damage"] - (int)battle["lost"]);
            e["active_hp"] = Math.Max(0, (int)e["active_hp"] - damage);
            foreach (JsonNode part in (r.Data["parts"] as JsonArray) ?? new JsonArray())
            {
                JsonNode kept = e["parts"].AsArray().FirstOrDefault(p => (int)p["parts_id"] == (int)part["parts_id"]);
                int partDamage = Math.Max(0, (int)part["damage"] - ((int?)battle["parts_lost"][((int)part["parts_id"]).ToString()] ?? 0));
                if (kept != null)
                {
                    kept["active_hp"] = Math.Max(0, (int)kept["active_hp"] - partDamage);
                    damage += partDamage;
                }
            }
            bool defeated = wasAlive && (int)e["active_hp"] == 0;
            Dictionary<string, object> status = master.Rows("SELECT point_rate, bonus_point, first_bonus_point FROM raid_status WHERE raid_id = @p0 AND lv = @p1",
                (int)e["raid_id"], (int)e["lv"]).First();
            int damagePoint = (int)Math.Floor(damage * Convert.ToDouble(status["point_rate"]));
            int firstBonus = (bool)battle["first"] ? Convert.ToInt32(status["first_bonus_point"]) : 0, bonus = defeated ? Convert.ToInt32(status["bonus_point"]) : 0;
            int eventId = (int)e["event_id"], self = (int)user["user_id"];
            JsonObject points = RaidPoints(state, eventId);
            int gained = damagePoint + firstBonus + bonus;
            UserStore.Add(points, "point", gained);
            UserStore.Add(points, "total_point", gained);
            JsonNode party = e["party"].AsArray().First(p => (int)p["user_id"] == self);
            UserStore.Add(party, "point", gained);
            UserStore.Add(party, "damage_amount", damage);
            JsonObject reward = new JsonObject { ["rupee"] = 0, ["exp"] = 0, ["monster"] = new JsonArray(), ["item"] = new JsonArray() };
            if (defeated)
            {
                UserStore.Add(points, "total_defeat_count", 1);
                DateTime last = DateTime.Parse((string)points["last_defeat_time"]);
                int chain = (int)points["chain_count"];
                int duration = chain < 1 ? -1 : master.Int("SELECT duration FROM raid_chain_rate WHERE event_id = @p0 AND chain_count <= @p1 ORDER BY chain_count DESC LIMIT 1", eventId, chain);
                points["chain_count"] = duration > 0 && DateTime.Now <= last.AddSeconds(duration) ? chain + 1 : 1;
                points["last_defeat_time"] = UserStore.Now();
                Dictionary<string, object> boss = master.Rows("SELECT m.drop_monster_id, m.drop_item_id FROM raid r JOIN monster m ON m.id = r.monster_id WHERE r.raid_id = @p0",
                    (int)e["raid_id"]).First();
                int dropMonster = Convert.ToInt32(boss["drop_monster_id"]), dropItem = Convert.ToInt32(boss["drop_item_id"]);
                if (dropMonster > 0)
                {
                    UserStore.AddMonster(state, dropMonster);
                    reward["monster"].AsArray().Add(dropMonster);
                }
                if (dropItem > 0)
                {
                    UserStore.AddItem(state, dropItem);
                    reward["item"].AsArray().Add(dropItem);
                }
            }
            SaveOwner(r, owner);
            return Reply.Ok(new JsonObject
            {
                ["point"] = new JsonObject { ["damage"] = damagePoint, ["bonus"] = bonus, ["first_bonus"] = firstBonus, ["parts_bonus"] = 0, ["chain_bonus"] = 0 },
                ["event_point"] = new JsonObject { ["user_id"] = self, ["event_point"] = (int)user["event_point"], ["event_point_max"] = (int)user["event_point_max"] },
                ["members"] = new JsonArray(battle["members"].AsArray().Select(m => (JsonNode)FriendValue((int)m["user_id"])).ToArray()),
                ["reward"] = reward,
                ["raid_chain"] = new JsonObject { ["event_id"] = eventId, ["chain_count"] = (int)points["chain_count"], ["last_defeat_time"] = (string)points["last_defeat_time"] },
            });
        }

        // raid/setParty {encount_id, member_ids}: the user's friends named (state "friends", user ids) are asked for help;
        // the boss shows in their raid lists from then on.
        private Reply RaidSetParty(Request r)
        {
            (JsonObject owner, JsonObject e) = FindEncounter(r, r.DataInt("encount_id"));
            if (!Alive(e))
            {
                return Reply.Fail(CodeRaidGone);
            }
            JsonArray friends = Friends(r.State);
            JsonArray help = e["help"].AsArray();
            foreach (int id in r.DataInts("member_ids").Where(id => Holds(friends, id) && !Holds(help, id)))
            {
                help.Add(id);
            }
            SaveOwner(r, owner);
            return Reply.Ok();
        }

        // raid/setEscape {encount_id}: the user's own boss is left: it leaves every raid list.
        private Reply RaidSetEscape(Request r)
        {
            (JsonObject owner, JsonObject e) = FindEncounter(r, r.DataInt("encount_id"));
            if (e == null || owner != r.State)
            {
                return Reply.Fail(CodeRaidGone);
            }
            e["escape"] = true;
            return Reply.Ok();
        }

        // raid/restart {encount_id}: a continue of the raid costs g_CoinPrice coins, as for quests; with fewer coins it is
        // refused with the general "cannot pay" code (the raid's continue handler reads no code: it shows the error and
        // the continue window again).
        private Reply RaidRestart(Request r)
        {
            if (!SpendCoins(r, CoinPrice))
            {
                return Reply.Fail(CodeCannotPay);
            }
            return Reply.Ok(new JsonObject { ["stone_counts"] = r.User["stone_counts"].DeepClone() });
        }
    }
}
