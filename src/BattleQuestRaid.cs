/*
 * Runs a raid floor: one boss with several parts, where one part at a time is chosen by weighted
 * chance to schedule a delayed ability at the location of a random live monster from the manager's
 * _MineMonsters. Initialize finds the boss among the arranged objects, builds its parts, records
 * them in the manager's raid result and sums their use probabilities before the base setup.
 * SelectUseAbilityObjectCheck picks, counts down and fires through the shared
 * IntervalAbilityState. EmitTargetEffect, CleanUpField and Update keep the ground effects and the
 * raid panel in step with the bound part, and Clear destroys the node and effect objects.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BattleQuestRaid : BattleQuestBattle
{
    private BattleQuestRaidBoss Boss;
    private BattleQuestRaidParts[] Parts = new BattleQuestRaidParts[0];
    /// <summary>
    /// Sum of every part's ability_use_probability; the upper bound of the weighted roll.
    /// </summary>
    private int ProbabilityMax;
    /// <summary>
    /// Fifteen ground slots, where index i marks location ID i + 1; CleanUpField creates the nodes
    /// when they are first needed.
    /// </summary>
    private Transform[] MapNodes = new Transform[15];
    private Xffect[] MapEffects = new Xffect[15];

    public override void Initialize(int currentQuest, params BattleQuestArrangeBase[] arrangeObjects)
    {
        var list = new List<BattleQuestArrangeBase>();
        var battleQuest = SingleObject<BattleQuestManager>.instance;
        // ここでボスの情報取得.
        foreach (var m in arrangeObjects)
        {
            list.Add(m);
            // レイド情報获取. 一律処理なので妥協
            if (m is BattleQuestRaidBoss)
            {
                Boss = m as BattleQuestRaidBoss;
                // パーツの情報取得
                Parts = Boss.RaidSetting(battleQuest._RaidContents);
                // Parts are appended after the boss so the base pass initializes them too.
                list.AddRange(Parts);
                battleQuest._RaidResult = new BattleQuestManager.RaidResultContents();
                battleQuest._RaidResult.boss = Boss;
                battleQuest._RaidResult.parts = Parts;

                // 値の取得は最大で行う
                ProbabilityMax = 0;
                foreach (var data in battleQuest._RaidContents.parts)
                {
                    ProbabilityMax += data.ability_use_probability;
                }
            }
        }

        base.Initialize(currentQuest, list.ToArray());

        // 0ゲージにすると挙動が怪しいので0無し.
        _AbilityLimit = 99;
        _Part = QuestManager.QUEST_TYPE.TYPE_RAID_BATTLE;
    }
    /// <summary>
    /// On a restart it only redraws the field for a restored, live bound part and returns, so no
    /// turn is spent and no new part is chosen.
    /// </summary>
    public override void SelectUseAbilityObjectCheck(bool isStartCall)
    {
        base.SelectUseAbilityObjectCheck(isStartCall);

        // リスタートEX.
        if (BattleQuestManager._RestartQuestData != null)
        {
            foreach (var m in Parts)
            {
                if (_iAbilityState.parts_id == m._Status.data.resource_id && m._isAlive)
                {
                    // ここでリスタートフィールド効果.
                    EmitTargetEffect(
                        m,
                        _iAbilityState.target,
                        _iAbilityState.interval
                        );
                }
            }
            return;
        }

        // A dead boss stops all choosing and countdowns.
        if (Boss && !Boss._isAlive)
        {
            return;
        }
        // The start call does not use up a raid turn.
        if (!isStartCall)
        {
            BattleQuestManager._LocalRaidData.turn--;
        }
        if (_iAbilityState.isAbilitySelect)
        {
            var monsters = (
                from m in SingleObject<BattleQuestManager>.instance._MineMonsters
                where m != null && m._isAlive
                select m
                ).ToArray();
            if (monsters.Length == 0)
            {
                return;
            }

            // The roll walks down the parts list, and a part is picked when the remaining roll
            // falls inside its share. E.g. with probabilities 30, 50, 20 and a roll of 60: 60
            // misses the first, 30 falls inside the second, and -20 misses the third.
            var rand = Random.Range(0, monsters.Length);
            int target = BM_Common.Vector3_ToLocationID(monsters[rand]._StandLocationPoint);
            var rand_p = Random.Range(0, ProbabilityMax);
            foreach (var m in Parts)
            {
                // A nonzero return means this part was just bound, and the field is marked for
                // that many turns.
                var rev = _iAbilityState.IntervalSet(m, target, rand_p >= 0 && rand_p < m._Probability);
                if (rev != 0)
                {
                    // ここでフィールド効果.
                    EmitTargetEffect(
                        m,
                        target,
                        rev
                        );
                }
                rand_p -= m._Probability;
            }
        }
        // The countdown and the firing check run on every call, including right after a new pick;
        // a part with ability_wait 1 drops to 0 and fires in the same call.
        _iAbilityState.EmitUpdate();
        _iAbilityState.EmitIntervalAbility(Parts);
    }
    /// <summary>
    /// Only parts matter: a lost part releases the binding if it was the bound one.
    /// </summary>
    public override void LostObjectCall(BattleQuestArrangeBase arrangeObj)
    {
        if (arrangeObj is BattleQuestRaidParts)
        {
            _iAbilityState.DeadIsDetatchAbility(arrangeObj as BattleQuestRaidParts);
        }
    }
    public override void BossCheck()
    {
    }

    protected override int AddGagueCount()
    {
        return 6;
    }
    protected override void ActionCheck(MasterQuestData.s_Action actionData)
    {

    }

    /// <summary>
    /// Each frame, a bound part found dead clears the field and the binding. When nothing is bound
    /// and no part lives, leftover effects are cleared; destroyed effects compare equal to null in
    /// Unity, so this stops once they are gone.
    /// </summary>
    public override void Update()
    {
        base.Update();
        bool isPlaying = false;
        foreach (var m in Parts)
        {
            if (m && (m._Status.data.resource_id == _iAbilityState.parts_id && !m._isAlive))
            {
                CleanUpField();
                _iAbilityState.DeadIsDetatchAbility(m);
            }
            isPlaying |= m._isAlive;
        }
        if (_iAbilityState.parts_id == 0 && !isPlaying)
        {
            if (MapEffects.Where(m => m != null).Count() != 0)
            {
                CleanUpField();
            }
        }
    }
    /// <summary>
    /// Clears old marks, then, for new picks of more than one turn outside a restart, queues a boss
    /// FANTASTIC pose with a sound. Every slot whose color entry from GetAbilityTargetRangeColors
    /// is nonzero gets a ground effect and a raid-panel mark at its location.
    /// </summary>
    void EmitTargetEffect(BattleQuestRaidParts parts_data, int select_location, int select_turn)
    {
        CleanUpField();
        if (select_turn > 1 && BattleQuestManager._RestartQuestData == null)
        {
            var evet = new ArrangeEvent();
            evet._endPoint = Boss._StandPoint;
            evet._endAngle = Boss._Rotate;
            evet._endMotion = MonsterMotion.FANTASTIC;
            evet._startFunc = () =>
            {
                SystemAudio.PlaySe("Sounds/SE/SE_UI012", SystemAudio.SeVolumeMax, false, 0f);
                return true;
            };
            Boss.PublicAddEvent(evet);
        }
        MasterMonsterData.s_Ability abilityData = parts_data._AbilityData.Value;

        int[] colors = BM_Common.GetAbilityTargetRangeColors(ref abilityData, BM_Common.LocationID_ToVector3(select_location));
        // Slot map_cnt marks location map_cnt + 1; a zero entry leaves the slot empty.
        for (int map_cnt = 0; map_cnt < colors.Length; map_cnt++)
        {
            if(MapEffects[map_cnt])
            {
                UnityEngine.Object.Destroy(MapEffects[map_cnt].gameObject);
            }
            if (colors[map_cnt] == 0)
            {
                continue;
            }
            // エフェクト
            SingleObject<BattleEffectManager>.instance.AddEffect("VFX_BTL041_1_1", MapNodes[map_cnt]);
            MapEffects[map_cnt] = SingleObject<BattleEffectManager>.instance.LastEffectObject;
            SingleObject<BattleQuestManager>.instance._SceneQuest.m_PlayerFormationCtrl.m_RaidPanelCtrl.AddSelect(
                true,
                BM_Common.LocationID_ToVector3(map_cnt + 1),
                17
                );
        }
    }
    /// <summary>
    /// Creates any missing node under the manager at its location's view position with x mirrored,
    /// then destroys every effect and clears the raid panel. Effect entries are not set to null,
    /// but they test false once destruction completes.
    /// </summary>
    public void CleanUpField()
    {
        var mQuest = SingleObject<BattleQuestManager>.instance;
        for (int map_cnt = 0; map_cnt < MapNodes.Length; map_cnt++)
        {
            if (MapNodes[map_cnt] != null)
            {
                continue;
            }
            var obj = MapNodes[map_cnt] = new GameObject("node : " + map_cnt).transform;
            obj.parent = mQuest.transform;
            var vec = BM_Common.RevisionToVectorView(BM_Common.LocationID_ToVector3(map_cnt + 1));
            vec.x = -vec.x;
            obj.localPosition = vec;
            // A new node starts with no effect.
            MapEffects[map_cnt] = null;
        }
        foreach (var m in MapEffects)
        {
            if (m)
            {
                UnityEngine.Object.Destroy(m.gameObject);
            }
        }
        SingleObject<BattleQuestManager>.instance._SceneQuest.m_PlayerFormationCtrl.m_RaidPanelCtrl.Clear();
    }
    /// <summary>
    /// Shows effects on the "3d" layer or hides them on "MoraleLayer".
    /// </summary>
    public void VisibleEffect(bool visible)
    {
        int layerId = LayerMask.NameToLayer(visible ? "3d" : "MoraleLayer");
        foreach (var m in MapEffects)
        {
            BattleEffectManager.ChangeLayerEffect(m, layerId);
        }
    }
    /// <summary>
    /// An inactive field still shows the marks when the calling monster is the bound part.
    /// </summary>
    public override void ChangeFieldCall(BattleQuestMonster useCallMonster, bool isActiveField)
    {
        if (!isActiveField)
        {
            if (useCallMonster && _iAbilityState.parts_id == useCallMonster._Status.data.resource_id)
            {
                isActiveField = true;
            }
        }
        VisibleEffect(isActiveField);
    }

    public override void Clear()
    {
        base.Clear();
        foreach (var m in MapNodes)
        {
            if (m != null)
            {
                UnityEngine.Object.Destroy(m.gameObject);
            }
        }
        foreach (var m in MapEffects)
        {
            if (m)
            {
                UnityEngine.Object.Destroy(m.gameObject);
            }
        }
    }
}
