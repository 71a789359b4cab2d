using UnityEngine;
using System.Data;
using System.Collections.Generic;

/// <summary>
/// マスターデータからプレイヤーレベル情報取得
/// </summary>
public class MasterPlayerLevelData : ModelMaster
{
    /// <summary>
    /// s_Level
    /// </summary>
    public struct s_Level
    {
        public int id;
        public int level;
        public int exp;
    }

    /// <summary>
    /// 汎用データセット
    /// </summary>
    /// <param name="row"></param>
    /// <returns></returns>
    private s_Level m_GetParams(DataRow row)
    {
        // The casts need the columns stored as integers; NULL or another numeric type throws when
        // unboxed.
        return new s_Level
        {
            id = (int)row["id"],
            level = (int)row["level"],
            exp = (int)row["exp"]
        };
    }

    /// <summary>
    /// マスターデータからプレイヤーレベルデータ取得（Exp指定）
    /// </summary>
    /// <param name="_exp"></param>
    /// <returns></returns>
    public int m_GetPlayerLevel(int _exp)
    {
        // Returns the highest level whose exp threshold is at or below the given exp. With
        // thresholds 1:0, 2:100, 3:250, an exp of 180 gives level 2.
        string sql = string.Format("SELECT level FROM level WHERE exp <= {0} ORDER BY level DESC LIMIT 1", _exp);
        DataTable results = m_Select(sql);
        if(results.Rows.Count > 0) {
            return (int)results.Rows[0]["level"];
        }
        // Level 1 is the fallback when no threshold is at or below the exp, such as a negative
        // value.
        return 1;
    }

    /// <summary>
    /// 次のレベルに必要なEXPの取得
    /// </summary>
    /// <param name="_level"></param>
    /// <returns></returns>
    public int m_GetExpForNextLevel(int _level)
    {
        // The exp stored for a level is the total needed to reach it, so the next level's row is
        // read.
        _level++; //次のレベルを取りたい
        string sql = string.Format("SELECT exp FROM level WHERE level = {0}", _level);
        DataTable results = m_Select(sql);

        if (results.Rows.Count > 0) {
            return (int)results.Rows[0]["exp"];
        }
        // 0 means there is no row for the next level, as happens at the highest level in the
        // table.
        return 0;
    }

    /// <summary>
    /// 参照レベル配列の
    /// Expの取得
    /// </summary>
    /// <param name="_levels"></param>
    public Dictionary<int, int> m_GetExpForNextLevels(params int[] _levels)
    {
        // paramsなのでアダプタしてあげる
        List<string> levels = new List<string>();
        foreach (int level in _levels) {
            levels.Add(level.ToString());
        }

        // where句にのっける
        string sql = string.Empty;
        // The levels are joined into a comma list, so 3, 5 and 7 become "IN(3,5,7)".
        sql += "SELECT level, exp FROM level WHERE level IN(";
        sql += string.Join(",", levels.ToArray());
        sql += ");";

        // 取得
        DataTable results = m_Select(sql);

        // 指定されているレベルをkeyにし、Expをvalueとしたデータの作成
        Dictionary<int, int> result = new Dictionary<int, int>();

        // 見つかんなかったら早めにreturnしちゃう
        if (results.Rows.Count == 0) {
            // Levels with no row are simply absent from the dictionary, so callers must check
            // ContainsKey.
            return result;
        }

        // wdata→dictionary
        foreach (DataRow row in results.Rows)
        {
            int level = (int)row["level"];
            // If a level appears twice, the first row returned is kept and later ones are ignored.
            if (result.ContainsKey(level) == false) {
                result.Add(level, (int)row["exp"]);
            }
        }

        // データ返すよ
        return result;
    }

    public int m_GetPlayerWeaponLevel(int _level)
    {
        // This returns the id of the matching level_takt row, not a level value, and falls back to
        // 1.
        string sql = string.Format("SELECT id FROM level_takt WHERE level <= {0} ORDER BY id DESC LIMIT 1", _level);
        DataTable results = m_Select(sql);
        if (results.Rows.Count > 0)
        {
            return (int)results.Rows[0]["id"];
        }
        return 1;
    }
}
