/*
 * Confirmation board for a friend action: delete, allow, request or deny. Both m_SetParam
 * overloads activate the board and wire the button delegate to it. They then set the header text
 * and sprite for the action type, build a status proxy from the friend's leader monster and fill
 * in the icon, attribute, block, rarity, level, name and last-action time. CloseWindow starts the
 * scale-out animation and hides the mask.
 */
using UnityEngine;

public class NGUIFriendChangeBoard : MonoBehaviour {

	public int			user_id;
	public changeBoardType boardType;
	public Transform	m_Mask;
	public UISprite		monsterIcon;
	public UISprite		attribute;
	public NGUILevelBoard levelBoard;
	public UILabel		name;
	public UILabel		loginDate;
	public UISprite		block;
	public GameObject	IconParent;
	public UILabel		friendChangeBoardText;
	public UISprite		friendChangeBoardSubHead;
	public UISprite		rareSprite;
	public ManagerStatus	m_ManagerStatus;
	public NGUIScaleAnim	m_nGUIScaleAnim;

	private SocialHelper socialHelper;
	private CacheManager cacheManager;

	void	Awake(){
		socialHelper = SingleObject<SocialHelper>.instance;
		cacheManager = SingleObject<CacheManager>.instance;
		// The scale animation is initialized once, when the component wakes.
		m_nGUIScaleAnim.Initialize(true);
	}

	public void	m_SetParam(GameObject _delegate, SocialFriendData _friend, changeBoardType _type)
	{
		this.gameObject.SetActiveRecursively(true);
		NGUIHelper.g_SetButtonDelegate( _delegate, this.gameObject, false );
		FriendChangeBoardInitialize(_type);

		user_id = _friend.user_id;
		ManagerStatusProxy _status = new ManagerStatusProxy();

		// The proxy is filled from the friend's leader monster. Every displayed monster field
		// below is read from this proxy.
		_status.m_SetFriendManagerStatusProxy( _friend.leader_monster, true );
		// The cached icon is placed under IconParent at offset (0, 13, -30) with scale 0.6.
		cacheManager.m_GetCacheMonsterIcon( _status , IconParent, new Vector3(0, 13f, -30f), 0.6f, 1);
		NGUIHelper.g_GetDetailAttribute(attribute, _status );
		NGUIHelper.g_SetBlockType( block, _status.data.type_id );
		NGUIHelper.g_SetLocationNumbers( rareSprite , _status.data.rarity );
		levelBoard.m_SetLevelValue(_status.monster_level, _status.data.max_level, 2, false );
		name.text			= _friend.name;
		// The login label shows the time span since action_point_updated.
		loginDate.text		= UserData.GetTimeSpanString( _friend.action_point_updated );
		m_ManagerStatus.status.m_SetParam(_status);
	}

	/// <summary>
	/// Same steps as the other overload. Here user_id comes from the wrapper, while the name,
	/// monster and time come from its m_FriendData.
	/// </summary>
	public void	m_SetParam(GameObject _delegate, NGUIQuestFriend _friend, changeBoardType _type)
	{
		this.gameObject.SetActiveRecursively(true);
		NGUIHelper.g_SetButtonDelegate( _delegate, this.gameObject, false );
		SocialFriendData	_friendData = _friend.m_FriendData;

		FriendChangeBoardInitialize( _type );
		
		user_id = _friend.user_id;
		ManagerStatusProxy _status = new ManagerStatusProxy();
		
		_status.m_SetFriendManagerStatusProxy( _friendData.leader_monster, true );
		cacheManager.m_GetCacheMonsterIcon( _status , IconParent, new Vector3(0, 13f, -30f), 0.6f, 1);
		NGUIHelper.g_GetDetailAttribute(attribute, _status );
		NGUIHelper.g_SetBlockType( block, _status.data.type_id );
		levelBoard.m_SetLevelValue(_status.monster_level, _status.data.max_level, 2, false );
		name.text			= _friendData.name;
		NGUIHelper.g_SetLocationNumbers( rareSprite , _status.data.rarity );
		
		loginDate.text		= UserData.GetTimeSpanString( _friendData.action_point_updated );
		m_ManagerStatus.status.m_SetParam(_status);
	}
	
	/// <summary>
	/// Logs the icon's name and keeps its UISprite as monsterIcon.
	/// </summary>
	private void	MonsterIconCallBack(GameObject _Icon)
	{
		DebugManager.G_SetDebugWarning( "_Icon : " + _Icon.name );
		monsterIcon = _Icon.GetComponent<UISprite>();
	}

	/// <summary>
	/// Allow and deny share the same subhead sprite. A type without a case here keeps the previous
	/// text and sprite.
	/// </summary>
	private void FriendChangeBoardInitialize(changeBoardType _type)
	{
		boardType = _type;
		switch(_type)
		{
			case changeBoardType.delete:
				friendChangeBoardText.text = "是否確定刪除這位好友？";
				friendChangeBoardSubHead.spriteName = "UI21008_00";
				break;
			case changeBoardType.allow:
				friendChangeBoardText.text = "是否接受這位玩家的好友申請？";
				friendChangeBoardSubHead.spriteName = "UI21008_01";
				break;
			case changeBoardType.request:
				friendChangeBoardText.text = "是否確定向這位玩家發出好友申請？";
				friendChangeBoardSubHead.spriteName = "UI21008_02";
				break;
			case changeBoardType.deny:
				friendChangeBoardText.text = "是否確定拒絕這位玩家的好友申請？";
				friendChangeBoardSubHead.spriteName = "UI21008_01";
				break;
		}
	}

	public void CloseWindow()
	{
		// Setting AnimAction to Out starts the board's scale-out animation.
		m_nGUIScaleAnim.AnimAction = e_AnimAction.Out;
		m_Mask.gameObject.SetActiveRecursively(false);
	}

	private void	OnDestroy()
	{
		m_Mask						= null;
		monsterIcon					= null;
		attribute					= null;
		levelBoard					= null;
		name						= null;
		loginDate					= null;
		block						= null;
		IconParent					= null;
		friendChangeBoardText		= null;
		friendChangeBoardSubHead	= null;
		m_nGUIScaleAnim				= null;
	}

}
