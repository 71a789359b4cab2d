// Stand-in for the game's server: the endpoint table and what each endpoint answers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Api
    {
        private class Route
        {
            public bool Open; // answered without a logged-in user
            public Func<Request, Reply> Run;
        }

        // Starter team per monster_type_id 1..3 (the monsters the tutorial shows), its formations and positions
        // (per formation: members 1..4, then the helper slot), and the formations a new player owns.
        private static readonly int[][] Starters = { new[] { 1, 28, 271, 64 }, new[] { 4, 31, 265, 64 }, new[] { 7, 25, 268, 64 } };
        private static readonly int[] StartFormations = { 25, 8, 23 };
        private static readonly int[][] StartPositions = { new[] { 1, 1, 12 }, new[] { 15, 12, 3 }, new[] { 7, 2, 9 }, new[] { 9, 4, 7 }, new[] { 3, 5, 14 } };
        private static readonly int[] OwnedFormations = { 25, 8, 23, 21 };
        // Tutorial battles by the step that reports them: quest id, exp, rupee, friend points (as the tutorial shows).
        private static readonly Dictionary<int, int[]> TutorialQuests = new Dictionary<int, int[]>
        {
            [2] = new[] { 1, 1090, 1600, 5 }, [5] = new[] { 2, 1760, 1100, 0 }, [6] = new[] { 3, 1570, 1950, 0 },
        };
        private const int TutorialLastStep = 7;
        private const int CodeSession = 49000, CodeTutorial = 40035, CodeAppVersion = 49009, CodeMasterVersion = 49011;
        private const int CodeCannotPay = 40020, CodeGachaClosed = 40021, CodeAchieveNotReady = 40022, CodeQuestEventNotReady = 40023;
        // Too few action points for a quest (SocialHelper.QuestStartErrorHandler reloads the user after its dialog).
        private const int CodeActionPoint = 40030;
        // Too few coins for a quest continue (SocialHelper.m_SendQuestContinue: 40040 -> BattleQuestManager.Buy), and its
        // price (ProjectData.g_CoinPrice).
        private const int CodeNoCoins = 40040, CoinPrice = 100;
        // The enemies' places on a quest floor (formation 1, its middle line, as in Data/tutorial1) and a guest helper's
        // friend points (SocialFriendData.AddQuestFriendPoint for one not a friend).
        private static readonly int[] EnemyPositions = { 8, 7, 9 };
        private const int GuestHelpPoint = 5;
        // An unknown user named by a friend request or mail: the game's general error window.
        private const int CodeNoUser = 404;
        // Present action of an achievement's reward (present_text type).
        private const int PresentAchieve = 4;
        // Present action of a quest event's reward (present_text type).
        private const int PresentQuestEvent = 5;
        // The counters of a quest event per quest (SocialHelper.m_GetQuestEventSingle's colmuns); quest_event_type 1..5 reads
        // one of them for its option quest, 7..10 the sum of counters 2..5 over the quests of the event's area.
        private static readonly string[] QuestEventCounters = { "quest_event_clear_count", "quest_event_ko_monster_count",
            "quest_event_drop_monster_count", "quest_event_drop_item_count", "quest_event_drop_rupee_count" };
        // The user's counter per achieve_type 1..8 (AchievementBase.m_GetParams); type 3 is a quest of the history instead.
        private static readonly string[] AchieveCounters = { "clear_quest_count", "clear_quest_area_count", null, "get_monster_count",
            "total_login_count", "monster_buildup_count", "monster_evolution_count", "monster_evolution_history_count" };

        private readonly UserStore store;
        private readonly MasterDatabase master;
        private readonly Dictionary<string, Route> routes = new Dictionary<string, Route>();

        public Api(UserStore store, MasterDatabase master)
        {
            this.store = store;
            this.master = master;
            Open("user/setUser", r => Reply.Ok(store.Create(store.NextUserId())["user"]["user_id"].DeepClone()));
            Open("download/dbMonsterMaster", r => Reply.Raw(master.Zip, "application/zip"));
            Open("debug/bugTracker", BugTracker);
            User("user/get", UserGet);
            User("user/getInit", UserGetInit);
            User("tutorial/getCurrentProgress", r => Reply.Ok(new JsonObject { ["progress"] = (int)r.State["tutorial"], ["user"] = UserValue(r.State) }));
            User("tutorial/count", TutorialCount);
            User("tutorial/end", TutorialEnd);
            User("gacha/play", r => GachaPlay(r, r.PathNumber(2)));
            User("present/get", r => Reply.Ok(r.State["presents"].DeepClone()));
            User("present/pickup", PresentPickup);
            User("achieve/setAchieve", SetAchieve);
            User("quest/getQuestEvent", GetQuestEvent);
            User("quest/setQuestEvent", SetQuestEvent);
            User("monster/get", r => Reply.Ok(r.State["monsters"].DeepClone()));
            User("monster/getBook", r => Reply.Ok(r.State["book"].DeepClone()));
            User("item/get", r => Reply.Ok(r.State["items"].DeepClone()));
            User("monsterDeck/update", DeckUpdate);
            User("monster/updateFavorite", r => Favorite(r, "monsters", "user_monster_id"));
            User("item/updateFavorite", r => Favorite(r, "items", "user_item_id"));
            User("user/editName", r => SetUserField(r, "name"));
            User("user/editComment", r => SetUserField(r, "comment"));
            User("user/setRegistrationId", r => SetUserField(r, "registration_id"));
            User("user/editPushFlag", r => { r.State["push_flag"] = r.DataInt("push_flag"); return Reply.Ok(); });
            User("friend/request", FriendRequest);
            User("friend/pending", r => Reply.Ok(new JsonArray(r.State["friend_pending"].AsArray().Select(id => (JsonNode)FriendValue((int)id)).Where(f => f != null).ToArray())));
            User("friend/sendMail", SendMail);
            User("friend/getMail", r => Reply.Ok(new JsonArray(r.State["mail"].AsArray().Select(m => (JsonNode)new JsonObject
            {
                ["mail"] = new JsonObject { ["id"] = (int)m["id"], ["detail"] = (string)m["detail"], ["created"] = (string)m["created"] },
                ["user"] = FriendValue((int)m["user_id"]),
            }).ToArray())));
            User("friend/getGuest", r => Reply.Ok(Guests(r)));
            User("quest/start", QuestStart);
            User("quest/end", QuestEnd);
            User("quest/restart", QuestRestart);
            // The shop: expansions, refills and a Google Play purchase.
            User("monster/upBox", r => Expand(r, "monster_max"));
            User("item/upItem", r => Expand(r, "item_max"));
            User("friend/upFriend", r => Expand(r, "friend_limit"));
            User("user/cureActionPoint", r => Cure(r, "action_point"));
            User("user/cureEventPoint", r => Cure(r, "event_point"));
            User("paymentGoogle/shopBuy", ShopBuy);
            // Gacha
            User("gacha/getGachaNews", GachaNews);
            User("gacha/getStepInfo", r => GachaStepInfo(r, r.PathNumber(2)));
            // Account: serial codes, invitations, costumes, migration
            User("invite/setId", InviteSetId);
            User("serial/setBonus", SerialSetBonus);
            User("user/setBody", SetBody);
            User("user/restore", Restore);
            // Social: friends and mail (ApiSocial.cs).
            User("user/search", UserSearch);
            User("friend/allow", FriendAllow);
            User("friend/deny", FriendDeny);
            User("friend/delete", FriendDelete);
            User("friend/deleteMail", DeleteMail);
            // Item box
            User("item/sell", ItemSell);
            // Monster box, power-up, evolution
            User("monster/sell", MonsterSell);
            User("monster/buildup", MonsterBuildup);
            User("monster/evolution", MonsterEvolution);
            // Raid
            User("event/getMyInfo", EventGetMyInfo);
            User("raid/getList", RaidGetList);
            User("raid/getDetail", RaidGetDetail);
            User("raid/checkState", RaidCheckState);
            User("raid/start", RaidStart);
            User("raid/end", RaidEnd);
            User("raid/restart", RaidRestart);
            User("raid/setParty", RaidSetParty);
            User("raid/setEscape", RaidSetEscape);
        }

        private void Open(string key, Func<Request, Reply> run)
        {
            routes[key] = new Route { Open = true, Run = run };
        }

        private void User(string key, Func<Request, Reply> run)
        {
            routes[key] = new Route { Run = run };
        }

        public Reply Dispatch(Request request)
        {
            if (request.Parts[0] == "webview")
            {
                return WebPage(request);
            }
            // Key = first two path parts without a trailing number: tutorial/count03 -> tutorial/count.
            string key = request.Parts.Length > 1 ? request.Parts[0] + "/" + request.Parts[1].TrimEnd("0123456789".ToCharArray()) : request.Parts[0];
            routes.TryGetValue(key, out Route route);
            if (route != null && route.Open)
            {
                return route.Run(request);
            }
            // Everything else is a player's request: no token -> session error, which makes the game log in and resend.
            if (request.TokenUserId <= 0)
            {
                return Reply.Fail(CodeSession);
            }
            request.State = store.Load(request.TokenUserId) ?? store.Create(request.TokenUserId);
            if (Version.TryParse(request.Field("version"), out Version app) && Version.TryParse(master.AppVersion, out Version need) && app < need)
            {
                return Reply.Fail(CodeAppVersion);
            }
            string serverVersion = request.Field("serv_version");
            if (serverVersion.Length > 0 && serverVersion != master.ServerVersion)
            {
                return Reply.Fail(CodeMasterVersion);
            }
            Reply reply;
            if (route == null)
            {
                Console.WriteLine("  unknown endpoint /" + request.Path + " data " + request.Data.ToJsonString());
                reply = Reply.Ok();
            }
            else
            {
                reply = route.Run(request);
            }
            store.Save(request.State);
            return reply;
        }

        private static Reply BugTracker(Request r)
        {
            string log = r.Form == null ? string.Empty : (string)r.Form["debug_log"];
            Console.WriteLine("  bug report " + (r.Form == null ? string.Empty : (string)r.Form["category_key"]) + ": " + (log ?? string.Empty).Split('\n')[0]);
            return Reply.Ok();
        }

        // Pages under web_root: the agreement page links to webview/true (accept) and webview/false (decline).
        private static Reply WebPage(Request r)
        {
            string root = r.Host;
            string page = r.Parts.Length > 1 ? r.Parts[1] : string.Empty;
            string body = page == "agreement"
                ? "<p>Terms of use.</p><p><a href=\"" + root + "webview/true\">Agree</a> <a href=\"" + root + "webview/false\">Decline</a></p>"
                : "<p>" + page + "</p>";
            return Reply.Raw(Encoding.UTF8.GetBytes("<html><body>" + body + "</body></html>"), "text/html; charset=utf-8");
        }

        // The SocialUserData the game reads: the stored user with level and leader worked out.
        private JsonObject UserValue(JsonObject state)
        {
            JsonObject user = state["user"].DeepClone().AsObject();
            user["level"] = Math.Max(1, master.Int("SELECT level FROM level WHERE exp <= @p0 ORDER BY level DESC LIMIT 1", (int)user["exp"]));
            JsonNode deck = state["decks"].AsArray().FirstOrDefault(d => (int)d["deck_number"] == 0);
            JsonObject leader = deck == null ? null : UserStore.Find(state, "monsters", "user_monster_id", (int)deck["leader_user_monster_id"]);
            user["leader_monster"] = leader == null ? null : new JsonObject
            {
                ["user_monster_id"] = (int)leader["user_monster_id"], ["monster_id"] = (int)leader["monster_id"],
                ["monster_exp"] = (int)leader["monster_exp"], ["ability_level"] = (int)leader["ability_level"],
            };
            return user;
        }

        private Reply UserGet(Request r)
        {
            if (!(bool)r.State["tutorial_end"])
            {
                return Reply.Fail(CodeTutorial);
            }
            r.User["last_login_date"] = UserStore.Now();
            return Reply.Ok(UserValue(r.State));
        }

        private Reply UserGetInit(Request r)
        {
            if (!(bool)r.State["tutorial_end"])
            {
                return Reply.Fail(CodeTutorial);
            }
            JsonObject state = r.State;
            return Reply.Ok(new JsonObject
            {
                ["player_body"] = state["player_body"].DeepClone(),
                ["monster"] = state["monsters"].DeepClone(),
                ["monster_book"] = MonsterBook(state),
                ["monster_deck_old"] = state["decks"].DeepClone(),
                ["formation"] = state["formations"].DeepClone(),
                ["formation_bonus"] = FormationBookBonus(state),
                ["item"] = state["items"].DeepClone(),
                ["quest_history"] = state["quest_history"].DeepClone(),
                ["quest_event_history"] = QuestEventHistory(state).DeepClone(),
                ["quest_help_history"] = QuestHelpHistory(state),
                ["quest_guerrilla"] = new JsonArray(),
                ["friend"] = new JsonArray(Friends(state).Select(id => (JsonNode)FriendValue((int)id)).Where(f => f != null).ToArray()),
                ["guest"] = Guests(r),
                ["login_bonus"] = LoginBonus(state),
                ["quest_result"] = state["quest"]?["start"]?.DeepClone(),
            });
        }

        // The helper report since the last login: my page shows it once and adds its points to the friend points the
        // user/get before it gave, so they are credited here and the report starts again from zero.
        private static JsonObject QuestHelpHistory(JsonObject state)
        {
            JsonObject history = state["quest_help_history"].DeepClone().AsObject();
            UserStore.Add(state["user"], "friend_point", (int)history["friend_point"]);
            state["quest_help_history"] = new JsonObject { ["friend_point"] = 0, ["help_user_count"] = 0 };
            return history;
        }

        // The other users who aren't friends, as guests a quest may take a helper from (friends come in the friend list).
        private JsonArray Guests(Request r)
        {
            return new JsonArray(store.UserIds().Where(id => id != (int)r.User["user_id"] && !Holds(Friends(r.State), id))
                .Select(id => (JsonNode)FriendValue(id)).Where(f => f != null).ToArray());
        }

        // Another user as the game's SocialFriendData shows them (friend lists, requests, mail senders); null when unknown.
        // user_friend_count counts their "friends" list; quest_help_flag is per quest.
        private JsonObject FriendValue(int userId)
        {
            JsonObject state = store.Load(userId);
            if (state == null)
            {
                return null;
            }
            JsonObject user = UserValue(state);
            return new JsonObject
            {
                ["user_id"] = userId, ["view_user_id"] = (int)user["view_user_id"], ["name"] = (string)user["name"],
                ["comment"] = (string)user["comment"], ["user_friend_count"] = Friends(state).Count,
                ["level"] = (int)user["level"], ["leader_monster"] = user["leader_monster"]?.DeepClone(),
                ["action_point_updated"] = (string)user["action_point_updated"], ["login_date"] = (string)user["last_login_date"],
                ["sex"] = (int)user["sex"], ["player_body_id"] = (int)user["player_body_id"], ["quest_help_flag"] = false,
                ["ban_user_flag"] = (bool)user["ban_user_flag"], ["player_set_id"] = 0,
            };
        }

        // friend/request/{user_id}: the request waits at the other user (once, not from a friend) until they allow or deny it.
        private Reply FriendRequest(Request r)
        {
            int target = r.PathNumber(2), self = (int)r.User["user_id"];
            JsonObject other = Other(r, target);
            if (other == null)
            {
                return Reply.Fail(CodeNoUser);
            }
            JsonArray pending = other["friend_pending"].AsArray();
            if (!Holds(pending, self) && !Holds(Friends(other), self))
            {
                pending.Add(self);
                store.Save(other);
            }
            return Reply.Ok();
        }

        // friend/sendMail/ {get_mail_user_id, mail_body}: the mail goes into the receiver's mail list.
        private Reply SendMail(Request r)
        {
            int target = r.DataInt("get_mail_user_id");
            JsonObject other = target == (int)r.User["user_id"] ? r.State : store.Load(target);
            if (other == null)
            {
                return Reply.Fail(CodeNoUser);
            }
            other["mail"].AsArray().Add(new JsonObject
            {
                ["id"] = UserStore.NextId(other), ["user_id"] = (int)r.User["user_id"], ["detail"] = r.DataString("mail_body"), ["created"] = UserStore.Now(),
            });
            if (other != r.State)
            {
                store.Save(other);
            }
            return Reply.Ok();
        }

        // One stamp per day (the day turns at 04:00); the stamp's reward, and the sheet's complete bonus, go to the present box.
        private JsonObject LoginBonus(JsonObject state)
        {
            JsonNode login = state["login"];
            int sheet = (int)login["login_stamp_id"];
            string today = DateTime.Now.AddHours(-4).ToString("yyyy-MM-dd");
            bool stamp = (string)login["day"] != today;
            if (stamp)
            {
                int size = Math.Max(1, master.Int("SELECT COUNT(*) FROM login_stamp_bonus WHERE login_stamp_id = @p0", sheet));
                int number = (int)login["now_stamp_number"] % size + 1;
                login["now_stamp_number"] = number;
                login["day"] = today;
                UserStore.Add(state["user"], "total_login_count", 1);
                GiveRows(state, 1, "SELECT item_type, item_id, count, num FROM login_stamp_bonus WHERE login_stamp_id = @p0 AND stamp_number = @p1", sheet, number);
                if (number == size)
                {
                    GiveRows(state, 1, "SELECT item_type, item_id, count, num FROM login_stamp_complete_bonus WHERE login_stamp_id = @p0", sheet);
                }
            }
            return new JsonObject
            {
                ["login_stamp_id"] = sheet, ["now_stamp_number"] = Math.Max(1, (int)login["now_stamp_number"]),
                ["total_login_count"] = (int)state["user"]["total_login_count"], ["check_flag"] = stamp,
            };
        }

        // The master rows {item_type, item_id, count, num} that the query gives, into the present box with the given action.
        private void GiveRows(JsonObject state, int action, string sql, params object[] args)
        {
            foreach (Dictionary<string, object> row in master.Rows(sql, args))
            {
                UserStore.AddPresent(state, action, Convert.ToInt32(row["item_type"]), Convert.ToInt32(row["item_id"]), Convert.ToInt32(row["count"]), Convert.ToInt32(row["num"]));
            }
        }

        // tutorial/count0N: step 1 brings name, sex and starter type; battle steps add their rewards once.
        private Reply TutorialCount(Request r)
        {
            int step = r.PathNumber(1);
            JsonObject user = r.User;
            if (step == 1)
            {
                user["name"] = r.DataString("name");
                user["sex"] = r.DataInt("sex");
                user["monster_type_id"] = Math.Clamp(r.DataInt("monster_type_id"), 1, Starters.Length);
            }
            if (step > (int)r.State["tutorial"])
            {
                if (TutorialQuests.TryGetValue(step, out int[] quest))
                {
                    r.State["quest_history"].AsArray().Add(new JsonObject { ["quest_id"] = quest[0], ["status"] = 1 });
                    UserStore.Add(user, "clear_quest_count", 1);
                    UserStore.Add(user, "exp", quest[1]);
                    UserStore.Add(user, "rupee", quest[2]);
                    UserStore.Add(user, "friend_point", quest[3]);
                }
                r.State["tutorial"] = step;
            }
            return Reply.Ok();
        }

        // tutorial/end is the tutorial's gacha draw: the player gets the starter team, decks and formations, and one
        // rare monster; the tutorial is over from here on.
        private Reply TutorialEnd(Request r)
        {
            JsonObject state = r.State;
            JsonArray drawn = new JsonArray();
            if (!(bool)state["tutorial_end"])
            {
                int[] team = Starters[Math.Clamp((int)r.User["monster_type_id"], 1, Starters.Length) - 1];
                List<int> ids = team.Select(m => (int)UserStore.AddMonster(state, m)["user_monster_id"]).ToList();
                string deck = string.Join(";", StartFormations.Select((formation, f) => formation + "=" + string.Join(",",
                    ids.Select((id, k) => id + ":" + StartPositions[k][f] + ":" + id).Append("-1:" + StartPositions[4][f] + ":0"))));
                JsonArray decks = state["decks"].AsArray();
                for (int number = 0; number < 3; number++)
                {
                    decks.Add(new JsonObject
                    {
                        ["id"] = number + 1, ["deck_number"] = number, ["user_id"] = (int)r.User["user_id"], ["user_monsters"] = deck,
                        ["leader_user_monster_id"] = ids[0], ["formation_id"] = 0, ["created"] = UserStore.Now(), ["updated"] = UserStore.Now(),
                    });
                }
                state["formations"] = new JsonArray(OwnedFormations.Select(f => (JsonNode)f).ToArray());
                drawn = Draw(state, 3, 5, 1);
                state["tutorial"] = TutorialLastStep;
                state["tutorial_end"] = true;
            }
            return Reply.Ok(new JsonObject { ["add_monster"] = drawn, ["formation_book_bonus"] = new JsonArray() });
        }

        // quest/start {quest_id, deck_number, help_user_id, help_user_monster_id}: spends the quest's action points and
        // answers its floors: battle_count battles, floor n with up to n enemies (at most three) of the master monsters
        // whose rarity is within the quest's difficulty, at the difficulty's level; an enemy drops its master row's
        // drop_monster_id / drop_item_id. The reward is the floors' rupee and exp and the drops; the running quest is kept
        // for quest/end, with this answer, which user/getInit gives back as quest_result while the quest runs (a quest
        // resumed after a quit). A helper earns help points (shown at their next login); the answer names the helper.
        private Reply QuestStart(Request r)
        {
            int questId = r.DataInt("quest_id");
            Dictionary<string, object> quest = master.Rows("SELECT use_action_point, battle_count, difficulty FROM quest WHERE id = @p0", questId).FirstOrDefault();
            if (quest == null)
            {
                return Reply.Fail(CodeNoUser);
            }
            JsonObject user = r.User;
            int cost = Convert.ToInt32(quest["use_action_point"]), difficulty = Convert.ToInt32(quest["difficulty"]);
            if ((int)user["action_point"] < cost)
            {
                return Reply.Fail(CodeActionPoint);
            }
            user["action_point"] = (int)user["action_point"] - cost;
            user["action_point_updated"] = UserStore.Now();
            List<Dictionary<string, object>> pool = master.Rows("SELECT id, drop_monster_id, drop_item_id FROM monster WHERE monster_rarity <= @p0 ORDER BY id", difficulty);
            JsonObject info = new JsonObject();
            JsonArray monsters = new JsonArray(), items = new JsonArray();
            int rupee = 0, exp = 0, enemyId = 0;
            for (int floor = 1; floor <= Convert.ToInt32(quest["battle_count"]); floor++)
            {
                JsonArray enemies = new JsonArray();
                for (int k = 0; k < Math.Min(floor, EnemyPositions.Length) && pool.Count > 0; k++)
                {
                    Dictionary<string, object> monster = pool[(questId + floor + k) % pool.Count];
                    int dropMonster = Convert.ToInt32(monster["drop_monster_id"]), dropItem = Convert.ToInt32(monster["drop_item_id"]);
                    enemies.Add(new JsonObject
                    {
                        ["id"] = ++enemyId, ["monster_id"] = Convert.ToInt32(monster["id"]), ["monster_level"] = difficulty, ["formation_id"] = 1,
                        ["formation_position"] = EnemyPositions[k], ["monster_drop_flag"] = dropMonster > 0, ["drop_item_id"] = dropItem,
                        ["drop_rupee"] = 10 * difficulty, ["drop_exp"] = 10 * difficulty,
                    });
                    rupee += 10 * difficulty;
                    exp += 10 * difficulty;
                    if (dropMonster > 0) monsters.Add(dropMonster);
                    if (dropItem > 0) items.Add(dropItem);
                }
                info["count_" + floor] = new JsonObject
                {
                    ["id"] = floor, ["quest_move_type"] = 1, ["quest_move_count"] = floor, ["quest_battle_monster_formation"] = enemies,
                };
            }
            JsonObject reward = new JsonObject { ["rupee"] = rupee, ["exp"] = exp, ["monster"] = monsters, ["item"] = items };
            int helper = r.DataInt("help_user_id");
            JsonObject helperState = helper == (int)user["user_id"] ? null : store.Load(helper);
            if (helperState != null)
            {
                UserStore.Add(user, "friend_point", GuestHelpPoint);
                UserStore.Add(helperState["quest_help_history"], "friend_point", GuestHelpPoint);
                UserStore.Add(helperState["quest_help_history"], "help_user_count", 1);
                store.Save(helperState);
            }
            JsonObject answer = new JsonObject
            {
                ["quest_id"] = questId, ["info"] = info, ["reward"] = reward,
                ["help"] = new JsonObject { ["help_point"] = helperState == null ? 0 : GuestHelpPoint, ["user"] = helperState == null ? null : FriendValue(helper) },
            };
            r.State["quest"] = new JsonObject { ["quest_id"] = questId, ["reward"] = reward.DeepClone(), ["start"] = answer.DeepClone() };
            return Reply.Ok(answer);
        }

        // quest/end {quest_status}: a clear (1) of the running quest goes into the quest history (first_clear_flag when it
        // wasn't cleared before) with its next quests open, its row counting the clear, the floors' enemies and the
        // reward's monsters, items and rupee (quest/getQuestEvent), and the reward of quest/start is added: rupee, exp, the
        // dropped monsters and items, and the book bonuses they reach; during a raid event it may meet a raid boss
        // (event_raid). The answer gives the helper's points of quest/start. Any end closes the running quest.
        private Reply QuestEnd(Request r)
        {
            JsonObject state = r.State, user = r.User;
            JsonNode running = state["quest"];
            state["quest"] = null;
            BookSeen(state, running);
            bool first = false;
            JsonObject raid = null;
            JsonArray bonus = new JsonArray();
            if (running != null && r.DataInt("quest_status") == 1)
            {
                int questId = (int)running["quest_id"];
                JsonArray history = state["quest_history"].AsArray();
                JsonNode entry = history.FirstOrDefault(q => (int)q["quest_id"] == questId);
                first = entry == null || (int)entry["status"] != 1;
                if (entry == null)
                {
                    entry = new JsonObject { ["quest_id"] = questId, ["status"] = 0 };
                    history.Add(entry);
                }
                if (first)
                {
                    UserStore.Add(user, "clear_quest_count", 1);
                }
                JsonNode reward = running["reward"];
                int[] counts = { 1, running["start"]["info"].AsObject().Sum(f => f.Value["quest_battle_monster_formation"].AsArray().Count),
                    reward["monster"].AsArray().Count, reward["item"].AsArray().Count, (int)reward["rupee"] };
                for (int c = 0; c < counts.Length; c++)
                {
                    entry[QuestEventCounters[c]] = QuestEventCounter(state, questId, QuestEventCounters[c]) + counts[c];
                }
                entry["status"] = 1;
                user["rupee"] = Math.Min(999999999, (int)user["rupee"] + (int)reward["rupee"]);
                UserStore.Add(user, "exp", (int)reward["exp"]);
                foreach (JsonNode monster in reward["monster"].AsArray())
                {
                    UserStore.AddMonster(state, (int)monster);
                }
                foreach (JsonNode item in reward["item"].AsArray())
                {
                    UserStore.AddItem(state, (int)item);
                }
                bonus = BookBonusFormations(state);
                raid = RaidEncounter(state, questId);
            }
            return Reply.Ok(new JsonObject
            {
                ["first_clear_flag"] = first, ["formation_book_bonus"] = bonus, ["invite_bonus"] = false,
                ["help_point"] = running == null ? 0 : (int)running["start"]["help"]["help_point"],
                ["add_formation_ids"] = new JsonArray(), ["event_raid"] = raid,
            });
        }

        // quest/restart {quest_move_count, monster_data, enemy_monster_data}: a continue of the running quest costs the
        // game's g_CoinPrice coins (paid coins first, then free ones); fewer coins is 40040, which the game reads as "buy".
        // The party revives on the game's side (AllRevive); the running quest goes on.
        private Reply QuestRestart(Request r)
        {
            if (!SpendCoins(r, CoinPrice))
            {
                return Reply.Fail(CodeNoCoins);
            }
            return Reply.Ok(new JsonObject { ["stone_counts"] = r.User["stone_counts"].DeepClone() });
        }

        // Spends coins, the paid ones first; false (nothing spent) when the user holds fewer.
        private static bool SpendCoins(Request r, int coins)
        {
            JsonNode stones = r.User["stone_counts"];
            int paid = (int)stones["beast_stone_count"], lite = (int)stones["beast_stone_lite_count"];
            if (paid + lite < coins)
            {
                return false;
            }
            stones["beast_stone_count"] = Math.Max(0, paid - coins);
            stones["beast_stone_lite_count"] = lite - Math.Max(0, coins - paid);
            return true;
        }

        // count monsters of a rarity range from the master's book monsters, added to the player; each draw is recorded
        // for the gacha news.
        private JsonArray Draw(JsonObject state, int lowRarity, int highRarity, int count)
        {
            List<int> pool = master.Rows("SELECT id FROM monster WHERE id > 0 AND monster_book_flag = 1 AND monster_rarity BETWEEN @p0 AND @p1", lowRarity, highRarity)
                .Select(row => Convert.ToInt32(row["id"])).ToList();
            JsonArray drawn = new JsonArray();
            for (int i = 0; i < count && pool.Count > 0; i++)
            {
                drawn.Add(UserStore.AddMonster(state, pool[Random.Shared.Next(pool.Count)]).DeepClone());
                GachaHistory(state).Add(new JsonObject { ["monster_id"] = (int)drawn[i]["monster_id"], ["created"] = UserStore.Now() });
            }
            return drawn;
        }

        // present/pickup {pickup_user_present_ids}: each present is applied by item_type (1 monster .. 10 costume) and removed;
        // the answer names what was received (the box's receive list shows it: rupee, friend points, coins, tickets).
        private Reply PresentPickup(Request r)
        {
            JsonObject state = r.State, user = r.User;
            JsonArray presents = state["presents"].AsArray(), picked = new JsonArray(), monsters = new JsonArray(), items = new JsonArray(), bodies = new JsonArray();
            int[] received = new int[11];
            foreach (int id in r.DataInts("pickup_user_present_ids"))
            {
                JsonObject present = UserStore.Find(state, "presents", "id", id);
                if (present == null)
                {
                    continue;
                }
                int type = (int)present["item_type"], itemId = (int)present["item_id"], amount = (int)present["count"] * Math.Max(1, (int)present["num"]);
                switch (type)
                {
                    case 1: for (int i = 0; i < amount; i++) monsters.Add(UserStore.AddMonster(state, itemId).DeepClone()); break;
                    case 2: for (int i = 0; i < amount; i++) items.Add(UserStore.AddItem(state, itemId).DeepClone()); break;
                    case 3: user["rupee"] = Math.Min(999999999, (int)user["rupee"] + amount); break;
                    case 4: user["friend_point"] = Math.Min(20000, (int)user["friend_point"] + amount); break;
                    case 5: UserStore.Add(user["stone_counts"], "beast_stone_count", amount); break;
                    case 6: user["gacha_ticket"][itemId.ToString()] = (user["gacha_ticket"][itemId.ToString()] == null ? 0 : (int)user["gacha_ticket"][itemId.ToString()]) + amount; break;
                    case 7: UserStore.Add(user["stone_counts"], "beast_stone_lite_count", amount); break;
                    case 8: UserStore.Add(user, "action_point_max", amount); UserStore.Add(user, "action_point", amount); break;
                    case 9: UserStore.Add(user, "friend_limit", amount); break;
                    case 10: if (!state["player_body"].AsArray().Any(b => (int)b == itemId)) { state["player_body"].AsArray().Add(itemId); bodies.Add(itemId); } break;
                }
                received[Math.Clamp(type, 0, 10)] += amount;
                presents.Remove(present);
                picked.Add(present);
            }
            return Reply.Ok(new JsonObject
            {
                ["rupee"] = received[3], ["friend_point"] = received[4], ["beast_stone"] = received[5], ["beast_stone_lite"] = received[7],
                ["gacha_ticket"] = received[6], ["result_present"] = picked, ["user_monsters"] = monsters, ["user_items"] = items,
                ["formation_book_bonus"] = BookBonusFormations(state), ["player_body_ids"] = bodies,
            });
        }

        // achieve/setAchieve {achieve_id}: an achievement whose goal the user's counters reach, not claimed before, goes into
        // the user's achieve history and its achieve_bonus rows into the present box; any other claim is refused.
        private Reply SetAchieve(Request r)
        {
            int id = r.DataInt("achieve_id");
            JsonObject state = r.State, user = r.User;
            Dictionary<string, object> achieve = master.Rows("SELECT achieve_type, count, option_id FROM achieve WHERE id = @p0", id).FirstOrDefault();
            if (achieve == null || Holds(user["achieve_history_ids"].AsArray(), id)
                || AchieveProgress(state, Convert.ToInt32(achieve["achieve_type"]), Convert.ToInt32(achieve["option_id"])) < Convert.ToInt32(achieve["count"]))
            {
                return Reply.Fail(CodeAchieveNotReady);
            }
            user["achieve_history_ids"].AsArray().Add(id);
            user["achieve_history"].AsArray().Add(new JsonObject { ["achieve_id"] = id, ["created"] = UserStore.Now() });
            GiveRows(state, PresentAchieve, "SELECT item_type, item_id, count, num FROM achieve_bonus WHERE achieve_id = @p0", id);
            return Reply.Ok();
        }

        private static int AchieveProgress(JsonObject state, int type, int option)
        {
            if (type == 3)
            {
                return state["quest_history"].AsArray().Any(q => (int)q["quest_id"] == option && (int)q["status"] > 0) ? 1 : 0;
            }
            return type >= 1 && type <= AchieveCounters.Length ? (int)state["user"][AchieveCounters[type - 1]] : 0;
        }

        // The quest event rewards the user has claimed: {quest_event_id, created}.
        private static JsonArray QuestEventHistory(JsonObject state)
        {
            return (state["quest_event_history"] ??= new JsonArray()).AsArray();
        }

        // A counter of the user's plays of one quest, from its quest_history rows: a row's own field of that name where a
        // play recorded it, else one clear per cleared row.
        private static int QuestEventCounter(JsonObject state, int questId, string column)
        {
            return state["quest_history"].AsArray().Where(q => (int)q["quest_id"] == questId)
                .Sum(q => q[column] != null ? (int)q[column] : column == QuestEventCounters[0] && (int)q["status"] == 1 ? 1 : 0);
        }

        // quest/getQuestEvent {colmuns, quest_id}: the named counters of the user's plays of that quest.
        private static Reply GetQuestEvent(Request r)
        {
            int questId = r.DataInt("quest_id");
            JsonObject value = new JsonObject();
            foreach (JsonNode column in (r.Data["colmuns"] as JsonArray) ?? new JsonArray())
            {
                if (Array.IndexOf(QuestEventCounters, (string)column) >= 0)
                {
                    value[(string)column] = QuestEventCounter(r.State, questId, (string)column);
                }
            }
            return Reply.Ok(value);
        }

        // quest/setQuestEvent {quest_event_id}: a goal of an open event that the user's counters reach, not claimed before,
        // goes into the user's quest event history and its quest_event_bonus rows into the present box; any other claim is
        // refused.
        private Reply SetQuestEvent(Request r)
        {
            int id = r.DataInt("quest_event_id");
            JsonObject state = r.State;
            Dictionary<string, object> goal = master.Rows("SELECT e.quest_event_type, e.count, e.option_id, m.quest_area_ids FROM quest_event e"
                + " JOIN quest_event_master m ON m.id = e.quest_event_master_id WHERE e.id = @p0"
                + " AND @p1 BETWEEN m.quest_event_get_open_date AND m.quest_event_get_end_date", id, UserStore.Now()).FirstOrDefault();
            if (goal == null || QuestEventHistory(state).Any(h => (int)h["quest_event_id"] == id)
                || QuestEventProgress(state, Convert.ToInt32(goal["quest_event_type"]), Convert.ToInt32(goal["option_id"]), Convert.ToInt32(goal["quest_area_ids"])) < Convert.ToInt32(goal["count"]))
            {
                return Reply.Fail(CodeQuestEventNotReady);
            }
            QuestEventHistory(state).Add(new JsonObject { ["quest_event_id"] = id, ["created"] = UserStore.Now() });
            GiveRows(state, PresentQuestEvent, "SELECT item_type, item_id, count, num FROM quest_event_bonus WHERE quest_event_id = @p0", id);
            return Reply.Ok();
        }

        private int QuestEventProgress(JsonObject state, int type, int option, int area)
        {
            if (type >= 1 && type <= 5)
            {
                return QuestEventCounter(state, option, QuestEventCounters[type - 1]);
            }
            if (type >= 7 && type <= 10)
            {
                return master.Rows("SELECT id FROM quest WHERE quest_area_id = @p0", area)
                    .Sum(q => QuestEventCounter(state, Convert.ToInt32(q["id"]), QuestEventCounters[type - 6]));
            }
            return 0;
        }

        // monsterDeck/update {deck_number, user_monsters, leader_user_monster_id, formation_id}.
        private static Reply DeckUpdate(Request r)
        {
            int number = r.DataInt("deck_number");
            JsonObject deck = UserStore.Find(r.State, "decks", "deck_number", number);
            if (deck == null)
            {
                deck = new JsonObject { ["id"] = number + 1, ["deck_number"] = number, ["user_id"] = (int)r.User["user_id"], ["created"] = UserStore.Now() };
                r.State["decks"].AsArray().Add(deck);
            }
            deck["user_monsters"] = r.DataString("user_monsters");
            deck["leader_user_monster_id"] = r.DataInt("leader_user_monster_id");
            deck["formation_id"] = r.DataInt("formation_id");
            deck["updated"] = UserStore.Now();
            return Reply.Ok();
        }

        private static Reply Favorite(Request r, string list, string key)
        {
            JsonObject entry = UserStore.Find(r.State, list, key, r.DataInt(key));
            if (entry != null)
            {
                entry["favorite"] = r.DataInt("favorite");
            }
            return Reply.Ok();
        }

        private static Reply SetUserField(Request r, string key)
        {
            r.User[key] = r.DataString(key);
            return Reply.Ok();
        }
    }
}
