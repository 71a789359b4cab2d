/*
 * Monster types for a raid boss made of one body and several parts. BattleQuestRaidBase only adds
 * TotalDamage to BattleQuestMonster. BattleQuestRaidBoss loads its stats from raid master data and
 * live HP, attaches a BattleQuestRaidParts component to each part's model node, and runs their
 * deferred start callbacks from its own Start. Each part forwards position, rotation, transform,
 * blind state, events and animation to the boss and tags clip and node names with its own
 * "_P<resource_id>" suffix, so a part moves and animates through the boss. A dead part renames its
 * nodes with "_D" and turns gray.
 */
using UnityEngine;
using System.Collections.Generic;


public class BattleQuestRaidBase : BattleQuestMonster
{
	public BattleQuestRaidBase() { }


	/// <summary>
	/// Damage taken so far; e.g. a max of 1000 with 750 left gives 250.
	/// </summary>
	public int TotalDamage { get { return _LIMIT - _LIFE; } }


	protected override void Awake ()
	{
		base.Awake ();
	}

	protected override void Start ()
	{
		base.Start ();
	}

	public override void Initialize ()
	{
		base.Initialize ();
	}

	public override void ChangeRank (int ChangeBlock, bool WarpMove)
	{
		base.ChangeRank (ChangeBlock, WarpMove);
	}


	public override void DeadFly (bool isRestart)
	{
		base.DeadFly (isRestart);
	}


	protected override void onBlind (bool now_blind)
	{
		base.onBlind (now_blind);
	}


	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}


	public override void Revive (bool max_life)
	{
		base.Revive (max_life);
	}


	public override float SetAnimation (MonsterMotion motionID, AnimMode playMode, string AddMotionPath)
	{
		return base.SetAnimation (motionID, playMode, AddMotionPath);
	}

	public override void UseAbility (Vector3 SelectPoint)
	{
		base.UseAbility (SelectPoint);
	}
}


public class BattleQuestRaidBoss : BattleQuestRaidBase
{
	/// <summary>
	/// Fade speeds for the entry move and the death fade-out.
	/// </summary>
	private const float c_VisibleSpeed = 3f;
	private const float c_VisibleOutSpeed = 2f;



	public BattleQuestRaidBoss() { }

	public Vector3 _RaidPoint = Vector3.zero;
	/// <summary>
	/// Battle logic sees the boss at its raid position, which can differ from where it stands
	/// (_LocalPosition).
	/// </summary>
	public override Vector3 _StandLocationPoint { get { return _RaidPoint; } }


	/// <summary>
	/// A dead boss is always blinded. The result goes to every part through _PartsBlind, which
	/// bypasses the parts' forwarding _Blind setter and so does not call back into this one.
	/// </summary>
	public override bool _Blind {
		get {
			return base._Blind;
		} set {
			bool Blind = (!this._isAlive) || value;
			base._Blind = Blind;

			foreach( var obj in _PartsDatas )
				obj._PartsBlind = Blind;
		}
	}



	private BattleQuestRaidParts[] _PartsDatas = new BattleQuestRaidParts[0];
	/// <summary>
	/// Chain of each part's base Start, filled in RaidSetting, so parts start when the boss starts
	/// rather than on their own.
	/// </summary>
	private BattleQuestManager.CallBack PartsStartCallBack;


	protected override void Start ()
	{
		base.Start ();
		if( PartsStartCallBack != null )
			PartsStartCallBack();
	}



	/// <summary>
	/// Without a start event the boss initializes and starts the raid gauge animation at once. With
	/// one, a raid_id other than 2 hides the boss first. The shared event then gets a faster fade,
	/// an end call that unhides and a move-end call that starts the gauge, and its original values
	/// are put back after base setup so later objects using the same event are unaffected.
	/// </summary>
	public override void Initialize ()
	{
		_RaidType = e_RaidType.Main;

		if( BattleQuestArrangeBase.g_InitParams._StartEvent == null )
		{
			base.Initialize ();
			SingleObject<BattleQuestManager>.instance._SceneQuest.m_ProgressCtrl.StartRaidGaugeAnimation( this );
		}
		else
		{
			if( SingleObject<BattleQuestManager>.instance._RaidContents.raid_id != 2 )
				_Blind = true;

			ArrangeEvent ArrangeData = BattleQuestArrangeBase.g_InitParams._StartEvent;

			float _SpeedBackup = ArrangeData._fadeMultiSpeed;
			ArrangeEvent.CallBack _SetEventBackup = ArrangeData._endCall;
			ArrangeEvent.CallBack _SetEvent2Backup = ArrangeData._moveEndCall;

			ArrangeData._fadeMultiSpeed = c_VisibleSpeed;
			ArrangeData._endCall = () => _Blind = false;
			ArrangeData._moveEndCall = () => SingleObject<BattleQuestManager>.instance._SceneQuest.m_ProgressCtrl.StartRaidGaugeAnimation( this );

			base.Initialize ();

			ArrangeData._fadeMultiSpeed = _SpeedBackup;
			ArrangeData._endCall = _SetEventBackup;
			ArrangeData._moveEndCall = _SetEvent2Backup;
		}

		// Scale comes from master data after the base setup.
		_MultiScale = _Status.data.boss_scale;
	}


