// Stand-in for the game's server: friends (search, allow, deny, delete) and mail deletion. Requests wait in the
// receiver's "friend_pending" (friend/request); friendships are kept on both sides in "friends" (user ids). A request,
// friend or mail the user doesn't hold is refused with the game's general error (CodeNoUser).
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Api
    {
        private static JsonArray Friends(JsonObject state)
        {
            return (state["friends"] ??= new JsonArray()).AsArray();
        }

        // Whether a list of ids (friends, requests, a book, claims) holds an id.
        private static bool Holds(JsonArray ids, int id)
        {
            return ids.Any(n => (int)n == id);
        }

        private static void Drop(JsonArray ids, int id)
        {
            foreach (JsonNode n in ids.Where(n => (int)n == id).ToArray())
            {
                ids.Remove(n);
            }
        }

        // user/search/{view_user_id}/{columns}: the user of that view id as SocialFriendData; none (null) when no
        // other user has it (SceneFriend.FriendSearchCallBack reads null as "not found").
        private Reply UserSearch(Request r)
        {
            int viewId = r.PathNumber(2);
            int found = store.UserIds().FirstOrDefault(id => id != (int)r.User["user_id"] && (int)store.Load(id)["user"]["view_user_id"] == viewId);
            return Reply.Ok(found == 0 ? null : FriendValue(found));
        }

        // The other user of a friendship (not the acting one); null when unknown.
        private JsonObject Other(Request r, int userId)
        {
            return userId == (int)r.User["user_id"] ? null : store.Load(userId);
        }

        // friend/allow/{user_id}: a request the user holds becomes a friendship on both sides.
        private Reply FriendAllow(Request r)
        {
            int target = r.PathNumber(2), self = (int)r.User["user_id"];
            JsonObject other = Other(r, target);
            JsonArray pending = r.State["friend_pending"].AsArray();
            if (other == null || !Holds(pending, target))
            {
                return Reply.Fail(CodeNoUser);
            }
            Drop(pending, target);
            Drop(other["friend_pending"].AsArray(), self);
            foreach (var (state, id) in new[] { (r.State, target), (other, self) })
            {
                if (!Holds(Friends(state), id))
                {
                    Friends(state).Add(id);
                }
            }
            store.Save(other);
            return Reply.Ok();
        }

        // friend/deny/{user_id}: a request the user holds is dropped.
        private Reply FriendDeny(Request r)
        {
            int target = r.PathNumber(2);
            JsonArray pending = r.State["friend_pending"].AsArray();
            if (!Holds(pending, target))
            {
                return Reply.Fail(CodeNoUser);
            }
            Drop(pending, target);
            return Reply.Ok();
        }

        // friend/delete/{user_id}: the friendship ends on both sides.
        private Reply FriendDelete(Request r)
        {
            int target = r.PathNumber(2), self = (int)r.User["user_id"];
            JsonObject other = Other(r, target);
            if (other == null || !Holds(Friends(r.State), target))
            {
                return Reply.Fail(CodeNoUser);
            }
            Drop(Friends(r.State), target);
            Drop(Friends(other), self);
            store.Save(other);
            return Reply.Ok();
        }

        // friend/deleteMail/{id}: a mail of the user's box is removed.
        private static Reply DeleteMail(Request r)
        {
            JsonObject mail = UserStore.Find(r.State, "mail", "id", r.PathNumber(2));
            if (mail == null)
            {
                return Reply.Fail(CodeNoUser);
            }
            r.State["mail"].AsArray().Remove(mail);
            return Reply.Ok();
        }
    }
}
