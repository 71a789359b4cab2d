/*
 * Stores an in-progress battle quest in a local SQL database through ModelBase. One table holds
 * each monster's battle state per team and board position, and the other holds quest-wide
 * snapshots keyed by turn. Both CREATE TABLE statements are built in the constructor, and
 * m_ChangeCreate picks which one base.m_CreateTable carries. Rows are read through m_Select into
 * the s_UserQuestMonster and s_UserQuest structs. They are written back with SQL text built by
 * string.Format, with text values passed through m_Escape first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ModelQuestData : ModelBase
{
	/// <summary>
	/// Both statements are kept so that m_ChangeCreate can swap between them after construction.
	/// </summary>
	private string m_CreateTableMonster = null;
	private string m_CreateTableQuest = null;

	public ModelQuestData(string _db = null)
		: base(_db)
	{
		this.m_CreateTableMonster = "CREATE TABLE IF NOT EXISTS user_quest_monster (";
		m_CreateTableMonster += "\tid INTEGER PRIMARY KEY AUTOINCREMENT, ";
		m_CreateTableMonster += "\tteam_type INTEGER, ";
		m_CreateTableMonster += "\tuser_monster_id INTEGER, ";
		m_CreateTableMonster += "\tmonster_id INTEGER, ";
		m_CreateTableMonster += "\tcurrent_hp INTEGER, ";
		m_CreateTableMonster += "\tposition_ids TEXT, ";
		m_CreateTableMonster += "\tstate TEXT, ";
		m_CreateTableMonster += "\tability_select_point INTEGER, ";
		m_CreateTableMonster += "\tadd_attack_select REAL);";

		this.m_CreateTableQuest = "CREATE TABLE IF NOT EXISTS user_battle_quest (";
		// turn is the primary key, which lets m_SaveQuest replace exactly one snapshot per turn.
		m_CreateTableQuest += "turn INTEGER PRIMARY KEY, ";
		m_CreateTableQuest += "battle_turn INTEGER, ";
		m_CreateTableQuest += "ability INTEGER, ";
		m_CreateTableQuest += "em_ability INTEGER, ";
		m_CreateTableQuest += "morale FLOAT, ";
		m_CreateTableQuest += "item_rupee INTEGER, ";
		m_CreateTableQuest += "item_exp INTEGER, ";
		m_CreateTableQuest += "item_crystal INTEGER, ";
		m_CreateTableQuest += "item_treasure INTEGER, ";
		m_CreateTableQuest += "quest_response TEXT, ";
		m_CreateTableQuest += "friend_response TEXT ";
		m_CreateTableQuest += ");";

		// The monster table is the statement in place until m_ChangeCreate(true) is called.
		base.m_CreateTable = m_CreateTableMonster;
	}

	public void m_ChangeCreate(bool bQuest)
	{
		if (bQuest)
		{
			base.m_CreateTable = m_CreateTableQuest;
		} 
		else
		{
			base.m_CreateTable = m_CreateTableMonster;
		}
	}

	/// <summary>
	/// SQL文字列用にシングルクォートをエスケープ
	/// </summary>
	private static string m_Escape(string _value)
	{
		// Doubling each quote keeps a value inside its quoted SQL literal, e.g. O'Neil becomes
		// O''Neil; null passes through, and string.Format writes it as an empty literal ''.
		return (_value == null) ? null : _value.Replace("'", "''");
	}
	
	/// <summary>
	/// クエストモンスター情報
	/// </summary>
	private s_UserQuestMonster m_GetQuestMonsterParams(DataRow row)
	{
		// A field whose column is absent from the row keeps its default value (0 or null).
		s_UserQuestMonster ret = new s_UserQuestMonster();

		if (row.ContainsKey("id")) ret.id = (int)row["id"];
		if (row.ContainsKey("team_type")) ret.team_type = (int)row["team_type"];
		if (row.ContainsKey("user_monster_id")) ret.user_monster_id = (int)row["user_monster_id"];
		if (row.ContainsKey("monster_id")) ret.monster_id = (int)row["monster_id"];
		if (row.ContainsKey("current_hp")) ret.current_hp = (int)row["current_hp"];
		if (row.ContainsKey("position_ids")) ret.position_ids = (string)row["position_ids"];
		if (row.ContainsKey("ability_select_point")) ret.ability_select_point = (int)row["ability_select_point"];
		// The REAL value is unboxed as double first, because unboxing it straight to float would
		// throw; it is narrowed to float afterwards.
		if (row.ContainsKey("add_attack_select")) ret.add_attack_select = (float)(double)row["add_attack_select"];

		// state is always a fresh object, even when there is no state column, so callers can call
		// Serialize on every returned monster.
		ret.state = new BattleQuestMonster.AbilityState();
		if (row.ContainsKey("state"))
		{
			ret.state.Deserialize(row["state"] as string);
		}

		return ret;
	}

	/// <summary>
	/// クエスト モンスターリストを取得
	/// </summary>
	public List<s_UserQuestMonster> m_GetQuestMonsters(e_TeamType _type)
	{
		// Player maps to 0 and Enemy to 1, matching the team_type values written by the create and
		// update paths.
		string query = string.Format("SELECT * FROM user_quest_monster WHERE team_type = {0}", (int)_type);
		DataTable table = m_Select(query);

		List<s_UserQuestMonster> ret = new List<s_UserQuestMonster>();
		foreach (DataRow row in table.Rows)
		{
			ret.Add(m_GetQuestMonsterParams(row));
		}
		return ret;
	}

	/// <summary>
	/// モンスターを更新
	/// </summary>
	public void m_UpdateMonster(s_UserQuestMonster _monster)
	{
		//	復元データがない場合のみ再起不能
		if (BattleQuestManager._RestartQuestData.HasValue)
		{
			return;
		}

		// A monster is found by team and its position text, not by id, so the same positions must
		// serialize to the same string; for example, {1,3} and {3,1} give different keys.
		string where = string.Format("WHERE team_type = {0} AND position_ids = '{1}'", _monster.team_type, m_Escape(_monster.position_ids));

		string query = "SELECT * FROM user_quest_monster " + where;
		DataTable table = m_Select(query);

		//	新規
		if (table.Rows.Count == 0)
		{
			// No row matches the key yet, so a full insert is done instead.
			m_CreateQuestMonster(_monster);
		}
		//	更新
		else
		{
			// Only hp, state and the two selection values change; user_monster_id and monster_id
			// keep their inserted values, and every row matching the WHERE clause is updated.
			query = string.Format(
				"UPDATE user_quest_monster SET current_hp = {0}, " +
				"state = '{1}', " +
				"ability_select_point = {2}, " +
				"add_attack_select = {3} ",
				_monster.current_hp, 
				m_Escape(_monster.state.Serialize()),
				_monster.ability_select_point,
				_monster.add_attack_select.ToString(System.Globalization.CultureInfo.InvariantCulture)
				) + where;
			m_Execute(query);
		}
	}

	/// <summary>
	/// モンスター情報を作成
	/// </summary>
	public void m_CreateQuestMonster(s_UserQuestMonster _monster)
	{
		// id is left out so that AUTOINCREMENT assigns it. state must be non-null because
		// Serialize is called on it, so a default struct throws here. InvariantCulture keeps the
		// decimal point a dot, e.g. 0.5 rather than 0,5, which would read as two values.
		string query = string.Format(
			"INSERT INTO user_quest_monster (" +
			"team_type, " +
			"user_monster_id, " +
			"monster_id, " +
			"current_hp, " +
			"position_ids, " +
			"state, " +
			"ability_select_point, " +
			"add_attack_select)" + 
			"VALUES ({0}, {1}, {2}, {3}, '{4}', '{5}', {6}, {7})",
			_monster.team_type,
			_monster.user_monster_id,
			_monster.monster_id,
			_monster.current_hp,
			m_Escape(_monster.position_ids),
			m_Escape(_monster.state.Serialize()),
			_monster.ability_select_point ,
			_monster.add_attack_select.ToString(System.Globalization.CultureInfo.InvariantCulture)
			);
		m_Execute(query);
	}

	public void m_InitTableMonster()
	{
		// Clears the monsters of both teams.
		string query = "DELETE FROM user_quest_monster;";
		m_Execute(query);
	}

	/// <summary>
	/// クエスト情報
	/// </summary>
	private s_UserQuest m_GetQuestParams(DataRow row)
	{
		s_UserQuest ret = new s_UserQuest();

		if (row.ContainsKey("turn")) ret.turn = (int)row["turn"];
		if (row.ContainsKey("battle_turn")) ret.battle_turn = (int)row["battle_turn"];
		if (row.ContainsKey("ability")) ret.ability = (int)row["ability"];
		if (row.ContainsKey("em_ability")) ret.em_ability = (int)row["em_ability"];
		// morale is unboxed as double for the same reason as add_attack_select.
		if (row.ContainsKey("morale")) ret.morale = (float)(double)row["morale"];
		if (row.ContainsKey("item_rupee")) ret.item_rupee = (int)row["item_rupee"];
		if (row.ContainsKey("item_exp")) ret.item_exp = (int)row["item_exp"];
		if (row.ContainsKey("item_crystal")) ret.item_crystal = (int)row["item_crystal"];
		if (row.ContainsKey("item_treasure")) ret.item_treasure = (int)row["item_treasure"];
		if (row.ContainsKey("quest_response")) ret.quest_response = (string)row["quest_response"];
		if (row.ContainsKey("friend_response")) ret.friend_response = (string)row["friend_response"];



		return ret;
	}

	/// <summary>
	/// クエスト情報を取得
	/// </summary>
	public s_UserQuest m_GetUserQuest()
	{
		// Only the row with the highest turn is read, which is the latest snapshot.
		string query = "SELECT * FROM user_battle_quest ORDER BY turn DESC LIMIT 1";
		DataTable table = m_Select(query);


		// An empty table yields a default struct, with every number 0 and both responses null.
		return (table.Rows.Count > 0) ? m_GetQuestParams(table.Rows[0]) : new s_UserQuest();
	}

	/// <summary>
	/// クエスト情報を保存
	/// </summary>
	public void m_SaveQuest(s_UserQuest _quest)
	{
		// Saving the same turn again replaces that row, so there is one snapshot per turn.
		// friend_response is not in the column list, so this method never writes it.
		string query = string.Format(
				"INSERT OR REPLACE INTO user_battle_quest (turn, battle_turn, ability, em_ability, morale, item_rupee, item_exp, item_crystal, item_treasure, quest_response) " +
				"VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, '{9}')" ,
				_quest.turn, 
				_quest.battle_turn, 
				_quest.ability,
				_quest.em_ability,
				_quest.morale.ToString(System.Globalization.CultureInfo.InvariantCulture),
				_quest.item_rupee,
				_quest.item_exp,
				_quest.item_crystal,
				_quest.item_treasure,
				m_Escape(_quest.quest_response)
		);
		m_Execute(query);
	}

	public void m_InitTableQuest()
	{
		// Removes every snapshot, after which m_GetUserQuest returns the default struct.
		string query = "DELETE FROM user_battle_quest;";
		m_Execute(query);
	}


	public enum e_TeamType
	{
		Player,
		Enemy
	}

	/// <summary>
	/// One monster's saved battle state; team_type and position_ids together form the lookup key
	/// used by m_UpdateMonster.
	/// </summary>
	public struct s_UserQuestMonster
	{
		public int id;
		public int team_type;
		public int user_monster_id;
		public int monster_id;
		public int current_hp;
		public string position_ids;
		public BattleQuestMonster.AbilityState state;
		public int ability_select_point;
		public float add_attack_select;		//	攻撃力選択率

		/// <summary>
		/// チームタイプ
		/// </summary>
		public e_TeamType type
		{
			// type is a typed view over team_type and stores no separate value.
			set { team_type = (int)value; }
			get { return (e_TeamType)team_type; }
		}

		/// <summary>
		/// 配置 [n] プレイヤーならステージ内の配置 0~9
		/// </summary>
		public int[] positions
		{
			set
			{
				List<string> ids = new List<string>();
				foreach (int id in value) { ids.Add(id.ToString()); }
				// For example, {2,5,7} becomes "2,5,7".
				position_ids = string.Join(",", ids.ToArray());
			}

			// Parses the text back, so "2,5,7" gives {2,5,7}. An empty array stored by the setter
			// becomes "", and int.Parse then throws on it; a null position_ids throws at Split.
			get { return Array.ConvertAll(position_ids.Split(','), s => int.Parse(s)); }
		}
	}

	/// <summary>
	/// One quest snapshot, with turn as the table's primary key.
	/// </summary>
	public struct s_UserQuest
	{
		public int turn;
		public int battle_turn;
		public int ability;
		public int em_ability;
		public float morale;
		public int item_rupee;
		public int item_exp;
		public int item_crystal;
		public int item_treasure;
		public string quest_response;
		public string friend_response;
	}
}
