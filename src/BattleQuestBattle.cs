/*
 * Runs the enemy side of a battle floor. Initialize keeps only the monster entries, links each
 * monster's ability-gauge spending to the shared gauge and creates the save object for the current
 * special quest type. It then registers leaders, scales and records bosses on the last quest, and
 * applies start awakenings. Each turn, SelectUseAbilityObjectCheck has random alive monsters try
 * EX abilities and moves the formation while a boss lives, then ActionCheck advances the
 * special-quest countdowns. The save objects write those counters as a colon-joined string, and
 * when read back they re-apply any active effect through delegates bound in their constructors.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BattleQuestBattle : BattleQuestBase
{

    /// <summary>
    /// Formation location used while a boss is alive: 2 once the first leader's HP drops to the
    /// defence threshold, otherwise 0. Location 1 is switched to separately whenever an ability
    /// fires.
    /// </summary>
    protected int _DefaultLocationID;

    /// <summary>
    /// Countdown state shared by the timed special effects: _Turn counts cooldown turns until the
    /// effect triggers, _Now counts the turns it stays active, and _EffectID names the effect to
    /// attach. Subclasses must assign effect_call and detatch_call in their constructors.
    /// </summary>
    public abstract class SaveQuest_TurnEmitter : SaveQuestDataBase
    {
        public int _Turn;
        public int _Now;
        public int _EffectID;

        protected delegate void EffectCall(int effect_id);
        protected EffectCall effect_call;
        protected delegate void DetatchCall();
        protected DetatchCall detatch_call;

        protected override string Serialize()
        {
            // Field order must match Deserialize, e.g. _Turn 3, _Now 0, _EffectID 12 gives
            // "3:0:12".
            string[] param = { _Turn.ToString(), _Now.ToString(), _EffectID.ToString() };
            return string.Join(":", param);
        }
        /// <summary>
        /// Zeroes both counters and removes the effect through detatch_call when one is bound.
        /// </summary>
        public override void ResetRevive()
        {
            _Turn = 0;
            _Now = 0;
            if (detatch_call != null)
            {
                detatch_call();
            }
        }
        /// <summary>
        /// Missing trailing fields keep their current values, unparsable fields become 0, and an
        /// empty first field leaves _Turn as it was.
        /// </summary>
        protected override void Deserialize(string code)
        {
            string[] data = code.Split(':');
            if (!string.IsNullOrEmpty(data[0]))
            {
                if(!int.TryParse(data[0], out _Turn))
                {
                    _Turn = 0;
                }
            }
            if (data.Length > 1)
            {
                if (!int.TryParse(data[1], out _Now))
                {
                    _Now = 0;
                }
            }
            if (data.Length > 2)
            {
                if (!int.TryParse(data[2], out _EffectID))
                {
                    _EffectID = 0;
                }
            }
            // A non-zero _Now means the effect was active when saved, so it is re-applied, e.g.
            // "0:2:7" restores _Now 2 and calls effect_call(7).
            if (_Now != 0 && effect_call != null)
            {
                effect_call(_EffectID);
            }
        }
    }
    /// <summary>
    /// Saves only the revive countdown as a plain integer string; unparsable input resets it to 0.
    /// </summary>
    public class SaveQuest_Revive : SaveQuestDataBase
    {
        public int _TurnRevive;

        protected override string Serialize()
        {
            return _TurnRevive.ToString();
        }
        protected override void Deserialize(string code)
        {
            if(!int.TryParse(code, out _TurnRevive))
            {
                _TurnRevive = 0;
            }
        }
    }

    public class SaveQuest_LocationStop : SaveQuest_TurnEmitter
    {
        public SaveQuest_LocationStop()
        {
            // Binds to the manager singleton at construction, so BattleQuestManager's instance
            // must exist when this object is created.
            effect_call = SingleObject<BattleQuestManager>.instance.MineAllMonsterLocationStop;
            detatch_call = SingleObject<BattleQuestManager>.instance.MineAllMonsterDetachLocationStop;
        }
    }
    public class SaveQuest_SpeedInverse : SaveQuest_TurnEmitter
    {
        public SaveQuest_SpeedInverse()
        {
            effect_call = SingleObject<BattleQuestManager>.instance.AllMonsterSpeedInverse;
            detatch_call = SingleObject<BattleQuestManager>.instance.AllMonsterDetatchSpeedInverse;
        }
    }

    public class SaveQuest_PowerStack : SaveQuest_TurnEmitter
    {
        public SaveQuest_PowerStack(BattleQuestBattle questFloor)
        {
            // Bound to the given floor's boss methods, so the stack effect targets that floor's
            // _BossMonsters list.
            effect_call = questFloor.BossMonsterPowerStack;
            detatch_call = questFloor.BossMonsterDetatchPowerStack;
        }
    }

    /// <summary>
    /// Initialize creates at most one of these, matching the special quest type; the rest stay
    /// null, which ActionCheck tests before touching them.
    /// </summary>
    protected SaveQuest_Revive _RevData;
    protected SaveQuest_LocationStop _LSData;
    protected SaveQuest_SpeedInverse _SIData;
    protected SaveQuest_PowerStack _PSData;


    protected List<BattleQuestMonster> _Monsters = new List<BattleQuestMonster>();
    protected List<BattleQuestMonster> _LeaderMonster = new List<BattleQuestMonster>();
    protected List<BattleQuestMonster> _BossMonsters = new List<BattleQuestMonster>();
    /// <summary>
    /// True if any non-null boss is alive. _BossMonsters is only filled on the last quest, so on
    /// other floors this is always false.
    /// </summary>
    protected bool _isBossAlive
    {
        get
        {
            foreach (var m in _BossMonsters)
            {
                if (m != null && m._isAlive)
                {
                    return true;
                }
            }
            return false;
        }
    }
    /// <summary>
    /// Number of living monsters; the revive action only counts down when exactly one is left.
    /// </summary>
    protected int _isAliveMembers
    {
        get
        {
            int num = 0;
            foreach (var m in _Monsters)
            {
                if (m._isAlive)
                {
                    num++;
                }
            }
            return num;
        }
    }

    public override void Initialize(int currentQuest, params BattleQuestArrangeBase[] arrangeObjects)
    {
        // Destroys the monsters of any previous setup before the new ones are collected.
        Clear();
        foreach (var obj in arrangeObjects)
        {
            if (obj == null)
            {
                continue;
            }
            if (!(obj is BattleQuestMonster))
            {
                continue;
            }
            var m = obj as BattleQuestMonster;
            // The ability limit grows by each monster's interval, e.g. intervals 3 and 5 add 8.
            _AbilityLimit += m._Status.data.ability_interval;
            m.SetUseAbilityDecrementGaugeFunction((decrement) =>
            {
                // Spending is clamped so the shared gauge never goes below zero, e.g. gauge 4
                // minus 6 gives 0.
                _AbilityGauge = Mathf.Max(0, _AbilityGauge - decrement);
            });
            _Monsters.Add(m);
        }
        // The shared start event is set to stand and then play the fantastic motion, before
        // base.Initialize runs with the collected monsters.
        BattleQuestArrangeBase.g_InitParams._StartEvent = new ArrangeEvent();
        BattleQuestArrangeBase.g_InitParams._StartEvent._moveMotion = MonsterMotion.STAND;
        BattleQuestArrangeBase.g_InitParams._StartEvent._endMotion = MonsterMotion.FANTASTIC;
        var specialData = SingleObject<BattleQuestManager>.instance._SpecialQuest;
        // Special quest types without a case here leave _BaseSaveData and all four save fields
        // unassigned by this method.
        switch (specialData.quest_action_type)
        {
            case e_SpecialQuestType.BossCommonRevive:
                _BaseSaveData = _RevData = new SaveQuest_Revive();
                break;
            case e_SpecialQuestType.LocationStop:
                _BaseSaveData = _LSData = new SaveQuest_LocationStop();
                break;
            case e_SpecialQuestType.SpeedInverse:
                _BaseSaveData = _SIData = new SaveQuest_SpeedInverse();
                break;
            case e_SpecialQuestType.StackAttack:
                _BaseSaveData = _PSData = new SaveQuest_PowerStack(this);
                break;
        }
        // Only the filtered monster list is passed on, so null and non-monster entries never reach
        // the base class.
        base.Initialize(currentQuest, _Monsters.ToArray());
        if (_LastQuest)
        {
            SystemAudio.PlayBgm("Sounds/BGM/BGM004" + BM_Common.RaidAddBGMPath(), 0.5f, true);
        }
        // Runs after base.Initialize, and leader, boss and awakening setup depends on _LastQuest.
        AddBufMonster();
        _Part = QuestManager.QUEST_TYPE.TYPE_BATTLE;
    }
    public override void AllAnimation(MonsterMotion motion)
	{
        foreach (var m in _Monsters)
        {
            m.SetAnimation(motion);
        }
    }
    /// <summary>
    /// Rebuilds the leader list. On the last quest it scales each boss by boss_scale and records
    /// it. Monsters flagged start_awake evolve straight away. Every monster then gets buffs
    /// computed from the leader array.
    /// </summary>
    void AddBufMonster()
    {
        _LeaderMonster.Clear();
        foreach (var m in _Monsters)
        {
            // 敵がリーダー
            if (m._Rank == e_MemberRankType.Leader)
            {
                _LeaderMonster.Add(m);
            }

            if (_LastQuest)
            {
                if (m._Status.isBoss)
                {
                    m._MultiScale *= m._Status.data.boss_scale;
                    _BossMonsters.Add(m);
                }
            }
            if (m._Status.start_awake)
            {
                m.AwakeningEvolutionChange(m, null);
            }
        }
        var array = _LeaderMonster.ToArray();
        // When resuming saved quest data, the boss state and saved abilities are restored before
        // the buffs are applied.
        if (BattleQuestManager._RestartQuestData != null)
        {
            BossCheck();
            SelectUseAbilityObjectCheck(true);
        }
        foreach (var m in _Monsters)
        {
            m.BufAddParameter(false, array);
        }
    }

    public override T Select<T>(T BaseData)
    {
        // Returns null for any type other than BattleQuestMonster or when the floor has no
        // monsters.
        if (typeof(T) != typeof(BattleQuestMonster) || _Monsters.Count == 0)
        {
            return null;
        }
        return BM_Common.SelectMonster(BaseData as BattleQuestMonster, _Monsters.ToArray()) as T;
    }
    public override void Update() { }
    public override void AllBlindObject<T>(bool Blind, params T[] ExceptionObjects)
    {
        if (typeof(T) != typeof(BattleQuestMonster))
        {
            return;
        }
        bool isExRaid = false;
        // Becomes true when any excepted monster has a raid type other than Monster, which
        // switches the loop into raid handling.
        isExRaid = System.Array.FindIndex((object)ExceptionObjects as BattleQuestMonster[], m => m._RaidType != e_RaidType.Monster) != -1;
        foreach (var m in _Monsters)
        {
            if (System.Array.IndexOf(ExceptionObjects, m) != -1)
            {
                continue;
            }
            else if (isExRaid && m._RaidType != e_RaidType.None)
            {
                if (m._RaidType == e_RaidType.Main && !m._isAlive)
                {
                    m._Blind = true;
                }
                continue;
            }
            m._Blind = Blind;
        }
    }
    /// <summary>
    /// True only when every monster is free; an empty list also returns true.
    /// </summary>
    public override bool isObjectAllFreeCheck()
    {
        foreach (var m in _Monsters)
        {
            if (!m._IsFree)
            {
                return false;
            }
        }
        return true;
    }
    public override void AllObjectActive()
    {
        // All targets are cleared before any monster attacks, so every attack starts from a fresh
        // target choice.
        foreach (var m in _Monsters)
        {
            m.ChangeTarget(null);
        }
        foreach (var m in _Monsters)
        {
            m.Attack();
        }
        TurnInclement();
        base.AllObjectActive();
    }
    /// <summary>
    /// Parts-type monsters and null entries are ignored; the floor ends when no other monster is
    /// alive.
    /// </summary>
    public override bool isEndFloorCheck()
    {
        foreach (var m in _Monsters)
        {
            if (m != null && m._RaidType != e_RaidType.Parts && m._isAlive)
            {
                return false;
            }
        }
        return true;
    }
    public override T GetFloorObject<T>(Vector3 points)
    {
        if (typeof(T) != typeof(BattleQuestMonster) || _Monsters.Count == 0)
        {
            return null;
        }
        // Uses Unity's Vector3 equality, which treats nearly equal points as matching.
        int result = _Monsters.FindIndex(obj => obj != null && points == obj._StandLocationPoint);
        return result == -1 ? null : _Monsters[result] as T;
    }
    public override T[] GetAllArrangeObjects<T>()
    {
        if (typeof(T) != typeof(BattleQuestMonster) || _Monsters.Count == 0)
        {
            return new T[0];
        }
        return _Monsters.ToArray() as T[];
    }

    /// <summary>
    /// Does nothing when already at LocationID. Otherwise living monsters drop their routes, every
    /// monster changes rank, and formation data is assigned only when LocationID is within
    /// _FormationData.
    /// </summary>
    public virtual void ChangeLocationPoint(int LocationID)
    {
        if (_NowLocationID == LocationID)
        {
            return;
        }
        foreach (var m in _Monsters)
        {
            if (m._isAlive)
            {
                m.RootClear(true);
            }
            m.ChangeRank(LocationID, false);
            if (LocationID < _FormationData.Length)
            {
                m._FormationData = _FormationData[LocationID];
            }
        }
        _NowLocationID = LocationID;
    }

    public override void SelectUseAbilityObjectCheck(bool isStartCall)
    {
        var bossAlive = _isBossAlive;
        // ボス防衛形態切り替わり.
        if (bossAlive)
        {
            if (_LeaderMonster.Count != 0)
            {
                // The threshold is truncated, e.g. _LIMIT 1000 and BossChangeDefencePart 0.3 gives
                // 300, so HP 300 switches to location 2. With no leader, the previous
                // _DefaultLocationID is reused.
                if (_LeaderMonster[0]._Status.monster_hp_value <= (int)(_LeaderMonster[0]._LIMIT * SingleObject<BattleQuestParameter>.instance.BossChangeDefencePart))
                {
                    _DefaultLocationID = 2;
                }
                else
                {
                    _DefaultLocationID = 0;
                }
            }
            ChangeLocationPoint(_DefaultLocationID);
        }
        // リスタートEX.
        if (BattleQuestManager._RestartQuestData != null)
        {
            // On restart, each monster re-uses its saved ability point. The early return skips
            // random EX selection and ActionCheck for this call.
            foreach (var m in _Monsters)
            {
                if (m._UseAbilityPoint == 0)
                {
                    continue;
                }
                m.UseAbility(m._UseAbilityPoint);
                if (bossAlive)
                {
                    ChangeLocationPoint(1);
                }
            }
            return;
        }
        // スキル発動に値する敵を取得する.
        var monsters = BM_Common.GetAliveMonsters(_Monsters.ToArray());
        var enemies = BM_Common.GetAliveMonsters(SingleObject<BattleQuestManager>.instance._MineMonsters.ToArray());

        // EX発動数決定. 0～.
        var ex_num = Random.Range(0, monsters.Length + 1);

        // 対象の敵をEX発動枠の数選出 ( 重複しない ).
        var attack_up_members = new List<int>();
        // Duplicate draws are dropped, not redrawn, so fewer than ex_num monsters may act, e.g.
        // draws 0, 2, 0 select [0, 2]. With no living monsters ex_num is 0 and nothing runs.
        for (int ex_cnt = 0; ex_cnt < ex_num; ex_cnt++)
        {
            var new_rand = Random.Range(0, monsters.Length);
            if (attack_up_members.IndexOf(new_rand) == -1)
            {
                attack_up_members.Add(new_rand);
            }
        }
        // ここでEXを使用.
        for (int u_cnt = 0; u_cnt < attack_up_members.Count; u_cnt++)
        {
            // A monster is skipped if it is a Parts type, has no ability data, finds the shared
            // enemy gauge below its interval, or is stopped or confused.
            int gauge = SingleObject<BattleQuestManager>.instance._EmAbilityGauge;
            var emMonster = monsters[attack_up_members[u_cnt]];
            if (emMonster._RaidType == e_RaidType.Parts)
            {
                continue;
            }
            if (emMonster._AbilityData == null || gauge < emMonster._Status.ability_interval)
            {
                continue;
            }
            if (emMonster._State._StopTurn > 0 || emMonster._State._ConfusionTurn > 0)
            {
                continue;
            }
            var target_num = -1;
            BattleQuestMonster target_enemy = null;
            // Friend picks a random living ally, possibly itself. Enemy picks a random living
            // player monster. Mine targets itself. Any other type leaves no target, so the monster
            // is skipped.
            switch (emMonster._UseAbilityTarget)
            {
                case e_AbilityTargetType.Friend:
                    target_num = Random.Range(0, monsters.Length);
                    if (monsters.Length != 0)
                    {
                        target_enemy = monsters[target_num];
                    }
                    break;
                case e_AbilityTargetType.Enemy:
                    target_num = Random.Range(0, enemies.Length);
                    if (enemies.Length != 0)
                    {
                        target_enemy = enemies[target_num];
                    }
                    break;
                case e_AbilityTargetType.Mine:
                    target_enemy = emMonster;
                    break;
            }
            if (target_enemy == null || !target_enemy._isAlive)
            {
                continue;
            }
            // The formation moves to location 1 before each ability use while a boss lives.
            if (bossAlive)
            {
                ChangeLocationPoint(1);
            }
            emMonster.UseAbility(target_enemy._StandPoint);
        }
        // 特殊クエスト系.
        ActionCheck(SingleObject<BattleQuestManager>.instance._SpecialQuest);
    }

    /// <summary>
    /// Advances the countdown of the active special quest each turn. Effects are not applied
    /// directly; they are queued in _FreeLastCall to run later.
    /// </summary>
    protected virtual void ActionCheck(MasterQuestData.s_Action actionData)
    {
        switch (actionData.quest_action_type)
        {
            case e_SpecialQuestType.BossCommonRevive:
                if (!_isBossAlive ||
                    _isAliveMembers != 1 ||
                    _RevData == null)
                {
                    break;
                }
                // At or below 0 the countdown resets to quest_action_turn_num, otherwise it drops
                // by one. With 3 it goes 3, 2, 1, 0, fires at 0, then resets to 3 on the next
                // qualifying call.
                _RevData._TurnRevive = (_RevData._TurnRevive <= 0 ? actionData.quest_action_turn_num : _RevData._TurnRevive - 1);
                if (_RevData._TurnRevive == 0)
                {
                    _FreeLastCall = () =>
                    {
                        SingleObject<BattleUIEffectManager>.instance.m_GetInfoCtrl.Message(actionData.label);
                        // Revives up to quest_action_value fallen monsters.
                        AllReviveMonster((int)actionData.quest_action_value);
                    };
                }
                break;
            case e_SpecialQuestType.LocationStop:
                if (!_isBossAlive || _LSData == null)
                {
                    break;
                }
                // The effect ID is stored every call so a save taken mid-effect can re-apply it.
                _LSData._EffectID = actionData.action_effect_id;
                // While the effect is active, _Now counts down and the player's monsters are
                // released when it reaches 0. Otherwise the cooldown runs as in the revive case.
                if (_LSData._Now > 0)
                {
                    _LSData._Now--;
                    if (_LSData._Now == 0)
                    {
                        SingleObject<BattleQuestManager>.instance.MineAllMonsterDetachLocationStop();
                    }
                }
                else
                {
                    _LSData._Turn = (_LSData._Turn <= 0 ? actionData.quest_action_turn_num : _LSData._Turn - 1);
                    if (_LSData._Turn == 0)
                    {
                        // Sets the active duration from quest_action_value. The stop is applied
                        // only after the bosses finish their fantastic motion.
                        _LSData._Now = (int)actionData.quest_action_value;
                        _FreeLastCall = () =>
                        {
                            SingleObject<BattleUIEffectManager>.instance.m_GetInfoCtrl.Message(actionData.label);
                            BossFantasticMotion(() =>
                            {
                                SingleObject<BattleQuestManager>.instance.MineAllMonsterLocationStop(actionData.action_effect_id);
                            });
                        };
                    }
                }
                break;
            // Same cooldown and duration cycle as LocationStop, but it inverts speed for all
            // monsters.
            case e_SpecialQuestType.SpeedInverse:
                if (!_isBossAlive || _SIData == null)
                {
                    break;
                }
                _SIData._EffectID = actionData.action_effect_id;
                if (_SIData._Now > 0)
                {
                    _SIData._Now--;
                    if (_SIData._Now == 0)
                    {
                        SingleObject<BattleQuestManager>.instance.AllMonsterDetatchSpeedInverse();
                    }
                }
                else
                {
                    _SIData._Turn = (_SIData._Turn <= 0 ? actionData.quest_action_turn_num : _SIData._Turn - 1);
                    if (_SIData._Turn == 0)
                    {
                        _SIData._Now = (int)actionData.quest_action_value;
                        _FreeLastCall = () =>
                        {
                            SingleObject<BattleUIEffectManager>.instance.m_GetInfoCtrl.Message(actionData.label);
                            BossFantasticMotion(() =>
                            {
                                SingleObject<BattleQuestManager>.instance.AllMonsterSpeedInverse(actionData.action_effect_id);
                            });
                        };
                    }
                }
                break;
            // Same cooldown and duration cycle, but it stacks power only on the recorded bosses.
            case e_SpecialQuestType.StackAttack:
                if (!_isBossAlive || _PSData == null)
                {
                    break;
                }
                _PSData._EffectID = actionData.action_effect_id;
                if (_PSData._Now > 0)
                {
                    _PSData._Now--;
                    if (_PSData._Now == 0)
                    {
                        BossMonsterDetatchPowerStack();
                    }
                }
                else
                {
                    _PSData._Turn = (_PSData._Turn <= 0 ? actionData.quest_action_turn_num : _PSData._Turn - 1);
                    if (_PSData._Turn == 0)
                    {
                        _PSData._Now = (int)actionData.quest_action_value;
                        _FreeLastCall = () =>
                        {
                            SingleObject<BattleUIEffectManager>.instance.m_GetInfoCtrl.Message(actionData.label);
                            BossFantasticMotion(() =>
                            {
                                BossMonsterPowerStack(actionData.action_effect_id);
                            });
                        };
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Only on the last quest, and only once no boss is alive, does it set _InclementBreak and
    /// empty the ability gauge.
    /// </summary>
    public override void BossCheck()
    {
        if (!_LastQuest)
        {
            return;
        }
        if (_isBossAlive)
        {
            return;
        }
        _InclementBreak = true;
        _AbilityGauge = 0;
    }

    protected override int AddGagueCount()
    {
        // Counts every monster, dead or alive.
        return _Monsters.Count;
    }
    /// <summary>
    /// Revives a random count of fallen monsters, chosen in random order. If fewer are dead than
    /// drawn, all of them come back. Afterwards the HP border and the enemy formation display are
    /// refreshed and every monster's _LState advances a turn.
    /// </summary>
    void AllReviveMonster(int max_revive_monster)
    {
        BossFantasticMotion(null);
        // 最大x回復.
        var res_num = Random.Range(0, max_revive_monster) + 1;
        foreach (var m in _Monsters.Where(m => !m._isAlive).OrderBy(m => Random.value))
        {
            res_num--;
            m.Revive(true);
            // X回復達成
            if (res_num <= 0)
            {
                break;
            }
        }
        var mQuest = SingleObject<BattleQuestManager>.instance;
        // 特殊クエストHP情報強制更新.
        mQuest.BorderUpdate();
        // 特殊クエストHP表示.
        mQuest._SceneQuest.m_EnemryFormationCtrl.Setup(_Monsters.ToArray());

        foreach (var m in _Monsters)
        {
            m._LState.TurnUpdate();
        }
    }
    /// <summary>
    /// Bosses are picked by isBoss from _Monsters, not from _BossMonsters. endCall is handed to
    /// each boss's FantasticStack.
    /// </summary>
    void BossFantasticMotion(ArrangeEvent.CallBack endCall)
    {
        foreach (var m in _Monsters.Where(m => m._Status.isBoss))
        {
            m.FantasticStack(endCall);
        }
    }

    void BossMonsterPowerStack(int emit_effect_id)
    {
        // Affects only _BossMonsters, which is empty unless this is the last quest.
        BM_Common.SetAttachActionEffectMonsters(emit_effect_id, false, _BossMonsters.ToArray());
    }

    void BossMonsterDetatchPowerStack()
    {
        BM_Common.SetDetatchActionEffectMonsters(_BossMonsters.ToArray());
    }

    /// <summary>
    /// Destroys the game objects of all three lists, then empties them. Leaders and bosses are
    /// entries that are also in _Monsters.
    /// </summary>
    public override void Clear()
    {
        foreach (var m in _Monsters)
        {
            if (m != null)
            {
                UnityEngine.Object.Destroy(m.gameObject);
            }
        }
        foreach (var m in _LeaderMonster)
        {
            if (m != null)
            {
                UnityEngine.Object.Destroy(m.gameObject);
            }
        }
        foreach (var m in _BossMonsters)
        {
            if (m != null)
            {
                UnityEngine.Object.Destroy(m.gameObject);
            }
        }
        _Monsters.Clear();
        _LeaderMonster.Clear();
        _BossMonsters.Clear();
    }
}
