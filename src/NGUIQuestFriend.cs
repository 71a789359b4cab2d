/*
 * Fills one friend row in a friend, quest or raid list. m_SetParam reads m_FriendData and
 * managerStatus, so both must be assigned before it runs. It wires both buttons to send the given
 * function names to the delegate object and picks button sprites by scene. It then copies the
 * friend's type and ids, loads the leader monster icon and fills level, attribute, block, rarity,
 * name, point and rank. m_SetButtonColor later recolours one button and switches the left sprite
 * between its entry and join states.
 */
using UnityEngine;

public class NGUIQuestFriend : MonoBehaviour {
	/// <summary>
	/// Left button sprite for joining from a list. Both m_SetParam and m_SetButtonColor fall back
	/// to it.
	/// </summary>
	public const string g_ListJoinSpriteNama = "UI21508_00";
	/// <summary>
	/// Left button sprite for the raid entry state, chosen by m_SetButtonColor when _Entry is true.
	/// </summary>
	public const string g_RaidEntrySpriteNama = "UI21509_01";
	public enum e_ButtonAngle { Left, Right }
	public e_FriendType type;
	public int user_id;
	public int user_monster_id;
	//Object
	public UISprite friendFlag;
	public GameObject FriendIconParent;
	public GameObject leftButton;
	public GameObject rightButton;
	public UISprite leftSprite;		//タグ変更項目
	public UISprite rightSprite;	//タグ変更項目
	public UISprite lastPlaySprite;
	public UISprite rankSprite;
	public UISprite rareSprite;
	public UISprite m_block;
	public UISprite attribute;
	public NGUILevelBoard levelBoard;
	public UILabel name;
	public UILabel point;
	public UILabel rank;
	public UILabel timeLabel;
	public UILabel loginText;
	public SocialFriendData m_FriendData;
	public UIButtonMessage leftButtonMessage;
	public UIButtonMessage rightButtonMessage;
	private SceneManager sceneManager;
	public UISprite colonSprite;
	public ManagerStatus managerStatus;
	private Bounds b;
	
	private void Awake()
	{
		sceneManager = SingleObject<SceneManager>.instance;
	}
	
	public void m_SetParam(GameObject _delegate, string _leftFunctionName, string _rightFunctionName, NGUIFriendListManager.SCENE _Scene, bool isSceneFriend = false)
	{
		// Clears any left tint set by an earlier m_SetButtonColor call, so each setup starts from
		// white.
		leftSprite.color = Color.white;
		leftButtonMessage.target = _delegate;
		leftButtonMessage.functionName = _leftFunctionName;
		rightButtonMessage.target = _delegate;
		rightButtonMessage.functionName = _rightFunctionName;
		// All three scenes put the join sprite on the left; only FRIEND uses a different right
		// sprite. Any other scene value leaves both sprites as they were.
		switch(_Scene)
		{
			case NGUIFriendListManager.SCENE.FRIEND:
				leftSprite.spriteName  = NGUIQuestFriend.g_ListJoinSpriteNama;
				rightSprite.spriteName = "UI09009_00";
				break;
			case NGUIFriendListManager.SCENE.QUEST:
				leftSprite.spriteName  = NGUIQuestFriend.g_ListJoinSpriteNama;
				rightSprite.spriteName = "UI09007_00";
				break;
			case NGUIFriendListManager.SCENE.RAID:
				leftSprite.spriteName  = NGUIQuestFriend.g_ListJoinSpriteNama;
				rightSprite.spriteName = "UI09007_00";
				break;

		}
			
		type = m_FriendData.type;
		user_id = m_FriendData.user_id;
		user_monster_id = m_FriendData.leader_monster.user_monster_id;

		ManagerStatusProxy status = managerStatus.status;
		SingleObject<CacheManager>.instance.m_GetCacheMonsterIcon(status.data.id, FriendIconParent, new Vector3(0, 14, -30), 0.6f);

		// The flag is shown only when the friend type equals enum value 0.
		friendFlag.enabled = type == 0 ? true : false;
		levelBoard.m_SetLevelValue(status.monster_level, status.data.max_level, 2, false, e_FontType.OutLine);
		NGUIHelper.g_GetDetailAttribute(attribute, status.data.type_id);
		NGUIHelper.g_SetBlockType(m_block, status.data.type_id);
		NGUIHelper.g_SetLocationNumbers(rareSprite, status.data.rarity);
		name.text = m_FriendData.name;
		// While the scene manager holds raid encounter data, the fixed raid friend point is shown;
		// otherwise the friend's own quest point is shown.
		point.text = (sceneManager.encountData != null) ? ProjectData.g_RaidFriendPoint.ToString() : m_FriendData.AddQuestFriendPoint.ToString();
		rank.text = m_FriendData.level.ToString();
		Debug.Log(isSceneFriend);
		// The friend scene uses another layout. It hides the colon, moves labels to fixed
		// positions and shows the time since the friend's action point update.
		if(isSceneFriend)
		{
			colonSprite.enabled = false;
			name.transform.localPosition     = new Vector3(-169f, 2f, -10f);
			lastPlaySprite.transform.localPosition = new Vector3(-34f,25f,-131f);
			rankSprite.transform.localPosition     = new Vector3(145f,25f,-131f);
			rank.transform.localPosition           = new Vector3(245f,29.5f,-50f);
			timeLabel.enabled = true;
			timeLabel.text = UserData.GetTimeSpanString(m_FriendData.action_point_updated,loginText);
			// GetTimeSpanString also writes a unit into loginText. For this particular unit the
			// point label moves 18 units left (x from 61 to 43).
			if(loginText.text == "時前")
			{
				point.transform.localPosition          = new Vector3(43f,29.5f,-50f);
			}else{
				point.transform.localPosition          = new Vector3(61f,29.5f,-50f);
			}
			lastPlaySprite.spriteName="UI10012_00";
			// Scales the swapped sprite to its atlas inner width and height, so it is drawn at its
			// own size.
			lastPlaySprite.transform.localScale = new Vector3(lastPlaySprite.sprite.inner.width,lastPlaySprite.sprite.inner.height,1f);
		}
	}
	
	/// <summary>
	/// Left tints the button and picks the entry sprite when _Entry is true, otherwise the join
	/// sprite. Right tints the button and always sets the same sprite; _Entry is ignored.
	/// </summary>
	public void m_SetButtonColor(Color _C, e_ButtonAngle _ButtonAngle, bool _Entry)
	{
		switch(_ButtonAngle)
		{
			case e_ButtonAngle.Left:
			leftSprite.color = _C;
			leftSprite.spriteName = _Entry ? NGUIQuestFriend.g_RaidEntrySpriteNama : NGUIQuestFriend.g_ListJoinSpriteNama;			
			break;
			case e_ButtonAngle.Right:
			rightSprite.color = _C;
			rightSprite.spriteName = "UI09007_00";
			break;
		}
	}

	private void OnDestory ()
	{
		friendFlag = null;
		FriendIconParent = null;
		leftButton = null;
		rightButton = null;
		leftSprite = null;
		rightSprite = null;
		m_block = null;
		attribute = null;
		levelBoard = null;
		name = null;
		point = null;
		rank = null;
		m_FriendData = null;
	}
}
