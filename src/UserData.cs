/*
 * Holds the player's game state for the whole session as a persistent singleton. It keeps the
 * monster dictionary, the item list, three six-slot decks, a grid of formations (three formation
 * slots for each of three decks) and the held formations, and it reads and changes currencies on
 * the social user data. Awake caches the other singletons and restores the selected deck index;
 * most methods then index decks through M_UseDeck, which wraps a static field. Deck slot 0 holds
 * the player character, slot 1 the leader and slot 5 the helper. Tutorial helpers build decks and
 * icons from fixed ids, and m_GetFormationDeckString writes decks in the text format that
 * m_SetFriendParam reads back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// Other code reaches this object through SingleObject&lt;UserData&gt;.instance. Because Awake
/// calls DontDestroyOnLoad, its decks, dictionary and lists stay in place across scene loads.
/// </summary>
[Serializable]
public class UserData : SingleObject<UserData>
{
#region メンバ変数

	public  const float g_ButtonSeVolume = 0.55f;			// ボタンSEボリューム.
    
    /// <summary>
    /// Cast to int, this selects the formation slot (0 to 2). It is the first index of
    /// m_UseFormationStatus and the index into each monster's Position[deck].Position array.
    /// </summary>
    public	e_formation_type    m_UseFormation;			// 使用陣形.
    public	bool                M_CheckUserData = false;      // サーバーから取得したユーザーデータの確認.
    public	SocialFriendData    m_HelpUserData = null;			// 助っ人データ.
    private SceneManager        sceneManager;
    
    private SocialHelper        socialHelper;
    private CacheManager        cacheManager;
    
    /// <summary>
    /// Static, so every reader sees the value Awake loads from the saved prefs.
    /// </summary>
    public static  bool         g_CheckButtonSe = false;        // ボタンChk.

    /// <summary>
    /// Assigned in Awake. m_AddMonsterData uses it to record newly obtained monsters.
    /// </summary>
    public SystemPlayerPrefs                Prefs;

	public	SocialQuestInfo                 m_BattleQuestStartInfo;			    // バトル開始時に格納するバトルのデータ.
	public 	BattleQuestResultParam          BattleQuestResultParam;			    // バトル終了時に格納するバトルのデータ.
    public  SocialRaidQuestInfo             m_BattleRaidQuestStartInfo;         // レイドのデータ.

    public List<string> m_TutorialMonsters;

    public  int                             m_ActionPointUpCount;               // スタミナモンスター使用回数を格納.
    public  int                             m_FriendNumUpCount;                 // キャパモンスター使用数のカウントを格納.

    /// <summary>
    /// Caps used by m_ChangeFriendPoint and m_ChangeRupee below. They are static and not const, so
    /// other code can change them at run time.
    /// </summary>
    public static int M_MaxFriendPoint = 20000;		// 友情ポイントの上限
    public static int M_MaxRupeeCount = 999999999;		// 魔石の上限

    /// <summary>
    /// Backing store for M_UseDeck. Being static, the selected deck index is shared by every
    /// instance. It is used as an index into m_LocationDeck and the second dimension of
    /// m_UseFormationStatus, so it must stay within 0 to 2.
    /// </summary>
    public static int GlobalUseDeck = 0;

    /// <summary>
    /// sortList is rebuilt by m_ChangeAutoFormation on each HP, attack or defense call. After that
    /// call it holds deck indices in placement order, not ranks.
    /// </summary>
    public List<ManagerStatusProxy> SortList;
    public int[] sortList;

    /// <summary>
    /// Writes go straight to the static field and are not persisted; use m_SaveUseDeckCount when
    /// the choice must survive a restart.
    /// </summary>
    public int M_UseDeck { get{return GlobalUseDeck;} 
        set {GlobalUseDeck = value;}}

    /// <summary>
    /// The costume list starts as { 1 }, so body id 1 is owned from the start.
    /// </summary>
    public bool m_CheckHaveCostume(int _body_id)
    {
        return m_PlayerCostumeList.Contains(_body_id);
    }

    public bool m_CheckPlayerCostume(int _player_body_id)
    {
        
        return m_PlayerCostumeList.Contains(_player_body_id);
    }
    /// <summary>
    /// Builds a new master table object on each call. It passes the player's sex and the takt level
    /// that m_GetTaktLevel derives from the player's own level, because the default argument 0
    /// falls back to it.
    /// </summary>
    public MasterPlayerData.s_PlayerSet GetPlayerSet(int _player_body_id)
    {
        MasterPlayerData _playerData = new MasterPlayerData();
        return _playerData.m_GetPlayerData(_player_body_id, socialHelper.m_SocialUserData.sex,
            m_GetTaktLevel());
    }

    /// <summary>
    /// The getter reads the persisted deck index. The setter updates the shared static index and
    /// the saved value together, and Awake uses the getter to restore the selection at startup.
    /// </summary>
    public int m_SaveUseDeckCount
    {
        get
        {
            return SingleObject<SystemPlayerPrefs>.instance.m_LoadUseDeck();
        }
        set
        {
            M_UseDeck = value;
            SingleObject<SystemPlayerPrefs>.instance.m_SaveUseDeck(value);
        }
    }

	// プレイヤーのモンスター情報、編成情報.
	public Dictionary<int, ManagerStatusProxy> M_MonsterDic = new Dictionary<int, ManagerStatusProxy>();					// コスト、ジャミラ等.
	/// <summary>
	/// Private; other classes reach it through the ItemList property.
	/// </summary>
	private List<ManagerItemStatusProxy>	  M_ItemList = new List<ManagerItemStatusProxy>();							// アイテム.
	/// <summary>
	/// Indexed [formation slot, deck id], 3 by 3. Entries start null until m_SetFormationData or
	/// m_CreateTutorialDeck fills them, which is why m_SetPutFormation checks for null.
	/// </summary>
	public ManagerFormationStatus[,]		  m_UseFormationStatus = new ManagerFormationStatus[3, 3];				// 現在の陣形.
	/// <summary>
	/// The add methods skip an id that is already held, so duplicates enter only through the
	/// tutorial helpers, which clear and rebuild this list.
	/// </summary>
	public List<ManagerFormationStatus>		  m_UserFormationStatus = new List<ManagerFormationStatus>();           // 所持している陣形.
	
	// 隠れたるデータ.
	private Dictionary<int, List<int>> 			m_LocationDeckDic = new Dictionary<int, List<int>>();						// データ.
	/// <summary>
	/// Filled by m_SetStockDeck with copied lists. m_ReLoadLocationDeck moves it into
	/// m_LocationDeckDic and then replaces it with an empty dictionary.
	/// </summary>
	private Dictionary<int, List<int>>			m_StockDeckDic = new Dictionary<int, List<int>>();						    // データ.(初期保存用)

	/// <summary>
	/// Each deck starts with six non-null empty statuses. Many loops below hard-code three decks
	/// and six slots.
	/// </summary>
	public LocationDeck[]						              m_LocationDeck = { new LocationDeck(), new LocationDeck(), new LocationDeck() };		// 編成情報.
	/// <summary>
	/// Entries start null. m_GetActiveMonsterDeck, when called for a raid, fills each null entry
	/// once with a copy of the matching location deck, so later raid calls keep the first snapshot.
	/// </summary>
	public LocationDeck[]                                     m_StockDeck = new LocationDeck[3];		    // 編成情報.(初期保存用)

	/// <summary>
	/// Both page counters start at 1, not 0.
	/// </summary>
	public int 									              m_CurrentMonsterBoxPage = 1;		            // 現在使用しているモンスターボックス最大ページ数.
	public int 									              m_CurrentItemBoxPage = 1;		                // 現在使用しているアイテムボックス最大ページ数.

    public List<int> m_PlayerCostumeList = new List<int>() { 1 }; //現在所持しているコスチューム

    #endregion

    #region 自作関数.
    /// <summary>
    /// Runs once, when Unity creates the component. The singletons must be cached first, because
    /// the button-sound flag below is read through Prefs. DontDestroyOnLoad keeps this object and
    /// its data alive when scenes change.
    /// </summary>
    private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		socialHelper	= SingleObject<SocialHelper>.instance;
        sceneManager	= SingleObject<SceneManager>.instance;
        cacheManager    = SingleObject<CacheManager>.instance;
        Prefs           = SingleObject<SystemPlayerPrefs>.instance;
        // Restores the last saved deck choice into the shared static index.
        M_UseDeck       = m_SaveUseDeckCount;
        g_CheckButtonSe = Prefs.m_LoadButtonSound();
	}
	
	// 魔石加算処理.
	public void m_ChangeRupee(int _value)
	{
		// Adds while the sum stays below the cap and otherwise sets the cap. For example,
		// 999999990 plus 20 gives 999999999. A negative _value takes the first branch and lowers
		// the total.
		if(socialHelper.m_SocialUserData.rupee + _value < M_MaxRupeeCount)
		{
			socialHelper.m_SocialUserData.rupee += _value;
		}
		else
		{
			socialHelper.m_SocialUserData.rupee = M_MaxRupeeCount;
		}
	}
	
	// 友情ポイント加算処理.
	public void m_ChangeFriendPoint(int _value)
	{
		// Same capping rule with a cap of 20000. For example, 19990 plus 50 gives 20000, and 19990
		// plus 10 reaches the cap through the else branch with the same result.
		if(socialHelper.m_SocialUserData.friend_point + _value < M_MaxFriendPoint)
		{
			socialHelper.m_SocialUserData.friend_point += _value;
		}
		else
		{
			socialHelper.m_SocialUserData.friend_point = M_MaxFriendPoint;
		}
    }
	
	/// <summary>
	/// A level below 1, including the default 0, is replaced by the player's current level before
	/// the master table lookup. Other methods call it with no argument to get the player's own takt
	/// level.
	/// </summary>
	public int m_GetTaktLevel(int _level = 0)
	{
        
        if (_level < 1)
        {
            _level = socialHelper.m_SocialUserData.level;
        }
        MasterPlayerLevelData _data = new MasterPlayerLevelData();

        return _data.m_GetPlayerWeaponLevel(_level);
	}

    /// <summary>
    /// A friend whose body id is above 1 always gets 1. Only body id 1 or below looks up the
    /// friend's level, the same rule CosTaktLavel applies to the player.
    /// </summary>
    public static int m_GetTaktLevelFriend(SocialFriendData _friend)
    {
        if(_friend.player_body_id >1)
        {
            return 1;
        }
        
        MasterPlayerLevelData _data = new MasterPlayerLevelData();

        return _data.m_GetPlayerWeaponLevel(_friend.level);
    }

    #region　レイドのイベント情報を取得.
    /// <summary>
    /// Returns null when no raid encounter is stored. Otherwise it copies the container into a
    /// list, sorts that list with ComparLimitTime and returns the first value, so the container's
    /// own order is left untouched.
    /// </summary>
    public SocialRaidEncountData m_CheckRaidEncount()
    {
        // イベントデータが無ければNULLを返す.
        if (socialHelper.m_RaidEncountContainer.Count < 1) { return null; }

        // コンテナを参照型でコピー.
        List<KeyValuePair<int, SocialRaidEncountData>> _socialRaidEncountList = new List<KeyValuePair<int, SocialRaidEncountData>>(socialHelper.m_RaidEncountContainer);

        // 残り時間を少ない順で昇順にしてソート.
        _socialRaidEncountList.Sort(SocialRaidEncountData.ComparLimitTime);
        
        // 返す.
        return _socialRaidEncountList[0].Value;
    }
    #endregion

    #region　チュートリアル.
    /// <summary>
    /// チュートリアルで使用するモンスター取得.
    /// </summary>
    /// <param name="_type_id"></param>
    /// <param name="_change"></param>
    /// <returns></returns>
    public List<int> m_CreateTutorialMonsterIDs(int _type_id, bool _change)
    {
        // Each type id 1 to 3 maps to three fixed monster ids, and _change appends 64 as a fourth.
        // Callers count or index the result directly, so _type_id must be 1 to 3. Any other value
        // logs an error and returns null.
        switch (_type_id)
        {
            case 1: return _change ? new List<int>() { 1, 28, 271, 64 } : new List<int>() { 1, 28, 271 };  // バランス＋雄一
            case 2: return _change ? new List<int>() { 4, 31, 265, 64 } : new List<int>() { 4, 31, 265 };  // スピード＋雄一
            case 3: return _change ? new List<int>() { 7, 25, 268, 64 } : new List<int>() { 7, 25, 268 };  // パワー＋雄一
        }
        DebugManager.G_SetDebugError("TYPE MATCH ERROR");
        return null;
    }

    /// <summary>
    /// チュートリアルのモンスターログインのポジションを取得.
    /// </summary>
    /// <param name="_organization"></param>
    /// <returns></returns>
    private int[] m_CreateTutorialPosition(int _organization, bool _Change)
    {
        // Returns one grid position per formation slot, three entries in all, for organization 0
        // (player) to 5 (helper). The tables are stored as Position[deck].Position, so index k of
        // the array is the position in formation slot k. _Change selects the second table.
        if (!_Change)
        {
            switch (_organization)
            {
                case 0: return new int[]    { 13 , 13 , 13  };  // プレイヤーポジション,
                case 1: return new int[]    { 7   , 1   , 12 }; //  先頭モンスター１.
                case 2: return new int[]    { 11 , 12 , 9   };  //  モンスター２.　
                // サブ陣形.
                case 3: return new int[]    { 15 , 2  , 7   };  //  モンスター３.
                case 4: return new int[]    { 9  , 4  , 3   };  //  モンスター４.
                case 5: return new int[]    { 9  , 5  , 14  };  //  雄一.
            }
        }
        else
        {
            switch (_organization)
            {
                case 0: return new int[]    { 13, 13, 13 };  // プレイヤーポジション,
                case 1: return new int[]    { 1  , 1 , 12  }; //  先頭モンスター１.
                case 2: return new int[]    { 15 , 12 , 3  };  //  モンスター２.　
                // サブ陣形.
                case 3: return new int[]    { 7  , 2 , 9   };  //  モンスター３.
                case 4: return new int[]    { 9  , 4 , 7   };  //  モンスター４.
                case 5: return new int[]    { 3  , 5 , 14  };  //  雄一.
            }
        }
        DebugManager.G_SetDebugError("TYPE MATCH ERROR");
        return null;
    }

    /// <summary>
    /// チュートリアルでのプレイヤーステータス生成.
    /// </summary>
    /// <returns></returns>
    private ManagerStatusProxy m_CreateTutorialPlayerStatus(bool _change = false)
    {
        // Builds the player character from master data 0. Its stats come from
        // m_GetActiveMonsterAttack, which averages the current deck, so it has to be created after
        // the tutorial monsters are already in the deck.
        ManagerStatusProxy _status = new ManagerStatusProxy();
        _status.m_SetMasterData(0, false);

        int[] _playerAttackParam = m_GetActiveMonsterAttack();

        // Array order from m_GetActiveMonsterAttack: 0 HP, 1 max HP, 2 attack, 3 max attack, 4
        // defense, 5 max defense.
        _status.monster_exp             = _change ? 1000: 0;
        _status.data.name               = "之後輸入";
        _status.monster_hp_value        = _playerAttackParam[0];
        _status.monster_max_hp_value    = _playerAttackParam[1];
        _status.monster_attack_value    = _playerAttackParam[2];
        _status.monster_max_attack_value= _playerAttackParam[3];
        _status.monster_defense_value   = _playerAttackParam[4];
        _status.monster_max_defense_value= _playerAttackParam[5];

        // Organization 0 makes m_AddMonster place the player in deck slot 0.
        _status.organizaition_id        = 0;
        _status.Position[M_UseDeck].Position = m_CreateTutorialPosition(_status.organizaition_id, _change);

        return _status;
    }
    /// <summary>
    /// チュートリアルでの助っ人モンスターパラメータ生成.
    /// </summary>
    /// <returns></returns>
    private ManagerStatusProxy m_CreateTutorialFriendMonsterStatus(bool _change)
    {
        // The tutorial helper uses master id 244. Organization 5 puts it in the helper slot. It is
        // flagged both friend and leader, and its stats are derived through m_set_status with the
        // fixed argument 65.
        ManagerStatusProxy _status              = new ManagerStatusProxy();
        _status.m_SetMasterData(244, false);

        _status.friend_flag                     = true;
        _status.leader_flag                     = true;
        _status.organizaition_id                = 5;
        _status.monster_exp                     = 99999999;
        _status.monster_hp_value                = _status.m_set_status(e_StatusType.HP      ,65);
        _status.monster_max_hp_value            = _status.m_set_status(e_StatusType.HPMax   ,65);
        _status.monster_attack_value            = _status.m_set_status(e_StatusType.Attack  ,65);
        _status.monster_max_attack_value        = _status.m_set_status(e_StatusType.AttackMax,65);
        _status.monster_defense_value           = _status.m_set_status(e_StatusType.Defense ,65);
        _status.monster_max_defense_value       = _status.m_set_status(e_StatusType.DefenseMax,65);
        _status.Position[M_UseDeck].Position   = m_CreateTutorialPosition(_status.organizaition_id, _change);
        return _status;
    }
    /// <summary>
    /// チュートリアルで使用するフォーメーション取得.
    /// </summary>
    /// <param name="_type_id"></param>
    /// <param name="_change"></param>
    /// <returns></returns>
    private List<int> m_CreateTutorialHaveFormationStatus(bool _change = true)
    {
        // true gives three held formations and false adds 21 as a fourth. m_CreateTutorialDeck
        // passes its monster flag here but its formation flag to the in-use list below.
        return _change ? new List<int>() { 25, 8, 23 } : new List<int>() { 25, 8, 23, 21 };
    }
    /// <summary>
    /// チュートリアルで使用するフォーメーション取得.
    /// </summary>
    /// <param name="_type_id"></param>
    /// <param name="_change"></param>
    /// <returns></returns>
    private List<int> m_CreateTutorialUseFormationStatus(bool _change = false)
    {
        // Returns one formation id for each of the three formation slots. Only the first id
        // differs between the two cases.
        return _change ? new List<int>() { 25, 8, 23 } : new List<int>() { 21, 8, 23 };
    }

    /// <summary>
    /// Replaces only the held-formation list. The formations in use for each deck are left as they
    /// are.
    /// </summary>
    public void m_SetTutorialFormation(bool _formationChange)
    {
        m_UserFormationStatus.Clear();

        List<int> _formationhaves = m_CreateTutorialHaveFormationStatus(_formationChange);
        for (int i = 0; i < _formationhaves.Count; i++)
        {
            m_UserFormationStatus.Add(new ManagerFormationStatus(_formationhaves[i]));
        }

    }

    /// <summary>
    /// チュートリアル時のデッキ状態をでっち上げる.
    /// </summary>
    /// <param name="_change">モンスターの数</param>
    /// <param name="_formationChange">フォーメーション変更フラグ</param>
    public void m_CreateTutorialDeck(bool _change = false, bool _formationChange = false,int _LeaderLevel = 1)
    {
        // Clears the held formations first and rebuilds them at the end. The tutorial monsters get
        // organization and user ids 1 upward, so they fill slots 1 to 3, or 1 to 4 with _change.
        // For example, type 2 with _change places ids 4, 31, 265 and 64 in slots 1 to 4. The
        // helper and the player are added after them.
        m_UserFormationStatus.Clear();

        // The monster type chosen by the player on the server data picks the team, so it must be 1
        // to 3.
        List<int> _types = m_CreateTutorialMonsterIDs(socialHelper.m_SocialUserData.monster_type_id, _change);
        
        for (int i = 0; i < _types.Count; i++)
        {
            ManagerStatusProxy _status = new ManagerStatusProxy();
            _status.m_SetMasterData(_types[i], false);
            _status.organizaition_id = i + 1;
            _status.user_monster_id = i+1;
            // Positions use _formationChange, while the monster list above uses _change, so the
            // two flags vary independently.
            _status.Position[M_UseDeck].Position = m_CreateTutorialPosition((i + 1),_formationChange);

            // Only the first monster, in slot 1, is flagged leader, which matches the leader slot
            // that m_GetLocationDeck expects.
            _status.leader_flag = i < 1 ? true : false;

            // A leader level above 1 only switches on this branch. The exp value always comes from
            // the master call with 1 and 99, not from _LeaderLevel itself.
            if (i == 0 && _LeaderLevel >1)
            {
                MasterMonsterData _masterMonster = new MasterMonsterData();
                _status.monster_exp =  _masterMonster.m_GetExpForNextLevel(1,99);
            }

            // m_AddDeckMonster drops any status that fails m_CheckPutLocation, so only placeable
            // monsters reach the deck.
            m_AddDeckMonster(M_UseDeck, _status);
        }
        m_AddDeckMonster(M_UseDeck, m_CreateTutorialFriendMonsterStatus(_change));
        // The player goes last because its stats average the monsters placed above; added earlier,
        // it would average a partial deck.
        m_AddDeckMonster(M_UseDeck, m_CreateTutorialPlayerStatus(_change));

        // 現在選択中のフォーメーション.
        List<int> _formations = m_CreateTutorialUseFormationStatus(_formationChange);
        for (int i = 0; i < _formations.Count; i++)
        {
            // Writes formation slots 0 to 2 of the current deck. The list always has three
            // entries, matching the grid's first dimension.
            m_UseFormationStatus[i,M_UseDeck] = new ManagerFormationStatus(_formations[i]);
        }
        // 所持している陣形.

        List<int> _formationhaves = m_CreateTutorialHaveFormationStatus(_change);
        for (int i = 0; i < _formationhaves.Count; i++)
        {
            m_UserFormationStatus.Add(new ManagerFormationStatus(_formationhaves[i]));
        }
    }

    //　チュートリアル専用.
    public IEnumerator m_CreateTutorialQuestData(int _quest_id = 1)
    {
        // Loads the text asset "Data/tutorial" plus the quest id from Resources and deserializes
        // it with JsonFx. The result becomes the battle start info, and then
        // QuestInitialize(false) resets the quest monster table and asks the scene manager to
        // switch to the battle scene. A null parse result is logged.
        int _id = _quest_id;
        // jsonをアセット化した物を取得.
        TextAsset _jsonText  =
            Instantiate(Resources.Load("Data/tutorial" + _id.ToString())) as TextAsset;

        DebugManager.G_SetDebugWarning(_jsonText.text);

        // json解析.
        SocialQuestStartJsonContainer _json =
              JsonFx.Json.JsonReader.Deserialize<SocialQuestStartJsonContainer>(_jsonText.text);

        if (_json == null) { DebugManager.G_SetDebugError("m_CreateTutorialQuestData NULL"); }

        m_BattleQuestStartInfo  = _json.value;

        // Waiting on the nested coroutine means this coroutine ends only after the scene-change
        // message has been sent.
        yield return StartCoroutine(QuestInitialize(false));
    }
    #region　チュートリアル利用アイコン

    /// <summary>
    /// チュートリアルモンスターのアイコンを作成.
    /// </summary>
    /// <param name="_ParentObject"></param>
    /// <param name="_TutorialIconType"></param>
    /// <param name="_type"></param>
    public List<GameObject> m_GetTutorialMonstersIcon(List<GameObject> _ParentObject, e_TutorialIconType _TutorialIconType, int _type,bool _change)
    {
        // リスト作成.
        List<GameObject> _returnItemList = new List<GameObject>();
        // 送られてきたタイプから使われるモンスターを取得.
        List<int> _tutoarialMonsterIds = m_CreateTutorialMonsterIDs(_type,false);
        // The base list is always built without the change flag, and 19 is appended instead of the
        // 64 used elsewhere. _ParentObject therefore needs at least three entries, or four when
        // _change is true.
        if (_change)
        {
            _tutoarialMonsterIds.Add(19);
        }
        // ステータスデータクラス作成.
        ManagerStatusProxy _status = new ManagerStatusProxy();
        // 取得したモンスター数だけ下記作業繰り返し.
        for(int i = 0; i < _tutoarialMonsterIds.Count; i++)
        {
            // モンスターIDと同じものを入れる.
            _status.m_SetMasterData( _tutoarialMonsterIds[i],false);
            // キャッシュマネージャを使ってモンスターアイコンを作成.
            cacheManager.m_GetCacheMonsterIcon(_status,  // ステータス.
                                               _ParentObject[i],    // 生成先.
                                               Vector3.zero,    // 座標.
                                               0.6f,        // 倍率何倍にするか.
                                               1.0f);       // なんかまだ不明.
            // 生成したモンスターをGameObjectに格納.
            GameObject _addPicParam = _ParentObject[i].transform.GetChild(0).gameObject;
            // The cache manager is expected to leave the new icon as child 0 of the parent. One
            // status object is reused for every id, so the offsets below read the data set on this
            // pass.
            Transform _tfPicMonster = _addPicParam.transform;
            // タイプ別座標.
            switch (_TutorialIconType)
            {
                // Offsets per icon type: List adds 14 to the master y, Member adds 20, Battle
                // subtracts 10. All three put the icon at z -30.
                case e_TutorialIconType.List:
                    _tfPicMonster.localPosition = new Vector3(_status.data.list_icon_x, _status.data.list_icon_y + 14, -30);
                    break;
                case e_TutorialIconType.Member:
                    _tfPicMonster.localPosition = new Vector3(_status.data.member_icon_x, _status.data.member_icon_y + 20, -30);
                    break;
                case e_TutorialIconType.Battle:
                    _tfPicMonster.localPosition = new Vector3(_status.data.battle_icon_x, -10 + _status.data.battle_icon_y, -30);
                    break;
            }
            // リストに入れる.
            _returnItemList.Add(_addPicParam);
        }
        // おくる.
        return _returnItemList;
    }

    /// <summary>
    /// チュートリアルモンスターのアイコンを作成.
    /// </summary>
    /// <param name="_ParentObject"></param>
    /// <param name="_TutorialIconType"></param>
    /// <param name="_type"></param>
    public GameObject m_GetTutorialMonstersIconNoChange(GameObject _ParentObject, e_TutorialIconType _TutorialIconType, int _no)
    {
        // _no arrives as a type number and is turned into one monster id. A type outside 1 to 3
        // becomes id 0.
        _no = GetTutorialMonsterId(_no);
        // リスト作成.
         GameObject _returnItemList = null;
        // ステータスデータクラス作成.
        ManagerStatusProxy _status = new ManagerStatusProxy();
            // モンスターIDと同じものを入れる.
            _status.m_SetMasterData(_no, false);
            // キャッシュマネージャを使ってモンスターアイコンを作成.
            cacheManager.m_GetCacheMonsterIcon(_status,  // ステータス.
                                               _ParentObject,    // 生成先.
                                               Vector3.zero,    // 座標.
                                               0.6f,        // 倍率何倍にするか.
                                               1.0f);       // なんかまだ不明.
            // 生成したモンスターをGameObjectに格納.
            GameObject _addPicParam = _ParentObject.transform.GetChild(0).gameObject;
            _returnItemList = _addPicParam;
            Transform _tfPicMonster = _addPicParam.transform;
            // タイプ別座標.
            switch (_TutorialIconType)
            {
                case e_TutorialIconType.List:
                    _tfPicMonster.localPosition = new Vector3(_status.data.list_icon_x, _status.data.list_icon_y + 14, -30);
                    break;
                case e_TutorialIconType.Member:
                    _tfPicMonster.localPosition = new Vector3(_status.data.member_icon_x, _status.data.member_icon_y + 20, -30);
                    break;
                case e_TutorialIconType.Battle:
                    _tfPicMonster.localPosition = new Vector3(_status.data.battle_icon_x, -10 + _status.data.battle_icon_y, -30);
                    break;
            }
        // おくる.
        return _returnItemList;
        
    }
    /// <summary>
    /// チュートリアル時でのモンスターIDを返す.
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    public int GetTutorialMonsterId(int _type)
    {
        // Single leader id per type. It is used by the single-icon helper above; 0 means no match.
        switch (_type)
        {
            case 1: //バランス
                return 64;
            case 2: //スピード
                return 19;
            case 3: //パワー
                return 244;
        }

        return 0;
    }

    /// <summary>
    /// チュートリアルの立ち絵を取得.
    /// </summary>
    /// <param name="_delegate"></param>
    /// <param name="_callback"></param>
    /// <param name="_type"></param>
    /// <param name="_TutorialModel"></param>
    /// <returns></returns>
    public IEnumerator m_GetTutorialModels(GameObject _delegate, string _callback, int _type, e_TutorialModel _TutorialModel)
    {
        // 使用するモンスターをキャッシュに入れる.
        List<int> IDs = new List<int>();
        // Select caches the three starter ids one after another. Menber caches the team without
        // its first entry, which is the leader. strong caches only that leader. Each load is
        // awaited before the next one starts.
        switch (_TutorialModel)
        {
            case e_TutorialModel.Select:
                int[] monsters = { 1, 4, 7 };
                for (int no = 0; no < monsters.Length; no++)
                {
                    ManagerStatusProxy miniStatus = new ManagerStatusProxy();
                    miniStatus.m_SetMasterData(monsters[no], false);
                    yield return StartCoroutine(cacheManager.m_GetCacheMonster(_delegate, _callback, miniStatus));
                }
                break;
            case e_TutorialModel.Menber:
                 IDs = m_CreateTutorialMonsterIDs(_type,false);
                IDs.RemoveAt(0);
                for (int no = 0; no < IDs.Count; no++)
                {
                    ManagerStatusProxy _status = new ManagerStatusProxy();
                    _status.m_SetMasterData(IDs[no], false);
                    yield return StartCoroutine(cacheManager.m_GetCacheMonster(_delegate, _callback, _status));
                }
                break;
            case e_TutorialModel.strong:
                
                    IDs = m_CreateTutorialMonsterIDs(_type, false);
                    int przyLeader = IDs[0];
                    ManagerStatusProxy przyStatus = new ManagerStatusProxy();
                    przyStatus.m_SetMasterData(przyLeader, false);
                    yield return StartCoroutine(cacheManager.m_GetCacheMonster(_delegate, _callback, przyStatus));
                break;
        }
        yield break;
    }

    /// <summary>
    /// Starts every cache load without waiting, so this coroutine ends in the same frame and the
    /// loads run side by side.
    /// </summary>
    public IEnumerator m_GetTutorialModels(GameObject _delegate, string _callback, int _type)
    {
        // 使用するモンスターをキャッシュに入れる.
        List<int> IDs = m_CreateTutorialMonsterIDs(_type, false);
        
        for (int no = 0; no < IDs.Count; no++)
        {
            ManagerStatusProxy _status = new ManagerStatusProxy();
            _status.m_SetMasterData(IDs[no], false);
            StartCoroutine(cacheManager.m_GetCacheMonster(_delegate, _callback, _status));
        }
        yield break;
    }

    /// <summary>
    /// チュートリアルプレイヤーアイコンを作成.
    /// </summary>
    /// <param name="_ParentObject"></param>
    /// <param name="_TutorialIconType"></param>
    /// <param name="_type"></param>
    /// <param name="_takt_level"></param>
    public void m_GetTutorialPlayerIocn(GameObject _ParentObject, e_TutorialIconType _TutorialIconType, int _sex, int _takt_level = 1)
    {
        // アイコンを使いまわす.
        if (_ParentObject.name != _sex.ToString())
        {
            // The parent's name acts as a cache key: when it already equals the sex value, the
            // existing icon is kept and the method returns. Unity's Destroy takes effect at the
            // end of the frame, so children can still be read by index while they are being
            // destroyed.
            for (int i = 0; i < _ParentObject.transform.GetChildCount(); i++)
            {
                Destroy(_ParentObject.transform.GetChild(i).gameObject);
            }
            // The parent is renamed away from any sex value until a new icon exists. It gets the
            // sex value back on the line that sets the sprite below.
            _ParentObject.name = "Parent";
        }
        else
        {
            return;
        }
        // ネタプレイヤーをアイコンに格納.
        GameObject _PicPlayer = Instantiate(SceneManager.g_PlayerSheet[(_sex - 1)].gameObject) as GameObject;
        // The sprite name is the sex followed by the takt level padded to two digits. For example,
        // sex 2 with level 3 gives "203". _sex indexes g_PlayerSheet as _sex - 1, so it must be at
        // least 1.
        _PicPlayer.GetComponent<UISprite>().spriteName = _sex.ToString() + _takt_level.ToString().PadLeft(2, '0');
        _ParentObject.name = _sex.ToString();
        // Copying the parent's layer keeps the icon on the layer of the parent's UI. The local
        // position is then overridden per icon type.
        _PicPlayer.layer = _ParentObject.layer;
        Transform _tfPicPlayer = _PicPlayer.transform;
        _tfPicPlayer.parent = _ParentObject.transform;
        _tfPicPlayer.localPosition = Vector3.zero;
        // タイプ別座標.
        switch (_TutorialIconType)
        {
            case e_TutorialIconType.List:
                _PicPlayer.transform.localPosition = new Vector3(0, 14, -30);
                break;
            case e_TutorialIconType.Member:
                _PicPlayer.transform.localPosition = new Vector3(0, 20, -30);
                break;
            case e_TutorialIconType.Battle:
                _PicPlayer.transform.localPosition = new Vector3(0, -10, -30);
                break;
        }
        // Scaled through the NGUI helper to 0.6, the same factor the tutorial monster icons use.
        NGUIHelper.g_SetSpriteScale(_PicPlayer.GetComponent<UISprite>(), 0.6f);
    }

    /// <summary>
    /// チュートリアルリーダーアイコンを作成.
    /// </summary>
    /// <param name="_ParentObject"></param>
    /// <param name="_UISprite"></param>
    /// <param name="_monsterType"></param>
    /// <param name="_scale_rate"></param>
    public void m_GetTutorialLeaderIocns(List<GameObject> _ParentObject, float _scale_rate)
    {
        // モンスターID.
        int[] _monstersIds = { 1, 4, 7 };
        // モンスター絵.
        int[] _picMonstersIds = { 111, 221, 331 };
        // リーダーアイコンを格納.
        for (int i = 0; i < _ParentObject.Count; i++)
        {
            // The id array and the sprite array are paired by index, and the sheet is chosen from
            // the monster id. _ParentObject may have at most three entries. Each parent is renamed
            // to its monster id.
            GameObject _PicMonsterIcon = null;
            _PicMonsterIcon = Instantiate(SceneManager.g_MonsterSheet[NGUIHelper.g_GetMonsterIconSheet(_monstersIds[i])].gameObject) as GameObject;
            _PicMonsterIcon.GetComponent<UISprite>().spriteName = _picMonstersIds[i].ToString();
            _ParentObject[i].name = _monstersIds[i].ToString();
            _PicMonsterIcon.layer = _ParentObject[i].layer;
            Transform _tfPicMonsterIcon = _PicMonsterIcon.transform;
            _tfPicMonsterIcon.parent = _ParentObject[i].transform;
            _tfPicMonsterIcon.localPosition = Vector3.zero;

            NGUIHelper.g_SetSpriteScale(_PicMonsterIcon.GetComponent<UISprite>(), _scale_rate);

        }
    }
    /// <summary>
    /// チュートリアルリーダーアイコンを作成(シングル).
    /// </summary>
    /// <param name="_ParentObject"></param>
    /// <param name="_UISprite"></param>
    /// <param name="_monsterType"></param>
    /// <param name="_scale_rate"></param>
    public void m_GetTutorialLeaderIocn(GameObject _ParentObject, int _monsterType, float _scale_rate)
    {
        // モンスターID.
        int _monstersId = 0;
        // モンスター絵.
        int _picMonstersId = 0;
        // Uses the same id and sprite pairs as the list version, chosen by type 1 to 3. Any other
        // type leaves both values at 0. Unlike the list version, this one scales through
        // localScale directly.
        switch (_monsterType)
        {
            case 1: // バランス.
                _monstersId = 1;
                _picMonstersId = 111;
                break;
            case 2: // スピード.
                _monstersId = 4;
                _picMonstersId = 221;
                break;
            case 3: // パワー.
                _monstersId = 7;
                _picMonstersId = 331;
                break;
        }
        // リーダーアイコンを格納.
        GameObject _PicMonsterIcon = null;

        _PicMonsterIcon = Instantiate(SceneManager.g_MonsterSheet[NGUIHelper.g_GetMonsterIconSheet(_monstersId)].gameObject) as GameObject;
        _PicMonsterIcon.GetComponent<UISprite>().spriteName = _picMonstersId.ToString();
        _ParentObject.name = _monstersId.ToString();
        _PicMonsterIcon.layer = _ParentObject.layer;
        Transform _tfPicMonsterIcon = _PicMonsterIcon.transform;
        _tfPicMonsterIcon.parent = _ParentObject.transform;
        _tfPicMonsterIcon.localPosition = Vector3.zero;
        _tfPicMonsterIcon.localScale = new Vector3(_scale_rate, _scale_rate, 1.0f);
    }
    #endregion
    #endregion

    /// <summary>
    /// モンスターの情報を更新.
    /// </summary>
    /// <param name="_UserMonsterId"></param>
    public void m_UpdateDeckMonsterParam(int _UserMonsterId)
    {
        // Looks up the monster's current status in the dictionary and copies its exp, ability
        // level, master data and stats into every matching slot of all three decks.
        // m_SetMonsterLevel runs last, after the new exp and data are in place.
        ManagerStatusProxy _Status = M_GetMonsterStatusForUserMonsterId(_UserMonsterId);
		
		for (int a = 0; a < 3; a++)
		{
			for (int b = 0; b < 6; b++)
			{
				ManagerStatusProxy _ManagerStatus = m_LocationDeck[a].m_Monsters[b];
				if( _ManagerStatus.user_monster_id == _UserMonsterId )
				{
					_ManagerStatus.monster_exp               	= _Status.monster_exp;
					_ManagerStatus.ability_level             	= _Status.ability_level;
                    _ManagerStatus.data                      = _Status.data;
					_ManagerStatus.monster_hp_value          	= _Status.monster_hp_value;
					_ManagerStatus.monster_max_hp_value      	= _Status.monster_max_hp_value;
					_ManagerStatus.monster_attack_value      	= _Status.monster_attack_value;
					_ManagerStatus.monster_max_attack_value  	= _Status.monster_max_attack_value;
					_ManagerStatus.monster_defense_value     	= _Status.monster_defense_value;
					_ManagerStatus.monster_max_defense_value 	= _Status.monster_max_defense_value;
                    _ManagerStatus.m_SetMonsterLevel();
				}
			}
		}
    }

    //　バトルを開始する時に使うであろう.
    private IEnumerator QuestInitialize(bool _activityFlag = false)
    {
        // false starts a fresh quest by reinitializing the quest monster table. true rebuilds
        // BattleQuestManager._RestartMonsters from that table, with player monsters first and
        // enemy monsters appended after them.
        if (!_activityFlag)
        {
            // 初期化.
            ModelUserQuestMonster _model = new ModelUserQuestMonster();

            // Open, init and close are paired so the table is closed again before the battle
            // manager is created.
            _model.m_Open();
            _model.m_InitTable();
            _model.m_Close();
        }
        else
        {
            // 再起動時.
            ModelUserQuestMonster _model = new ModelUserQuestMonster();
            _model.m_Open();
            // ここで作り直しているから.
            BattleQuestManager._RestartMonsters = _model.m_GetQuestMonsters(ModelUserQuestMonster.e_TeamType.Player);
            BattleQuestManager._RestartMonsters.AddRange(_model.m_GetQuestMonsters(ModelUserQuestMonster.e_TeamType.Enemy));
            _model.m_Close();
        }

        // テーブルを初期化し、各キャラの行動を1回目に.
        if (!SingleObject<BattleQuestManager>.isInstance())
        {
            BattleQuestManager _questManager     = SingleObject<BattleQuestManager>.instance;
            // A new battle manager is placed under this object's root, the hierarchy that
            // DontDestroyOnLoad preserves in Awake. An existing manager is left where it is.
            _questManager.transform.parent      = transform.root;
        }

        // The quest models must finish loading before the scene manager is told to change scene.
        yield return StartCoroutine(cacheManager.m_InitQuestModel());

        // Message送信.
        sceneManager.SendMessage("OnSceneChangeCallBack", e_Scene.SceneBattleQuest);
    }

    /// <summary>
    /// Returns the deck's live array, not a copy, so callers that edit entries change the deck
    /// itself. Each call forces slot 1 to be a non-friend leader. When there is no encounter data,
    /// slot 5 is also forced to be a friend leader.
    /// </summary>
    public ManagerStatusProxy[] m_GetLocationDeck(int _DeckID)
    {
        m_LocationDeck[_DeckID].m_Monsters[1].leader_flag = true;
        m_LocationDeck[_DeckID].m_Monsters[1].friend_flag = false;
		
		if( sceneManager.encountData != null )
		{
			return m_LocationDeck[_DeckID].m_Monsters;
		}
		
		m_LocationDeck[_DeckID].m_Monsters[5].leader_flag = true;
		m_LocationDeck[_DeckID].m_Monsters[5].friend_flag = true;

		return m_LocationDeck[_DeckID].m_Monsters;
    }

    /// <summary>
    /// 配置情報.
    /// </summary>
    /// <returns></returns>
    public int[] m_GetDeckMonsterPosition(int _deck_no)
    {
        // Collects each of the six slots' positions for the current formation slot from the deck's
        // own Position entry. The deck constructor fills every slot, so none is null here.
        int[] _returnValue = new int[6];

        for (int i = 0; i < 6; i++)
        {
            _returnValue[i] = m_LocationDeck[_deck_no].m_Monsters[i].Position[_deck_no].Position[(int)m_UseFormation];
        }
        return _returnValue;
    }

    /// <summary>
    /// Mirror of the getter; _Position must hold six entries, slot 0 first.
    /// </summary>
    public void m_SetDeckMonsterPosition(int _deck_no, int[] _Position)
    {
        for (int i = 0; i < 6; i++)
        {
            m_LocationDeck[_deck_no].m_Monsters[i].Position[_deck_no].Position[(int)m_UseFormation] = _Position[i];
        }
    }

    /// <summary>
    /// Copies each deck slot's Position entry for deck j onto the dictionary monster with the same
    /// user id. After this the monster list shows where that monster stands in every deck. Null
    /// slots and ids missing from the dictionary are skipped.
    /// </summary>
    public void m_ReflectionDeckforMonsterList()
    {
        for (int j = 0; j < 3; j++)
        {
            for (int i = 0; i < 6; i++)
            {
                if (m_LocationDeck[j].m_Monsters[i] != null)
                {
                    int id = m_LocationDeck[j].m_Monsters[i].user_monster_id;
                    if (M_MonsterDic.ContainsKey(id))
                    {
                        M_MonsterDic[id].Position[j] =  m_LocationDeck[j].m_Monsters[i].Position[j];
                    }
                }
            }
        }
    }

    /// <summary>
    /// 配置箇所.
    /// </summary>
    /// <returns></returns>
    public int m_GetOpenOrganizationId(int _DeckID)
    {
		// Counts non-null slots until it meets the first one whose organization id is negative,
		// and returns that count; if none is negative it returns the count of non-null slots. For
		// example, with ids 0, 1, 2 and then -1 it returns 3. With all slots filled by the
		// constructor, the count equals the slot index.
		int cnt = 0;
        foreach (ManagerStatusProxy _status in m_LocationDeck[_DeckID].m_Monsters)
        {
			if( _status == null )
			{
				continue;
			}
			
            if (_status.organizaition_id < 0)
            {
                return cnt;
            }
			cnt++;
        }
        return cnt;
    }

    #region 上書き

    /// <summary>
    /// モンスターが未配置ならば追加 更新なら更新.
    /// </summary>
    /// <param name="_organizaition_id">配置場所</param>
    /// <param name="_MonsterStatus">モンスター情報</param>
    public void m_UpdateMonster(int _DeckID, ManagerStatusProxy _MonsterStatus)
    {
        // The deck stores a new status built from the argument, in the slot named by its
        // organizaition_id. The caller's object itself is not placed in the deck.
        m_LocationDeck[_DeckID].m_UpdateMonster(new ManagerStatusProxy(_MonsterStatus, true));
    }

    /// <summary>
    /// モンスターの場所変更(上書き).
    /// </summary>
    /// <param name="_organizationId">上書き先のOrganization</param>
    /// <param name="_AfterMonster">上書きするモンスター情報</param>
    public void m_ChangeMonster(int _DeckID, int _organizationId, ManagerStatusProxy _AfterMonster)
    {
        // Same as m_UpdateMonster, except the target slot is given explicitly instead of being
        // read from the status.
        m_LocationDeck[_DeckID].m_ChangeMonster(new ManagerStatusProxy(_AfterMonster, true), _organizationId);
    }

    /// <summary>
    /// プレイヤー情報だけ更新.
    /// </summary>
    public void m_SetPlayerCharacter(int _DeckID,ManagerStatusProxy _PlayerStatus)
    {
        // Unlike the update methods, this stores the caller's object itself in slot 0.
        m_LocationDeck[_DeckID].m_Monsters[0] = _PlayerStatus;
    }

    /// <summary>
    /// モンスターを編成にぶち込むメソッド.
    /// </summary>
    /// <param name="_MonsterStatus"></param>
    public void m_AddDeckMonster(int _DeckID, ManagerStatusProxy _MonsterStatus)
    {
        // 設置しなくて良ければスキップ.
        if (!_MonsterStatus.m_CheckPutLocation()) { return; }

        // m_AddMonster picks the slot from the status's organizaition_id, so that id must be 0 to
        // 5.
        m_LocationDeck[_DeckID].m_AddMonster(_MonsterStatus);
    }

    /// <summary>
    /// モンスターの状態を進化後に.
    /// </summary>
    /// <param name="_MonsterStatus"></param>
    public void m_EvolutionUpdateMonster(ManagerStatusProxy _MonsterStatus)
    {
        // Goes through m_GetLocationDeck, so each deck's leader and friend flags are also reset.
        // Every slot holding this user monster is replaced with the evolved status, given that
        // slot's organization id. When several decks match, the argument keeps the last slot's id.
        for (int i = 0; i < 3; i++)
        {
            ManagerStatusProxy[] _DeckArray = m_GetLocationDeck(i);
            for (int j = 0; j < 6; j++)
            {
                if(_DeckArray[j].user_monster_id == _MonsterStatus.user_monster_id)
                {
                    _MonsterStatus.organizaition_id = _DeckArray[j].organizaition_id;
                    m_LocationDeck[i].m_AddMonster(_MonsterStatus);
                }
            }
        }
    }
    
    /// <summary>
    /// 現在のデッキから必要なモンスターのデータ.
    /// </summary>
    /// <param name="_userMonseterId"></param>
    /// <returns></returns>
    public ManagerStatusProxy m_GetDeckMonsterData(int _DeckID, int _userMonseterId)
    {
        // Returns the live slot object when found. Otherwise it returns a new empty status, never
        // null, so callers can call methods on the result without checking.
        for (int i = 0; i < m_LocationDeck[_DeckID].m_Monsters.Length;i++)
        {
            if(m_LocationDeck[_DeckID].m_Monsters[i].user_monster_id == _userMonseterId)
            {
                return m_LocationDeck[_DeckID].m_Monsters[i];
            }
        }
        return new ManagerStatusProxy();
    }

    /// <summary>
    /// 配置箇所が決まっている場合の処理　編成から消す.
    /// </summary>
    /// <param name="_organizaition_id">配置場所</param>
    public void m_DeleteMonster(int _DeckID, int _organizaition_id)
    {
        m_LocationDeck[_DeckID].m_DeleteMonster(_organizaition_id);
    }

    /// <summary>
    /// 編成をリセットする.
    /// </summary>
    public void m_ResetMonster(int _DeckID)
    {
        m_LocationDeck[_DeckID].m_ResetMonster();
    }

    /// <summary>
    /// 編成ゾーンに存在するコストを返す.
    /// 配置されていなければ関数内でチェックしているが0が返ってくる.
    /// </summary>
    /// <returns></returns>
    public int m_GetLocationCost(int _DeckID)
    {
        // Only slots that pass m_CheckPutLocation add their master cost. A deck with nothing
        // placed returns 0.
        int cnt = 0;
        foreach (ManagerStatusProxy _LocationStatus in m_LocationDeck[_DeckID].m_Monsters)
        {
            if(_LocationStatus != null)
            {
                if(_LocationStatus.m_CheckPutLocation())
                {
                    cnt += _LocationStatus.data.cost;
                }
            }
        }
        return cnt;
    }

    public void m_ResetFriendMonsterData(int _DeckID)
    {
        // Slot 5 is the helper slot throughout this class.
        m_LocationDeck[_DeckID].m_Monsters[5].m_ResetFriendData();
    }

    /// <summary>
    /// Forces slot 5 of all three decks to be a friend leader at organization 5.
    /// </summary>
    public void m_SetFriendMonsterStatus(int[] _location)
    {
        for (int i = 0; i < 3; i++)
        {
			m_LocationDeck[i].m_Monsters[5].leader_flag			= true;
			m_LocationDeck[i].m_Monsters[5].friend_flag			= true;
			m_LocationDeck[i].m_Monsters[5].organizaition_id	= 5;
		}
    }

    /// <summary>
    /// For each deck, the slot's flags and organization id are saved and then restored after
    /// m_SetParam, because the copied helper data would otherwise overwrite them. The helper's cost
    /// is set to 0, so m_GetLocationCost never counts it. The same argument object is reused for
    /// every deck, so its Position ends as deck 2's clone.
    /// </summary>
    public void m_SetFriendMonsterStatus(ManagerStatusProxy _FriendMonster)
    {
        for (int i = 0; i < 3; i++)
        {
			bool  b_leader_flag					= m_LocationDeck[i].m_Monsters[5].leader_flag;
			bool  b_friend_flag					= m_LocationDeck[i].m_Monsters[5].friend_flag;
			int i_organizaition_id			    = m_LocationDeck[i].m_Monsters[5].organizaition_id;
            
                _FriendMonster.Position         = m_LocationDeck[i].m_Monsters[5].ClonePosition;
                _FriendMonster.data.cost        = 0;

            m_LocationDeck[i].m_Monsters[5].m_SetParam(_FriendMonster, true);

			m_LocationDeck[i].m_Monsters[5].leader_flag			= b_leader_flag;			
			m_LocationDeck[i].m_Monsters[5].friend_flag			= b_friend_flag;			
			m_LocationDeck[i].m_Monsters[5].organizaition_id	= i_organizaition_id;		
        }
    }

    /// <summary>
    /// 編成に使われているか調べる.
    /// </summary>
    /// <param name="_monster_id"></param>
    /// <returns></returns>
    public bool CheckMonsterUseInDeck(int _userMonsterId)
    {
        // True when the monster sits in any of the three decks.
        for (int j = 0; j < 3; j++)
        {
            if (CheckMonsterUseInDeck(_userMonsterId, j))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 編成に使われているか調べる.
    /// </summary>
    /// <param name="_monster_id"></param>
    /// <returns></returns>
    public bool CheckMonsterUseInDeck(int _userMonsterId,int _DeckID)
    {
        // User monster ids below 1 never match, so the empty slots' ids are not reported as in
        // use.
        if (_userMonsterId < 1) { return false; }
            
         foreach (ManagerStatusProxy _DeckMonster in m_LocationDeck[_DeckID].m_Monsters)
         {
             if (_DeckMonster != null)
             {
                 if (_DeckMonster.user_monster_id == _userMonsterId)
                 {
                     return true;
                 }
             }
         }
        return false;
    }
    #endregion

    #region 陣形関係.

    /// <summary>
    /// 所持陣形の1番目を使うと設定されているかチェック.
    /// </summary>
    /// <returns></returns>
    public int m_CheckUseFormationId(int _DeckID)
    {
        // Collects the positive formation ids used by this deck and returns the first held
        // formation not among them. For example, with used ids {25, 8} and held [25, 8, 23] it
        // returns 23. It falls back to 25 when every held formation is already used.
        List<int> _CheckIds = new List<int>();
        for(int i = 0; i < 3; i++)
        {
            int id = m_UseFormationStatus[i, _DeckID].m_Formation.id;
            if (id > 0) { _CheckIds.Add(id); }
        }
        foreach (ManagerFormationStatus _mfs in m_UserFormationStatus)
        {
            bool _check = _CheckIds.Contains(_mfs.m_Formation.id);
            if(!_check) { return _mfs.m_Formation.id; }
        }
        return 25;
    }

    /// <summary>
    /// レイドに送る編成のstringを作成 2014_10_27.
    /// </summary>
    /// <returns></returns>
    public string m_GetRaidDeckString()
    {
        // A raid sends the currently selected deck in the same text format as any other deck.
        return m_GetFormationDeckString(M_UseDeck);
    }

    /// <summary>
    /// 編成要求用文字列取得.
    /// </summary>
    /// <param name="_DeckID"></param>
    /// <returns></returns>
    public string m_GetFormationDeckString(int _DeckID)
    {
        // Builds one section per formation slot as "formationId=" followed by five members for
        // slots 1 to 5, each "id:position:userMonsterId". Members are joined with ",", and
        // sections with ";". For example: "25=101:7:101,0:0:0,...;8=...;23=...". Slot 0, the
        // player, is never sent. m_SetFriendParam parses this same layout.
        List<string> _returnStringList = new List<string>();
        for(int i = 0; i < 3; i++)
        {
            ManagerFormationStatus _UseFormationStatus = m_UseFormationStatus[i,_DeckID];
            // A formation slot with no id, 0 or below, borrows the first held formation that is
            // not already used.
            string _formationString = string.Empty + (_UseFormationStatus.m_Formation.id > 0 ?
                                                        _UseFormationStatus.m_Formation.id :
                                                        m_CheckUseFormationId(_DeckID)) + "=";

            List<string> _memberStringList = new List<string>();
            for(int j = 1; j < 6;j++)
            {
                
                ManagerStatusProxy _status = m_LocationDeck[_DeckID].m_Monsters[j];

                List<string> _monsterStringList = new List<string>();
                if (_status != null)
                {
                    int _id;
                    // Outside an encounter the helper is sent as -1, the marker that
                    // m_SetFriendParam searches for.
                    if (_status.friend_flag && sceneManager.encountData == null)
                    {
                        _id = -1;
                    }
                    else if (_status.friend_flag && sceneManager.encountData != null)
                    {
                        // Inside an encounter the helper is sent as its negated master id. For
                        // example, data.id 244 gives -244, and a non-positive id gives 0.
                        _id = Mathf.Max(0, _status.data.id) * -1;
                    }
                    else
                    {
                        _id = _status.user_monster_id;
	                    if( _id > 0 && _status.Position[_DeckID].Position[i] < 1 )
						{
							// Building the string can change deck state: a placed monster with no
							// position in this formation slot (below 1) is given one by
							// m_SetPutFormation, and that position is stored back on the monster.
							int tmpPos = m_SetPutFormation( j , _status.m_CheckPlayerCharacter() , _DeckID , i );
							_status.Position[_DeckID].Position[i] = tmpPos;
						}

                        _id = Mathf.Max(0, _id);
                    } 
                    _monsterStringList.Add(string.Empty + _id);
                    _monsterStringList.Add(string.Empty + _status.Position[_DeckID].Position[i]);
                    _monsterStringList.Add(string.Empty + _status.user_monster_id);
                }
                else
                {
                    // Null slots are written as three zeros, so every section always carries five
                    // members.
                    _monsterStringList.Add("0");
                    _monsterStringList.Add("0");
                    _monsterStringList.Add("0");
                }
                _memberStringList.Add(string.Join(":", _monsterStringList.ToArray()));
            }
            _returnStringList.Add(_formationString + string.Join(",", _memberStringList.ToArray()));
        }
        return string.Join(";", _returnStringList.ToArray());
    }

    /// <summary>
    /// デッキから指定したモンスターを削除する.
    /// </summary>
    /// <param name="_user_monster_id"></param>
    public void m_DeleteDeckMonster(int _user_monster_id)
    {
        // Replaces only the first match found, searching deck 0 first, with an empty status and
        // then stops. A monster placed in several decks stays in the later ones.
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 6; j++)
            {
                if (m_LocationDeck[i].m_Monsters[j].user_monster_id == _user_monster_id)
                {
                    m_LocationDeck[i].m_Monsters[j] = new ManagerStatusProxy();
                    return;
                }
            }
        }
    }
    /// <summary>
    /// 配列.
    /// </summary>
    /// <param name="_formation_id"></param>
    /// <returns></returns>
    public bool m_CheckUserFormation(int _formation_id)
    {
        // Returns false when the id is already held and true when it is not. The add methods treat
        // true as permission to add.
        foreach (ManagerFormationStatus _ManagerFormationStatus in m_UserFormationStatus)
        {
            if (_ManagerFormationStatus.m_Formation.id == _formation_id)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 所持している配列リストに追加.
    /// </summary>
    /// <param name="_formation"></param>
    public void m_AddUserFormation(int _formation)
    {
        UserData _UserData = SingleObject<UserData>.instance;
        MasterFormationData _masterFormation = new MasterFormationData();

        // The check uses the id that the new ManagerFormationStatus resolved, not the raw
        // argument.
        ManagerFormationStatus _managerFormationStatus = new ManagerFormationStatus(_formation);

        if (m_CheckUserFormation(_managerFormationStatus.m_Formation.id))
        {
            m_UserFormationStatus.Add(_managerFormationStatus);
        }
    }

    /// <summary>
    /// 所持している配列リストに追加(配列).
    /// </summary>
    /// <param name="_formation"></param>
    public void m_AddUserFormations(int[] _formations)
    {
        UserData _UserData = SingleObject<UserData>.instance;
        MasterFormationData _masterFormation = new MasterFormationData();

        // The check runs after every add, so an id repeated inside _formations is added only once.
        for (int i = 0; i < _formations.Length ; i++)
        {
            ManagerFormationStatus _managerFormationStatus = new ManagerFormationStatus(_formations[i]);
            if (m_CheckUserFormation(_managerFormationStatus.m_Formation.id))
            {
                _UserData.m_UserFormationStatus.Add(_managerFormationStatus);
            }
        }
    }

    /// <summary>
    /// 所持している配列リストに追加(配列:List<int>）.
    /// </summary>
    /// <param name="_formations"></param>
    public void m_AddUserFormations(List<int> _formations)
    {
        UserData _UserData = SingleObject<UserData>.instance;
        MasterFormationData _masterFormation = new MasterFormationData();

        // Same rule as the array overload: an id already held, or repeated in the input, is
        // skipped.
        for (int i = 0; i < _formations.Count; i++)
        {
            ManagerFormationStatus _managerFormationStatus = new ManagerFormationStatus(_formations[i]);
            if (m_CheckUserFormation(_managerFormationStatus.m_Formation.id))
            {
                _UserData.m_UserFormationStatus.Add(_managerFormationStatus);
            }
        }
    }

    /// <summary>
    /// 陣形をセットする.
    /// </summary>
    /// <param name="_formationArray"></param>
    public void m_SetFormationData(int _deck_no, int[] _formationArray)
    {
        // Each formation slot is set inside its own try block. If one slot fails, for example
        // because the array holds only two ids, the error is logged, that slot keeps its old value
        // and the other slots are still set.
        for (int j = 0; j < 3; j++)
        {
            try
            {
                m_UseFormationStatus[j, _deck_no] = new ManagerFormationStatus(_formationArray[j]);
                m_UseFormationStatus[j, _deck_no].Use = true;
            }
            catch (Exception _ex)
            {
                DebugManager.G_SetDebugError(_ex);
            }
        }
    }

    /// <summary>
    /// 陣形に指定した陣形IDが含まれているか.
    /// </summary>
    /// <param name="_formation_id"></param>
    /// <returns></returns>
    public bool m_CheckUseFormation(int _formation_id)
    {
        // Looks only at the selected deck, through M_UseDeck.
        for (int i = 0; i < 3; i++)
        {
            if (m_UseFormationStatus[i,M_UseDeck].m_Formation.id == _formation_id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A negative argument falls back to the current deck or the current formation slot. For
    /// example, (-1, 2) returns deck 2's entry in the formation slot that m_UseFormation selects.
    /// </summary>
    public ManagerFormationStatus m_GetActiveFormation(int _formation_no = -1, int _deck_no = -1)
    {
        int deck_id = (_deck_no < 0) ? M_UseDeck : _deck_no;
        int formation_index =  (_formation_no < 0) ? (int)m_UseFormation : _formation_no;
        return m_UseFormationStatus[formation_index, deck_id];
    }
    #endregion
    /// <summary>
    /// 戦闘終了時に呼ばれるデッキのステータスの初期値をセットするメソッド.
    /// </summary>
    public void m_EndBattleInitDeckMonsterParam()
    {
        // Restores the base stats of every placed monster in the current deck by calling
        // m_set_status with 0. Getting the deck through m_GetLocationDeck also resets the leader
        // and friend flags.
        ManagerStatusProxy[] _deckArray =  m_GetLocationDeck(M_UseDeck);
        for (int i = 0; i < 6;i++)
        {
            if (_deckArray[i] != null)
            {
                if (_deckArray[i].m_CheckPutLocation())
                {
                    _deckArray[i].monster_hp_value = _deckArray[i].m_set_status(e_StatusType.HP,0);
                    _deckArray[i].monster_max_hp_value = _deckArray[i].m_set_status(e_StatusType.HPMax ,0);
                    _deckArray[i].monster_attack_value = _deckArray[i].m_set_status(e_StatusType.Attack  ,0);
                    _deckArray[i].monster_max_attack_value = _deckArray[i].m_set_status(e_StatusType.AttackMax  ,0);
                    _deckArray[i].monster_defense_value = _deckArray[i].m_set_status(e_StatusType.Defense ,0);
                    _deckArray[i].monster_max_defense_value = _deckArray[i].m_set_status(e_StatusType.DefenseMax  ,0);
                }
            }
        }
    }

    /// <summary>
    /// プレイヤーが使用しているモンスター情報を配列で返す.
    /// </summary>
    /// <returns></returns>
	public ManagerStatusProxy[] m_GetActiveMonsterDeck(int _deck_no, e_formation_type _formation_type, e_StatusType _StatusType = e_StatusType.None, bool _Quest = false, bool _Raid = false)
	{
        // Slot 0 is rebuilt from m_GetActiveMonsterAttack, which averages M_UseDeck, not _deck_no.
        // The player's stats therefore come from the selected deck even when another deck is
        // requested.
        m_SetPlayerCharacter( _deck_no , new ManagerStatusProxy().m_GetPlayerManagerStatusProxy(m_GetActiveMonsterAttack()));
        ManagerStatusProxy[] _monsterLocationArray = m_GetLocationDeck(_deck_no);

        // Outside a quest the helper slot's friend data is cleared. A quest keeps the chosen
        // helper.
        if (!_Quest)
        {
            m_ResetFriendMonsterData(_deck_no);
        }

        if (_Raid)
        {
            // 編成変更される前に保存しておく.
            for (int i = 0; i < 3; i++)
            {
                // A deck is snapshotted only while its stock entry is missing or empty, so
                // repeated raid calls keep the first copy taken before the raid changes the deck.
                if (m_StockDeck[i] == null || m_StockDeck[i].m_Monsters == null || m_StockDeck[i].m_Monsters.Length < 1)
                {
                    m_StockDeck[i] = new LocationDeck(m_LocationDeck[i]);
                }
            }

            // リセット.
            socialHelper.m_ResetRaidDeck();
        }

        // Only HP, attack and defense rearrange positions; None leaves them unchanged.
        m_ChangeAutoFormation(_monsterLocationArray, _StatusType);

        //現在使用中のモンスターに覚醒モンスター追加
        if(SingleObject<BattleQuestManager>.isInstance())
        {
            // Runs only while a battle manager exists. The first leader that is not a friend is
            // usually slot 1, which m_GetLocationDeck has just flagged. If it can evolve, a
            // seventh entry is appended: its next form, carrying over its exp, formation positions
            // and ability level. The returned array is then a new array, not the deck's own.
            int _index = Array.FindIndex(_monsterLocationArray, obj => obj.leader_flag && !obj.friend_flag);
            if(_index != -1)
            {
                //リーダー
                ManagerStatusProxy _leader = _monsterLocationArray[_index];
                _leader.awakening = true;

                if(_leader.m_HaveEvolution)
                {
                    ManagerStatusProxy _awakmonster = new ManagerStatusProxy();
                    _awakmonster.monster_exp = _leader.monster_exp;
                    _awakmonster.m_SetMasterData(_leader.data.next_monster_id, true);
                    _awakmonster.awakening = true;
                    _awakmonster.FormationPositions = _leader.FormationPositions;
                    _awakmonster.ability_level = _leader.ability_level;

                    List<ManagerStatusProxy> _monsterList = new List<ManagerStatusProxy>(_monsterLocationArray);
                    _monsterList.Add(_awakmonster);
                    _monsterLocationArray = _monsterList.ToArray();
                }
            }
        }

        return _monsterLocationArray;
	}
    /// <summary>
    /// プレイヤーが使用しているモンスター情報を配列で返す.
    /// 敵出現用.
    /// </summary>
    /// <returns></returns>
    public ManagerStatusProxy[] m_GetActiveMonsterDeck(int _deck_no, int _formation_type, e_StatusType _StatusType = e_StatusType.None)
    {
        // Same player rebuild and auto formation, but without the helper reset, the raid snapshot
        // or the awakening entry. The int argument only selects this overload.
        m_SetPlayerCharacter(_deck_no, new ManagerStatusProxy().m_GetPlayerManagerStatusProxy(m_GetActiveMonsterAttack()));
        ManagerStatusProxy[] _monsterLocationArray = m_GetLocationDeck(_deck_no);

        m_ChangeAutoFormation(_monsterLocationArray, _StatusType);

        return _monsterLocationArray;
    }

    
    /// <summary>
    /// アクティブなデッキをリセットする.
    /// </summary>
    public void m_ResetActiveDeck()
    {
        // Clears slots 2 to 4 of the selected deck through LocationDeck.m_ResetMonster. The
        // player, leader and helper stay.
        m_ResetMonster(M_UseDeck);
    }

    /// <summary>
    /// 配列情報から該当する配列の配置を調べ、空いている場所を探す.
    /// </summary>
    /// <param name="_formation_type"></param>
    /// <returns></returns>
    public int m_GetReasonableLocation(int _formation_id)
    {
        // The argument is a formation slot index, 0 to 2. Getting the deck this way also rebuilds
        // the player slot. It returns the first of the slot's six formation positions that no deck
        // member uses there, or -1 when all six are taken.
        ManagerStatusProxy [] _monsterLocationArray = m_GetActiveMonsterDeck(M_UseDeck, _formation_id, e_StatusType.None);
		
        for (int i = 0; i < 6; i++)
        {
            int _position = m_UseFormationStatus[_formation_id,M_UseDeck].m_Position[i].position;
            if (!m_CheckUsePosition(_monsterLocationArray, _formation_id, _position))
            {
                return _position;
            }
        }
        return -1;
    }

    /// <summary>
    /// Negative arguments fall back to the current deck and formation slot. It returns 1 when that
    /// formation is unset or has fewer than _index positions. The scan below reads indices up to 5,
    /// so each formation is expected to hold six positions.
    /// </summary>
    public int m_SetPutFormation(int _index ,bool _player_character ,int _SelectDeck = -1,int _SelectFormation = -1)
    {
		int tmpDeck = (_SelectDeck < 0) ? M_UseDeck : _SelectDeck;
		
		int tmpFormation =	(int)(( _SelectFormation < 0 )		?
								m_UseFormation					:
								(e_formation_type)_SelectFormation);

		if( m_UseFormationStatus[tmpFormation,tmpDeck] == null )
		{
			return 1;
		}
		
		if( m_UseFormationStatus[tmpFormation,tmpDeck].m_Position.Count < _index)
		{
			DebugManager.G_SetDebugWarning( m_UseFormationStatus[tmpFormation,tmpDeck].m_Formation.name + "是含有非法數據。");
			return 1;
		}
		
		int _postion = m_UseFormationStatus[tmpFormation,tmpDeck].m_Formation.leader_position;
		// Shifts the slot index by the leader position and clamps it to 0–5. For example,
		// leader_position 13 and _index 2 give 2 - (15 - 14) = 1, while leader_position 7 and
		// _index 3 give -4, clamped to 0.
		_index = Mathf.Clamp(_index - (15 - (_postion + 1)), 0, 5);
        int _return_position;	
		_return_position	= m_UseFormationStatus[tmpFormation,tmpDeck].m_Position[_index].position;
		// Takes the first position from the shifted index onward that is not the leader's. If all
		// of them are the leader's, the position at the shifted index is kept.
		for( int i = _index; i < 6 ; i++)
		{
			if( _postion != m_UseFormationStatus[tmpFormation,tmpDeck].m_Position[i].position )
			{
				_return_position = m_UseFormationStatus[tmpFormation,tmpDeck].m_Position[i].position;
				break;
			}
		}
		
		// The player character always takes the leader position; everyone else takes the scanned
		// one.
		return _player_character ? _postion : _return_position;
    }
	
	
	// フレンドのモンスターのポジションを決める.
	public int[] m_GetFriendMonsterFormationPosition()
	{
		// One free position per formation slot. A slot with no room gives -1.
		int[] _position = new int[3];
		
		for( int i = 0 ;i < 3;i++ )
		{
			_position[i] = m_GetReasonableLocation( i );
		}
		
		return _position;
	}
	
	// 整合性のあるポジションを取る.
	public void m_SetReasonableFormation( ManagerStatusProxy _Status ,int _organization_id )
	{
		// Sets the organization id, then looks for a free position in each formation slot. Only
		// null deck entries in slots 1 to 5 are considered, and the loop does not stop at the
		// first match, so the last free position found wins.
		if( _Status == null ){ return; }
		
		_Status.organizaition_id 		= _organization_id;
		
		for( int formationId = 0 ;formationId < 3;formationId++ )
		{
			ManagerStatusProxy [] _monsterLocationArray = m_GetActiveMonsterDeck(M_UseDeck,formationId, e_StatusType.None);
			
			for( int j = 1 ;j < 6;j++ )
			{
				if( _monsterLocationArray[j] != null ){ continue; }
				int _position = m_UseFormationStatus[formationId,M_UseDeck].m_Position[j].position;
				if( !m_CheckUsePosition( _monsterLocationArray,formationId , _position ) )
				{
					DebugManager.G_SetDebugWarning("CheckUsePosition : " + _position);
					_Status.Position[M_UseDeck].Position[formationId] = _position;
				}
			}
		}
	}

    /// <summary>
    /// 被ったかどうかを調べる.
    /// </summary>
    /// <param name="_formation_type"></param>
    /// <returns></returns>
    public bool m_CheckUsePosition(ManagerStatusProxy[] _TeamMonster, int _formation_no, int _Positsion)
    {
        // Always reads positions from the selected deck's Position entry, whatever deck
        // _TeamMonster came from. Null entries are skipped.
        for (int i = 0; i < 6; i++)
        {
            if (_TeamMonster[i] == null) { continue; }

            if (_TeamMonster[i].Position[M_UseDeck].Position[ _formation_no] == _Positsion)
            {
                return true;
            }
        }
        return false;
    }
    #region プレイヤーが使用しているデッキ情報を返す.

    public ManagerStatusProxy m_GetLeaderMonster()
    {
        // Slot 1 of the selected deck. m_GetLocationDeck flags it as a non-friend leader on the
        // way.
        return m_GetLocationDeck(M_UseDeck)[1];
    }
    /// <summary>
    /// 特定モンスターのステータスを返す.
    /// </summary>
    /// <returns></returns>
    public ManagerStatusProxy m_GetMonsterData(int _user_monster_id)
    {
        // Returns the stored object itself, or null for an unknown id.
        if (M_MonsterDic.ContainsKey(_user_monster_id))
        {
            return M_MonsterDic[_user_monster_id];
        }
        return null;
        }
    /// <summary>
    /// モンスター情報を更新.
    /// </summary>
    /// <param name="_UserMonsterId"></param>
    /// <param name="_Status"></param>
    public void m_SetMonsterData(int _UserMonsterId,ManagerStatusProxy _Status)
    {
        // Only replaces an existing entry and stores the caller's object itself. An unknown id is
        // ignored rather than added.
        if (M_MonsterDic.ContainsKey(_UserMonsterId))
        {
            M_MonsterDic[_UserMonsterId] = _Status;
        }
    }

    public void m_UpdateMonsterList(ManagerStatusProxy _Status)
    {
        // Unlike m_SetMonsterData, this stores a new status built from the argument. Null and
        // unknown ids are ignored.
        if(_Status == null) { return; }
        if (M_MonsterDic.ContainsKey(_Status.user_monster_id))
        {
            M_MonsterDic[_Status.user_monster_id] = new ManagerStatusProxy(_Status, true);
        }
    }
    /// <summary>
    /// 使用しているモンスターのパラメータを取得.
    /// </summary>
    /// <returns></returns>
    public int[] m_GetActiveMonsterAttack()
    {
		// Sums the six stats of placed members, then averages them with integer division and
		// scales by the rate for that member count. For example, HP 100 and 151 give 251 / 2 =
		// 125, and with a rate of 1.2 this gives 150. Entries with master id 0 are removed, and
		// organization 0 or below, which includes the player in slot 0, is skipped.
		List<ManagerStatusProxy> parray = new List<ManagerStatusProxy>();
		parray = m_GetLocationDeck(M_UseDeck).ToList();

        ProjectData _playerData = SingleObject<ProjectData>.instance;
        int[] _returnValue = new int[6];
        int _requestCount = 0;
        parray.RemoveAll(obj => obj.data.id == 0);
        foreach (ManagerStatusProxy _MonsterStatus in parray)
        {
            if (_MonsterStatus == null) { continue; }
            if (_MonsterStatus.organizaition_id <= 0) { continue; }

            _returnValue[0] += _MonsterStatus.monster_hp_value;
            _returnValue[1] += _MonsterStatus.monster_max_hp_value;
            _returnValue[2] += _MonsterStatus.monster_attack_value;
            _returnValue[3] += _MonsterStatus.monster_max_attack_value;
            _returnValue[4] += _MonsterStatus.monster_defense_value;
            _returnValue[5] += _MonsterStatus.monster_max_defense_value;
            _requestCount++;
        }
        // No counted members returns six zeros. Otherwise the rate arrays are read at index count
        // - 1, so they need an entry for every possible count.
        if (_requestCount < 1) { return _returnValue; }
        _returnValue[0] = (int)((_returnValue[0] / _requestCount) * _playerData.m_PlayerHpRate[_requestCount - 1]);
        _returnValue[1] = (int)((_returnValue[1] / _requestCount) * _playerData.m_PlayerHpRate[_requestCount - 1]);
        _returnValue[2] = (int)((_returnValue[2] / _requestCount) * _playerData.m_PlayerAttackRate[_requestCount - 1]);
        _returnValue[3] = (int)((_returnValue[3] / _requestCount) * _playerData.m_PlayerAttackRate[_requestCount - 1]);
        _returnValue[4] = (int)((_returnValue[4] / _requestCount) * _playerData.m_PlayerDefenseRate[_requestCount - 1]);
        _returnValue[5] = (int)((_returnValue[5] / _requestCount) * _playerData.m_PlayerDefenseRate[_requestCount - 1]);
        return _returnValue;
    }

    /// <summary>
    /// 現在のレベルから次のレベルまでに必要な経験値を取る.
    /// </summary>
	public int m_GetNextExp(int _currentLevel)
	{
        // Levels below 1 return 0 without reading the master table.
        if (_currentLevel < 1) { return 0; }

        MasterPlayerLevelData _PlayerLevel = new MasterPlayerLevelData();
        int _returnValue = _PlayerLevel.m_GetExpForNextLevel(_currentLevel);

        return _returnValue;
	}
	
	public int m_GetDifferentForNextExp( int _currentLevel )
	{
		// 今後の計算方法指定のための変数群.計算中はこれらに任せる.
		
		//Exp = 基本exp * (1 + レベル / 切削箇所例) + （レベル ^ 累乗箇所 * 増加箇所例)
		//詳しくは10月 エクセルシートを参照
		
		int original	= 870;		//基本経験値
		float cut		= 4.5f;		//切削箇所
		float up		= 2.2f;		//増加箇所
		float plus		= 24.0f;	//計算の前後でint型に固めている為、急遽変更
		
		
		// Worked example for level 2: 870 × (1 + 2 / 4.5) ≈ 1256.67, and floor(2^2.2) = 4 gives 4
		// × 24 = 96. The sum 1352.67 truncates to 1352. Level 1 gives 1063.33 + 24 → 1087. Levels
		// of 0 or below give 0.
		return _currentLevel > 0 ?
		(int)((float)original * ( 1 + ((float)_currentLevel / cut)) + ( (int)Math.Floor( Math.Pow( (float)_currentLevel, up ) ) * plus ) ) : 0;
	}

    public GameObject m_GetStrengthTarget()
    {
		return null;
    }

    /// <summary>
    /// 強化で使う素材モンスターを取得.
    /// </summary>
    public List<UISprite> M_GetStrengthMaterial(List<GameObject> _IconParentList)
    {
        List<UISprite> _returnSpriteList = new List<UISprite>();
        foreach (GameObject _go in _IconParentList)
        {
            
        }
        return _returnSpriteList;
	}

    #region　操作系メソッド.

    /// <summary>
    /// 編成に使用しているコストを取得.
    /// </summary>
    /// <returns></returns>
    public string m_GetUseDeckCost(int _deck_index)
    {
        // Returns text like "35 / 60": the placed cost of the given deck over the player's cost
        // limit.
        int _count = 0;
        ManagerStatusProxy[] _MonsterStatusArray = m_LocationDeck[_deck_index].m_Monsters;//GetActiveMonsterDeckを呼ばずにデッキの配列を直接参照します.
        for (int i = 0; i < 6; i++)
        {
            if (_MonsterStatusArray[i] != null && _MonsterStatusArray[i].m_CheckPutLocation()) { _count += _MonsterStatusArray[i].data.cost; }
        }
        return	string.Format("{0} / {1}"	,_count	,socialHelper.m_SocialUserData.cost);
    }

    /// <summary>
    /// コストが上回ったか.
    /// </summary>
    /// <param name="_cost"></param>
    /// <returns></returns>
    public bool m_CheckCostOver(int _cost)
    {
        // Returns true when the added cost still fits, that is when the new total is at or under
        // the limit. For example, 50 + 10 with a limit of 60 returns true. Compare
        // m_CheckLocationCost, which needs the total to be strictly below the limit.
        int _nowCost = m_GetLocationCost(M_UseDeck);

        return (_nowCost + _cost > socialHelper.m_SocialUserData.cost) ? false : true;
    }

    /// <summary>
    /// モンスター情報を保存する.
    /// </summary>
    /// <param name="_userMonster"></param>
    public void m_AddMonsterData( SocialUserMonster _userMonster )
    {
        // The new id is saved to prefs before the dictionary insert. Dictionary.Add throws when
        // the id is already present, after that save has run.
        ManagerStatusProxy _status = new ManagerStatusProxy();
        _status.m_SetManagerStatusProxy(_userMonster, false);
        
        Prefs.m_SaveNewMonster(_userMonster.user_monster_id);
        
        M_MonsterDic.Add(_userMonster.user_monster_id, _status);
	}
	
	/// <summary>
    /// モンスターデータをソートする.
    /// </summary>
    /// <param name="_sortType"></param>
    public void m_SortMonsterData(int _sortType)
	{
		// Copies the entries into a list, sorts it and reinserts every entry into the cleared
		// dictionary in sorted order. An unknown sort type skips the sort, so the entries go back
		// in their current order.
		List<KeyValuePair<int, ManagerStatusProxy>> _ManagerStatus = new List<KeyValuePair<int, ManagerStatusProxy>>(M_MonsterDic);
		switch ((e_MonsterSortType)_sortType)
        {
			case e_MonsterSortType.Attribute:		// モンスター属性.
				_ManagerStatus.Sort(ManagerStatusProxy.CompareAttribute);
				break;
			case e_MonsterSortType.Hp:				// モンスターHP.
				_ManagerStatus.Sort(ManagerStatusProxy.CompareHP);
				break;
			case e_MonsterSortType.Attack:			// モンスター攻撃力.
				_ManagerStatus.Sort(ManagerStatusProxy.CompareAttack);
				break;
			case e_MonsterSortType.Defense:			// モンスター防御力.
				_ManagerStatus.Sort(ManagerStatusProxy.CompareDefense);
				break;
			case e_MonsterSortType.Get:				// モンスター取得日時.
				_ManagerStatus.Sort(ManagerStatusProxy.CompareDataTime);
				break;
            case e_MonsterSortType.Every:
                _ManagerStatus.Sort(ManagerStatusProxy.CompareEvery);
                break;
		}
		
		M_MonsterDic.Clear();
		foreach (var _ms in _ManagerStatus)
		{
			M_MonsterDic.Add(_ms.Key, _ms.Value);
		}
    }

    /// <summary>
    /// アイテムデータを保存する.
    /// </summary>
    /// <param name="_userItem"></param>
    public void m_AddItemData(SocialUserItem _userItem)
    {
        // Appends without a duplicate check; M_DeleteItem removes every entry with a matching user
        // item id.
        ManagerItemStatusProxy _mi = new ManagerItemStatusProxy();
        _mi.m_SetMasterData(_userItem);
        ItemList.Add(_mi);
    }

    #endregion
	
    #region 確認処理.

    private int M_SarchOrganizationBit(int _DeckID, int _OrganizationPosition)
    {
        // Each deck owns a block of six bits. For example, deck 1 and position 2 give 2^(2 + 6) =
        // 256. The power is computed as a float and then cast.
        int _DeckValue = _DeckID * 6;
        return (int)Mathf.Pow(2, (_OrganizationPosition + _DeckValue));
    }

    /// <summary>
    /// デッキから指定したモンスターを削除する.
    /// </summary>
    /// <param name="_user_monster_id"></param>
    public void M_DeleteDeckMonster(int _formation, int _deck_no, ManagerStatusProxy _managerStatusProxy)
    {
        // Setting the position to -1 marks the monster as unplaced in that formation slot. The
        // status is then written back to the deck slot named by its organizaition_id.
        _managerStatusProxy.Position[_deck_no].Position[_formation] = -1;
        m_UpdateMonster(_deck_no, _managerStatusProxy);
    }
	
	public void M_DeleteItem( int _user_item_id )
	{
        // Walks backwards so RemoveAt does not shift an unvisited entry. Every matching item is
        // removed, not just the first.
        for (int i = ItemList.Count - 1; i > -1; i--)
        {
			if( ItemList[i].user_item_id == _user_item_id )
			{
				ItemList.RemoveAt( i );
			}
		}
	}
    #endregion

    /// <summary>
    /// 自動配列情報.
    /// </summary>
    /// <returns></returns>
    public void m_ChangeAutoFormation(ManagerStatusProxy[] _TeamMonster, e_StatusType _StatusType)
    {
        // Orders the non-player members by monster_attack_value for all three stat types, then
        // hands out formation positions in that order. Slot 0, the player, takes the leader
        // position first. Any other status type leaves the team unchanged.
        switch (_StatusType)
        {
            case e_StatusType.HP:
            case e_StatusType.Attack:
            case e_StatusType.Defense:
                int _index = 0;
                int _leaderPositionId = m_UseFormationStatus[(int)m_UseFormation,M_UseDeck].m_Formation.leader_position;
                _TeamMonster[_index].m_SetActiveFormationPosition(_leaderPositionId, -1);
                
                int _i = 1;
				//参照によって陣営コストがおかしくなってたので、とりあえず回避策だけ置いときます.
				sortList = new int[_TeamMonster.Length];
                // Rank = 1 + the number of members with higher attack. For example, attacks 50,
                // 80, 80, 20, 10 in slots 1 to 5 give ranks 3, 1, 1, 4, 5. Tied members share a
                // rank and leave a gap after it.
                for (int j = 1; j < _TeamMonster.Length; j++)
                {
					int _rank = 1;
                    for (int k = 1; k < _TeamMonster.Length; k++)
                    {
						if( _TeamMonster[_i].monster_attack_value < _TeamMonster[k].monster_attack_value ){
							_rank = _rank + 1;
						}
                    }
					sortList[j] = _rank;
                    _i = _i + 1;
                }
				
				// チェックindex.
				_i = 1;
				// Ties are broken forward: each later member with the same rank moves up by one.
				// For example, 3, 1, 1, 4, 5 becomes 3, 1, 2, 4, 5, which fills the gap the tie
				// left.
				for( int j = 1 ; j < _TeamMonster.Length; j++ )
				{
					for( int k = _i + 1 ; k < _TeamMonster.Length; k++ )
					{
						if( sortList[_i] == sortList[k] )
						{
							sortList[k]++;
						}						
					}
					_i = _i + 1;
				}
				
				// 順位から対象メンバーのindexへ変換.
				int[] _order = new int[_TeamMonster.Length];
				// Turns rank into slot index. For the example above, sortList becomes [0, 2, 3, 1,
				// 4, 5], so placement visits slot 2, then slot 3, slot 1, slot 4 and slot 5.
				for( int j = 1 ; j < _TeamMonster.Length; j++ )
				{
					_order[sortList[j]] = j;
				}
				sortList = _order;
				
				for( int j = 1;j < _TeamMonster.Length;j++ )
				{
                    // Null or unplaceable members are skipped without using up a formation
                    // position.
                    if (_TeamMonster[sortList[j]] == null || _TeamMonster[sortList[j]].m_CheckPutLocation() == false ) { continue; }

                    int _nextPositionId = m_UseFormationStatus[(int)m_UseFormation,M_UseDeck].m_Position[_index].position;
					
					// A formation position that equals the leader position is skipped, so no
					// member lands on the player's spot.
					if( _index < m_UseFormationStatus[(int)m_UseFormation,M_UseDeck].m_Position.Count)
					{
						if( _leaderPositionId == _nextPositionId )
						{
							_index = _index + 1;
						}
					}
					
					_TeamMonster[sortList[j]].m_SetActiveFormationPosition(m_UseFormationStatus[(int)m_UseFormation,M_UseDeck].m_Position[_index].position, -1);
					_index = _index + 1;
				}
                break;
        }
    }
    

	public bool M_CheckUseMonster(int _deck_id ,int _formation, ManagerStatus _managerStatus)
    {
       
        // A position above 0 means the monster is placed in that deck and formation slot. -1 from
        // M_DeleteDeckMonster reads as unplaced.
        return _managerStatus.status.Position[_deck_id].Position[_formation] > 0 ? true :false;
    }

	public int M_GetUseMonster(int _deck_id ,int _formation, ManagerStatusProxy _managerStatusProxy)
    {
        // Returns the raw position, including -1 for unplaced, so callers can tell slots apart.
        return _managerStatusProxy.Position[_deck_id].Position[_formation];
    }
	
	public int m_GetMonsterCount()
	{
		int _count = 0;
		// Counts non-null entries among the first six after rebuilding the deck with
		// m_GetActiveMonsterDeck, so the player slot is refreshed as a side effect.
		ManagerStatusProxy[] _monsterLocationArray = m_GetActiveMonsterDeck(SingleObject<UserData>.instance.M_UseDeck,e_formation_type.normal, e_StatusType.None);
        for (int j = 0; j < 6; j++)
        {
			if( _monsterLocationArray[j] != null )
			{
				_count++;
			}
		}
		
		return _count;
	}
	
	
    public int M_DeleteDeckMonster( int _deck_id ,int _formation ,ManagerStatus _managerStatus)
    {
        // Clears the position on a status built from _managerStatus.status and writes it to the
        // deck. The returned value is read back from _managerStatus.status after that call.
        M_DeleteDeckMonster(_formation,_deck_id, new ManagerStatusProxy(_managerStatus.status, true));
        return _managerStatus.status.Position[_deck_id].Position[_formation];
    }
	
	public ManagerStatusProxy M_UpdateMonsterProxyParams(ManagerStatusProxy _managerStatusProxy ,SocialUserMonster _monsterParams)
	{
	    MasterMonsterData _master = new MasterMonsterData();
       // Refreshes the master data from the server monster id first, then copies exp and ability
       // level. The same object is returned.
       _managerStatusProxy.m_SetMasterData( _monsterParams.monster_id ,false );
       _managerStatusProxy.monster_exp						   	= _monsterParams.monster_exp;
       _managerStatusProxy.ability_level						= _monsterParams.ability_level;
       DebugManager.G_SetDebugWarning( _managerStatusProxy.Position[0].Position[0] );
       return _managerStatusProxy;
	}
	
	public void M_UpdateMonsterList( ManagerStatusProxy _managerStatusProxy )
	{
		// The dictionary entry and every matching slot in all decks each receive their own newly
		// built status, so they do not share one object afterwards.
		int _user_monster_id = _managerStatusProxy.user_monster_id;
		if( M_MonsterDic.ContainsKey(_user_monster_id) )
		{
			M_MonsterDic[_user_monster_id] = new ManagerStatusProxy(_managerStatusProxy, true);
		}
		
                for(int i = 0 ; i < m_LocationDeck.Length ; i++)
                {
                    LocationDeck _deck = m_LocationDeck[i];

                    for(int j = 0 ; j < _deck.m_Monsters.Length ; j++)
                    {
                        if(_deck.m_Monsters[j].user_monster_id == _managerStatusProxy.user_monster_id)
                        {
                            m_LocationDeck[i].m_Monsters[j] = new ManagerStatusProxy(_managerStatusProxy, true);
                        }
                    }
                }
	}
    /// <summary>
    /// モンスターをリストから削除する.
    /// </summary>
    /// <param name="_user_monster_id"></param>
    public void M_DeleteMonster(int _user_monster_id)
    {
        // An unknown id returns without changes. Deck slots holding the monster are not touched
        // here.
        if (!M_MonsterDic.ContainsKey(_user_monster_id)) { return; }
        M_MonsterDic.Remove(_user_monster_id);
    }

	public ManagerStatusProxy m_SetNewDeckMonster(ManagerStatusProxy _ListMonster, int _DeckTargetPosition)
	{
        // Puts the monster at the target slot and gives it the first free position in each of the
        // three formation slots, or -1 where a formation is full.
        _ListMonster.organizaition_id = _DeckTargetPosition;

        for (int l = 0; l < 3; l++)
        {
            _ListMonster.Position[M_UseDeck].Position[l] = m_GetReasonableLocation(l);
        }

       return _ListMonster;
	}
	
	/// <summary>
	/// Same as above, except the formation slot currently in use keeps _TargetNowPosition instead
	/// of looking for a free one.
	/// </summary>
	public ManagerStatusProxy m_SetNewDeckMonster(ManagerStatusProxy _ListMonster, int _DeckTargetPosition, int _TargetNowPosition)
	{
        _ListMonster.organizaition_id = _DeckTargetPosition;
		
        for (int l = 0; l < 3; l++)
        {
			_ListMonster.Position[M_UseDeck].Position[l] = ((int)m_UseFormation != l) ? m_GetReasonableLocation(l) : _TargetNowPosition;
        }

       return _ListMonster;
	}

    /// <summary>
    /// モンスター配置対象.
    /// </summary>
    /// <param name="_DeckMonster"></param>
    /// <param name="_ListMonster"></param>
    /// <param name="_DeckTargetPosition"></param>
    /// <returns></returns>
    public void m_ReplacementLocation(ManagerStatusProxy _DeckMonster, ManagerStatusProxy _ListMonster, int _DeckTargetPosition)
    {
        // Copies are taken before any change, so each m_ChangeFormationInTheDeck below reads the
        // other monster's pre-swap values. _ListClonemonster is the list monster's live deck
        // entry, or an empty status when it is not in the deck.
        ManagerStatusProxy _DeckCloneMonster = new ManagerStatusProxy(_DeckMonster, true);
        ManagerStatusProxy _ListClonemonster = m_GetDeckMonsterData(M_UseDeck,_ListMonster.user_monster_id);
        ManagerStatusProxy _ListClone = new ManagerStatusProxy(_ListClonemonster, true);
        // Four cases, depending on whether the target slot and the list monster are already
        // placed. Both placed: they swap. Only the target: the list monster replaces it. Only the
        // list monster: it moves to the empty target. Neither: the list monster is newly placed.
        if (_DeckMonster.m_CheckPutLocation())
        {
            if (_ListClonemonster.m_CheckPutLocation())
            {
                _ListClonemonster.m_ChangeFormationInTheDeck(_DeckCloneMonster);
                m_UpdateMonster(M_UseDeck, _ListClonemonster);
                m_UpdateMonsterList(_ListClonemonster);
                _DeckMonster.m_ChangeFormationInTheDeck(_ListClone);
                m_UpdateMonster(M_UseDeck,  _DeckMonster);
                m_UpdateMonsterList(_DeckMonster);
            }
            else
            {
                // The list monster takes over the target slot and its formation positions, and the
                // displaced monster gets the positions of an empty status. The dictionary is
                // updated for both.
                _ListMonster.m_ChangeFormationInTheDeck(_DeckCloneMonster);
                m_ChangeMonster(M_UseDeck,_DeckMonster.organizaition_id, _ListMonster);
                m_UpdateMonsterList(_ListMonster);
                _DeckMonster.m_ChangeFormationInTheDeck(new ManagerStatusProxy());
                m_UpdateMonsterList(_DeckMonster);
             }
        }
        else
        {
            if (_ListClonemonster.m_CheckPutLocation())
            {
                // The old slot id is saved before the organization changes, because the icon reset
                // and the deletion below still need it after the move.
                int _DeckOrganizationId = _ListClone.organizaition_id;
                _ListClone.organizaition_id = _DeckTargetPosition;
                _ListClonemonster.m_ChangeFormationInTheDeck(_ListClone);
                m_UpdateMonsterList(_ListClonemonster);
                m_ChangeMonster(M_UseDeck, _DeckTargetPosition, _ListClonemonster);
                sceneManager.m_DeckList.m_DeckItemArray[M_UseDeck].TeamManager.m_ResetMonsterIcons(_DeckOrganizationId);
                m_DeleteMonster(M_UseDeck, _DeckOrganizationId);
            }
            else
            {
                // A new placement takes fresh positions from m_SetNewDeckMonster before it is
                // written to the deck and the dictionary.
                m_UpdateMonster(M_UseDeck, m_SetNewDeckMonster(_ListMonster, _DeckTargetPosition));
                m_UpdateMonsterList(_ListMonster);
            }
        }
    }

    /// <summary>
    /// デッキ情報を仮保存.
    /// </summary>
    /// <param name="_DeckId"></param>
	public void m_SetStockDeck()
	{
		// Each list is copied, so later edits to the location lists do not change the stock.
		foreach( KeyValuePair<int , List<int>> _deck in m_LocationDeckDic )
		{
			m_StockDeckDic[_deck.Key] = new List<int>(_deck.Value);
			
		}
	}

    /// <summary>
    /// 保管しているデッキを再リロード.
    /// </summary>
    /// <param name="_DeckId"></param>
	public void m_ReLoadLocationDeck(int _DeckId)
	{
		// Moves the stock dictionary in as the location dictionary and starts a new empty stock,
		// so each stock can be reloaded only once.
		m_LocationDeckDic = m_StockDeckDic;
		
		m_StockDeckDic = new Dictionary<int, List<int>>();
	}
	#endregion
	
    #region プロパティ.

    /// <summary>
    /// デッキ最大数.
    /// </summary>
    public int DeckCount{ get { return 3; } }
    /// <summary>
    /// モンスターボックス最大数.
    /// </summary>
    public int MonsterBoxCount { get { return socialHelper.m_SocialUserData.monster_max; } }
    /// <summary>
    /// アイテムボックス最大数.
    /// </summary>
    public int ItemBoxCount { get { return socialHelper.m_SocialUserData.item_max; } }
    /// <summary>
    /// 助っ人にできる最大数.
    /// </summary>
    public int FriendLimitCount { get { return socialHelper.m_SocialUserData.friend_limit; } }

    /// <summary>
    /// リーダーのステータス.
    /// </summary>
    /// <returns></returns>
    public ManagerStatusProxy m_GetLeaderMonsterStatus()
    {
        // LocationDeck.m_GetLeaderMonster flags slot 1 as leader on every call.
        return m_LocationDeck[M_UseDeck].m_GetLeaderMonster();
    }
    public ManagerStatusProxy m_GetLeaderMonsterStatus(int _deck_no)
    {
        return m_LocationDeck[_deck_no].m_GetLeaderMonster();
    }

    /// <summary>
    /// 指定したユーザーモンスターIDのStatusを返す.
    /// </summary>
    /// <param name="_userMonsterId"></param>
    /// <returns></returns>
    public ManagerStatusProxy M_GetMonsterStatusForUserMonsterId(int _userMonsterId)
    {
        // Returns the dictionary object itself, or null for an unknown id.
        if (M_MonsterDic.ContainsKey(_userMonsterId))
        {
            return M_MonsterDic[_userMonsterId];
        }
        return null;
    }

    /// <summary>
    /// 指定したUserItemのStatusを取得.
    /// </summary>
    /// <param name="_userItemId"></param>
    /// <returns></returns>
    public ManagerItemStatusProxy M_GetItemStatusForUserItemId(int _userItemId)
    {
        // Linear search; the first item with a matching user item id is returned.
        for (int i = 0; i < M_ItemList.Count; i++)
        {
            if (M_ItemList[i].user_item_id == _userItemId)
            {
                return M_ItemList[i];
            }
        }
        return null;
    }

    public ManagerItemStatusProxy M_GetItemStatus(int _Index)
    {
        // Indexes below the item count return that item; an index at or past the count returns
        // null.
        if (_Index < M_ItemList.Count)
        {
            return M_ItemList[_Index];
        }
        return null;
    }

    /// <summary>
    /// 陣形が同じものが選択されているかどうか.
    /// </summary>
    /// <param name="_formation_type"></param>
    /// <returns></returns>
    public bool m_CheckActiveFormationSames(int _formation_type)
    {
        // Compares type ids, which are one more than _formation_type. It returns true when two or
        // more of the selected deck's three formation slots share that type. For example, type_ids
        // [2, 2, 1] with _formation_type 1 return true.
        int _checkSameCount = 0;
        for (int i = 2; i > -1; i--)
        {
            if (m_UseFormationStatus[i,M_UseDeck].m_Formation.type_id == (_formation_type + 1))
            {
                _checkSameCount++;
            }
        }
        return (_checkSameCount > 1) ? true : false;
    }

    /// <summary>
    /// 指定した配列が同じものと重複しているかカウントを取る.
    /// </summary>
    /// <param name="_formation_type"></param>
    /// <param name="_CheckFormation"></param>
    /// <returns></returns>
    public int m_GetActiveFormationNumbers(int _formation_type, int _CheckFormation)
    {
        // Counts only the first _CheckFormation formation slots. For example, type_ids [2, 2, 1],
        // _formation_type 1 and _CheckFormation 2 give 2.
        int _index = 0;
        for (int i = 0; i < _CheckFormation; i++)
        {
            if (m_UseFormationStatus[i,M_UseDeck].m_Formation.type_id == (_formation_type + 1))
            {
                _index++;
            }

        }
        return _index;
    }

    /// <summary>
    /// プレイヤーの性別ID.
    /// </summary>
    public int m_PlayerSexId
    {
        get
        {
            // Sex 1 maps to 0 and 2 maps to 1; any other value is clamped into that range.
            int _returnValue = socialHelper.m_SocialUserData.sex - 1;
            return Mathf.Clamp(_returnValue, 0, 1);
        }
    }

    /// <summary>
    /// 性別とレベルからプレイヤースプライト名を返す.
    /// </summary>
    public string m_PlayerIconSpriteName { get { return GetPlayerSpriteName(); } }

	/// <summary>
	/// 所持アイテム一覧を取得.
	/// </summary>
	public List<ManagerItemStatusProxy> ItemList { get { return M_ItemList; } }
    #endregion
	
    #region 助っ人.
	
	public ManagerStatusProxy m_SetFriendParam(SocialMonsterDeckData _socialMonsterDeckData)
	{
        // Reads the text written by m_GetFormationDeckString. In each of the first three ";"
        // sections it takes the position of the first member whose id is -1, the helper marker,
        // and uses 0 when there is none. For example, "25=-1:7:0,..." gives position 7.
        // Non-numeric fields make int.Parse throw.
        ManagerStatusProxy _friend = new ManagerStatusProxy();
        // モンスター配置箇所取得.
        List<int> _locationPositions = new List<int>();
        // モンスター編成情報を取得.
        string[] _deckDataSplit = _socialMonsterDeckData.user_monsters.Split(';');
        // 0=0:0:219,1=0:0:218,2=0:0:216.
        for(int i = 0 ; i < 3 ;i++)
        {
            // 0=0 : 0 : 219.
            string[] _splitData = _deckDataSplit[i].Split('=');
            // 0:0:219.
            string[] _locationParams = _splitData[1].Split(',');
            // 配置Noを取得する為の変数.
            int _getLocationNo = 0;
            int _getPosition = 0;
            for (int j = 0; j < _locationParams.Length; j++)
            {
                string[] _locationParam = _locationParams[j].Split(':');
                if (int.Parse(_locationParam[0]) == -1)
                {
                    _friend.organizaition_id = 5;
                    _getPosition = int.Parse(_locationParam[1]);
                    break;
                  // 0=助っ人
                  // 1=編成番目（サブのフォーメーションに使う？）.
                  // 2=ユーザーモンスターID
                }
            }
            _locationPositions.Add(_getPosition);
            _getLocationNo++;
        }
        // One position per formation slot is stored for the deck number the server sent. The
        // friend data is reset only after the flags are set.
        _friend.m_SetLocationPosition(_socialMonsterDeckData.deck_number, _locationPositions);
        _friend.friend_flag = true;
        _friend.leader_flag = true;
        _friend.m_ResetFriendData();

        return _friend;
	}
    #endregion

    /// <summary>
    /// 編成時のコスト確認.
    /// </summary>
    /// <param name="_user_cost"></param>
    /// <param name="_cost"></param>
    /// <returns></returns>
    public bool m_CheckLocationCost(int _user_cost, int _cost)
    {
        // Strict comparison: a total exactly at the cost limit returns false. m_CheckCostOver
        // accepts that total.
        return (_user_cost + _cost < socialHelper.m_SocialUserData.cost) ? true : false;
    }

    /// <summary>
    /// 進化に必要なアイテムを持っているかチェック.
    /// </summary>
    /// <param name="_monster_id"></param>
    /// <returns></returns>
    public bool m_CheckEvolutionItems(int _monster_id)
    {
        // 進化情報取得.
        MasterEvolutionData _masterEvolution = new MasterEvolutionData();
        // Each owned item whose id is still in the remaining materials is counted once and removes
        // one copy of that id. A material needed twice therefore needs two items. For example,
        // materials [5, 5, 9] and items 5 and 9 count 2 of 3 and return false.
        List<int> _meterials = _masterEvolution.m_GetEvolutionData(_monster_id);

        // 持っているアイテム.
        List<int> _UserItems = new List<int>();

        int _sizeIndex = _meterials.Count;
        for (int i = 0; i < ItemList.Count; i++)
        {
            if(_meterials.Contains(ItemList[i].id))
            {
                if (!_UserItems.Contains(ItemList[i].user_item_id))
                {
                    _UserItems.Add(ItemList[i].user_item_id);
                    _meterials.Remove(ItemList[i].id);
                }
            }
        }

        if (_sizeIndex <= _UserItems.Count) { return true; }
        return false;
    }
    #region レイドランキング取得.
    /// <summary>
    /// レイドのランキング順位を表示する文字列取得.
    /// return 第{0}名.
    /// </summary>
    /// <returns></returns>
    public string m_GetRaidRankingString()
    {
        // Shows the rank only when the current raid event's data has arrived; otherwise it returns
        // an empty string.
        if (socialHelper.m_EventDataContainer.ContainsKey(sceneManager.m_CurrentEventId[e_EventType.Raid]))
        {
            return string.Format("第{0}名", socialHelper.m_EventDataContainer[sceneManager.m_CurrentEventId[e_EventType.Raid]].rank);
        }
        return string.Empty;
    }
    #endregion

    #region　取得関係.
    public static string GetTimeSpanString(DateTime time)
    {
        // Uses the largest non-zero unit: days, then hours, then minutes. For example, 1 day 5
        // hours gives "1日前". Under a minute, and any time in the future, gives "0分前".
        var memoryTime = DateTime.Now - time;

        if (memoryTime.Days > 0)
        {
            return string.Format("{0}日前", memoryTime.Days);
        }

        if (memoryTime.Hours > 0)
        {
            return string.Format("{0}時前", memoryTime.Hours);
        }

        if (memoryTime.Minutes > 0)
        {
            return string.Format("{0}分前", memoryTime.Minutes);
        }

        return "0分前";
    }

    public static string GetTimeSpanString(DateTime time,UILabel _text)
    {
        // Same unit choice, but the unit text goes into _text and only the number is returned.
        // Under a minute still returns the full "0分前" while the label gets the minute unit.
        var memoryTime = DateTime.Now - time;
        

        if (memoryTime.Days > 0)
        {
            _text.text = "日前";
            return string.Format("{0}", memoryTime.Days);
        }

        if (memoryTime.Hours > 0)
        {
            _text.text = "時前";
            return string.Format("{0}", memoryTime.Hours);
        }

        if (memoryTime.Minutes > 0)
        {
            _text.text = "分前";
            return string.Format("{0}", memoryTime.Minutes);
        }
        _text.text = "分前";
        return "0分前";
    }

    // レイドイベントの残り時間を取得する.
    public static string GetRaidTimeSpanString(DateTime time)
    {
        // Remaining time is the end time minus now. Hours are left out when zero and minutes are
        // always two digits; for example, 1 h 5 min gives "1時05分". The Hours component does not
        // include whole days. A time already past gives the fixed expired text instead.
        TimeSpan _timeSpan = time - DateTime.Now;

        string _hour    = _timeSpan.Hours > 0 ? _timeSpan.Hours + "時" : string.Empty;
        string _min     = string.Format("{0:D2}分", _timeSpan.Minutes);

        string _retString = string.Format("還有  {0}{1}", _hour, _min);

        if (_timeSpan.TotalSeconds < 0)
        {
            _retString = string.Format(" [FFFFFF] 超時");
        }

        return _retString;
    }

    /// <summary>
    /// 体のタッチレベル.
    /// </summary>
    public int CosTaktLavel(int _BodyId)
    {
        // Any costume body id above 1 uses takt level 1. Otherwise the player's own level decides,
        // the same rule as m_GetTaktLevelFriend.
        return (socialHelper.m_SocialUserData.player_body_id > 1) ? 1 : m_GetTaktLevel(0);
    }

    /// <summary>
    /// プレイヤースプライト取得.
    /// </summary>
    /// <returns></returns>
    public string GetPlayerSpriteName()
    {
        // Concatenates sex, body id and takt level without padding. For example, sex 1, body 1 and
        // level 3 give "113".
        int _body_id = socialHelper.m_SocialUserData.player_body_id;

        return socialHelper.m_SocialUserData.sex.ToString() + _body_id.ToString() + CosTaktLavel(_body_id).ToString();
    }

    public static string GetFriendSpriteName(SocialFriendData _f)
    {
        // Same layout for a friend, with the friend's own takt rule.
        return _f.sex.ToString() + _f.player_body_id.ToString() + m_GetTaktLevelFriend(_f).ToString();
    }
    #endregion

    /// <summary>
    /// モンスター図鑑に取得したモンスターを登録.
    /// </summary>
    public void SetMonsterBook(int _monsterId, bool _getFlag)
    {
        // New ids are added, and an obtained monster is always set to true, so an existing entry
        // is never flipped back to false.
        if (_getFlag || !SingleObject<SocialHelper>.instance.m_MonsterBookContainer.ContainsKey(_monsterId))
        {
            if (_getFlag)
            {
                SingleObject<SocialHelper>.instance.m_MonsterBookContainer[_monsterId] = _getFlag; //存在するライブラリはここにしか作成しない為、足すなら注意
            }
            else
            {
                // Reached only when the id is absent, because of the outer condition, so Add
                // cannot hit a duplicate key here.
                SingleObject<SocialHelper>.instance.m_MonsterBookContainer.Add(_monsterId, _getFlag); //存在しないライブラリが作成される為、足すなら注意
            }
        }
    }
    #endregion

    ///<summary>
    /// デッキデータ.
    ///</summary>
    [Serializable]
	public class LocationDeck
	{
		/// <summary>
		/// The slot index is the organization id: 0 is the player, 1 the leader, 5 the helper, and
		/// 2 to 4 ordinary members.
		/// </summary>
		public ManagerStatusProxy[]						m_Monsters				= new ManagerStatusProxy[6];

        /// <summary>
        /// 空のデッキ: every slot holds an empty status, as m_DeleteMonster leaves it.
        /// </summary>
        public LocationDeck()
        {
            for (int i = 0; i < m_Monsters.Length; i++)
            {
                m_Monsters[i] = new ManagerStatusProxy();
            }
        }

		/// <summary>
        /// デッキ情報参照型コピー.
        /// </summary>
        /// <param name="_Deck"></param>
        public LocationDeck(LocationDeck _Deck) 
        {
            // CloneStatus builds a new array of cloned entries, so this deck does not share its
            // array with _Deck. The raid snapshot relies on this.
            m_Monsters = _Deck.CloneStatus;
        }

        /// <summary>
        /// モンスターを上書きするメソッド.
        /// </summary>
        /// <param name="_Monster"></param>
        public void m_ChangeMonster(ManagerStatusProxy _Monster, int _organization)
        {
            // Stores a new status built from the argument; _organization must be 0 to 5.
            m_Monsters[_organization] = new ManagerStatusProxy(_Monster,true);
        }

        public void m_UpdateMonster(ManagerStatusProxy _Monster)
        {
            DebugManager.G_SetDebugWarning("_Monster ; " + _Monster.organizaition_id);
            // The slot comes from the status's organizaition_id. Outside 0 to 5 the array index
            // throws.
            m_Monsters[_Monster.organizaition_id] = new ManagerStatusProxy(_Monster,true);
        }
		/// <summary>
        /// デッキにモンスター情報を追加するメソッド.
        /// </summary>
        /// <param name="_Monster"></param>
		public void m_AddMonster( ManagerStatusProxy _Monster)
		{
			m_Monsters[_Monster.organizaition_id]  = new ManagerStatusProxy(_Monster,true);
		}

        /// <summary>
        /// デッキからモンスター情報を削除するメソッド
        /// </summary>
        /// <param name="_Monster"></param>
        public void m_DeleteMonster(int _organizaition_id)
        {
            // 編成に入っている主人公と魔王を編成から外した際に、場所が空く又は解除ボタン表示でエラーが出る為、エラー表示から強制return処理に変更 .
            if (_organizaition_id < 0) { return; }
            // Besides emptying the slot, it also clears the matching UI entry of the selected deck
            // in SceneManager's deck list. Negative ids return early, before either change.
            m_Monsters[_organizaition_id] = new ManagerStatusProxy();
            SingleObject<SceneManager>.instance.m_DeckList.m_DeckItemArray[SingleObject<UserData>.instance.M_UseDeck].TeamManager.m_BoxDetailBaseList[_organizaition_id].m_ManagerStatus.status = new ManagerStatusProxy();
        }

		/// <summary>
		/// モンスター編成情報を全てリセットするメソッド.
		/// </summary>
		public void m_ResetMonster()
		{
			// Only slots 2 to 4 are reset; the player, the leader and the helper stay. Each
			// monster is marked unplaced (organization -1, positions reset) and pushed into the
			// dictionary before its slot is emptied. The saved old id then clears the matching UI
			// entry through m_DeleteMonster.
			for( int i = 2 ; i < 5; i++ )
			{
                int _organizationId = m_Monsters[i].organizaition_id;
                m_Monsters[i].organizaition_id = -1;
                m_Monsters[i].m_ResetFormationPosition();
                SingleObject<UserData>.instance.m_UpdateMonsterList(m_Monsters[i]);
				m_Monsters[i] = new ManagerStatusProxy();
			    m_DeleteMonster(_organizationId);
			}
		}

        /// <summary>
        /// リーダー情報のみ取得.
        /// </summary>
        /// <returns></returns>
        public ManagerStatusProxy m_GetLeaderMonster()
        {
            // Flags slot 1 as leader each time and returns the live object.
            m_Monsters[1].leader_flag = true;
            return m_Monsters[1];
        }

        /// <summary>
        /// Each read builds a new array of cloned entries.
        /// </summary>
        public ManagerStatusProxy[] CloneStatus { get { return m_Monsters.Select(p => p.Clone).ToArray(); } }
	}
}
