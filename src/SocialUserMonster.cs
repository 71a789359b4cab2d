/*
 * Plain data holders: a container of user monster records, a parameter set of a base monster id
 * with lists of monster and item ids, a nested result type, and a monster id and flag pair; the
 * only logic is a comparison that orders monsters by creation time.
 */
using UnityEngine;
using System.Collections.Generic;

public class SocialUserMonsterDataJsonContainer : SocialResponseJsonContainer {
	public SocialUserMonster[] value;
}

public class SocialSendMonsterComposeParams {
	
	public int base_user_monster_id;
	public List<int> use_user_monster_ids;
	public List<int> use_user_item_ids;
}

public class SocialMonsterComposeResponseJsonContainer : SocialResponseJsonContainer {
	public m_Result value;
	public class m_Result {
		public SocialUserMonster base_user_monster;
		public SocialUserData	user_rupee;
		public int[] formation_book_bonus;
		public bool big_win_flag;
		public int plus_ability_level;	// 合成後の能力値の合計レベル
	}
}

public class SocialMonsterBookData {
	public int monster_id;
	public int get_flag;
}

public class SocialUserMonster {
	public int user_monster_id;
	public int user_id;
	public int monster_id;
	public int monster_exp;
	public int ability_level;
	public int add_attack;
	public int add_defense;
	public int favorite;
	public System.DateTime created;
	public System.DateTime updated;
	
	/// <summary>
	/// CompareTo is called on b with a, which reverses the usual order, so a sort using this method
	/// puts the most recently created monster first.
	/// </summary>
	public static int CompareDataTime(SocialUserMonster a, SocialUserMonster b){
		return b.created.CompareTo(a.created);
	}
}
