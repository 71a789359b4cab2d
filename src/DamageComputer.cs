/*
 * Applies one ability effect from an attacker monster to a defender monster. Callers set the
 * public multipliers and n, choose the effect with SetProperty, and call DamageCompute once per
 * hit. For drains, they call LastCall afterwards to show the healing collected across those hits.
 * DamageCompute dispatches on the property and uses GetDamage for hit damage. Hit and heal HP
 * changes go through ChangeLifeCompute, which clamps HP and feeds the raid point total. Status
 * effects are written into the defender's _State, where later GetDamage calls read them back.
 */
using UnityEngine;

/// <summary>
/// ダメージ計算クラス.
/// </summary>
public class DamageComputer
{
	/// <summary>
	/// 攻撃側モンスター.
	/// </summary>
	private BattleQuestMonster Attacker;

	/// <summary>
	/// 防御側モンスター.
	/// </summary>
	private BattleQuestMonster Defender;
	
	/// <summary>
	/// ダメージ計算コールバック.
	/// </summary>
	private CallBack end_call;
	
	/// <summary>
	/// 一時キャッシュ 増減量.
	/// </summary>
	private int cache_point;
	
	/// <summary>
	/// 一時キャッシュ 計算結果.
	/// </summary>
	private int cache_view;
	
	/// <summary>
	/// 攻撃回数.
	/// </summary>
	public int n;
	
	/// <summary>
	/// クリティカル計算.
	/// </summary>
	public bool critical;
	
	/// <summary>
	/// アビリティ計算.
	/// </summary>
	protected bool ability;

	/// <summary>
	/// 判別用のプロパティ.
	/// </summary>
	private e_AbilityPropertyType property = e_AbilityPropertyType.Damage;

	/// <summary>
	/// In GetDamage it multiplies the attacker side. In the cut formula it shrinks the divisor 1 -
	/// damage_m. It also feeds the repair, line-attack and poison strengths.
	/// </summary>
	public float damage_m = 1f;

	/// <summary>
	/// Buff multiplier that appears in most effect strengths, including the drain, slip and stack
	/// ratios.
	/// </summary>
	public float buf = 1f;

	/// <summary>
	/// Base rate. GetDamage scales it by CriticalMultiDamage on critical hits. HPCut uses it alone
	/// as the fraction of current life removed, so 0.25 removes a quarter.
	/// </summary>
	public float m = 1f;

	/// <summary>
	/// Final factor of GetDamage after defence, and the _StackAttackToDef value for StackPow.
	/// </summary>
	public float magnif = 1f;

    /// <summary>
    /// property starts as Damage, so without SetProperty DamageCompute deals ordinary damage.
    /// </summary>
    public DamageComputer(BattleQuestMonster attack, BattleQuestMonster defense)
    {
        Attacker = attack;
        Defender = defense;
    }

    /// <summary>
    /// Swapping sides keeps the multipliers and the drain totals in cache_view and cache_point, so
    /// one instance can cover several targets before LastCall.
    /// </summary>
    public void ChangeDefender(BattleQuestMonster new_defender)
    {
        Defender = new_defender;
    }

    public void ChangeAttacker(BattleQuestMonster new_attacker)
    {
        Attacker = new_attacker;
    }

    public void SetProperty(e_AbilityPropertyType new_property)
    {
        property = new_property;
    }

