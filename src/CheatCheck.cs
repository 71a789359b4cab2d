/*
 * Stores per-monster stat snapshots (max HP, attack, defense) in a local table and turns them back
 * into one concatenated code string. A caller fills s_CheatData from a BattleQuestMonster with
 * Set, writes it with m_Update, and later reads every row back with m_GetCode. m_InitTable empties
 * the table between uses. Rows are keyed on u_id, so writing the same monster twice keeps only the
 * latest values.
 */
using System.Linq;
using UnityEngine;

/*
	ローカルで保持するチート排除用のデータ
	クエストごとにモンスター情報を保存し、
	チート判定流と同様のデータを作成し文字列化する
*/

/// <summary>
/// チート判定用のモンスター状態データへのアクセスを管理
/// </summary>
public class CheatCheck : ModelBase
{
	private const string c_TableName = "user_monster_state_";

	private const string c_CreateTable =
		"CREATE TABLE IF NOT EXISTS user_monster_state_ (" +
			" u_id INTEGER PRIMARY KEY, " +
			"id INTEGER, " +
			"hp INTEGER, " +
			"attack INTEGER, " +
			"defense INTEGER " +
		")";

	public struct s_CheatData
	{
		// user_monster_id
		public int u_id;
		//	モンスターID
		public int id;
		//	最大HP
		public int hp;
		//	最大攻撃力
		public int attack;
		//	最大防御力
		public int defense;

		/// <summary>
		/// 保存用のデータに変換
		/// </summary>
		public override string ToString()
		{
			// The order must match the column list in c_UpdateTable, because the joined text is
			// pasted straight into its VALUES clause. For example, u_id 5, id 12, hp 300, attack
			// 40 and defense 20 give "5,12,300,40,20".
			string[] _str =
			{
				u_id.ToString(),
				id.ToString(),
				hp.ToString(),
				attack.ToString(),
				defense.ToString()
			};

			return string.Join(",", _str);
		}

		/// <summary>
		/// バトルモンスターからコードを作成
		/// </summary>
		/// <param name="sample"></param>
		public void Set(BattleQuestMonster sample)
		{
			u_id = sample._Status.user_monster_id;
			id = sample._Status.data.id;
			hp = sample._Status.monster_max_hp_value;
			attack = sample._Status.monster_attack_value;
			defense = sample._Status.monster_defense_value;
		}

		public string JoinCode()
		{
			// u_id is not part of the code. The same values as above give
			// "[UMI:12,HP:300,ATK:40,DEF:20]".
			return string.Concat(
				"[" ,
				"UMI:", id, ",",
				"HP:", hp, ",",
				"ATK:", attack, ",",
				"DEF:", defense,
				"]"
			);
		}
	}

	private const string c_UpdateTable = "INSERT OR REPLACE INTO user_monster_state_ ( u_id, id, hp, attack, defense ) VALUES ({0})";

	private const string c_SelectTable = "SELECT * FROM user_monster_state_";

	private const string c_DeleteTable = "DELETE FROM user_monster_state_";

	public CheatCheck(string _db = null) : base(_db)
	{
		m_CreateTable = c_CreateTable;
	}

	/// <summary>
	/// データベース初期化
	/// </summary>
	public void m_InitTable()
	{
		// Removes every row but keeps the table, so later m_Update calls need no re-creation.
		string sql = c_DeleteTable;
		m_Execute(sql);
	}

	/// <summary>
	/// データベースの更新
	/// </summary>
	/// <param name="cheat_data"></param>
	public void m_Update(ref s_CheatData cheat_data)
	{
		string sql = string.Format(c_UpdateTable, cheat_data.ToString() );
		m_Execute(sql);
	}

	/// <summary>
	/// 保存したデータをコード文字列で取得
	/// </summary>
	public string m_GetCode()
	{
		string sql = c_SelectTable;
		DataTable data_table = m_Select(sql);
		// Row codes are joined with no separator, so an empty table yields an empty string. The
		// statement has no ORDER BY, so the order of the pieces follows whatever order the query
		// returns.
		return string.Join( string.Empty, data_table.Rows.Select( r => m_GetCheatParams(r).JoinCode() ).ToArray() );
	}

	/// <summary>
	/// パラメータの生成
	/// </summary>
	private s_CheatData m_GetCheatParams(DataRow row)
	{
		s_CheatData result = new s_CheatData();
		// A column missing from the row leaves its field at 0.
		if(row.ContainsKey("u_id")) { result.u_id = (int)row["u_id"]; }
		if(row.ContainsKey("id")) { result.id = (int)row["id"]; }
		if(row.ContainsKey("hp")) { result.hp = (int)row["hp"]; }
		if(row.ContainsKey("attack")) { result.attack = (int)row["attack"]; }
		if(row.ContainsKey("defense")) { result.defense = (int)row["defense"]; }
		return result;
	}
}
