using System.Collections.Generic;
using UnityEngine;
public class MasterEvolutionData : ModelMaster
{
    public MasterEvolutionData()
    {

    }

    /// <summary>
    /// 限界突破に必要な素材IDリスト
    /// </summary>
    public List<int> m_GetEvolutionData( int _monster_id ) {
        string query = string.Format("select evolution_item_id from monster_evolution_item where monster_id = {0}", _monster_id );

        DataTable ret = this.m_Select(query);

        List<int> resumt = new List<int>();
        foreach( DataRow row in ret.Rows ) {
            resumt.Add( (int)row["evolution_item_id"] );
        }

        return resumt;

    }
}
