/*
 * Holds the shared state of one battle-quest floor: the enemy formations, the ability gauge and
 * its cap, the last-floor flag, a save record, and the countdown for a raid part's delayed
 * ability. Initialize reads the current floor from the user's quest start info, builds up to three
 * formations, and places each arranged object through one shared start event. On a restart it
 * restores the gauge, the save code and the interval state. Subclasses fill in the many empty
 * virtual hooks. TurnInclement and StartGauge_Add raise the gauge up to _AbilityLimit, and
 * StartGauge_Lock makes later StartGauge_Add calls do nothing through the saved LeaderAddGauge
 * flag.
 */
using UnityEngine;

public abstract class BattleQuestBase
{
	public const string BOSS_BGM = "BGM004";

	/// <summary>
	/// Number of formation slots Initialize creates; slots the floor type does not fill stay null.
	/// </summary>
	public const int ENEMY_FORMATION_LENGTH = 3;
	/// <summary>
	/// Filled only when a UserData instance exists; Initialize hands slot 0 to every arranged
	/// object.
	/// </summary>
	public ManagerFormationStatus[] _FormationData;

	/// <summary>
	/// Save record written as Serialize() and LeaderAddGauge joined by '&amp;', and subclasses add
	/// their own fields by overriding Serialize and Deserialize; e.g. with an empty Serialize and
	/// LeaderAddGauge true, GetCode yields "&amp;True".
	/// </summary>
	public class SaveQuestDataBase
	{
		/// <summary>
		/// Set by StartGauge_Lock; once true, StartGauge_Add leaves the gauge unchanged, and the
		/// flag travels in the save code so it survives a restart.
		/// </summary>
		public bool LeaderAddGauge = false;


		protected virtual string Serialize()
		{
			return string.Empty;
		}
		protected virtual void Deserialize( string code )
		{

		}

		public virtual void ResetRevive(){}

		public string GetCode()
		{
			var codes = new string[] { Serialize (), LeaderAddGauge.ToString () };
			return string.Join ( "&", codes );
		}

		/// <summary>
		/// Null or empty codes leave the record untouched. The first '&amp;' field goes to
		/// Deserialize; a second field that fails bool parsing sets LeaderAddGauge to false, while
		/// a code with no '&amp;' keeps the current flag.
		/// </summary>
		public void SetCode( string code )
		{
			if( string.IsNullOrEmpty( code ) )
				return ;

			string[] data = code.Split( '&' );

			Deserialize( data[ 0 ] );
			if( 2 <= data.Length && !bool.TryParse ( data[ 1 ], out LeaderAddGauge ) )
				LeaderAddGauge = false;
		}
	}

	public QuestManager.QUEST_TYPE _Part { get; protected set; }
	public int _AbilityGauge { get; protected set; }
	public int _AbilityLimit { get; protected set; }
	public int _NowLocationID { get; protected set; }
	public bool _LastQuest { get; protected set; }
	public SaveQuestDataBase _BaseSaveData { get; protected set; }

	public BattleQuestManager.CallBack _FreeLastCall;

	/// <summary>
	/// When true, TurnInclement adds nothing; this class never sets it.
	/// </summary>
	protected bool _InclementBreak;

	public IntervalAbilityState _iAbilityState = new IntervalAbilityState();
	/// <summary>
	/// Tracks one pending part ability: the bound part by resource_id (0 means none), the turns
	/// left, and the target location ID. An interval of -1 means nothing has been scheduled yet.
	/// </summary>
	public class IntervalAbilityState
	{
		public int interval { get; private set; }
		public int parts_id { get; private set; }
		public int target { get; private set; }



		/// <summary>
		/// True when no part is bound or the countdown has run out, which is when the raid floor
		/// may pick a new ability.
		/// </summary>
		public bool isAbilitySelect { get { return parts_id == 0 || interval <= 0; } }
		/// <summary>
		/// Countdown shown to the player as (interval + 1) mod 10, floored at 0; e.g. interval 3
		/// gives 4, 9 gives 0, and -1 gives 0.
		/// </summary>
		public int view_turn { get { return Mathf.Max( 0, (interval + 1) % 10 ); } }



		public IntervalAbilityState()
		{
			interval = -1;
			parts_id = 0;
			target = 0;
		}



		/// <summary>
		/// Binds the part and starts its countdown only when the part was chosen, no countdown is
		/// running, and the part is alive with ability data. Returns the new interval, or 0 for any
		/// refusal; a part whose ability_wait is 0 also returns 0, the same as a refusal.
		/// </summary>
		public int IntervalSet( BattleQuestRaidParts parts, int TargetPoint, bool UseNewSelectAbility )
		{
			if( !UseNewSelectAbility )
				return 0;
			if( interval > 0 )
				return 0;
			if( !parts._AbilityData.HasValue )
				return 0;
			if( !parts._isAlive )
				return 0;


			parts_id = parts._Status.data.resource_id;
			interval = parts._Status.data.ability_wait;
			target = TargetPoint;

			return interval;
		}


