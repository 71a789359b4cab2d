// Stand-in for the game's server: the shop's endpoints. A box or friend-list expansion (+5) and a refill of action or
// event points each cost the game's price (ProjectData.multipurposeCoinNum = g_CoinPrice = 100 coins, paid ones first);
// fewer coins is CodeCannotPay, which the game shows in its error window. A Google Play purchase adds the coins of the
// product's master shop row (shop_type 0, Android) to the paid coins.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Api
    {
        // What one expansion adds (SocialHelper.m_SendExpandBox adds the same on the game's side).
        private const int ExpandStep = 5;
        // The master shop rows of Google Play (e_PlatformType.Android).
        private const int ShopTypeGoogle = 0;

        // monster/upBox/, item/upItem/, friend/upFriend: the user's limit raised by ExpandStep for the price.
        private Reply Expand(Request r, string limit)
        {
            if (!SpendCoins(r, CoinPrice))
            {
                return Reply.Fail(CodeCannotPay);
            }
            UserStore.Add(r.User, limit, ExpandStep);
            return Reply.Ok(UserValue(r.State));
        }

        // user/cureActionPoint, user/cureEventPoint/: the points refilled to their maximum for the price.
        private Reply Cure(Request r, string points)
        {
            if (!SpendCoins(r, CoinPrice))
            {
                return Reply.Fail(CodeCannotPay);
            }
            r.User[points] = (int)r.User[points + "_max"];
            r.User[points + "_updated"] = UserStore.Now();
            return Reply.Ok(UserValue(r.State));
        }

        // paymentGoogle/shopBuy/ {purchaseData (the store's purchase JSON), signature}: the product's coins added to the
        // paid coins; the game reads value.stone_counts, then consumes the purchase. An unknown product is refused.
        private Reply ShopBuy(Request r)
        {
            string text = r.Field("purchaseData");
            string productId = (text.Length > 0 ? (string)JsonNode.Parse(text)["productId"] : null) ?? string.Empty;
            Dictionary<string, object> shop = master.Rows("SELECT beast_stone_count FROM shop WHERE shop_type = @p0 AND product_id = @p1",
                ShopTypeGoogle, productId).FirstOrDefault();
            if (shop == null)
            {
                return Reply.Fail(CodeCannotPay);
            }
            UserStore.Add(r.User["stone_counts"], "beast_stone_count", Convert.ToInt32(shop["beast_stone_count"]));
            return Reply.Ok(UserValue(r.State));
        }
    }
}