	/// <summary>
	/// Fills _Status, positions and parts and chains the part start callbacks; the Initialize order
	/// in BattleQuestRaid runs it before the boss's own Initialize.
	/// </summary>
	public BattleQuestRaidParts[] RaidSetting( MasterRaidData.s_RaidContents raidData )
	{
		List<BattleQuestRaidParts> PartsDatas = new List<BattleQuestRaidParts>();

		var raid = SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo.value.raid;
		var boss_hp = raid.encount.active_hp;

		_Status.m_SetMasterData ( raidData.status.monster_id, false );
		_Status.monster_max_attack_value = _Status.monster_attack_value = raidData.status.attack;
		_Status.monster_max_defense_value = _Status.monster_defense_value = raidData.status.defense;
		_Status.monster_max_hp_value = raidData.status.max_hp;
		// A negative active_hp, e.g. -1, means start at max_hp.
		_Status.monster_hp_value = boss_hp < 0 ? raidData.status.max_hp : boss_hp;

		_Status.leader_flag = true;

		_Status.m_SetFormationPosition( new int[3] { raidData.status.position, 0, 0 } );

		// Placed at location 13 while reporting its raid position; when raid_id is 2 both are the
		// raid position.
		_LocalPosition = BM_Common.LocationID_ToVector3 ( 13 );
		_RaidPoint = BM_Common.LocationID_ToVector3 ( raidData.status.position );

		if( raidData.raid_id == 2 )
			_LocalPosition = _RaidPoint;


		SocialRaidPartsData[] parts_datas = raid.parts;
		foreach( var parts_data in raidData.parts )
		{
			// Parts are matched to live data by parts_id; an unmatched part, or a negative
			// active_hp, starts at max_hp.
			int index = System.Array.FindIndex ( parts_datas, obj => obj.parts_id == parts_data.parts_id );
			int parts_hp = index == -1 ? parts_data.max_hp : parts_datas[ index ].active_hp;
			ManagerStatusProxy status = new ManagerStatusProxy();
			status.m_SetMasterData ( parts_data.monster_id, false );

			string path = "P" + status.data.resource_id ;
			// The component goes on the boss's model node named "_P" plus the part's resource_id.
			GameObject Stage = SearchMaterialObject ( "_" + path );
			BattleQuestRaidParts parts = Stage.AddComponent<BattleQuestRaidParts>();

			status.monster_max_attack_value = status.monster_attack_value = parts_data.attack;
			status.monster_max_defense_value = status.monster_defense_value = parts_data.defense;
			status.monster_max_hp_value = parts_data.max_hp;
			status.monster_hp_value = parts_hp < 0 ? parts_data.max_hp : parts_hp;
			status.leader_flag = false;
			// Zeroes the part's ability_interval; the raid countdown in IntervalAbilityState reads
			// ability_wait instead.
			status.data.ability_interval = 0;

			parts._Status = status;


			// SetParentMain binds the part and returns its base Start, which is chained to run
			// from the boss's Start.
			PartsStartCallBack += parts.SetParentMain ( this, path, parts_data.position, parts_data.ability_use_probability );


			PartsDatas.Add ( parts );
		}

		_PartsDatas = PartsDatas.ToArray();
		return _PartsDatas;
	}

	/// <summary>
	/// Public entry to the protected AddEvent, used by the raid floor and by parts.
	/// </summary>
	public void PublicAddEvent( ArrangeEvent _eventData )
	{
		AddEvent ( _eventData );
	}


	public void SetRotate( float rotate )
	{
		_Rotate = rotate;
	}