		/// <summary>
		/// Counts one turn down while a part is bound; interval can go below zero, which
		/// isAbilitySelect treats as finished.
		/// </summary>
		public void EmitUpdate()
		{
			if( parts_id == 0 )
				return ;
			interval --;
		}
		/// <summary>
		/// Looks up the bound part among live parts and does nothing if it is not alive. While
		/// interval is 0 or more it posts a remaining-turns message, and only at exactly 0 does it
		/// fire the ability at the stored target.
		/// </summary>
		public void EmitIntervalAbility( BattleQuestRaidParts[] partsData )
		{
			if( parts_id == 0 )
				return ;

			int index = System.Array.FindIndex( partsData, p => p._isAlive && p._Status.data.resource_id == parts_id );
			if( index == -1 ) return ;

			if( 0 <= interval )
				SingleObject<BattleUIEffectManager>.instance.m_GetInfoCtrl.RaidTurnMessage ( partsData[ index ]._Status.data.ability_name, string.Format( "離發動技能尚餘{0}回合", interval ) );
			if( interval != 0 )
				return ;


			partsData[ index ].UseAbility( target );

			// Otherwise parts_id stays set; the next EmitUpdate drives interval below zero, so
			// isAbilitySelect lets a new part be chosen.
			if( System.Linq.Enumerable.Count ( System.Linq.Enumerable.Where ( partsData, p => p && p._isAlive && p._AbilityData.HasValue ) ) == 1 )
				//残すのは1部位で決定した後
				parts_id = 0;
		}


		/// <summary>
		/// Clears the binding and zeroes interval only when the given part is dead and is the bound
		/// one; null or live parts are ignored.
		/// </summary>
		public void DeadIsDetatchAbility( BattleQuestRaidParts parts )
		{
			if( parts == null || parts._isAlive )
				return ;

			if( parts_id == parts._Status.data.resource_id )
			{
				parts_id = 0;
				interval = 0;
			}
		}


		/// <summary>
		/// True when a countdown is set (0 or more) and it belongs to the given part.
		/// </summary>
		public bool IsUseIntervalAbilityCheck( BattleQuestRaidParts parts )
		{
			return interval >= 0 && parts != null && parts_id == parts._Status.data.resource_id;
		}


		/// <summary>
		/// Restores the three fields from the raid save record; GetParameterInterval writes the
		/// same three back, so the pair round-trips.
		/// </summary>
		public void SetParameterInterval( ref LocalRaidData.s_RaidData local_data )
		{
			parts_id = local_data.use_ability_parts_id;
			interval = local_data.use_ability_turn;
			target = local_data.use_ability_target;
		}

		public void GetParameterInterval( ref LocalRaidData.s_RaidData local_data )
		{
			local_data.use_ability_parts_id = parts_id;
			local_data.use_ability_turn = interval;
			local_data.use_ability_target = target;
		}
	}



