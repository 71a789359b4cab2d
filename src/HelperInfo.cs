/*
 * Fills a helper card panel from a SocialFriendData: Initialize builds a ManagerStatusProxy from
 * the helper's leader monster and uses it for the icon, type, attribute, level and rarity, while
 * the point labels come from the shared SocialHelper. The message and the two buttons depend on
 * IsFriend: a friend sees a points message with the No button hidden, and anyone else sees a
 * request prompt with both buttons moved. OnDisable and Update work as a pair so that the No
 * button is hidden again for a friend after the panel is shown once more.
 */
using UnityEngine;

/// <summary>
/// ヘルパー情報
/// </summary>
public class HelperInfo : MonoBehaviour 
{
	public UILabel m_FriendPoint;		// おともだちポイント
	public Transform m_IconParent;		// アイコン
	public UISprite m_TypeBlock;		// タイプブロック
	public UISprite m_Attribute;		// 属性ブロック
	public NGUILevelBoard m_LevelBoard;	// レベル表示
	public UISprite rareSprite;			// レアアイコン
	public UILabel m_FriendName;		// 名前
	public UILabel m_AddPoint;			// 加算ポイント
	public UILabel m_Rank;				// 冒険レベル
	public UILabel m_Message;			// メッセージ
	public Transform m_YesButton;		// 申請を送る
	public Transform m_NoButton;		// パスを送る

	private SocialHelper socialHelper;	// ソーシャル

	private SocialFriendData m_FriendData;	// ヘルパーのデータ

	public ManagerStatus Status;

	/// <summary>
	/// OnDisable clears this and Update sets it again after redoing the button check, so the check
	/// runs once after each re-enable and not on every frame.
	/// </summary>
	private bool activeFlag; //Ｎボタン表示更新用

	//メッセージ編集用
	private string FRIEND_MESSAGE = "與好友協力闖關！獲贈";
	private string FRIEND_MESSAGE_END = "點友情點數。";
	private string GUEST_MESSAGE = "要向協助戰鬥的玩家\n發出好友申請嗎？";  

	//=========================================================================
	/// <summary>
	/// 初期化
	/// </summary>
	private void Awake()
	{
		// Initialize reads socialHelper, so it relies on Awake having run first.
		socialHelper = SingleObject<SocialHelper>.instance;
		activeFlag = true;
	}

	//=========================================================================
	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		// Skipped until Initialize has supplied data; for a guest the No button is left alone and
		// only the flag is reset.
		if( !activeFlag && m_FriendData != null ) 
		{
			if(m_FriendData.IsFriend)
			{
				m_NoButton.gameObject.SetActiveRecursively(false);
			}
			activeFlag = true;
		}
	}

	//=========================================================================
	/// <summary>
	/// パネル非表示
	/// </summary>
	private void OnDisable()
	{
		activeFlag = false;
	}

	//=========================================================================
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="_friend"> 一覧 </param>
	public void Initialize( SocialFriendData _friend )
	{
		m_FriendData = _friend;

		ManagerStatusProxy proxy = new ManagerStatusProxy();
		proxy.m_SetFriendManagerStatusProxy( _friend.leader_monster, true );

		Status.status.m_SetParam( proxy );

		// おともだち
		{
			m_FriendPoint.text = socialHelper.m_SocialUserData.friend_point.ToString();
		}

		// モンスターのアイコン
		{
			SingleObject<CacheManager>.instance.m_GetCacheMonsterIcon(_friend.leader_monster.monster_id, m_IconParent.gameObject, new Vector3( 0, 8, -30 ), 0.6f);
		}

		// タイプ
		{
			NGUIHelper.g_SetBlockType( m_TypeBlock, proxy.data.type_id );
		}

		// 属性
		{
			NGUIHelper.g_GetDetailAttribute( m_Attribute, proxy.data.type_id );
		}

		// レベル
		{
			m_LevelBoard.m_SetLevelValue( proxy.monster_level, proxy.data.max_level, 2, false, e_FontType.OutLine );
		}

		// レア
		{
			NGUIHelper.g_SetLocationNumbers( rareSprite, proxy.data.rarity );
		}

		// 名前
		{
			m_FriendName.text = _friend.name;
		}

		// ポイント
		{
			m_AddPoint.text = socialHelper.m_ResultHelpPoint.ToString();
		}

		// 冒険レベル
		{
			m_Rank.text = _friend.level.ToString();
		}

		// メッセージ
		{
			// 向こうから申請。
			if( _friend.IsFriend )
			{
				// The bonus points from SocialHelper sit between the two fixed strings.
				m_Message.text = FRIEND_MESSAGE + 
								socialHelper.m_ResultHelpPoint +
								FRIEND_MESSAGE_END;
				m_NoButton.gameObject.SetActiveRecursively( false );
			}
			// ゲストから申請
			else
			{
				m_Message.text = GUEST_MESSAGE;

				// For a guest both buttons stay visible, so Yes is moved to y 40 and No to y -50,
				// keeping their x and z.
				Vector3 pos = m_YesButton.localPosition;
				pos.y = 40;
				m_YesButton.localPosition = pos;

				pos = m_NoButton.localPosition;
				pos.y = -50;
				m_NoButton.localPosition = pos;
			}
		}
	}

}
