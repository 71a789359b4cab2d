/*
 * Defines the data shapes the client exchanges with the game server (presents, login bonus,
 * quests, raids, init data and user profile) and the few routines that apply that data to the
 * shared singletons. Two paths write game state: SocialPresentReceive.m_Reveice credits received
 * presents to SocialHelper's user data and to UserData, and UserInitJsonContainer.Initialize
 * rebuilds the SocialHelper, UserData and SystemPlayerPrefs containers from the init payload. Both
 * read and write the same SingleObject instances, so what they store is what the rest of the game
 * later sees. SocialUserData also carries helpers for stone spending and string-keyed gacha
 * counters.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

/// <summary>
/// Login stamp state as it arrives in the init payload (InitData.login_bonus), before any master
/// data is attached.
/// </summary>
public class SocialLoginBonusParams
{
    /// <summary>
    /// ログインスタンプのID
    /// </summary>
    public int login_stamp_id;
    /// <summary>
    /// 次回ログインで押すスタンプ番号
    /// </summary>
    public int now_stamp_number;
    /// <summary>
    /// ログイン累計日数
    /// </summary>
    public int total_login_count;
    /// <summary>
    /// 今日の報酬を受け取ったかどうか
    /// </summary>
    public bool check_flag;
}

/// <summary>
/// Login stamp state plus the reward sheet and completion reward, both looked up from master data
/// by login_stamp_id.
/// </summary>
public class SocialLoginBonusData : SocialLoginBonusParams
{
    /// <summary>
    /// スタンプの報酬データ
    /// </summary>
    public Dictionary<int, MasterLoginBonusData.s_SheetItem> stamp_sheet;
    /// <summary>
    /// 全部オシタ報酬のデータ
    /// </summary>
    public MasterLoginBonusData.s_SheetItem complete_bonus;

    // No bonus yet (SocialHelper's initial value, before the master DB and a login_bonus exist).
    public SocialLoginBonusData()
    {
    }

    /// <summary>
    /// Copies the four state fields, then asks MasterLoginBonusData for the stamp sheet and the
    /// completion bonus of login_stamp_id. A null argument throws; Initialize only calls this when
    /// login_bonus is present.
    /// </summary>
    public SocialLoginBonusData(SocialLoginBonusParams _login_bonus)
    {
        login_stamp_id = _login_bonus.login_stamp_id;
        now_stamp_number = _login_bonus.now_stamp_number;
        total_login_count = _login_bonus.total_login_count;
        check_flag = _login_bonus.check_flag;

        // Both lookups read login_stamp_id, so the field copies above must come first.
        MasterLoginBonusData loginBonusData = new MasterLoginBonusData();
        stamp_sheet = loginBonusData.m_GetLoginSheetData(login_stamp_id);
        complete_bonus = loginBonusData.m_GetLoginCompleteBonusData(login_stamp_id);
    }
}


/// <summary>
/// One saved deck; Initialize stores each record in m_MonsterDeckContainer keyed by deck_number.
/// </summary>
public class SocialMonsterDeckData {

	public int id;			//デッキID
	public int deck_number;	//デッキ番号
	public int user_id;		//ユーザーID
    public string user_monsters; // idの配列 = 10個ない
	public int leader_user_monster_id; //リーダーモンスターのid
    public int formation_id; //編成パターンID
    public System.DateTime created;
	public System.DateTime updated;
}

/// <summary>
/// Response wrapper whose value holds the present list.
/// </summary>
public class SocialPresentDataJsonContainer : SocialResponseJsonContainer {
	public SocialPresentData[] value;
}

/// <summary>
/// Response wrapper whose value holds the outcome of receiving presents.
/// </summary>
public class SocialPresentReceiveDataJsonContainer : SocialResponseJsonContainer {
	public SocialPresentReceive value;
}

/// <summary>
/// Outcome of receiving presents. The JsonName attributes bind each field to the JSON key of the
/// same text when JsonFx reads the response.
/// </summary>
public class SocialPresentReceive {
	[JsonName("rupee")]
	public int rupee;
	[JsonName("friend_point")]
	public int friend_point;
	[JsonName("beast_stone")]
	public int beast_stone;
	[JsonName("beast_stone_lite")]
	public int beast_stone_lite;
	[JsonName("gacha_ticket")]
	public int gacha_ticket;
	[JsonName("result_present")]
	public SocialPresentData[] result_present;
	[JsonName("user_monsters")]
	public SocialUserMonster[] user_monsters;
	[JsonName("user_items")]
	public SocialUserItem[] user_items;
	[JsonName("formation_book_bonus")]
	public int[] formation_book_bonus;
	[JsonName("player_body_ids")]
	public int[] player_body_ids;	//修造ボディIDの配列

	public SocialPresentReceive(){}

	/// <summary>
	/// Field-by-field copy. The arrays are assigned by reference, so both instances share the same
	/// array and element objects.
	/// </summary>
	public SocialPresentReceive(SocialPresentReceive _present){
		this.rupee = _present.rupee;
		this.friend_point = _present.friend_point;
		this.beast_stone = _present.beast_stone;
		this.beast_stone_lite = _present.beast_stone_lite;
		this.gacha_ticket = _present.gacha_ticket;
		this.result_present = _present.result_present;
		this.user_monsters = _present.user_monsters;
		this.user_items = _present.user_items;
		this.player_body_ids = _present.player_body_ids;
	}

    /// <summary>
    /// Applies a present receipt to local state in two passes. First, each result_present entry is
    /// credited by item_type to SocialHelper's user data or UserData. Then user_monsters and
    /// user_items are added to UserData. Monster and Item entries change nothing in the first pass;
    /// local monsters and items come only from the two arrays below. A null array makes its foreach
    /// throw.
    /// </summary>
    public void m_Reveice()
    {
        UserData userData = SingleObject<UserData>.instance;
        SceneManager sceneManager = SingleObject<SceneManager>.instance;
        SocialHelper socialHelper = SingleObject<SocialHelper>.instance;
        SystemPlayerPrefs systemPlayerPrefs = SingleObject<SystemPlayerPrefs>.instance;

		foreach (SocialPresentData data in result_present) {
            // A num below 1 (for example 0 when the key is absent) becomes 1, so the product below
            // never drops to zero through num. With count 5 and num 0 the credit is 5; with count
            // 5 and num 3 it is 15. The clamped value is written back into the present record.
            data.num = (data.num < 1) ? 1 : data.num;

			int count = data.count * data.num;
			// item_type is cast without a range check; values outside the cases below reach
			// default and only log an error.
			switch (((e_ItemType)data.item_type)) {
        	case e_ItemType.Monster:
        	case e_ItemType.Item:
				break;
			case e_ItemType.Rupee:
				socialHelper.m_SocialUserData.rupee += count;

				break;
			case e_ItemType.BeastStone:
				socialHelper.m_SocialUserData.stone_counts.beast_stone_count += count;
				break;
			case e_ItemType.BeastStoneLite:
				socialHelper.m_SocialUserData.stone_counts.beast_stone_lite_count += count;
				break;
			case e_ItemType.FriendPoint:
				socialHelper.m_SocialUserData.friend_point += count;
				break;
        	case e_ItemType.GachaTicket:
				// item_id is used as the ticket type key, so AddGachaTicket adds count to the
				// "item_id" entry or creates it.
				socialHelper.m_SocialUserData.AddGachaTicket(data.item_id, count);
				break;
            // Raises both the maximum and the current action point by count, refreshes the scene's
            // user info display, and stores count in m_ActionPointUpCount. That field is assigned,
            // not added to, so with several such presents only the last count remains.
            case e_ItemType.ActionPointUp:
					socialHelper.m_SocialUserData.action_point_max += count;
				socialHelper.m_SocialUserData.action_point += count;
                sceneManager.m_SceneUserInfo.m_UpdateActionPoint();
                userData.m_ActionPointUpCount = count;
                break;
            // Raises the friend limit. As with m_ActionPointUpCount, m_FriendNumUpCount holds only
            // the last present's count.
            case e_ItemType.FriendNumUp:
					socialHelper.m_SocialUserData.friend_limit += count;
                userData.m_FriendNumUpCount = count;
				break;
            // A costume id is added at most once and count is ignored, so receiving an owned
            // costume changes nothing.
            case e_ItemType.Costume:
                if (!userData.m_PlayerCostumeList.Contains(data.item_id))
                {
                    userData.m_PlayerCostumeList.Add(data.item_id);
                }
                break;
			default:
				DebugManager.G_SetDebugError("bad item_type");
				break;
			}
		}

        // One proxy is reused for every monster. m_SetMasterData points it at the monster_id, and
        // its data.id is then marked as obtained in the monster book.
        ManagerStatusProxy monsterManager = new ManagerStatusProxy();
        foreach (SocialUserMonster monsterdata in user_monsters)
        {
            userData.m_AddMonsterData(monsterdata);
            monsterManager.m_SetMasterData(monsterdata.monster_id, false);
            SingleObject<UserData>.instance.SetMonsterBook(monsterManager.data.id, true);
        }
        // Sorting runs once after all additions, using the scene manager's current sort type, so
        // new monsters land in display order.
        userData.m_SortMonsterData((int)sceneManager.m_MonsterSortType);
		// Each received item is added to UserData, and its item_id is passed to
		// m_CasheMaterialData.
		foreach (SocialUserItem itemdata in user_items) {
			userData.m_AddItemData (itemdata);
            systemPlayerPrefs.m_CasheMaterialData(itemdata.item_id);
		}
	}


}

/// <summary>
/// One present entry. m_Reveice credits count × num, with num first raised to at least 1.
/// </summary>
public class SocialPresentData {
	public int id;				//プレゼントID	//user_presentのid
	public int user_id;			//ユーザーID
	public int action;			//履歴	//user_presentの履歴
	public int item_id;			//アイテムID
	public int item_type;		//アイテムの種類
	public int count;			//数	//修行ならレアリティによって最大レベルが違うのでここで指定。
    public int num;             //見た目用の数
    public int ability_lv;      //見た目用の最大レベル
    public int lv;              //修行の時はレベルが違うのでセットして受け取る
	public int user_present_id;	//user_presentから配布したやつのprimari_id
	public System.DateTime limit_date; //user_presentから配布したやつの受け取り期限
	public System.DateTime created;
	public System.DateTime updated;
}

/// <summary>
/// Response wrapper carrying the data returned when a quest starts.
/// </summary>
[System.Serializable]
public class SocialQuestStartJsonContainer : SocialResponseJsonContainer {
	public SocialQuestInfo value;
}

/// <summary>
/// Response wrapper carrying the result returned when a quest ends.
/// </summary>
[System.Serializable]
public class SocialQuestEndJsonContainer : SocialResponseJsonContainer {
	public SocialQuestResult value;
}

/// <summary>
/// One timed quest entry; Initialize stores these in m_QuestRandomData keyed by id.
/// </summary>
[System.Serializable]
public class SocialRandomQuestData
{
    /// <summary>
    /// ゲリラクエストのid
    /// </summary>
    public int id;
    /// <summary>
    /// ゲリラクエストのクエストの種類固定
    /// </summary>
    public int quest_random_id;
    /// <summary>
    /// ゲリラクエストの開始時間
    /// </summary>
    public System.DateTime start_time;
    /// <summary>
    /// ゲリラクエスト終了時間
    /// </summary> 
    public System.DateTime end_time;
}

/// <summary>
/// サーバ保存用変数
/// </summary>
public class m_QuestEventValues
{
    /// <summary>
    /// イベントクエストクリアー回数
    /// </summary>
    public int quest_event_clear_count;
    /// <summary>
    /// イベントクエスト中のモンスターの撃破数
    /// </summary>
    public int quest_event_ko_monster_count;
    /// <summary>
    /// イベントクエスト中にモンスターをドロップした回数
    /// </summary>
    public int quest_event_drop_monster_count;
    /// <summary>
    /// クエスト中にアイテムをドロップした回数
    /// </summary>
    public int quest_event_drop_item_count;
    /// <summary>
    /// クエスト中にルピーをドロップした回数
    /// </summary>
    public int quest_event_drop_rupee_count;
}

/// <summary>
/// Unlike the other wrappers this one does not derive from SocialResponseJsonContainer; it declares
/// status and code itself.
/// </summary>
[System.Serializable]
public class SocialQuestEventJsonContainer
{
    public int status;
    public int code;
    public m_QuestEventValues value;
}



/// <summary>
/// Quest start data: floors keyed by string, the reward and the helper. Collection and object
/// fields start non-null, so a new instance exposes empty arrays and objects rather than null.
/// </summary>
[System.Serializable]
public class SocialQuestInfo {
	public int quest_id;
    public Dictionary<string,m_Floor> info = new Dictionary<string, m_Floor>();
    public m_Reward reward = new m_Reward();
    public m_Helper help = new m_Helper();

	public class m_Floor{
		public int id;
		public int quest_move_type;
		public int quest_move_count;
		public int quest_battle_treasure_box_type;
		public m_EnemyFormation[] quest_battle_monster_formation = new m_EnemyFormation[0];
		public m_BossFormation[] quest_battle_boss = new m_BossFormation[0];
		public m_TresureBox quest_battle_treasure_box = new m_TresureBox();

        /// <summary>
        /// Reinterprets quest_move_type as a QUEST_TYPE with no range check.
        /// </summary>
        public QuestManager.QUEST_TYPE floor_type
        {
            get
            {
                return (QuestManager.QUEST_TYPE)this.quest_move_type;
            }
        }

		/// <summary>
		/// Per-enemy battle values and drop settings for one floor slot.
		/// </summary>
		public class m_EnemyFormation{
			public int id;
			public int quest_battle_monster_id;
			public int formation_id;
			public int formation_position;
			public int monster_id;
			public int monster_level;
			public int monster_hp;
			public int monster_attack;
			public int monster_defense;
			public int monster_exception_type;
			public float monster_ability_correction;
			public int item_drop_rate;
			public int monster_drop_rate;
			public int drop_item_id;
			public bool monster_drop_flag;
			public int drop_rupee;
			public int drop_exp;
		}

		/// <summary>
		/// Boss slot. The new formation_id and formation_position hide the base fields and return
		/// the main formation values. Hiding is resolved by static type: read through an
		/// m_EnemyFormation reference, the base fields are returned instead.
		/// </summary>
		public class m_BossFormation : m_EnemyFormation{
			public int monster_boss_flag;
			public int quest_battle_formation_main;
			public int quest_battle_formation_main_position;
			/// <summary>
			/// With these defaults, sub_formation_ids and sub_formation_positions both yield [0, 0]
			/// when the server sends no value.
			/// </summary>
			public string quest_battle_formation_sub = "0,0";
			public string quest_battle_formation_sub_position = "0,0";

            public new int formation_id
            {
                get
                {
                    return this.quest_battle_formation_main;
                }
            }
            public new int formation_position
            {
                get
                {
                    return this.quest_battle_formation_main_position;
                }
            }
            

            /// <summary>
            /// サブフォーメーション
            /// </summary>
            public List<int> sub_formation_ids
            {
                // Builds a new list on each read by splitting on commas and parsing each part, so
                // "3,7" gives [3, 7]. An empty part or non-numeric text makes int.Parse throw
                // FormatException, and a null string throws NullReferenceException.
                get
                {
                    List<int> result = new List<int>();
                    string[] strArr = this.quest_battle_formation_sub.Split(',');
                    for (int i = 0; i < strArr.Length; i++)
                    {
                        result.Add(int.Parse(strArr[i]));
                    }
                    return result;
                }
            }

            public List<int> sub_formation_positions
            {
                // Same parsing as sub_formation_ids. Nothing checks that the two lists have the
                // same length.
                get
                {
                    List<int> result = new List<int>();
                    string[] strArr = this.quest_battle_formation_sub_position.Split(',');
                    for (int i = 0; i < strArr.Length; i++)
                    {
                        result.Add(int.Parse(strArr[i]));
                    }
                    return result;
                }
            }
		}

		/// <summary>
		/// Treasure box contents and drop rate for a floor.
		/// </summary>
		public class m_TresureBox{
			public int id;
			public int item_type;
			public int quest_battle_tresure_box_type;		//サーバデータと差し替えるので　コレはデフォルト壁前を０に変えないように
			public int item_id;
			public int count;
			public int num;
			public int drop_rate;
		}
	}

	/// <summary>
	/// Quest clear reward; SocialRaidBattleEnd reuses it for raid rewards.
	/// </summary>
	public class m_Reward{
		public int rupee;
		public int exp;
		public int[] monster = new int[0];
		public int[] item = new int[0];
	}

	/// <summary>
	/// Helper data. Initialize copies help.user into UserData.m_HelpUserData, and for a resumed
	/// raid builds one from the first member monster.
	/// </summary>
	public class m_Helper{
		public int help_point;
		public SocialFriendData user;
	}
}

/// <summary>
/// State needed to continue a quest: the move count plus both sides' monsters, formation and
/// ability count.
/// </summary>
[System.Serializable]
public class SocialQuestContinue {
	public int quest_move_count;
	public m_Player monster_data;
	public m_Player enemy_monster_data;

	public class m_Player{
        public List<m_Monster> monster;
		public int formation_id;
		public int ability_count;
	}

	public class m_Monster{
		public int monster_id;
		public int monster_hp;
		public int formation_position;
	}
}

/// <summary>
/// Quest end result; event_raid holds the raid encounter that the clear produced.
/// </summary>
[System.Serializable]
public class SocialQuestResult {
	public bool first_clear_flag;
	public int[] formation_book_bonus;
	public bool invite_bonus;
	public int help_point;
	public int[] add_formation_ids;
	public SocialRaidEncountData event_raid;
}

/// <summary>
/// Raid battle start data plus a continue flag. Initialize builds one with battle_continue_flag set
/// to true when resuming a raid.
/// </summary>
public class SocialRaidQuestInfo
{
	public bool battle_continue_flag;
	public SocialRaidBattleStart value;
    public SocialRaidBattleEndPoint point;
}

/// <summary>
/// One raid encounter with its level, HP, battle count, deadline and owning user.
/// </summary>
public class SocialRaidEncountData
{
	public int encount_id;
	public int event_id;
	public int user_id;
	public int raid_id;
	public int lv;
	public int max_hp;
	public int active_hp;
	public int battle_count;
    public System.DateTime limit_time;
	public SocialUserData user;

    /// <summary>
    /// Comparison for a List of KeyValuePair entries that orders encounters by limit_time
    /// ascending: negative when a ends earlier, so the soonest deadline sorts first.
    /// </summary>
    public static int ComparLimitTime( KeyValuePair<int, SocialRaidEncountData> a, KeyValuePair<int, SocialRaidEncountData> b)
    {
        return a.Value.limit_time.CompareTo(b.Value.limit_time);
    }

    /// <summary>
    /// Formats the resource name from the event id; for example, 12 gives "buttonIcon12".
    /// </summary>
    public static string g_GetRaidButtomIconResourceName(int _event_id)
    {
        return string.Format("buttonIcon{0}", _event_id);
    }
}

public class SocialRaidEncountJsonContainer : SocialResponseJsonContainer
{
	public SocialRaidEncountData[] value;
}

/// <summary>
/// Stats and current HP of one raid boss part.
/// </summary>
public class SocialRaidPartsData
{
	public int parts_id;
	public int lv;
	public int max_hp;
	public int attack;
	public int defense;
	public float ability_rate;
	public int bonus_point;
	public int active_hp;
}

/// <summary>
/// One participant's record in a raid party, including points, damage and flags stored as ints.
/// </summary>
public class SocialPartyData
{
    public int party_id;
    public int encount_id;
    public int user_id;
    public int point;
    public int damage_amount;
    public int battle_count;
    public int user_type;
    public int finish_flag;
    public int escape_flag;
    public SocialUserData user;
}

public class SocialRaidData
{
	public SocialRaidEncountData encount;
	public SocialRaidPartsData[] parts;
}

/// <summary>
/// Full raid view: the encounter, its parts and its party.
/// </summary>
public class SocialRaidDetail
{
    public SocialRaidEncountData encount;
    public SocialRaidPartsData[] parts;
    public SocialPartyData[] party;
}

public class SocialRaidDetailJsonContainer : SocialResponseJsonContainer
{
    public SocialRaidDetail value;
}

public class SocialRaidMemberData
{
	public int user_id;
	public int user_monster_id;
}

/// <summary>
/// Server data for starting a raid battle. Initialize reads member_monsters[0] from it when a raid
/// is resumed.
/// </summary>
public class SocialRaidBattleStart
{
	public int user_id;
	public SocialRaidData raid;
	public string deck;
	public SocialRaidMemberData[] members;
	public SocialUserMonster[] member_monsters;
	public int continue_count;
	public int point;
}

public class SocialRaidBattleStartJsonContainer : SocialResponseJsonContainer
{
	public SocialRaidBattleStart value;
}

/// <summary>
/// Request body for starting a raid battle, naming the encounter, deck and helpers.
/// </summary>
public class SocialRaidBattleStartSendParam
{
	public int encount_id;
	public string deck;
	public SocialRaidMemberData[] members;
}

public class SocialRaidEventPoint
{
	public int event_point;
	public int event_point_max;
}

/// <summary>
/// Raid state check: current and maximum event points plus member ids.
/// </summary>
public class SocialRaidCheckState
{
	public SocialRaidEventPoint event_point;
	public int[] member;
}

public class SocialRaidCheckStateJsonContainer : SocialResponseJsonContainer
{
	public SocialRaidCheckState value;
}

/// <summary>
/// Point breakdown of one raid battle.
/// </summary>
public class SocialRaidBattleEndPoint
{
	public int damage;
	public int bonus;
	public int first_bonus;
	public int parts_bonus;
	public int chain_bonus;
}

public class SocialRaidBattleEndEventPoint
{
	public int user_id;
	public int event_point;
	public int event_point_max;
}

/// <summary>
/// Encounter HP and damage reported at battle end.
/// </summary>
public class SocialRaidBattleEndEncount
{
	public int encount_id;
	public int active_hp;
	public int damage;
}

/// <summary>
/// Per-part HP and damage reported at battle end.
/// </summary>
public class SocialRaidBattleEndParts
{
	public int parts_id;
	public int active_hp;
	public int damage;
}

/// <summary>
/// Raid battle end response: points, event points, members, reward and chain state.
/// </summary>
public class SocialRaidBattleEnd
{
	public SocialRaidBattleEndPoint point;
	public SocialRaidBattleEndEventPoint event_point;
	public SocialFriendData[] members;
	public SocialQuestInfo.m_Reward reward;
	public SocialRaidChainData raid_chain;
}

public class SocialRaidBattleEndContainer : SocialResponseJsonContainer
{
	public SocialRaidBattleEnd value;
}

/// <summary>
/// Request body for ending a raid battle: the encounter outcome and each part's outcome.
/// </summary>
public class SocialRaidBattleEndSendParam
{
	public SocialRaidBattleEndEncount encount;
	public SocialRaidBattleEndParts[] parts;
}

public class SocialRaidSetPartySendParam
{
	public int encount_id;
	public int[] member_ids;
}

/// <summary>
/// Raid chain state; SocialUserEventData embeds it as well.
/// </summary>
public class SocialRaidChainData
{
	public int event_id;
	public int chain_count;
	public System.DateTime last_defeat_time;
}

/// <summary>
/// User id paired with its session token string.
/// </summary>
public class SocialUserToken
{
	public int user_id;
	public string token;
}

/// <summary>
/// Leader monster summary. Initialize fills one from the first raid member monster when a raid is
/// resumed.
/// </summary>
[System.Serializable]
public class SocialLeaderMonster{
	public int user_monster_id;
	public int monster_id;
	public int monster_exp;
	public int ability_level;
}

public class SocialUserTokenJsonContainer : SocialResponseJsonContainer
{
	public SocialUserToken value;
}

public class SocialUserDataJsonContainer : SocialResponseJsonContainer {
	public SocialUserData value;
}

/// <summary>
/// Response wrapper for tutorial progress together with the updated user.
/// </summary>
public class SocialTutorialCountJsonContainer : SocialResponseJsonContainer
{
    public m_Info value;
    public class m_Info
    {
        public int progress;
        public SocialUserData user;
    }
}

public class SocialUserEventDataJsonContainer : SocialResponseJsonContainer {
	public SocialUserEventData value;
}


/// <summary>
/// Per-user event standing; raid_chain holds the chain state for the event.
/// </summary>
[System.Serializable]
public class SocialUserEventData
{
    /// <summary>
    /// 諌げ方の階位
    /// </summary>
	public int rank;
    /// <summary>
    /// 一回のレイドで＋で配れたポイント
    /// </summary>
	public int point;
    /// <summary>
    /// 諌げ方の総合ポイント
    /// </summary>
	public int total_point;
    /// <summary>
    /// モンスターの完全撃破回数が総合的にどれくらいか
    /// </summary>
    public int total_defeat_count;

	public SocialRaidChainData raid_chain;
}

/// <summary>
/// Response wrapper for the init payload; Initialize loads it into the singletons.
/// </summary>
public class UserInitJsonContainer : SocialResponseJsonContainer{
	public InitData value;

    /// <summary>
    /// Loads the init payload into SocialHelper, UserData and SystemPlayerPrefs, section by
    /// section. A section runs only when its field is non-null; a section that runs clears its
    /// target first, so server data replaces local data, while absent sections keep what was there.
    /// A null value throws at the first check. The raid block runs last, so when a raid transaction
    /// is present its quest info replaces what quest_result set.
    /// </summary>
    public void Initialize()
    {
        if (value.player_body != null)
        {
            SingleObject<UserData>.instance.m_PlayerCostumeList.Clear();
            foreach (int id in value.player_body)
            {
                SingleObject<UserData>.instance.m_PlayerCostumeList.Add(id);
            }
            // An empty player_body still leaves one costume, id 1. The list is then sorted
            // ascending, so [5, 2] becomes [2, 5] and [] becomes [1].
            if (SingleObject<UserData>.instance.m_PlayerCostumeList.Count < 1)
            {
                SingleObject<UserData>.instance.m_PlayerCostumeList.Add(1);
            }
            SingleObject<UserData>.instance.m_PlayerCostumeList.Sort();
        }

        // ユーザのモンスターのデータ読込
        if (value.monster != null)
        {
            // 編成データ
            SingleObject<SocialHelper>.instance.m_UserMonsterContainer.Clear();
            // Rebuilds the monster container keyed by user_monster_id.
            foreach (SocialUserMonster data in value.monster)
            {
                SingleObject<SocialHelper>.instance.m_UserMonsterContainer.Add(data.user_monster_id, data);
            }
        }


        // モンスター図鑑情報読込　
        if (value.monster_book != null)
        {
            SingleObject<SocialHelper>.instance.m_MonsterBookContainer.Clear();
            // Only get_flag equal to 1 is stored as obtained; any other value is stored as false.
            foreach (SocialMonsterBookData data in value.monster_book)
            {
                //取得記録　を保存
                SingleObject<SocialHelper>.instance.m_MonsterBookContainer.Add(data.monster_id, data.get_flag==1);
            }
        }

        // モンスターデッキ情報読込　
        if (value.monster_deck_old != null)
        {
            SingleObject<SocialHelper>.instance.m_MonsterDeckContainer.Clear();
            foreach (SocialMonsterDeckData data in value.monster_deck_old)
            {
                //配置を保存
                SingleObject<SocialHelper>.instance.m_MonsterDeckContainer.Add(data.deck_number, data);
            }
        }

        // 編成できる一覧
        if (value.formation != null)
        {
            // Clears the formation list before adding the plain formation ids. The bonus block
            // below adds without clearing, so when both are present the result is their union.
            SingleObject<UserData>.instance.m_UserFormationStatus.Clear();
            SingleObject<UserData>.instance.m_AddUserFormations(value.formation);
        }

        // 編成できる一覧 -- 編成図鑑対応後
        if (value.formation_bonus != null)
        {
            // Each bonus id is resolved through the master formation book bonus table to a
            // formation id. That id is saved to player prefs and collected, and all collected ids
            // are added to UserData in one call after the loop.
            List<int> ids = new List<int>();
            foreach (int bonus_id in value.formation_bonus) //bonus が入ってる
            {
                MasterFormationBookBonusData masterData = new MasterFormationBookBonusData();
                MasterFormationBookBonusData.s_FormationBonus data = masterData.m_GetFormationBonusData(bonus_id);

                // 編成をボーナスを元にしてセットするように
                SingleObject<SystemPlayerPrefs>.instance.m_SaveBookFormation(data.formation_id);

                //保存
                foreach (int formation_id in value.formation_bonus)
                {
                    SingleObject<SystemPlayerPrefs>.instance.m_SaveBookFormation(data.formation_id);
                }

                ids.Add(data.formation_id);
            }
            SingleObject<UserData>.instance.m_AddUserFormations(ids);
        }

        if (value.item != null)
        {
            // The item list is rebuilt with a ManagerItemStatusProxy per item, and each item_id is
            // passed to m_CasheMaterialData, as m_Reveice does for received items.
            SingleObject<UserData>.instance.ItemList.Clear();
            foreach (SocialUserItem data in value.item)
            {
                SingleObject<UserData>.instance.ItemList.Add(new ManagerItemStatusProxy(data));
                SingleObject<SystemPlayerPrefs>.instance.m_CasheMaterialData(data.item_id);
            }
        }

        if (value.quest_result != null)
        {
            // Stores the interrupted quest as the battle start info and copies its helper user.
            // The raid block below can overwrite both.
            SingleObject<UserData>.instance.m_BattleQuestStartInfo = value.quest_result;

            if( SingleObject<UserData>.instance.m_BattleQuestStartInfo != null )
            {
                SingleObject<UserData>.instance.m_HelpUserData = value.quest_result.help.user;
            }
        }


        if (value.quest_history != null)
        {
            // Progress history maps quest id to status. Seeding order matters: the default quests
            // are set to 1, then each event land's first quest and its next quest are set to 0,
            // then server entries overwrite statuses. A status-1 server entry known to master data
            // also opens its next and sub-next quests at 0 when they are missing.
            SingleObject<SocialHelper>.instance.m_ProgressHistory.Clear();

            // サーバデータとマスターデータを比較してオープン状態にしたりしていく
            MasterQuestData masterData = new MasterQuestData();
            //デフォルトクエストはプレイ済みにしておく
            foreach (int questId in ProjectData.g_DefaultQuestList)
            {
                if (!SingleObject<SocialHelper>.instance.m_ProgressHistory.ContainsKey(questId))
                {
                    SingleObject<SocialHelper>.instance.m_ProgressHistory.Add(questId, 1);
                }
            }
            //イベントクエストは最初のクエストを作っておく
            int landCount = masterData.m_GetMaxLandCount();
            // Lands are numbered from 1, so index i reads land i + 1; only Event lands are seeded.
            for (int i = 0; i < landCount; ++i)
            {
                if (masterData.m_GetLandData(i + 1)._type != (int)e_LandType.Event)
                {
                    continue;
                }
                MasterQuestData.s_Quest firstQuest = masterData.m_GetOpenLandFirstQuest(i + 1);
                if (!SingleObject<SocialHelper>.instance.m_ProgressHistory.ContainsKey(firstQuest.id))
                {
                    SingleObject<SocialHelper>.instance.m_ProgressHistory.Add(firstQuest.id, 0);
                }
                if (!SingleObject<SocialHelper>.instance.m_ProgressHistory.ContainsKey(firstQuest.next_quest_id))
                {
                    SingleObject<SocialHelper>.instance.m_ProgressHistory.Add(firstQuest.next_quest_id, 0);
                }
            }
            //サーバーからデータ取得
            System.Collections.Generic.Dictionary<int, MasterQuestData.s_Quest> questDict = masterData.m_GetQuestDictionary();
            // Example: server entry {quest_id 5, status 1} whose master next_quest_id is 6 sets
            // 5→1 and adds 6→0 if 6 was absent. If a later server entry reports quest 6, its
            // status overwrites that 0, because entries are applied in list order.
            foreach (InitData.QuestHistory data in value.quest_history)
            {
                if (!SingleObject<SocialHelper>.instance.m_ProgressHistory.ContainsKey(data.quest_id))
                {
                    SingleObject<SocialHelper>.instance.m_ProgressHistory.Add(data.quest_id, data.status);
                }
                else
                {
                    SingleObject<SocialHelper>.instance.m_ProgressHistory[data.quest_id] = data.status;
                }
                // Only status exactly 1 opens follow-up quests, and only for quest ids present in
                // the master dictionary.
                if (questDict.ContainsKey(data.quest_id) && data.status == 1)
                {
                    MasterQuestData.s_Quest quest = questDict[data.quest_id];
                    if (!SingleObject<SocialHelper>.instance.m_ProgressHistory.ContainsKey(quest.next_quest_id))
                    {
                        SingleObject<SocialHelper>.instance.m_ProgressHistory.Add(quest.next_quest_id, 0);
                    }
                    if (!SingleObject<SocialHelper>.instance.m_ProgressHistory.ContainsKey(quest.next_quest_sub_id))
                    {
                        SingleObject<SocialHelper>.instance.m_ProgressHistory.Add(quest.next_quest_sub_id, 0);
                    }
                }
            }
        }

        if (value.quest_event_history != null)
        {
            // Each recent event id is saved to player prefs and stored with its created value,
            // kept as the raw string.
            SingleObject<SocialHelper>.instance.m_QuestEventContainer.Clear();

            // 直近のイベントのプレイ履歴
            foreach (InitData.QuestEventHistory data in value.quest_event_history)
            {
                SingleObject<SystemPlayerPrefs>.instance.m_SaveQuestEvent(data.quest_event_id);
                SingleObject<SocialHelper>.instance.m_QuestEventContainer.Add(data.quest_event_id, data.created);
            }
        }

        if (value.quest_help_history != null)
        {
            // The help history object is assigned by reference, not copied.
            SingleObject<SocialHelper>.instance.m_QuestHelpHistory = value.quest_help_history;
        }

        // ゲリラクエスト情報
        if( value.quest_guerrilla != null )
        {
            // Guerrilla quests are re-keyed by id.
            SingleObject<SocialHelper>.instance.m_QuestRandomData.Clear();
            foreach (SocialRandomQuestData data in value.quest_guerrilla)
            {
                SingleObject<SocialHelper>.instance.m_QuestRandomData.Add(data.id, data);
            }
        }

        // フレンド情報

        if (value.friend != null)
        {
            // Friends are tagged Friend before storing, keyed by user_id.
            SingleObject<SocialHelper>.instance.m_FriendList.Clear();
            foreach (SocialFriendData data in value.friend)
            {
                data.type = e_FriendType.Friend;
                SingleObject<SocialHelper>.instance.m_FriendList.Add(data.user_id, data);
            }
        }
        if (value.guest != null)
        {
            // Guests are tagged Guest; a repeated user_id keeps the first entry and skips the
            // rest.
            SingleObject<SocialHelper>.instance.m_GuestList.Clear();
            foreach (SocialFriendData data in value.guest)
            {
                data.type = e_FriendType.Guest;
                if (!SingleObject<SocialHelper>.instance.m_GuestList.ContainsKey(data.user_id))
                {
                    SingleObject<SocialHelper>.instance.m_GuestList.Add(data.user_id, data);
                }
            }
        }

		// ログインボーナス情報
		if (value.login_bonus != null) {
			// Without login_bonus in the payload, the previous m_LoginBonusData is left in place.
			SingleObject<SocialHelper> .instance.m_LoginBonusData = new SocialLoginBonusData (value.login_bonus);
		}

        // Resumes a raid. It wraps the transaction with battle_continue_flag true, takes quest
        // info from BM_Common.GetRaidQuestInfo(), and gives it a fresh helper whose leader monster
        // copies the id, monster id, exp and ability level of member_monsters[0]. An empty
        // member_monsters array throws IndexOutOfRangeException.
        if (value.raid_transaction != null)
        {
            SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo = new SocialRaidQuestInfo();
            SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo.value = value.raid_transaction;
            SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo.battle_continue_flag = true;
            SingleObject<UserData>.instance.m_BattleQuestStartInfo = BM_Common.GetRaidQuestInfo();
            SingleObject<UserData>.instance.m_BattleQuestStartInfo.help = new SocialQuestInfo.m_Helper();
            SingleObject<UserData>.instance.m_BattleQuestStartInfo.help.user = new SocialFriendData();
            SingleObject<UserData>.instance.m_BattleQuestStartInfo.help.user.leader_monster = new SocialLeaderMonster();
            SingleObject<UserData>.instance.m_BattleQuestStartInfo.help.user.leader_monster.user_monster_id = value.raid_transaction.member_monsters[0].user_monster_id;
            SingleObject<UserData>.instance.m_BattleQuestStartInfo.help.user.leader_monster.monster_id = value.raid_transaction.member_monsters[0].monster_id;
            SingleObject<UserData>.instance.m_BattleQuestStartInfo.help.user.leader_monster.monster_exp = value.raid_transaction.member_monsters[0].monster_exp;
            SingleObject<UserData>.instance.m_BattleQuestStartInfo.help.user.leader_monster.ability_level = value.raid_transaction.member_monsters[0].ability_level;
        }



    }

    /// <summary>
    /// Init payload; each member matches a section of Initialize, and a null member skips that
    /// section.
    /// </summary>
    public class InitData
    {
        public int[] player_body;
        public SocialUserMonster[] monster;
        public SocialMonsterBookData[] monster_book;
        public SocialMonsterDeckData[] monster_deck_old;

        public int[] formation;
        public int[] formation_bonus;

        public SocialUserItem[] item;

        public SocialQuestInfo quest_result;

        public QuestHistory[] quest_history;
        public QuestEventHistory[] quest_event_history;
        public QuestHelpHistory quest_help_history;

        public SocialRandomQuestData[] quest_guerrilla;

        public SocialFriendData[] friend;
        public SocialFriendData[] guest;

		public SocialLoginBonusParams login_bonus;

		public SocialRaidBattleStart raid_transaction;


        /// <summary>
        /// Server progress entry; status 1 is the value Initialize treats as cleared when opening
        /// follow-up quests.
        /// </summary>
        public class QuestHistory
        {
            public int quest_id;
            public int status;
        }

        public class QuestEventHistory
        {
            public int quest_event_id;
            public string created;
        }

        public class QuestHelpHistory
        {
            /// <summary>
            /// 救援作戦のポイント
            /// </summary>
            public int friend_point;
            /// <summary>
            /// 救援作戦の緊急要請開催状況
            /// </summary>
            public int help_user_count;
        }
    }
}





/// <summary>
/// The user's profile, currencies and counters as sent by the server. Present receipt adds to
/// rupee, stone_counts, friend_point, action points, friend_limit and gacha_ticket here.
/// </summary>
[System.Serializable]
public class SocialUserData{
	public int user_id;
	public int view_user_id;
	public string name;
	public int passcode;
	public int exp;
	public int level;
	public int sex;
	public int player_body_id;
	public int monster_type_id;
	public System.DateTime last_login_date;
    public System.DateTime created;
	public System.DateTime updated;
    public System.DateTime action_point_updated;
    public System.DateTime event_point_updated;

	public int action_point;
	public int action_point_max;
	public int event_point;
	public int event_point_max;
    public string comment;
	public int friend_point;
	public int cost;
	public int rupee;

	public SocialLeaderMonster leader_monster;

    public int monster_max;
	public int item_max;

	/// <summary>
	/// Both counters are keyed by the decimal text of an int id, so type 3 is stored under "3"; the
	/// Get/Add helpers below do the conversion.
	/// </summary>
	public Dictionary<string,int> gacha_ticket = new Dictionary<string, int>();
	public Dictionary<string,int> gacha_limit = new Dictionary<string, int>();

	public int friend_limit;
	public bool gacha_first_flag;
	/// <summary>
	/// Has no initializer; user_beast_stone and m_PlayBeastStone dereference it, so it must be set
	/// (normally by deserialization) before either is used.
	/// </summary>
	public m_StoneCounts stone_counts;
	public string registration_id;
	public bool ban_user_flag;
	public int clear_quest_count;
	public int clear_quest_area_count;
	public int get_monster_count;
	public int monster_buildup_count; //不要
	public int monster_evolution_count; //不要
	public int monster_evolution_history_count; //不要
	public int total_login_count;
	public int[] achieve_history_ids;
	public s_AchieveData[] achieve_history;

	[System.Serializable]
	public class m_StoneCounts
	{
		public int beast_stone_count;
		public int beast_stone_lite_count;
	}

	// commons
	//------------------------------------------
    public int user_beast_stone
	{
		// Sum of both stone counts.
		get{
            return stone_counts.beast_stone_count + stone_counts.beast_stone_lite_count;
        }
	}

    /// <summary>
    /// Spends from beast_stone_count first and takes any shortfall from the lite count. With 3 and
    /// 10, spending 5 leaves 0 and 8. The lite count is not clamped, so with 1 and 2, spending 5
    /// leaves 0 and -2.
    /// </summary>
    public void m_PlayBeastStone(int _Count)
    {
        stone_counts.beast_stone_count = stone_counts.beast_stone_count - _Count;
        if (stone_counts.beast_stone_count < 0)
        {
            stone_counts.beast_stone_lite_count += stone_counts.beast_stone_count;
            stone_counts.beast_stone_count = 0;
        }
    }

	/// <summary>
	/// Sums the held tickets of every ticket type that MasterGachaData lists as free; types never
	/// stored count as 0.
	/// </summary>
	public int GetGachaTicketForFree()
	{
		
		List<int> ticketTypeList = new MasterGachaData().GetTicketTypeForFree();
		int result =0;
		foreach( int ticketType in ticketTypeList ) result +=GetGachaTicket(ticketType);
		return result;
	}
	
	/// <summary>
	/// A ticket type never stored returns 0 rather than throwing.
	/// </summary>
	public int GetGachaTicket(int _type){
		if (!gacha_ticket.ContainsKey (_type.ToString())) {
			return 0;
		}
		return gacha_ticket [_type.ToString ()];
	}
	
	/// <summary>
	/// Adds to an existing entry or creates it with _count; a negative count subtracts.
	/// </summary>
	public void AddGachaTicket(int _type, int _count)
    {
        if (gacha_ticket.ContainsKey(_type.ToString()))
        {
            gacha_ticket[_type.ToString()] += _count;
        }
        else
        {
            gacha_ticket.Add(_type.ToString(), _count);
        }
    }

    /// <summary>
    /// Same lookup as GetGachaTicket, keyed by gacha id in gacha_limit.
    /// </summary>
    public int GetGachaLimit(int _gachaId)
    {
        if (!gacha_limit.ContainsKey(_gachaId.ToString()))
        {
            return 0;
        }
        return gacha_limit[_gachaId.ToString()];
    }

    /// <summary>
    /// Same update rule as AddGachaTicket, applied to gacha_limit.
    /// </summary>
    public void AddGachaLimit(int _gachaId, int _count)
    {
        if (gacha_limit.ContainsKey(_gachaId.ToString()))
        {
            gacha_limit[_gachaId.ToString()] += _count;
        }
        else
        {
            gacha_limit.Add(_gachaId.ToString(), _count);
        }
    }

	public string PushNotificationID{
		get{
			// The literal text "False" is read as no id and returns an empty string; null is
			// returned as null.
			return this.registration_id == "False" ? string.Empty : this.registration_id;
		}
	}

	public string m_GetComment()
	{
        // Null or the literal "False" returns a fixed default text; any other value, including an
        // empty string, is returned as is.
        return this.comment == null || this.comment == "False" ? "請多多指教!" : this.comment;
	}

    // Macを取ってくる
    // クラスが使えないので java を直接呼んでいく
    UnityEngine.AndroidJavaObject mWiFiManager;
    /// <summary>
    /// Android-only lookup through Java calls. On first use it fetches the "wifi" system service
    /// from Unity's current activity and caches it in mWiFiManager; each call then reads
    /// getConnectionInfo().getMacAddress() from that cached service.
    /// </summary>
    private string ReturnMacAddress()
    {
        string macAddress = string.Empty;
        if (mWiFiManager == null)
        {
            using (UnityEngine.AndroidJavaObject unityJO = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<UnityEngine.AndroidJavaObject>("currentActivity"))
            {
                mWiFiManager = unityJO.Call<UnityEngine.AndroidJavaObject>("getSystemService", "wifi");
            }
        }
        UnityEngine.AndroidJavaObject connectionInfo = mWiFiManager.Call<UnityEngine.AndroidJavaObject>("getConnectionInfo");
        macAddress = connectionInfo.Call<string>("getMacAddress");

        return macAddress;
    }

    /// <summary>
    /// One achievement record; created is kept as the raw string from the server.
    /// </summary>
    [System.Serializable]
    public class s_AchieveData{
        public int achieve_id;
        public string created;
    }
}
