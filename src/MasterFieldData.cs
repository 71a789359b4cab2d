using UnityEngine;

public class MasterFieldData : ModelMaster
{
    public MasterFieldData()
    {
            

    }



    public struct s_Field
    {
        public int id;
        public string name;
        public int type;
        public float attack_effect;
        public float defense_effect;
        public float cure_effect;
    }

    private s_Field m_GetFieldParams(DataRow row)
    {
        return new s_Field()
        {
            id = (int)row["id"],
            name = (string)row["name"],
            type = (int)row["field_type"],
            attack_effect = (float)(double)row["attack_count"],
            defense_effect = (float)(double)row["defense_count"],
            cure_effect = (float)(double)row["cure_count"]
        };
    }

    /// <summary>
    /// フィールドを取得する
    /// </summary>
    public s_Field m_GetFieldData(int _field_id)
    {
        string query = string.Format("SELECT * FROM field WHERE id = {0}", _field_id);

        DataTable ret = m_Select(query);

        return ret.Rows.Count > 0 ? m_GetFieldParams(ret.Rows[0]) : new s_Field();
    }
}
