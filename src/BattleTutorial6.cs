/*
 * Defines the three steps of battle tutorial 6, with texts from g_tutorialBattle3, in the same
 * per-step pattern. Every step sets m_bLocation to true. After Tutorial6_3, the default case ends
 * the sequence with TIMING.None.
 */
using UnityEngine;

//　ボスバトル
public class BattleTutorial6 : BattleTutorialBase
{
	//	進行状態
	public enum PROGRESS
	{
		Tutorial6_1,
		Tutorial6_2,
		Tutorial6_3,
	};
	
	public override void SetCurData()
	{
		m_TutorialNum = 6;

		m_TextList.Clear();
		m_ArrowPoint.Clear();
		
		switch( m_nDataNum )
		{
		case (int)PROGRESS.Tutorial6_1:
			// With no text and m_bArrowLeft false, this step ends as soon as QuestStart arrives,
			// hiding window and arrow.
			m_Timing = TIMING.QuestStart;
			m_ArrowPoint.Add( ArrowPoint.None );
			m_bArrowAfter = false;
			m_bArrowLeft = false;
			m_ButtonLimit = ButtonLimit.None;
			m_bSpecial = false;
			m_bLocation = true;
			break;
		case (int)PROGRESS.Tutorial6_2:
			m_Timing = TIMING.BattleStart;
			m_TextList.Add( GlobalString.g_tutorialBattle3[0] );
			m_TextList.Add( GlobalString.g_tutorialBattle3[1] );
			m_TextList.Add( GlobalString.g_tutorialBattle3[2] );
			m_TextList.Add( GlobalString.g_tutorialBattle3[3] );
			m_ArrowPoint.Add( ArrowPoint.None );
			m_ArrowPoint.Add( ArrowPoint.AwakeGauge );
			m_ArrowPoint.Add( ArrowPoint.AwakeGauge );
			m_ArrowPoint.Add( ArrowPoint.AwakeGauge );
			m_bArrowAfter = false;
			m_bArrowLeft = false;
			// After these messages m_CurButtonLimit becomes Wait, the same value it holds while
			// they are shown.
			m_ButtonLimit = ButtonLimit.Wait;
			// NextMsg calls SceneBattleQuest.TutorialSetting after the fourth message.
			m_bSpecial = true;
			m_bLocation = true;
			break;
		case (int)PROGRESS.Tutorial6_3:
			m_Timing = TIMING.AwakeEnd;
			m_TextList.Add( GlobalString.g_tutorialBattle3[4] );
			m_ArrowPoint.Add( ArrowPoint.None );
			m_bArrowAfter = false;
			m_bArrowLeft = false;
			m_ButtonLimit = ButtonLimit.None;
			m_bSpecial = false;
			m_bLocation = true;
			break;
		default:
			m_Timing = TIMING.None;
			break;
		}
	}
}
