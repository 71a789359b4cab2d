using System.Collections.Generic;
using UnityEngine;

public class MasterFormationBookBonusData : ModelMaster
{
    public MasterFormationBookBonusData()
    {
            

    }

    public struct s_FormationBonus
    {
        public int id;                      //ID
        public int monster_race_id;         //モンスター種族ID
        public int bonus_num;               //モンスター数
        public int formation_id;            //付与する称号ID
    }

    private s_FormationBonus m_SetFormationParams(DataRow row)
    {
        return new s_FormationBonus()
        {
            id = (int)row["id"],
            monster_race_id = (int)row["monster_race_id"],
            bonus_num = (int)row["bonus_num"],
            formation_id = (int)row["formation_id"],
        };
    }

    /// <summary>
    /// モンスター種族IDでボーナスリストを取得する。
    /// </summary>
    /// <param name="_monster_race_id">モンスター種族ID</param>
    /// <returns>ボーナスリスト</returns>
    public List<s_FormationBonus> m_GetFormationBonusLevel(int _monster_race_id = 0)
    {
        string query = "SELECT * FROM formation_book_bonus";

        // With 0 or a negative id, every bonus row is returned.
        if (_monster_race_id > 0)
        {
            query += string.Format(" WHERE monster_race_id = {0}", _monster_race_id);
        }

        DataTable ret = this.m_Select(query);

        List<s_FormationBonus> FormationBonusData = new List<s_FormationBonus>();
        foreach (DataRow row in ret.Rows)
        {
            FormationBonusData.Add(m_SetFormationParams(row));
        }

        return FormationBonusData;
    }

    /// <summary>
    /// 付与される称号からボーナス情報を取得する
    /// </summary>
    /// <param name="_formationId">付与される称号ID</param>
    public s_FormationBonus m_GetFormationBonusForFomationId(int _formationId)
    {
        string query = string.Format("SELECT * FROM formation_book_bonus WHERE formation_id = {0}", _formationId);
        DataTable ret = this.m_Select(query);

        return ret.Rows.Count > 0 ? m_SetFormationParams(ret.Rows[0]) : new s_FormationBonus();
    }

    /// <summary>
    /// フォーメーションボーナスの情報を取得する
    /// </summary>
    /// <param name="_id">ID</param>
    public s_FormationBonus m_GetFormationBonusData(int _id)
    {
        string query = string.Format("SELECT * FROM formation_book_bonus WHERE id = {0}", _id);
        DataTable ret = this.m_Select(query);

        // Throws when no row has this id, unlike the sibling lookups, which return a default
        // struct.
        return m_SetFormationParams(ret.Rows[0]);
    }

    /// <summary>
    /// 最大値を取得する
    /// </summary>
    public int m_GetBonusCount()
    {
        string query = "SELECT COUNT(id) AS count FROM formation_book_bonus";

        DataTable ret = this.m_Select(query);

        // COUNT always returns exactly one row, and 0 when the table is empty.
        return (int)ret.Rows[0]["count"];
    }
}
