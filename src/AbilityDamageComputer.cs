/*
 * Damage computer whose ability flag GetDamage passes to FrontLineDamageCut.
 */
using UnityEngine;

/// <summary>
/// ダメージ計算クラス.
/// </summary>
public class AbilityDamageComputer : DamageComputer
{
	public AbilityDamageComputer(BattleQuestMonster attack, BattleQuestMonster defense) : base(attack, defense)
	{
		ability = true;
	}
}
