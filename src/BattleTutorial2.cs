/*
 * Defines the five steps of battle tutorial 2 by refilling the base class's per-step fields from
 * m_nDataNum each time SetCurData runs. The base class calls it once from Initialize, and again
 * from NextMsg after a step's last message, once m_nDataNum has been incremented. A step's texts
 * appear when IsCheckStartMsg receives that step's TIMING. Once m_nDataNum passes Tutorial2_5, the
 * default case sets TIMING.None, so no further step opens. m_bLocation is never assigned here, so
 * it keeps the false set by Initialize.
 */
using UnityEngine;

public class BattleTutorial2 : BattleTutorialBase
{
	//	進行状態
	public enum PROGRESS
	{
		Tutorial2_1,
		Tutorial2_2,
		Tutorial2_3,
		Tutorial2_4,
		Tutorial2_5,
	};

	public override void SetCurData()
	{
		// Selects the save key "ExpTutorialResult2" in SaveResult, which g_LoadResult reads for
		// later tutorials.
		m_TutorialNum = 2;

		// Every case only adds, so the lists must be emptied first, or NextMsg would count the
		// previous step's texts too.
		m_TextList.Clear();
		m_ArrowPoint.Clear();

		switch( m_nDataNum )
		{
		case (int)PROGRESS.Tutorial2_1:
			m_Timing = TIMING.QuestStart;
			m_TextList.Add( GlobalString.g_tutorialBattle1[0] );
			m_TextList.Add( GlobalString.g_tutorialBattle1[1] );
			m_TextList.Add( GlobalString.g_tutorialBattle1[2] );
			// Arrows pair with texts by index, because SetArrowPoint reads
			// m_ArrowPoint[m_nMsgNum]: three texts need three arrows.
			m_ArrowPoint.Add( ArrowPoint.BootyPanle );
			m_ArrowPoint.Add( ArrowPoint.PlayerForm );
			m_ArrowPoint.Add( ArrowPoint.GoButton );
			m_bArrowAfter = false;
			m_bArrowLeft = true;
			m_ButtonLimit = ButtonLimit.None;
			m_bSpecial = false;
			break;
		case (int)PROGRESS.Tutorial2_2:
			m_Timing = TIMING.BattleStart;
			m_TextList.Add( GlobalString.g_tutorialBattle1[3] );
			m_ArrowPoint.Add( ArrowPoint.GoButton );
			m_bArrowAfter = true;
			m_bArrowLeft = true;
			m_ButtonLimit = ButtonLimit.None;
			m_bSpecial = false;
			break;
		case (int)PROGRESS.Tutorial2_3:
			m_Timing = TIMING.TreasureFind;
			m_TextList.Add( GlobalString.g_tutorialBattle1[4] );
			m_ArrowPoint.Add( ArrowPoint.None );
			// With m_bArrowLeft false, NextMsg hides both arrow and window after this step's
			// message.
			m_bArrowAfter = false;
			m_bArrowLeft = false;
			m_ButtonLimit = ButtonLimit.None;
			m_bSpecial = false;
			break;
		case (int)PROGRESS.Tutorial2_4:
			m_Timing = TIMING.TreasureGet;
			m_TextList.Add( GlobalString.g_tutorialBattle1[5] );
			m_ArrowPoint.Add( ArrowPoint.GoButton );
			m_bArrowAfter = true;
			m_bArrowLeft = true;
			m_ButtonLimit = ButtonLimit.None;
			m_bSpecial = false;
			break;
		case (int)PROGRESS.Tutorial2_5:
			m_Timing = TIMING.BattleStart;
			m_TextList.Add( GlobalString.g_tutorialBattle1[6] );
			m_ArrowPoint.Add( ArrowPoint.None );
			m_bArrowAfter = false;
			m_bArrowLeft = false;
			m_ButtonLimit = ButtonLimit.None;
			m_bSpecial = false;
			break;
		default:
			m_Timing = TIMING.None;
			break;
		}
	}
}
