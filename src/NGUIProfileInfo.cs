/*
 * Fills a profile card for either the local user or a friend. Both m_SetParam overloads take the
 * same path: player status from the local user's active monster attack, then leader monster
 * status, the leader icon under m_MonsterIconParent, and a character icon positioned from a player
 * set. They then set rarity, level, attribute, block, and the ID, name and comment text. Awake
 * caches the singletons these calls use, so the overloads must run after it.
 */
using UnityEngine;

public class NGUIProfileInfo : MonoBehaviour {
	public UISprite m_MonsterIcon;
	public GameObject m_CharacterObject;
    public UISprite m_AttributeIcon;
	public UISprite m_Block;
	public NGUILevelBoard m_LevelBoard;
	public Transform m_MonsterIconParent;
	public NGUIRareBoard m_RarityBoard;
	public UILabel m_ID_Field;
	public UILabel m_Name_Field;
	public UILabel m_Comment_Field;
	public NGUIStatusBase PlayerStatus;
	public NGUIStatusBase MonsterStatus;

	private UserData userData;
	private SceneManager  sceneManager;
	private CacheManager cacheManager;
	private SocialHelper socialHelper;

	void Awake() {
		userData		= SingleObject<UserData>.instance;
		socialHelper	= SingleObject<SocialHelper>.instance;
		sceneManager	= SingleObject<SceneManager>.instance;
		cacheManager	= SingleObject<CacheManager>.instance;
	}
	
	/// <summary>
	/// Local profile: the leader monster comes from UserData and the identity fields from
	/// SocialHelper's user data.
	/// </summary>
	public void m_SetParam()
	{
		DebugManager.G_SetDebugLog("NGUIProfileInfo m_SetParam()");
		ManagerStatusProxy l_leadMonster	= userData.m_GetLeaderMonster();
		PlayerStatus.Status.status.m_GetPlayerManagerStatusProxy(userData.m_GetActiveMonsterAttack());
		MonsterStatus.Status.status.m_SetParam(l_leadMonster);
		// The leader icon sits at the monster's list icon coordinates raised by 14 in y, at z -30.
		cacheManager.m_GetCacheMonsterIcon(l_leadMonster,m_MonsterIconParent.gameObject,new Vector3(l_leadMonster.data.list_icon_x,l_leadMonster.data.list_icon_y + 14,-30));
		//ユーザーデータより、大本のtypeデータを取得して、
		//それをキャラクターIDから探し出して適用する
		MasterPlayerData.s_PlayerSet l_playerSet = userData.GetPlayerSet(socialHelper.m_SocialUserData.player_body_id < 1 ? 1 :socialHelper.m_SocialUserData.player_body_id );
		cacheManager.m_GetCacheMonsterIcon(new ManagerStatusProxy().m_GetPlayerManagerStatusProxy(new int[6]),m_CharacterObject,new Vector3(l_playerSet.list_icon_x,l_playerSet.list_icon_x + 14,-30));
		m_RarityBoard.RareStarDisPosition(l_leadMonster.data.rarity,l_leadMonster.m_CheckPlayerCharacter());
		m_LevelBoard.m_SetLevelValue(l_leadMonster.monster_level,l_leadMonster.data.max_level,2,false,e_FontType.OutLine);
		NGUIHelper.g_GetDetailAttribute(m_AttributeIcon,l_leadMonster);
		NGUIHelper.g_SetBlockType(m_Block , l_leadMonster.data.type_id);
		m_ID_Field.text = socialHelper.m_SocialUserData.view_user_id.ToString();
		m_Name_Field.text =socialHelper.m_SocialUserData.name;
		m_Comment_Field.text =socialHelper.m_SocialUserData.m_GetComment();
	}

	/// <summary>
	/// Friend profile: the leader monster is rebuilt from the friend's leader_monster data, while
	/// PlayerStatus is still filled from the local user's active monster attack.
	/// </summary>
	public void m_SetParam(SocialFriendData _FriendData){
		DebugManager.G_SetDebugLog("NGUIProfileInfo m_SetParam(SocialFriendData _FriendData)");
		ManagerStatusProxy l_leadMonster	= new ManagerStatusProxy();
		l_leadMonster.m_SetFriendManagerStatusProxy(_FriendData.leader_monster,true);
		PlayerStatus.Status.status.m_GetPlayerManagerStatusProxy(userData.m_GetActiveMonsterAttack());
		MonsterStatus.Status.status.m_SetParam(l_leadMonster);
		cacheManager.m_GetCacheMonsterIcon(l_leadMonster,m_MonsterIconParent.gameObject,new Vector3(l_leadMonster.data.list_icon_x,l_leadMonster.data.list_icon_y + 14,-30));
		//ユーザーデータより、大本のtypeデータを取得して、
		//それをキャラクターIDから探し出して適用する
		DebugManager.G_SetDebugWarning("_FriendData : " + _FriendData.player_set_id);
		MasterPlayerData.s_PlayerSet l_playerSet = userData.GetPlayerSet(_FriendData.player_set_id );
		// The friend's character icon comes from the friend icon cache, positioned from the
		// friend's player_set_id.
		cacheManager.m_GetCacheFriendIcon(_FriendData,m_CharacterObject,new Vector3(l_playerSet.list_icon_x,l_playerSet.list_icon_x + 14,-30));
		m_RarityBoard.RareStarDisPosition(l_leadMonster.data.rarity,l_leadMonster.m_CheckPlayerCharacter());
		m_LevelBoard.m_SetLevelValue(l_leadMonster.monster_level,l_leadMonster.data.max_level,2,false,e_FontType.OutLine);
		NGUIHelper.g_GetDetailAttribute(m_AttributeIcon,l_leadMonster);
		NGUIHelper.g_SetBlockType(m_Block , l_leadMonster.data.type_id);
		m_ID_Field.text = _FriendData.view_user_id.ToString();
		m_Name_Field.text =_FriendData.name;
		m_Comment_Field.text =_FriendData.m_GetCommet();
	}

	private void BackCallBack(){
		DebugManager.G_SetDebugLog("NGUIProfileInfo BackCallBack()");
		gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Replacing m_CharacterObject here changes which object PlayerAtlas reads from.
	/// </summary>
	private void SetPlayerIconObjectCallBack(GameObject _IconObject){
		DebugManager.G_SetDebugLog("NGUIProfileInfo SetPlayerIconObjectCallBack(GameObject _IconObject)");
		m_CharacterObject = _IconObject;
	}

	/// <summary>
	/// Takes the UISprite of the given object as the monster icon; an object without one leaves
	/// m_MonsterIcon null.
	/// </summary>
	private void SetIconObjectCallBack(GameObject _IconObject){
		DebugManager.G_SetDebugLog("NGUIProfileInfo SetIconObjectCallBack(GameObject _IconObject)");
		m_MonsterIcon = _IconObject.GetComponent<UISprite>();
	}

	/// <summary>
	/// Returns the atlas of the UISprite on the current character object; it throws if that object
	/// has no UISprite.
	/// </summary>
	public UIAtlas PlayerAtlas(){
		return m_CharacterObject.GetComponent<UISprite>().mAtlas;
	}

	void OnDestroy(){
        m_MonsterIcon = null;
		m_CharacterObject = null;
        m_AttributeIcon = null;
		m_Block = null;
		m_LevelBoard = null;
		m_RarityBoard = null;
		m_ID_Field = null;
		m_Name_Field = null;
		m_Comment_Field = null;
	}
}
