/*
 * Plays out one monster ability as a timed sequence of visual and damage events. Initialize
 * collects target monsters from the ability's range offsets, picks camera points, and queues one
 * effect emit plus one damage emit per distinct effect time. Update then advances a clock each
 * frame and fires and removes every queued emit whose time has passed. All emits share the using
 * monster, and every damage emit shares the same target and magnification arrays. Initialize must
 * run before Update; it returns the latest damage time, or -1 when the ability has no effect
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static MasterMonsterData;

/* アビリティ処理クラス */
public class BattleQuestMonsterAbility
{
	/* 演出 発射情報 抽象クラス */
	abstract class Emit
	{
		public int _EffectID;
		public int _SE;
		public bool _End { get; private set; }

		public float _EmitTime;
		public BattleQuestMonster _UseMonster;
		public BattleQuestMonster _TargetMonster;

		/// <summary>
		/// Comparison that orders emits by ascending emit time and returns 0 only when the two
		/// times are exactly equal.
		/// </summary>
		public static int comp(Emit a, Emit b)
		{
			if ( a._EmitTime - b._EmitTime != 0 ){
				return a._EmitTime < b._EmitTime ? -1 : 1;
			}
			
			return 0;
		}

		/* 更新 */
		public virtual void Update(float time)
		{
			// The comparison is strict, so an emit at time 0 fires on the first Update where the
			// clock is above 0; _End is never reset afterwards.
			if ( _EmitTime < time ) _End = true;
		}
	}

	/* 演出 発射情報 エフェクト発射 */
	class EffectEmit : Emit
	{
		public override void Update(float time)
		{
			base.Update(time);
			
			if ( ! _End ) return;

			// The effect name is built from effect ID, evolution stage and element type: ID 7,
			// stage 2, type 3 gives "VFX_MON007_2_3". If that has no attach names, the "_1_1"
			// variant is tried, and if that is also empty no effect or sound plays.
			int evolution = _UseMonster._Status.data.evolution_stage;
			int elementId = _UseMonster._Status.data.type_id;
			
			string effectPath = string.Format("VFX_MON{0:D3}_{1:D1}_{2:D1}", _EffectID, evolution, elementId);
			string[] chNames = BM_Common.GetEffectAttachNames(effectPath).ToArray();

			if ( chNames.Length == 0 ){
				effectPath = string.Format("VFX_MON{0:D3}_1_1", _EffectID);
				chNames = BM_Common.GetEffectAttachNames(effectPath).ToArray();
				
				if ( chNames.Length == 0 ) return;
			}
			
			SingleObject<BattleEffectManager>.instance.AddEffect(effectPath, BM_Common.GetEffectTransTargets(chNames, _UseMonster, _TargetMonster), false);

			// _SE 5 gives "Sounds/SE/SE_MON000_05"; the sound plays only if that resource loads.
			string sePath = "Sounds/SE/SE_MON000_"+_SE.ToString("00");
			if ( Resources.Load(sePath) != null ){
				SystemAudio.PlaySe(sePath, SystemAudio.SeVolumeMax);
			}

			// The owner removes an ended emit in the same pass, so this body runs once per emit.
			_UseMonster = null;
		}
	};

	/* 演出 発射情報 ダメージ発射 */
	class DamageEmit : Emit
	{
		public int	_AbilityID = -1;
		public int	_Param_n;
		public float _Damage_m = 1f;
		public float _Buf_m = 1f;
		public float _Param_m = 1f;
		public bool  _UseCritical;
		
		public BattleQuestMonster[] _Targets;
		public float[] _Magnif;
		public e_AbilityPropertyType _PropType;

		public MasterRaidData.s_Ability[] _RaidAbility;

