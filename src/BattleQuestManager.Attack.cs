using System.Linq;
using System.Collections;
using System.Collections.Generic;

/// <summary>The turn's action sequence, stepped by AttackNext.</summary>
public partial class BattleQuestManager
{
    /// <summary>
    /// One battle turn, one action per step: first the enemies' reserved initiative abilities
    /// (buffs, debuffs, stops; raid parts wait for their own slot), then every living monster of
    /// both sides in speed order (slowest first while the speed is inversed), using its reserved
    /// ability or else a normal attack. An action that starts yields; its end calls AttackNext
    /// (NormalAttackNext, or the enemy ability's end), and AttackFreeCall steps on once everything
    /// is free. An action that cannot start (dead, stopped, no target) is skipped in the same step.
    /// When the sequence ends, AttackNext runs the end of the turn.
    /// </summary>
    IEnumerator AttackNextUpdate()
    {
        BattleQuestMonster[] initiative = GetAllEnemyMonsters()
            .Where( m => m != null && m._isInitiativeAbility )
            .OrderByDescending( m => m._SPEED )
            .ToArray();
        foreach( BattleQuestMonster enemy in initiative )
        {
            if( enemy != null && enemy._isAlive && AbilityCallMonster( enemy, true ) )
                yield return null;
        }

        List<BattleQuestMonster> order = _MineMonsters.Concat( GetAllEnemyMonsters() )
            .Where( m => m != null )
            .OrderBy( m => _SpeedInverse ? m._SPEED : -m._SPEED )
            .ToList();
        foreach( BattleQuestMonster m in order )
        {
            // Skips the dead, and a leader that left the team by awakening mid-turn.
            if( m == null || !m._isAlive ) continue;
            if( m._TeamID == e_TeamType.Mine && !_MineMonsters.Contains( m ) ) continue;

            if( AbilityCallMonster( m, false ) || m.Attack() )
                yield return null;
        }
    }
}
