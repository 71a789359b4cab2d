/*
 * Looks up display text from master data by present box type or by error code. It returns an empty
 * string when no row matches.
 */
using UnityEngine;

/// <summary>
/// テキスト用マスターデータへのアクセスを管理
/// </summary>
public class MasterTextData : ModelMaster
{
	public MasterTextData() { }

	/// <summary>
	/// プレゼントBOX文言の取得
	/// </summary>
	public string GetPresentText(int _type)
	{
		string _sql = string.Format("SELECT text FROM present_text WHERE type = {0}"
			, _type
		);

		DataTable _table = m_Select( _sql );
		// If several rows share a type, the first row returned is used.
		return (_table.Rows.Count > 0) ? (string)_table.Rows[0]["text"] : string.Empty;
	}

	/// <summary>
	/// エラー文言の取得
	/// </summary>
	public string GetErrorText(int _code)
	{
		string _sql = string.Format("SELECT text FROM error_text WHERE error_code = {0}"
			, _code
		);

		DataTable _table = m_Select( _sql );
		return (_table.Rows.Count > 0) ? (string)_table.Rows[0]["text"] : string.Empty;
	}
}
