/*
 * Holds one monster's battle and collection state: identity fields, a level derived from
 * experience, current and maximum HP, attack and defense, and a formation placement array with one
 * entry per deck. Stats come from master data. m_SetMasterData loads a MasterMonsterData record,
 * m_SetMonsterLevel turns monster_exp into a level capped at that record's max_level, and
 * m_set_status places each stat linearly between the record's min and max for that level. The
 * setters for owned, friend, enemy and player monsters fill identity fields and then call
 * m_SetMasterData, so the level it derives uses whatever monster_exp holds at that moment. The
 * formation methods read the active deck and formation from the UserData singleton, and the static
 * comparers order KeyValuePair lists for sorting monster lists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class ManagerStatusProxy {
    /// <summary>
    /// -1 marks a proxy with no owned-monster record; the constructor, ResetStatus,
    /// m_ResetFriendData and m_SetFriendDeckparam store -1, while the player path stores 0.
    /// </summary>
    public int		user_monster_id = -1;
	public int		user_id = 0;
    public int      monster_exp = 0,ability_level = 1;
    public bool     leader_flag = false,friend_flag = false,isBoss = false;
    public e_DropType item_drop_type = e_DropType.None;
    /// <summary>
    /// Current and maximum stats. The reset and reload paths fill them from m_set_status, the enemy
    /// and player setters can take them from a supplied array, and the HP, attack and defense
    /// comparers sort on the current values.
    /// </summary>
    public int      monster_hp_value = 0,monster_max_hp_value = 0;
    public int      monster_attack_value = 0,monster_max_attack_value = 0;
    public int      monster_defense_value = 0,monster_max_defense_value = 0;
    public float    multi_ability = 1.0f;
    public System.DateTime	created = System.DateTime.Now;
    public System.DateTime	updated = System.DateTime.Now;

    public bool     start_awake = false;
    public int      add_attack = 0,add_defense = 0;
    public bool     favorite = false;
	/// <summary>
	/// Master record that every derived value reads: the level cap, stat ranges, resource name,
	/// sale value and build-up values. m_SetMasterData replaces it.
	/// </summary>
	public MasterMonsterData.s_Monster data = new MasterMonsterData.s_Monster();

	/// <summary>
	/// Backing value for monster_level. Apart from its initial value of 1, only m_SetMonsterLevel
	/// writes it.
	/// </summary>
	public int      level = 1;
    public bool awakening;
	/// <summary>
	/// For organizaition_id, -1 means the monster is not placed in a deck (m_CheckPutLocation). 0
	/// with a false friend_flag identifies the player character (m_CheckPlayerCharacter). The
	/// friend deck setup stores 5.
	/// </summary>
	public int      drop_rupee,drop_exp,organizaition_id;

    private e_DropType e_DropType;
    private LocationProxy locationProxy;
	/// <summary>
	/// One Location per deck, indexed by deck number 0 to 2. Each Location's Position array is
	/// indexed by formation and holds the placement value for that formation.
	/// </summary>
	public Location[]	
					Position = new Location[3] ;


	//###########################
	// 変数のセット
	//###########################
	/// <summary>
	/// 起動時初期化を行う
	/// </summary>
	public ManagerStatusProxy()
	{
		// Fills all three deck slots so that later indexing by deck never meets a null entry. The
		// copy constructor does not run this loop.
		for( int i = 0; i < 3 ; i ++)
		{
			Position[i] = new Location();
		}
		organizaition_id = -1;
		user_id = 0;
		monster_exp = 0;
		ability_level = 1;
		leader_flag = false;
		friend_flag = false;
		isBoss = false;
		item_drop_type = e_DropType.None;
		multi_ability = 1.0f;
		start_awake = false;
		add_attack = 0;
		add_defense = 0;
		favorite = false;
		user_monster_id = -1;
		data = new MasterMonsterData.s_Monster( );
	}
	/// <summary>
	/// コピーする情報を転送します
	/// モンスター情報を初期化する場合はTrueを設定してください。
	/// </summary>
	/// <returns>The parameter.</returns>
	/// <param name="_status">Status.</param>
	public ManagerStatusProxy(ManagerStatusProxy _status ,bool _ParamReset = true)
	{
		// Field initializers still run for this constructor, but the parameterless constructor
		// does not, so Position starts as three null entries until ClonePosition replaces it
		// below. friend_flag is copied here, unlike in m_SetParam.
		user_id         = _status.user_id;
		monster_exp     = _status.monster_exp;
		ability_level   = _status.ability_level;
		leader_flag     = _status.leader_flag;
		friend_flag     = _status.friend_flag;
		isBoss          = _status.isBoss;
		item_drop_type  = _status.item_drop_type;
		multi_ability   = _status.multi_ability;
		start_awake     = _status.start_awake;
		add_attack      = _status.add_attack;
		add_defense     = _status.add_defense;
		favorite        = _status.favorite;
        user_monster_id = _status.user_monster_id;
        created         = _status.created;
        updated         = _status.updated;
        data            = _status.data;
        organizaition_id = _status.organizaition_id;
		//ステータス値の再取得

		//StatusProxy と MasterMonsterData の適用
		if( _ParamReset )
		{
			// The level is recomputed from the copied exp, and every stat is regenerated at that
			// level. m_set_status with 0 uses monster_level - 1, so current values come back equal
			// to the maximums.
			m_SetMonsterLevel( );
			monster_hp_value		 = m_set_status( e_StatusType.HP ,0);
			monster_max_hp_value	 = m_set_status( e_StatusType.HPMax ,0);
			monster_attack_value	 = m_set_status( e_StatusType.Attack ,0);
			monster_max_attack_value = m_set_status( e_StatusType.AttackMax ,0);
			monster_defense_value	 = m_set_status( e_StatusType.Defense ,0);
			monster_max_defense_value= m_set_status( e_StatusType.DefenseMax ,0);
		}
		else
		{
			// The level is not recomputed on this path, so monster_level keeps its initial 1 even
			// when the copied stats belong to a higher level.
			monster_hp_value		 = _status.monster_hp_value;
			monster_max_hp_value	 = _status.monster_max_hp_value;
			monster_attack_value	 = _status.monster_attack_value;
			monster_max_attack_value = _status.monster_max_attack_value;
			monster_defense_value	 = _status.monster_defense_value;
			monster_max_defense_value= _status.monster_max_defense_value;
		}
		// If the source has no Position array, this instance keeps the three null Location entries
		// from its field initializer.
		if( _status.Position == null || Position == null )
		{
			return;
		}
		if( _status.Position != null )
		{
			// ClonePosition builds a new array from each Location's Clone, so the two proxies do
			// not share the array itself.
			Position = _status.ClonePosition;
		}
	}
	

    /// <summary>
    /// Read-only; the level changes only through m_SetMonsterLevel.
    /// </summary>
    public int monster_level { get { return level; } }

	/// <summary>
	/// Looks monster_exp up in the master level table and caps the result at data.max_level, so
	/// data must already hold the right record. For example, exp that maps to level 60 with a
	/// max_level of 50 yields 50. Zero exp short-circuits to level 1 without consulting the table.
	/// </summary>
	public void m_SetMonsterLevel( )
	{
		//0の場合ではLvアップ直前の可能性がある。
		if(monster_exp != 0 )
		{
			var Data = new MasterMonsterData( );
			this.level = Data.m_GetMonsterLevel(this.monster_exp);
			this.level = this.level < this.data.max_level ? this.level : this.data.max_level;
		}
		else
		{
			this.level = 1;
		}
	}


	/// <summary>
	/// Requires every entry of Position to be non-null, because each element's Clone is read.
	/// </summary>
	public Location[] ClonePosition
	{
		get
		{
			return Position.Select(p => p.Clone).ToArray();
		}
	}
	/// <summary>
	/// Indexes by the static UserData.GlobalUseDeck, whereas the other formation methods use the
	/// singleton's M_UseDeck. The setter stores the caller's array reference instead of copying its
	/// values, so later edits to that array show up here.
	/// </summary>
	public int[] FormationPositions
	{
		get{ return Position[UserData.GlobalUseDeck].Position;}
		set{ Position[UserData.GlobalUseDeck].Position = value;}
	}

	//###########################
	// Clone返還プロパティ
	//###########################

	/// <summary> 
	/// Clone operation.
	/// </summary> 
	public ManagerStatusProxy Clone
	{
		// MemberwiseClone makes a shallow copy. The Position array and any reference-type fields
		// are shared with the original, so replace Position (for example with ClonePosition)
		// before editing formations on the copy.
		get{ return base.MemberwiseClone() as ManagerStatusProxy ; } 
	}
	/// <summary>
	/// Works like the copy constructor but on an existing instance, and _ParamReset defaults to
	/// false. friend_flag is not copied. The level is always recomputed from the copied exp, even
	/// when the stats are copied as they are.
	/// </summary>
	public void m_SetParam( ManagerStatusProxy _status , bool _ParamReset = false)
	{
		user_id = _status.user_id;
		monster_exp = _status.monster_exp;
		ability_level = _status.ability_level;
		leader_flag = _status.leader_flag;
		isBoss = _status.isBoss;
		item_drop_type = _status.item_drop_type;
		multi_ability = _status.multi_ability;
		start_awake = _status.start_awake;
		add_attack = _status.add_attack;
		add_defense = _status.add_defense;
		favorite = _status.favorite ;
		user_monster_id = _status.user_monster_id;
		created         = _status.created;
		updated         = _status.updated;
		data            = _status.data;
        organizaition_id = _status.organizaition_id;


		m_SetMonsterLevel();

		if( _ParamReset )
		{
			monster_hp_value		 = m_set_status( e_StatusType.HP ,0);
			monster_max_hp_value	 = m_set_status( e_StatusType.HPMax ,0);
			monster_attack_value	 = m_set_status( e_StatusType.Attack ,0);
			monster_max_attack_value = m_set_status( e_StatusType.AttackMax ,0);
			monster_defense_value	 = m_set_status( e_StatusType.Defense ,0);
			monster_max_defense_value = m_set_status( e_StatusType.DefenseMax ,0);
		}
		else
		{
			monster_hp_value		 = _status.monster_hp_value;
			monster_max_hp_value	 = _status.monster_max_hp_value;
			monster_attack_value	 = _status.monster_attack_value;
			monster_max_attack_value = _status.monster_max_attack_value;
			monster_defense_value	 = _status.monster_defense_value;
			monster_max_defense_value= _status.monster_max_defense_value;
		}
		if( _status.Position == null || Position == null )
		{
			return;
		}
		if( _status.Position != null )
		{
			Position = _status.ClonePosition;
		}
	}

	/// <summary>
	/// Builds "MON", then resource_id padded to three digits, then the entry
	/// ProjectData.g_EvolutionResource holds for the evolution stage. For example, resource_id 7
	/// gives "MON007" followed by that entry. evolution_stage must be a valid index into that
	/// table.
	/// </summary>
	public string resource_name{
		get{ 
			return "MON"	+ data.resource_id.ToString().PadLeft( 3 , '0' )
							+ ProjectData.g_EvolutionResource[data.evolution_stage];
		}
	}
	//###################################################
	// フレンドボーナス時にStatus値は初期化する
	//###################################################
	public void m_ResetFriendData()
	{
		// Clears stats and identity back to a blank master record. leader_flag, friend_flag,
		// isBoss, organizaition_id, level and Position stay untouched, so the slot keeps its deck
		// role.
		monster_hp_value = 0;
		monster_max_hp_value = 0;
		monster_attack_value = 0;
		monster_max_attack_value = 0;
		monster_defense_value = 0;
		monster_max_defense_value = 0;
		user_id = 0;
		monster_exp = 0;
		ability_level = 1;
		multi_ability = 1.0f;
		start_awake = false;
		add_attack = 0;
		add_defense = 0;
		favorite = false;
		user_monster_id = -1;
		item_drop_type = e_DropType.None;
		data = new MasterMonsterData.s_Monster( );
	}
	/// <summary>
	/// 引数で提供されたmonster_idのマスターデータを取得しセットをしてます。
	/// _monster_id 0はプレイヤーのデータに変更
	/// </summary>
	/// <param name="_monster_id">Monster identifier.</param>
	public void m_SetMasterData( int _monster_id ,bool _ReLoadParams = false )
	{
		//MST_monsterDataの取得
		var MasterData = new MasterMonsterData( );

		// Id 0 selects the player body record through SocialHelper instead of a monster record.
		if( _monster_id == 0 )
		{
			data = MasterData.m_GetPlayerData( SingleObject<SocialHelper>.instance.m_SocialUserData.player_body_id );
		}
		else
		{
			data = MasterData.m_GetMonsterData( _monster_id );
		}
		//レベル更新
		m_SetMonsterLevel();
		// cal_level turns the 1-based level into the 0-based step that m_set_status divides by
		// max_level - 1. At level 1 it is 0, which m_set_status treats as "use monster_level - 1",
		// so the result is the same minimum stats.
		var cal_level = monster_level - 1;
		//初期ステータスの読込
		if( _ReLoadParams )
		{
			// Reloading sets current and maximum to the same value, so the monster starts with
			// full HP, attack and defense.
			monster_max_hp_value = monster_hp_value = m_set_status(e_StatusType.HP, cal_level);
			monster_max_attack_value = monster_attack_value = m_set_status(e_StatusType.Attack, cal_level);
			monster_max_defense_value = monster_defense_value = m_set_status(e_StatusType.Defense, cal_level);
		}
	}
	/// <summary>
	/// プレイヤーが所持しているモンスターの情報をセットします
	/// </summary>
	/// <param name="_socialUserMonster">Social user monster.</param>
	public void m_SetManagerStatusProxy( SocialUserMonster _socialUserMonster , bool  _leaderFlag = false )
	{
		// monster_exp has to be assigned before m_SetMasterData runs, because the level and
		// reloaded stats derive from it. favorite arrives as an int, where 1 means true.
		// organizaition_id -1 marks the monster as not yet placed in any deck.
		user_monster_id = _socialUserMonster.user_monster_id;
		user_id = _socialUserMonster.user_id;
		monster_exp = _socialUserMonster.monster_exp;
		ability_level = _socialUserMonster.ability_level;
		leader_flag = _leaderFlag;
		multi_ability = 1.0f;
		start_awake = false;
		add_attack = _socialUserMonster.add_attack;
		add_defense = _socialUserMonster.add_defense;
		favorite = _socialUserMonster.favorite == 1;
		created = _socialUserMonster.created;
		organizaition_id = -1;
		m_SetMasterData( _socialUserMonster.monster_id,true);
	}

	public void m_SetFriendDeckparam()
	{
		// Marks this proxy as the friend leader: no owned-monster record, leader and friend flags
		// set, and organizaition_id 5. That keeps m_CheckPutLocation true and
		// m_CheckPlayerCharacter false.
		user_monster_id	= -1;
		user_id = 0;
		leader_flag = true;
		friend_flag = true;
		organizaition_id = 5;		
	}

	public void m_SetFriendManagerStatusProxy( SocialLeaderMonster _leader , bool _ReLoadParam = true)
	{
		// Exp and ability level are set first so that m_SetMasterData derives the level from the
		// leader's exp. Passing false for _ReLoadParam keeps the current stat values.
		monster_exp = _leader.monster_exp;
		ability_level = _leader.ability_level;
		m_SetMasterData( _leader.monster_id,_ReLoadParam);
		friend_flag = true;
	}

	public void m_SetFriendMonster( SocialFriendData _FriendData)
	{
		
		// Follows the same order as m_SetFriendManagerStatusProxy, but also takes the friend's
		// user id and the leader's owned-monster id, and always reloads the stats at full.
		monster_exp		= _FriendData.leader_monster.monster_exp;
		user_id 		= _FriendData.user_id;
		user_monster_id = _FriendData.leader_monster.user_monster_id;
		ability_level 	= _FriendData.leader_monster.ability_level;
		m_SetMasterData( _FriendData.leader_monster.monster_id,true);
		friend_flag = true;
	}

	/// <summary>
	/// 敵モンスター情報のセット
	/// </summary>
	/// <param name="_monster_id">Monster identifier.</param>
	/// <param name="_monster_level">Monster level.</param>
	/// <param name="_Status">Status.</param>
	public void m_SetEnemyManagerStatusProxy( int _monster_id ,int _monster_level , int[] _Status )
	{
		// _Status is indexed by the e_StatusType values and works as a per-stat switch. A positive
		// entry means the stat is computed from master data at _monster_level; zero or a negative
		// entry is stored as given. For example, with max_level 11 and _Status[HP] = 1, a
		// _monster_level of 10 gives a factor of 10 / 10, so HP equals max_hp. A _monster_level
		// below 1 falls back to monster_level - 1.
		m_SetMasterData(_monster_id ,false);
		//ステータス情報取得
		monster_hp_value			= ( _Status[ (int)e_StatusType.HP ] > 0 )? 
									m_set_status( e_StatusType.HP , _monster_level ) : _Status[ (int)e_StatusType.HP ];			
		monster_max_hp_value		= ( _Status[ (int)e_StatusType.HPMax ] > 0 )? 
									m_set_status( e_StatusType.HPMax , _monster_level ) : _Status[ (int)e_StatusType.HPMax ];			
		monster_attack_value		= ( _Status[ (int)e_StatusType.Attack ] > 0 )? 
									m_set_status( e_StatusType.Attack , _monster_level ) : _Status[ (int)e_StatusType.Attack ];			
		monster_max_attack_value	= ( _Status[ (int)e_StatusType.AttackMax ] > 0 )? 
									m_set_status( e_StatusType.AttackMax , _monster_level ) : _Status[ (int)e_StatusType.AttackMax ];			
		monster_defense_value		= ( _Status[ (int)e_StatusType.Defense ] > 0 )? 
									m_set_status( e_StatusType.Defense, _monster_level ) : _Status[ (int)e_StatusType.Defense ];			
		monster_max_defense_value	= ( _Status[ (int)e_StatusType.DefenseMax ] > 0 )? 
									m_set_status( e_StatusType.DefenseMax, _monster_level ) : _Status[ (int)e_StatusType.DefenseMax ];			
	}

	public void m_SetFormationPosition(int[] _FormationPositions )
	{
		// Goes through the FormationPositions setter, so the passed array itself becomes the array
		// for the GlobalUseDeck deck.
		FormationPositions = _FormationPositions;
	}

	public ManagerStatusProxy m_GetPlayerManagerStatusProxy( int[] _Status  )
	{
		// Order matters here. m_SetMasterData(0) loads the player body record and recomputes the
		// level from the monster_exp held before this call; the social exp is stored only
		// afterwards. The record load replaces data, so data.name has to be written after it.
		var uSingleton 	= SingleObject<UserData>.instance;
		var sSingleton 	= SingleObject<SocialHelper>.instance;
		//プレイヤーのボディーID
		m_SetMasterData( 0,false );
		//ステータスの更新
		monster_exp						= sSingleton.m_SocialUserData.exp;
		data.name						= sSingleton.m_SocialUserData.name;
		// These stats come straight from _Status by e_StatusType index, with no interpolation from
		// master data.
		monster_hp_value				= _Status[ (int)e_StatusType.HP ];
		monster_max_hp_value			= _Status[ (int)e_StatusType.HPMax ];
		monster_attack_value			= _Status[ (int)e_StatusType.Attack ];
		monster_max_attack_value		= _Status[ (int)e_StatusType.AttackMax ];
		monster_defense_value			= _Status[ (int)e_StatusType.Defense ];
		monster_max_defense_value		= _Status[ (int)e_StatusType.DefenseMax ];
		m_SetActiveFormationPosition( 13 , -1);
		// organizaition_id 0 makes m_CheckPlayerCharacter true as long as friend_flag is false.
		user_monster_id 				= 0;
		organizaition_id				= 0;
		// Fills every deck and formation slot from UserData.m_SetPutFormation, which requires each
		// deck's Location to hold at least three formation entries. The method returns this so
		// calls can be chained.
		for (int i = 0; i < 3; i++) {
			for (int j = 0; j < 3; j++) {
				Position[i].Position[j] = uSingleton.m_SetPutFormation( 0,true ,i ,j);
			}
		}
		return this;
	}


	public void ResetStatus()
	{
		// Restores the same defaults as the parameterless constructor, including fresh Locations,
		// but leaves the stat values and level as they were.
		for( int i = 0; i < 3 ; i ++)
		{
			Position[i] = new Location();
		}
		organizaition_id = -1;
		user_id = 0;
		monster_exp = 0;
		ability_level = 1;
		leader_flag = false;
		friend_flag = false;
		isBoss = false;
		item_drop_type = e_DropType.None;
		multi_ability = 1.0f;
		start_awake = false;
		add_attack = 0;
		add_defense = 0;
		favorite = false;
		user_monster_id = -1;
		data = new MasterMonsterData.s_Monster();
	}

	//フォーメーション情報のリセット
	public void m_ResetFormationPosition()
	{
		var uSingleton 	= SingleObject<UserData>.instance;
		// Replacing every deck's Location drops all placements, and -1 then marks the monster as
		// outside any deck.
		for(int i = 0 ; i < 3 ;i ++)
		{
			Position[i] = new Location();
		}
		organizaition_id	= -1;
	}

	public void m_SetActiveFormationPosition( int _postion ,int _index = -1 )
	{
		// Writes _postion into the active deck at formation _index. Any _index of 0 or below,
		// including the default -1, falls back to the singleton's current m_UseFormation, so
		// formation 0 can only be reached that way.
		var uSingleton 	= SingleObject<UserData>.instance;
		//フォーメーションチームを選択するための処理
		//選択中の配列チーム					選択中のフォーメーション
		Position[uSingleton.M_UseDeck].Position[ (_index > 0) ? _index : (int)uSingleton.m_UseFormation] = _postion;
	}
	public void m_ChangeFormationInTheDeck(ManagerStatusProxy _SelectMonsterStatus)
	{
		// Takes the leader flag, organization and a cloned Position set from the selected monster,
		// so the two proxies do not share a Position array afterwards. All other fields stay as
		// they are.
		var uSingleton 	= SingleObject<UserData>.instance;
		leader_flag			= _SelectMonsterStatus.leader_flag;
		organizaition_id	= _SelectMonsterStatus.organizaition_id;
		Position 			= _SelectMonsterStatus.ClonePosition;
	}

	//モンスターリストから選択しているデッキのフォーメーションチームをリセット
	public void m_ChangeFromationListMonster(ManagerStatusProxy _DeckMonsterStatus)
	{
		// Copies only the active deck's three formation entries and leaves the other decks
		// unchanged.
		var uSingleton 	= SingleObject<UserData>.instance;
		organizaition_id = _DeckMonsterStatus.organizaition_id ;
		for( int i = 0 ; i < 3 ; i ++)
		{
			Position[uSingleton.M_UseDeck].Position[i] = _DeckMonsterStatus.Position[uSingleton.M_UseDeck].Position[i];
		}
	}
	//引数で指定されているフォーメーション番号、デッキ番号の設置番号を返します。
	public int m_GetActiveFormationPosition(int _formation_id , int _deck_no)
	{
		// The arguments are formation first and deck second, the reverse of Position's nesting.
		return Position[ _deck_no].Position[ _formation_id ];
	}
	//FormationPosition[] の情報更新
	public void m_SetFormationPosition()
	{
		// For each formation with a positive placement in the M_UseDeck deck, copies that value
		// into the array FormationPositions returns for GlobalUseDeck. Entries of zero or below
		// are left as they are in the target.
		var uSingleton 	= SingleObject<UserData>.instance;
		//選択中のパージを選択
		for( int i = 0 ; i < 3 ; i ++ )
		{
			if( m_GetActiveFormationPosition( i , uSingleton.M_UseDeck ) > 0 )
			{
				FormationPositions[ i ] = this.Position[ uSingleton.M_UseDeck].Position[ i ];
			}
		}
	}

	/// <summary>
	/// MaxLevelかどうか
	/// </summary>
	/// <returns><c>true</c> Is max level; otherwise, <c>false</c>.</returns>
	public bool m_CheckMaxLevel( )
	{
		// Returns true while monster_level is below data.max_level, so a monster at the cap gives
		// false.
		return monster_level < data.max_level;
	}

	/// <summary>
	/// デッキに配置されているか
	/// </summary>
	/// <returns><c>true</c> if set deck; otherwise, <c>false</c>.</returns>
	public bool m_CheckPutLocation()
	{
		// Any id of 0 or more counts as placed. -1 is the value the reset paths store.
		return organizaition_id > -1;
	}

	/// <summary>
	/// 覚醒に必要な回数
	/// </summary>
	/// <value>The ability interval.</value>
	public int ability_interval
	{
		get{
			// For example, a data.ability_interval of 5 with ability_level 3 gives 3. With
			// ability_level 10 the count is -4, which is raised to the floor of 1.
			var count = data.ability_interval - (ability_level - 1);
			return count > 1 ? count : 1;
		}
	}

	/// <summary>
	/// ビルドアップによって得られる経験値量
	/// </summary>
	/// <returns>The buildup base exp.</returns>
	/// <param name="_typeBonus">If set to <c>true</c> type bonus.</param>
	public int m_GetBuildupExp( bool _typeBonus = false )
	{
		// The type bonus multiplies by 1.5, and each level adds 10% of the base. For example,
		// build_base 100 at level 10 gives floor(100 × 2.0) = 200, or 300 with the bonus.
		var build	= (_typeBonus) ? 1.5f : 1.0f;
		var point 	= System.Math.Floor( 
			data.build_base * (1 + (monster_level / 10.0f) ) * build
		);
		return (int)point;
	}

	/// <summary>
	/// ビルドアップによって得られるルピの基本値
	/// </summary>
	/// <returns>The buildup base rupee.</returns>
	public int m_GetBuildupRupee( )
	{

		float	rupee_base_tiny		= 0.1f;
		float	rupee_base_rate		= 0.2f;

		// For example, build_base 100, rarity 1 and level 10 give 100 × 0.1 × 1 × 2.0 = 20.
		double	base_rupee_point  	= 
			data.build_base * rupee_base_tiny
			* System.Math.Pow( data.rarity , rupee_base_rate )
			* (1 + (monster_level / 10.0)) ;

		// Rounds down to a multiple of 10, so 20 stays 20 and 27 would become 20.
		double ReturnValue = System.Math.Floor( base_rupee_point  * 0.1f ) * 10;
		return (int)ReturnValue;
	}

	public int needExpForNextLevel
	{
		get{ 	
			var level	= monster_level ;
			var Data 	= new MasterMonsterData( );
			// a is the exp threshold for the current level from the master table, and b is what
			// remains. For example, a threshold of 500 with exp 420 gives 80 below the cap.
			var a 		= Data.m_GetExpForNextLevel( level ,data.max_level);
			var b 		= a - monster_exp;

			DebugManager.G_SetDebugWarning("exp : " + b);
			//マイナスの場合Max値入っているので表示を0にします
			if( b < 0 )
			{
				// A negative remainder at the cap writes the threshold back into monster_exp, so
				// reading this property can change state, and the property shows 0. Below the cap,
				// the full threshold is returned instead of the remainder.
				if( level >= data.max_level)
				{
					monster_exp = a;
					return 0;
				}
				return Data.m_GetExpForNextLevel( level ,data.max_level);
			}

			return ( monster_level < data.max_level )? b :0;
		}
	}

	public int m_GetNeedExpPerLevel( int _level )
	{
		// For example, level 4 gives 65 × (1 + 4 / 1.5), truncated to 238, plus floor(4^2.5) = 32,
		// for a total of 270.
		int param_expecting 	= 65;
		float param_level 		= 1.5f;
		float param_powered 	= 2.5f;
		return (int)( param_expecting * ( 1 + _level / param_level ) ) 
				+ (int)System.Math.Floor(
			System.Math.Pow( _level , param_powered )
		);
	}

	//フロート変数:始まりが0で終わりが1
	public float m_GetExpPercentForNext( int _monsterLevel = 0 )
	{
		//モンスターレベルからExpを計算
		int level = (_monsterLevel != 0)? _monsterLevel : monster_level;
		//レベルが１以下はLv1
		if( level < 1 )
		{
			// An argument of 0 means monster_level is used. The current monster_exp is used even
			// when another level is passed.
			return 0.0f;
		}
		//レベルMax値は1
		if( level >= data.max_level)
		{
			return 1.0f;
		}
		//次Lvに必要な数値
		var baseNeed = m_GetNeedExpPerLevel( level );
		var Data 	 = new MasterMonsterData( );
		//現在レベルのExp
		var currentNeed =  Data.m_GetExpForNextLevel( level - 1 ,data.max_level );

		float 	level_per = (float)(System.Math.Floor((double)(monster_exp - currentNeed)/ baseNeed * 100)/100.0);

		//安全対策
		if( level_per > 1 )
		{
			level_per = 1;
		}
		if( level_per < 0 )
		{
			level_per = 0;
		}
		
		return level_per;
	}


	public int sellRupeeValue
	{
		get{
			//テーブルから先の基本ルピを取得
			//ルピ計算値
			double value = System.Math.Floor(
							data.trade_base * (1 + (monster_level / 10.0)) );
			return (int)value;
		}
	}


	//プレイヤーか否か
	public bool m_CheckPlayerCharacter( )
	{
		// m_GetPlayerManagerStatusProxy stores 0 in organizaition_id. The friend_flag check
		// excludes friend copies that carry the same id.
		return this.organizaition_id == 0 && !friend_flag;
	}


	public bool m_HaveEvolution
	{
		// A next_monster_id of 0 means no evolution target. The two resource ids checked in
		// IsUniqueMonster are excluded either way.
		get{ return data.next_monster_id != 0 && !IsUniqueMonster;  }
	}
	public bool IsUniqueMonster
	{
		get{ return data.resource_id == 24 || data.resource_id == 26 ; }
	}


	/// <summary>
	/// レベルでの設定値を返す
	/// </summary>
	/// <returns>The set status.</returns>
	/// <param name="_StatusType">Status type.</param>
	/// <param name="_level">Level.</param>
	public int m_set_status( e_StatusType _StatusType ,int _level = 0 )

	{
		// A max_level of 1 or less falls back to a divisor of 1, which keeps the division below
		// from hitting zero.
		var MaxLevel = ( data.max_level > 1 )? data.max_level - 1 : 1;
		// For example, max_level 11 gives a divisor of 10. With _level 0 and monster_level 6 the
		// factor is 5 / 10 = 0.5, so min_hp 100 and max_hp 300 give (int)(200 × 0.5) + 100 = 200.
		// The cast truncates, and a _level above the divisor pushes the value past the maximum.
		var level 	 = ( ( float )( ( _level < 1 )? monster_level - 1 : _level ) / ( float )MaxLevel );
		switch( _StatusType )
		{
			case e_StatusType.HP:
			case e_StatusType.HPMax:
				return (int)( ( data.max_hp - data.min_hp ) * level ) + data.min_hp;
			case e_StatusType.Attack:
			case e_StatusType.AttackMax:
				return (int)( ( data.max_attack - data.min_attack ) * level ) + data.min_attack;
			case e_StatusType.Defense:
			case e_StatusType.DefenseMax:
				return (int)( ( data.max_defense - data.min_defense ) * level ) + data.min_defense;
		}
		// Any status type outside the six handled cases gives -1.
		return -1;
	}

	#region Sort Function


	/// <summary>
	/// ささやきメソッド
	/// </summary>
	/// <param name="a"></param>
	/// <param name="b"></param>
	/// <param name="_CompareToId"></param>
	/// <returns></returns>
	static int m_ChecksortId(ManagerStatusProxy a, ManagerStatusProxy b, int _CompareToId)
	{
		// Maps an earlier comparison result onto an order. -1 and 1 pass through, 0 falls back to
		// user_monster_id, and any other value logs a warning and returns 1.
		switch (_CompareToId)
		{
			case -1:
				return -1;
			case 0:
				return a.user_monster_id.CompareTo(b.user_monster_id);
			case 1:
				return 1;
			default:
				DebugManager.G_SetDebugWarning("CompareAttribute ---> ERROR");
				return 1;
		}
	}
	/// <summary>
	/// タイプ順に並び替え
	/// </summary>
	/// <param name="a"></param>
	/// <param name="b"></param>
	/// <returns></returns>
	public static int CompareAttribute( KeyValuePair<int, ManagerStatusProxy>  a, KeyValuePair<int, ManagerStatusProxy> b ){
		
		// Sorts by ascending type_id, then ascending unique_id. Any other comparison result goes
		// through m_ChecksortId.
		switch( a.Value.data.type_id.CompareTo( b.Value.data.type_id ) )
		{
			case -1:
				return -1;
			case 0:
				return a.Value.data.unique_id.CompareTo( b.Value.data.unique_id );
			case 1:
				return 1;
			default:
				DebugManager.G_SetDebugWarning("CompareAttribute ---> ERROR");
				return m_ChecksortId(a.Value, b.Value, a.Value.data.unique_id.CompareTo( b.Value.data.unique_id));
		}
	}
	/// <summary>
	/// hp順に並び替え
	/// </summary>
	/// <param name="a"></param>
	/// <param name="b"></param>
	/// <returns></returns>
	public static int CompareHP( KeyValuePair<int, ManagerStatusProxy>  a, KeyValuePair<int, ManagerStatusProxy> b ){
		// The arguments are swapped so that higher HP sorts first; ties fall back to ascending
		// unique_id.
		switch( b.Value.monster_hp_value.CompareTo( a.Value.monster_hp_value ) )
		{
			case -1:
				return -1;
			case 0:
				return a.Value.data.unique_id.CompareTo( b.Value.data.unique_id );
			case 1:
				return 1;
			default:
				DebugManager.G_SetDebugWarning("CompareAttribute ---> ERROR");
				return m_ChecksortId(a.Value, b.Value, a.Value.data.unique_id.CompareTo(b.Value.data.unique_id));
		}
	}
	/// <summary>
	/// Attack順に並び替え
	/// </summary>
	/// <param name="a"></param>
	/// <param name="b"></param>
	/// <returns></returns>
	public static int CompareAttack( KeyValuePair<int, ManagerStatusProxy>  a, KeyValuePair<int, ManagerStatusProxy> b ){
		// Higher attack sorts first; ties fall back to ascending unique_id.
		switch( b.Value.monster_attack_value.CompareTo( a.Value.monster_attack_value ) )
		{
			case -1:
				return -1;
			case 0:
				return a.Value.data.unique_id.CompareTo( b.Value.data.unique_id );
			case 1:
				return 1;
			default:
				DebugManager.G_SetDebugWarning("CompareAttribute ---> ERROR");
				return m_ChecksortId(a.Value, b.Value, a.Value.data.unique_id.CompareTo(b.Value.data.unique_id));
		}
	}
	/// <summary>
	/// 防御力順に並び替え
	/// </summary>
	/// <param name="a"></param>
	/// <param name="b"></param>
	/// <returns></returns>
	public static int CompareDefense( KeyValuePair<int, ManagerStatusProxy>  a, KeyValuePair<int, ManagerStatusProxy> b ){
		// Higher defense sorts first; ties fall back to ascending unique_id.
		switch( b.Value.monster_defense_value.CompareTo( a.Value.monster_defense_value ) )
		{
			case -1:
				return -1;
			case 0:
				return a.Value.data.unique_id.CompareTo( b.Value.data.unique_id );
			case 1:
				return 1;
			default:
				DebugManager.G_SetDebugWarning("CompareAttribute ---> ERROR");
				return m_ChecksortId(a.Value, b.Value, a.Value.data.unique_id.CompareTo(b.Value.data.unique_id));
		}
	}
	/// <summary>
	/// 取得順に並び変え
	/// </summary>
	/// <param name="a"></param>
	/// <param name="b"></param>
	/// <returns></returns>
	public static int CompareDataTime(KeyValuePair<int, ManagerStatusProxy> a, KeyValuePair<int, ManagerStatusProxy> b)
	{
		// The oldest created time sorts first; ties fall back to unique_id.
		switch (a.Value.created.CompareTo( b.Value.created))
		{
			case -1:
				return -1;
			case 0:
				return a.Value.data.unique_id.CompareTo(b.Value.data.unique_id);
			case 1:
				return 1;
			default:
				DebugManager.G_SetDebugWarning("CompareAttribute ---> ERROR");
				return m_ChecksortId(a.Value, b.Value, a.Value.data.unique_id.CompareTo(b.Value.data.unique_id));
		}
	}

	/// <summary>
	/// 全体表示の時に使用 お気に入り順で並び変え
	/// </summary>
	/// <param name="a"></param>
	/// <param name="b"></param>
	/// <returns></returns>
	public static int CompareEvery(KeyValuePair<int, ManagerStatusProxy> a, KeyValuePair<int, ManagerStatusProxy> b)
	{
		// Comparing b to a puts favorites first, since true compares greater than false. Ties fall
		// back to unique_id.
		switch (b.Value.favorite.CompareTo(a.Value.favorite))
		{
			case -1:
				return -1;
			case 0:
				return a.Value.data.unique_id.CompareTo(b.Value.data.unique_id);
			case 1:
				return 1;
			default:
				DebugManager.G_SetDebugWarning("CompareAttribute ---> ERROR");
				return m_ChecksortId(a.Value, b.Value, a.Value.data.unique_id.CompareTo(b.Value.data.unique_id));
		}
	}
	#endregion
	/// <summary>
	/// 基本的な処理はm_SetFormationPosition()と一緒です
	/// List<>で提供されたものから設置を行います
	/// </summary>

	public void m_SetLocationPosition( int _deck_no ,List<int> _formation_positions )
	{
		// Each slot has its own guard, so a list shorter than three still fills its leading slots.
		// For example, a two-element list writes slots 0 and 1 and logs the error for slot 2. An
		// out-of-range _deck_no is also logged per slot instead of thrown.
		for( int i = 0 ; i < 3 ; i ++ )
		{
			try
			{
				Position[_deck_no].Position[i] = _formation_positions[i];
			}
			catch (System.Exception ex) 
            { 
                DebugManager.G_SetDebugError(ex);
            }
		}
	}

    public void m_SetLocationPosition(int _formation, int _deck_no, int _position)
    {
        // Unlike the list overload, this one has no guard. The arguments are formation, then deck,
        // then the value to store.
        Position[_deck_no].Position[_formation] = _position;
    }

    public float m_GetAttackMulti(List<MasterFormationData.s_Formation> _Position)
	{
        float _AttackMulti = 1.0f;

		return _AttackMulti;
	}

    public float _FormationAttackMulti(ref MasterFormationData.s_Position _Position)
    {
        // -1 makes the two-argument overload use the singleton's M_UseDeck.
        return _FormationAttackMulti(ref _Position, -1);
    }

    public float _FormationAttackMulti(ref MasterFormationData.s_Position _Position, int _Deck)
    {
		var uSingleton = SingleObject<UserData>.instance;

		// Passes this proxy and the formation status entry for the active formation and the chosen
		// deck to BM_Common.GetFormationAttack, which receives _Position by reference.
		return BM_Common.GetFormationAttack(
			this,
			uSingleton.m_UseFormationStatus[ ( int )uSingleton.m_UseFormation, (( _Deck < 0 ) ? uSingleton.M_UseDeck : _Deck) ],
			ref _Position);
    }

    public float _FormationDefenceMulti(ref MasterFormationData.s_Position _Position)
    {
        // -1 makes the two-argument overload use the singleton's M_UseDeck.
        return _FormationDefenceMulti(ref _Position, -1);
    }

    public float _FormationDefenceMulti(ref MasterFormationData.s_Position _Position, int _Deck)
    {
		var uSingleton = SingleObject<UserData>.instance;

		// Uses the same formation status lookup as the attack version, but calls
		// BM_Common.GetFormationDefense.
		return BM_Common.GetFormationDefense(
			this, 
			uSingleton.m_UseFormationStatus[ ( int )uSingleton.m_UseFormation, (( _Deck < 0 ) ? uSingleton.M_UseDeck : _Deck) ],
			ref _Position);
    }


}