	/// <summary>
	/// Ignored while alive or on restart, and raid_id 2 uses the base death. Otherwise it queues
	/// the DEAD_FLY event twice, changing its start function between the two AddEvent calls. If the
	/// boss was the monster using an ability, the decrement callback gets the interval and the
	/// ability is cancelled; state is then reset and a boss status triggers the manager's
	/// BossCheck.
	/// </summary>
	public override void DeadFly (bool isRestart)
	{
		if( _isAlive || isRestart )
			return ;


		if( SingleObject<BattleQuestManager>.instance._RaidContents.raid_id == 2 )
		{
			base.DeadFly( isRestart );
			return ;
		}


		_MotionWait = SingleObject<BattleQuestParameter>.instance.DeadWaitTime;
		ArrangeEvent	_deadArrangeInfo = new ArrangeEvent();
		_deadArrangeInfo._endMotion	= MonsterMotion.DEAD_FLY;
		_deadArrangeInfo._endAngle	= _Rotate;
		_deadArrangeInfo._moveAngleLock = true;
		_deadArrangeInfo._endPoint	= _StandPoint;
		_deadArrangeInfo._fadeOutSpeed = c_VisibleOutSpeed;

		_deadArrangeInfo._loopFunc = () => _Blind = true;

		_deadArrangeInfo._startFunc = () => {
			SystemAudio.PlaySe ( "Sounds/SE/SE_UI021", SystemAudio.SeVolumeMax, false, 0f );
			return true;
		};
		AddEvent( _deadArrangeInfo );

		_deadArrangeInfo._startFunc = () => _isVisible == -1;
		AddEvent( _deadArrangeInfo );

		if( _Manager.isUseAbilityMonsterCheck( this ) )
		{
			if( _UseAbilityDecFunc != null )
				_UseAbilityDecFunc( _Status.ability_interval );
			UseAbilityCancel();
		}

		ResetState();

		if( _Status.isBoss )
			_Manager.BossCheck();
	}
}


public class BattleQuestRaidParts : BattleQuestRaidBase
{
	private const string c_DEAD_NAME = "_D";
	/// <summary>
	/// Child names holding these tags are never renamed on death.
	/// </summary>
	private readonly string[] c_DONT_DEAD_NAMES = new string[] { "ef_attack", "ef_cent", "ef_hit", "ef_state" };


	private BattleQuestRaidBoss _Main;


	private Transform _PartsTrans;

	private Vector3 _PartsPoint = Vector3.zero;
	private Vector3 _PartsLocation = Vector3.zero;
	/// <summary>
	/// Each override defers to the boss once bound and falls back to the part's own values
	/// otherwise; position setters are ignored.
	/// </summary>
	public override Vector3 _StandPoint { get { return _Main ? _Main._StandPoint : _PartsPoint; } set { } }
	public override Vector3 _LocalPosition { get { return _Main ? _Main._LocalPosition : _PartsLocation; } set { } }
	/// <summary>
	/// Battle location is the part's own position, not the boss's.
	/// </summary>
	public override Vector3 _StandLocationPoint { get { return _PartsPoint; } }
	public override float _Rotate {
		get {
			return _Main ? _Main._Rotate : 0f;
		}
		// Rotation writes go to the boss, so turning a part turns the whole body.
		protected set {
			if( _Main )
				_Main.SetRotate ( value );
		}
	}
	public override Transform _Trans { get { return _Main ? _Main._Trans : _PartsTrans; } protected set { } }


	public override bool _Blind {
		get {
			return _Main ? _Main._Blind : base._Blind;
		} set {
			if( _Main )
				_Main._Blind = value;
		}
	}

	/// <summary>
	/// The part's own blind flag, set by the boss's _Blind setter.
	/// </summary>
	public bool _PartsBlind {
		get {
			return base._Blind;
		}
		set {
			base._Blind = value;
		}
	}


	public override bool _GlobalPosition {
		get {
			return _Main ? _Main._GlobalPosition : base._GlobalPosition;
		}
		set {
			if( _Main )
				_Main._GlobalPosition = value;
		}
	}



	public BattleQuestRaidParts() { }


	public string _PartsName { get; private set; }
	public int _Probability { get; private set; }



	/// <summary>
	/// Captures its own transform before the base Awake; _PartsName stays empty until
	/// SetParentMain.
	/// </summary>
	protected override void Awake ()
	{
		_PartsName = string.Empty;
		_PartsTrans = base.transform;

		base.Awake ();
	}

	/// <summary>
	/// Empty: the base Start runs through the boss's callback chain instead.
	/// </summary>
	protected override void Start ()
	{

	}



	/// <summary>
	/// Hides the shared start event during base setup so a part makes no entry move of its own,
	/// then puts it back for objects initialized later.
	/// </summary>
	public override void Initialize ()
	{
		_RaidType = e_RaidType.Parts;

		var EventData = BattleQuestArrangeBase.g_InitParams._StartEvent;
		BattleQuestArrangeBase.g_InitParams._StartEvent = null;

		base.Initialize ();

		BattleQuestArrangeBase.g_InitParams._StartEvent = EventData;

		DeadFly();
	}


