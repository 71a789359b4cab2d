using UnityEngine;
using System.Data;

/// <summary>
/// Read-only lookups over the formation and formation_position tables; single-record lookups return
/// a zeroed struct when no row matches.
/// </summary>
public class MasterFormationData : ModelMaster
{
	// テーブルタイプ(クエリベース作るのに使用)
	private enum e_TableType
	{
		Formation,	// formationテーブル
		Position,	// formation_positionテーブル
	}

	// データ構造
	public struct s_Formation
	{
		public int	id;							// フォーメーションID
		public int	sub_id;						// サブID
		public string	name;					// フォーメーション名
		public string	detail;					// 説明
		public int	type_id;					// フォーメーションタイプID
		public int	leader_position;			// リーダー配置位置
		public int	monster_race_id;			// フォーメーション適正種族
		public int	formation_level;			// フォーメーション必要レベル
		public string	type_effect_name;		// フォーメーションタイプ効果名
		public float	type_effect_attack;		// フォーメーションタイプ効果補正値(攻撃)
		public float	type_effect_defense;	// フォーメーションタイプ効果補正値(防御)
		public float	type_effect_cure;		// フォーメーションタイプ効果補正値(回復)
		public string	monster_race_effect_name;		// フォーメーション適正種族効果名
		public float	monster_race_effect_attack;		// フォーメーション適正種族効果補正値(攻撃)
		public float	monster_race_effect_defense;	// フォーメーション適正種族効果補正値(防御)
		public float	monster_race_effect_cure;		// フォーメーション適正種族効果補正値(回復)

	}

	public struct s_Position
	{
		public int	id;						// ID
		public int	formation_id;			// フォーメーションID
		public int	position;				// 配置位置
		public int	line;					// 配置ライン
		public string	position_effect_name;		// 配置効果名
		public float	position_effect_attack;		// 配置効果補正値(攻撃)
		public float	position_effect_defense;	// 配置効果補正値(防御)
		public float	position_effect_cure;		// 配置効果補正値(回復)
	}

	// コンストラクタ
	public MasterFormationData() : base()
	{
	}

	// フォーメーション取得
	private s_Formation m_SetFormationParams( DataRow row )
	{
		// Fields whose column is absent from the join result keep their zero or null defaults.
		s_Formation t_result = new s_Formation();

		t_result.id = (int)row["id"];
		t_result.sub_id = (int)row["sub_id"];
		t_result.name = (string)row["formation_name"];
		t_result.detail = (string)row["formation_detail"];
		t_result.type_id = (int)row["formation_type_id"];
		t_result.monster_race_id = (int)row["monster_race_id"];	// 適正種族ID
		t_result.formation_level = (int)row["formation_level"];	// 必要レベル
		// m_BuildDataTable stores a SQL NULL as null, so a missing left-joined effect row leaves
		// these fields unset.
		if( row["formation_type_effect_name"] != null )
		{
			t_result.type_effect_name = (string)row["formation_type_effect_name"];
		}
		if( row["formation_type_effect_attack_count"] != null )
		{
			t_result.type_effect_attack = (float)(double)row["formation_type_effect_attack_count"];
		}
		if( row["formation_type_effect_defense_count"] != null )
		{
			t_result.type_effect_defense = (float)(double)row["formation_type_effect_defense_count"];
		}
		if( row["formation_type_effect_cure_count"] != null )
		{
			t_result.type_effect_cure = (float)(double)row["formation_type_effect_cure_count"];
		}
		if( row["formation_monster_race_effect_name"] != null )
		{	// 適正種族効果名
			t_result.monster_race_effect_name = (string)row["formation_monster_race_effect_name"];
		}
		if( row["formation_monster_race_effect_attack_count"] != null )
		{	// 適正種族攻撃効果補正値
			t_result.monster_race_effect_attack = (float)(double)row["formation_monster_race_effect_attack_count"];
		}
		if( row["formation_monster_race_effect_defense_count"] != null )
		{	// 適正種族防御効果補正値
			t_result.monster_race_effect_defense = (float)(double)row["formation_monster_race_effect_defense_count"];
		}
		if( row["formation_monster_race_effect_cure_count"] != null )
		{	// 適正種族回復効果補正値
			t_result.monster_race_effect_cure = (float)(double)row["formation_monster_race_effect_cure_count"];
		}
		
		return t_result;
	}

