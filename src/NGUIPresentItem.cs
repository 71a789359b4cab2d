/*
 * Fills one row of the present list from a SocialPresentData. It chooses an icon by item type
 * through CacheManager, adds a numeric badge for counted rewards, and sets the title, days left,
 * creation date and the button's message target. The target is read from an NGUIPresentList
 * component on the parent, so a row must be parented under one before m_SetParam runs.
 */
using UnityEngine;
using System;

public class NGUIPresentItem : MonoBehaviour {

	public int				user_present_id;
	public GameObject		m_delegate;
	public GameObject		icon;
	public UILabel			title;
	public UILabel			restDate;
	public UILabel			date;
	public UIButtonMessage	button;
	public Vector3 			valueVector;

	private CacheManager	cacheManager;
	private SocialHelper 	socialHelper;
	void Awake(){
		cacheManager = SingleObject<CacheManager>.instance;
		socialHelper = SingleObject<SocialHelper>.instance;
	}

	public void m_SetParam( SocialPresentData _present ){
		this.user_present_id = _present.id;
		
		// Monster and Item rows show _present.num, while the currency and boost types show
		// _present.count. GachaTicket and Costume rows get no badge, and a type not listed here
		// leaves the icon untouched but still fills the texts below.
		switch ( (e_ItemType)_present.item_type ){
			case e_ItemType.Monster: 
				MasterMonsterData masterMonster = new MasterMonsterData();
				ManagerStatusProxy statusProxy = new ManagerStatusProxy();
				// The proxy is built from master data for the present's monster id so that
				// CacheManager can look up its icon.
				statusProxy.m_SetMasterData( _present.item_id, false );
        		this.cacheManager.m_GetCacheMonsterIcon(statusProxy, icon, new Vector3(0f, 0f, 0f), 0.5f, 1f);
				this.SetCount( _present.num );
			break;
			case e_ItemType.Item: 
				this.cacheManager.m_GetCacheItemIcon(_present.item_id, this.icon, new Vector3(0f, 0f, 0f), 1f, true );
				this.SetCount( _present.num );
			break;
			case e_ItemType.Rupee: 			//ルピー
				this.cacheManager.m_GetCacheItemIcon(9000, this.icon, new Vector3(0f, 0f, 0f), 1f, true );  //(※9000はルピーアイテムid)
				this.SetCount( _present.count );
			break;
			case e_ItemType.FriendPoint: 	//フレンドポイント
				this.cacheManager.m_GetCacheItemIcon(35, this.icon, new Vector3(0f, 0f, 0f), 1f, true);  //(※35はフレンドポイントアイテムid)
				this.SetCount( _present.count );
            break;
			case e_ItemType.BeastStone: 	//ビーストポイント
				this.cacheManager.m_GetCacheItemIcon(34, this.icon, new Vector3(0f, 0f, 0f), 1f, true);  //(※34はビーストポイントアイテムid)
				this.SetCount( _present.count );
			break;
			case e_ItemType.GachaTicket: 	//ガチャチケット
				int ticket_id = _present.item_id == 0 ? 1 : _present.item_id;
				MasterGachaData gachaData = new MasterGachaData();
				this.cacheManager.m_GetCacheItemIcon( gachaData.GetTicketResourceId( ticket_id ), this.icon, new Vector3(0f, 0f, 0f), 1f, true );
			break;
			case e_ItemType.BeastStoneLite: 	//簡易ビーストポイント
				this.cacheManager.m_GetCacheItemIcon(34, this.icon, new Vector3(0f, 0f, 0f), 1f, true);  //(※34はビーストポイントアイテムid)
				this.SetCount( _present.count );
				break;
			case e_ItemType.ActionPointUp: 	//ビーストポイントUPアイテム
				this.cacheManager.m_GetCacheItemIcon(101, this.icon, new Vector3(0f, 0f, 0f), 1f, true);  //(※101はビーストポイントアップアイテムid)
				this.SetCount( _present.count );
				break;
			case e_ItemType.FriendNumUp: 	//フレンド数UPアイテム
				this.cacheManager.m_GetCacheItemIcon(102, this.icon, new Vector3(0f, 0f, 0f), 1f, true);  //(※102はフレンド数アップアイテムid)
				this.SetCount( _present.count );
				break;
			case e_ItemType.Costume:		//コスチューム
				this.cacheManager.m_GetCacheCostumeIcon( _present.item_id, this.icon, new Vector3( 0f, -1.3f, 0f ), 1f, true );
				break;
		}
		
		this.title.text = new MasterTextData().GetPresentText( _present.action );
		
		// Days left counts the current partial day as a whole day. A limit 2 days 5 hours away
		// gives temp.Days 2 and shows 3; a limit 10 hours in the past gives Days 0 and shows 1.
		TimeSpan temp = _present.limit_date - System.DateTime.Now;
		this.restDate.text = "還有 " + (temp.Days + 1) + "日";
		this.date.text = _present.created.ToString("yyyy/MM/dd");
		button.target = transform.parent.GetComponent<NGUIPresentList>().m_delegate;
	}
	
	/// <summary>
	/// Instantiates a PresentValue prefab as a child of this row at valueVector with unit scale and
	/// passes it the number to draw; each call adds another badge.
	/// </summary>
	private void SetCount( int aCount ){
		GameObject valueObject = Instantiate(Resources.Load("Prefab/Present/PresentValue")) as GameObject;
		valueObject.transform.parent = transform;
		valueObject.transform.localScale = Vector3.one;
		valueObject.transform.localPosition = valueVector;
		
		valueObject.GetComponent<NGUIPresentValue>().Initialize( aCount );
	}
	
	void OnDestory(){
		m_delegate = null;
		icon       = null;
		title      = null;
		restDate   = null;
		date       = null;
		button     = null;
	}
}
