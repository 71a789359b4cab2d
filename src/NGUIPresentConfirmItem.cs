/*
 * A row for the received-presents screen that reuses NGUIPresentItem's icon and title fields, with
 * one Initialize overload for each kind of reward: gacha ticket, monster, item or costume body id.
 */
using UnityEngine;

public class NGUIPresentConfirmItem : NGUIPresentItem {
	public void Initialize( SocialPresentData _present ){
		// An item_id of 0 is treated as ticket 1 when the icon is chosen.
		int ticket_id = _present.item_id == 0 ? 1 : _present.item_id;
		MasterGachaData gachaData = new MasterGachaData();
		SingleObject<CacheManager>.instance.m_GetCacheItemIcon(
        	gachaData.GetTicketResourceId( ticket_id ), this.icon.gameObject, new Vector3(0f, 0f, 0f), 1f, true );
		this.title.text = gachaData.GetTicketName( _present.item_id );
	}
	
	public void Initialize( ManagerStatusProxy status ){
		SingleObject<CacheManager>.instance.m_GetCacheMonsterIcon(status, this.icon, new Vector3(0f, 0f, 0f), 0.6f, 1f);
		this.title.text = status.data.name;
	}
	
	public void Initialize( ManagerItemStatusProxy status ){
		SingleObject<CacheManager>.instance.m_GetCacheItemIcon( status.id, this.icon, new Vector3(0f, 0f, 0f), 1f, true );
		this.title.text = status.name;
	}
	
	public void Initialize(int _body_id){
		// Costume icons sit 1.3 units lower than other icons; the title is the body's name
		// followed by a fixed suffix.
		SingleObject<CacheManager>.instance.m_GetCacheCostumeIcon( _body_id, this.icon, new Vector3( 0f, -1.3f, 0f ), 1f, true );
		MasterPlayerBodyData bodyData = new MasterPlayerBodyData();
		MasterPlayerBodyData.s_PlayerBody status = bodyData.m_GetPlayerBodyData(_body_id);
		this.title.text = status.player_body_name + "服裝";
	}
}
