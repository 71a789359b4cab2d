/*
 * Serializable record of another user's profile and leader monster. The helper members derive
 * quest points, friend status, a fallback comment and a login-time string from these fields.
 */
using System;

[Serializable]
public class SocialFriendData
{
	public int user_id;
	public int view_user_id;
	public string name;
	public string comment;
	public int user_friend_count;
	public int level;
	public SocialLeaderMonster leader_monster;
	public DateTime action_point_updated;
	public DateTime login_date;		// 最終ログイン日時
	public e_FriendType type;
	public int sex;
	public int player_body_id;
	public bool quest_help_flag;
	public bool ban_user_flag;
	public int player_set_id;


	/// <summary>
	/// Sets user_id and always replaces leader_monster with a new object. No other top-level field
	/// changes.
	/// </summary>
	public void m_SetParam(int _user_id, int _monster_id, int _monster_exp, int _user_monster_id, int _ability_level)
	{
		user_id = _user_id;
		leader_monster = new SocialLeaderMonster();
		leader_monster.monster_id = _monster_id;
		leader_monster.monster_exp = _monster_exp;
		leader_monster.user_monster_id = _user_monster_id;
		leader_monster.ability_level = _ability_level;
	}

	/// <summary>
	/// Gives 0 once quest_help_flag is set, otherwise 10 for a friend and 5 for anyone else.
	/// </summary>
	public int AddQuestFriendPoint
	{
		get
		{
			// ヘルプしたらポイント追加しない
			if (quest_help_flag)
				return 0;
			
			// フレンドならポイント10追加
			if (IsFriend)
				return 10;
			
			// フレンドじゃないならポイント5追加
			return 5;
		}
	}
	
	/// <summary> フレンドの状態をbool表記に復帰させる場合利用すると良いよ</summary>
	public bool IsFriend
	{
		get
		{
			return type == e_FriendType.Friend;
		}
		// True maps to Friend and false to NoFriend, so any other enum value is overwritten.
		set
		{
			type = value ? e_FriendType.Friend : e_FriendType.NoFriend;
		}
	}
	/// <summary>
	/// フレンドプロフィールに一行コメントが入っていない時は標準コメントを返す
	/// </summary>
	/// <returns>The comment.</returns>
	public string m_GetCommet()
	{
		// Null, "false" or "False" fall back to the project's default profile comment. Any other
		// text, including an empty string, is returned unchanged.
		if(comment == null || comment == "false" || comment == "False")	return ProjectData.g_ProfileCommet;
		return comment;
	}

	public string LoginDateString
	{
		get
		{
			return UserData.GetTimeSpanString(login_date);
		}
	}
}