	/// <summary>
	/// Step order matters: the shared start event is prepared before each object's Initialize reads
	/// g_InitParams, and on a restart the event is cleared so objects skip the entry move.
	/// </summary>
	public virtual void Initialize( int currentQuest, params BattleQuestArrangeBase[] arrangeObjects )
	{
		#region 配置データの作成

		// Every enemy object starts one floor chip to the right and on the enemy team.
		BattleQuestArrangeBase.g_InitParams._OffSet = Vector3.right * BattleQuestFloor.c_WidthChip;
		BattleQuestArrangeBase.g_InitParams._Team = e_TeamType.Enem;

		// ArrangeEvent is a class, so _arrangeInfoDemo is the shared start event itself; each loop
		// pass sets its end point and angle just before that object's Initialize reads it.
		ArrangeEvent	_arrangeInfoDemo	= BattleQuestArrangeBase.g_InitParams._StartEvent;
		_arrangeInfoDemo._velocity			= BattleQuestFloor.c_ScrollSpeed;
		_arrangeInfoDemo._moveAngleLock		= true;



			System.Collections.Generic.List<ManagerFormationStatus> dataList = new System.Collections.Generic.List<ManagerFormationStatus> ();
			if( SingleObject<UserData>.isInstance() )
			{
				System.Collections.Generic.Dictionary<string, SocialQuestInfo.m_Floor> SubData = SingleObject<UserData>.instance.m_BattleQuestStartInfo.info;
				// Pre-fills three null slots so indices 0–2 can be assigned by floor type; a
				// normal battle fills only slot 0 and a raid floor fills none.
				for( int i = ENEMY_FORMATION_LENGTH ; 0 < i ; -- i )
					dataList.Add ( null );

				// Floors are keyed "count_" plus the quest number, e.g. quest 3 reads "count_3"; a
				// missing key makes the dictionary indexer throw.
				SocialQuestInfo.m_Floor currentFloor = SubData[ "count_" + currentQuest ];
				switch ( currentFloor.floor_type )
				{
					case QuestManager.QUEST_TYPE.TYPE_BATTLE :
						dataList[ 0 ] = new ManagerFormationStatus ( currentFloor.quest_battle_monster_formation );
						break;

					case QuestManager.QUEST_TYPE.TYPE_BOSS_BATTLE:
					{
						SocialQuestInfo.m_Floor.m_BossFormation[] datas = currentFloor.quest_battle_boss;

						dataList[ 0 ]	= new ManagerFormationStatus ( datas, e_FormationPositionType.Main );
						dataList[ 1 ]	= new ManagerFormationStatus ( datas, e_FormationPositionType.Sub1 );
						dataList[ 2 ]	= new ManagerFormationStatus ( datas, e_FormationPositionType.Sub2 );
						_LastQuest		= true;
						break;
					}

					case QuestManager.QUEST_TYPE.TYPE_RAID_BATTLE:
						_LastQuest = true;
						break;
				}
				_FormationData = dataList.ToArray ();
			}
			foreach( var _arrangeObj in arrangeObjects )
			{
				if( _arrangeObj == null ) continue;

				// Each object faces opposite its mount rotation, and the entry move ends at its
				// own position and angle.
				_arrangeObj._Trans.localRotation		= Quaternion.AngleAxis ( -_arrangeObj._MountRot, Vector3.up );
				BattleQuestArrangeBase.g_InitParams._StandPoint	= _arrangeObj._LocalPosition;
				_arrangeInfoDemo._endPoint				= BattleQuestArrangeBase.g_InitParams._StandPoint;
				_arrangeInfoDemo._endAngle				= -_arrangeObj._MountRot;
				BattleQuestArrangeBase.g_InitParams._StartEvent	= _arrangeInfoDemo;

				// On a restart the start event is nulled so objects appear in place; the next pass
				// assigns it again.
				if( BattleQuestManager._RestartQuestData.HasValue )
				{
					BattleQuestArrangeBase.g_InitParams._StartEvent	= null;
				}

				_arrangeObj.Initialize ();

				// Every object gets the slot-0 formation, which is null on raid floors.
				_arrangeObj._FormationData = _FormationData [0];
			}

			// A subclass may create a richer save record before this runs; only a missing one is
			// replaced.
			if( _BaseSaveData == null ) _BaseSaveData = new SaveQuestDataBase ();

			if( BattleQuestManager._RestartQuestData.HasValue )
			{
				_AbilityGauge = BattleQuestManager._RestartQuestData.Value.em_ability;
				// The resume response is "code:state" (SceneBattleQuest.m_SaveQuest); the first part holds the base save code.
				_BaseSaveData.SetCode ( BattleQuestManager._RestartQuestData.Value.quest_response.Split( ':' )[ 0 ] );
				_iAbilityState.SetParameterInterval( ref BattleQuestManager._LocalRaidData );
			}


		#endregion
	}


	public virtual void AllAnimation( MonsterMotion motion ) {}



	public virtual T Select<T>( T BaseData ) where T : BattleQuestArrangeBase { return null; }



	public virtual void Update() {}
	public virtual void AllBlindObject<T>( bool Blind, params T[] ExceptionObjects ) where T : BattleQuestArrangeBase { }

	public virtual bool isObjectAllFreeCheck(){ return true; }
	public virtual void AllObjectActive() {}


	public virtual bool isEndFloorCheck(){ return true; }
	public virtual T GetFloorObject<T>( Vector3 points ) where T : BattleQuestArrangeBase { return null; }

	public virtual T[] GetAllArrangeObjects<T>() { return new T[ 0 ]; }
	public virtual void ChangeLocationPoint( int LocationID ) {}
	/// <summary>
	/// Parameterless overload forwards with isStartCall false.
	/// </summary>
	public void SelectUseAbilityObjectCheck(){ SelectUseAbilityObjectCheck ( false ); }
	public virtual void SelectUseAbilityObjectCheck( bool isStartCall ) {}


	public virtual void Clear ()
	{
	}

	/// <summary>
	/// Adds AddGagueCount once per call, capped at _AbilityLimit, unless _InclementBreak or the
	/// manager's _OnAddGauge blocks it; e.g. gauge 97, limit 99 and an add of 6 gives 99.
	/// </summary>
	public void TurnInclement()
	{
		if( _InclementBreak )
			return ;
		if( !SingleObject<BattleQuestManager>.instance._OnAddGauge )
			return ;

		_AbilityGauge = Mathf.Min ( _AbilityLimit, _AbilityGauge + AddGagueCount() );
	}
	protected virtual int AddGagueCount()
	{
		return 1;
	}


	/// <summary>
	/// Same cap as TurnInclement, but skipped once StartGauge_Lock has set LeaderAddGauge.
	/// </summary>
	public void StartGauge_Add( int AddValue )
	{
		if( _BaseSaveData.LeaderAddGauge )
			return ;

		_AbilityGauge = Mathf.Min ( _AbilityLimit, _AbilityGauge + AddValue );
	}
	public void StartGauge_Lock()
	{
		_BaseSaveData.LeaderAddGauge = true;
	}


	public virtual void BossCheck() {}


	public virtual void LostObjectCall( BattleQuestArrangeBase arrangeObj ) {}

	public virtual void ChangeFieldCall( BattleQuestMonster useCallMonster, bool isActiveField ) {}


	void OnDestory ()
	{
		_FormationData = null;
	}
}
