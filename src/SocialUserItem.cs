/*
 * Plain data holders: a response container that wraps an array of user item records.
 */
using UnityEngine;

public class SocialUserItemDataJsonContainer : SocialResponseJsonContainer {
	public SocialUserItem[] value;
}

public class SocialUserItem {
	public int item_id;
	public int user_item_id;
	public int favorite;
	public System.DateTime created;
}
