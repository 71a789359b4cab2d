/*
 * Builds the screen that lists what was just received from presents. A coroutine clears the list
 * parent and then adds one NGUIPresentConfirmItem row per gacha ticket, item, monster and costume,
 * in that order, each row 100 units below the previous one. It then shows the new currency totals.
 * A received monster is also recorded in the monster book, and a received costume has its NEW mark
 * saved. The scrollbar and the collider that bounds scrolling are set up only when rows exist.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 受け取ったプレゼント一覧画面
/// </summary>
public class NGUIPresentReceiveList : MonoBehaviour {
	
	public UILabel m_Rupee;
	public UILabel m_FriendPoint;
	public UILabel m_beastCoins;
	public UILabel m_maxSendLabel;
	public NGUIScrollbar scrollBar;
	public NGUISlideAnim m_nGUISlideAnim;
	public Transform m_Mask;
	public Transform m_ListParent;
	public BoxCollider m_contents;
	
	private CacheManager   cacheManager;
	private SocialHelper   socialHelper;
	private SystemPlayerPrefs Prefs;
	
	void Awake(){
		Prefs = SingleObject<SystemPlayerPrefs>.instance;
		cacheManager = SingleObject<CacheManager>.instance;
		socialHelper = SingleObject<SocialHelper>.instance;
		m_nGUISlideAnim.Initialize(-50,true,0);
		
		m_maxSendLabel.text = "※一次最多可領取20個。";
	}
	
	/// <summary>
	/// 受け取ったプレゼント一覧の初期化
	/// </summary>
	public IEnumerator Initialize( SocialPresentReceive _response ){
		// Clears rows left from a previous call.
		for(int i = 0 ; i < m_ListParent.childCount ; i ++){
			GameObject.Destroy(m_ListParent.GetChild(i).gameObject);
		}
		
		// The first row is placed at y -350; m_GetPresentItem lowers this value by 100 after each
		// row.
		float posY = -350;
		
		//----チケット獲得の場合
		if( _response.gacha_ticket > 0 ){
			// Only presents of type GachaTicket are listed here, and only when the response
			// reports at least one ticket.
			foreach( SocialPresentData presentData in _response.result_present ){
				if( presentData.item_type != (int)e_ItemType.GachaTicket ) continue;
				GameObject dataObj = this.m_GetPresentItem( ref posY );
				NGUIPresentConfirmItem item = dataObj.GetComponent<NGUIPresentConfirmItem>();
				item.Initialize( presentData );
			}
		}
		
		foreach( SocialUserItem userItem in _response.user_items ){
			GameObject dataObj = this.m_GetPresentItem( ref posY );
			ManagerItemStatusProxy itemStatus = new ManagerItemStatusProxy();
			itemStatus.m_SetMasterData( userItem.item_id );
			NGUIPresentConfirmItem item = dataObj.GetComponent<NGUIPresentConfirmItem>();
			item.Initialize( itemStatus );
		}
		
		SocialUserMonster getMonster = new SocialUserMonster();
		MasterMonsterData masterMonsterData = new MasterMonsterData();
		foreach( SocialUserMonster monster in _response.user_monsters ){
			GameObject dataObj = this.m_GetPresentItem( ref posY );
			ManagerStatusProxy monsterStatus = new ManagerStatusProxy();
			monsterStatus.m_SetMasterData( monster.monster_id, false );
			NGUIPresentConfirmItem item = dataObj.GetComponent<NGUIPresentConfirmItem>();
			item.Initialize( monsterStatus );
			
			getMonster = monster;
			MasterMonsterData.s_Monster monsterData = masterMonsterData.m_GetMonsterData( getMonster.monster_id );
			SingleObject<UserData>.instance.SetMonsterBook( getMonster.monster_id, true );
		}
		
		//----コスチューム受取
		if( _response.player_body_ids.Length > 0 ){
			foreach( int body_id in _response.player_body_ids ){
				GameObject dataObj = this.m_GetPresentItem( ref posY );
				NGUIPresentConfirmItem item = dataObj.GetComponent<NGUIPresentConfirmItem>();
				item.Initialize( body_id );
				
				Prefs.m_SaveNewCostumeMark( body_id );	// NEWマーク情報を一覧画面のアイコンに反映
			}
		}
		
		this.m_Rupee.text = _response.rupee.ToString();
		this.m_FriendPoint.text = _response.friend_point.ToString();
		// Beast stones and the lite variant are shown as one combined total.
		this.m_beastCoins.text = (_response.beast_stone + _response.beast_stone_lite).ToString();
		
		bool scrollFlag = m_ListParent.childCount > 0;
		this.scrollBar.gameObject.SetActiveRecursively( scrollFlag );
		if( scrollFlag ){
			// The collider grows by 100 per child of m_contents and its centre moves down by half
			// that, so its top edge stays put. With 3 children, the size grows by 300 and the
			// centre drops by 150.
			m_contents.size    = new Vector3(640f,m_contents.size.y   + 100*m_contents.transform.childCount,1f);
			m_contents.center  = new Vector3(0f,m_contents.center.y -  50*m_contents.transform.childCount ,0f);
			
			StartCoroutine( this.scrollBar.Initialize(458f) );
			yield break;
		}
	}
	
	
	
	/// <summary>
	/// Creates one row under m_ListParent at the current posY with z -10, then lowers posY by 100
	/// for the caller's next row, so rows land at -350, -450, -550 and so on.
	/// </summary>
	private GameObject m_GetPresentItem( ref float posY ){
		GameObject obj = Instantiate( Resources.Load( "Prefab/NGUI/common/PresentConfirmItem" ) ) as GameObject;
		obj.name = "PresentItem";
		obj.transform.parent = m_ListParent;
		obj.transform.localScale = new Vector3(1f,1f,1f);
		obj.transform.localPosition = new Vector3(0,posY,-10);
		posY = posY-100f;
		return obj;
	}
	
	void OnDestory(){
		m_Rupee       = null;
		m_FriendPoint = null;
		scrollBar     = null;
		m_nGUISlideAnim = null;
		m_Mask          = null;
		m_ListParent    = null;
	}
}