		public override void Update(float time)
		{
			base.Update(time);
			
			if ( ! _End ) return;

			int elementId = _UseMonster._Status.data.type_id;

			// For abilities not aimed at enemies, the camera, floor view, floor colour and UI are
			// restored as soon as the hit lands.
			if ( _UseMonster._UseAbilityTarget != e_AbilityTargetType.Enemy ){
				SingleObject<BattleQuestCamera>.instance.NextCameraPoint(0, Vector3.zero, Vector3.zero);
				SingleObject<BattleQuestFloor>.instance.ChangeFloorView(FloorView.Normal);
				SingleObject<BattleQuestFloor>.instance.SetColorLerp(1f, SingleObject<BattleQuestParameter>.instance.BackAbilityStageLerp);
				SingleObject<BattleUIEffectManager>.instance.SetUIDisp(true);
			}

			// One computer is reused for every target through ChangeDefender, and LastCall runs
			// after the loop even when there are no targets.
			DamageComputer comp = new AbilityDamageComputer(_UseMonster, null);
			comp.damage_m = _Damage_m;
			comp.buf = _Buf_m;
			
			if ( _Targets != null ){
				for( int i = 0; i < _Targets.Length; i++){
					if ( _Targets[i] == null ) continue;

					comp.ChangeDefender(_Targets[i]);
					comp.SetProperty(_PropType);

					comp.critical = _UseCritical && _UseMonster._isCritical;

					// Raid-specific values are looked up only for non-normal targets when raid
					// data exists, matching effect_type against the ability ID. When there is no
					// match, the index stays -1 and the master m and n are used.
					int abindex = _Targets[i]._RaidType == e_RaidType.Normal || _RaidAbility == null ? -1 :
							Array.FindIndex(_RaidAbility, ra => ra.effect_type == _AbilityID);
					
					comp.magnif = _Magnif[i];
					comp.m = abindex == -1 ? _Param_m : _RaidAbility[abindex].m;
					comp.n = abindex == -1 ? _Param_n : _RaidAbility[abindex].n;

					comp.DamageCompute();
					// m and n are read back after DamageCompute; both being zero marks a heal,
					// which uses a fixed effect and plays no damage motion.
					bool isHeal = comp.m == 0 && comp.n == 0;
					
					if (_UseMonster._UseAbilityTarget == e_AbilityTargetType.Enemy && !isHeal) _Targets[i].SetAnimation(MonsterMotion.DAMAGE);

					// ID 12 with type 4 gives "VFX_BTL012_1_4", with "VFX_BTL012_1_1" as fallback.
					// If neither exists, continue skips only this target's effect, because its
					// damage is already computed.
					string effectPath = string.Format("VFX_BTL{0:D3}_1_{1:D1}", _EffectID, elementId);
					if ( isHeal ) effectPath = "VFX_BTL043_1_1";

					string[] chNames = BM_Common.GetEffectAttachNames(effectPath).ToArray();

					if ( chNames.Length == 0 ){
						effectPath = string.Format("VFX_BTL{0:D3}_1_1", _EffectID);
						chNames = BM_Common.GetEffectAttachNames(effectPath).ToArray();
				
						if ( chNames.Length == 0 ) continue;
					}
					
					SingleObject<BattleEffectManager>.instance.AddEffect(effectPath, BM_Common.GetEffectTransTargets(chNames, _Targets[i], true), false);
				}
			}

			comp.LastCall();
			
			string sePath = "Sounds/SE/SE_MON000_"+_SE.ToString("00");
			if ( Resources.Load(sePath) != null ){
				SystemAudio.PlaySe(sePath, SystemAudio.SeVolumeMax);
			}

			_UseMonster = null;
		}
	}
	

	/* メンバ変数 */
	/* 経過時間 */
	private float _NowTime;

	/* カメラ変更開始時間 */
	private float _CameraChangeTime;
	/// <summary>
	/// Second camera ID, applied later by Update; 0 means nothing is pending.
	/// </summary>
	private int _CameraChangeID;
	
	/// <summary>
	/// True when the user is on the Enem team; it is passed to every camera call.
	/// </summary>
	private bool _Inverse;
	
	/* 発射リスト */
	private List<Emit> _Emitter = new List<Emit>();

	/// <summary>
	/// Stays empty outside raid battles; the same array is handed to every damage emit.
	/// </summary>
	private MasterRaidData.s_Ability[] _RaidAbilityDatas = new MasterRaidData.s_Ability[0];

	private Vector3 _CameraPoint = Vector3.zero;
	private Vector3 _CenterPoint = Vector3.zero;

