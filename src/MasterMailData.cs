using UnityEngine;
using System.Data;

/// <summary>
/// Unlike the other master classes, this derives from ModelBase and passes null to its base.
/// </summary>
public class MasterMailData : ModelBase
{
	public class s_Mail
	{
		public int id;
        public int mail_type;
        public string mail_type_name;
		public string title;
		public string body;
	}

    public MasterMailData() : base(null)
	{
	}
	
	private s_Mail m_GetParams( DataRow row )
	{
        return new s_Mail()
        {
            id = (int)row["id"],
            mail_type = (int)row["mail_type"],
            mail_type_name = (string)row["mail_type_name"],
            title = (string)row["title"],
            body = (string)row["body"]
        };
    }
	
	public s_Mail m_GetMailData( int _mail_id )
	{
		string t_query = string.Format( "select * from mail where id = {0}", _mail_id );

		DataTable t_table = m_Select ( t_query );

        // s_Mail is a class, so this returns a new empty instance with null strings, not null,
        // when nothing matches.
        return (t_table.Rows.Count > 0) ? m_GetParams(t_table.Rows[0]) : new s_Mail();
	}
}
