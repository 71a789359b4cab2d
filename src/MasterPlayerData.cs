
/// <summary>
/// プレイヤーセットデータ
/// </summary>
public class MasterPlayerData : ModelMaster
{
	/// <summary>
	/// Icon offsets and the body link for one player_set row; body_id is read from player_body_id.
	/// </summary>
	public struct s_PlayerSet
	{
		public int id;
		public int body_id;
		public int member_icon_x;
		public int member_icon_y;
		public int list_icon_x;
		public int list_icon_y;
		public int battle_icon_x;
		public int battle_icon_y;
		public int ability_icon_x;
		public int ability_icon_y;
	}

	/// <summary>
	/// プレイヤーパラメーター取得
	/// </summary>
	/// <param name="row">行データ</param>
	/// <returns>プレイヤーパラメーター</returns>
	private s_PlayerSet m_GetPlayerParams(DataRow row)
	{
		// All ten columns are cast without null checks.
		return new s_PlayerSet()
		{
			id              = (int)row["id"],
			body_id		    = (int)row["player_body_id"],
			member_icon_x   = (int)row["member_icon_x"],
			member_icon_y   = (int)row["member_icon_y"],
			list_icon_x     = (int)row["list_icon_x"],
			list_icon_y     = (int)row["list_icon_y"],
			battle_icon_x   = (int)row["battle_icon_x"],
			battle_icon_y   = (int)row["battle_icon_y"],
			ability_icon_x  = (int)row["ability_icon_x"],
			ability_icon_y  = (int)row["ability_icon_y"],
		};
	}

	/// <summary>
	/// プレイヤーリスト取得
	/// </summary>
	/// <param name="_player_set_id">プレイヤーセットID</param>
	/// <returns>パラメーター</returns>
	public s_PlayerSet m_GetPlayerData(int _player_set_id)
	{
		// Looks up a player set by its own id; a miss returns a default struct whose id is 0.
		string query = string.Format("SELECT * FROM player_set WHERE id = {0}", _player_set_id);
		DataTable table = m_Select(query);
		return (table.Rows.Count > 0) ? m_GetPlayerParams(table.Rows[0]) : new s_PlayerSet();
	}

	/// <summary>
	/// プレイヤーリスト取得
	/// </summary>
	/// <param name="_player_body_id">マスターデータのプレイヤーボディID</param>
	/// <param name="_sex">性別ID</param>
	/// <param name="_player_takt_id">プレイヤータクトID</param>
	/// <returns>パラメーター</returns>
	public s_PlayerSet m_GetPlayerData(int _player_body_id, int _sex, int _player_takt_id)
	{
		// Finds the set that matches body, sex and player_takt_id together. If several rows match,
		// only the first returned is used, and a miss returns a default struct.
		string query = string.Format(
			"SELECT * FROM player_set WHERE player_body_id = {0} AND sex = {1} AND player_takt_id = {2}",
			_player_body_id, _sex, _player_takt_id
			);
		DataTable table = m_Select(query);
		return (table.Rows.Count > 0) ? m_GetPlayerParams(table.Rows[0]) : new s_PlayerSet();
	}
}
