/*
 * Response wrapper with news entries: user id, name, monster id, creation time.
 */
using System;
public class SocialGachaNewsJsonContainer : SocialResponseJsonContainer
{
	public class m_News
	{
		public int user_id;
		public string user_name;
		public int monster_id;
		public DateTime created;
	}
	
	public m_News[] value = null;
}
