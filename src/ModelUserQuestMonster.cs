/*
 * Keeps the battle monster records of a quest in the user_quest_monster table through ModelBase,
 * and this class works with that one table only. The constructor sets the CREATE statement once.
 * Reads go through m_Select into s_UserQuestMonster. m_UpdateMonster either inserts a new row or
 * updates existing ones, matched by team and position text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ModelUserQuestMonster : ModelBase
{
	public ModelUserQuestMonster(string _db = null)
		: base(_db)
	{
		// This is set after base(_db) has run, and this class never swaps it for another
		// statement.
		base.m_CreateTable = "CREATE TABLE IF NOT EXISTS user_quest_monster (";
		m_CreateTable += "\tid INTEGER PRIMARY KEY AUTOINCREMENT, ";
		m_CreateTable += "\tteam_type INTEGER, ";
		m_CreateTable += "\tuser_monster_id INTEGER, ";
		m_CreateTable += "\tmonster_id INTEGER, ";
		m_CreateTable += "\tcurrent_hp INTEGER, ";
		m_CreateTable += "\tposition_ids TEXT, ";
		m_CreateTable += "\tstate TEXT, ";
		m_CreateTable += "\tability_select_point INTEGER, ";
		m_CreateTable += "\tadd_attack_select REAL);";
	}

	/// <summary>
	/// SQL文字列用にシングルクォートをエスケープ
	/// </summary>
	private static string m_Escape(string _value)
	{
		// Quotes are doubled for SQL literals, e.g. it's becomes it''s; null yields an empty
		// literal when formatted.
		return (_value == null) ? null : _value.Replace("'", "''");
	}
	
	/// <summary>
	/// クエストモンスター情報
	/// </summary>
	private s_UserQuestMonster m_GetQuestMonsterParams(DataRow row)
	{
		// Any column missing from the row leaves its field at the default value.
		s_UserQuestMonster ret = new s_UserQuestMonster();

		if (row.ContainsKey("id")) ret.id = (int)row["id"];
		if (row.ContainsKey("team_type")) ret.team_type = (int)row["team_type"];
		if (row.ContainsKey("user_monster_id")) ret.user_monster_id = (int)row["user_monster_id"];
		if (row.ContainsKey("monster_id")) ret.monster_id = (int)row["monster_id"];
		if (row.ContainsKey("current_hp")) ret.current_hp = (int)row["current_hp"];
		if (row.ContainsKey("position_ids")) ret.position_ids = (string)row["position_ids"];
		if (row.ContainsKey("ability_select_point")) ret.ability_select_point = (int)row["ability_select_point"];
		// The value is unboxed as double and then narrowed to float.
		if (row.ContainsKey("add_attack_select")) ret.add_attack_select = (float)(double)row["add_attack_select"];

		// A new AbilityState is created for every row, so returned monsters never have a null
		// state.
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
		// The enum value is written as a number: Player is 0 and Enemy is 1.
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

		// The key is the exact position_ids text, so the order of positions matters.
		string where = string.Format("WHERE team_type = {0} AND position_ids = '{1}'", _monster.team_type, m_Escape(_monster.position_ids));

		string query = "SELECT * FROM user_quest_monster " + where;
		DataTable table = m_Select(query);

		// Logs how many rows matched the key.
		Debug.Log("" + table.Rows.Count);

		//	新規
		if (table.Rows.Count == 0)
		{
			// Inserted because no row matches the key.
			m_CreateQuestMonster(_monster);
		}
		//	更新
		else
		{
			// Updates every matching row and leaves user_monster_id and monster_id unchanged.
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
		// Requires a non-null state. id is assigned by AUTOINCREMENT, and the float is written
		// with a dot as its decimal point.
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

	public void m_InitTable()
	{
		// Deletes the monsters of both teams.
		string query = "DELETE FROM user_quest_monster;";
		m_Execute(query);
	}

	public enum e_TeamType
	{
		Player,
		Enemy
	}

	/// <summary>
	/// One record per monster, keyed by team and position text.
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
			// Casts both ways; a team_type outside 0..1 still casts to an unnamed e_TeamType
			// value.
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
				// For example, {4,0} becomes "4,0".
				position_ids = string.Join(",", ids.ToArray());
			}

			// This is the inverse of the setter; an empty string fails in int.Parse, and a null
			// value fails at Split.
			get { return Array.ConvertAll(position_ids.Split(','), s => int.Parse(s)); }
		}
	}
}
