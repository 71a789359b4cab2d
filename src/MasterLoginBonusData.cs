using UnityEngine;
using System.Collections.Generic;
using System.Data;

/// <summary>
/// Login stamp rewards per sheet, plus the completion reward.
/// </summary>
public class MasterLoginBonusData : ModelMaster
{
    /// <summary>
    /// ログインスタンプ報酬１件の構造
    /// </summary>
    public struct s_SheetItem
    {
        public int id;
        public int login_stamp_id;
        public int stamp_number;
        public int item_type;
        public int item_id;
        public int count;
        public int num;
    }

    public MasterLoginBonusData() : base()
	{
	}
	
    /// <summary>
    /// ログインページの構造体を返す
    /// </summary>
    /// <param name="row">取得行</param>
    /// <returns>ログインスタンプ報酬</returns>
	private s_SheetItem m_GetParams(DataRow row)
	{
        s_SheetItem param;

        param.id = (int)row["id"];
        param.login_stamp_id = (int)row["login_stamp_id"];
        // m_BuildDataTable stores a SQL NULL as null, so a missing stamp number reads as 0.
        param.stamp_number = (row["stamp_number"] != null) ? (int)row["stamp_number"] : 0;
        param.item_type = (int)row["item_type"];
        param.item_id = (int)row["item_id"];
        param.count = (int)row["count"];
        param.num = (int)row["num"];

        return param;
    }
	
    /// <summary>
    /// 単日ログインボーナス情報を返す
    /// </summary>
    /// <param name="_sheet_id">ログインスタンプID</param>
    /// <returns>スタンプ番号ごとの報酬</returns>
    public Dictionary<int, s_SheetItem> m_GetLoginSheetData( int _sheet_id )
	{
		string t_query = string.Format( "select * from login_stamp_bonus where login_stamp_id = {0}", _sheet_id );
        DataTable t_table = m_Select(t_query);
		
        Dictionary<int, s_SheetItem> result = new Dictionary<int, s_SheetItem>();
        foreach ( DataRow row in t_table.Rows )
		{
            s_SheetItem param = m_GetParams(row);

            // Keyed by stamp_number, so two rows with the same number in one sheet make Add throw.
            result.Add(param.stamp_number, param);
		}
    
		return result;
	}

    /// <summary>
    /// 連続ログインボーナス情報を返す
    /// </summary>
    /// <param name="_sheet_id">ログインスタンプID</param>
    /// <returns>コンプリート報酬</returns>
    public s_SheetItem m_GetLoginCompleteBonusData(int _sheet_id)
    {
        string t_query = string.Format("select * from login_stamp_complete_bonus where login_stamp_id = {0}", _sheet_id);
        DataTable t_table = m_Select(t_query);

        // A missing completion bonus is returned as a zeroed struct; callers can tell it apart by
        // id 0.
        return (t_table.Rows.Count > 0) ? this.m_GetParams(t_table.Rows[0]) : new s_SheetItem();
    }
}
