// Stand-in for the game's server: the gacha screen's draws (gacha/play), its news and its step-up odds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Api
    {
        // gacha_master.gacha_type and payment_type as the game's e_GachaType and e_PaymentType number them.
        private const int GachaRare = 2, GachaFirst = 3, GachaLimit = 4, GachaStepup = 6;
        private const int PayTicket = 0, PayFriendPoint = 1, PayCoin = 2, PayEventPoint = 3;
        // The gacha news board shows the newest three draws (SceneGacha.m_UpdateGetMonstersInfoCallback).
        private const int GachaNewsCount = 3;

        // The user's draws, newest last: {monster_id, created}.
        private static JsonArray GachaHistory(JsonObject state)
        {
            return (state["gacha_history"] ??= new JsonArray()).AsArray();
        }

        // The user's event points of an event (spent by an event gacha): the points the user's raids earned in it.
        private static int EventPoint(JsonObject state, int eventId)
        {
            return (int)RaidPoints(state, eventId)["point"];
        }

        // The steps of a step-up gacha the user has drawn.
        private static int GachaStep(JsonObject state, int gachaId)
        {
            JsonNode steps = state["gacha_step"] ??= new JsonObject();
            return steps[gachaId.ToString()] == null ? 0 : (int)steps[gachaId.ToString()];
        }

        // A step-up gacha's next step n (1, 2, 3, ...) draws from rarity 2 + n (at most 5) up to 5.
        private static int StepLowRarity(int step)
        {
            return Math.Min(5, 2 + step);
        }

        // gacha/getGachaNews: the newest draws of all users (of one second, the last drawn first), {user_id, user_name, monster_id, created}.
        private Reply GachaNews(Request r)
        {
            List<JsonObject> news = new List<JsonObject>();
            foreach (int id in store.UserIds())
            {
                JsonObject state = id == (int)r.User["user_id"] ? r.State : store.Load(id);
                news.AddRange(GachaHistory(state).Reverse().Select(d => new JsonObject
                {
                    ["user_id"] = id, ["user_name"] = (string)state["user"]["name"], ["monster_id"] = (int)d["monster_id"], ["created"] = (string)d["created"],
                }));
            }
            return Reply.Ok(new JsonArray(news.OrderByDescending(n => (string)n["created"]).Take(GachaNewsCount).ToArray()));
        }

        // gacha/getStepInfo/{id}: the odds of the user's next step of a step-up gacha, as the detail window shows them.
        private static Reply GachaStepInfo(Request r, int gachaId)
        {
            int step = GachaStep(r.State, gachaId) + 1;
            return Reply.Ok(JsonValue.Create("Step " + step + ": rarity " + StepLowRarity(step) + " to 5"));
        }

        // gacha/play/{id}: an open gacha is paid as its master row says, the way the game's SceneGacha.ConsumePoint counts
        // it: a gacha ticket of the row's type, friend points, coins (paid ones first; a single rare draw takes a free
        // ticket instead while the user holds one), or the event's points; a first-time gacha once, a limited one while
        // the user's limit lasts. Too little to pay is 40020. Then gacha_master.count monsters are drawn (a rare ten-draw
        // one more, its direction's service crystal): a friend-point gacha from rarity 1 to 2, a step-up one from its
        // step's rarity, the others from 3 to 5. Formations whose book bonus the user's book now reaches are added.
        private Reply GachaPlay(Request r, int gachaId)
        {
            Dictionary<string, object> gacha = master.Rows("SELECT * FROM gacha_master WHERE gacha_id = @p0 AND @p1 BETWEEN enable_date AND disable_date",
                gachaId, UserStore.Now()).FirstOrDefault();
            JsonObject state = r.State, user = r.User;
            int type = gacha == null ? -1 : Convert.ToInt32(gacha["gacha_type"]);
            if (gacha == null || type == GachaFirst && !(bool)user["gacha_first_flag"]
                || type == GachaLimit && (user["gacha_limit"][gachaId.ToString()] == null || (int)user["gacha_limit"][gachaId.ToString()] < 1))
            {
                return Reply.Fail(CodeGachaClosed);
            }
            int count = Convert.ToInt32(gacha["count"]), payment = Convert.ToInt32(gacha["payment_type"]), price = Convert.ToInt32(gacha["value"]);
            JsonNode tickets = user["gacha_ticket"];
            string freeTicket = master.Rows("SELECT type FROM gacha_ticket WHERE use_type = 1").Select(row => row["type"].ToString())
                .FirstOrDefault(t => tickets[t] != null && (int)tickets[t] > 0);
            string eventId = gacha["event_id"].ToString();
            switch (payment)
            {
                case PayTicket:
                    if (tickets[price.ToString()] == null || (int)tickets[price.ToString()] < 1) return Reply.Fail(CodeCannotPay);
                    UserStore.Add(tickets, price.ToString(), -1);
                    break;
                case PayFriendPoint:
                    if ((int)user["friend_point"] < price) return Reply.Fail(CodeCannotPay);
                    UserStore.Add(user, "friend_point", -price);
                    break;
                case PayCoin:
                    if (type == GachaRare && count == 1 && freeTicket != null)
                    {
                        UserStore.Add(tickets, freeTicket, -1);
                    }
                    else if (!SpendCoins(r, price))
                    {
                        return Reply.Fail(CodeCannotPay);
                    }
                    break;
                case PayEventPoint:
                    if (EventPoint(state, int.Parse(eventId)) < price) return Reply.Fail(CodeCannotPay);
                    RaidPoints(state, int.Parse(eventId))["point"] = EventPoint(state, int.Parse(eventId)) - price;
                    break;
                default:
                    return Reply.Fail(CodeCannotPay);
            }
            int low = payment == PayFriendPoint ? 1 : 3, high = payment == PayFriendPoint ? 2 : 5;
            if (type == GachaFirst)
            {
                user["gacha_first_flag"] = false;
            }
            if (type == GachaLimit)
            {
                UserStore.Add(user["gacha_limit"], gachaId.ToString(), -1);
            }
            if (type == GachaStepup)
            {
                int step = GachaStep(state, gachaId) + 1;
                state["gacha_step"][gachaId.ToString()] = step;
                low = StepLowRarity(step);
            }
            JsonArray drawn = Draw(state, low, high, type == GachaRare && count > 1 ? count + 1 : count);
            return Reply.Ok(new JsonObject { ["add_monster"] = drawn, ["formation_book_bonus"] = BookBonusFormations(state) });
        }

        // The formations of the formation_book_bonus rows that the user's book now reaches (bonus_num monsters of the
        // row's race) and the user doesn't own yet: owned from now on, answered as formation ids.
        private JsonArray BookBonusFormations(JsonObject state)
        {
            JsonArray owned = state["formations"].AsArray(), added = new JsonArray();
            foreach (int formation in ReachedBookBonuses(state).Select(row => Convert.ToInt32(row["formation_id"])))
            {
                if (!Holds(owned, formation))
                {
                    owned.Add(formation);
                    added.Add(formation);
                }
            }
            return added;
        }
    }
}