	/// <summary>
	/// Runs only FreeUpdate each frame.
	/// </summary>
	protected override void Update ()
	{
		FreeUpdate ();
	}



	public override void AttachShadow ()
	{

	}

	/// <summary>
	/// Unbound parts and null events are dropped; otherwise the event is tagged with the part's
	/// suffix and queued on the boss.
	/// </summary>
	protected override void AddEvent( ArrangeEvent _eventData )
	{
		if( !_Main ) return;
		if( null == _eventData ) return;
		_eventData._addMotionPath = "_" + _PartsName;
		_Main.PublicAddEvent ( _eventData );
	}


	/// <summary>
	/// Returns base.Start as a delegate either way; with no boss or an empty name the part keeps
	/// its defaults. E.g. name "P12" and position 4 put the part at location 4 with the clip suffix
	/// "_P12".
	/// </summary>
	public BattleQuestManager.CallBack SetParentMain( BattleQuestRaidBoss MainData, string partsName, int position, int probability )
	{
		_Main = MainData;

		if( !_Main || string.IsNullOrEmpty( partsName ) )
			return base.Start;


		_PartsLocation = _PartsPoint = BM_Common.LocationID_ToVector3 ( position );
		_PartsName = partsName;
		_Probability = probability;

		_Status.m_SetFormationPosition( new int[3] { position, 0, 0 } );

		return base.Start;
	}



	/// <summary>
	/// A part cannot attack once its boss is dead.
	/// </summary>
	public override bool Attack( BattleQuestMonster _select )
	{
		if( _Main && !_Main._isAlive )
			return false;

		return base.Attack ( _select );
	}


	/// <summary>
	/// Clears its own root only when the boss is missing or dead, then clears the boss's root.
	/// </summary>
	public override void RootClear( bool now )
	{
		if( !_Main || !_Main._isAlive )
			base.RootClear( now );
		_Main.RootClear( now );
	}


	/// <summary>
	/// Animates the boss with this part's suffix in place of the one passed in; returns -1 when
	/// unbound.
	/// </summary>
	public override float SetAnimation (MonsterMotion motionID, AnimMode playMode, string AddMotionPath)
	{
		if( !_Main )
			return -1;
		return _Main.SetAnimation ( motionID, playMode, "_" + _PartsName );
	}


	/// <summary>
	/// Node lookups get the part suffix, e.g. "ef_hit" becomes "ef_hit_P12", searched under the
	/// boss when bound.
	/// </summary>
	public override Transform SearchObject (string search)
	{
		string path = search + "_" + _PartsName;
		if( !_Main )
			return base.SearchObject ( path );
		return _Main.SearchObject ( path );
	}



	/// <summary>
	/// Parts never change rank.
	/// </summary>
	public override void ChangeRank (int ChangeBlock, bool WarpMove)
	{

	}

	public override void SetLocalRotation (float valueRot, bool isGlobalRot)
	{
		if( _Main ) _Main.SetLocalRotation( valueRot, isGlobalRot );
	}


	public override void UseAbilityCancel ()
	{
		
	}


	/// <summary>
	/// For a dead part, appends "_D" to every node under the shared transform that carries the part
	/// suffix, skipping effect anchors, skinned meshes and nodes already tagged, so repeated calls
	/// don't stack; e.g. "arm_P12" becomes "arm_P12_D". With a boss, it then forces an animation
	/// reset and plays STAND, DAMAGE, STAND before graying the part.
	/// </summary>
	public override	void DeadFly( bool isRestart )
	{
		if( _isAlive ) return ;


		foreach( var tr in _Trans.GetComponentsInChildren<Transform>() )
		{
			if( !tr.name.Contains ( "_" + _PartsName ) )
				continue;
			if( System.Array.FindIndex ( c_DONT_DEAD_NAMES, n => tr.name.Contains( n ) ) != -1 )
				continue;
			if( tr.GetComponent<SkinnedMeshRenderer>() )
				continue;
			if( tr.name.Contains( c_DEAD_NAME ) )
				continue;

			tr.name += c_DEAD_NAME;
		}

		if( _Main )
		{
			_Main._ResetAnimationSet = true;
			_Main.SetAnimation ( MonsterMotion.STAND );
			_Main.SetAnimation ( MonsterMotion.DAMAGE );
			_Main.SetAnimation ( MonsterMotion.STAND );
		}


		SetColor ( Color.gray );
	}
}