    /// <summary>
    /// ダメージを計算し、詳細はコールバック関数内にて行う.
    /// </summary>
    public void DamageCompute()
    {
	    // With either side missing, nothing changes, including the drain totals.
	    if (Attacker == null || Defender == null)
	    {
	    	return;
	    }
	    
	    // Captured before any change, so the closing branch depends on whether the defender was
	    // alive before this hit.
	    bool bAlive = Defender._isAlive;
	    int nDamageTotal = 0; // 攻撃者から、防御者へのダメージ総数

	    switch (property)
	    {
	        case e_AbilityPropertyType.MoraleUp:
				// NOTE : 士気回復.
				if (!bAlive)	return;
	 			// Morale gain is a fixed 5 regardless of the multipliers.
	 			SingleObject<BattleQuestManager>.instance.MoraleCalculation(5f);
	            return;
	        case e_AbilityPropertyType.Damage:
	 			// NOTE : 通常ダメージ.
	 			nDamageTotal = Mathf.Max(0, GetDamage());
	 			// Only HP the defender still has is removed, but the event also gets the full
	 			// total. 500 damage against 120 HP removes 120 and reports 500 and 120.
	 			int nDamageExecute = Mathf.Min(nDamageTotal, Defender._Status.monster_hp_value);
				ChangeLifeCompute(Defender, -nDamageExecute);
				SingleObject<NGUIDamageEvent>.instance.m_CreateDamageEvent(nDamageTotal, nDamageExecute,Defender,critical);
	            break;
	        case e_AbilityPropertyType.Repair:
	            if (!bAlive) return;
				// NOTE : HP回復.
				int nRepairTotal = (int)(Attacker._POWER * magnif * m * damage_m * buf  
									 * Attacker._FormationRepairMulti 
									 * Attacker._MultiFieldRepair 
									 * Attacker._BackStatusPower 
									 * SingleObject<BattleQuestParameter>.instance.RepairCoefficient 
									 * (Defender._Awakening ? SingleObject<BattleQuestParameter>.instance.AwakeningMultiRepair : 1));
					nRepairTotal = Mathf.Max(0, nRepairTotal);
				// Capped at missing HP: with _LIMIT 1000 and _LIFE 900, a computed heal of 250
				// restores 100.
				int nRepairExecute = Mathf.Min(nRepairTotal, Defender._LIMIT - Defender._LIFE);
				ChangeLifeCompute(Defender, nRepairExecute);
				// The heal is passed as negative values to the same event used for damage.
				SingleObject<NGUIDamageEvent>.instance.m_CreateDamageEvent(-nRepairExecute, -nRepairExecute, Defender, false);
				Defender.SetAnimation(MonsterMotion.STAND);
	            return;
	        case e_AbilityPropertyType.DamageCutM:
	        case e_AbilityPropertyType.DamageCutS:
	            if (!bAlive) return;
				// NOTE : ダメージカット
				float fDamageCut = m * buf * magnif * (1.0f / Mathf.Max(1.0f - damage_m, 0.1f));
				// Turns the strength into the fraction 1 - 1/strength: 2 gives 0.5, 10 gives 0.9,
				// and anything at or below 1 gives 0. Max keeps a stronger existing cut, and
				// GetDamage multiplies damage by 1 minus this value.
				Defender._State._DamageCut = Mathf.Max(Defender._State._DamageCut, fDamageCut == 0 ? 0 : 1.0f - (1.0f / Mathf.Max(1, fDamageCut)));
				// Duration also keeps the longer of the old and new counts.
				Defender._State._CutCount = Mathf.Max(Defender._State._CutCount, n);
	            return;
	        case e_AbilityPropertyType.TurnStop:
	            if (!bAlive) return;
				// NOTE : 行動停止.
				Defender._State._StopTurn += n;
	            return;
	        case e_AbilityPropertyType.DefenceDown:
				// NOTE : ウィルス攻撃(防御ダウン / ガンジ)
				nDamageTotal = Mathf.Max(0,GetDamage(true)); // NOTE : カットを考慮しない HP算出
	 			int nDamageExecute_CutM = Mathf.Min(nDamageTotal, Defender._Status.monster_hp_value);
				float fDefenceDownMultiple = m * buf;
				ChangeLifeCompute(Defender, -nDamageExecute_CutM);
				SingleObject<NGUIDamageEvent>.instance.m_CreateDamageEvent(nDamageTotal, nDamageExecute_CutM,Defender,false);
				// The larger defence-down value is kept. GetDamage subtracts _MultiDefence from
				// the defender's defence sum, so later hits on this defender lose less to block.
				Defender._State._MultiDefence = Mathf.Max(Defender._State._MultiDefence, fDefenceDownMultiple);
				Defender._State._MultiCount = Mathf.Max(Defender._State._MultiCount, n);
	            break;
	        case e_AbilityPropertyType.AttackUpM:
	        case e_AbilityPropertyType.AttackUpS:
	            if (!bAlive) return;
				// NOTE : 波紋
				float fAttackUpMultiple = m * magnif * buf * damage_m;
				Defender._State._LineAttack = Mathf.Max(Defender._State._LineAttack, fAttackUpMultiple);
				Defender._State._LineCount = Mathf.Max(Defender._State._LineCount, n);
	            return;
	        case e_AbilityPropertyType.HPCut:
				// NOTE : HP現在値に対する計算.
				int nDamageBlifore = Defender._Status.monster_hp_value;
				float fDamageRate = m;
				// With m at 0.3 and _LIFE 1000 this removes 300. The cast truncates fractional
				// amounts.
				ChangeLifeCompute(Defender, -(int)(Defender._LIFE * fDamageRate));
				// The reported total is measured from the HP actually lost, so clamping at zero is
				// reflected.
				nDamageTotal = nDamageBlifore - Defender._Status.monster_hp_value;
				SingleObject<NGUIDamageEvent>.instance.m_CreateDamageEvent(nDamageTotal, nDamageTotal,Defender,false);
	        	break;
	        case e_AbilityPropertyType.Absorption:
	 			// NOTE : ドレイン攻撃.
	 			nDamageTotal = Mathf.Max(0, GetDamage(true));
	 			int nDamageDrain = Mathf.Min(nDamageTotal, Defender._Status.monster_hp_value);
				float fDamageDrainMultiple = m * buf;
				// With 300 HP drained and m * buf at 0.5, the attacker heals 150, before the cap
				// at the attacker's missing HP.
				int nHealDrain = (int)(nDamageDrain * fDamageDrainMultiple);	
					nHealDrain = Mathf.Max(0, nHealDrain);
				int nHealDrain_To_Attacker = Mathf.Min(nHealDrain, Attacker._LIMIT - Attacker._LIFE);
				ChangeLifeCompute(Defender, -nDamageDrain);			// NOTE : 攻撃対象を減らします
				ChangeLifeCompute(Attacker, nHealDrain_To_Attacker);	// NOTE : 攻撃者を回復
				SingleObject<NGUIDamageEvent>.instance.m_CreateDamageEvent(nDamageTotal, nDamageDrain,Defender,false);
	            // Totals grow across calls until LastCall shows them as one heal event on the
	            // attacker.
	            cache_view += nHealDrain;
	            cache_point += nHealDrain_To_Attacker;
	            // The callback is built once and reads the fields when it runs, so later hits and
	            // ChangeAttacker still affect what it shows.
	            if (end_call == null)
	            {
	                end_call = () => { SingleObject<NGUIDamageEvent>.instance.m_CreateDamageEvent(- cache_view, - cache_point, Attacker, false); };
	            }
	            break;
	        case e_AbilityPropertyType.Confusion:
	            if (!bAlive) return;
				// NOTE : 混乱
				Defender._State._ConfusionTurn += n;
				// A positive count calls UseAbilityCancel on the defender straight away.
				if (Defender._State._ConfusionTurn > 0)
				{
					Defender.UseAbilityCancel();
				}
	            return;
	        case e_AbilityPropertyType.Poison:
	            if (!bAlive) return;
				// NOTE : 毒攻撃
				float fPoisonMultiple = m * magnif * damage_m * buf;
				// Poison overwrites the turn count and per-turn damage. The damage is m * magnif *
				// damage_m * buf times attacker power, so 0.1 of 2000 power is 200.
				Defender._State._PoisonTurn = n;
				Defender._State._PoisonDamage = (int)(fPoisonMultiple * Attacker._POWER);
	            return;
	        case e_AbilityPropertyType.WeaponDown:
				// NOTE : スリップ攻撃
				nDamageTotal = Mathf.Max(0, GetDamage(true));
	 			int nDamageSlip = Mathf.Min(nDamageTotal, Defender._Status.monster_hp_value);
				float fSlipMultiple = m * buf;
				ChangeLifeCompute(Defender, -nDamageSlip);
				SingleObject<NGUIDamageEvent>.instance.m_CreateDamageEvent(nDamageTotal, nDamageSlip,Defender,false);
				// Attack becomes 1 / (m * buf), keeping the lowest value. An m * buf of 2 gives
				// 0.5, and zero gives 1. GetDamage reads this as the attacker's _MultiAttack.
				Defender._State._MultiAttack = Mathf.Min(Defender._State._MultiAttack, fSlipMultiple == 0 ? 1 : 1.0f / fSlipMultiple);
				Defender._State._MultiAttackCnt = Mathf.Max(Defender._State._MultiAttackCnt, n);
	            break;
	        case e_AbilityPropertyType.Frame:
				// NOTE : 追い落とし
				nDamageTotal = Mathf.Max(0, GetDamage(true));
	 			int nDamageFrame = Mathf.Min(nDamageTotal, Defender._Status.monster_hp_value);
				float fDamageFrameMultiple = m * buf;
				ChangeLifeCompute(Defender, -nDamageFrame);
				SingleObject<NGUIDamageEvent>.instance.m_CreateDamageEvent(nDamageTotal, nDamageFrame,Defender,false);
	            // Turns and lingering damage are overwritten. The hit itself comes from GetDamage,
	            // while the lingering damage is m * buf times attacker power.
	            Defender._State._FrameTurn = n;
	            Defender._State._FrameDamage = (int)(fDamageFrameMultiple * Attacker._POWER);
	            break;
	        case e_AbilityPropertyType.StackPow:
	            float fMultiple = m * buf;
	            // Power keeps the higher value and the defence ratio the lower one, while the turn
	            // count is overwritten.
	            Defender._State._StackAttackPow = Mathf.Max(Defender._State._StackAttackPow, fMultiple);
	            Defender._State._StackAttackToDef = Mathf.Min(Defender._State._StackAttackToDef, magnif);
	            Defender._State._StackAttackTurn = n;
	            break;
	        default:
	            return;
	    }
	    // Only the breaking cases reach here: Damage, DefenceDown, HPCut, Absorption, WeaponDown,
	    // Frame and StackPow. A defender dead before this hit is pinned at 0 HP and reset;
	    // otherwise DeadFly is called.
	    if (!bAlive)	// NOTE : 死亡しているモンスターならHPを0に補正.
	    {
			Defender._Status.monster_hp_value = 0;
			Defender.ResetState();
	    }
		else
		{
			Defender.DeadFly();
		}
    }

