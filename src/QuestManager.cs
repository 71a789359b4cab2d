/*
 * Builds the list of cell types for a quest and tracks the current cell and how many battle cells
 * have been entered. Initialize fills the list from UserData start info, or with random cells when
 * UserData has no instance, then sets the position from restart data; NextQuest advances it. Index
 * 0 is always TYPE_NONE, so m_nPointCount is one more than the cells read.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary> クエスト管理.
public class QuestManager
{
	#region enum
	/// <summary>_次に行うクエスト.
	public enum	QUEST_TYPE
	{
		TYPE_NONE = 0,			/// <summary>_無し.
		TYPE_BATTLE,			/// <summary>_バトル.
		TYPE_BOSS_BATTLE,		/// <summary>_ボスバトル.
		TYPE_TREASURE,			/// <summary>_宝箱.
		TYPE_MOVE,				/// <summary>_移動.
		TYPE_RAID_BATTLE,		/// <summary>_レイドボスバトル.
		TYPE_END,				/// <summary>_終了.

		MAX_TYPE,				///< 最大値.
	};
	#endregion

	#region variable
	public int 				m_nCurrentPos { get; protected set; }			///< 現在のマスの位置.
	public int				m_nBattleNum { get; protected set; }			///< 次のバトルの位置. 0,1,2,3...

	private int						m_nPointCount = 0;				///< マスの数.
	private int						m_nBattleCount;					///< バトルの数.

	private List<QUEST_TYPE>		m_QuestType	= new List<QUEST_TYPE>();		///< クエストタイプ情報.
	public ModelQuestData.s_UserQuest	m_UserQuest = new ModelQuestData.s_UserQuest();	/// <summary>_クエスト情報.
	public LocalRaidData.s_RaidData		m_RaidData	= new LocalRaidData.s_RaidData();	/// <summary>_レイド情報

	public MasterMonsterData.s_StatusLite[]	m_StatusDatas	= new MasterMonsterData.s_StatusLite[0];
	#endregion

	#region function
	/// <summary>_初期化.
	public void Initialize()
	{
		m_QuestType.Clear();
		if(SingleObject<UserData>.isInstance())
		{
			m_QuestType.Add(QUEST_TYPE.TYPE_NONE);

			// Keys are read as count_1 to count_N, N being the number of entries, so they must run
			// unbroken from 1.
			m_nPointCount	= SingleObject<UserData>.instance.m_BattleQuestStartInfo.info.Count;
			foreach( string	strPrint in SingleObject<UserData>.instance.m_BattleQuestStartInfo.info.Keys)
			{
				Debug.Log("QuestManager.Initialize: " + strPrint);
			}
			m_nBattleCount	= 0;
			m_nBattleNum	= 0;
			for(int nAreaLoop = 0; nAreaLoop < m_nPointCount; nAreaLoop++)
			{
				string	key	= "count_" + (nAreaLoop + 1);

				QUEST_TYPE	type	= SingleObject<UserData>.instance.m_BattleQuestStartInfo.info[key].floor_type;
				m_QuestType.Add(type);
				if(type == QUEST_TYPE.TYPE_BATTLE 
				|| type == QUEST_TYPE.TYPE_BOSS_BATTLE
				|| type == QUEST_TYPE.TYPE_RAID_BATTLE)
				{
					m_nBattleCount++;
				}
			}
			// Counts the leading TYPE_NONE cell; e.g. 3 entries give 4 cells, index 0 to 3.
			m_nPointCount	+=	1;
		}
		else
		{
			// Without UserData, cell 0 is TYPE_NONE, cell 4 is the boss battle and cells 1 to 3
			// are random.
			m_nPointCount	= 5;
			m_nBattleCount	= 0;

			System.Random rand	= new System.Random();
			for(int i = 0;i < m_nPointCount;i++)
			{
				if(i == 0)
				{
					m_QuestType.Add(QUEST_TYPE.TYPE_NONE);
				}
				else if((i+1) == m_nPointCount)
				{
					m_QuestType.Add(QUEST_TYPE.TYPE_BOSS_BATTLE);
					m_nBattleCount++;
				}
				else
				{
					// Values 0 to 6 cover TYPE_NONE to TYPE_END; the cap only blocks plain
					// battles, and plain, boss and raid battles raise the count.
					int new_rand = rand.Next(7);
					if(new_rand == (int)QUEST_TYPE.TYPE_BATTLE)
					{
						if(m_nBattleCount >= 5)		//バトルは最大5回まで
						{
							new_rand = (int)QUEST_TYPE.TYPE_NONE;
						}
					}
					if(new_rand == (int)QUEST_TYPE.TYPE_BATTLE
					|| new_rand == (int)QUEST_TYPE.TYPE_BOSS_BATTLE
					|| new_rand == (int)QUEST_TYPE.TYPE_RAID_BATTLE)
					{
						m_nBattleCount++;
					}
					m_QuestType.Add((QUEST_TYPE)new_rand);
				}
			}
		}

		// A restart resumes at its saved turn, at least 1, and at its saved battle number;
		// otherwise both start at 0.
		m_nCurrentPos	= !BattleQuestManager._RestartQuestData.HasValue ? 0 : Mathf.Max(1, BattleQuestManager._RestartQuestData.Value.turn);
		m_nBattleNum	= !BattleQuestManager._RestartQuestData.HasValue ? 0 : BattleQuestManager._RestartQuestData.Value.battle_turn;
		// Reads the user quest under the shared model lock, opening and closing the model inside
		// it.
		lock(ModelBase.syncObject)
		{
			ModelQuestData classQuestData	= new ModelQuestData(null);
			classQuestData.m_ChangeCreate(true);
			classQuestData.m_Open(null);
			m_UserQuest		= classQuestData.m_GetUserQuest();
			classQuestData.m_Close();
		}
	}

	/// <summary>_マスの数を取得.
	public int GetQuestCount()
	{
		return m_nPointCount;
	}

	/// <summary>_クエストタイプの取得.
	public QUEST_TYPE	GetQuestType(int nIndex)
	{
		// Indexes outside 0 to m_nPointCount-1 give TYPE_NONE.
		if(nIndex >= 0 && nIndex < m_nPointCount)
		{
			return m_QuestType[nIndex];
		}

		return	QUEST_TYPE.TYPE_NONE;
	}
	/// <summary>_現在のクエストタイプの取得.
	public QUEST_TYPE GetCurrentQuestType()
	{
		return m_QuestType[m_nCurrentPos];
	}

	/// <summary>_次のマスへ移動.
	public QUEST_TYPE NextQuest() 
	{
		// For [NONE, BATTLE, TREASURE, BOSS_BATTLE], calls land on cells 1, 2 and 3 with
		// m_nBattleNum 1, 1 and 2, then return TYPE_END with the position left at 4.
		m_nCurrentPos++;
		if(m_nCurrentPos >= m_nPointCount)
		{
			return	QUEST_TYPE.TYPE_END;
		}

		if(m_QuestType[m_nCurrentPos] == QUEST_TYPE.TYPE_BATTLE
		|| m_QuestType[m_nCurrentPos] == QUEST_TYPE.TYPE_BOSS_BATTLE
		|| m_QuestType[m_nCurrentPos] == QUEST_TYPE.TYPE_RAID_BATTLE)
		{
			m_nBattleNum++;
		}

		return m_QuestType[m_nCurrentPos];
	}

	/// <summary>_バトルの数を取得.
	public int GetBattleCount()
	{
		return m_nBattleCount;
	}

	/// <summary>_バトルの現在の位置.
	public int GetBattleNum()
	{
		int		nReturn		= m_nBattleNum;
		// Returns -1 once every battle has been entered, e.g. 2 battles and m_nBattleNum 2.
		if(m_nBattleCount == m_nBattleNum)
		{
			nReturn			= -1;
		}

		return	nReturn;
	}

	/// <summary>_最後のマス？
	public bool IsEndPoint()
	{
		// True on the last cell, e.g. position 3 of 4 cells.
		if(m_nCurrentPos == (m_nPointCount - 1))
		{
			return true;
		}

		return false;
	}

	#endregion
}
