using System.Runtime.CompilerServices;
using Xunit;

public class FormationTests
{
    // A panel's bonus on a unit of the formation's race: the part past 1.0 is scaled by the race effect of that stat
    // (master formation_monster_race_effect: attack, defense and cure each have their own count).
    [Fact]
    public void RaceEffectScalesEachPanelBonusByItsOwnStat()
    {
        ManagerStatusProxy unit = new ManagerStatusProxy();
        unit.data.race_id = 2;
        ManagerFormationStatus formation = (ManagerFormationStatus)RuntimeHelpers.GetUninitializedObject(typeof(ManagerFormationStatus));
        formation.m_Formation.monster_race_id = 2;
        formation.m_Formation.monster_race_effect_attack = 3f;
        formation.m_Formation.monster_race_effect_defense = 2f;
        formation.m_Formation.monster_race_effect_cure = 1.5f;
        MasterFormationData.s_Position panel = new MasterFormationData.s_Position { position_effect_attack = 1.2f, position_effect_defense = 1.2f, position_effect_cure = 1.2f };

        Assert.Equal(1.6f, BM_Common.GetFormationAttack(unit, formation, ref panel), 3);
        Assert.Equal(1.4f, BM_Common.GetFormationDefense(unit, formation, ref panel), 3);
        Assert.Equal(1.3f, BM_Common.GetFormationRepair(unit, formation, ref panel), 3);
    }
}
