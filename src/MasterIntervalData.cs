using UnityEngine;
using System.Data;

/// <summary>
/// 各種回復アイテムのインターバル時間を取得する
/// </summary>
public class MasterIntervalData : ModelMaster
{
    // コンストラクタ
	public MasterIntervalData() : base()
	{
	}
	
    /// <summary>
    /// インターバルタイムを返す
    /// </summary>
    /// <param name="_type">インターバル取得タイプ</param>
    /// <returns>インターバルタイム</returns>
    public int m_GetIntervalTime(e_IntervalType _type)
    {
        // interval is a SQLite keyword in some contexts; the query relies on it being accepted as
        // a column name here.
        string query = string.Format("SELECT interval FROM point_interval WHERE point_type = {0}", (int)_type);
        DataTable table = m_Select(query);

        // 取得に失敗した場合は、5分を返しておく
        return (table.Rows.Count > 0) ? (int)table.Rows[0]["interval"] : 300;
    }
}
