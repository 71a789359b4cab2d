/*
 * Saves a running quest's state in a local table keyed by turn: turns, ability values, morale,
 * collected item counts and response text. m_SaveQuest writes one row per turn, m_GetUserQuest
 * reads back the row with the highest turn, and m_InitTable clears all rows. Saving a new turn
 * adds a row, while saving the same turn again replaces it. So the table keeps one row for each
 * turn saved since the last clear.
 */
using System;
using UnityEngine;

/// <summary>
/// クエスト共通データへのアクセスを管理
/// </summary>
public class ModelUserQuest : ModelBase
{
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

	public ModelUserQuest( string _db = null ) : base( _db )
	{
		// The statement is built once in the constructor. IF NOT EXISTS leaves an existing table
		// and its rows untouched.
		m_CreateTable = "CREATE TABLE IF NOT EXISTS user_battle_quest (";
		m_CreateTable += "turn INTEGER PRIMARY KEY, ";
		m_CreateTable += "battle_turn INTEGER, ";
		m_CreateTable += "ability INTEGER, ";
		m_CreateTable += "em_ability INTEGER, ";
		m_CreateTable += "morale FLOAT, ";
		m_CreateTable += "item_rupee INTEGER, ";
		m_CreateTable += "item_exp INTEGER, ";
		m_CreateTable += "item_crystal INTEGER, ";
		m_CreateTable += "item_treasure INTEGER, ";
		m_CreateTable += "quest_response TEXT, ";
		m_CreateTable += "friend_response TEXT ";
		m_CreateTable += ");";
	}

	private s_UserQuest m_GetQuestParams(DataRow row)
	{
		s_UserQuest result = new s_UserQuest();
		// Columns absent from the row keep their defaults: 0, 0f or null.
		if(row.ContainsKey("turn")) { result.turn = (int)row["turn"]; }
		if(row.ContainsKey("battle_turn")) { result.battle_turn = (int)row["battle_turn"]; }
		if(row.ContainsKey("ability")) { result.ability = (int)row["ability"]; }
		if(row.ContainsKey("em_ability")) { result.em_ability = (int)row["em_ability"]; }
		// The FLOAT column is unboxed as double before narrowing, since unboxing a boxed double
		// directly to float throws InvalidCastException.
		if(row.ContainsKey("morale")) { result.morale = (float)(double)row["morale"]; }
		if(row.ContainsKey("item_rupee")) { result.item_rupee = (int)row["item_rupee"]; }
		if(row.ContainsKey("item_exp")) { result.item_exp = (int)row["item_exp"]; }
		if(row.ContainsKey("item_crystal")) { result.item_crystal = (int)row["item_crystal"]; }
		if(row.ContainsKey("item_treasure")) { result.item_treasure = (int)row["item_treasure"]; }
		if(row.ContainsKey("quest_response")) { result.quest_response = (string)row["quest_response"]; }
		if(row.ContainsKey("friend_response")) { result.friend_response = (string)row["friend_response"]; }
		return result;
	}

	/// <summary>
	/// 保存したクエスト情報を取得
	/// </summary>
	public s_UserQuest m_GetUserQuest()
	{
		// The highest turn wins, so rows for turns 3, 4 and 5 return the row for turn 5.
		string _sql = "SELECT * FROM user_battle_quest ORDER BY turn DESC LIMIT 1";

		DataTable _table = m_Select( _sql );
		// An empty table gives a default struct with zero numbers and null strings.
		return (_table.Rows.Count > 0) ? this.m_GetQuestParams(_table.Rows[0]) : new s_UserQuest();
	}

	/// <summary>
	/// クエスト情報の更新
	/// </summary>
	/// <param name="_quest"></param>
	public void m_SaveQuest(s_UserQuest _quest)
	{
		// friend_response is not written. INSERT OR REPLACE rewrites the whole row, so it comes
		// back null. morale is formatted with the invariant culture, so the decimal separator is
		// always a point. A null quest_response becomes the empty text '' and not
		// NULL.
		string _sql = string.Format("INSERT OR REPLACE INTO user_battle_quest (turn, battle_turn, ability, em_ability, morale, item_rupee, item_exp, item_crystal, item_treasure, quest_response) VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, '{9}')"
			, _quest.turn
			, _quest.battle_turn
			, _quest.ability
			, _quest.em_ability
			, _quest.morale.ToString(System.Globalization.CultureInfo.InvariantCulture)
			, _quest.item_rupee
			, _quest.item_exp
			, _quest.item_crystal
			, _quest.item_treasure
			, m_EscapeSql(_quest.quest_response)
		);

		m_Execute( _sql );
	}
	/// <summary>
	/// テーブルデータの削除
	/// </summary>
	public void m_InitTable()
	{
		string _sql = "DELETE FROM user_battle_quest;";
		m_Execute( _sql );
	}

	/// <summary>
	/// SQL文字列リテラル用のエスケープ
	/// </summary>
	private static string m_EscapeSql(string _value)
	{
		// Doubles single quotes so the text fits inside the '{9}' literal, so don't becomes
		// don''t.
		return (_value == null) ? null : _value.Replace("'", "''");
	}
}
