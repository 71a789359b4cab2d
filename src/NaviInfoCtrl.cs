/*
 * Chooses one navigation hint for a battle scene. At each battle timing, CheckMsg runs condition
 * checks against the scene's formations, the formation view and the morale singleton, and keeps
 * each message whose threshold passes a single random roll. It then writes one kept message at
 * random into the label. State carries across calls: the enemy formation and morale seen at the
 * end of the previous CheckMsg, plus one-shot flags for the awake and morale-threshold messages.
 * Initialize must run first to hand over the scene and clear the flags, and DispNaviInfo is a
 * coroutine that slides the panel in and out and then hides it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NaviInfoCtrl : MonoBehaviour
{
	public NGUISlideAnim            m_SlideAnim;
	public UILabel	m_Text;
	/// <summary>
	/// Set by Initialize; CheckMsg dereferences it without a null check, so CheckMsg before
	/// Initialize throws a NullReferenceException.
	/// </summary>
	SceneBattleQuest m_SceneBattleQuest = null;
	/// <summary>
	/// Enemy formation selection recorded at the end of each CheckMsg; the attack and defence
	/// change checks compare the current selection against it, so they see changes since the
	/// previous call.
	/// </summary>
	int m_EnemyFormType = 0;
	/// <summary>
	/// Morale snapshot from the end of the previous CheckMsg, which IsMoralDown compares against.
	/// </summary>
	float m_Moral = 0.0f;
	public enum TIMING
	{
		BATTLE_START,
		BATTLE_WAIT,
		BATTLE_END,
	}
	/// <summary>
	/// Latch for IsMoralOver: set on crossing the threshold and cleared when the rate falls back
	/// below it, so the message is offered once per crossing.
	/// </summary>
	private bool m_bMoralOver80;
	/// <summary>
	/// Latch for IsAwake; only Initialize clears it, so the awake message is offered at most once
	/// per Initialize.
	/// </summary>
	private bool m_bAwake;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void Initialize( SceneBattleQuest sceneBattleQ )
	{
		m_SceneBattleQuest = sceneBattleQ;
		gameObject.SetActiveRecursively( false );
		m_bMoralOver80 = false;
		m_bAwake = false;

	}

	public void CheckMsg( TIMING timing )
	{
		// In a tutorial nothing is checked, and m_EnemyFormType and m_Moral are not refreshed
		// either.
		if( m_SceneBattleQuest.m_BattleTutorial != null )
		{
			return;
		}


		// One roll from 0 to 99 serves every check in this call, so a roll of 15 passes all the "<
		// 20" and "< 30" tests but not "< 10". Each Is check runs before its roll is tested, so
		// IsAwake and IsMoralOver set their latch even when the roll drops the message.
		System.Random myRandom = new System.Random();
		int nCheck = myRandom.Next( 0, 100 );
		List<string> msg = new List<string>();
		switch( timing )
		{
		case TIMING.BATTLE_START:
			if( IsEnemyAttrSame() == true )			//	敵チームが同じ属性
			{
				if( nCheck < 10 )
				{
					msg.Add( "敵チームが同じ属性（仮）" );
				}
			}
			if( IsOutRange() == true )
			{
				if( nCheck < 20 )
				{
					msg.Add( "味方に攻撃レンジがあっていないモンスターがいる（仮）" );
				}
			}
			break;

		case TIMING.BATTLE_WAIT:
			if( IsEnemyChangeFormAttack() == true )
			{
				if( nCheck < 20 )
				{
					msg.Add( "敵が陣形タイプを攻撃に変えた（仮）" );
				}
			}
			if( IsEnemyChangeFormDefence() == true )
			{
				if( nCheck < 20 )
				{
					msg.Add( "敵が陣形タイプを防御に変えた（仮）" );
				}
			}
			if( IsDyingMonster( m_SceneBattleQuest.m_EnemryFormationCtrl ) == true )
			{
				if( nCheck < 20 )
				{
					msg.Add( "敵に瀕死のモンスターがいる（仮）" );
				}
			}
			if( IsBossOver2() == true )
			{
				if( nCheck < 20 )
				{
					msg.Add( "ボスが２体いる（仮）" );
				}
			}
			if( IsDyingMonster( m_SceneBattleQuest.m_PlayerFormationCtrl ) == true )
			{
				if( nCheck < 20 )
				{
					msg.Add( "瀕死の味方がいる（仮）" );
				}
			}
			if( IsAwake() == true )
			{
				// The bound is 100, so the roll always passes here and the awake message is always
				// offered when IsAwake fires.
				if( nCheck < 100 )
				{
					msg.Add( "エースが覚醒した（仮）" );
				}
			}
			if( IsMoralOver( 80.0f ) == true )
			{
				if( nCheck < 30 )
				{
					msg.Add( "士気が８０％に到達（仮）" );
				}
			}
			if( IsMoralDown() == true )
			{
				if( nCheck < 20 )
				{
					msg.Add( "士気が減った（仮）" );
				}
			}
			break;

		case TIMING.BATTLE_END:
			if( IsAwake() == true )
			{
				if( nCheck < 30 )
				{
					msg.Add( "エースが覚醒した（仮）" );
				}
			}
			if( IsMoralOver( 80.0f ) == true )
			{
				if( nCheck < 30 )
				{
					msg.Add( "士気が８０％に到達（仮）" );
				}
			}
			break;
		}
		// Recorded after the checks so that the next call compares against this call's selection.
		m_EnemyFormType = m_SceneBattleQuest.m_FormationViewCtrl.m_nEnemySelectForm;


		if( msg.Count > 0 )
		{
			// UnityEngine.Random.Range with int arguments excludes the upper bound, giving an
			// index from 0 to Count-1. With no messages, the label keeps its previous text.
			nCheck = Random.Range( 0 , msg.Count );			//	ランダムにピックアップ
			m_Text.text = msg[nCheck];			//	ランダムに追加
		}
		m_Moral = SingleObject<BattleQuestManager>.instance._Morale;
		return;

	}

	/// <summary>
	/// Polls each frame until NGUISlideAnim moves m_AnimAction to Inend, holds for one second, then
	/// polls again until it reaches End before hiding the object.
	/// </summary>
	IEnumerator DispNaviInfo()
	{
		m_SlideAnim.m_AnimAction     = e_AnimAction.In;
		while( m_SlideAnim.m_AnimAction != e_AnimAction.Inend )
		{
			yield return 0;
		}
		yield return new WaitForSeconds(1.0f);
		m_SlideAnim.m_AnimAction     = e_AnimAction.Out;
		while( m_SlideAnim.m_AnimAction != e_AnimAction.End )
		{
			yield return 0;
		}
		gameObject.SetActiveRecursively( false );
		
		
	}

	/// <summary>
	/// A nType of 0 means no type has been seen yet. Units with no m_Monster are skipped, and if the
	/// first unit's type_id is 0 the next unit becomes the reference instead. An empty
	/// array returns true.
	/// </summary>
	bool IsEnemyAttrSame()
	{
		bool bRet = true;

		int nType = 0;
		// Example: type_ids 3, 3, 5 return false at the third unit; 0, 4, 4 take 4 as the
		// reference and return true.
		foreach( UnitCtrl uctrl in m_SceneBattleQuest.m_EnemryFormationCtrl.m_UnitArray )
		{
			if( nType == 0 && uctrl.m_Monster )
			{
				nType = uctrl.m_Monster._Status.data.type_id;
			}
			else if( uctrl.m_Monster && nType != uctrl.m_Monster._Status.data.type_id )
			{
				bRet = false;
				break;
			}
		}
		return bRet;
	}

	bool IsOutRange()
	{
		// Always true, so at BATTLE_START the range message is offered whenever the roll is below
		// 20.
		bool bRet = true;

		return bRet;
	}

	bool IsEnemyChangeFormAttack()
	{
		// True only when the selection changed since the last CheckMsg and the new value is 1; the
		// defence check does the same for 2, so at most one of the two fires per call.
		if( m_EnemyFormType != m_SceneBattleQuest.m_FormationViewCtrl.m_nEnemySelectForm )
		{
			if( m_SceneBattleQuest.m_FormationViewCtrl.m_nEnemySelectForm == 1 )
			{
				return true;
			}
		}
		return false;
	}

	bool IsEnemyChangeFormDefence()
	{
		if( m_EnemyFormType != m_SceneBattleQuest.m_FormationViewCtrl.m_nEnemySelectForm )
		{
			if( m_SceneBattleQuest.m_FormationViewCtrl.m_nEnemySelectForm == 2 )
			{
				return true;
			}
		}
		return false;
	}

	bool IsDyingMonster( FormationCtrl formCtrl )
	{
		foreach( UnitCtrl uctrl in  formCtrl.m_UnitArray )
		{
			if( uctrl.m_Monster && uctrl.m_Monster._InGame == true )
			{
				// The threshold is DyingAnimationPercent times _LIMIT, truncated to int: 0.2 of
				// 1000 is 200, so a life of 200 or less counts. Units without a monster or not
				// _InGame are skipped, and the first match returns.
				if( uctrl.m_Monster._LIFE <= (int)( SingleObject<BattleQuestParameter>.instance.DyingAnimationPercent * uctrl.m_Monster._LIMIT ) )
			{
					return true;
				}
			}
		}
		return false;
	}

	bool IsBossOver2()
	{
		int nCount = 0;
		foreach( UnitCtrl uctrl in m_SceneBattleQuest.m_EnemryFormationCtrl.m_UnitArray )
		{
			if( uctrl.m_Monster && uctrl.m_Monster._Status.isBoss == true )
			{
				nCount++;
			}
		}
		return nCount >= 2;
	}

	bool IsAwake()
	{
		// Fires on the first call that sees morale at or above MaxMorale. BATTLE_WAIT and
		// BATTLE_END share the latch, so whichever sees it first gets the message.
		if( m_bAwake == false &&
			SingleObject<BattleQuestManager>.instance._Morale >= SingleObject<BattleQuestParameter>.instance.MaxMorale )
		{
			m_bAwake = true;
			return true;
		}
		return false;
	}

	bool IsMoralOver( float nRate )
	{
		// Morale as a percentage of MaxMorale: 85 of 100 gives 85. Example with 80: reaching 85
		// returns true once, dropping to 70 re-arms it, and climbing to 82 returns true again.
		float fRate	= 	( SingleObject<BattleQuestManager>.instance._Morale / SingleObject<BattleQuestParameter>.instance.MaxMorale ) * 100.0f;
		if( m_bMoralOver80 == true )
		{
			if( fRate < nRate )
			{
				m_bMoralOver80 = false;		//	次に超えたら、またメッセージを出す
			}
		}
		else
		{
			if( fRate >= nRate )
			{
				m_bMoralOver80 = true;		//	ずっと出さない
				return true;
			}
		}
		return false;
	}

	bool IsMoralDown()
	{
		// Any fall since the previous CheckMsg's snapshot counts, however small.
		if( m_Moral > SingleObject<BattleQuestManager>.instance._Morale )
		{
			return true;
		}
		return false;
	}

	void	OnDestroy()
	{
		m_SlideAnim		=	null;
		m_Text			=	null;

		m_SceneBattleQuest = null;
	}

}
