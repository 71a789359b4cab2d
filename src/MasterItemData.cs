using UnityEngine;
using System.Data;

/// <summary>
/// Item lookups; a missing id yields a zeroed s_Item with null strings.
/// </summary>
public class MasterItemData : ModelMaster
{
	public struct s_Item
	{
		public int id;
		public int resource_id;
        public int type;
		public string name;
        public string detail;
		public int rarity;
        public int sell_price;
	}

	public MasterItemData() : base()
	{
	}
	
	private s_Item m_GetParams( DataRow row )
	{
        return new s_Item
        {
            id = (int)row["id"],
            resource_id = int.Parse((string)row["resource_id"]),
            type = (int)row["item_type"],
            name = (string)row["name"],
            detail = (string)row["detail"],
            rarity = (int)row["item_rarity"],
            sell_price = (int)row["sell_price"]
        };
    }
	
	public s_Item m_GetItemData( int _item_id )
	{
		string t_query = string.Format( "select * from item where id = {0}", _item_id );

		DataTable t_table = m_Select ( t_query );
		
		return (t_table.Rows.Count > 0) ? m_GetParams( t_table.Rows[0] ) : new s_Item();
	}
}