	/* メンバ関数 */
	/* 初期化 */
	public float Initialize(BattleQuestMonster UseMonster, ref s_Ability AbilityData, Vector3 SelectPoint, Vector3 CameraPoint, Vector3 CenterPoint)
	{
		/* 経過時間 初期化 */
		_NowTime = 0f;

		_CameraPoint = CameraPoint;
		_CenterPoint = CenterPoint;
		
		s_Ability ability = AbilityData;
		
		BattleQuestManager manager = SingleObject<BattleQuestManager>.instance;
		List<BattleQuestMonster> targets = new List<BattleQuestMonster>();
		List<float> magnifs = new List<float>();

		BattleQuestMonster selecter = manager.GetLocationMonsters(SelectPoint);
		
		if ( manager._isRaidBattle ){
			_RaidAbilityDatas = manager._RaidContents.abilitys;
		}
		
		_Inverse = UseMonster._TeamID == e_TeamType.Enem;

		bool isRaidTarget = false;
		foreach ( var range in ability.range_data ){
			int locationid = range.position;
			
			// Correction is a percentage: 150 becomes 1.5.
			float elem = (float)range.correction*0.01f;

			Vector3? pos = BM_Common.AbilityLocation_PointOffSet(SelectPoint, locationid);
			if ( ! pos.HasValue ) continue;

			Vector3 targetPoint = pos.Value;
			// Offsets are mirrored to the side of the selected point by the sign of its x
			// coordinate.
			targetPoint.x *= Mathf.Sign(SelectPoint.x);
			
			BattleQuestMonster target = manager.GetLocationMonsters(targetPoint);
			if ( target == null ) continue;

			if ( target._RaidType != e_RaidType.Normal ) isRaidTarget = true;
			
			// A monster hit by several range entries is listed once, and the last entry's
			// magnification wins.
			int index = targets.IndexOf(target);
			if ( index == -1 ){
				targets.Add(target);
				magnifs.Add(elem);
			}else{
				magnifs[index] = elem;
			}
		}

		CameraSetting(ref ability, isRaidTarget);
		_CameraChangeTime = ability.camera_second;

		/* ダメージ発射用 特殊効果リスト抽出 */
		Dictionary<float, float> deflist = new Dictionary<float, float>();
		float lastDefTime = -1;
		
		foreach (var effect in ability.effect_data) {
			float time = effect.time;
			float correction = effect.correction;

			// Effect entries with the same time collapse into one key, keeping the last
			// correction. Each remaining key later becomes one damage emit.
			if ( deflist.ContainsKey(time) ){
				deflist[time] = correction;
			}else{
				deflist.Add(time, correction);
			}

			lastDefTime = Mathf.Max(lastDefTime, time);
		}
		
		EffectEmit eem = new EffectEmit();
		eem._EmitTime = ability.effect_start_time;
		eem._EffectID = ability.effect_number;
		eem._SE = ability.effect_se;

		eem._UseMonster = UseMonster;
		eem._TargetMonster = selecter;
		_Emitter.Add(eem);

		BattleQuestMonster[] targetAry = targets.ToArray();
		float[] magAry = magnifs.ToArray();
		
		// Critical hits are allowed only when there are at least two distinct damage times and the
		// user is not on the Enem team.
		bool plusCritical = deflist.Count > 1 && UseMonster._TeamID != e_TeamType.Enem;
		
		e_AbilityPropertyType ab_proty = (e_AbilityPropertyType)ability.effect_damage_type;
		manager.AllBlindMonster(true, targetAry);
		// This runs after the manager call, so the user's own flag ends up false whatever that
		// call set.
		UseMonster._Blind = false;
		
		foreach (float key in deflist.Keys){
			DamageEmit dem = new DamageEmit();
			dem._EmitTime = key;
			dem._AbilityID = ability.effect_id;
			dem._EffectID = ability.effect_hit_number;
			dem._SE = ability.effect_hit_se;
			
			dem._UseMonster = UseMonster;
			dem._Buf_m = UseMonster._LState._AbilityPlusBuf * UseMonster._Status.multi_ability;
			
			dem._Damage_m = deflist[key];
			dem._Param_m = ability.effect_m;
			dem._Param_n = (int)ability.effect_n;
			
			dem._UseCritical = plusCritical;

			dem._Targets = targetAry;
			dem._Magnif = magAry;
			// The damage property comes from the monster's ability_type, not from the ability's
			// effect_damage_type.
			dem._PropType = (e_AbilityPropertyType)UseMonster._Status.data.ability_type;
			
			dem._RaidAbility = _RaidAbilityDatas;
			
			_Emitter.Add(dem);
		}
		
		return lastDefTime;
	}

