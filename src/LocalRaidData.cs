/*
 * Keeps one raid's progress in a local table: the turn, locally tracked raid points, the last
 * ability use and the continue count. m_UpdateRaid writes the struct as one INSERT OR REPLACE row
 * keyed on raid_id, m_GetRaidData reads one row back, and m_InitTableRaid clears the table.
 * ToString and m_GetRaidParams are the two halves of that round trip, and both must agree with the
 * column order of the SQL constants.
 */
using UnityEngine;

/// <summary>
/// レイド情報の保存用データベース
/// </summary>
public class LocalRaidData : ModelBase
{
	private const string c_TableName = "user_quest_raid_test_3";

	/// <summary>
	/// データベースに記されたレイドデータ
	/// </summary>
	public struct s_RaidData
	{
		/// <summary>
		/// 保存用のデータに変換
		/// </summary>
		public override string ToString()
		{
			// Values follow the column order of c_UpdateTableRaid. For example, raid_id 3, turn 7,
			// active_raid_point 120, use_ability_turn 5, use_ability_parts_id 2,
			// use_ability_target 0 and use_continue_count 1 give "3,1,7,120,5,2,0,1". The struct's
			// own start field is not written.
			string[] _str =
			{
				raid_id.ToString(),
				"1",  // start は固定値
				turn.ToString(),
				active_raid_point.ToString(),
				use_ability_turn.ToString(),
				use_ability_parts_id.ToString(),
				use_ability_target.ToString(),
				use_continue_count.ToString()
			};

			return string.Join(",", _str);
		}
		
		//  レイドID
		public int raid_id;
		//	レイドバトルの開始フラグ
		public bool start;
		//  レイドバトルのターン数
		public int turn;
		//	レイドテーブルとは別にローカルで管理しているレイドポイント情報
		public int active_raid_point;
		//	アビリティ使用時に記録するターン
		public int use_ability_turn;
		//	アビリティ使用時に記録するパーツId
		public int use_ability_parts_id;
		//	アビリティ使用時に記録するターゲット(雑魚など)
		public int use_ability_target;
		//  コンティニュー回数
		public int use_continue_count;
	}

	private const string c_CreateTableRaid =
		"CREATE TABLE IF NOT EXISTS user_quest_raid_test_3 (" +
			" raid_id INTEGER PRIMARY KEY, " +
			"start INTEGER, " +
			"turn INTEGER, " +
			"active_raid_point INTEGER, " +
			"use_ability_turn INTEGER, " +
			"use_ability_parts_id INTEGER, " +
			"use_ability_target INTEGER, " +
			"use_continue_count INTEGER " +
		")";

	private const string c_UpdateTableRaid = "INSERT OR REPLACE INTO user_quest_raid_test_3 ( raid_id, start, turn, active_raid_point, use_ability_turn, use_ability_parts_id, use_ability_target, use_continue_count ) VALUES ({0})";

	/// <summary>
	/// Returns at most one row. There is no ORDER BY, so if several raid_id rows are stored, this
	/// query does not fix which one comes back.
	/// </summary>
	private const string c_SelectTableRaid = "SELECT * FROM user_quest_raid_test_3 LIMIT 1 ";

	private const string c_DeleteTable = "DELETE FROM user_quest_raid_test_3";

	public LocalRaidData( string _db = null ) : base( _db )
	{
		m_CreateTable	= c_CreateTableRaid;
	}

	/// <summary>
	/// データベース初期化
	/// </summary>
	public void m_InitTableRaid()
	{
		string _sql	= c_DeleteTable;
		m_Execute( _sql );
	}

	/// <summary>
	/// データベース更新
	/// </summary>
	/// <param name="raid_data"></param>
	public void m_UpdateRaid(ref s_RaidData raid_data)
	{
		string _sql	= string.Format( c_UpdateTableRaid, raid_data.ToString() );
		m_Execute( _sql );
	}

	/// <summary>
	/// データ情報取得
	/// </summary>
	public s_RaidData m_GetRaidData()
	{
		string _sql	= c_SelectTableRaid;
		DataTable _table = m_Select( _sql );
		// An empty table yields a default struct, with every number 0 and start false.
		return (_table.Rows.Count == 0) ?
			new s_RaidData() : m_GetRaidParams( _table.Rows[0] );
	}

	/// <summary>
	/// パラメータの生成
	/// </summary>
	private s_RaidData m_GetRaidParams( DataRow row )
	{
		s_RaidData result = new s_RaidData();

		if( row.ContainsKey( "raid_id" ) ) { result.raid_id = (int)row["raid_id"]; }
		// Every write stores 1 in this column, so any row read back has start true.
		if( row.ContainsKey( "start" ) ) { result.start = (int)row["start"] == 1; }
		if( row.ContainsKey( "turn" ) ) { result.turn = (int)row["turn"]; }
		if( row.ContainsKey( "active_raid_point" ) ) { result.active_raid_point = (int)row["active_raid_point"]; }
		if( row.ContainsKey( "use_ability_turn" ) ) { result.use_ability_turn = (int)row["use_ability_turn"]; }
		if( row.ContainsKey( "use_ability_parts_id" ) ) { result.use_ability_parts_id = (int)row["use_ability_parts_id"]; }
		if( row.ContainsKey( "use_ability_target" ) ) { result.use_ability_target = (int)row["use_ability_target"]; }
		if( row.ContainsKey( "use_continue_count" ) ) { result.use_continue_count = (int)row["use_continue_count"]; }
		return result;
	}
}