	// フォーメーション配置情報設定用内部関数
	private s_Position m_SetPositionParams( DataRow row )
	{
		// Left unassigned on purpose; every field is written below, which the compiler requires
		// before return.
		s_Position t_result;

		t_result.id = (int)row["id"];
		t_result.formation_id = (int)row["formation_id"];
		t_result.position = (int)row["formation_position"];
		t_result.line = (int)row["formation_line"];	// ライン追加

		// The position effect is left-joined, so a formation_position row without an effect row
		// yields null here, which is read as null or 0.
		t_result.position_effect_name = (string)row["formation_position_effect_name"];
		t_result.position_effect_attack = (row["formation_position_effect_attack_count"] == null) ? 0f : (float)(double)row["formation_position_effect_attack_count"];
		t_result.position_effect_defense = (row["formation_position_effect_defense_count"] == null) ? 0f : (float)(double)row["formation_position_effect_defense_count"];;
		t_result.position_effect_cure = (row["formation_position_effect_cure_count"] == null) ? 0f : (float)(double)row["formation_position_effect_cure_count"];;

		return t_result;
	}

	/// <summary>
	/// フォーメーション数を取得
	/// </summary>
	/// <returns>フォーメーション数</returns>
	public int m_GetFormationCount()
	{
		// count(id) skips rows whose id is NULL; an empty table gives 0.
		string t_query = "select count(id) as count from formation";
		
		DataTable t_table = m_Select( t_query );
		
		int t_result = (int)t_table.Rows[0]["count"];
		return t_result;
	}

	/// <summary>
	/// フォーメーションマスターデータ取得
	/// </summary>
	/// <param name="_formation_id">フォーメーションID</param>
	/// <returns>フォーメーションマスターデータ</returns>
	public s_Formation m_GetFormationData( int _formation_id )
	{
		string t_query = m_GetQueryBase( e_TableType.Formation );
		// The query base ends with a trailing space, so the where clause can be appended directly.
		t_query += "where F.id = " + string.Format( "{0}", _formation_id );

		DataTable t_table = m_Select( t_query );
		
		// When nothing matches, id stays 0 and the leader lookup below still runs with
		// formation_id 0.
		s_Formation t_result = (t_table.Rows.Count > 0) ? m_SetFormationParams( t_table.Rows[0] ) : new s_Formation();
		// leader_position is not in the formation row; it comes from a second query over
		// formation_position.
		t_result.leader_position = m_GetFormationLeaderPosition( t_result.id );

		return t_result;
	}

	/// <summary>
	/// フォーメーションのリーダー配置位置を取得
	/// </summary>
	/// <param name="_formation_id">フォーメーションID</param>
	/// <returns>リーダー配置位置</returns>
	private int	m_GetFormationLeaderPosition( int _formation_id )
	{
		// Returns the first flagged slot only; if several slots carry the leader flag, which one
		// wins depends on row order.
		string t_query = string.Format( "select formation_position from formation_position where formation_id = {0} and formation_position_leader_flag = 1", _formation_id );
		DataTable t_table = m_Select( t_query );
		
		// 0 stands for "no leader slot found".
		int t_result = (t_table.Rows.Count > 0) ? (int)t_table.Rows[0]["formation_position"] : 0;

		return t_result;
	}