	private void CameraSetting( ref s_Ability ability, bool isRaidTarget )
	{
		int sel = 0;

		string camera1Val = ability.camera_1;
		string camera2Val = ability.camera_2;
		// A raid target replaces the first camera list with the raid camera angle and drops the
		// second list.
		if ( isRaidTarget ){
			var contents = SingleObject<BattleQuestManager>.instance._RaidContents;
			camera1Val = contents.status.camera_angle.ToString();
			camera2Val = String.Empty;
		}
		
		if ( !string.IsNullOrEmpty(camera1Val) ){
			string[] v1 = camera1Val.Split(',');

			// The integer Random.Range excludes its maximum, so sel falls in 0 to Length-2, or is
			// 0 when there is only one value. Int32.Parse throws on a non-numeric entry.
			sel = UnityEngine.Random.Range(0, v1.Length-1);
			SingleObject<BattleQuestCamera>.instance.NextCameraPoint(Int32.Parse(v1[sel]), _CameraPoint, _CenterPoint, _Inverse);
		}

		if ( !string.IsNullOrEmpty(camera2Val) && 0 <= sel ){
			string[] v2 = camera2Val.Split(',');

			// The second list reuses the first selection, clamped to its last entry: sel 2 with
			// two entries gives 1.
			sel = Mathf.Min(sel, v2.Length-1);
			_CameraChangeID = Int32.Parse(v2[sel]);
		}
	}
	
	/* 更新 */
	public void Update()
	{
		_NowTime += Time.deltaTime;

		// The clock is scaled by the attack speed: with camera_second 1.0 and a multiplier of 2,
		// the switch happens after 0.5 seconds. Resetting the ID makes it happen once.
		if ( _CameraChangeID != 0 && _CameraChangeTime < _NowTime*SingleObject<BattleQuestParameter>.instance.AttackAnimMultiSpeed ) {
			SingleObject<BattleQuestCamera>.instance.NextCameraPoint(_CameraChangeID, _CameraPoint, _CenterPoint, _Inverse);
			_CameraChangeID = 0;
		}
		
		if ( _Emitter.Count == 0 ) return;

		// Iterating backwards keeps RemoveAt from skipping entries; it also means damage emits
		// update before the effect emit within the same frame.
		for( int i = _Emitter.Count-1; 0<=i; i-- ){
			_Emitter[i].Update(_NowTime);
			if ( _Emitter[i]._End ) _Emitter.RemoveAt(i);
		}
	}

	/* 効果対象の触れ幅 */
	private static readonly e_AbilityPropertyType[] c_Friend_Use_Target = new e_AbilityPropertyType[] {
		e_AbilityPropertyType.Repair,
		e_AbilityPropertyType.AttackUpS,
		e_AbilityPropertyType.DamageCutS,
	};

	private static readonly e_AbilityPropertyType[] c_Mine_Use_Target = new e_AbilityPropertyType[] {
		e_AbilityPropertyType.DamageCutM,
		e_AbilityPropertyType.AttackUpM,
		e_AbilityPropertyType.StackPow,
		e_AbilityPropertyType.MoraleUp,
	};

	/// <summary>
	/// The Friend list is checked first, and any type in neither list counts as Enemy: Repair gives
	/// Friend and MoraleUp gives Mine.
	/// </summary>
	public static e_AbilityTargetType GetTargetID( e_AbilityPropertyType type )
	{
		if ( Array.IndexOf(c_Friend_Use_Target, type) != -1 ) return e_AbilityTargetType.Friend;
		if ( Array.IndexOf(c_Mine_Use_Target, type) != -1 ) return e_AbilityTargetType.Mine;
		return e_AbilityTargetType.Enemy;
	}
	
	/* イニシアティブ権 取れるアビリティ */
	private static readonly e_AbilityPropertyType[] c_Enemy_Initiative = new e_AbilityPropertyType[] {
		e_AbilityPropertyType.Repair,
		e_AbilityPropertyType.AttackUpM,
		e_AbilityPropertyType.AttackUpS,
		e_AbilityPropertyType.DamageCutM,
		e_AbilityPropertyType.DamageCutS,
		e_AbilityPropertyType.DefenceDown,
		e_AbilityPropertyType.TurnStop,
		e_AbilityPropertyType.WeaponDown,
		e_AbilityPropertyType.StackPow,
	};

	/* モラール 回復アビリティ */
	private static readonly e_AbilityPropertyType[] c_Mine_MoraleLess = {
		e_AbilityPropertyType.MoraleUp,
	};
	
	public static bool isInitiativeAbility( e_AbilityPropertyType type )
	{
		return Array.IndexOf(c_Enemy_Initiative, type) != -1;
	}

	public static bool isMoraleLessAbility( e_AbilityPropertyType type )
	{
		return Array.IndexOf(c_Mine_MoraleLess, type) != -1;
	}
}
