/*
 * Shows a confirmation label for a raid encounter. On Start it fetches the shared singletons. If
 * the scene manager holds encounter data, it looks up the raid's area and that area's open quest
 * in master data and writes both names into the quest label.
 */
using UnityEngine;

public class NGUIQuestConfirmation : MonoBehaviour
{
	private UserData userData;
	private ScrollCamera scrollCamera;
	private SceneManager sceneManager;
	
	public UILabel m_area_name;
	public UILabel m_quest_name;
	
	private void Start()
	{
		Initialize();
		if (sceneManager.encountData != null) {
			MasterQuestData masterData = new MasterQuestData();
			MasterRaidData data = new MasterRaidData();
			int m_GetRaidAreaId = data.m_GetRaidAreaId(sceneManager.encountData.raid_id);
			MasterQuestData.s_Area area = masterData.m_GetAreaDetail(m_GetRaidAreaId);
			// The area name comes first, then the quest name between tildes. For example, area "A"
			// and quest "Q" give "A  ~ Q ~".
			string _label = string.Format("{0}  ~ {1} ~", area.name, masterData.m_GetOpenAreaQuestData(m_GetRaidAreaId).name);
			m_ConfirmationStart(_label);
		}
	}
	
	public void Initialize()
	{
		userData = SingleObject<UserData>.instance;
		scrollCamera = SingleObject<ScrollCamera>.instance;
		sceneManager = SingleObject<SceneManager>.instance;
	}
	
	public void m_ConfirmationStart(string _label)
	{
	 	m_quest_name.text = _label;
	}
	
	public void m_ConfirmationEnd()
	{

	}
	
	private void Update()
	{
	}
	
	private void OnDestory()
	{
		m_area_name = null;
		m_quest_name = null;
	}
}
