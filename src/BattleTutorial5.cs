/*
 * Defines the eight steps of battle tutorial 5, using the same per-step pattern as the other
 * tutorials, with texts from g_tutorialBattle2. Unlike tutorial 2, most steps restrict input
 * through m_ButtonLimit. That limit only becomes m_CurButtonLimit when the step's messages are
 * finished; until then it stays Wait. Each case also sets m_bLocation explicitly, and the default
 * case, reached after Tutorial5_8, changes only m_Timing.
 */
using UnityEngine;

//　パワーゲージ覚醒からボスイベント
public class BattleTutorial5 : BattleTutorialBase
{
	//	進行状態
	public enum PROGRESS
	{
		Tutorial5_1,
		Tutorial5_2,
		Tutorial5_3,
		Tutorial5_4,
		Tutorial5_5,
		Tutorial5_6,
		Tutorial5_7,
		Tutorial5_8,
	};
	
	public override void SetCurData()
	{
		m_TutorialNum = 5;

		m_TextList.Clear();
		m_ArrowPoint.Clear();
		
		switch( m_nDataNum )
		{
		case (int)PROGRESS.Tutorial5_1:
			m_Timing = TIMING.QuestStart;
			m_TextList.Add( GlobalString.g_tutorialBattle2[0] );
			m_ArrowPoint.Add( ArrowPoint.None );
			m_bArrowAfter = false;
			m_bArrowLeft = false;
			// The battle-start button becomes the only allowed input once this message has been
			// read.
			m_ButtonLimit = ButtonLimit.GoBattle;
			m_bSpecial = false;
			m_bLocation = false;
			break;
		case (int)PROGRESS.Tutorial5_2:
			m_Timing = TIMING.BattleStart;
			m_TextList.Add( GlobalString.g_tutorialBattle2[1] );
			m_TextList.Add( GlobalString.g_tutorialBattle2[2] );
			m_TextList.Add( GlobalString.g_tutorialBattle2[3] );
			m_TextList.Add( GlobalString.g_tutorialBattle2[4] );
			// Four texts with four arrows: the first text shows no arrow, and the next three point
			// at the AP gauge.
			m_ArrowPoint.Add( ArrowPoint.None );
			m_ArrowPoint.Add( ArrowPoint.APGauge );
			m_ArrowPoint.Add( ArrowPoint.APGauge );
			m_ArrowPoint.Add( ArrowPoint.APGauge );
			m_bArrowAfter = false;
			m_bArrowLeft = false;
			m_ButtonLimit = ButtonLimit.None;
			// Makes NextMsg call SceneBattleQuest.TutorialSetting after the last of these four
			// messages.
			m_bSpecial = true;
			m_bLocation = false;
			break;
		case (int)PROGRESS.Tutorial5_3:
			m_Timing = TIMING.APUp;
			m_TextList.Add( GlobalString.g_tutorialBattle2[5] );
			m_ArrowPoint.Add( ArrowPoint.Player1 );
			m_bArrowAfter = true;
			m_bArrowLeft = true;
			m_ButtonLimit = ButtonLimit.Player1;
			m_bSpecial = false;
			m_bLocation = false;
			break;
		case (int)PROGRESS.Tutorial5_4:
			m_Timing = TIMING.PlayerSelect;
			m_TextList.Add( GlobalString.g_tutorialBattle2[6] );
			m_ArrowPoint.Add( ArrowPoint.Enemy1 );
			m_bArrowAfter = true;
			m_bArrowLeft = true;
			m_ButtonLimit = ButtonLimit.Enemy1;
			m_bSpecial = false;
			m_bLocation = false;
			break;
		// No text is added, so OpenWindow places the arrow from index 0 and then calls NextMsg at
		// once. m_nMsgNum becomes 1, which is at least 0, so the step ends immediately, the
		// AbilityOK limit applies, and the arrow stays and bobs because m_bArrowLeft is true.
		case (int)PROGRESS.Tutorial5_5:
			m_Timing = TIMING.EnemySelect;
			m_ArrowPoint.Add( ArrowPoint.AbilityOK );
			m_bArrowAfter = false;
			m_bArrowLeft = true;
			m_ButtonLimit = ButtonLimit.AbilityOK;
			m_bSpecial = false;
			m_bLocation = false;
			break;
		case (int)PROGRESS.Tutorial5_6:
			m_Timing = TIMING.AbilityEnd;
			m_TextList.Add( GlobalString.g_tutorialBattle2[7] );
			m_ArrowPoint.Add( ArrowPoint.None );
			m_bArrowAfter = false;
			m_bArrowLeft = true;
			m_ButtonLimit = ButtonLimit.None;
			m_bSpecial = false;
			m_bLocation = false;
			break;
		case (int)PROGRESS.Tutorial5_7:
			m_Timing = TIMING.BossAttackEnd;
			m_TextList.Add( GlobalString.g_tutorialBattle2[8] );
			// m_bArrowAfter keeps this arrow hidden while the text shows, then NextMsg reveals it
			// and starts the bob.
			m_ArrowPoint.Add( ArrowPoint.Form3 );
			m_bArrowAfter = true;
			m_bArrowLeft = true;
			m_ButtonLimit = ButtonLimit.Form3;
			m_bSpecial = false;
			m_bLocation = false;
			break;
		case (int)PROGRESS.Tutorial5_8:
			m_Timing = TIMING.FormChange;
			m_TextList.Add( GlobalString.g_tutorialBattle2[9] );
			m_TextList.Add( GlobalString.g_tutorialBattle2[10] );
			m_ArrowPoint.Add( ArrowPoint.None );
			m_ArrowPoint.Add( ArrowPoint.None );
			m_bArrowAfter = false;
			m_bArrowLeft = false;
			m_ButtonLimit = ButtonLimit.None;
			m_bSpecial = false;
			// Once set true here, m_bLocation stays true after the step ends, because the default
			// case does not reset it.
			m_bLocation = true;
			break;
		default:
			m_Timing = TIMING.None;
			break;
		}
	}
}
