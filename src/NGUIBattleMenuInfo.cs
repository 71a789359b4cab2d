/*
 * Battle pause menu panel. On start it shows the current quest's area name and quest name. Each
 * button callback hides this panel and activates another one: the exit confirmation, the option
 * menu, or the battle result with the player model shown.
 */
using UnityEngine;

public class NGUIBattleMenuInfo : MonoBehaviour 
{
	public GameObject m_BattleResult;
	public GameObject m_ExitCheck;
	public GameObject m_OptionMenu;
	public UILabel m_NameLabel;
	public UILabel m_SubNameLable;
	
	public OptionMenuCtrl m_OptionMenuCtrl;
	
	public NGUIBattleResult m_NGUIBattleResult;
	
	void Start() 
	{
		// The labels keep their scene values unless user data exists and holds quest start info.
		if(SingleObject<UserData>.isInstance()
		 && SingleObject<UserData>.instance.m_BattleQuestStartInfo!=null)
		{
			int quest_id = SingleObject<UserData>.instance.m_BattleQuestStartInfo.quest_id;
			MasterQuestData mstQuest = new MasterQuestData();
			MasterQuestData.s_Quest stQuest = mstQuest.m_GetQuestData(quest_id);
			MasterQuestData.s_Area stArea = mstQuest.m_GetAreaDetail(stQuest.area_id);
			m_NameLabel.text = stArea.name;
			m_SubNameLable.text = stQuest.name;
		}
	}
	
	public void GiveupCallBack()
	{
		gameObject.SetActiveRecursively(false);
		m_ExitCheck.SetActiveRecursively(true);
	}

	
	public void OptionCallBack()
	{
		// Refreshes the option controls before the option menu becomes visible.
		m_OptionMenuCtrl.SetState();
		gameObject.SetActiveRecursively(false);
		m_OptionMenu.SetActiveRecursively(true);
	}
	
	public void BootyCallBack()
	{
		gameObject.SetActiveRecursively(false);
		m_BattleResult.SetActiveRecursively(true);
		m_NGUIBattleResult.SetDispPlayerModel(true);
	}
	
	void OnDestroy() {
		m_BattleResult = null;
		m_ExitCheck = null;
		m_OptionMenu = null;
		m_NameLabel = null;
		m_SubNameLable = null;
		m_OptionMenuCtrl = null;
		m_NGUIBattleResult = null;
	}
}