	/// <summary>
	/// フォーメーション配置マスターデータ取得
	/// </summary>
	/// <param name="_position_id">配置情報ID</param>
	/// <returns>フォーメーション配置マスターデータ</returns>
	public s_Position m_GetPositionData( int _position_id )
	{
		string t_query = m_GetQueryBase( e_TableType.Position );
		t_query += "where P.id = " + string.Format( "{0}", _position_id );
		
		DataTable t_table = m_Select( t_query );
		
		s_Position t_result = (t_table.Rows.Count > 0) ? m_SetPositionParams( t_table.Rows[0] ) : new s_Position();
		return t_result;
	}

	/// <summary>
	/// フォーメーションID/配置決定位置からフォーメーション取得
	/// </summary>
	/// <param name="_formation_id">フォーメーションID</param>
	/// <param name="_formation_position">配置位置</param>
	/// <returns>フォーメーション配置マスターデータ</returns>
	public s_Position m_GetFormationPositionData( int _formation_id, int _formation_position )
	{
		string t_query = m_GetQueryBase( e_TableType.Position );
		t_query += "where P.formation_position = " + _formation_position
			+ " AND P.formation_id = " + _formation_id;

		DataTable t_table = m_Select( t_query );
		
		// The pair (formation_id, formation_position) is expected to be unique; only the first
		// match is used.
		s_Position t_result = (t_table.Rows.Count > 0) ? m_SetPositionParams( t_table.Rows[0] ) : new s_Position();
		return t_result;
	}

	/// <summary>
	/// フォーメーションID指定でフォーメーション配置設定取得
	/// </summary>
	/// <param name="_formation_id">フォーメーションID</param>
	/// <returns>リストで返す。</returns>
	public System.Collections.Generic.List<s_Position> m_GetAllPositionData( int _formation_id )
	{
		string t_query = m_GetQueryBase( e_TableType.Position );
		t_query += "where P.formation_id = " + string.Format( "{0}", _formation_id );

		DataTable t_table = m_Select( t_query );
				
		System.Collections.Generic.List<s_Position> t_result = new System.Collections.Generic.List<s_Position>();
		
		// No order by, so the list follows database row order.
		foreach( DataRow t_row in t_table.Rows )
		{
			t_result.Add( m_SetPositionParams( t_row ) );
		}

		return t_result;
	}

	/// <summary>
	/// クエリベースを返す
	/// </summary>
	/// <param name="type">クエリベースのタイプ</param>
	/// <returns>クエリベース</returns>
	private string m_GetQueryBase( e_TableType type )
	{
		// Every returned fragment ends with a space so callers can append "where ..." directly.
		string query = string.Empty;

		switch( type )
		{
		case e_TableType.Formation:
			query = "select F.*, ";
			query += "TE.formation_type_effect_name, ";
			query += "TE.formation_type_effect_attack_count, ";
			query += "TE.formation_type_effect_defense_count, ";
			query += "TE.formation_type_effect_cure_count, ";
			query += "RE.formation_monster_race_effect_name, ";
			query += "RE.formation_monster_race_effect_attack_count, ";
			// Column names differ only in case from those read in m_SetFormationParams; the match
			// relies on the database treating identifiers case-insensitively.
			query += "RE.formation_monster_race_Effect_defense_count, ";
			query += "RE.formation_monster_race_Effect_cure_count ";
			query += "from formation as F ";
			// Left outer joins keep formations that have no type or race effect, with NULL effect
			// columns.
			query += "left outer join formation_type_effect AS TE ON TE.id = F.formation_type_id ";
			query += "left outer join formation_monster_race_effect as RE on RE.id = F.formation_monster_race_effect_type_id ";
			break;
			
		case e_TableType.Position:
			query = "select P.*, ";
			query += "E.formation_position_effect_name, ";
			query += "E.formation_position_effect_attack_count, ";
			query += "E.formation_position_effect_defense_count, ";
			query += "E.formation_position_effect_cure_count ";
			query += "from formation_position as P ";
			query += "left outer join formation_position_effect as E on P.formation_position_effect_id = E.id ";
			break;
		}

		return query;
	}
}
