/*
 * Fills one bonus detail panel from an NGUIBonusFormationImage. It first clears every formation
 * slot sprite, then marks the leader slot as the player and the other occupied slots as monsters.
 * After that it writes the formation name, the optional detail text, the requirement line and a
 * progress label. Progress counts the ids whose flag is true in SocialHelper's
 * m_MonsterBookContainer, filters them by the bonus race through MasterMonsterData, and caps the
 * result at the required number.
 */
#pragma warning disable 0219
using UnityEngine;
using System.Collections.Generic; //Dictionary
#pragma warning restore 0219

/// <summary>
/// NGUIボーナス詳細
/// </summary>
public class NGUIBonusDetail : MonoBehaviour {
	//明細で表示する陣形の画像
	public List<UISprite> m_FormationObject;
	//陣形の名前
	public UILabel m_FormationName;
	//陣形の名前
	public UILabel m_FormationDetail;
	//陣形の名前
	public UILabel m_ReleaseInfo;
	//下のゲージ文章
	public UILabel m_AchievementLabel;

	/// <summary>
	/// データ登録処理
	/// </summary>
	public void SetData(NGUIBonusFormationImage bonusFormImage)
	{
         //男前BookParent
       MasterMonsterData m_MasterMonsterData = new MasterMonsterData();

        ManagerFormationStatus formationStatus = bonusFormImage.FormationStatus;
        MasterFormationBookBonusData.s_FormationBonus bonusData = bonusFormImage.BonusData;
        
        //とりあえず全部透明にしておく
		for (int index = 0; index < m_FormationObject.Count; ++index)
		{
			// Every slot is reset to the empty image first, so slots left over from a previous
			// formation do not stay visible.
			NGUIHelper.g_SetFormationImage(m_FormationObject[index],e_FormationImageType.None);
        }

        //作る陣形の中の男前をおく
		foreach (MasterFormationData.s_Position positionData in formationStatus.m_Position)
        {
			if (formationStatus.m_Formation.leader_position == positionData.position)
            {
				// Positions are 1-based, so position p uses m_FormationObject[p - 1]. The list
				// must therefore have at least as many sprites as the highest position used.
				NGUIHelper.g_SetFormationImage(m_FormationObject[positionData.position - 1],e_FormationImageType.Player);
            }
            else
            {
				NGUIHelper.g_SetFormationImage(m_FormationObject[positionData.position - 1],e_FormationImageType.Monster);
            }
        }
        
        //陣形名
		m_FormationName.text	= formationStatus.m_Formation.name;
		//詳細
		if (m_FormationDetail != null)
		{
			m_FormationDetail.text	= formationStatus.m_Formation.detail;
		}

		//ボーナスの開放情報
		m_ReleaseInfo.text = string.Format("所需{0}寵物{1}隻", m_MasterMonsterData.m_GetRaceName(bonusData.monster_race_id), bonusData.bonus_num);

		List<int> hasMonstersId = new List<int>();
		//(SocialHelper).m_MonsterBookContainer の key が table の id
		//value が有無の bool値 としての格納方法になっているので、
		//キーだけとって、有無で判定するしかない
		foreach(KeyValuePair<int,bool> hasData in SingleObject<SocialHelper>.instance.m_MonsterBookContainer)
		{
			//もってる
			if(hasData.Value)
			{
				hasMonstersId.Add(hasData.Key);
			}
		}

		// Only ids flagged true reach this count, so entries stored with false are treated as not
		// owned.
		int achievementNum = m_MasterMonsterData.m_GetCountByMonsterIdsAndRace(hasMonstersId, bonusData.monster_race_id);

		// Caps the shown count at the requirement. For example, owning 7 of a required 5 shows
		// "5/5", while owning 3 shows "3/5".
		int currentMonsterNum = achievementNum > bonusData.bonus_num ? bonusData.bonus_num : achievementNum;
		
		m_AchievementLabel.text = string.Format("{0}/{1}", currentMonsterNum, bonusData.bonus_num);
	}

	private void OnDestroy()
	{
		m_FormationObject.Clear();
		m_FormationName = null;
		m_FormationDetail = null;
		m_ReleaseInfo = null;
		m_AchievementLabel = null;
	}
}
