using System;
using UnityEngine;

[Serializable]
public class AchievementInfo
{
    [Serializable]
    public struct s_Data
    {
        public int		m_Id;
		public string	m_Name;
		public string	m_Reward;
		public string	m_Detail;
		public string	m_Progress;
		public string	m_ReceiveDate;
		public int		m_ItemType;
		public int		m_ItemCount;
    }

    public NGUIAchievementItem.BUTTON_MODE m_ButtonMode;    // バトン
    public bool m_AchieveGetFlag; // 祈りを受け取ったか
    public s_Data m_AchieveData = new s_Data();             // 祈りの情報


    /// <summary>
    /// An unset receive date reads as the current time. A non-empty date in a format DateTime.Parse
    /// cannot read throws.
    /// </summary>
    public System.DateTime ReceiveTime
    {
        get
        {
            if (m_AchieveData.m_ReceiveDate == null || m_AchieveData.m_ReceiveDate == string.Empty)
                return System.DateTime.Now;

            return System.DateTime.Parse(m_AchieveData.m_ReceiveDate);
        }
    }

    /// <summary>
    /// マスターデータのachieveの情報を返す。
    /// </summary>
    public MasterAchievementData.s_Achieve m_Get_Achieve
    {
        get
        {

            // Each access builds a new MasterAchievementData and runs a query, so repeated reads
            // cost a database hit each time.
            MasterAchievementData achievementData = new MasterAchievementData();
            MasterAchievementData.s_Achieve achievement = achievementData.m_GetAchieveDetail(m_AchieveData.m_Id);

            return achievement;
        }
    }

    /// <summary>
    /// マスターデータのacheieve_bonusの情報を返す
    /// </summary>
    public MasterAchievementData.s_AchieveBonus AchieveBonus
    {
        get
        {
            MasterAchievementData achievementData = new MasterAchievementData();
            MasterAchievementData.s_AchieveBonus achieveBonus = achievementData.m_GetAchieveBonusDetail(m_AchieveData.m_Id);

            return achieveBonus;
        }
    }

	public MasterAchievementData.s_QuestEventBonus QuestEventBonus
	{
		get
		{
			MasterAchievementData achievementData = new MasterAchievementData();
			MasterAchievementData.s_QuestEventBonus questEventBonus = achievementData.m_GetQuestEventBonusDetail(m_AchieveData.m_Id);

			return questEventBonus;
		}
	}
}
