/*
 * Holds one item's display and sale fields, copied from master item data by item id and, for owned
 * items, from the user's item record. A MonoBehaviour carries one proxy. Static comparers sort
 * proxies by id, by creation text, or by favorite first.
 */
using UnityEngine;

[System.Serializable]
public class ManagerItemStatusProxy
{
	public int		    id;
	public int 			resource_id;

	public int 			user_item_id;

	public int			type;

	public string		name;

	public string		detail;

	public int 			item_rarity;

	public int 			sell_price;

	public bool 		favorite;

	public string		created;

	public ManagerItemStatusProxy()
	{
		// Marks an empty proxy with id and type -1; user_item_id is left at 0.
		id = -1;
		resource_id = 0;
		type = -1;
		name = string.Empty;
		detail = string.Empty;
		item_rarity = 0;
		sell_price = 0;
		favorite = false;
		created = string.Empty;
	}

	public ManagerItemStatusProxy( SocialUserItem _socialUserItem )
	{
		user_item_id		=	_socialUserItem.user_item_id;
		favorite			=	( _socialUserItem.favorite == 1 ) ? true : false;
		created				=	_socialUserItem.created.ToString();

		m_SetMasterData( _socialUserItem.item_id );
	}

	/// <summary>
	/// For an item the user doesn't own yet: user_item_id is -1 and created is the current local
	/// time as text.
	/// </summary>
	public ManagerItemStatusProxy ( int _item_id )
	{
		user_item_id		=	-1;
		favorite			=	false;
		created				=	System.DateTime.Now.ToString();

		m_SetMasterData( _item_id );
	}

	public ManagerItemStatusProxy( ManagerItemStatusProxy _ms )
	{
		id					=	_ms.id;
		resource_id			=	_ms.resource_id;
		user_item_id		=	_ms.user_item_id;
		type				=	_ms.type;
		name				=	_ms.name;
		detail				=	_ms.detail;
		item_rarity			=	_ms.item_rarity;
		sell_price			=	_ms.sell_price;
		favorite			=	_ms.favorite;
		created				=	_ms.created;
	}

	/// <summary>
	/// Overwrites only the master fields; user_item_id, favorite and created keep their values.
	/// </summary>
	public void m_SetMasterData( int _item_id )
	{
		MasterItemData		mid		=	new MasterItemData();
		MasterItemData.s_Item	Item		=	mid.m_GetItemData( _item_id );

		id					=	Item.id;
		resource_id			=	Item.resource_id;
		type				=	Item.type;
		name				=	Item.name;
		detail				=	Item.detail;
		item_rarity			=	Item.rarity;
		sell_price			=	Item.sell_price;
	}

	/// <summary>
	/// Same master lookup as the int overload, plus the three user-owned fields from the record.
	/// </summary>
	public void m_SetMasterData( SocialUserItem _Item )
	{
		MasterItemData		mid		=	new MasterItemData();
		MasterItemData.s_Item	Item		=	mid.m_GetItemData( _Item.item_id );

		id					=	Item.id;
		resource_id			=	Item.resource_id;
		type				=	Item.type;
		name				=	Item.name;
		detail				=	Item.detail;
		item_rarity			=	Item.rarity;
		sell_price			=	Item.sell_price;
		user_item_id 		=	_Item.user_item_id;
		favorite			= ( _Item.favorite == 1 ) ? true : false;
		created				= _Item.created.ToString();
	}

	public int sellRupeeValue{
		get{ return sell_price;}
	}

	static public int CompareListID( ManagerItemStatusProxy a, ManagerItemStatusProxy b )
	{
		// Arguments are swapped, so a sort puts higher ids first.
		return b.id.CompareTo( a.id );
	}
	
	static public int CompareDataTime( ManagerItemStatusProxy a, ManagerItemStatusProxy b )
	{
		// created is compared as text, not as a date, so the order follows string order; equal
		// text falls back to ascending id. Any result other than -1, 0 or 1 logs a warning and
		// ends in descending id order.
		switch ( a.created.CompareTo( b.created ) )
		{
		case -1:
			return -1;
		case  0:
			return a.id.CompareTo( b.id );
		case  1:
			return 1;
		default:
			DebugManager.G_SetDebugWarning( "CompareAttribute ---> ERROR" );
			break;
		}

		return b.id.CompareTo( a.id );
	}

	static public int CompareEvery( ManagerItemStatusProxy a, ManagerItemStatusProxy b )
	{
		// b is compared to a, so favorites come first: with a favorite and b not,
		// false.CompareTo(true) is -1 and a sorts first. Items with the same favorite flag go in
		// ascending id order.
		switch ( b.favorite.CompareTo( a.favorite ) )
		{
		case -1:
			return -1;
		case  0:
			return a.id.CompareTo( b.id );
		case  1:
			return 1;
		default:
			DebugManager.G_SetDebugWarning( "CompareAttribute ---> ERROR" );
			break;
		}
		
		return b.id.CompareTo( a.id );
	}
}

[System.Serializable]
public class ManagerItemStatus : MonoBehaviour{

	public ManagerItemStatusProxy status;

	void Start()
	{
		// Ensures status is non-null after Start when nothing was assigned.
		if(status == null){
			status = new ManagerItemStatusProxy();
		}
	}
}
