/*
 * Shows currency counters and, during a raid, the raid turn and scaled raid points. Update polls
 * every frame while raid start info exists, and RaidLabelChange caches the last point and turn
 * values so labels are only rewritten when they change. RaidMenu hides whichever label group does
 * not apply, and LabelColorChange reads the turn cached by RaidLabelChange.
 */
using UnityEngine;

public class TopMenuCtrl : MonoBehaviour 
{
	public GameObject m_NormalObj;
	public GameObject m_RaidObj;
	public UILabel m_RupeeLabel;
	public UILabel m_CrystalLabel;
	public UILabel m_TreasureLabel;
	
	public UILabel m_RaidTurnLabel;
	public UILabel m_RaidPointLabel;

	private UserData userData;
	/// <summary>
	/// Both start at -1, so the first check normally differs and fills both labels.
	/// </summary>
	int raidPoint=-1;
	int raidTurn=-1;

	void Awake()
	{
		this.userData = SingleObject<UserData>.instance;
	}

	void Update()
	{
		if(this.userData.m_BattleRaidQuestStartInfo!=null){
			RaidLabelChange();
		}
	}
	
	public void ChangeRupee(int nRupee)
	{
		m_RupeeLabel.text = nRupee.ToString();
	}

	public void ChangeCrystal(int nCrystal)
	{
		m_CrystalLabel.text = nCrystal.ToString();
	}

	public void ChangeTreasureBox(int nTreasureBox)
	{
		m_TreasureLabel.text = nTreasureBox.ToString();
	}

	public void RaidLabelChange(){
		int _active_raid_point=BattleQuestManager._LocalRaidData.active_raid_point;
		// The cache holds the raw point value, so a change in point_rate alone does not refresh
		// the label.
		if(raidPoint!=_active_raid_point){
			SocialRaidBattleStart _value=this.userData.m_BattleRaidQuestStartInfo.value;
			float _point_rate=SingleObject<BattleQuestManager>.instance._RaidContents.status.point_rate;
			raidPoint=_active_raid_point;
			// Example: 250 points at rate 1.5 shows 375; fractions are floored.
			m_RaidPointLabel.text = Mathf.FloorToInt(_active_raid_point*_point_rate).ToString();
		}
		if(raidTurn!=BattleQuestManager._LocalRaidData.turn){
			raidTurn=BattleQuestManager._LocalRaidData.turn;
			// Negative turns are shown as 0.
			m_RaidTurnLabel.text = Mathf.Max(0,raidTurn).ToString();
		}
	}
	public void LabelColorChange(float _alpha){
		// Below 3 turns the label turns red with the given alpha; otherwise it is opaque white and
		// the alpha is ignored.
		bool _isTurnEnd=raidTurn<3;
		m_RaidTurnLabel.color=_isTurnEnd ? new Color(1f,0f,0f,_alpha) : Color.white;
	}

	public void RaidMenu()
	{
		// Only hides one group; neither group is switched on here.
		if(userData.m_BattleRaidQuestStartInfo != null)
		{
			m_NormalObj.SetActiveRecursively(false);
		}
		else
		{
			m_RaidObj.SetActiveRecursively(false);
		}
	}

	void OnDestroy()
	{
		m_RupeeLabel = null;
		m_CrystalLabel = null;
		m_TreasureLabel = null;
	}
}
