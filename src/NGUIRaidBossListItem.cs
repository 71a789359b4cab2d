/*
 * Fills one row of the raid boss list and handles its two buttons. SetParam, called by the board,
 * stores the encounter and the board as message target, then sets HP gauge, level, discoverer,
 * icon, attribute and block. CheckRaidState picks the left button's sprite and the message that
 * button will send to the scene manager. The right button asks for confirmation. DeleteExecute
 * then sends an escape request, removes the encounter locally and has the board rebuild its list.
 */
using UnityEngine;

public class NGUIRaidBossListItem : MonoBehaviour
{
	public SocialRaidEncountData encountData;
	public GameObject iconParent;
	public UISprite attribute;
	public UISprite block;
	public Transform lifeGaugeTrans;
	public NGUILevelBoard levelBoard;
	public UILabel lifeLabel;
	public UILabel discovererNameLabel;
	public UILabel timeRemainingLabel;
	private GameObject buttonTarget;
	private GameObject rootObj;
	private string leftFuntcion;
	public UISprite m_LeftButtonSprite;
	
	private CacheManager cacheManager;
	private SocialHelper socialHelper;
	
	private void Awake()
	{
		cacheManager = SingleObject<CacheManager>.instance;
		socialHelper = SingleObject<SocialHelper>.instance;
	}
	
	public void SetParam(SocialRaidEncountData _data, GameObject _messageTarget)
	{
		encountData = _data;
		rootObj = _messageTarget;
		MasterRaidData masterData = new MasterRaidData();
		// The gauge's x scale is active/max HP, so 450 of 900 gives 0.5.
		lifeGaugeTrans.localScale = new Vector3((float)_data.active_hp / (float)_data.max_hp, 1, 1);
		lifeLabel.text 				= string.Format("{0}/{1}", _data.active_hp, _data.max_hp);
        levelBoard.m_SetLevelValue(_data.lv, masterData.m_GetRaidMaxLevel(encountData.raid_id), 2, false, e_FontType.OutLine);
        discovererNameLabel.text 	= _data.user.name;
		ManagerStatusProxy _status 	= new ManagerStatusProxy();		
		_status.m_SetMasterData(masterData.m_GetRaidMonsterID(_data.raid_id), false);
		cacheManager.m_GetCacheRaidBossIcon(_status, _data.raid_id, iconParent, new Vector3(0, 0, 0), 0.6f, 1.0f, e_RaidIconType.List);
		NGUIHelper.g_GetDetailAttribute(attribute, _status.data.type_id);
		NGUIHelper.g_SetBlockType(block, _status.data.type_id);
		// A boss that can be challenged makes the left button send SelectRaidMembers; any other
		// sends DetailUpdate. Both go to the scene manager's object.
		bool _check = CheckRaidState();
		DebugManager.G_SetDebugWarning("SetParam : " + _check);
		m_LeftButtonSprite.spriteName = (_check) ? "UI21509_01" : "UI09007_00";
		buttonTarget 			= SingleObject<SceneManager>.instance.gameObject;
		leftFuntcion			= (_check) ? "SelectRaidMembers" : "DetailUpdate";
	}
	
	/// <summary>
	/// True only with HP left and the limit time not yet passed. It also writes the remaining time,
	/// a timeout text or a defeated text to timeRemainingLabel.
	/// </summary>
	private bool CheckRaidState()
	{
		if (encountData.active_hp > 0)
		{
			if (System.DateTime.Now > encountData.limit_time)
			{
				timeRemainingLabel.text = "超時";
				return false;
			}
			timeRemainingLabel.text = UserData.GetRaidTimeSpanString(encountData.limit_time);
			return true;
		}
		else
		{
        	timeRemainingLabel.text = "已討伐";
            return false;
		}
	}
	private void LeftButtonMessage()
	{
		DebugManager.G_SetDebugWarning("LeftButtonMessage : " + leftFuntcion);
		// DontRequireReceiver keeps SendMessage from reporting an error when the target has no
		// method of that name.
		buttonTarget.SendMessage(leftFuntcion, SendMessageOptions.DontRequireReceiver);
	}
	
	private void RightButtonMessage()
	{
       	SingleObject<SceneManager>.instance.m_SetDialogWindow(string.Empty, "要刪除嗎？", gameObject, "DeleteExecute", 2);
	}
	private void DeleteExecute()
	{
		// The callback runs when the escape request finishes. It removes the encounter if it is
		// still present, has the board rebuild its list through CheckNoBoss, then shows a
		// confirmation dialog.
		StartCoroutine(socialHelper.m_SendRaidEscape(encountData.encount_id, () =>
		{
			if (socialHelper.m_RaidEncountContainer.ContainsKey(encountData.encount_id))
        	{
            	socialHelper.m_RaidEncountContainer.Remove(encountData.encount_id);
        	}
       		rootObj.SendMessage("CheckNoBoss");
			SingleObject<SceneManager>.instance.m_SetDialogWindow(string.Empty, "已成功刪除。", null, null, 0);
		}));
        // This scrollbar reset starts right away, without waiting for the escape request to
        // finish.
        StartCoroutine(SingleObject<SceneManager>.instance.m_RaidBoard.infoScrollBar.Initialize(284));
	}
}
