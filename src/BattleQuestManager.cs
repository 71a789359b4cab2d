/*
 * Runs a turn-based battle quest in a Unity scene as a singleton component. It holds the player's
 * monster list, the current floor's quest object, both ability gauges, morale and the raid turn
 * counter. LocalInitialize places the monsters and, when restart data exists, restores the floor,
 * gauge, location and morale; Update then steps the quest each frame, collects drops and fires
 * pending attack and awakening callbacks once every monster and quest object is idle.
 * CallBattleAttack installs the attack enumerator, and AttackNext steps it; when it ends, the turn
 * closes with gauge, morale, state updates and a save. CallNextFloor builds the enemy team from
 * the quest start info and swaps in the quest object for the floor type.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

/// <summary>バトル制御クラス</summary>
public partial class BattleQuestManager : SingleObject<BattleQuestManager>
{
#region const
	/// <summary>
	/// Track name that LocalInitialize appends to "Sounds/BGM/" when the battle starts.
	/// </summary>
	const string GAME_BGM = "BGM003";

	/// <summary>
	/// Bit tested against a boss formation's monster_boss_flag; any non-zero AND marks the status
	/// as a boss, e.g. a flag of 3 gives 3 &amp; 1 = 1.
	/// </summary>
	const int BOSS_MASK = 1;
	const int EVENT_MASK = 2;
#endregion

#region delegate and IEnumerator

	/// <summary>ListData用デリゲート</summary>
	public delegate bool IsCallBack();

	/// <summary>主にクエスト変更用デリゲート</summary>
	public delegate void CallBack();

	/// <summary>デリゲート(引数有り)</summary>
	public delegate void InObjectCallBack( object _object );

	/// <summary>
	/// Matches CallNextQuest, which m_GetCacheEnemyTeam calls back once the enemy team is built, so
	/// the quest switch always follows enemy creation.
	/// </summary>
	delegate void NextQuestCall( int part, int currentQuest, params BattleQuestArrangeBase[] ArrangeObjects );

#endregion

#region class

#region GlobalState
	/// <summary>グローバルステート</summary>
	public class GlobalState
	{
		/// <summary>リーダーのスタート</summary>
		public bool LeaderStart;

		/// <summary>ロケーションID</summary>
		public int LocationID;

		public GlobalState() { }
		/// <summary>
		/// Joins the two fields with '^' in a fixed order that Deserialize reads back; LeaderStart
		/// true and LocationID 2 give "True^2".
		/// </summary>
		public string Serialize()
		{
			string[] param = new string[]
			{
					LeaderStart.ToString(),
					LocationID.ToString()
			};

			return string.Join( "^", param );
		}

		/// <summary>
		/// Tolerates short or bad input: an empty first field leaves LeaderStart as it was, a
		/// missing second field leaves LocationID as it was, and values that fail to parse fall
		/// back to false and 0.
		/// </summary>
		public void Deserialize( string code )
		{
			// Split returns at least one element for any string, so param[0] can be read without a
			// length check.
			string[] param = code.Split( '^' );

			if( !string.IsNullOrEmpty( param[0] ) && !bool.TryParse( param[0], out LeaderStart ) )
				LeaderStart = false;

			if( 1 < param.Length && !int.TryParse( param[1], out LocationID ) )
				LocationID = 0;
		}
	}
#endregion

#region RaidResultContents
	/// <summary>
	/// Pairs a raid boss with its part objects for the raid result.
	/// </summary>
	public class RaidResultContents
	{
		public BattleQuestRaidBoss boss;
		public BattleQuestRaidParts[] parts;
	}
#endregion

#endregion

#region field
	/// <summary>自軍のMonster</summary>
	public List<BattleQuestMonster> _MineMonsters = new List<BattleQuestMonster>() { };

	/// <summary>
	/// Set in LocalInitialize to the monster whose rank is Player; while it is null, gauge gain,
	/// revive and repair steps are skipped, and _AbilityGauge reads 0 while it is null or dead.
	/// </summary>
	public BattleQuestMonster _PlayerData;

	/// <summary>リーダーモンスター</summary>
	public BattleQuestMonster _LeaderMonster;

	/// <summary>覚醒モンスター</summary>
	public BattleQuestMonster _AwakeningMonster;

	/// <summary>覚醒のためのコールバック</summary>
	private CallBack _AwakeningCall;

	/// <summary>ドロップアイテム</summary>
	private List<BattleQuestTreasureBox> _DropItems = new List<BattleQuestTreasureBox>() { };

	/// <summary>
	/// Starts as BattleQuestNone in LocalInitialize and is replaced per floor by CallNextQuest;
	/// OnDestroy sets it to null, which is why most readers below check for null.
	/// </summary>
	private BattleQuestBase _Quest;

	/// <summary>
	/// Parent of the instantiated enemy objects; m_GetCacheEnemyTeam destroys its children before
	/// building each new team.
	/// </summary>
	private GameObject _FloorEnemy;

	/// <summary>ゲーム開始のフラグ</summary>
	private bool _GameStart;
	/// <summary>
	/// While true, Update does nothing and LocalInitialize waits; CallNextFloor sets it and
	/// m_GetCacheEnemyTeam clears it at its end.
	/// </summary>
	public bool _SorcialSwitch;

	public bool _isRaidBattle
	{
		get
		{
			return _Quest != null && _Quest._Part == QuestManager.QUEST_TYPE.TYPE_RAID_BATTLE;
		}
	}
	/// <summary>
	/// Reports failure only when a manager instance exists, the current quest is a raid, and the
	/// shared raid turn counter has dropped below zero.
	/// </summary>
	public static bool _isRaidBattleFailed
	{
		get
		{
			return SingleObject<BattleQuestManager>.isInstance() && SingleObject<BattleQuestManager>.instance._isRaidBattle && _LocalRaidData.turn < 0;
		}
	}
	/// <summary>
	/// Starts true so the floor-end tidy-up in Update has nothing to do before the first battle
	/// floor; CallNextQuest sets it false for battle and raid floors, and Update sets it true after
	/// running the tidy-up once.
	/// </summary>
	bool _FloorEnd = true;
	/// <summary>
	/// Makes StartRaidAbilityCheck run its opening ability check only once per raid floor;
	/// CallNextQuest re-arms it for each raid floor.
	/// </summary>
	private bool _RaidFloorStart = true;

	// Call
	/// <summary>攻撃のフラグ</summary>
	bool _Attack;
	/// <summary>攻撃用コールバック</summary>
	public CallBack _AttackCache { get; private set; }
	/// <summary>コローチン戻り値</summary>
	private IEnumerator _AttackNext;

	/// <summary>ゲームマネージャー</summary>
	public SceneManager _SceneManager { get; private set; }

	/// <summary>チュートリアル</summary>
	public SceneTutorial _SceneTutorial { get; private set; }

	/// <summary>フロアのデータ</summary>
	public BattleQuestFloor _Floor;

	public MasterRaidData.s_RaidContents _RaidContents = new MasterRaidData.s_RaidContents();
	public RaidResultContents _RaidResult;

	/// <summary>ゲームスピード</summary>
	public float _GameSpeed = 1f;

	/// <summary>アビリティゲージ変動保護</summary>
	public bool _OnAddGauge { get; private set; }

	/// <summary>
	/// Pending ability callbacks keyed by monster, one per monster; AbilityCallMonster invokes and
	/// removes an entry, and the gauge getters subtract each key's interval as already spent.
	/// </summary>
	public Dictionary<BattleQuestMonster, IsCallBack> _MineUseAbilityCallBacks = new Dictionary<BattleQuestMonster, IsCallBack>() { };
	public Dictionary<BattleQuestMonster, IsCallBack> _EnemyUseAbilityCallBacks = new Dictionary<BattleQuestMonster, IsCallBack>() { };

	/// <summary>
	/// Set by MineAllMonsterLocationStop and cleared by MineAllMonsterDetachLocationStop.
	/// </summary>
	public bool _isLocationFixid { get; private set; }

	/// <summary>
	/// Smallest absolute x among living stand points of each team, recomputed at each turn end
	/// starting from 3.
	/// </summary>
	public int _MineFrontLine { get; private set; }
	public int _EnemFrontLine { get; private set; }

	/// <summary>
	/// Running total of StartGauge_Add values accepted while the boost is unlocked; AllRevive adds
	/// it back to the gauge on a continue.
	/// </summary>
	private int _ContinueAddGauge;

	/// <summary>
	/// Kept between 0 and MaxMorale by MoraleCalculation; reaching the maximum queues the awakening
	/// change.
	/// </summary>
	public float _Morale { get; private set; }

	/// <summary>
	/// Share of dead monsters counted against 5, refreshed by BorderUpdate; two dead give 0.4.
	/// </summary>
	public float _MineDeadBorder;
	public float _EnemDeadBorder;

	public MasterQuestData.s_Action _SpecialQuest { get; private set; }

	private bool _SpeedInverse;

	private MasterMonsterData _MasterData;

	/// <summary>タップしたモンスター</summary>
	public BattleQuestMonster _SelectMonster;

	/// <summary>AP増幅</summary>
	public bool _AddAPBoostLock;

	/// <summary>
	/// True only while a SocialHelper instance exists and the social switch is on; LocalInitialize
	/// waits on it and isControlCheck refuses control while it holds.
	/// </summary>
	public bool _isSorcialCheck { get { return SingleObject<SocialHelper>.isInstance() && _SorcialSwitch; } }

	public GlobalState _GameState { get; private set; }

	/// <summary>フィールドの倍率アップ情報</summary>
	public MasterFieldData.s_Field _FieldData { get; private set; }

	/// <summary>
	/// Lets only the first enemy per floor whose drop item is in the reward list carry an item;
	/// reset at the start of each enemy build.
	/// </summary>
	private bool _ItemMonster;

	/// <summary>
	/// When set, LocalInitialize restores a saved quest rather than starting fresh; OnDestroy sets
	/// it back to null.
	/// </summary>
	public static ModelUserQuest.s_UserQuest? _RestartQuestData = null;
	public static List<ModelUserQuestMonster.s_UserQuestMonster> _RestartMonsters = new List<ModelUserQuestMonster.s_UserQuestMonster>() { };

	private SceneBattleQuest _SceneQuestCache;

	/// <summary>
	/// Zero outside a raid, otherwise the limit turn minus one; a limit_turn of 10 gives 9, and
	/// Update kills the whole team once _LocalRaidData.turn falls below zero.
	/// </summary>
	public int _RaidMaxLimitTurn
	{
		get
		{
			if( SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo == null ) return 0;
			return _RaidContents.status.limit_turn - 1;
		}
	}

	public static LocalRaidData.s_RaidData _LocalRaidData = new LocalRaidData.s_RaidData();
#endregion

#region Unity
	/// <summary>
	/// Builds the hierarchy the rest of the class relies on: the floor under the manager,
	/// FloorEnemy under the floor, and ModelPlayer and ModelEnemy under the manager;
	/// m_GetEnemyMonsterObject later looks up prefabs by path under ModelEnemy.
	/// </summary>
	void Awake()
	{
		BattleQuestManager _instance = instance;

		// フロアの初期化
		_Floor = SingleObject<BattleQuestFloor>.instance;

		_Floor.transform.parent = transform;

		_FloorEnemy = new GameObject();
		_FloorEnemy.name = "FloorEnemy";
		_FloorEnemy.transform.parent = _Floor.transform;

		_AttackNext = null;

		GameObject ModelPlayer = new GameObject();
		ModelPlayer.name = "ModelPlayer";
		ModelPlayer.transform.parent = transform;

		GameObject ModelEnemy = new GameObject();
		ModelEnemy.name = "ModelEnemy";
		ModelEnemy.transform.parent = transform;

		// マネージャ系の初期化
		_SceneManager = SceneManager.instance;
		_SceneTutorial = _SceneManager.GetComponentInChildren<SceneTutorial>();

		// カメラをダミーに変更
		if( ScrollCamera.isInstance() )
		{
			// Hides the scroll camera for the battle; OnDestroy reactivates it.
			ScrollCamera.instance.gameObject.SetActiveRecursively( false );
		}
	}

	void Start()
	{
		// カメラ
		if( !BattleQuestCamera.isInstance() )
		{
			// Loads and spawns the battle camera prefab only when no instance exists yet.
			UnityEngine.Object ____camera = Resources.Load( "Prefab/Battle/BattleQuestCamera" );
			if( ____camera != null )
			{
				Instantiate( ____camera );
				BattleQuestCamera __camera = BattleQuestCamera.instance;
			}
		}
	}
#endregion

#region 初期化
	/// <summary>Monster初期化</summary>
	/// <remarks>スタートと再開時</remarks>
	public void Initialize()
	{
		StartCoroutine( LocalInitialize() );
	}

	/// <summary>
	/// Guarded by _GameStart so a second call does nothing; it also waits frame by frame while the
	/// social check is active.
	/// </summary>
	IEnumerator LocalInitialize()
	{
		if( _GameStart )
		{
			yield break;
		}

		while( _isSorcialCheck )
			yield return 0;

		SystemAudio.PlayBgm( "Sounds/BGM/" + GAME_BGM );

		int questId = SingleObject<UserData>.instance.m_BattleQuestStartInfo.quest_id;
		MasterQuestData masterQuest = new MasterQuestData();
		MasterQuestData.s_Quest QuestData = masterQuest.m_GetQuestData( questId );
		_SpecialQuest = masterQuest.m_GetSpecialActionDetail( QuestData.quest_action_type );

		_FieldData = new MasterFieldData().m_GetFieldData( _Floor._MapID );

		// グローバル初期化
		_GameState = new GlobalState();

		// Applies the stored speed preference to both _GameSpeed and Time.timeScale, the two
		// values CallChangeGameTime and AllRevive keep in step.
		_GameSpeed = Time.timeScale = SystemPlayerPrefs.instance.BattleQuestSpeed;

		if( _SceneTutorial )
		{
			if( _SceneTutorial.NowLoading )
			{
				_SceneTutorial.NowLoading.SetActiveRecursively( false );
			}

			// チュートリアルのカメラを無効化します。
			Camera[] cameraList = _SceneTutorial.GetComponentsInChildren<Camera>();

			// Turns off every tutorial camera so only the battle camera renders.
			for( int i = 0; i < cameraList.Length; ++i )
			{
				cameraList[i].enabled = false;
			}
		}

		// 味方Monsterの初期化
		BattleQuestArrangeBase.g_InitParams = new CreateObjectInitializeParameter();
		// The shared init parameters are read by each monster's Initialize, so they are set before
		// the loop and the stand point and end point are changed per monster; the offset is one
		// chip width to the left.
		BattleQuestArrangeBase.g_InitParams._OffSet = -Vector3.right * BattleQuestFloor.c_WidthChip;
		ArrangeEvent evnt = BattleQuestArrangeBase.g_InitParams._StartEvent;
		evnt._endMotion = MonsterMotion.STAND;
		evnt._velocity = SingleObject<BattleQuestParameter>.instance.ReviveSpeed;

		// For each own monster: record the awakening and leader roles, place it at its formation
		// point for the current location, initialize it, link its formation data, grow the ability
		// limit and hook the gauge decrement.
		foreach( BattleQuestMonster m in _MineMonsters )
		{
			if( m._Status.awakening && !m._Status.leader_flag )
				_AwakeningMonster = m;

			if( m._Status.awakening && m._Status.leader_flag && !m._Status.friend_flag )
				_LeaderMonster = m;

			// Player-side positions use negative x, so a location vector of (2, 0, 1) becomes (-2,
			// 0, 1).
			Vector3 StandPoint = BM_Common.LocationID_ToVector3( m._Status.FormationPositions[_NowLocationID] );
			StandPoint.x *= -1;
			BattleQuestArrangeBase.g_InitParams._StandPoint = StandPoint;
			evnt._endPoint = StandPoint;
			evnt._endAngle = m._MountRot;

			// On restart the entry event is dropped so monsters appear at their stand points
			// without an entry motion; it stays null for every later monster in the loop.
			if( _RestartQuestData != null )
				BattleQuestArrangeBase.g_InitParams._StartEvent = null;

			m._Trans.localRotation = Quaternion.AngleAxis( 90f, Vector3.up );

			m.Initialize();

			if( SingleObject<UserData>.isInstance() )
				m._FormationData = SingleObject<UserData>.instance.m_UseFormationStatus[_NowLocationID, SingleObject<UserData>.instance.M_UseDeck];

			// Every monster adds its ability_interval to the limit except an awakened non-leader
			// one.
			if( m._Status.leader_flag || !m._Status.awakening )
				_AbilityLimit += m._Status.data.ability_interval;

			// Each monster gets a callback that lowers the shared gauge by its cost, never below
			// zero; gauge 3 with decrement 5 gives 0.
			m.SetUseAbilityDecrementGaugeFunction( ( int decrement ) => { _NowAbilityGauge = Mathf.Max( 0, _NowAbilityGauge - decrement ); } );

			if( m._Rank == e_MemberRankType.Player )
				_PlayerData = m;
		}

		// The awakening monster stays out of the active list until MaxMoraleToAwakeningMonster
		// adds it back.
		if( _AwakeningMonster ) _MineMonsters.Remove( _AwakeningMonster );

		// クエストの初期化
		_Quest = new BattleQuestNone();

		// スタートでゲージが変動することを許可
		_OnAddGauge = !_SceneManager.m_TutorialFlag;


		// Restart path: rebuild the floor at the saved turn, restore the gauge, then read
		// GlobalState from the last ':'-separated segment of quest_response, only when there are
		// at least two segments.
		if( _RestartQuestData != null )
		{
			CallNextFloor( _RestartQuestData.Value.turn );

			_NowAbilityGauge = _RestartQuestData.Value.ability;

			string[] state_codes = _RestartQuestData.Value.quest_response.Split( new char[] { ':' } );
			if( 1 < state_codes.Length )
				_GameState.Deserialize( state_codes[state_codes.Length - 1] );

			// Resets the raid turn counter to the maximum only when the local raid data is not
			// marked as started.
			if( !_LocalRaidData.start ) _LocalRaidData.turn = _RaidMaxLimitTurn;

			// Moves every monster to the restored location with warp true; AllMonsterRankChange
			// does nothing if it matches the current location.
			AllMonsterRankChange( _GameState.LocationID, true );

			AddLeaderSkillParameter();

			_Morale = _RestartQuestData.Value.morale;
			// Morale saved at exactly the maximum restores the awakened form straight away.
			if( _Morale == SingleObject<BattleQuestParameter>.instance.MaxMorale )
			{
				MaxMoraleToAwakeningMonster();
			}
		}
		else
		{
			// A fresh start always begins the raid counter at the maximum limit turn.
			_LocalRaidData.turn = _RaidMaxLimitTurn;
		}

		// Set last so Update stays idle until all initialization, restart included, is done.
		_GameStart = true;
	}
#endregion


	// Update is called once per frame
	void Update()
	{
		if( !_GameStart ) return;
		if( _SorcialSwitch ) return;

		_Quest.Update();
		AttackFreeCall();

		// A raid counter below zero kills every own monster with motion, on every frame it stays
		// below zero.
		if( _LocalRaidData.turn < 0 )
		{
			MineAllMonsterKill( true );
		}

		// Floor-end handling waits until the quest reports its floor finished, no attack sequence
		// is running and the scene is not in tutorial mode.
		if( _Quest.isEndFloorCheck() && !_Attack && !_SceneQuest.m_bTutorial )
		{
			// Each frame every remaining drop box is told to collect toward the player's stand
			// point, or a fixed point without a player; the list is cleared only on a frame where
			// every entry compares equal to null.
			if( _DropItems.Count != 0 )
			{
				if( _PlayerData != null && _PlayerData._IsFree )
					_PlayerData.Revive();

				Vector3 node = _PlayerData == null ? new Vector3( -3f, 0f, 3f ) : _PlayerData._StandPoint;

				bool IsCheck = true;
				foreach( BattleQuestTreasureBox iNode in _DropItems )
				{
					if( iNode == null ) continue;
					iNode.Collect( node );
					IsCheck = false;
				}

				if( IsCheck )
					_DropItems.Clear();
			}

			// Runs once per floor, guarded by _FloorEnd, after all drops are gone and not on the
			// last quest: bonus morale when no one died, revive all, then repair.
			if( !_FloorEnd && _DropItems.Count == 0 && !_Quest._LastQuest )
			{
				if( isMonsterAllAliveCheck() )
					MoraleCalculation( SingleObject<BattleQuestParameter>.instance.AddEndMorale );

				foreach( BattleQuestMonster node in _MineMonsters )
					node.Revive();

				if( _PlayerData != null )
					_PlayerData.NextFloorRepairMonster();

				_FloorEnd = true;
			}
		}

		AwakeningCheck();
	}

	/// <summary>
	/// Fires a queued awakening change only when everything is idle; with no leader the request is
	/// dropped, and it waits while a dead leader has an awakening partner or drops remain. On the
	/// last quest's finished floor the request is discarded without being called.
	/// </summary>
	void AwakeningCheck()
	{
		if( _AwakeningCall == null ) return;

		if( !isMonsterAllFreeCheck() ) return;
		if( !_Quest.isObjectAllFreeCheck() ) return;
		if( !_LeaderMonster )
		{
			_AwakeningCall = null;
			return;
		}
		if( _AwakeningMonster != null && !_LeaderMonster._isAlive ) return;
		if( _Quest.isEndFloorCheck() && _DropItems.Count != 0 ) return;

		if( !_Quest._LastQuest || !_Quest.isEndFloorCheck() )
			_AwakeningCall();

		_AwakeningCall = null;
	}

	/// <summary>
	/// Drives attack steps: a cached callback is invoked once and cleared, otherwise a running
	/// attack sequence is advanced one step. Nothing happens while own monsters or quest objects
	/// are busy or an AddAttackCtrl exists.
	/// </summary>
	void AttackFreeCall()
	{
		if( !isMonsterAllFreeCheck() ) return;
		if( !_Quest.isObjectAllFreeCheck() ) return;
		if( SingleObject<AddAttackCtrl>.isInstance() ) return;

		if( _AttackCache == null )
		{
			if( _Attack )
				AttackNext();
			return;
		}

		_AttackCache();
		_AttackCache = null;
	}

#region アビリティ
	/// <summary>
	/// Runs and removes the mine callback first; for raid parts with usePartsAbility it returns
	/// that result, otherwise an enemy callback for the same monster runs and its result wins. With
	/// neither entry it returns false.
	/// </summary>
	bool AbilityCallMonster( BattleQuestMonster monster, bool usePartsAbility )
	{
		bool result = false;

		if( _MineUseAbilityCallBacks.ContainsKey( monster ) )
		{
			result = _MineUseAbilityCallBacks[monster]();
			_MineUseAbilityCallBacks.Remove( monster );
		}

		if( usePartsAbility && monster && monster._RaidType == e_RaidType.Parts ) return result;

		if( _EnemyUseAbilityCallBacks.ContainsKey( monster ) )
		{
			result = _EnemyUseAbilityCallBacks[monster]();
			_EnemyUseAbilityCallBacks.Remove( monster );
		}

		return result;
	}
#endregion

	/// <summary>
	/// Only for raid quests, once per raid floor, after all quest objects are idle; on restart the
	/// flag is cleared without running the check.
	/// </summary>
	public void StartRaidAbilityCheck()
	{
		if( _Quest == null || _Quest._Part != QuestManager.QUEST_TYPE.TYPE_RAID_BATTLE ) return;

		if( !_Quest.isObjectAllFreeCheck() ) return;
		if( !_RaidFloorStart ) return;
		if( _RestartQuestData != null )
		{
			_RaidFloorStart = false;
			return;
		}

		_Quest.SelectUseAbilityObjectCheck( true );
		_RaidFloorStart = false;
	}

#region Attack
	/// <summary>攻撃</summary>
	public void AttackNext()
	{
		AttackNext( null );
	}

	/// <summary>攻撃</summary>
	public void AttackNext( BattleQuestMonster AddMainMonster )
	{

		// Advances the attack enumerator one step. When the enumerator finishes, the turn closes
		// in order: gauge gain, turn morale, boss tutorial message, state turn updates, quest turn
		// increment and ability selection, front lines, repair, then save, so the saved data holds
		// the completed turn.
		CallBack CallFreeMe = () =>
		{
			if( _AttackNext == null ) return;
			_Attack = _AttackNext.MoveNext();

			if( !_Attack )
			{

				_AttackNext = null;

				AddGauge();

				MoraleCalculation( SingleObject<BattleQuestParameter>.instance.AddTurnMorale );

				if( _Quest != null && _Quest._LastQuest )
					_SceneQuest.CallStartMsg( BattleTutorialBase.TIMING.BossAttackEnd, null, string.Empty );

				StateTurnUpdateMonsters();

				_Quest.TurnInclement();
				_Quest.SelectUseAbilityObjectCheck();

				// Front lines start at 3 and shrink to the closest living monster; living x values
				// of -2 and -1 give 1.
				_MineFrontLine = _EnemFrontLine = 3;
				foreach( BattleQuestMonster node in _MineMonsters )
				{
					if( node._isAlive )
						_MineFrontLine = Mathf.Min( _MineFrontLine, ( int )Mathf.Abs( node._StandPoint.x ) );
				}
				foreach( BattleQuestMonster node in _Quest.GetAllArrangeObjects<BattleQuestMonster>() )
				{
					if( node._isAlive )
						_EnemFrontLine = Mathf.Min( _EnemFrontLine, ( int )Mathf.Abs( node._StandPoint.x ) );
				}

				if( !_Quest.isEndFloorCheck() || !_Quest._LastQuest )
				{
					if( _PlayerData != null )
						_PlayerData.TurnEndRepairMonster();
				}

				SaveQuest();
			}
		};

		// A mine main monster with no pending callback starts the follow-up attack coroutine and
		// stores CallFreeMe, which AttackFreeCall invokes once everything is idle again.
		if( _AttackCache == null && AddMainMonster && AddMainMonster._TeamID == e_TeamType.Mine )
		{
			StartCoroutine( AddMineMonsterAttack( AddMainMonster ) );
			_AttackCache = CallFreeMe;
		}

		// While a callback is pending, no step is taken directly; AttackFreeCall will take it.
		if( _AttackCache != null ) return;

		CallFreeMe.Invoke();
	}
	/// <summary>
	/// Waits until AddAttackCtrl is gone, picks the target from BM_Common.SelectFrontHPMonster over
	/// all enemies, then every other living own monster attacks it, except the Player-rank one,
	/// which calls ChangeRank with -1.
	/// </summary>
	IEnumerator AddMineMonsterAttack( BattleQuestMonster mainMonster )
	{
		string EffectName = "VFX_BTL030_1_1";
		string[] Attach = BM_Common.GetEffectAttachNamesArray( EffectName );

		SingleObject<AddAttackCtrl>.instance.SetStart( _SceneQuest, mainMonster );

		while( SingleObject<AddAttackCtrl>.isInstance() ) yield return null;

		SystemAudio.PlaySe( "Sounds/SE/SE_UI015" );
		BattleQuestMonster _select = BM_Common.SelectFrontHPMonster( GetAllEnemyMonsters() );
		_select.DetachDamageEffect();

		foreach( BattleQuestMonster addMonster in _MineMonsters.Where( m => m._isAlive && m != mainMonster ) )
		{
			if( addMonster._Rank == e_MemberRankType.Player )
				addMonster.ChangeRank( -1, false );
			else
				addMonster.Attack( _select );

			// The effect is added only when the effect name has attach points.
			if( Attach.Length == 0 ) continue;
			SingleObject<BattleEffectManager>.instance.AddEffect( EffectName, BM_Common.GetEffectTransTargets( Attach, addMonster ), true );
		}
	}
#endregion

#region Save
	/// <summary>セーブを行う</summary>
	public void SaveQuest()
	{
		// Without a scene quest nothing is saved.
		if( !_SceneQuest ) return;

		_SceneQuest.m_SaveQuest();
	}
#endregion

#region FUNCTION
#region Revive
	/// <summary>すべてのモンスターを復活</summary>
	public void AllRevive()
	{
		// Continue handling: revive every own monster with full HP, return the accumulated start
		// gauge up to the limit, reset revive save data, restore the chosen speed, and in raids
		// reset the turn counter and count the continue.
		foreach( BattleQuestMonster m in _MineMonsters )
		{
			m.Revive( true );
			m._Status.monster_hp_value = m._LIMIT;
		}

		_NowAbilityGauge = Mathf.Min( _NowAbilityGauge + _ContinueAddGauge, _AbilityLimit );

		_SceneQuest.m_LeaderAbilityCtrl.StartDisp( false );

		if( _Quest != null ) _Quest._BaseSaveData.ResetRevive();

		Time.timeScale = _GameSpeed;

		if( SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo != null )
		{
			_LocalRaidData.turn = _RaidMaxLimitTurn;
			_LocalRaidData.use_continue_count++;
		}

		MoraleCalculation( SingleObject<BattleQuestParameter>.instance.AddContinueMorale_Android );

		SaveQuest();
	}
#endregion

	public void Buy()
	{
		if( !_SceneQuest ) return;

		_SceneQuest.setBuyMode();
	}

#region Morale
	/// <summary>モラル計算</summary>
	public void MoraleCalculation( float point )
	{
		if( _SceneManager.m_TutorialFlag ) return;
		if( _Morale == SingleObject<BattleQuestParameter>.instance.MaxMorale ) return;
		if( 0 < point && !isMonsterAllAliveCheck() ) return;

		_Morale = Mathf.Clamp( _Morale + point, 0f, SingleObject<BattleQuestParameter>.instance.MaxMorale );

		if( _Morale == SingleObject<BattleQuestParameter>.instance.MaxMorale )
			_AwakeningCall = MaxMoraleToAwakeningMonster;
	}

	/// <summary>モラルをリセット</summary>
	public void MoraleReset()
	{
		// Queues the change back to the normal form, which AwakeningCheck runs when everything is
		// idle.
		_Morale = 0;
		_AwakeningCall = ZeroMoraleToNormalMonster;
	}

	void ZeroMoraleToNormalMonster()
	{
		// After the change: put the leader back into the list, remove the awakening monster, and
		// refresh the formation display.
		CallBack _CallBack = () =>
		{
			if( _LeaderMonster && !_MineMonsters.Contains( _LeaderMonster ) )
				_MineMonsters.Add( _LeaderMonster );

			_MineMonsters.RemoveAll( obj => obj == _AwakeningMonster );


			if( _SceneQuest ) _SceneQuest.m_PlayerFormationCtrl.Setup( _MineMonsters.ToArray() );
		};

		// With an awakening monster it changes back into the leader; otherwise the leader plays
		// the change with no partner.
		if( _AwakeningMonster )
			_AwakeningMonster.AwakeningEvolutionChange( _LeaderMonster, _CallBack, true );
		else
			_LeaderMonster.AwakeningEvolutionChange( null, _CallBack, true );
	}

	/// <summary>モラルが溜まって覚醒モードへ移行します</summary>
	void MaxMoraleToAwakeningMonster()
	{
		// Without a leader there is nothing to awaken.
		if( !_LeaderMonster ) return;

		CallBack _CallBack = () =>
		{
			// The swap runs only when the awakening monster exists and is not already listed, so
			// repeating the call does not duplicate it.
			if( _AwakeningMonster && !_MineMonsters.Contains( _AwakeningMonster ) )
			{
				_MineMonsters.Add( _AwakeningMonster );
				_MineMonsters.RemoveAll( obj => obj == _LeaderMonster );
			}

			if( _SceneQuest ) _SceneQuest.m_PlayerFormationCtrl.Setup( _MineMonsters.ToArray() );
		};

		_LeaderMonster.AwakeningEvolutionChange( _AwakeningMonster, _CallBack );
	}
#endregion

#region リーダースキル
	/// <summary>リーダースキル</summary>
	public void AddLeaderSkillParameter()
	{
		// リーダースキル
		if( _RestartQuestData == null )
			SystemAudio.PlaySe( "Sounds/SE/SE_UI012" );

		// Buff targets are every monster with the awakening flag plus the last friend in the list;
		// each own monster applies them, with the first-start flag true only on a fresh start.
		int lastFrendIndex = _MineMonsters.FindLastIndex( m => m._Status.friend_flag );
		BattleQuestMonster lastFriendMonster = lastFrendIndex == -1 ? null : _MineMonsters[lastFrendIndex];
		BattleQuestMonster[] buffTargets = _MineMonsters.Where( m => m._Status.awakening || m == lastFriendMonster ).ToArray();
		foreach( BattleQuestMonster mine in _MineMonsters )
			mine.BufAddParameter( _RestartQuestData == null, buffTargets );
	}
#endregion


#region アップデート処理
#region Count
	/// <summary>クエストが操作可能か判定します。</summary>
	public bool isControlCheck()
	{
		if( !_GameStart ) return false;
		if( !isMonsterAllFreeCheck() ) return false;
		if( _Quest == null ) return false;
		if( !_Quest.isObjectAllFreeCheck() ) return false;

		if( !_Floor._IsInitialize ) return false;
		if( !_Floor._IsRound ) return false;

		if( _Attack ) return false;

		if( _isSorcialCheck ) return false;
		if( _AttackCache != null ) return false;
		if( _Quest.isEndFloorCheck() && _DropItems.Count != 0 ) return false;
		if( _AwakeningCall != null ) return false;

		if( _SceneQuest.isThread ) return false;

		// A pending final callback of the quest is run here and cleared, and this call returns
		// false, so the next call can return true.
		if( _Quest._FreeLastCall != null )
		{
			_Quest._FreeLastCall();
			_Quest._FreeLastCall = null;
			return false;
		}


		return true;
	}

	/// <summary>コルーチンを実行する</summary>
	public void CallBattleAttack()
	{
		// A new random seed between 0 and 100 is set, a new attack sequence replaces the old one,
		// and its first step runs at once.
		BM_Common.selectSeed = UnityEngine.Random.value * 100f;
		_AttackNext = AttackNextUpdate();

		AttackNext();
	}
#endregion

	/// <summary>次に進めるか</summary>
	public bool isQuestEndFloorCheck()
	{
		return _Quest == null || _Quest.isEndFloorCheck();
	}

	/// <summary>勝敗が確定致しますので、確認下さい。</summary>
	public bool isMineMonsterFailedCheck()
	{
		// Raid parts are ignored, so the team counts as failed when every other monster is dead;
		// an empty list returns true.
		foreach( BattleQuestMonster m in _MineMonsters )
		{
			if( m._RaidType != e_RaidType.Parts && m._isAlive ) return false;
		}
		return true;
	}

	/// <summary>次のクエストに移動する</summary>
	public void CallNextFloor( int currentQuest )
	{
		CallNextFloor( currentQuest, QuestManager.QUEST_TYPE.TYPE_BATTLE );
	}

	/// <summary>
	/// Acts only when UserData exists: pauses Update via the social switch, clears monster routes
	/// and builds the next enemy team, which switches the quest. Ability callbacks are cleared only
	/// on a fresh start, so restored ones survive a restart.
	/// </summary>
	public void CallNextFloor( int currentQuest, QuestManager.QUEST_TYPE part )
	{
		if( SingleObject<UserData>.isInstance() )
		{
			_SorcialSwitch = true;

			foreach( BattleQuestMonster node in _MineMonsters )
				node.RootClear( true );

			m_GetCacheEnemyTeam( currentQuest, CallNextQuest );

			if( _RestartQuestData == null )
			{
				_MineUseAbilityCallBacks.Clear();
				_EnemyUseAbilityCallBacks.Clear();
			}
		}
	}

	/// <summary>クエストを切り替える</summary>
	void CallNextQuest( int part, int currentQuest, params BattleQuestArrangeBase[] ArrangeObjects )
	{
		// Clears the old quest, then picks the new one by part; unknown parts become
		// BattleQuestNone, and only battle and raid floors reopen floor-end handling.
		_Quest.Clear();

		switch( ( QuestManager.QUEST_TYPE )part )
		{
			case QuestManager.QUEST_TYPE.TYPE_BATTLE:
			case QuestManager.QUEST_TYPE.TYPE_BOSS_BATTLE:
				_Quest = new BattleQuestBattle();
				_FloorEnd = false;
				break;
			case QuestManager.QUEST_TYPE.TYPE_TREASURE:
				_Quest = new BattleQuestTreasure();
				break;
			case QuestManager.QUEST_TYPE.TYPE_RAID_BATTLE:
				_Quest = new BattleQuestRaid();
				_FloorEnd = false;
				_RaidFloorStart = true;
				break;
			default:
				_Quest = new BattleQuestNone();
				break;
		}

		_Quest.Initialize( currentQuest, ArrangeObjects );
		_Floor.FloorChange();

		foreach( BattleQuestMonster node in _MineMonsters )
			node.NextFloorMotion();
	}

	/// <summary>敵チームを生成する</summary>
	void m_GetCacheEnemyTeam( int _quest_move_count, NextQuestCall callback )
	{
		_ItemMonster = false;
		UserData userData = SingleObject<UserData>.instance;
		SocialQuestInfo questInfo = userData.m_BattleQuestStartInfo;
		List<BattleQuestMonster> enemies = new List<BattleQuestMonster>();

		SocialQuestInfo.m_Floor floor = null;
		if( questInfo.info.ContainsKey( "count_" + _quest_move_count ) )
			floor = questInfo.info["count_" + _quest_move_count];

		// Unity's Destroy takes effect at the end of the frame, so childCount stays fixed while
		// this loop walks the children by index.
		for( int i = 0; i < _FloorEnemy.transform.childCount; i++ )
			Destroy( _FloorEnemy.transform.GetChild( i ).gameObject );

		if( floor != null )
		{
			if( floor.quest_move_type == 1 || floor.quest_move_type == 2 || floor.quest_move_type == 5 )
			{
				switch( floor.quest_move_type )
				{
					// Type 2 builds bosses from the boss formation, with stat overrides and three
					// formation positions.
					case 2:
						foreach( SocialQuestInfo.m_Floor.m_BossFormation boss in floor.quest_battle_boss )
						{
							// A monster id of 0 is an empty slot and is skipped.
							if( boss.monster_id == 0 ) continue;

							ManagerStatusProxy status = m_GetEnemyStatus( boss, questInfo.reward );
							if( ( boss.monster_boss_flag & BOSS_MASK ) != 0 )
								status.isBoss = true;
							// A zero stat keeps the value the status proxy already has; any other
							// value replaces it.
							if( boss.monster_hp != 0 )
								status.monster_max_hp_value = boss.monster_hp;
							if( boss.monster_attack != 0 )
								status.monster_attack_value = boss.monster_attack;
							if( boss.monster_defense != 0 )
								status.monster_defense_value = boss.monster_defense;
							if( boss.monster_ability_correction != 0f )
								status.multi_ability = boss.monster_ability_correction;

							status.start_awake = boss.monster_exception_type == 1;
							// Bosses get their main position plus two sub positions, so a boss
							// formation needs at least two sub positions.
							status.m_SetFormationPosition( new int[] { boss.formation_position, boss.sub_formation_positions[0], boss.sub_formation_positions[1] } );
							enemies.Add( m_GetEnemyMonsterObject( status, floor.floor_type ) );
							SingleObject<UserData>.instance.SetMonsterBook( status.data.id, false );
						}
						break;

					// Type 5 uses the plain formation with one position and no stat overrides or
					// start-awake flag.
					case 5:
						foreach( SocialQuestInfo.m_Floor.m_EnemyFormation enemy in floor.quest_battle_monster_formation )
						{
							if( enemy.monster_id == 0 ) continue;

							ManagerStatusProxy status = m_GetEnemyStatus( enemy, questInfo.reward );
							status.m_SetFormationPosition( new int[] { enemy.formation_position, 0, 0 } );
							enemies.Add( m_GetEnemyMonsterObject( status, floor.floor_type ) );
							SingleObject<UserData>.instance.SetMonsterBook( status.data.id, false );
						}
						break;

					// Type 1 uses the plain formation with stat overrides and the start-awake
					// flag.
					default:
						foreach( SocialQuestInfo.m_Floor.m_EnemyFormation enemy in floor.quest_battle_monster_formation )
						{
							if( enemy.monster_id == 0 ) continue;

							ManagerStatusProxy status = m_GetEnemyStatus( enemy, questInfo.reward );
							status.m_SetFormationPosition( new int[] { enemy.formation_position, 0, 0 } );
							if( enemy.monster_hp != 0 )
								status.monster_max_hp_value = enemy.monster_hp;
							if( enemy.monster_attack != 0 )
								status.monster_attack_value = enemy.monster_attack;
							if( enemy.monster_defense != 0 )
								status.monster_defense_value = enemy.monster_defense;
							if( enemy.monster_ability_correction != 0f )
								status.multi_ability = enemy.monster_ability_correction;

							status.start_awake = enemy.monster_exception_type == 1;
							enemies.Add( m_GetEnemyMonsterObject( status, floor.floor_type ) );
							SingleObject<UserData>.instance.SetMonsterBook( status.data.id, false );
						}
						break;
				}

				// m_GetEnemyMonsterObject can return null, so the leader is the first non-null
				// enemy.
				int leaderIndex = enemies.FindIndex( e => e != null );
				if( leaderIndex != -1 )
					enemies[leaderIndex]._Status.leader_flag = true;
			}
		}

		if( callback != null && floor != null )
			callback( floor.quest_move_type, _quest_move_count, enemies.ToArray() );

		if( SingleObject<BattleQuestManager>.isInstance() )
			SingleObject<BattleQuestManager>.instance._SorcialSwitch = false;
	}

	/// <summary>敵のステータスを生成する</summary>
	ManagerStatusProxy m_GetEnemyStatus( SocialQuestInfo.m_Floor.m_EnemyFormation _monster, SocialQuestInfo.m_Reward _reward )
	{
		ManagerStatusProxy status = new ManagerStatusProxy();
		// Each enemy status is set from its id and level with a fixed array of six tens.
		status.m_SetEnemyManagerStatusProxy( _monster.monster_id, _monster.monster_level, new int[] { 10, 10, 10, 10, 10, 10 } );
		status.item_drop_type = _monster.monster_drop_flag ? e_DropType.Potion : e_DropType.None;

		// An item drop replaces the potion-or-none choice for the first monster on the floor whose
		// drop item is in the reward list.
		if( _reward.item.Contains( _monster.drop_item_id ) && !_ItemMonster )
		{
			status.item_drop_type = e_DropType.Item;
			_ItemMonster = true;
		}

		status.drop_rupee = _monster.drop_rupee;
		status.drop_exp = _monster.drop_exp;
		return status;
	}

	/// <summary>敵のモンスターオブジェクトを生成する</summary>
	BattleQuestMonster m_GetEnemyMonsterObject( ManagerStatusProxy _status, QuestManager.QUEST_TYPE currentType )
	{
		// A resource id of 0 yields no object.
		if( _status.data.resource_id == 0 ) return null;

		DebugManager.G_SetDebugLog( "resource_ID:" + _status.data.resource_id + " : ModelEnemy/" + _status.resource_name );

		// Clones the prefab held under ModelEnemy by resource name, puts every transform on layer
		// 10, and uses BattleQuestRaidBoss on raid floors; the position comes from the first
		// formation position.
		UnityEngine.Object prefab = transform.Find( "ModelEnemy/" + _status.resource_name ).gameObject;
		GameObject enemyObject = ( GameObject )Instantiate( prefab );

		foreach( Transform child in enemyObject.GetComponentsInChildren<Transform>() )
			child.gameObject.layer = 10;

		enemyObject.transform.parent = _FloorEnemy.transform;

		bool isRaid = currentType == QuestManager.QUEST_TYPE.TYPE_RAID_BATTLE;
		BattleQuestMonster monster = isRaid ? enemyObject.AddComponent<BattleQuestRaidBoss>() : enemyObject.AddComponent<BattleQuestMonster>();
		monster._LocalPosition = BM_Common.LocationID_ToVector3( _status.FormationPositions[0] );
		monster._Status = _status;
		return monster;
	}

	public BattleQuestMonster SelectEnemyMonster( BattleQuestMonster UseMonster )
	{
		return SelectEnemyMonster( UseMonster, UseMonster._TeamID );
	}

	public BattleQuestMonster SelectEnemyMonster( BattleQuestMonster UseMonster, e_TeamType _SelectTeam )
	{
		// XOR of the target team and confusion: a mine target without confusion, or an enemy
		// target while confused, picks through the quest. A mine monster with ConfusionTurn 2
		// gives true ^ true = false and picks among own monsters.
		if( ( _SelectTeam == e_TeamType.Mine ) ^ ( 0 < UseMonster._State._ConfusionTurn ) )
			return _Quest == null ? null : _Quest.Select<BattleQuestMonster>( UseMonster );

		return BM_Common.SelectMonster( UseMonster, _MineMonsters.ToArray() );
	}

	public BattleQuestMonster GetLocationMonsters( e_TeamType teamType, int SelectLocationID )
	{
		Vector3 LocationPoint = BM_Common.LocationID_ToVector3( SelectLocationID );
		// Player-side locations use mirrored x, as in LocalInitialize.
		if( teamType == e_TeamType.Mine )
			LocationPoint.x *= -1;

		return GetLocationMonsters( LocationPoint );
	}

	public BattleQuestMonster GetLocationMonsters( Vector3 LocationPoint )
	{
		// Own monsters are searched first by stand location, then the quest's floor objects.
		int index = _MineMonsters.FindIndex( obj => obj._StandLocationPoint == LocationPoint );
		if( index != -1 )
			return _MineMonsters[index];

		return _Quest == null ? null : _Quest.GetFloorObject<BattleQuestMonster>( LocationPoint );
	}

	public BattleQuestMonster[] GetAllEnemyMonsters()
	{
		if( _Quest == null )
			return new BattleQuestMonster[0];

		return _Quest.GetAllArrangeObjects<BattleQuestMonster>();
	}

	/// <summary>ロケーションを固定</summary>
	public void MineAllMonsterLocationStop( int hit_effect_id )
	{
		// Fixes the location, clears the formation view and attaches the action effect to every
		// own monster.
		_isLocationFixid = true;

		_SceneQuest.m_FormationViewCtrl.ChangeFormation( FormationViewCtrl.FORM.NONE );
		BM_Common.SetAttachActionEffectMonsters( hit_effect_id, true, _MineMonsters.ToArray() );
	}

	/// <summary>ロケーションの汗ていを解除</summary>
	public void MineAllMonsterDetachLocationStop()
	{
		_isLocationFixid = false;

		// Restores the formation view to the current location.
		_SceneQuest.m_FormationViewCtrl.ChangeFormation( ( FormationViewCtrl.FORM )_NowLocationID );
		BM_Common.SetDetatchActionEffectMonsters( _MineMonsters.ToArray() );
	}
#endregion

/// <summary>味方全体の行動速度をエフェクトも含め反転させる</summary>
public void AllMonsterSpeedInverse( int hit_effect_id )
{
	// Applies the effect to both teams, with the flag false unlike the location stop.
	_SpeedInverse = true;

	BM_Common.SetAttachActionEffectMonsters( hit_effect_id, false, _MineMonsters.ToArray() );
	BM_Common.SetAttachActionEffectMonsters( hit_effect_id, false, GetAllEnemyMonsters() );
}

/// <summary>速度反転を解除</summary>
public void AllMonsterDetatchSpeedInverse()
{
	_SpeedInverse = false;

	BM_Common.SetDetatchActionEffectMonsters( _MineMonsters.ToArray() );
	BM_Common.SetDetatchActionEffectMonsters( GetAllEnemyMonsters() );
}

public void MineAllMonsterKill( bool isMotion )
{
	foreach( BattleQuestMonster node in _MineMonsters )
		node.Kill( isMotion );
}

public bool isIntervalAbilityCheck( BattleQuestMonster monster )
{
	// Only raid parts are checked for interval abilities, and only while a quest exists.
	if( _Quest != null && monster && monster is BattleQuestRaidParts )
		return _IntervalAbility.IsUseIntervalAbilityCheck( monster as BattleQuestRaidParts );

	return false;
}

public LocalRaidData.s_RaidData GetNowLocalRaidData()
{
	// Copies the current interval parameters into the shared raid data by reference before
	// returning it.
	if( _IntervalAbility != null )
		_IntervalAbility.GetParameterInterval( ref _LocalRaidData );

	return _LocalRaidData;
}

public float GetNowContinueAttackUp()
{
	return GetContinueAttackUp( 0 );
}

public float GetNextContinueAttackUP()
{
	return GetContinueAttackUp( 1 );
}

float GetContinueAttackUp( int offset_count )
{
	// Outside a raid the multiplier is 1; otherwise 1 plus continue_attack_up times continues plus
	// offset, so 0.1 with two continues gives 1.2 now and 1.3 next.
	if( SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo == null )
		return 1;

	int useContinueCount = _LocalRaidData.use_continue_count;
	return 1f + _RaidContents.status.continue_attack_up * ( useContinueCount + offset_count );
}

public void AllRegenerationMonsters()
{
	string EffectName = "VFX_BTL019_1_1";
	string[] Attach = BM_Common.GetEffectAttachNames( EffectName ).ToArray();
	foreach( BattleQuestMonster mine in _MineMonsters )
	{
		if( mine._LState._Regene == 0 ) continue;
		if( !mine._isAlive ) continue;
		// Heals by the regen value capped at missing HP: regen 50 with limit 300 and life 280
		// heals 20; the popup shows the full regen and the actual heal as negatives.
		int regene_value = Mathf.Min( mine._LState._Regene, mine._LIMIT - mine._LIFE );
		mine._Status.monster_hp_value += regene_value;
		mine.ResetStandMotion();
		SingleObject<BattleEffectManager>.instance.AddEffect( EffectName, BM_Common.GetEffectTransTargets( Attach, mine ), true );
		SingleObject<NGUIDamageEvent>.instance.m_CreateDamageEvent( -mine._LState._Regene, -regene_value, mine, false );
	}
}

public void AllTurnRegenerationMonsters()
{
	string EffectName = "VFX_BTL011_1_1";
	string[] Attach = BM_Common.GetEffectAttachNames( EffectName ).ToArray();
	bool IsSePlay = false;
	foreach( BattleQuestMonster mine in _MineMonsters )
	{
		if( mine._LState._TurnRegene == 0 ) continue;
		if( !mine._isAlive ) continue;
		// The sound plays once for the whole group, on the first monster that heals.
		if( !IsSePlay ) { SystemAudio.PlaySe( "Sounds/SE/SE_MON000_08" ); IsSePlay = true; }
		int regene_value = Mathf.Min( mine._LState._TurnRegene, mine._LIMIT - mine._LIFE );
		mine._Status.monster_hp_value += regene_value;
		mine.ResetStandMotion();
		SingleObject<BattleEffectManager>.instance.AddEffect( EffectName, BM_Common.GetEffectTransTargets( Attach, mine ), true );
		SingleObject<NGUIDamageEvent>.instance.m_CreateDamageEvent( -mine._LState._TurnRegene, -regene_value, mine, false );
	}
}

public void AllBlindMonster( bool Blind, params BattleQuestMonster[] ExceptionMonsters )
{
	// Drop boxes are blinded too, skipping entries that compare equal to null.
	foreach( BattleQuestTreasureBox item in _DropItems )
	{
		if( item == null ) continue;
		item._Blind = Blind;
	}

	foreach( BattleQuestMonster mine in _MineMonsters )
	{
		if( Array.IndexOf( ExceptionMonsters, mine ) != -1 ) continue;
		mine._Blind = Blind;
	}

	if( _Quest == null ) return;
	_Quest.AllBlindObject<BattleQuestMonster>( Blind, ExceptionMonsters );
}

public void SetDropItem( BattleQuestMonster DropMonster )
{
	// Own monsters never drop, and a null box from CreateItem means no drop.
	if( !DropMonster || DropMonster._TeamID == e_TeamType.Mine ) return;

	e_DropType drop_type = DropMonster._Status.item_drop_type;

	BattleQuestTreasureBox item = BattleQuestTreasureBox.CreateItem( drop_type, DropMonster._DropRarity );
	if( item == null ) return;

	// The shared init parameters are replaced before the box's Initialize reads them: no entry
	// event, the dropper's stand point, enemy team and fade-in.
	BattleQuestArrangeBase.g_InitParams = new CreateObjectInitializeParameter();
	BattleQuestArrangeBase.g_InitParams._StartEvent = null;
	BattleQuestArrangeBase.g_InitParams._StandPoint = DropMonster._StandPoint;
	BattleQuestArrangeBase.g_InitParams._Team = e_TeamType.Enem;
	BattleQuestArrangeBase.g_InitParams._FadeIn = true;

	item._Trans.localRotation = Quaternion.AngleAxis( -item._MountRot, Vector3.up );
	item.Initialize();
	_DropItems.Add( item );
}

void StateTurnUpdateMonsters()
{
	// Borders are recomputed before each monster's state turn update.
	BorderUpdate();

	foreach( BattleQuestMonster mine in _MineMonsters )
		mine.StateTurnUpdate();

	foreach( BattleQuestMonster quest in GetAllEnemyMonsters() )
		quest.StateTurnUpdate();
}

public void BorderUpdate()
{
	// Dead counts divide by 5, so three dead enemies give 0.6.
	_MineDeadBorder = _MineMonsters.Where( m => !m._isAlive ).Count() / 5f;
	_EnemDeadBorder = GetAllEnemyMonsters().Where( m => !m._isAlive ).Count() / 5f;
}

#region 位置

#region プロパティ
/// <summary>_NowLocationID</summary>
public int _NowLocationID { get; private set; }
public int _NowEnemLocationID { get { return _Quest == null ? 0 : _Quest._NowLocationID; } }

/// <summary>
/// Fetches the scene component on first use and again whenever the cached one compares false under
/// Unity's object test.
/// </summary>
public SceneBattleQuest _SceneQuest
{
	get
	{
		if( !_SceneQuestCache )
			_SceneQuestCache = SceneBase.g_SelfObject.GetComponent<SceneBattleQuest>();

		return _SceneQuestCache;
	}
}

#region アビリティゲージ系
/// <summary>_NowAbilityGauge</summary>
public int _NowAbilityGauge { get; private set; }

/// <summary>_AbilityLimit</summary>
public int _AbilityLimit { get; private set; }

/// <summary>
/// Gauge minus the intervals already claimed by pending own callbacks, excluding raid parts, never
/// below zero; gauge 10 with pending 4 and 3 gives 3. Reads 0 when the player is missing or dead.
/// </summary>
public int _AbilityGauge
{
	get
	{
		if( _PlayerData == null || !_PlayerData._isAlive ) return 0;

		int decrement = 0;

		foreach( BattleQuestMonster m in _MineUseAbilityCallBacks.Keys )
		{
			if( m._RaidType == e_RaidType.Parts ) { continue; }

			decrement += m._Status.ability_interval;
		}

		return Mathf.Max( 0, _NowAbilityGauge - decrement );
	}
}

public int _DebugAbilityGauge { set { } }


public int _NowEmAbilityGauge
{
	get
	{
		return _Quest == null ? 0 : _Quest._AbilityGauge;
	}
}

public int _EmAbilityLimit
{
	get
	{
		return _Quest == null ? 0 : _Quest._AbilityLimit;
	}
}

/// <summary>
/// Same reservation rule for the enemy side, without the player check.
/// </summary>
public int _EmAbilityGauge
{
	get
	{
		int decrement = 0;

		foreach( BattleQuestMonster m in _EnemyUseAbilityCallBacks.Keys )
		{
			if( m._RaidType == e_RaidType.Parts ) { continue; }

			decrement += m._Status.ability_interval;
		}

		return Mathf.Max( 0, _NowEmAbilityGauge - decrement );
	}
}
#endregion

public MasterMonsterData _Master
{
	// Master monster data is created on first use and reused; OnDestroy drops it.
	get { return _MasterData == null ? _MasterData = new MasterMonsterData() : _MasterData; }
}

public BattleQuestBase.SaveQuestDataBase _SaveQuestData { get { return _Quest == null ? null : _Quest._BaseSaveData; } }
public BattleQuestBase.IntervalAbilityState _IntervalAbility { get { return _Quest == null ? null : _Quest._iAbilityState; } }

public QuestManager.QUEST_TYPE GetNowQuestPart()
{
	if( _Quest == null ) return QuestManager.QUEST_TYPE.TYPE_NONE;
	return _Quest._Part;
}
#endregion

/// <summary>ロケーションの変更時に発生</summary>
public void AllMonsterRankChange( int LocationID )
{
	AllMonsterRankChange( LocationID, false );
}

public void AllMonsterRankChange( int LocationID, bool warp )
{
	// Does nothing when the location is unchanged; otherwise each monster changes rank and
	// formation data, and the location is stored in GlobalState so the next save carries it.
	if( _NowLocationID == LocationID ) return;
	for( int i = 0; i < _MineMonsters.Count; i++ )
	{
		_MineMonsters[i].ChangeRank( LocationID, warp );

		if( SingleObject<UserData>.isInstance() )
			_MineMonsters[i]._FormationData = SingleObject<UserData>.instance.m_UseFormationStatus[LocationID, SingleObject<UserData>.instance.M_UseDeck];
	}

	ManagerFormationStatus nowFormation = SingleObject<UserData>.instance.m_UseFormationStatus[LocationID, SingleObject<UserData>.instance.M_UseDeck];

	_NowLocationID = _GameState.LocationID = LocationID;
}

public void AddGauge()
{
	if( _PlayerData == null || !_PlayerData._isAlive ) return;
	if( !_OnAddGauge ) return;

	// Each closed turn adds one point per listed monster, capped; five monsters with gauge 18 and
	// limit 20 give 20.
	_NowAbilityGauge = Mathf.Min( _NowAbilityGauge + _MineMonsters.Count, _AbilityLimit );
}

/// <summary>アビリティゲージ増加関数</summary>
public void StartGauge_Add( e_TeamType MyTeam, int AddValue )
{
	switch( MyTeam )
	{
		case e_TeamType.Mine: StartGauge_Add( AddValue ); break;
		default: if( _Quest != null ) _Quest.StartGauge_Add( AddValue ); break;
	}
}

public void StartGauge_Lock( e_TeamType MyTeam )
{
	switch( MyTeam )
	{
		case e_TeamType.Mine: StartGauge_Lock(); break;
		default: if( _Quest != null ) _Quest.StartGauge_Lock(); break;
	}
}

/// <summary>アビリティゲージ増加関数</summary>
public void StartGauge_Add( int AddValue )
{
	// Accumulates the continue gauge unless the boost is locked; after StartGauge_Lock sets
	// LeaderStart, nothing is added to the live gauge either.
	if( !_AddAPBoostLock )
		_ContinueAddGauge += AddValue;

	if( _GameState.LeaderStart ) return;
	_NowAbilityGauge = Mathf.Min( _NowAbilityGauge + AddValue, _AbilityLimit );
}
public void StartGauge_Lock()
{
	_AddAPBoostLock = true;
	_GameState.LeaderStart = true;
}

/// <summary>ボス戦のクリスタルの召喚はここから</summary>
public void BossCheck()
{
	if( _Quest != null )
		_Quest.BossCheck();
}

public void ChangeQuestField( BattleQuestMonster useCallMonster, bool activeField )
{
	if( _Quest != null )
		_Quest.ChangeFieldCall( useCallMonster, activeField );
}

/// <summary>ロケーションの変更時に発生</summary>
public void AllEnemyRankChange( int LocationID )
{
	if( _Quest == null ) return;

	_Quest.ChangeLocationPoint( LocationID );
}
#endregion
#endregion
/// <summary>指定の動作を行います。</summary>
void AllAnimation( MonsterMotion motion )
{
	MineAllAnimation( motion );
	if( _Quest != null )
		_Quest.AllAnimation( motion );
}

/// <summary>自軍のみ指定の動作を行います。</summary>
void MineAllAnimation( MonsterMotion motion )
{
	foreach( BattleQuestMonster mine in _MineMonsters )
		mine.SetAnimation( motion );
}

/// <summary>すべてのモンスターが止まっているか</summary>
public bool isMonsterAllFreeCheck()
{
	foreach( BattleQuestMonster item in _MineMonsters )
	{
		if( !item._IsFree ) return false;
	}
	return true;
}

/// <summary>すべてのモンスターが生きているか</summary>
public bool isMonsterAllAliveCheck()
{
	foreach( BattleQuestMonster m in _MineMonsters )
	{
		if( !m._isAlive ) return false;
	}
	return true;
}

public void HitSEPlay()
{
	// The hit number is formatted to two digits, so 8 becomes "08".
	string waza = "Sounds/SE/SE_MON000_" + SingleObject<BattleQuestParameter>.instance.HitSoundNumber.ToString( "00" );
	SystemAudio.PlaySe( waza );
}

public ManagerFormationStatus[] GetAllEnemyFloorFormation()
{
	return _Quest == null ? null : _Quest._FormationData;
}

public ManagerFormationStatus GetNowEnemyFloorFormation()
{
	// Null when there is no quest or formation data; otherwise the entry at the quest's own
	// location.
	return _Quest == null || _Quest._FormationData == null ? null : _Quest._FormationData[_Quest._NowLocationID];
}

public void SpecialAddGauge( int add_value )
{
	// Adds without the limit cap and turns gauge gain on even in tutorial.
	_NowAbilityGauge += add_value;
	_OnAddGauge = true;

	Transform gaugeTrans = _SceneQuest.m_PlayerAbilityGaugeCtrl.transform;
	
	SingleObject<BattleEffectManager>.instance.AddEffect( "VFX_BTL034_1_1", gaugeTrans );
	if( SingleObject<BattleEffectManager>.instance.LastEffectObject )
	{
		BattleEffectManager.ChangeLayerEffect( SingleObject<BattleEffectManager>.instance.LastEffectObject, LayerMask.NameToLayer( "UIObjectLayer" ) );
		SingleObject<BattleEffectManager>.instance.LastEffectObject.Scale = 0.2f;
	}
}

public void SpecialMaxMorale()
{
	// Sets morale straight to the maximum without queuing the awakening change;
	// SpecialMaxMoraleMonster performs that change.
	_Morale = SingleObject<BattleQuestParameter>.instance.MaxMorale;
	_OnAddGauge = true;

	Transform moraleObject = _SceneQuest.m_AwakeCtrl.transform.parent;
}

public bool isUseAbilityMonsterCheck( BattleQuestMonster monster )
{
	foreach( BattleQuestMonster enemy in _EnemyUseAbilityCallBacks.Keys )
	{
		// True when the monster has a pending callback on either side.
		if( enemy == monster ) return true;
	}

	foreach( BattleQuestMonster mine in _MineUseAbilityCallBacks.Keys )
	{
		if( mine == monster ) return true;
	}
	return false;
}

public void CallChangeGameTime( float Speed )
{
	// Changes take effect at once and are stored in the player preferences, which LocalInitialize
	// reads.
	Time.timeScale = _GameSpeed = Speed;
	SystemPlayerPrefs prefs = SingleObject<SystemPlayerPrefs>.instance;
	prefs.BattleQuestSpeed = Speed;
}

public void SpecialMaxMoraleMonster()
{
	MaxMoraleToAwakeningMonster();
}

public UISprite ChangeRaidTile( bool activeTile )
{
	CacheManager cache = SingleObject<CacheManager>.instance;
	Transform parent = _SceneQuest.m_FormationViewCtrl.m_RaidBGParent;
	UISprite[] raidBGs = parent.GetComponentsInChildren<UISprite>( true );
	// A tile sprite is built only when the parent holds none, counting inactive ones; it starts
	// fully transparent.
	if( raidBGs.Length == 0 )
	{
		int raid_id = _RaidContents.raid_id;
		int monster_id = _RaidContents.status.monster_id;
		UISprite tileSprite = cache.m_GetCacheRaidBossIcon( monster_id, raid_id, e_RaidIconType.UnderGround );
		tileSprite.transform.parent = parent;
		tileSprite.transform.localPosition = Vector3.zero;
		tileSprite.spriteName = "u100113";
		tileSprite.alpha = 0f;
		tileSprite.MakePixelPerfect();
		raidBGs = new UISprite[] { tileSprite }; 
	}
	return raidBGs[0];
}

public void DeadMonsterCallQuest( BattleQuestMonster monster )
{
	// Only enemy deaths are reported to the quest.
	if( monster._TeamID != e_TeamType.Enem || _Quest == null ) return;
	_Quest.LostObjectCall( monster );
}

/// <summary>
/// Destroys remaining drop boxes, clears lists and the static restart data, drops the quest, resets
/// time scale to 1, destroys the battle singletons and reactivates the scroll camera.
/// </summary>
private void OnDestroy()
{

	foreach( BattleQuestTreasureBox _ in _DropItems )
	{
		if( !_ ) continue;
		Destroy( _.gameObject );
	}
	_MineMonsters.Clear();
	_DropItems.Clear();
	_LeaderMonster = null;
	_AwakeningMonster = null;

	if( _Quest != null )
		_Quest.Clear();

	Time.timeScale = 1f;

	_MineMonsters.Clear();

	_RestartMonsters.Clear();
	_PlayerData = null;
	_Quest = null;
	_Floor = null;

	_SelectMonster = null;

	_MasterData = null;

	_RestartQuestData = null;

	_MineUseAbilityCallBacks.Clear();
	_EnemyUseAbilityCallBacks.Clear();

	SingleObject<BattleQuestCamera>.destroy();
	SingleObject<BattleEffectManager>.destroy();
	SingleObject<BattleQuestFloor>.destroy();
	if( ScrollCamera.isInstance() )
	{
		ScrollCamera.instance.gameObject.SetActiveRecursively( true );
	}
}

}
