/*
 * Fills one quest row with its name, action point cost and battle count. It decides the clear and
 * NEW marks from SocialHelper's progress history and the quest-viewed flag stored in
 * SystemPlayerPrefs.
 */
using UnityEngine;
using System;

[System.Serializable]
public class NGUIQuestListItemBase : MonoBehaviour 
{

    /// <summary>The quest_id.</summary>
    public int quest_id;
    /// <summary>題名.</summary>
    public UILabel name;
    /// <summary>体力カウント.</summary>
    public UILabel action_cound;
    /// <summary>戦闘カウント.</summary>
	public UILabel battle_count;
    /// <summary>The m_new.</summary>
    public UISprite m_new;
    /// <summary>The m_clear.</summary>
    public UISprite m_clear;

	public void m_SetParam(MasterQuestData.s_Quest _quest)
	{
		SocialHelper socialHelper = SingleObject<SocialHelper>.instance;
		SystemPlayerPrefs systemPlayerPrefs = SingleObject<SystemPlayerPrefs>.instance;
		quest_id		 = _quest.id;
		name.text		 = _quest.name;
		action_cound.text= _quest.use_action_point.ToString();
		battle_count.text= _quest.battle_count.ToString();

		//クリア状態
		if (socialHelper.m_ProgressHistory.ContainsKey (_quest.id))
		{	
			DebugManager.G_SetDebugWarning("_quest : " + _quest.id + " / " + socialHelper.m_ProgressHistory[_quest.id]);
			// A non-zero progress entry means cleared: the clear mark is shown and the NEW mark
			// hidden.
			if (socialHelper.m_ProgressHistory[_quest.id] != 0)
			{	
				m_clear.gameObject.SetActiveRecursively (true);
				m_new.gameObject.SetActiveRecursively (false);
			}
			else
			{
				m_clear.gameObject.SetActiveRecursively (false);
				//新規訪問状態
				if (systemPlayerPrefs.m_LoadQuestLook (_quest.id))
				{	
					m_new.gameObject.SetActiveRecursively (false);
				}
				else
				{
					m_new.gameObject.SetActiveRecursively (true);
				}
			}
		}
		else
		{
			// When the quest has no progress entry, only the clear mark is hidden. m_new keeps
			// whatever state an earlier use of this row left.
			m_clear.gameObject.SetActiveRecursively (false);
		}
	}

	/// <summary>
	/// アクティブ設定.
	/// </summary>
	/// <param name="_active">If set to <c>true</c> _active.</param>
	public void active(bool _active)
	{	
		// Hides each of the five widgets.
		name.gameObject.SetActiveRecursively		(false);
		action_cound.gameObject.SetActiveRecursively(false);
		battle_count.gameObject.SetActiveRecursively(false);
		m_new.gameObject.SetActiveRecursively	  	(false);
		m_clear.gameObject.SetActiveRecursively	  	(false);
	}

	private void OnDestroy()
	{
		name = null;
		action_cound = null;
		battle_count = null;
		m_new = null;
		m_clear = null;
	}
}