	/// <summary>
	/// Call end event.
	/// </summary>
	public void LastCall()
	{
		// Does nothing unless an Absorption hit has created the callback.
		if(end_call == null)return;
		end_call();
	}

    /// <summary>
    /// 攻撃力計算式.
    /// </summary>
    /// <returns></returns>
    public int GetDamage()
    {
        // The overloads all end in GetDamage(defender, cut_m). Passing another monster computes
        // damage against it, and GetDamage itself changes no HP.
        return GetDamage(Defender);
    }
    
    /// <summary>
    /// 攻撃力計算式.
    /// </summary>
    /// <param name="cut_m">ダメージカットの考慮.</param>
    /// <returns>ダメージ量.</returns>
    public int GetDamage(bool cut_m)
    {
        return GetDamage(Defender, cut_m);
    }

    /// <summary>
    /// 攻撃力計算式.
    /// </summary>
    /// <param name="simulate_defender">保存用防御者モンスター.</param>
    /// <returns>ダメージ量.</returns>
	public int GetDamage(BattleQuestMonster simulate_defender)
	{
	    return GetDamage(simulate_defender, false);
	}
	
    /// <summary>
    /// 攻撃力計算式.
    /// </summary>
    /// <param name="simulate_defender">保存用防御者モンスター.</param>
    /// <param name="cut_m">ダメージカットの考慮</param>
    /// <returns>ダメージ量.</returns>
	public int GetDamage(BattleQuestMonster simulate_defender, bool cut_m)
	{
	    BattleQuestParameter battle_parameter = SingleObject<BattleQuestParameter>.instance;
	    // Attack-type
	    int attribute_magnification = BM_Common.AttributeMagnification(Attacker._Status.data.type_id, simulate_defender._Status.data.type_id);
	    
	    // Critical
	    float critical_scale = critical ? (m * battle_parameter.CriticalMultiDamage) : m;
	    
	    // With cut_m true, m and the critical factor drop out and only damage_m * buf remains.
	    float ability_scale = damage_m * buf * (cut_m ? 1 : critical_scale);

		// Attack-type-multi
		float attribute_multi = attribute_magnification == 1 ? battle_parameter.AttributeMatch : (attribute_magnification == -1 ? battle_parameter.AttributeNotMatch : 1);

		// NOTE : 覚醒強化倍率(攻撃力)
		float awaking_multi = (Attacker._Awakening) && Attacker._TeamID == e_TeamType.Mine ? battle_parameter.AwakeningMultiPower : (1);
		// NOTE : 覚醒強化倍率(防御力)
		float awaking_multi_defence = (simulate_defender._Awakening) && simulate_defender._TeamID == e_TeamType.Mine ? battle_parameter.AwakeningMultiDefence : (1);

		// NOTE : 前列後列のダメージカット
		float front_cut = simulate_defender.FrontLineDamageCut(ability);

		// NOTE : 有利属性攻撃を受けた時のダメージカット
		float attribute_cut = simulate_defender.AttributeMultiCut(Attacker._Status.data.type_id);

		// NOTE : フォーメーションの防御上昇値
		float formation_defence = simulate_defender._FormationDefenceMulti - 1;

		// NOTE : 防御状態である時のダメージ軽減 
		float defence_state = 1 - simulate_defender._State._DamageCut;

		// NOTE : 味方の攻撃時のみ連続攻撃ボーナスがつく
		float multi_attack_mod = Attacker._TeamID == e_TeamType.Mine ? SingleObject<BattleQuestManager>.instance.GetNowContinueAttackUp() : (1);
		
    	// Every factor multiplies, so any zero makes this 0. The result then falls back to the
    	// FixedCompensation term and the floor of 1.
    	float before = Attacker._POWER 
					* ability_scale
					* Attacker._LState._BufMultiPower 
					* attribute_multi 
					* Attacker._FormationAttackMulti 
					* Attacker._LocationMultiPower // 位置による能力 
					* Attacker._MultiFieldPower  // 召喚による能力 
					* Attacker._MultiLinePower // 枠ごとの倍率計算(強化)
					* Attacker._BackStatusPower // 後退によるステータス低下 
					* awaking_multi
					* Attacker._State._MultiAttack // スリップによる攻撃力低下
					* multi_attack_mod // 攻撃多段ボーナス 
					* battle_parameter.AttackCoefficient;
					
		// First defence subtraction: a block of 500 times 0.02 is 10.
		float BLOCK = simulate_defender._BLOCK * battle_parameter.DefenceCoefficient;

		// NOTE : ダメージ計算 
		float beforeResult = Mathf.Max(1, before - BLOCK + Attacker._POWER * Attacker._Fluct * battle_parameter.FixedCompensation);

		// These defence terms are summed, not multiplied, and 2 is taken off. With the block buff,
		// back-status defence and awakening factor at 1, formation at 1 and no defence-down, the
		// sum is 1.
		float end_battleMagnification = simulate_defender._LState._BufMultiBlock
									  + simulate_defender._BackStatusDefense 
									  + awaking_multi_defence
									  + formation_defence
									  - simulate_defender._State._MultiDefence
									  - 2f;

		// Worked example with power 1000, every attacker factor 1, _Fluct 0 and block 500: before
		// is 180, and beforeResult is 170. This line then gives 170 - 500 * 1 * 0.18 = 80.
		float nResult = beforeResult - simulate_defender._BLOCK * (end_battleMagnification) * battle_parameter.AttackCoefficient;
		// magnif and the three defender cuts scale the result, which is floored at 1 and
		// truncated, so any hit computes at least 1 damage.
		int damage = (int)Mathf.Max(1, (nResult * magnif * defence_state * front_cut * attribute_cut));

		return damage;
	}

	/// <summary>
	/// 体力操作.
	/// </summary>
	/// <param name="computeMonster">計算対象.</param>
	/// <param name="_value">加減量.</param>
	private void ChangeLifeCompute(BattleQuestMonster computeMonster, int _value)
	{
	    int RaidOldHP = computeMonster._LIFE;
		// HP is clamped to the range 0 to _LIMIT, so overkill and overheal stop here too.
		computeMonster._Status.monster_hp_value = Mathf.Clamp(RaidOldHP + _value, 0, computeMonster._LIMIT);

		if (computeMonster._RaidType != e_RaidType.Monster)
		{
			// For non-Monster raid types only HP lost is added to the raid point. Heals add
			// nothing because of the Max with 0.
			BattleQuestManager._LocalRaidData.active_raid_point += Mathf.Max(0,RaidOldHP - computeMonster._Status.monster_hp_value);
		}
	}
	
	/// <summary>
	/// Call
	/// </summary>
	private delegate void CallBack();
}
