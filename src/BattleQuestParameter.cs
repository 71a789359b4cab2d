/// <summary>
/// A singleton, through SingleObject, of public tuning values for battle timing, layout, damage,
/// awakening and morale. DamageComputer reads its coefficients and multipliers from
/// SingleObject&lt;BattleQuestParameter&gt;.instance during each damage or repair computation, so
/// editing a field here changes later computations.
/// </summary>
public class BattleQuestParameter : SingleObject<BattleQuestParameter>
{
	public float MountRaidOffSet;
	public float AttackMoveSpeed = 0.1f;
	public float AttackBackSpeed = 0.1f;
	public float LocationBackSpeed = 0.1f;
	public float FieldSpeed = 0.06f;
	public float ReviveSpeed = 0.06f;
	public int MoveFloorWidth = 6;
	public float NearSelect = 60;
	public float CenterSelect = 30;
	public float FarSelect = 10f;
	public float SelectMonsterPower = 65;
	public float EnemySelectAttribute = 30;
	public float AttackAnimMultiSpeed = 1.5f;
	public float FloorMountWidth = 1.1f;
	public float FloorStandCenterLine = 11.7f;
	public float LocationIDMultiPower = 1.1f;
	/// <summary>
	/// When DamageComputer.critical is set, GetDamage multiplies m by this. With m at 1, a critical
	/// hit scales the attacker side by 1.5. It is ignored when GetDamage is asked for the cut-free
	/// form.
	/// </summary>
	public float CriticalMultiDamage = 1.5f;
	public float CriticalDamageEmit = 0.05f;
	public float FarScaleSize = 0.8f;
	public float NextFloorRepairMagnif = 0.33333334f;
	public float ItemDropStartTime = 0.5f;
	public int SmallEmitMoney = 1000;
	public int NormalEmitMoney = 3000;
	public float MountAngleOffSet = 20f;
	public float MountTresureAngleOffSet = 45f;
	public float DyingAnimationPercent = 0.1f;       
	public float DeadWaitTime = 1.0f;
	public float BossChangeDefencePart = 0.3f;
	public float[] MultiComboAbility = new float[]{1.2f,1.4f,1.6f,1.8f,2.0f};
	public bool MultiHitSound;
	public float LocalMultiScale = 1.0f; // NOTE : 枠毎の演出倍率
	public int HitSoundNumber = 1;     // NOTE : ヒットサウンドの再生設定
	public float TreasureMultiScale = 0.9f;
	public float UseAbilityWaitTime; // NOTE : スキル実行までの待ち時間
	/// <summary>
	/// Appears twice in GetDamage: it scales the whole attacker-side product and also the second
	/// block subtraction.
	/// </summary>
	public float AttackCoefficient = 0.18f;
	/// <summary>
	/// Multiplied by the defender's _BLOCK for the first subtraction in GetDamage, so a block of
	/// 500 removes 10 points.
	/// </summary>
	public float DefenceCoefficient = 0.02f;
	/// <summary>
	/// Last factor of the Repair heal amount.
	/// </summary>
	public float RepairCoefficient = 1.0f;
	/// <summary>
	/// Adds Attacker._POWER * Attacker._Fluct * this before the result is floored at 1, so power
	/// 1000 with _Fluct 1 adds 100.
	/// </summary>
	public float FixedCompensation = 0.1f;
	public float FixMinusMulti = 0.1f;
	public float AttackToDamageWait = 0.3f;
	public float DeadFlySpeed = 0.25f;
	public float BoardDeadFlySpeed = 0.125f;
	public float UseAbilityStageBlind = 0.5f;
	public float BackAbilityStageLerp = 0.2f;
	public float AttributeAttackMulti = 1.1f;
	public float AttributeDefenseMulti = 1.1f;
	/// <summary>
	/// GetDamage uses AttributeMatch when BM_Common.AttributeMagnification returns 1,
	/// AttributeNotMatch when it returns -1, and 1 for any other value.
	/// </summary>
	public float AttributeMatch = 2;
	public float AttributeNotMatch = 0.5f;
	public int LineCutLength = 10;
	public float LineSpeed = 5;
	public float MaxMorale = 5;
	public float AddTurnMorale = 1;
	public float AddContinueMorale_iOS = 4;
	public float AddContinueMorale_Android;
	public float AddFrontBreakMorale;
	public float SubMyMonsterDeadMorale = 2;
	public float AddEndMorale;
	public float ViewMonsterNotDetailRot;
	/// <summary>
	/// Applied only to awakened attackers on the Mine team.
	/// </summary>
	public float AwakeningMultiPower = 1.5f;
	/// <summary>
	/// Added, not multiplied, into the defender's defence sum in GetDamage, and only for awakened
	/// Mine-team defenders.
	/// </summary>
	public float AwakeningMultiDefence = 1.5f;
	/// <summary>
	/// Repair uses this whenever the healed target is awakened, whatever its team.
	/// </summary>
	public float AwakeningMultiRepair = 1.5f;
	public float[] AddAttackEmitRarity = new float[]{10f,10f,20f,20f,30f,30f,30};
	public float AddAttackAttributeEmit = 100;
	public float AddAttackCutInSpeed = 180;
	public float AddAttackCutInWait = 0.25f;
	public float AddAttackFrameInSpeed = 7;
	public float AddAttackChainEndScale = 0.2f;

	// Used raid
	public int RaidInclementAP = 6;	// スタミナ回復単位(ポイント)
	
	/// <summary>
	/// 解放
	/// </summary>
	private void OnDestory()
	{
		MultiComboAbility = null;
		AddAttackEmitRarity = null;
	}
}
