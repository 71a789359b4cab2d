// Stand-in for the game's server: the account's endpoints of the menu: serial codes and invitations, the
// costume worn, the account moved to another device.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Api
    {
        // Present action of a serial code's or an invitation's bonus (present_text type).
        private const int PresentSerial = 6;
        // An invitation naming no other user; a serial (or an invitation) already redeemed; a code that isn't the serial's.
        private const int CodeInviteNoUser = 40070, CodeSerialUsed = 40071, CodeSerialWrong = 40072;

        // invite/setId/ {invite_view_user_id}: the other user who invited this one, recorded once; the bonus of the
        // invitation serial (serial_type 1) goes to both present boxes (its text: both get a gift).
        private Reply InviteSetId(Request r)
        {
            int self = (int)r.User["user_id"];
            int.TryParse(r.DataString("invite_view_user_id"), out int viewId);
            int inviter = store.UserIds().FirstOrDefault(id => id != self && (int)store.Load(id)["user"]["view_user_id"] == viewId);
            if (inviter == 0)
            {
                return Reply.Fail(CodeInviteNoUser);
            }
            if (r.State["invite_view_user_id"] != null)
            {
                return Reply.Fail(CodeSerialUsed);
            }
            r.State["invite_view_user_id"] = viewId;
            int serial = master.Int("SELECT id FROM serial WHERE serial_type = 1 ORDER BY id LIMIT 1");
            GiveRows(r.State, PresentSerial, "SELECT item_type, item_id, count, num FROM serial_bonus WHERE serial_id = @p0", serial);
            JsonObject other = store.Load(inviter);
            GiveRows(other, PresentSerial, "SELECT item_type, item_id, count, num FROM serial_bonus WHERE serial_id = @p0", serial);
            store.Save(other);
            return Reply.Ok();
        }

        // A serial's api_path {serial_id, serial_code}: a code of that serial (serial_bonus rows) gives its bonus to the
        // present box, once per serial and user.
        private Reply SerialSetBonus(Request r)
        {
            int serial = r.DataInt("serial_id");
            List<Dictionary<string, object>> bonus = master.Rows("SELECT b.item_type, b.item_id, b.count, b.num FROM serial_bonus b"
                + " JOIN serial s ON s.id = b.serial_id WHERE s.id = @p0 AND s.api_path = @p1 AND b.code = @p2", serial, r.Path + "/", r.DataString("serial_code"));
            JsonArray used = (r.State["serials"] ??= new JsonArray()).AsArray();
            if (Holds(used, serial))
            {
                return Reply.Fail(CodeSerialUsed);
            }
            if (bonus.Count == 0)
            {
                return Reply.Fail(CodeSerialWrong);
            }
            used.Add(serial);
            GiveRows(r.State, PresentSerial, "SELECT item_type, item_id, count, num FROM serial_bonus WHERE serial_id = @p0 AND code = @p1", serial, r.DataString("serial_code"));
            return Reply.Ok();
        }

        // user/setBody/ {player_body_id}: the costume worn, one the user owns (player_body, from presents).
        private static Reply SetBody(Request r)
        {
            int body = r.DataInt("player_body_id");
            if (!r.State["player_body"].AsArray().Any(b => (int)b == body))
            {
                return Reply.Fail(CodeNoUser);
            }
            r.User["player_body_id"] = body;
            return Reply.Ok();
        }

        // user/restore/: the account the device signed in as (GameConnect's restore) is now played on this device.
        private static Reply Restore(Request r)
        {
            r.State["device_id"] = r.Field("device_id");
            r.State["restored"] = UserStore.Now();
            return Reply.Ok();
        }
    }
}
