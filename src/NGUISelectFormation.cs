/*
 * Builds the card and formation widgets of a formation-select UI with NGUI. NGUIFormationImage
 * paints a formation's slot grid, name, detail, type sprites and in-use marks from a
 * ManagerFormationStatus, and NGUIFormationInfo forwards to it with the detail text shown.
 * NGUILocationBase fills one card slot, either from a friend record (m_SetRaidParam) or from a
 * status proxy (m_SetParam), or blanks it with m_NoActive. Both setup methods store the proxy in
 * m_ManagerStatus.status, and StartFormationEffect and its coroutine read it later, so a setup
 * call must come first. Update keeps pulsing the status arrow's alpha while that arrow is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Displays one formation: m_SetData fills the inspector-wired sprites and labels, and OnDestroy
/// drops the references.
/// </summary>
public class NGUIFormationImage : MonoBehaviour
{
	/// <summary>
	/// One sprite per formation slot, indexed by position minus one, so the list needs an entry for
	/// the highest position of any formation shown or the indexing throws.
	/// </summary>
	public List<UISprite>		m_FormationObject	= new List<UISprite>();
	public UILabel				m_FormationName;
	public UILabel				m_FormationDetail;
	public UISprite				m_FormationType;
	public UISprite				m_FormationTypeString;
	public UISprite				m_FormationIndex;
	public bool					m_Use				= false;
	/// <summary>
	/// Read by m_SetData to set the "Mask" child's visibility, so set it before calling m_SetData.
	/// </summary>
	public bool					m_Mask				= false;
	public ManagerFormationStatus	FormationStatus		= null;

	/// <summary>
	/// GetComponent returns null when no UIButtonMessage sits on this object, and the assignment
	/// then throws.
	/// </summary>
	public void m_SetDelegateObject( GameObject _delegate )
	{
		transform.GetComponent<UIButtonMessage>().target = _delegate;
	}
	
	/// <summary>
	/// Does nothing when there is no child named "Mask"; the next m_SetData call overwrites this
	/// state from m_Mask.
	/// </summary>
	public void m_SetActiveMask( bool _Active )
	{
		if( transform.FindChild( "Mask" ) != null )
			transform.FindChild( "Mask" ).gameObject.SetActiveRecursively(_Active);
	}

	/// <summary>
	/// Every slot is reset to None before the formation's positions are painted, so slots from an
	/// earlier formation don't linger. Sprite names come from type_id: with type_id 2 the type
	/// sprite becomes "UI00071_00" (type_id minus one) and the index and type-string sprites end in
	/// "_02".
	/// </summary>
	public void m_SetData(ManagerFormationStatus _ms, bool _DetailActive, int _TypeCount = 0 )
	{
		FormationStatus = _ms;

		if( m_FormationType != null )
			m_FormationType.spriteName = string.Format( "UI0007{0}_00", FormationStatus.m_Formation.type_id - 1 );
		
		for ( int i = 0; i < m_FormationObject.Count; i++) {
			// This reset runs over the whole list, not only the new formation's positions.
			NGUIHelper.g_SetFormationImage( m_FormationObject[i], e_FormationImageType.None);
		}
	
		DebugManager.G_SetDebugWarning("formation id : " + _ms.m_Formation.id);
			
		foreach (MasterFormationData.s_Position _fp in _ms.m_Position) {
			
			DebugManager.G_SetDebugLog("pos : " + _fp.position);

			// Positions are 1-based: the leader at position 3 paints m_FormationObject[2] as
			// Player, and every other listed position is painted as Monster.
			if (_ms.m_Formation.leader_position == _fp.position)
			{
				NGUIHelper.g_SetFormationImage( m_FormationObject[_fp.position - 1], e_FormationImageType.Player );
			}
			else
			{
				NGUIHelper.g_SetFormationImage( m_FormationObject[_fp.position - 1], e_FormationImageType.Monster );
			}
		}

		// Unlike the optional widgets around it, the name label is not null-checked and must be
		// assigned.
		m_FormationName.text = _ms.m_Formation.name;

		if( m_FormationDetail != null )
		{
			m_FormationDetail.gameObject.SetActiveRecursively(_DetailActive);

			// When the detail is hidden its text is left as it was.
			if( _DetailActive == true )
				m_FormationDetail.text = _ms.m_Formation.detail;
		}

		if( transform.FindChild( "Use" ) != null )
			transform.FindChild( "Use" ).gameObject.SetActiveRecursively(SingleObject<UserData>.instance.m_CheckUseFormation( _ms.m_Formation.id ));

		if( transform.FindChild( "Mask" ) != null )
			transform.FindChild( "Mask" ).gameObject.SetActiveRecursively(m_Mask);

		if( m_FormationIndex != null )
		{
			// With the default _TypeCount of 0, or with 1, the index badge is hidden; only values
			// above 1 show it.
			if( _TypeCount > 1 )
			{
				m_FormationIndex.gameObject.SetActiveRecursively(true);
				m_FormationIndex.spriteName = string.Format( "UI00033_0{0}", FormationStatus.m_Formation.type_id );
				NGUIHelper.g_SetSpriteScale( m_FormationIndex, 1.0f );
			}
			else
				m_FormationIndex.gameObject.SetActiveRecursively( false );
		}

		if( m_FormationTypeString != null )
		{
			// Uses the same in-use check as the "Use" child, so the type string appears only for
			// the formation in use.
			m_FormationTypeString.gameObject.SetActiveRecursively(SingleObject<UserData>.instance.m_CheckUseFormation( _ms.m_Formation.id ));
			m_FormationTypeString.spriteName = string.Format( "UI00032_0{0}", FormationStatus.m_Formation.type_id );
			NGUIHelper.g_SetSpriteScale( m_FormationTypeString, 1.0f );
		}
	}

	void OnDestroy()
	{
		m_FormationObject.Clear();
		m_FormationName = null;
		m_FormationDetail = null;
		m_FormationType = null;
		m_FormationTypeString = null;
		m_FormationIndex = null;
		FormationStatus = null;
	}
}

/// <summary>
/// Thin wrapper that shows a formation with its detail text on; _TypeCount keeps its default of 0,
/// so the index badge stays hidden.
/// </summary>
public class NGUIFormationInfo : MonoBehaviour
{
	public NGUIFormationImage FormationImage;

	public void m_SetParam( ManagerFormationStatus _FormationStatus )
	{
		FormationImage.m_SetData(_FormationStatus, true);
	}

	void OnDestroy()
	{
		FormationImage = null;
	}
}

/// <summary>
/// Drives one card slot. Missing child references are looked up by name on demand, and
/// transform.Find returns null for a missing child, so the following .gameObject or GetComponent
/// call would throw.
/// </summary>
public class NGUILocationBase : MonoBehaviour {

	public bool m_checklock;
	public UISprite m_ability_num;
	public UISprite m_ability_num2;
	public UISprite m_AttributeIcon;
	public UISprite m_monster_icon;
	public UISprite m_mask;
	public UISprite m_rarity_num;
	public UISprite m_friend;
	public GameObject m_IconParent;
	public NGUILevelBoard m_LevelBoard;
	public GameObject m_Ability;
	public GameObject m_Rarity;
	public GameObject m_Life;
	public GameObject m_Friend_Flare;
	public GameObject m_Friend_Mark;
	public GameObject m_Leader_Mark;

	public bool m_ArrowFlag;
	public UISprite m_StatusArrow;
	public UISprite m_StatusInfoBG;
	public GameObject m_StatusInfo;
	public UILabel m_StatusInfoText;

	public float m_FormationAttackMulti = 1.0f;

	public UIButtonMessage m_SelectButton;

	public ManagerStatus m_ManagerStatus;

	/// <summary>
	/// Phase timer for the arrow pulse. Setup methods reset it to 0, which restarts the pulse at
	/// alpha 0.5, since sin(0)*0.5+0.5 = 0.5.
	/// </summary>
	private float m_nAbiAlphaTime = 0.0f;
	private SocialHelper			socialHelper;
	private	SceneManager			sceneManager;
	private CacheManager			cacheManager;
	private UserData				userData;

	/// <summary>
	/// Singletons are cached here; the setup methods and the formation effect use these fields, so
	/// they rely on Awake having run.
	/// </summary>
	void Awake(){
		
		socialHelper= SingleObject<SocialHelper>.instance ;
		sceneManager= SingleObject<SceneManager>.instance ;
		cacheManager= SingleObject<CacheManager>.instance ;
		userData = SingleObject<UserData>.instance;
	}

	void Update()
	{
		float deltaTime = Time.deltaTime;
		m_nAbiAlphaTime += deltaTime;

		// One pulse period is 2/1.9 ≈ 1.053 s, and subtracting exactly one period keeps the sine
		// continuous while the timer stays bounded. The wrap fires about six frames early: at
		// deltaTime 0.016 the threshold is (2 − 0.096)/1.9 ≈ 1.002 s, and the timer drops to about
		// −0.05 s.
		if( m_nAbiAlphaTime * 1.9f >= 2.0f - deltaTime * 6.0f )
			m_nAbiAlphaTime -= 2.0f / 1.9f;

		// Alpha swings between 0 and 1.
		float alpha =Mathf.Sin( m_nAbiAlphaTime * 1.9f * Mathf.PI ) * 0.5f + 0.5f;

		// m_StatusArrow is dereferenced every frame, so it must be assigned before the first
		// Update.
		if (m_StatusArrow.gameObject.active)
		{
			m_StatusArrow.alpha = alpha;
		}
	}

	/// <summary>
	/// Builds the slot from a friend record. A null record or a user_id below 1 blanks the slot
	/// instead.
	/// </summary>
	public void m_SetRaidParam(SocialFriendData Data, bool _CheckMask){
		if (Data == null || Data.user_id < 1) {
			m_NoActive();
			return;
		}
			
		m_ManagerStatus.status.m_SetFriendMonster(Data);

		// The record is marked as a friend unless it carries the current user's own id.
		if (Data.user_id == socialHelper.m_SocialUserData.user_id) // フレンドではない
			m_ManagerStatus.status.friend_flag = false; 
		else
			m_ManagerStatus.status.friend_flag = true; 
		
		m_ManagerStatus.status.organizaition_id = 6;

		// m_ms refers to the same proxy as m_ManagerStatus.status; the rest of the method reads
		// both.
		ManagerStatusProxy m_ms =  m_ManagerStatus.status;
		if (m_ms==null)				{	m_NoActive();	return;		}

		if (m_ms.user_id < 1)	{	m_NoActive();	return;		}


		// ベースカード

		m_nAbiAlphaTime = 0.0f;

		// The ability interval is padded to two digits and split into digits: 7 → "07" gives ones
		// 7 and tens 0, and 12 gives ones 2 and tens 1. Values above 99 have three characters, and
		// only the first two are read.
		string abilityNumStr = string.Format( "{0:D2}", m_ManagerStatus.status.ability_interval );

		int AbilityNum1 = int.Parse( abilityNumStr.Substring( 1, 1 ) );
		int AbilityNum2 = int.Parse( abilityNumStr.Substring( 0, 1 ) );

		NGUIHelper.g_SetLocationNumbers( m_ability_num, AbilityNum1 );
		NGUIHelper.g_SetLocationNumbers( m_ability_num2, AbilityNum2 );

		// With no tens digit the ones sprite is centred; otherwise the two digits sit 4 units
		// either side of centre.
		if( AbilityNum2 == 0 )
		{
			m_ability_num2.gameObject.SetActiveRecursively(false);
			m_ability_num.transform.localPosition = new Vector3( 0.0f, 0.0f, -5.0f );
		}
		else
		{
			m_ability_num.transform.localPosition = new Vector3( 4.0f, 0.0f, -5.0f );
			m_ability_num2.transform.localPosition = new Vector3( -4.0f, 0.0f, -5.0f );
		}

		NGUIHelper.g_GetDetailAttribute( m_AttributeIcon, m_ManagerStatus.status );
		
		if(!m_StatusInfo)					m_StatusInfo = this.transform.Find( "StatusInfo" ).gameObject;

		// The raid view hides the status info, arrow and background, and no formation effect is
		// started here.
		m_StatusInfo.SetActiveRecursively(false);

		if(!m_StatusArrow)					m_StatusArrow= this.transform.Find( "StatusArrow" ).GetComponent<UISprite>();
		m_StatusArrow.gameObject.SetActiveRecursively(false);

		if( !m_StatusInfoBG )				m_StatusInfoBG = this.transform.Find( "InfoBG" ).GetComponent<UISprite>();
		m_StatusInfoBG.gameObject.SetActiveRecursively(false);

		if(!m_StatusInfoText)				m_StatusInfoText = m_StatusInfo.transform.Find( "Text" ).GetComponent<UILabel>();
		m_StatusInfoText.gameObject.SetActiveRecursively(false);

		m_mask.gameObject.SetActiveRecursively( _CheckMask );

		NGUIHelper.g_SetLocationNumbers( m_rarity_num, m_ManagerStatus.status.data.rarity );

		Transform Lv = this.transform.Find( "LevelBoard/Lv" );

		// The level sprite depends on whether the status is the player character.
		Lv.GetComponent<UISprite>().spriteName = m_ms.m_CheckPlayerCharacter() ? "UI23008_00" : "UI23006_00";
		NGUIHelper.g_SetSpriteScale( Lv.GetComponent<UISprite>(), 1.0f );

		m_friend.gameObject.SetActiveRecursively(false);

		m_Life.SetActiveRecursively(true);
		this.m_LevelBoard.gameObject.SetActiveRecursively (true);

		m_Rarity.SetActiveRecursively( true );
		m_AttributeIcon.gameObject.SetActiveRecursively(true);
		NGUIHelper.g_GetDetailAttribute( m_AttributeIcon, m_ms );
		this.m_LevelBoard.m_SetLevelValue ( m_ms.monster_level, m_ms.data.max_level, 2, true);
		Vector3 localPos = Lv.localPosition;
		localPos.x = -13;
		Lv.localPosition = localPos;

		cacheManager.m_GetCacheMonsterIcon( m_ms, m_IconParent, new Vector3( 0.0f, 0.0f, 0.0f), 0.6f, 1.0f);

		// フレンド状態のセット
		if (!m_Friend_Flare)			m_Friend_Flare = transform.Find("friend_flare").gameObject;
		// The flare follows friend_flag, while the friend mark and the leader mark stay hidden in
		// this view.
		m_Friend_Flare.SetActiveRecursively(m_ms.friend_flag);

		if (!m_Friend_Mark)				m_Friend_Mark = transform.Find("friend_mark").gameObject;
		m_Friend_Mark.SetActiveRecursively(false);

		if (!m_Leader_Mark)				m_Leader_Mark = transform.Find("leader_mark").gameObject;
		m_Leader_Mark.SetActiveRecursively(false);

		// The select button is disabled for the player character.
		m_SelectButton.enabled = !m_ManagerStatus.status.m_CheckPlayerCharacter();
		if (!m_IconParent.active)		m_IconParent.SetActiveRecursively(true);

		// カードアイコンの座標を指定
		StartCoroutine( NGUIHelper.g_SetIconClipping(
			this.m_IconParent, this.m_monster_icon,
			new Vector4( 0.0f, -6.0f, 93.0f, 56.0f ),
			new Vector3((float)m_ms.data.battle_icon_x, (float)m_ms.data.battle_icon_y, 0.0f)));

		m_IconParent.gameObject.SetActiveRecursively(m_ms.m_CheckPutLocation());
	}
	
	/// <summary>
	/// Main setup. A null proxy, or one that m_CheckPutLocation rejects, blanks the slot. _Quest
	/// selects the layout branch, and _Deck is passed to StartFormationEffect, where a negative
	/// value means the user's current deck.
	/// </summary>
	public void m_SetParam( ManagerStatusProxy _ms, bool _CheckMask, bool _Quest, int _Deck )
	{
		if (_ms == null || !_ms.m_CheckPutLocation()) {
			m_NoActive();
			return;
		}

		// Stored so that StartFormationEffect and DispFormationEffect can read this status later.
		m_ManagerStatus.status = _ms;

		// ベースカード

		m_nAbiAlphaTime = 0.0f;

		string abilityNumStr = string.Format( "{0:D2}", m_ManagerStatus.status.ability_interval );

		int AbilityNum1 = int.Parse( abilityNumStr.Substring( 1, 1 ) );
		int AbilityNum2 = int.Parse( abilityNumStr.Substring( 0, 1 ) );

		NGUIHelper.g_SetLocationNumbers( m_ability_num, AbilityNum1 );
		NGUIHelper.g_SetLocationNumbers( m_ability_num2, AbilityNum2 );

		if( AbilityNum2 == 0 )
		{
			m_ability_num2.gameObject.SetActiveRecursively(false);
			m_ability_num.transform.localPosition = new Vector3( 0.0f, 0.0f, -5.0f );
		}
		else
		{
			m_ability_num.transform.localPosition = new Vector3( 4.0f, 0.0f, -5.0f );
			m_ability_num2.transform.localPosition = new Vector3( -4.0f, 0.0f, -5.0f );
		}

		NGUIHelper.g_GetDetailAttribute( m_AttributeIcon, m_ManagerStatus.status );

		// Unlike the raid path, these widgets are only looked up here and not hidden; they keep
		// their state until the formation effect or m_SetFriendIcon changes it.
		if(m_StatusInfo == null)			m_StatusInfo = this.transform.Find( "StatusInfo" ).gameObject;
		if(m_StatusArrow == null)			m_StatusArrow= this.transform.Find( "StatusArrow" ).GetComponent<UISprite>();
		if(m_StatusInfoBG == null)			m_StatusInfoBG = this.transform.Find( "InfoBG" ).GetComponent<UISprite>();
		if(m_StatusInfoText == null)		m_StatusInfoText = m_StatusInfo.transform.Find( "Text" ).GetComponent<UILabel>();
		
		m_mask.gameObject.SetActiveRecursively( _CheckMask );

		NGUIHelper.g_SetLocationNumbers( m_rarity_num, m_ManagerStatus.status.data.rarity );

		Transform Lv = this.transform.Find( "LevelBoard/Lv" );

		Lv.GetComponent<UISprite>().spriteName = _ms.m_CheckPlayerCharacter() ? "UI23008_00" : "UI23006_00";
		NGUIHelper.g_SetSpriteScale( Lv.GetComponent<UISprite>(), 1.0f );

		// Quest layout: the stats are always shown, and the friend icon can replace them
		// afterwards.
		if( _Quest == true )
		{
			m_friend.gameObject.SetActiveRecursively(false);

			m_Life.SetActiveRecursively(true);
			this.m_LevelBoard.gameObject.SetActiveRecursively (true);

			if( _ms.m_CheckPlayerCharacter() == true )
			{
				m_Rarity.SetActiveRecursively( false );
				m_AttributeIcon.gameObject.SetActiveRecursively(false);
				// The player character shows the social user's level, with 99999 and 3 passed
				// instead of the card's max level and 2.
				this.m_LevelBoard.m_SetLevelValue( socialHelper.m_SocialUserData.level, 99999, 3, true );
				Vector3 localPos = Lv.localPosition;
				localPos.x = -20;
				Lv.localPosition = localPos;
			}
			else
			{
				m_Rarity.SetActiveRecursively( true );
				m_AttributeIcon.gameObject.SetActiveRecursively(true);
				NGUIHelper.g_GetDetailAttribute( m_AttributeIcon, _ms );
				this.m_LevelBoard.m_SetLevelValue( _ms.monster_level, _ms.data.max_level , 2, true);
				Vector3 localPos = Lv.localPosition;
				localPos.x = -13;
				Lv.localPosition = localPos;
			}

			cacheManager.m_GetCacheMonsterIcon( _ms, m_IconParent, new Vector3( 0.0f, 0.0f, 0.0f), 0.6f, 1.0f);

			// フレンド状態のセット
			if (m_Friend_Flare == null)			m_Friend_Flare = transform.Find("friend_flare").gameObject;
			m_Friend_Flare.SetActiveRecursively(_ms.friend_flag);

			if (m_Friend_Mark == null)			m_Friend_Mark = transform.Find("friend_mark").gameObject;
			m_Friend_Mark.SetActiveRecursively(_ms.friend_flag);

			// With encounter data present, a status with no user id and a non-zero
			// organizaition_id gets the friend icon. This runs after the stat setup, so
			// m_SetFriendIcon hides those stats again.
			if(sceneManager.encountData != null && _ms.user_id < 1 && _ms.organizaition_id != 0)
			{
				m_SetFriendIcon(_ms.friend_flag);
			}

			// The formation bonus is shown only for cards with a user id above 0 or for the player
			// character.
			if(_ms.user_id > 0 || _ms.m_CheckPlayerCharacter())
			{
				StartFormationEffect(m_ArrowFlag, _Deck);
			}
		}
		else
		{
			// フレンド状態のセット
			if (!m_Friend_Flare)			m_Friend_Flare = transform.Find("friend_flare").gameObject;
			m_Friend_Flare.SetActiveRecursively(_ms.friend_flag);

			if (!m_Friend_Mark)				m_Friend_Mark = transform.Find("friend_mark").gameObject;
			m_Friend_Mark.SetActiveRecursively(_ms.friend_flag);

			// フレンド以外の画像を表示
			if (!_ms.friend_flag)
			{
				m_Life.SetActiveRecursively (true);
				this.m_LevelBoard.gameObject.SetActiveRecursively (true);

				if( _ms.m_CheckPlayerCharacter() == true )
				{
					m_Rarity.SetActiveRecursively( false );
					m_AttributeIcon.gameObject.SetActiveRecursively(false);
					this.m_LevelBoard.m_SetLevelValue( socialHelper.m_SocialUserData.level, 99999, 3, true );
					Vector3 localPos = Lv.localPosition;
					localPos.x = -20;
					Lv.localPosition = localPos;
				}
				else
				{
					m_Rarity.SetActiveRecursively( true );
					m_AttributeIcon.gameObject.SetActiveRecursively(true);
					NGUIHelper.g_GetDetailAttribute( m_AttributeIcon, m_ManagerStatus.status );
					this.m_LevelBoard.m_SetLevelValue( _ms.monster_level, _ms.data.max_level , 2, true);
					Vector3 localPos = Lv.localPosition;
					localPos.x = -13;
					Lv.localPosition = localPos;
				}

				m_friend.gameObject.SetActiveRecursively(false);

				cacheManager.m_GetCacheMonsterIcon( _ms, m_IconParent, new Vector3( 0.0f, 0.0f, 0.0f), 0.6f, 1.0f);

				if(_ms.user_id > 0 || _ms.m_CheckPlayerCharacter())
				{
					StartFormationEffect(m_ArrowFlag, _Deck);
				}
			}
			else
			{
				m_SetFriendIcon(_ms.friend_flag);
			}

			// The same encounter override as in the quest branch, applied after either case.
			if(sceneManager.encountData != null && _ms.user_id < 1 && _ms.organizaition_id != 0)
			{
				m_SetFriendIcon(_ms.friend_flag);
			}
		}

		if (!m_Leader_Mark)				m_Leader_Mark = transform.Find("leader_mark").gameObject;
		// The leader mark is shown only for a leader that is not a friend.
		m_Leader_Mark.SetActiveRecursively(_ms.leader_flag && !_ms.friend_flag);
		m_SelectButton.enabled = !m_ManagerStatus.status.m_CheckPlayerCharacter();
		
		if (!m_IconParent.active)		m_IconParent.SetActiveRecursively(true);

		// カードアイコンの座標を指定
		if( !_ms.m_CheckPlayerCharacter() )
		{
			StartCoroutine( NGUIHelper.g_SetIconClipping(
				this.m_IconParent, this.m_monster_icon,
				new Vector4( 0.0f, -6.0f, 93.0f, 56.0f ),
				new Vector3( (float)_ms.data.battle_icon_x, (float)_ms.data.battle_icon_y, 0.0f ) ) );
		}
		else
		{
			// Player body ids below 1 are treated as 1 when fetching the player set whose icon
			// offsets drive the clipping.
			MasterPlayerData.s_PlayerSet playerSet = userData.GetPlayerSet(SingleObject<SocialHelper>.instance.m_SocialUserData.player_body_id < 1 ? 1 : SingleObject<SocialHelper>.instance.m_SocialUserData.player_body_id);
			StartCoroutine( NGUIHelper.g_SetIconClipping(
				this.m_IconParent, this.m_monster_icon,
				new Vector4( 0.0f, -6.0f, 93.0f, 56.0f ),
				new Vector3((float)playerSet.battle_icon_x, (float)playerSet.battle_icon_y, 0.0f)));
		}

		// The final visibility of the icon comes from m_CheckPutLocation, even while the clipping
		// coroutine is still running.
		m_IconParent.gameObject.SetActiveRecursively(_ms.m_CheckPutLocation());
	}

	public void m_SetActiveMask( bool _Active = true )
	{
		m_mask.gameObject.SetActiveRecursively(_Active);
	}

	/// <summary>
	/// Replaces the stat display with the friend sprite. It hides the stats and marks and deletes
	/// the icon children of m_IconParent. m_StatusInfo and m_StatusArrow are used without a lookup,
	/// so they must already be assigned.
	/// </summary>
	public void m_SetFriendIcon(bool _friend_flag)
	{
		// ステータス要素非表示
		m_Life.SetActiveRecursively (false);
		m_Rarity.SetActiveRecursively(false);
		m_Ability.SetActiveRecursively(false);
		m_LevelBoard.gameObject.SetActiveRecursively (false);
		m_AttributeIcon.gameObject.SetActiveRecursively(false);
		
		// フレンド状態のセット
		m_friend.gameObject.SetActiveRecursively(_friend_flag);
		if( _friend_flag )
		{
			// The sprite's depth is set to 4 only when it is shown.
			m_friend.depth = 4;
		}

		m_StatusInfo.SetActiveRecursively(false);
		m_StatusArrow.gameObject.SetActiveRecursively(false);

		if (!m_Friend_Flare)			m_Friend_Flare = transform.Find("friend_flare").gameObject;
		m_Friend_Flare.SetActiveRecursively(false);

		if (!m_Friend_Mark)				m_Friend_Mark = transform.Find("friend_mark").gameObject;
		m_Friend_Mark.SetActiveRecursively(false);
		
		if (!m_Leader_Mark)				m_Leader_Mark = transform.Find("leader_mark").gameObject;
		m_Leader_Mark.SetActiveRecursively(false);

		NGUIHelper.g_DeleteChildIcons( m_IconParent );
	}
	
	/// <summary>
	/// Blanks the slot by hiding every widget and clearing m_ArrowFlag and m_checklock. The
	/// status-info fields are dereferenced without a lookup, and m_ManagerStatus.status is still
	/// read to set the button.
	/// </summary>
	public void m_NoActive()
	{
		m_ArrowFlag = false;
		m_StatusArrow.gameObject.SetActiveRecursively(false);
		m_StatusInfoBG.gameObject.SetActiveRecursively(false);
		m_StatusInfo.gameObject.SetActiveRecursively(false);
		m_StatusInfoText.gameObject.SetActiveRecursively(false);

		m_checklock = false;
		m_ability_num.gameObject.SetActiveRecursively(false);
		m_ability_num2.gameObject.SetActiveRecursively(false);
		m_AttributeIcon.gameObject.SetActiveRecursively(false);
		m_mask.gameObject.SetActiveRecursively(false);
		m_rarity_num.gameObject.SetActiveRecursively(false);
		m_IconParent.gameObject.SetActiveRecursively(false);
		m_LevelBoard.gameObject.SetActiveRecursively (false);
		m_Ability.SetActiveRecursively(false);
		m_Rarity.SetActiveRecursively(false);
		m_Life.SetActiveRecursively(false);
		m_friend.gameObject.SetActiveRecursively(false);

		// フレンド状態のクリア
		if (!m_Friend_Flare)			m_Friend_Flare = transform.Find("friend_flare").gameObject;
		m_Friend_Flare.SetActiveRecursively(false);
		
		if (!m_Friend_Mark)				m_Friend_Mark = transform.Find("friend_mark").gameObject;
		m_Friend_Mark.SetActiveRecursively(false);

		if (!m_Leader_Mark)				m_Leader_Mark = transform.Find("leader_mark").gameObject;
		m_Leader_Mark.SetActiveRecursively(false);

		m_SelectButton.enabled = !m_ManagerStatus.status.m_CheckPlayerCharacter();
	}

	/// <summary>
	/// Swaps in an empty proxy without touching any visuals; call a setup method or m_NoActive to
	/// refresh the display.
	/// </summary>
	public void m_ClearParams()
	{
		m_ManagerStatus.status = new ManagerStatusProxy();
	}

	public void StartFormationEffect(bool ArrowOnly, int _Deck = -1)
	{
		// The effect starts only while this object is active, because Unity cannot start a
		// coroutine on an inactive GameObject.
		if(this.gameObject.active)
		{
			UserData userData = SingleObject<UserData>.instance;

			MasterFormationData masterFormationData = new MasterFormationData();
			// A negative _Deck falls back to the user's current deck (M_UseDeck).
			int UseDeck = _Deck < 0 ? userData.M_UseDeck : _Deck;
			// The formation in use for that deck gives the formation id, and this card's active
			// position in it selects the position data passed to the coroutine.
			int formation_id = userData.m_UseFormationStatus[(int)userData.m_UseFormation, UseDeck].m_Formation.id;

			MasterFormationData.s_Position position
				= masterFormationData.m_GetFormationPositionData( formation_id, m_ManagerStatus.status.m_GetActiveFormationPosition( (int)userData.m_UseFormation, UseDeck ) );

			StartCoroutine(DispFormationEffect(ArrowOnly, position, _Deck));
		}
	}

	private	IEnumerator		DispFormationEffect( bool ArrowOnly, MasterFormationData.s_Position _Position, int _Deck)
	{
		// Waits one frame before reading the multipliers.
		yield return 0;

		float Attack		= m_ManagerStatus.status._FormationAttackMulti(ref _Position, _Deck);
		float Defense		= m_ManagerStatus.status._FormationDefenceMulti(ref _Position, _Deck);
		float nRate			= 1.0f;
		string typeStr		= string.Empty;

		// Attack takes precedence over Defense. A multiplier of exactly 1 or 0 counts as no
		// change, so nRate stays 1.
		if (Attack != nRate && Attack != 0)	{		nRate = Attack;		typeStr = "ATK";	}
		else if (Defense != nRate && Defense != 0)	{		nRate = Defense;	typeStr = "DEF";	}

		int nNum = 0;

		if (nRate > 1.0f)
		{
			m_StatusArrow.spriteName = "UI15078_00";
			m_StatusInfoBG.spriteName = "UI15077_00";
			// Boosts show the gain: 1.2 gives (int)(120 − 100 + 0.5) = 20, so the text reads
			// "ATK20%".
			nNum = (int)(nRate * 100.0f - 100.0f + 0.5f );
		}
		else if ( nRate < 1.0f )
		{
			m_StatusArrow.spriteName = "UI15078_01";
			m_StatusInfoBG.spriteName = "UI15077_01";
			// Reductions show the remaining percentage, not the loss: 0.8 gives (int)(80 + 0.5) =
			// 80, so the text reads "ATK80%".
			nNum = (int)(nRate * 100.0f + 0.5f);
		}
		else
		{
			m_StatusArrow.gameObject.SetActiveRecursively(false);
			m_StatusInfo.SetActiveRecursively(false);
		}

		if (nRate != 1.0f)
		{
			m_StatusArrow.gameObject.SetActiveRecursively(true);
			// The arrow starts transparent, and Update's pulse then drives its alpha.
			m_StatusArrow.alpha = 0.0f;

			// With ArrowOnly the arrow is shown without the text box.
			if( ArrowOnly == true )
			{
				m_StatusInfo.SetActiveRecursively(false);
			}
			else
			{
				m_StatusInfo.SetActiveRecursively(true);

				string text = typeStr + nNum + "%";
				m_StatusInfoText.text = text;

				m_StatusInfoBG.alpha = 0.0f;
				m_StatusInfoText.alpha = 0.0f;

				yield return 0;

				float nTime = 0.0f;
				float nMax = 0.5f;

				while(true)
				{
					nTime += Time.deltaTime;

					float nT = nTime / nMax;
					if (nT > 1.0f) nT = 1.0f;

					// Cosine ease-in over nMax = 0.5 s: at nTime 0.25, nT is 0.5 and alpha is 0.5,
					// and nT is clamped so alpha ends at exactly 1.
					float nAlpha = 1.0f - (Mathf.Cos(nT * Mathf.PI) * 0.5f + 0.5f);
				
					m_StatusInfoBG.alpha = nAlpha;
					m_StatusInfoText.alpha = nAlpha;

					if ( nTime >= nMax)
						break;

					yield return 0;
				}
				
				// The text is held at full alpha for one second before it fades out.
				yield return new WaitForSeconds( 1.0f );

				nTime = 0.0f;

				while(true)
				{
					nTime += Time.deltaTime;

					float nT = nTime / nMax;
					if (nT > 1.0f) nT = 1.0f;
					// The mirror curve fades from 1 to 0 over the same 0.5 s.
					float nAlpha = Mathf.Cos(nT * Mathf.PI) * 0.5f + 0.5f;
				
					m_StatusInfoBG.alpha = nAlpha;
					m_StatusInfoText.alpha = nAlpha;

					if ( nTime >= nMax)
						break;

					yield return 0;
				}
			}
		}
	}

	/// <summary>
	/// Drops every widget and status reference when the object is destroyed.
	/// </summary>
	void OnDestroy()
	{
		m_ability_num = null;
		m_ability_num2 = null;
		m_AttributeIcon = null;
		m_monster_icon = null;
		m_mask = null;
		m_rarity_num = null;
		m_friend = null;
		m_IconParent = null;
		m_LevelBoard = null;
		m_Ability = null;
		m_Rarity = null;
		m_Life = null;
		m_Friend_Flare = null;
		m_Friend_Mark = null;
		m_Leader_Mark = null;
		m_StatusArrow = null;
		m_StatusInfoBG = null;
		m_StatusInfo = null;
		m_StatusInfoText = null;
		m_SelectButton = null;
		m_ManagerStatus = null;
	}
}


/// <summary>
/// Has only an empty Awake, so adding it to an object does nothing.
/// </summary>
public class NGUISelectFormation : MonoBehaviour
{
	void Awake()
	{
	}
	
}
