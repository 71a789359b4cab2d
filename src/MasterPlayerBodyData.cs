using UnityEngine;
using System.Data;

/// <summary>
/// マスターデータからプレイヤー体格情報取得
/// </summary>
public class MasterPlayerBodyData : ModelMaster
{
    /// <summary>
    /// s_PlayerBody
    /// </summary>
    public struct s_PlayerBody
    {
        public int id;
        public string player_body_name;
        public string enable_date;
        public string disable_date;
    }

    /// <summary>
    /// 汎用データセット
    /// </summary>
    /// <param name="row"></param>
    /// <returns></returns>
    private s_PlayerBody m_GetPlayerBodyParams(DataRow row)
    {
        // Each cast unboxes the column's exact stored type, so a NULL or differently typed cell
        // throws here.
        return new s_PlayerBody
        {
            id = (int)row["id"],
            player_body_name = (string)row["player_body_name"],
            enable_date = (string)row["enable_date"],
            disable_date = (string)row["disable_date"]
        };
    }

    /// <summary>
    /// マスターデータからプレイヤー体格データ取得（ID指定）
    /// </summary>
    /// <param name="_body_id"></param>
    /// <returns></returns>
    public s_PlayerBody m_GetPlayerBodyData(int _body_id)
    {
        // Only the first matching row is used if the id were ever duplicated.
        string sql = string.Format("SELECT * FROM player_body WHERE id = {0}", _body_id);
        DataTable results = m_Select(sql);

        if (results.Rows.Count > 0)
        {
            return m_GetPlayerBodyParams(results.Rows[0]);
        }
        // When no row matches, the caller gets a default struct: id 0 and null strings, so check
        // id before use.
        return new s_PlayerBody();
    }

    /// <summary>
    /// マスターデータからプレイヤー体格データ取得
    /// </summary>
    /// <returns></returns>
    public System.Collections.Generic.List<s_PlayerBody> m_GetPlayerBodyList()
    {
        string sql = string.Format("SELECT * FROM player_body");
        DataTable results = m_Select(sql);

        System.Collections.Generic.List<s_PlayerBody> data = new System.Collections.Generic.List<s_PlayerBody>();
        // An empty table yields an empty list, never null.
        foreach (DataRow row in results.Rows)
        {
            data.Add(m_GetPlayerBodyParams(row));
        }

        return data;
    }
}
