/*
 * Runs the window where the player confirms an ability and, where needed, picks its target.
 * OpenInput chooses the shared panel or the self panel from the ability's target type, fills the
 * labels, creates the caster icon and builds parallel lists of affected cells and effect levels
 * from the master ability data. Update moves the state to OPENED once the slide-in reports Inend,
 * and only then turns on the buttons. SetTarget highlights the range on the matching formation;
 * ClickOK commits the target and ClickCancel backs out. Both slide the panel out, and
 * EndWaitWindow then deactivates it. Setup must run before OpenInput, because OpenInput uses the
 * formation controllers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//////////////////////////////////////////////////////////
/// 
/// 管理クラス
/// 
//////////////////////////////////////////////////////////
public class AbilityInputCtrl : MonoBehaviour
{
	/// <summary>
	/// The state runs CLOSE, then OPEN_WAIT (sliding in), then OPENED, then CLOSE_WAIT (sliding
	/// out), then back to CLOSE.
	/// </summary>
	private enum STATE
	{
		CLOSE=0,
		OPEN_WAIT,
		OPENED,
		CLOSE_WAIT,
	}
	private enum TARGET_TYPE
	{
		PLAYER=0,	// プレイヤーを対象
		ENEMY,		// 敵を対象
		SELF,		// 自分を対象
	}
	/// <summary>
	/// Start x passed to the shared panel's Initialize: -162.5 for enemy-targeted abilities and
	/// 162.5 for friend-targeted ones.
	/// </summary>
	private const float	AttackPosX = -163.0f + 0.5f;
	private const float	HealPosX = 163.0f - 0.5f;

	public NGUISlideAnim	m_SlideAnim;		// スライドアニメ
	public NGUISlideAnim	m_SlideAnimSelf;	// スライドアニメ
	public GameObject		m_AttackMark;		// 攻撃マーク
	public GameObject		m_HealMark;			// 回復マーク
	public UILabel			m_AbilityName;		// 能力名
	public UILabel			m_AbilityComment;	// 能力のコメント
	public UILabel			m_Cost;				// 費用
	public UILabel			m_AbilityNameSelf;		// 能力名
	public UILabel			m_AbilityCommentSelf;	// 能力のコメント
	public UILabel			m_CostSelf;			// 費用
	public SceneBattleQuest m_SceneBattleQuest;	// バトルクエストのシーン情報参照用
	public UISprite			m_OKButton;			// OK
	public Transform		m_IconParent;		// アイコン親
	public Transform		m_IconParentSelf;	// アイコン親
	public BoxCollider		m_CancelBoxCollider;// キャンセルコライダー
	public BoxCollider		m_OKBoxCollider;	// OKコライダー

	private FormationCtrl	m_PlayerFormationCtrl;// プレイヤーの編成
	private FormationCtrl	m_EnemyFormationCtrl;// エネミーの編成

	private UnitCtrl		m_UnitCtrl;			// スキル発動するユニット
	private UnitCtrl		m_TargetUnit = null;// スキル効果対象ユニット
	private GameObject		m_IconObject;		// アイコンオブジェクト（消去用で保持）
	
	private NGUISlideAnim	m_CurSlideAnim;		// 入出に使用したアニメ
	/// <summary>
	/// Both flags are stored so Update can apply them to the colliders only once the window is
	/// fully open.
	/// </summary>
	private bool			m_bCancelEnable;	// キャンセル許可
	private bool			m_bOkEnable = true;	// OK許可

	private STATE			m_State;			// 現在の状態
	private	TARGET_TYPE		m_TargetType;		// 使用する対象を格納
	private List<int>		m_TargetPointList = new List<int>();	// 効果の発生するマス
	private List<int>		m_TargetLevelList = new List<int>();	// 効果の発生するマスの効果度
	/// <summary>
	/// 開始
	/// </summary>
	private void Start()
	{
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		// In CLOSE the first test fails, so m_CurSlideAnim is not read before OpenInput has set
		// it.
		if (( m_State == STATE.OPEN_WAIT )&&
		    ( m_CurSlideAnim.AnimAction == e_AnimAction.Inend ))
		{
			m_State = STATE.OPENED;

			if( m_bCancelEnable )
			{
				m_CancelBoxCollider.enabled = true;
			}
			m_OKBoxCollider.enabled = m_bOkEnable;
		}
	}

	/// <summary>
	/// 制御に必要な情報を保持する
	/// </summary>
	/// <param name="playerCtrl"></param>
	/// <param name="enemyCtrl"></param>
	public void Setup( FormationCtrl playerCtrl, FormationCtrl enemyCtrl )
	{
		m_PlayerFormationCtrl = playerCtrl;
		m_EnemyFormationCtrl = enemyCtrl;
	}

	/// <summary>
	/// 入力を開始する
	/// </summary>
	public void OpenInput( UnitCtrl unit )
	{
		DebugManager.G_SetDebugLog ("AbiInputOpen");

		m_State = STATE.OPEN_WAIT;
		m_UnitCtrl = unit;
		m_TargetUnit = null;
		gameObject.SetActiveRecursively(true);

		m_bCancelEnable = true;
		// Both colliders start disabled. EnableOKButton sets the OK collider directly, so in the
		// Mine case the OK collider is already on during the slide-in.
		m_CancelBoxCollider.enabled = false;
		m_OKBoxCollider.enabled = false;
		NGUISlideAnim currentSlide = m_SlideAnim;
		Transform currentIconParent = m_IconParent;
		// Enemy and Friend use the shared panel and turn on unit picking on the enemy or player
		// formation, with OK grayed out. Mine uses the self panel, targets the caster at once and
		// enables OK.
		switch ( unit.m_Monster._UseAbilityTarget )
		{
		case e_AbilityTargetType.Enemy:
			m_SlideAnim.gameObject.SetActiveRecursively(true);
			m_SlideAnimSelf.gameObject.SetActiveRecursively(false);

			m_TargetType = TARGET_TYPE.ENEMY;
			m_AttackMark.SetActiveRecursively(true);
			m_HealMark.SetActiveRecursively(false);
			m_SlideAnim.Initialize( 0.0f, false, AttackPosX );
			EnableOKButton(false);
			m_EnemyFormationCtrl.SetEnableChoice( true );
			break;
		case e_AbilityTargetType.Friend:
			m_SlideAnim.gameObject.SetActiveRecursively(true);
			m_SlideAnimSelf.gameObject.SetActiveRecursively(false);

			m_TargetType = TARGET_TYPE.PLAYER;
			m_AttackMark.SetActiveRecursively(false);
			m_HealMark.SetActiveRecursively(true);
			m_SlideAnim.Initialize( 0.0f, false, HealPosX );
			EnableOKButton(false);
			m_PlayerFormationCtrl.SetEnableChoice( true );
			break;
		case e_AbilityTargetType.Mine:
			m_SlideAnim.gameObject.SetActiveRecursively(false);
			m_SlideAnimSelf.gameObject.SetActiveRecursively(true);
		
			m_TargetType = TARGET_TYPE.SELF;
			m_SlideAnimSelf.Initialize( 0.0f, false, 0.0f );

			EnableOKButton(true);
			m_TargetUnit = unit;
			currentSlide = m_SlideAnimSelf;
			currentIconParent = m_IconParentSelf;
			
			break;
		}


		if (currentSlide == m_SlideAnim)
		{
			m_AbilityName.text = unit.m_Monster._Status.data.ability_name;
			m_AbilityComment.text = unit.m_Monster._Status.data.ability_detail;
			// The cost label shows the ability interval.
			m_Cost.text = unit.m_Monster._Status.ability_interval.ToString();
		}
		else
		{
			m_AbilityNameSelf.text = unit.m_Monster._Status.data.ability_name;
			m_AbilityCommentSelf.text = unit.m_Monster._Status.data.ability_detail;
			m_CostSelf.text = unit.m_Monster._Status.ability_interval.ToString();
		}
		
		// スライド開始
		currentSlide.AnimAction = e_AnimAction.In;
		m_CurSlideAnim = currentSlide;

		// アイコン生成
		m_IconObject = unit.CreateIconObject();
		m_IconObject.transform.parent = currentIconParent;
		Vector3 pos = new Vector3( 0, 0, 0 );
		m_IconObject.transform.localPosition = pos;
		UISprite iconSprite = m_IconObject.GetComponent<UISprite>();
		iconSprite.MakePixelPerfect();
		// Only the Friend case mirrors the icon horizontally.
		if( unit.m_Monster._UseAbilityTarget == e_AbilityTargetType.Friend )
		{
			Vector3 scale = m_IconObject.transform.localScale;
			scale.x *= -1.0f;
			m_IconObject.transform.localScale = scale;			
		}

		MasterMonsterData monsterData = new MasterMonsterData();
		MasterMonsterData.s_Ability abilityData = monsterData.m_GetAbilityData( unit.m_Monster._Status.data.ability_id, unit.m_Monster._Status.data.evolution_stage );
		m_TargetPointList.Clear();
		m_TargetLevelList.Clear();
		// Each range entry adds one cell to both lists at the same index. Correction 100 maps to
		// level 0, 75..99 to level 1, and anything else to level 2; for example, 80 gives 1 and 50
		// gives 2.
		foreach ( MasterMonsterData.s_AbilityRange targetPoint in abilityData.range_data )
		{
			int nPoint = targetPoint.position;
			int nCorrection = targetPoint.correction;
			int nLevel = 2;
			if ( nCorrection == 100 )
			{
				nLevel = 0;
			}
			else if ( nCorrection >= 75 )
			{
				nLevel = 1;
			}
			m_TargetPointList.Add( nPoint );
			m_TargetLevelList.Add( nLevel );
		}
	}

	/// <summary>
	/// OKのボタンを押した
	/// </summary>
	public void ClickOK()
	{
		// Ignored until a target exists. The target is committed to the caster before the scene
		// ends input and UseAbility runs. The highlights and icon are cleared in between, and the
		// state moves to CLOSE_WAIT.
		if ( m_TargetUnit != null )
		{
			m_UnitCtrl.SetUseAbility( m_TargetUnit );
			m_TargetUnit = null;
			m_OKBoxCollider.enabled = false;
			m_CurSlideAnim.AnimAction = e_AnimAction.Out;
			m_SceneBattleQuest.EndAbilityInput();

			m_PlayerFormationCtrl.ClearAbilityTarget();
			m_EnemyFormationCtrl.ClearAbilityTarget();
			Destroy( m_IconObject );
			m_IconObject = null;

			m_SceneBattleQuest.UseAbility();

			m_State = STATE.CLOSE_WAIT;

			StartCoroutine( EndWaitWindow() );
		}
	}

	/// <summary>
	/// キャンセルのボタンを押した
	/// </summary>
	public void ClickCancel()
	{
		// チュートリアル中
		if( m_SceneBattleQuest.isTutorialUseAbility() )
		{
			// During the ability tutorial, cancel does nothing.
			return;
		}

		m_CurSlideAnim.AnimAction = e_AnimAction.Out;
		m_SceneBattleQuest.EndAbilityInput();
		
		m_PlayerFormationCtrl.ClearAbilityTarget();
		m_EnemyFormationCtrl.ClearAbilityTarget();
		// Unlike ClickOK, cancel also forgets the caster and turns off unit picking on both
		// formations.
		m_UnitCtrl = null;
		m_TargetUnit = null;
		Destroy( m_IconObject );
		m_IconObject = null;
		m_PlayerFormationCtrl.SetEnableChoice( false );
		m_EnemyFormationCtrl.SetEnableChoice( false );
		
		m_State = STATE.CLOSE_WAIT;

		StartCoroutine( EndWaitWindow() );
	}

	/// <summary>
	/// 対象となるユニットを指定する
	/// </summary>
	/// <param name="unit"></param>
	/// <returns></returns>
	public bool SetTarget( UnitCtrl unit )
	{
		bool bSet = false;
		// Accepts only a unit on the side matching the target type, so SELF never matches and
		// returns false. Clicking the current target again also returns false and changes nothing.
		if (( unit.m_nType == UnitCtrl.TYPE.PLAYER )&&
		    ( m_TargetType == TARGET_TYPE.PLAYER ))
		{
			if ( m_TargetUnit != unit )
			{
				m_PlayerFormationCtrl.SetAbilityTarget( unit, m_UnitCtrl, m_TargetPointList, m_TargetLevelList );
				m_TargetUnit = unit;
				EnableOKButton(true);
				bSet = true;
			}
		}
		else if (( unit.m_nType == UnitCtrl.TYPE.ENEMY )&&
		    ( m_TargetType == TARGET_TYPE.ENEMY ))
		{
			if ( m_TargetUnit != unit )
			{
				m_EnemyFormationCtrl.SetAbilityTarget( unit, m_UnitCtrl, m_TargetPointList, m_TargetLevelList );
				m_TargetUnit = unit;
				EnableOKButton(true);
				bSet = true;
			}
		}

		// After a successful pick, further picking is turned off on both formations.
		if ( bSet )
		{
			m_PlayerFormationCtrl.SetEnableChoice( false );
			m_EnemyFormationCtrl.SetEnableChoice( false );
		}
		return bSet;
	}

	/// <summary>
	/// OKボタンの有効・無効
	/// </summary>
	/// <param name="bEnable"></param>
	private void EnableOKButton( bool bEnable )
	{
		if( bEnable )
		{
			m_OKButton.color = Color.white;
		}
		else
		{
			m_OKButton.color = Color.gray;
		}
		// The color, the collider and the remembered flag are kept in step, so Update can restore
		// the collider after opening.
		m_OKBoxCollider.enabled = bEnable;
		m_bOkEnable = bEnable;
	}

	/// <summary>
	/// ウィンドウが完全開いた後にキャンセルにするかをセットする
	/// </summary>
	/// <param name="bEnable"></param>
	public void SetCancelEnable( bool bEnable )
	{
		m_bCancelEnable = bEnable;
		// While still opening, the value is only stored; Update applies it on reaching OPENED.
		if( m_State == STATE.OPENED )
		{
			m_CancelBoxCollider.enabled = bEnable;
		}
	}

	/// <summary>
	/// 入出力演出終了待ち
	/// </summary>
	/// <returns></returns>
	private IEnumerator EndWaitWindow()
	{
		// Waits at least one frame, then until the slide-out reports End, and then 0.1 s more.
		// IsClose stays false until the object is deactivated.
		while ( true )
		{
			yield return 0;
			if ( m_CurSlideAnim.AnimAction == e_AnimAction.End )
			{
				break;
			}
		}
		// 猶予時間
		yield return new WaitForSeconds(0.1f);

		DebugManager.G_SetDebugLog ("AbiInputEnd");

		gameObject.SetActiveRecursively(false);
		m_State = STATE.CLOSE;
	}

	/// <summary>
	/// 開いているか
	/// </summary>
	/// <returns></returns>
	public bool IsOpened()
	{
		if ( m_State == STATE.OPENED )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 開いている途中か
	/// </summary>
	/// <returns></returns>
	public bool IsOpen()
	{
		// True while sliding in as well; IsOpened is true only once the window is fully open.
		if (( m_State == STATE.OPENED )||
		    ( m_State == STATE.OPEN_WAIT ))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 閉じているか
	/// </summary>
	/// <returns></returns>
	public bool IsClose()
	{
		if ( m_State == STATE.CLOSE )
		{
			return true;
		}
		return false;
	}

	//---------------------------------------------------------
	/// <summary>
	/// 破棄
	/// </summary>
	//---------------------------------------------------------
	private void OnDestroy()
	{
		m_SlideAnim = null;
		m_SlideAnimSelf = null;
		m_AttackMark = null;
		m_HealMark = null;
		m_AbilityName = null;
		m_AbilityComment = null;
		m_Cost = null;
		m_AbilityNameSelf = null;
		m_AbilityCommentSelf = null;
		m_CostSelf = null;
		m_SceneBattleQuest = null;
		m_OKButton = null;
		m_IconParent = null;
		m_IconParentSelf = null;
		m_CancelBoxCollider = null;
		m_OKBoxCollider = null;
	
		m_PlayerFormationCtrl = null;
		m_EnemyFormationCtrl = null;

		m_UnitCtrl = null;
		m_TargetUnit = null;
		m_IconObject = null;
		m_CurSlideAnim = null;
		m_TargetPointList.Clear();
		m_TargetLevelList.Clear();
	}
}
