/*
 * Runs one battle-quest monster: derived combat stats, attacks, ability use, death, revive,
 * awakening swaps, leader-skill buffs and status-effect visuals. Most actions build an
 * ArrangeEvent, modify the same variable for each following step, and pass it to AddEvent from the
 * base class, so a change of stance is a queue of steps rather than an immediate change. The
 * monster shares state with the battle manager (_Manager): gauges, morale, turn flow through
 * AttackNext, and the ability callback dictionaries. Initialize must run after _Status is
 * assigned, because most stat properties read it without null checks. AbilityState holds the
 * turn-counted buffs, which are serialized for restarts. LeaderState holds the leader-skill
 * multipliers that feed the HP limit, speed and critical chance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
public class BattleQuestMonster:BattleQuestArrangeBase{
	/// <summary>
	/// Offset used to push a dead or swapped-out monster off screen. Non-billboard deaths move by
	/// (∓10, 10, 0). Restart and instant kills only raise y to 10.
	/// </summary>
	public const int DeadUpPoint=10;//死亡時プラス地点
	/// <summary>
	/// The {0} placeholder is filled with 1 for the awakening burst effect, and with
	/// evolution_stage+1 for the looping awakening effect.
	/// </summary>
	public const string AwakeEffect="VFX_BTL036_{0}_1";//覚醒エフェクト
	/// <summary>
	/// Written only by UpdateHPLimit. _LIFE clamps current HP to this value, so HP above the cap is
	/// hidden until the limit is recalculated.
	/// </summary>
	private int _NowHPLimit;//レイド時のHP上限値の入れ替え用
	public e_TeamType _TeamID;//モンスターの所属チーム

	/// <summary>
	/// Layer given to state and awakening effects. onBlind switches it between "3d" and
	/// "MoraleLayer" so those effects follow the model's blind state.
	/// </summary>
	public int _nowLayer;
	/// <summary>
	/// When true, the next SetAnimation re-adds every clip through ResetAnimation. SetAnimation
	/// then clears the flag, so re-registration happens once per request.
	/// </summary>
	public bool _ResetAnimationSet;//アニメーションの再登録をするか

	private BattleQuestMonsterAbility _Ability=new BattleQuestMonsterAbility();
	private BattleQuestLine _TargetLine=new BattleQuestLine();
	private Xffect _DamageEffect;
	/// <summary>
	/// Damage variation multiplier. ChangeFluctParameter rerolls it into the range [0.95, 1.05).
	/// </summary>
	public float _Fluct=1.0f;
	/// <summary>
	/// Most properties here dereference this without checking for null. SetAnimation is the only
	/// member that tolerates null; it returns -1.
	/// </summary>
	public ManagerStatusProxy _Status;
	/// <summary>
	/// Replaced wholesale by the saved state when Initialize finds restart data for this monster.
	/// </summary>
	public AbilityState _State=new AbilityState();//バフ・デバフ状態
	/// <summary>
	/// AwakeningEvolutionChange assigns this instance to the upgraded monster, so after a swap both
	/// monsters refer to the same leader state.
	/// </summary>
	public LeaderState _LState=new LeaderState();//リーダースキル状態

	/// <summary>
	/// The looping idle or dying state queued behind the last one-shot motion. SetAnimation
	/// switches it to Once when the same one-shot motion is requested again while it is still
	/// playing.
	/// </summary>
	protected AnimationState _LastQueueAnimState;//キューに積んだ待機アニメーション
	/// <summary>
	/// Called with the gauge cost when an ability fires, and with the full ability_interval when a
	/// monster with a pending ability dies. When null, no gauge change is made.
	/// </summary>
	protected DecrementData _UseAbilityDecFunc;//アビリティゲージの減算関数
	public bool _LeaderFrameView;//リーダー枠の表示
	private bool _isFantastic;//喜びモーション中か
	/// <summary>
	/// Created fresh by ResetState. StateEffectUpdate advances it at most one step per frame, and
	/// only while no state effect object exists.
	/// </summary>
	private IEnumerator _StateEmitRout;//ステートエフェクトの出し分け用ルーチン
	private Xffect _AwakeningEmitEffect;//覚醒発生エフェクト
	private Xffect _AwakeningEffect;//覚醒中のループエフェクト
	private Xffect _ActionEmitEffect;//行動エフェクト

	public float _POWER{get{return _Status.monster_attack_value;}}//計算後のバトルステータスアクセス用ショートサーキット
	public float _BLOCK{get{return _Status.monster_defense_value;}}//計算後のバトルステータスアクセス用ショートサーキット
	/// <summary>
	/// Master-data speed plus the additive speed bonus from leader skills.
	/// </summary>
	public float _SPEED{get{return _Status.data.speed+_LState._AddSpeed;}}//計算後のバトルステータスアクセス用ショートサーキット
	/// <summary>
	/// Current HP clamped to [0, _LIMIT]. For example, stored HP 1200 with limit 1000 reads 1000,
	/// and negative HP reads 0.
	/// </summary>
	public int _LIFE{get{return Mathf.Clamp(_Status.monster_hp_value,0,_LIMIT);}}//計算後のバトルステータスアクセス用ショートサーキット(途中でHPが入れ替わってしまうため特殊操作)
	public int _LIMIT{get{return _NowHPLimit;}}//計算後のバトルステータスアクセス用ショートサーキット(途中でHPが入れ替わってしまうため特殊操作)
	/// <summary>
	/// Example: with DyingAnimationPercent 0.3 and limit 1000, the monster is dying at 300 HP or
	/// less. A dead monster at 0 HP also counts as dying.
	/// </summary>
	public bool _isDying{get{return _LIFE<=(int)(SingleObject<BattleQuestParameter>.instance.DyingAnimationPercent*_LIMIT);}}//死にそうか
	public bool _isAlive{get{return _LIFE>0;}}//現在のHPから生きているか確かめる
	public bool _isRestart{get; private set;}//再開時か

	/// <summary>
	/// The bonus applies when the absolute x of the stand point is within formation_line. For
	/// example, x = -2 with a line of 2 gets LocationIDMultiPower; x = -3 gets 1.0.
	/// </summary>
	public float _LocationMultiPower{get{
			return Mathf.Abs(_StandPoint.x)<=_Status.data.formation_line?SingleObject<BattleQuestParameter>.instance.LocationIDMultiPower:1.0f;
		}}//場所ボーナスがあるか
	/// <summary>
	/// A new random roll on every read, so two reads can disagree. Attack reads it once and stores
	/// the result in the damage computer.
	/// </summary>
	public bool _isCritical{get{
			return Random.value<(SingleObject<BattleQuestParameter>.instance.CriticalDamageEmit+_LState._AddCritical);
		}}//クリティカルが発生するかどうか


	/// <summary>
	/// Filled in Initialize from attack_id. Attack refuses to run while this has no value.
	/// </summary>
	public System.Nullable<MasterMonsterData.s_Attack> _AttackData{get;private set;}//計算後のバトルステータスアクセス用ショートサーキット
	public System.Nullable<MasterMonsterData.s_Ability> _AbilityData{get;private set;}//計算後のバトルステータスアクセス用ショートサーキット

	public MasterMonsterData.s_Ability _debugAbility{set{}}
	public int _DEBUG_LIMIT{set{}}
	public e_AbilityTargetType _debugUseAbilityTarget{set{}}


	/// <summary>
	/// Set only through ChangeTarget. Initialize and OnDestroy clear it to null.
	/// </summary>
	public BattleQuestMonster _Target{get;private set;}//ターゲット
	/// <summary>
	/// Combined by XOR with the team in UseAbility to decide which side of the field a tapped point
	/// refers to.
	/// </summary>
	public e_AbilityTargetType _UseAbilityTarget{get;protected set;}//モンスターがアビリティを何処に使うか
	public e_MemberRankType _Rank{get;protected set;}//モンスターの位置付け(リーダー、通常、レイド)
	public e_RaidType _RaidType{get;protected set;}//モンスターのレイドタイプ

	public int _DropRarity{get;private set;}//ドロップアイテムのレアリティ
	public float _MultiFieldPower{get;private set;}//フィールドによる攻撃補正
	public float _MultiFieldBlock{get;private set;}//フィールドによる防御補正
	public float _MultiFieldRepair{get;private set;}//フィールドによる回復補正
	/// <summary>
	/// Returns 1.0 while no line-attack turns remain, otherwise the stored _LineAttack multiplier.
	/// </summary>
	public float _MultiLinePower{get{return _State._LineCount!=0?_State._LineAttack:1.0f;}}//横列攻撃の使用中か判断、現状値を算出する

	public Xffect _StateEffect{get;protected set;}//ステータスを通知するエフェクト表示用

	/// <summary>
	/// Location id of the point chosen for a pending ability. It is cleared on cancel and once the
	/// ability's follow-up steps are queued, and restored from restart data.
	/// </summary>
	public int _UseAbilityPoint{get;private set;}//アビリティポインター

	/// <summary>
	/// Set only inside AwakeningEvolutionChange, on the monster that is swapped in.
	/// </summary>
	public bool _Awakening{get;private set;}//覚醒するかどうか

	/// <summary>
	/// Random value in [0, 100), rerolled after each attack by ChangeFluctParameter. It is compared
	/// against percentage thresholds in _isAddAttack; exactly 0 disables the follow-up attack.
	/// </summary>
	public float _AddAttackSelect{get;private set;}//追撃発生を決める値
	public bool _isInitiativeAbility{get;private set;}//自発的かどうか
	public bool _isMorareLessAbility{get;private set;}//士気がMaxの時のみ使用できないかどうか

	public bool _isAddAttack{get{
		if(_Manager._SceneManager.m_TutorialFlag){return false;}//チュートリアル時:不可
		if(_TeamID!=e_TeamType.Mine){return false;}//敵は不可
		if(!_isDying){return false;}//死にかけでは無いので不可
		if(_AddAttackSelect==0){return false;}//追撃の確率が0なので不可
		if(_Manager.isQuestEndFloorCheck()){return false;}//クエストクリアー時:不可
		// Requires at least one other living mine-side monster whose rank is not Normal; otherwise
		// no follow-up attack.
		if(_Manager._MineMonsters.Where(m=>m!=null&&m._Rank!=e_MemberRankType.Normal&&m!=this&&m._isAlive).Count()==0){return false;}//自分モンスターが自分以外に存在しないので不可
		// When a target exists and the attribute magnification between the two type ids is exactly
		// 1, the attribute threshold is used. Every other case uses the rarity table.
		if(_Target&&BM_Common.AttributeMagnification(_Status.data.type_id,_Target._Status.data.type_id)==1){//属性不利の時
			return _AddAttackSelect<=SingleObject<BattleQuestParameter>.instance.AddAttackAttributeEmit;//追加攻撃パラメーター属性発生
		}else{
			// The rarity index is clamped into the table. For example, rarity 7 with a five-entry
			// table uses entry 4, and a roll of 12.5 succeeds when that entry is 12.5 or more.
			int rarityIndex=Mathf.Clamp(_Status.data.rarity,0,SingleObject<BattleQuestParameter>.instance.AddAttackEmitRarity.Length-1);
			return _AddAttackSelect<=SingleObject<BattleQuestParameter>.instance.AddAttackEmitRarity[rarityIndex];//追加攻撃パラメーターレアリティ発生
		}
	}}//追撃が可能かどうか
	public bool _isUseAbility{get{
			// Checks run in order: no ability data, already used this turn, stopped, or (mine side
			// only) no living player all refuse.
			if(!_AbilityData.HasValue){return false;}//アビリティデータが無いため不可
			if(_State._UseAbility){return false;}//使用中のため不可
			if(_State._StopTurn>0){return false;}//行動停止中のため不可
			if(_TeamID==e_TeamType.Mine){//自チームのみ
				if(_Manager._PlayerData==null||!_Manager._PlayerData._isAlive){return false;}//プレイヤーが不在の為不可
			}
			// Parts skip the morale and gauge checks entirely.
			if(_RaidType==e_RaidType.Parts){return true;}//パーツは短絡
			// An ability flagged as morale-reducing cannot be used while morale is at MaxMorale.
			if(_isMorareLessAbility&&_Manager._Morale>=SingleObject<BattleQuestParameter>.instance.MaxMorale){return false;}//士気が最大値で士気の減るアビリティの場合使用不可
			// Each team compares against its own gauge. For example, an interval of 30 with a
			// gauge of 25 returns false.
			return _TeamID==e_TeamType.Mine?_Status.ability_interval<=_Manager._NowAbilityGauge:_Status.ability_interval<=_Manager._NowEmAbilityGauge;//ゲージが足りているか
		}}//アビリティを使用できるか
	/// <summary>
	/// Converts the stand point to a location id and looks up the matching position entry. It
	/// returns null when formation data, its position list, or a matching entry is missing.
	/// </summary>
	public System.Nullable<MasterFormationData.s_Position> _NullFormationPosition{get{//立ち位置タイプ取得ショートサーキット
		//アビリティが無いか、アビリティの配置データが無い時はnullを返す
		if(_FormationData==null){return null;}
		if(_FormationData.m_Position==null){return null;}
		int nowLocation=BM_Common.Vector3_ToLocationID(_StandPoint);
		int index=_FormationData.m_Position.FindIndex(obj=>{return obj.position==nowLocation;});
		//立ち位置がない場合もnullを返す
		if(index==-1){return null;}
		return _FormationData.m_Position[index];
	}}//モンスターの現在の立ち位置の属性を取得する
	/// <summary>
	/// Each formation multiplier returns 1 when there is no position entry, otherwise delegates to
	/// BM_Common with the entry passed by ref.
	/// </summary>
	public float _FormationAttackMulti{get{
		System.Nullable<MasterFormationData.s_Position> posobj=_NullFormationPosition;
		if(!posobj.HasValue){return 1f;}
		MasterFormationData.s_Position pos=posobj.Value;
		return BM_Common.GetFormationAttack(_Status,_FormationData,ref pos);
	}}//立ち位置補正を掛けた攻撃力を取得
	public float _FormationDefenceMulti{get{
		System.Nullable<MasterFormationData.s_Position> posobj=_NullFormationPosition;
		if(!posobj.HasValue){return 1f;}
		MasterFormationData.s_Position pos=posobj.Value;
		return BM_Common.GetFormationDefense(_Status,_FormationData,ref pos);
	}}//立ち位置補正を掛けた防御力を取得
	public float _FormationRepairMulti{get{
		System.Nullable<MasterFormationData.s_Position> posobj=_NullFormationPosition;
		if(!posobj.HasValue){return 1f;}
		MasterFormationData.s_Position pos=posobj.Value;
		return BM_Common.GetFormationRepair(_Status,_FormationData,ref pos);
	}}//立ち位置補正を掛けた回復力を取得
	/// <summary>
	/// Gives formation_type_count only when the monster's formation id matches the loaded formation
	/// and formation_type is 1. The defense and repair variants below require types 2 and 3; every
	/// other case yields 1.0.
	/// </summary>
	public float _BackStatusPower{get{
		if(_FormationData==null){return 1.0f;}//後方ステータス上昇用配置データがない
		if(_Status.data.formation_id!=_FormationData.m_Formation.id){return 1.0f;}//モンスターの配置と合致しない
		if(_Status.data.formation_type!=1/*中衛*/){return 1.0f;}//中衛ではない
		return _FormationData.m_Formation.id==_Status.data.formation_id?_Status.data.formation_type_count:1.0f;
	}}//後方ステータスアップ用地点による攻撃力スキル効果の取得
	public float _BackStatusDefense{get{
		if(_FormationData==null){return 1.0f;}//後方ステータス上昇用配置データがない
		if(_Status.data.formation_id!=_FormationData.m_Formation.id){return 1.0f;}//モンスターの配置と合致しない
		if(_Status.data.formation_type!=2/*後衛*/){return 1.0f;}//後衛ではない
		return _FormationData.m_Formation.id==_Status.data.formation_id?_Status.data.formation_type_count:1.0f;
	}}//後方ステータスアップ用地点による防御力スキル効果の取得
	public float _BackStatusRepair{get{
		if(_FormationData==null){return 1.0f;}//後方ステータス上昇用配置データがない
		if(_Status.data.formation_id!=_FormationData.m_Formation.id){return 1.0f;}//モンスターの配置と合致しない
		if(_Status.data.formation_type!=3/*回復配置*/){return 1.0f;}//回復配置ではない
		return _FormationData.m_Formation.id==_Status.data.formation_id?_Status.data.formation_type_count:1.0f;
	}}//後方ステータスアップ用地点による回復力スキル効果の取得

	/// <summary>
	/// Motions listed here get WrapMode.Loop in SetAnimation and, unless they are also in
	/// c_FirstLoopAnim, a random start phase.
	/// </summary>
	protected readonly MonsterMotion[] c_LoopAnim={
		MonsterMotion.STAND,
		MonsterMotion.DYING,
		MonsterMotion.WALK,
		MonsterMotion.BACK,
		MonsterMotion.DEAD_FLY,
		MonsterMotion.HOLD_UP_LOOP
	};//ループアニメーションになるかならないかの判定用
	/// <summary>
	/// Motions listed here play at AttackAnimMultiSpeed instead of normal speed.
	/// </summary>
	protected readonly MonsterMotion[] c_MultiAnim={
		MonsterMotion.ATTACK,
		MonsterMotion.S_ATTACK
	};//連続再生アニメーションになるかならないかの判定用
	/// <summary>
	/// Looping motions that always start from their current time, skipping the random phase offset.
	/// </summary>
	protected readonly MonsterMotion[] c_FirstLoopAnim={
		MonsterMotion.DEAD_FLY,
	};//位相がズレないアニメーション判定用
	/// <summary>
	/// The layer is set before base.Awake runs. The STAND request here returns -1 without playing
	/// anything if _Status is not yet assigned.
	/// </summary>
	protected override void Awake(){
		_nowLayer=LayerMask.NameToLayer("3d");
		base.Awake();
		_RaidType=e_RaidType.Monster;
		SetAnimation(MonsterMotion.STAND);
	}
	/// <summary>
	/// Picks the attribute texture whose name, read from character index 8 on, equals the attribute
	/// file id followed by "_BM_00". For example, id 3 matches a name whose tail is "3_BM_00". If
	/// no texture matches, the texture is left unchanged.
	/// </summary>
	protected override void Start() {
		base.Start();
		//属性テクスチャ処理
		if(_Setting!=null&&_Status!=null){
			int atrID=BM_Common.ConvertAttributeFileID(_Status.data.type_id);
			int texID=_Setting.Attributes.FindIndex(obj=>{
				return obj.name.Substring(8)==atrID+"_BM_00";
			});
			if(texID!=-1){ChangeTexture(_Setting.Attributes[texID]);}
		}
	}
	/// <summary>
	/// Order matters. Base setup runs first. Buffs are reset, and the leader state is bound to this
	/// monster and reset to neutral, before UpdateHPLimit reads _MultiHP. Restart data, when
	/// matched, then overrides the freshly filled HP and state.
	/// </summary>
	public override void Initialize ()	{//初期化処理
		base.Initialize();//ベースの初期化を行う

		// Clears any target left over from a previous use of this object.
		ChangeTarget(null);
		//各メンバーの初期化処理ここから
		_TeamID=BattleQuestArrangeBase.g_InitParams._Team;//モンスターのユーザーを設定
		
		_Rank=e_MemberRankType.Normal;//通常のモンスターとして使う
		// Friend or awakened monsters become Leader rank. Non-Normal rank disables the per-monster
		// repair methods and is required of the partner in _isAddAttack.
		if(_Status.friend_flag||_Status.awakening){//フレンドリーダーか、突然変異モンスターの時
			_Rank=e_MemberRankType.Leader;//リーダーのエフェクトを表示するため
		}

		//アビリティの性質を個別で取得
		e_AbilityPropertyType ability=(e_AbilityPropertyType)_Status.data.ability_type;
		_UseAbilityTarget=BattleQuestMonsterAbility.GetTargetID(ability);
		_isInitiativeAbility=BattleQuestMonsterAbility.isInitiativeAbility(ability);
		_isMorareLessAbility=BattleQuestMonsterAbility.isMoraleLessAbility(ability);
		//モンスターがビルボードである場合
		_isBillBoard=_Status.data.resource_id==79;
		_BillBoardInverse=_TeamID==e_TeamType.Mine;

		// Field bonuses apply only when the field type equals the monster's field_type; otherwise
		// all three multipliers are 1.0.
		bool isFieldI=_Manager._FieldData.type==_Status.data.field_type;
		//便利なためにマスターデータをコピー
		MasterMonsterData master=_Manager._Master;
		//モンスターの状態初期化
		ResetState();
		_LState.UseParent(this);
		_LState.Reset();

		_UseAbilityPoint=0;
		//フィールド補正を算出
		_MultiFieldPower=isFieldI?_Manager._FieldData.attack_effect:1.0f;
		_MultiFieldBlock=isFieldI?_Manager._FieldData.defense_effect:1.0f;
		_MultiFieldRepair=isFieldI?_Manager._FieldData.cure_effect:1.0f;

		//攻撃データを読み込む
		_AttackData=master.m_GetAttackData(_Status.data.attack_id);

		ChangeFluctParameter();

		//maxHPが不正値の時一の位で補正を使用する
		if(_Status.monster_max_hp_value<0){
			_Status.monster_max_hp_value=1;
		}
		// Example: max HP 800 with _MultiHP 1.0 gives a limit of 800. A Monster raid type then
		// starts at 800 HP.
		UpdateHPLimit();

		if(_RaidType==e_RaidType.Monster){
			_Status.monster_hp_value=_LIMIT;
		}
		_isRestart=false;
		// A saved monster matches only if its user monster id, monster id and first formation
		// position all agree; a null position list never matches. A match restores HP, buffs, the
		// follow-up roll and the ability point. DeadFly(true) then parks it off screen if it is
		// dead.
		if(BattleQuestManager._RestartQuestData!=null){
			int index=BattleQuestManager._RestartMonsters.FindIndex(obj=>{
				if(obj.user_monster_id!=_Status.user_monster_id){return false;}
				if(obj.monster_id!=_Status.data.id){return false;}
				if(obj.positions==null||obj.positions[0]!=_Status.FormationPositions[0]){return false;}
				return true;
			});
			//タイムアウト復帰は指定したポジションに同じIDのモンスターがあればそっちを採用する
			if(index!=-1){
				ModelUserQuestMonster.s_UserQuestMonster data=BattleQuestManager._RestartMonsters[index];
				_Status.monster_hp_value=data.current_hp;
				this._State=data.state;
				_AddAttackSelect=data.add_attack_select;
				_UseAbilityPoint=data.ability_select_point;
				_isRestart=true;
				DeadFly(true);//死んでいる場合の補正を掛ける
			}
			// The stand motion is applied whether or not a saved entry matched, and living
			// monsters snap straight to their stand point.
			SetAnimation(MonsterMotion.STAND);//生存しているノーマルモンスターのみ立ち状態に補正
			if(_isAlive){
				_LocalPosition=_StandPoint;//再開ではtransformの座標を移動させる
			}
		}

		// With ability_id 0, _AbilityData stays empty, so _isUseAbility is false for this monster.
		if(_Status.data.ability_id!=0){//アビリティがゼロでない場合のみ取得、
			_AbilityData=master.m_GetAbilityData(_Status.data.ability_id,_Status.data.evolution_stage);
		}
		// Only enemies get a drop rarity: the item's rarity, or a crystal file id derived from the
		// drop monster's rarity. Other drop types leave it at 0.
		if(_TeamID==e_TeamType.Enem){
			switch (_Status.item_drop_type) {
			case e_DropType.Item:
				ManagerItemStatusProxy item=new ManagerItemStatusProxy(_Status.data.drop_item_id);
				_DropRarity=item.item_rarity;
				break;
			case e_DropType.Monster:
				_DropRarity=BM_Common.GetMonsterRarityCrystalFileID(_Manager._Master.m_GetRarity(_Status.data.drop_monster_id));
				break;
			}
		}
		//覚醒して、突然変異モンスターの時
		if(_Status.awakening&&!_Status.leader_flag){
			//ポジションをゼロに移動して待機してもらう
			_Trans.localPosition=Vector3.zero;
			_LocalPosition=Vector3.zero;
			_StandPoint=Vector3.zero;
			_GlobalPosition=true;
			SetLocalRotation(0,true);
			RootClear(true);//待機をさせて疑似位置(stand)の地点に待たせる
		}
		//各メンバーの初期化処理ここまで
	}
	/// <summary>
	/// Recreating the iterator restarts the state-effect cycle from its first check.
	/// </summary>
	public void ResetState(){//バフ状態の初期化
		_State.Reset();
		_LState.ActiveReset();
		_StateEmitRout=StateRout();
	}
	public void Revive(){Revive(false);}
	/// <summary>
	/// Does nothing while alive. Enemy HP is set at once, to 1 or to the limit. Mine-side HP is
	/// only set in the last step's callback, so the monster stays dead while walking back in. Parts
	/// get their new stand point but no movement steps.
	/// </summary>
	public virtual void Revive(bool max_life){//蘇生
		if(_isAlive){return;}
		bool isMineTeam=_TeamID==e_TeamType.Mine;//味方のチーム
		if(!isMineTeam){//味方以外の時
			//最大HPにする場合は敵レイドモンスターを最大HPで回復させる
			_Status.monster_hp_value=max_life?_LIMIT:1;
		}
		_GlobalPosition=false;//回転を初期の値に補正
		SetLocalRotation(_MountRot*(isMineTeam?1.0f:-1.0f),false);
		//蘇生モンスター配置変更と蘇生後に変更するポジション地点の取得↓
		int locationPosition=isMineTeam?_Manager._NowLocationID:_Manager._NowEnemLocationID;
		// The stand point comes from the formation position for the team's current location id.
		// Mine-side x is mirrored negative.
		_StandPoint=BM_Common.LocationID_ToVector3(_Status.FormationPositions[locationPosition]);
		if(isMineTeam){//味方モンスターならXを反転
			Vector3 v3=_StandPoint;
			v3.x=v3.x*-1.0f;
			_StandPoint=v3;
		}
		//蘇生モンスター配置変更と蘇生後に変更するポジション地点の取得↑

		//レイド敵モンスター専用の短絡
		if(_RaidType==e_RaidType.Parts){return;}
		//画面奥から出てくるモーションの動き方
		ArrangeEvent endEvent=new ArrangeEvent();
		//停止位置ラインから出てくるまでの移動
		endEvent._endPoint=_StandPoint+Vector3.right*(float)(isMineTeam?-1:1)*BattleQuestFloor.c_WidthChip;
		endEvent._velocity=-1.0f;
		endEvent._endAngle=_MountRot*(isMineTeam?1.0f:-1.0f);
		AddEvent(endEvent);
		//停止位置に居るモンスターの後ろに配置する
		endEvent._endPoint=_StandPoint;
		endEvent._velocity=SingleObject<BattleQuestParameter>.instance.ReviveSpeed;
		endEvent._endCall=()=>{
			_Status.monster_hp_value=max_life?_LIMIT:1;//HPを蘇生させる
		};
		AddEvent(endEvent);
	}
	public void ChangeFluctParameter(){//値を変動させる
		// Example: Random.value 0.37 gives 37.
		_AddAttackSelect=Random.value*100;//追加攻撃値判定値だけど乱数を100倍にした値で使っている
		// Random.value 0.5 gives 1.0; the range is [0.95, 1.05).
		_Fluct=0.95f+(Random.value)*0.1f;//ダメージの変動倍率
	}
	/// <summary>
	/// Example: max HP 1000 × _MultiHP 1.2 gives a limit of 1200, truncated to int. It is called
	/// after leader buffs, after each turn, and on swaps.
	/// </summary>
	public void UpdateHPLimit(){//HPリミットの更新
		_NowHPLimit=(int)(_Status.monster_max_hp_value*_LState._MultiHP);
	}
	/// <summary>
	/// Queues a single step back to the stand point, keeping the current rotation.
	/// </summary>
	public void ResetStandMotion(){ //ターン終了時に現在位置に移動する
		ArrangeEvent endEvent=new ArrangeEvent();
		endEvent._endPoint=_StandPoint;
		endEvent._endAngle=_Rotate;
		AddEvent(endEvent);
	}
	/// <summary>
	/// Only Normal-rank monsters trigger the manager-wide end-of-turn regeneration.
	/// </summary>
	public virtual void TurnEndRepairMonster(){//ターンの終わりにモンスターリザレクト&蘇生
		if(_Rank!=e_MemberRankType.Normal){return;}//モンスター以外はnull
		_Manager.AllTurnRegenerationMonsters();
	}
	/// <summary>
	/// Queues one step that waits for isMonsterAllAliveCheck and then heals every mine-side
	/// monster. The sound and the effect-name lookups run once, before the loop.
	/// </summary>
	public virtual void NextFloorRepairMonster(){//フロア移動後の個人回復
		if(_Rank!=e_MemberRankType.Normal){return;}//モンスター以外はnull
		ArrangeEvent endEvent=new ArrangeEvent();
		endEvent._startFunc=()=>{return _Manager.isMonsterAllAliveCheck();};
		endEvent._endPoint=_StandPoint;
		endEvent._moveMotion=MonsterMotion.STAND;
		endEvent._endMotion=MonsterMotion.S_ATTACK;
		endEvent._endAngle=_MountRot;
		endEvent._endCall=()=>{			
			string effectName="VFX_BTL011_1_1";
			string[] array=BM_Common.GetEffectAttachNamesArray(effectName);
			SystemAudio.PlaySe("Sounds/SE/SE_MON000_08");
			foreach(BattleQuestMonster monster in _Manager._MineMonsters){
				if(monster==null){continue;}
				//フロアクリアー後の個人回復。モンスターの回復力を取得して上限値を決めている
				int prev=(int)(monster._LIMIT*SingleObject<BattleQuestParameter>.instance.NextFloorRepairMagnif);
				int heal=Mathf.Min(prev,monster._LIMIT-monster._LIFE);
				monster._Status.monster_hp_value+=heal;
				monster._State._UseAbility=false;//ジェネスの使用、他アビリティ使用カウントの最大値までの回復力を取得
				monster.ResetState();
				// Only monsters without leader regeneration are walked back to their stand point
				// here.
				if(monster._LState._Regene==0){monster.ResetStandMotion();}//デッドモーション以外の場合はstandで動く
				SingleObject<NGUIDamageEvent>.instance.m_CreateDamageEvent(-prev,-heal,monster,false);
				if(array.Length==0){continue;}
				SingleObject<BattleEffectManager>.instance.AddEffect(effectName,BM_Common.GetEffectTransTargets(array,monster),true);//回復完了エフェクト
			}
			_Manager.AllRegenerationMonsters();
			//足止め
			effectName="VFX_MON000_1_1";
			array=BM_Common.GetEffectAttachNamesArray(effectName);
			// The closing effect on this monster is skipped when it has no attach points.
			if(array.Length==0){return;}
			SingleObject<BattleEffectManager>.instance.AddEffect(effectName,BM_Common.GetEffectTransTargets(array,this),true);
		};
		AddEvent(endEvent);
	}
	/// <summary>
	/// Returns true when attack, defense or max HP falls outside the bounds for this monster id.
	/// Built-in fallback bounds are used when the id is 0 or missing from the array.
	/// </summary>
	public bool CheatCheck(MasterMonsterData.s_StatusLite[] c_statusArray){//パラメーターの数値改ざんチェック
		int index=System.Array.FindIndex(c_statusArray,s=>{
			return s.id==_Status.data.id;
		});
		MasterMonsterData.s_StatusLite data=index==-1?new MasterMonsterData.s_StatusLite():c_statusArray[index];
		if(_Status.data.id==0||index==-1){
			data.max_hp=9945;
			data.min_hp=0;
			data.max_attack=9986;
			data.min_attack=0;
			data.max_defense=9834;
			data.min_defense=0;
		}
		//攻撃力
		if(_Status.monster_attack_value!=Mathf.Clamp(_Status.monster_attack_value,data.min_attack,data.max_attack)){return true;}
		//防御力
		if(_Status.monster_defense_value!=Mathf.Clamp(_Status.monster_defense_value,data.min_defense,data.max_defense)){return true;}
		//最大HP
		if(_Status.monster_max_hp_value!=Mathf.Clamp(_Status.monster_max_hp_value,data.min_hp,data.max_hp)){return true;}
		return false;
	}

	/// <summary>
	/// Order each frame: base movement and animation, target line, state-effect cycling, shadow.
	/// </summary>
	protected override void Update() {
		base.Update();
		_TargetLine.Update();

		StateEffectUpdate();
		ShadowUpdate();
	}
	private void StateEffectUpdate(){//ステートエフェクトの更新
		// The routine advances only while no state effect object exists. A new effect is chosen
		// only after the current one is destroyed.
		if(_StateEmitRout==null){return;}
		if(_StateEffect!=null){return;}
		_StateEmitRout.MoveNext();
	}
	/// <summary>
	/// Clears the awakening flag on the status before dropping the reference. LeaderState.Release
	/// nulls its damage-cut array.
	/// </summary>
	protected override void OnDestroy() {
		_TargetLine.Clear();
		ChangeTarget(null);
		_Status.awakening=false;
		_Status=null;
		_Ability=null;
		_TargetLine=null;
		_FormationData=null;
		_UseAbilityDecFunc=null;
		_LState.Release();
	}
	/// <summary>
	/// Damage over time uses the current counters before they are decremented. The HP limit is
	/// recalculated last, after leader multipliers change.
	/// </summary>
	public void StateTurnUpdate(){//バフ・デバフターン更新
		_State.TurnAction(this);//持続ダメージの処理
		_State.TurnUpdate(); //バフがある時はターンカウントを減らす
		_LState.TurnUpdate();//リーダーステート更新
		UpdateHPLimit();//ターン後の最大HPを再計算
	}
	public bool Attack(){return Attack(null);}//アタック処理
	/// <summary>
	/// Returns false when dead, without attack data, or stopped with no explicit target. The target
	/// is chosen before the null check. The move step's timed callback computes the damage; the
	/// second step walks back.
	/// </summary>
	public virtual bool Attack(BattleQuestMonster _select){
		bool teamIsMine=_TeamID==e_TeamType.Mine;
		ArrangeEvent endEvent=new ArrangeEvent();
		if(!_isAlive||!_AttackData.HasValue){return false;}
		if(!_select&&0<_State._StopTurn){return false;}//行動できるか
		//敵ターゲット選択が必ず実行されるように短絡をここで行う
		ChangeTarget(_select??_Manager.SelectEnemyMonster(this));
		if(_Target==null){return false;}

		// Awakened monsters and non-Monster raid types drop any queued steps so the attack starts
		// at once.
		if(_Awakening||_RaidType!=e_RaidType.Monster){//覚醒モンスター同士ぶつかる時か、レイドパーツの時
			RootClear(false);
		}
		_TargetLine.SetLine(this,_Target,_select!=null);
		_GlobalPosition=false;
		SetLocalRotation(_MountRot*(teamIsMine?1.0f:-1.0f),false);
		endEvent._endMotion=MonsterMotion.ATTACK;//攻撃モーションに
		// Steps 0.5 toward the enemy, or stays in place for billboards. For example, mine-side x
		// -2 ends at -1.5.
		endEvent._endPoint=_StandPoint+Vector3.right*(float)((_isBillBoard)?0:teamIsMine?1:-1)*0.5f;
		endEvent._endAngle=_Rotate;
		endEvent._endWait=0.25f;
		endEvent._velocity=SingleObject<BattleQuestParameter>.instance.AttackMoveSpeed;
		endEvent._endCall_time=SingleObject<BattleQuestParameter>.instance.AttackToDamageWait;
		// Ranged attacks (range not 0) spawn a projectile when the move finishes.
		endEvent._moveEndCall=()=>{
			if(_AttackData!=null){
				if(_AttackData.Value.range!=0){//射程が０ではない場合
					SingleObject<ShootManager>.instance.AddShoot(this,_Trans,_Target._Trans,0.25f);//エフェクトを登録
				}
			}
		};
		endEvent._endMotionMulti=0.66f;
		endEvent._startFunc=()=>{
			_TargetLine.LineStart();
			return true;
		};
		//ダメージ処理

		endEvent._endCall=()=>{
			_TargetLine.Clear();
			if(_Target==null){//対象がおらず終了で敵に反応をしない(演出位置)
				NormalAttackNext();
				return;
			}
			_Target.SetAnimation(MonsterMotion.DAMAGE);
			DamageComputer computer=new DamageComputer(this,_Target);
			computer.critical=_isCritical;
			computer.DamageCompute();
			computer.LastCall();
			// The hit effect is spawned only when there is no attack cache or the target has no
			// damage effect attached. The name is "VFX_BTL", the three-digit effect id, "_1_" and
			// the attribute: effect 5 with type 3 gives "VFX_BTL005_1_3", falling back to suffix 1
			// when there are no attach points.
			if(_Manager._AttackCache==null||!_Target._DamageEffect){
				int atrid=_Status.data.type_id;
				string effectBase="VFX_BTL"+_AttackData.Value.effect.ToString("000");
				string effectName=effectBase+"_1_"+atrid;//通常の攻撃エフェクト
				string[] array=BM_Common.GetEffectAttachNamesArray(effectName);//通常の攻撃エフェクト
				// Any attacker other than a Parts raid type cancels its pending ability when it
				// spawns the hit effect.
				if(_RaidType!=e_RaidType.Parts){UseAbilityCancel();}//予約を開始させる場合はアビリティをキャンセル
				if(array.Length==0){//属性名エフェクトが無い場合
					effectName=effectBase+"_1_"+1;//通常の攻撃エフェクト
					array=BM_Common.GetEffectAttachNamesArray(effectName);//通常の攻撃エフェクト
				}
				SingleObject<BattleEffectManager>.instance.AddEffect(effectName,BM_Common.GetEffectTransTargets(array,_Target,true),true);//通常の攻撃エフェクト
				//ダメージを与えた時のヒットエフェクトを取得する用
				_Target._DamageEffect=SingleObject<BattleEffectManager>.instance.LastEffectObject;
				//ダメージを受けた瞬間のSE
				_Manager.HitSEPlay();
			}
			NormalAttackNext();
			ChangeFluctParameter();
		};
		AddEvent(endEvent);

		// Second step: walk back with the BACK motion at AttackBackSpeed. Because the variable is
		// reused, each field that differs from the first step, including the damage callback, is
		// overwritten here.
		endEvent._endMotion=MonsterMotion.STAND;
		endEvent._endWait=0f;
		endEvent._endPoint=_StandPoint;
		endEvent._invAngleMove=true;
		endEvent._endMotionMulti=1.0f;
		endEvent._moveMotion=MonsterMotion.BACK;
		endEvent._velocity=SingleObject<BattleQuestParameter>.instance.AttackBackSpeed;
		endEvent._endCall=null;
		AddEvent(endEvent);
		return true;
	}
	public void DetachDamageEffect(){//ダメージ時のエフェクトのアタッチ状態の削除
		_DamageEffect=null;
	}
	/// <summary>
	/// Passes itself to AttackNext when a follow-up attack is allowed, otherwise null.
	/// </summary>
	private void NormalAttackNext(){
		_Manager.AttackNext(_isAddAttack?this:null);//追撃が可能なら追撃処理を行う
	}
	/// <summary>
	/// The stand point is updated even for dead monsters and Parts. Only living non-Parts monsters
	/// get a move step, which is instant (velocity -1) when WarpMove is true.
	/// </summary>
	public virtual void ChangeRank(int ChangeBlock,bool WarpMove){ //立ち位置の位置変更
		bool teamIsMine=_TeamID==e_TeamType.Mine;
		_StandPoint=BM_Common.LocationID_ToVector3(_Status.FormationPositions[ChangeBlock]);
		if(teamIsMine){//味方モンスターならXを反転
			Vector3 v3=_StandPoint;
			v3.x*=-1;
			_StandPoint=v3;
		}
		if(!_isAlive){return;}
		//レイド敵モンスター専用の短絡
		if(_RaidType==e_RaidType.Parts){return;}
		//位置変更の処理を追加
		ArrangeEvent endEvent=new ArrangeEvent();
		endEvent._endPoint=_StandPoint;
		endEvent._endAngle=_MountRot*(teamIsMine?1.0f:-1.0f);
		endEvent._velocity=WarpMove?-1:SingleObject<BattleQuestParameter>.instance.LocationBackSpeed;
		AddEvent(endEvent);
	}
	/// <summary>
	/// Converts the location id to a field point and forwards it.
	/// </summary>
	public void UseAbility(int SelectLocationID){UseAbility(BM_Common.LocationID_ToVector3(SelectLocationID));}//アビリティの発射処理(インデックスタイプ)
	/// <summary>
	/// Builds a callback that validates, picks the target and queues the whole ability cinematic.
	/// The mine team runs it immediately. Each enemy stores one callback in the manager's
	/// dictionary; a second request while one is stored is ignored. The callback returns false when
	/// the ability cannot run.
	/// </summary>
	public virtual void UseAbility(Vector3 SelectPoint){//アビリティの発射処理

		//呼び出し個所　１、自身待機位置、２＿、３タップ座標行ごとｘ軸補正
		BattleQuestManager.IsCallBack CallBackFunc=()=>{
			if(!_isAlive||!_isUseAbility||_Manager.isQuestEndFloorCheck()||_Manager.isMineMonsterFailedCheck()){return false;}
			// The XOR decides which side the point refers to. A mine monster with an Enemy-target
			// ability gets positive x; an enemy monster with an Enemy-target ability gets negative
			// x.
			bool TargetEnemy=(_UseAbilityTarget==e_AbilityTargetType.Enemy)^(!(_TeamID==e_TeamType.Mine));//ターゲット対象が敵かどうか
			SelectPoint.x=Mathf.Abs(SelectPoint.x)*(TargetEnemy?1:-1);//選択先のポジションを渡された座標から生成
			BattleQuestMonster selectMonster=_Manager.GetLocationMonsters(SelectPoint);//ターゲットの選択
			Vector3 AbilitySelectPoint=SelectPoint;//実際にアビリティを発射する座標
			if(_RaidType!=e_RaidType.Parts){
				//座標にモンスターが居ない場合は新たに選択
				if(!selectMonster||!selectMonster._isAlive){
					// Gives Enem when exactly one of "own team is Mine" and "target type is Enemy"
					// holds, otherwise Mine.
					e_TeamType findTeam=(_TeamID==e_TeamType.Mine)^(_UseAbilityTarget==e_AbilityTargetType.Enemy)?e_TeamType.Enem:e_TeamType.Mine;
					selectMonster=_Manager.SelectEnemyMonster(this,findTeam);
				}
				if(!selectMonster){return false;}

				// Non-Parts abilities fire at the chosen monster's stand location. Parts keep the
				// tapped point.
				AbilitySelectPoint=selectMonster._StandLocationPoint;
			}

			bool ThisTarget=selectMonster==this;//ターゲットが自分かどうか

			if(selectMonster){//モンスター判定を行う
				// Monster targets use their stand location. Parts and Main targets use their local
				// position, with x clamped to magnitude 1 keeping its sign: x -3.4 becomes -1.
				switch (selectMonster._RaidType) {
				case e_RaidType.Monster://ターゲットがモンスター以外の時短絡
					SelectPoint=selectMonster._StandLocationPoint;
					break;
				case e_RaidType.Parts://ターゲットがパーツ以外の時短絡
				case e_RaidType.Main://ターゲットがメインパーツの時短絡
					SelectPoint=selectMonster._LocalPosition;
					float fixX=SelectPoint.x;//概念境界線補正値
					//座標が概念境界線(＋－１)離れた場合補正を掛ける
					SelectPoint.x=Mathf.Sign(fixX)*Mathf.Min(1.0f,Mathf.Abs(fixX));//概念境界線指定座標取得
					break;
				}
			}

			//演出用アビリティデータ
			MasterMonsterData.s_Ability ability=_AbilityData.Value;
			int monster_ability_effect_move_count=ability.effect_move_count;
			int MineCenteringMount=ability.masu_count;
			//概念境界線用フロントライン値
			float TargetRotate=selectMonster?selectMonster._MountRot*(selectMonster._TeamID==e_TeamType.Mine?1:-1):0;
			Vector3 StandLocationPoint=_StandLocationPoint;
			// Mount floor is masu_count steps back toward the user's side; the last mount point
			// moves effect_move_count steps toward the target. Example: enemy target at x 2, masu
			// 1, move 3 gives mount x 1 and last mount x 4.
			Vector3 MineMountFloor=SelectPoint+Vector3.right*(float)(TargetEnemy?-1:1)*(float)MineCenteringMount;
			Vector3 LastMountPoint=MineMountFloor+Vector3.right*(float)(TargetEnemy?1:-1)*(float)monster_ability_effect_move_count;

			// A self-targeted ability mounts at the user's own spot and flips TargetEnemy.
			if(SelectPoint==StandLocationPoint){//対象が自分の時マウントの対象をそのままに、TargetEnemyをfalseに
				MineMountFloor=StandLocationPoint;
				TargetEnemy^=true;
			}

			Vector3 MountPoint=BM_Common.RevisionToVectorView(MineMountFloor);
			Vector3 SelectMonsterPoint=BM_Common.RevisionToVectorView(SelectPoint);
			// The direction from the mount point to the target in view space orients both the user
			// and the target below.
			Vector3 G_VectorPoint=SelectMonsterPoint-MountPoint;//線の向きベクトル
			//対象があれば作用させる
			Vector3 AvgPoint=(MountPoint+SelectMonsterPoint)/2;
			Vector3 CenterPoint=BM_Common.RevisionToVectorView(Vector3.forward*3);

			//レイド敵モンスター専用の短絡
			int useAbilityDecrement=_RaidType==e_RaidType.Parts?0:Mathf.Max(0,_Status.ability_interval-_LState._ApReduce);
			//もしもアビリティの増減関数がnullでなければアビリティ増減関数を呼び出す
			if(_UseAbilityDecFunc!=null){
				_UseAbilityDecFunc(useAbilityDecrement);
			}
			SingleObject<AbilityInfoManager>.instance.StartAbilityInfo(this);//アビリティ紹介演出を開始する

			ArrangeEvent ablEvent=new ArrangeEvent();
			ablEvent._endPoint=_StandPoint;
			ablEvent._moveMotion=MonsterMotion.STAND;
			ablEvent._endAngle=_Rotate;
			ablEvent._endCall_time =0f;
			// The first step waits until the ability intro has ended and the target is free. Its
			// callback then queues every remaining step.
			ablEvent._startFunc=()=>{
				return SingleObject<AbilityInfoManager>.instance.IsEndAbilityInfo()&&(ThisTarget||!selectMonster||selectMonster._IsFree);
			};
			ablEvent._endCall=()=>{
				//クオータービュー光線演出
				_Manager.ChangeQuestField(this,false);
				SingleObject<BattleQuestFloor>.instance.ChangeFloorView(FloorView.Ability);
				_Manager._Floor.SetColorLerp(SingleObject<BattleQuestParameter>.instance.UseAbilityStageBlind,1.0f);//カラーロック
				SingleObject<BattleUIEffectManager>.instance.SetUIDisp(false);//UIを非表示にする
				Vector3 AvgPointComputed=(MineMountFloor+SelectPoint)/2;
				Vector3 RayScale=Vector3.one;
				RayScale.x=(_TeamID==e_TeamType.Mine)?1.0f:-1.0f;
				_Manager._SceneQuest.m_AbilityEventLayer.localScale=RayScale;

				ablEvent._endPoint=MineMountFloor;
				// Velocity -1 moves instantly to the mount floor.
				ablEvent._velocity=-1;//マウントをスキップしてそのままエフェクト待機（最大で10の値が入る）
				ablEvent._endAngle=TargetEnemy?90f:-90f;
				ablEvent._endWait=SingleObject<BattleQuestParameter>.instance.UseAbilityWaitTime;
				ablEvent._startFunc=null;
				//エフェクト発生
				ablEvent._endCall=()=>{
					//アビリティ対象が他モンスターで生存している時のみ
					if(ThisTarget||!selectMonster||!selectMonster._isAlive){return;}
					//概念境界線情報から選択モンスターの回転を補正する
					if(G_VectorPoint!=Vector3.zero){
						selectMonster.SetLocalRotation(Mathf.Atan2(-G_VectorPoint.x,-G_VectorPoint.z)*Mathf.Rad2Deg,true);
					}else{
						selectMonster.SetLocalRotation(TargetRotate,false);
					}
				};//ターゲットのモンスターが居ない場合は保証しない
				AddEvent(ablEvent);
				// Moving abilities play S_ATTACK while travelling at |count/60| per update (count
				// 3 gives 0.05) and move backwards when the count is negative.
				if(monster_ability_effect_move_count!=0){
					ablEvent._moveMotion=MonsterMotion.S_ATTACK;
					ablEvent._endMotion=MonsterMotion.STAND;
					ablEvent._loopFunc=_Ability.Update;
					ablEvent._endPoint=LastMountPoint;
					ablEvent._velocity=Mathf.Abs(monster_ability_effect_move_count/60f);
					ablEvent._invAngleMove=monster_ability_effect_move_count<0;
				}else{
					ablEvent._endMotion=MonsterMotion.S_ATTACK;
					ablEvent._startFunc=null;
					// Stationary abilities face along the line both at the start and the end of
					// the step.
					if(G_VectorPoint!=Vector3.zero){
						ablEvent._startFunc=()=>{//概念境界線情報から選択モンスターの回転を補正する
							//初期回転を概念境界線の角度から設定をする
							SetLocalRotation(Mathf.Atan2(G_VectorPoint.x,G_VectorPoint.z)*Mathf.Rad2Deg,true);
							return true;
						};
						//更新終了後にもう一度アタッチアングルを補正する
						ablEvent._endAngle=Mathf.Atan2(G_VectorPoint.x,G_VectorPoint.z)*Mathf.Rad2Deg;
					}
				}
				ablEvent._endAngleSpeed=0;
				// The wait time comes from the ability runner, so its length follows the effect.
				ablEvent._endWait=_Ability.Initialize(this,ref ability,AbilitySelectPoint,AvgPoint-CenterPoint,AvgPointComputed);//待機時間はエフェクトがキャンセルされない間で流動的に変更
				ablEvent._endLoopCall=_Ability.Update;
				AddEvent(ablEvent);

				// The next step holds for 0.7 s, turns at speed 15, and blinds the user unless it
				// targeted itself.
				ablEvent._moveMotion=MonsterMotion.STAND;
				ablEvent._endMotion=MonsterMotion.STAND;

				ablEvent._endCall=()=>{
					_Blind=!ThisTarget;
				};
				ablEvent._endCall_time =0f;//関数を通りすぎた瞬間-１フレームインスタンス待機を行う、エフェクトのインスピードが低すぎた場合に折角参照した情報で別モンスターを見ることになるためキャンセル
				ablEvent._endAngleSpeed=15;
				ablEvent._startFunc=null;
				ablEvent._loopFunc=null;
				ablEvent._endLoopCall=null;
				ablEvent._endWait=0.7f;
				AddEvent(ablEvent);
				//クオータービュー解除演出
				ablEvent._startFunc=()=>{
					SetLocalRotation(_TeamID==e_TeamType.Mine?90:-90,false);
					return true;
				};
				ablEvent._endAngle=_TeamID==e_TeamType.Mine?90:-90;
				ablEvent._velocity=-1;//画面から出てくる時に最大なので最大値
				ablEvent._endCall=null;
				ablEvent._endWait=0;
				AddEvent(ablEvent); 
				ablEvent._endPoint=_StandPoint;
				// The last step restores the field, camera, floor colour and UI, and restores the
				// target's rotation. It marks the ability as used, which blocks _isUseAbility
				// until AbilityState.TurnUpdate. Enemies call AttackNext here; the mine team saves
				// the quest.
				ablEvent._endCall=()=>{
					//各パラメーター初期化＿ここから
					_Manager.ChangeQuestField(this,true);
					SingleObject<BattleQuestCamera>.instance.NextCameraPoint(0,Vector3.zero,Vector3.zero);//カメラの位置を元に戻す
					SingleObject<BattleQuestFloor>.instance.ChangeFloorView(FloorView.Normal);//クオータービューの解除
					SingleObject<BattleQuestFloor>.instance.SetColorLerp(1.0f,SingleObject<BattleQuestParameter>.instance.BackAbilityStageLerp);//カラーアンロック
					SingleObject<BattleUIEffectManager>.instance.SetUIDisp(true);//UIを表示にする

					if(_TeamID==e_TeamType.Enem){_Manager.AttackNext();}//敵の場合は待ち時間サイクルを終了させる
					if(selectMonster){selectMonster.SetLocalRotation(TargetRotate,false);}//回転の補正値を戻す
					//各パラメーター初期化＿ここまで

					_State._UseAbility=true;//アビリティ発動済みの判定を入れる
					_Manager._SceneQuest.CallStartMsg(BattleTutorialBase.TIMING.AbilityEnd, null, string.Empty);
					_Manager.AllBlindMonster(false);//モンスターのブラインドを解除
					//プレイヤーは選択後にクエストデータを保存するようにする
					if(_TeamID==e_TeamType.Mine){
						_Manager.SaveQuest();
					}
				};
				AddEvent(ablEvent);
				// Clears the chosen point once the follow-up steps are queued.
				_UseAbilityPoint=0;
			};
			AddEvent(ablEvent);
			return true;
		};
		_UseAbilityPoint=BM_Common.Vector3_ToLocationID(SelectPoint);
		//味方モンスターの時自分の呼出情報に入れる
		if(_TeamID==e_TeamType.Mine){CallBackFunc();}
		else if(!_Manager._EnemyUseAbilityCallBacks.ContainsKey(this)){
			_Manager._EnemyUseAbilityCallBacks.Add(this,CallBackFunc);
		}
	}
	/// <summary>
	/// Removes this monster from its team's callback dictionary. The point is cleared only if an
	/// entry was registered.
	/// </summary>
	public virtual void UseAbilityCancel(){//アビリティの発動キャンセル
		if(_TeamID==e_TeamType.Mine){
			//キーが登録されている場合は削除をする
			if(_Manager._MineUseAbilityCallBacks.ContainsKey(this)){
				_Manager._MineUseAbilityCallBacks.Remove(this);//登録情報削除
				_UseAbilityPoint=0;//プレイヤー予測ポイントの初期化
			}
		}else{
			//キーが登録されている場合は削除をする
			if(_Manager._EnemyUseAbilityCallBacks.ContainsKey(this)){
				_Manager._EnemyUseAbilityCallBacks.Remove(this);//登録情報削除
				_UseAbilityPoint=0;//プレイヤー予測ポイントの初期化
			}
		}

	}
	public void DeadLineToAddMorale(){//前線崩壊で士気を上げる
		if(_TeamID!=e_TeamType.Enem){return;}
		//他に生存している敵が居ないか
		bool isAlone=_Manager.GetAllEnemyMonsters().Where(m=>_StandPoint.x==m._StandPoint.x).Select(m=>m._isAlive).Aggregate(true,(result,next)=>result&&!next);
		if(isAlone){//他に生存しているモンスターがいない場合
			_Manager.MoraleCalculation(SingleObject<BattleQuestParameter>.instance.AddFrontBreakMorale);
		}
	}
	public void DeadMineToSubMorale(){//自モンスター死亡の場合に士気を下げる
		if(_TeamID!=e_TeamType.Mine){return;}
		_Manager.MoraleCalculation(-SingleObject<BattleQuestParameter>.instance.SubMyMonsterDeadMorale);
	}
	/// <summary>
	/// Applies every leader ability of each listed monster to this monster's leader state, then
	/// recomputes the HP limit. It refills HP unless this is a restart or a raid type other than
	/// Monster. The effect and icon are shown only when at least one skill applied and isAnimation
	/// is true.
	/// </summary>
	public void BufAddParameter(bool isAnimation,params BattleQuestMonster[] monsters){//バフ付与関数
		//対象のスキルを列挙させる
		List<int> abilityIDs=new List<int>();
		//バフ種類取得用
		List<UnitCtrl.ABI_TYPE> useIcons=new  List<UnitCtrl.ABI_TYPE>();
		UnitCtrl.ABI_TYPE useType=UnitCtrl.ABI_TYPE.NONE;//使われるアイコンの取得
		foreach(BattleQuestMonster monster in monsters){//モンスター分回して対象のアビリティを調べる
			//データ取得に行く
			MasterMonsterData master=_Manager._Master;
			List<MasterMonsterData.s_LeaderAbility> arr=master.m_GetLeaderAbilityData(monster._Status.data.leader_ability_id);
			//アビリティIDの取得、デフォルト-１で
			int abilityID=-1;
			for(int i=0;i<arr.Count;i++){
				// Reset before each call because UpdateState sets it through ref.
				useType=UnitCtrl.ABI_TYPE.NONE;
				bool isCreate=_LState.UpdateState(monster,arr[i],ref useType);
				if(isCreate){
					abilityID=arr[i].leader_skill_id;
					if(useIcons.IndexOf(useType)==-1&&useType!=UnitCtrl.ABI_TYPE.NONE){//同じアイコンが既に登録されていなければ登録する
						useIcons.Add(useType);
					}
				}
			}
			// Records the last applied skill id of each source monster, at most one per monster.
			if(abilityID!=-1){abilityIDs.Add(abilityID);}//アビリティが使われていたら、追加する
		}
		_Manager.StartGauge_Lock(_TeamID);//リーダードラクエゲージを更新する
		UpdateHPLimit();
		if(!_isRestart&&_RaidType==e_RaidType.Monster){//再登録で無い通常のモンスターの時
			_Status.monster_hp_value=_LIMIT;//体力を満タンにセットし直す
		}
		//アビリティの数が０の場合はエフェクトをスキップさせる
		if(abilityIDs.Count==0){return;}
		//アニメーションを行わない場合は短絡（データ変化）
		if(!isAnimation){return;}
		//引数：アビリティを配列にして、各アビリティの重複がなければ「_1」のエフェクトを選択する
		int distinctLength=abilityIDs.Distinct().ToArray().Length;
		// Example: ids [7, 7] from two monsters give one distinct id with a duplicate, so "_2_1";
		// a single monster with [7] gives "_1_1".
		string emitEffect=
			distinctLength==1&&abilityIDs.Count!=distinctLength&&monsters.Length>1?
				"VFX_BTL031_2_1"://リーダー伝播型エフェクトだとあまりにも良すぎるのでこっちのエフェクトを使う
				"VFX_BTL031_1_1"/*リーダー使用型エフェクト*/;
		SingleObject<BattleEffectManager>.instance.AddEffect(emitEffect,_Trans);
		//全部リーダーの拡張ドラクエゲージ量に対するリーダー演出
		if(_Status.data.type_id==0){
			SingleObject<BattleUIEffectManager>.instance.StartLeaderAbility(UnitCtrl.ABI_TYPE.SUPPORT_UP,this);
		}else{
			if(useIcons.Count<=1){//複数種類のアビリティが使われた場合は専用の演出に変更する
				SingleObject<BattleUIEffectManager>.instance.StartLeaderAbility(useIcons[0],this);			
			}else{
				SingleObject<BattleUIEffectManager>.instance.StartLeaderAbility(UnitCtrl.ABI_TYPE.MULTI_UP,this);			
			}
		}
		SetAnimation(MonsterMotion.FANTASTIC);//攻撃１の時の構えモーションを入れる
	}
	public void DeadFly(){DeadFly(false);}
	/// <summary>
	/// Acts only when HP is 0. On restart it drops items and parks the monster above the field with
	/// no animation. Otherwise it queues the fly-away step and runs the death bookkeeping: drop,
	/// quest notice, gauge return, morale, awakening reset, boss check and money effect.
	/// </summary>
	public virtual void DeadFly(bool isRestart){//死んだ時の吹き飛び処理

		//そもそも死んでなければ短絡
		if(!_isAlive){
			if(isRestart){//再起動時
				//死んでいればアイテムドロップ
				_Manager.SetDropItem(this);
				Vector3 v3=_LocalPosition;
				v3.y=DeadUpPoint;//画面外へ外す
				_LocalPosition=v3;
				ResetState();
				return;
			}
			bool isMine=_TeamID==e_TeamType.Mine;
			//死亡モーションで動き始める時の土台
			_MotionWait=SingleObject<BattleQuestParameter>.instance.DeadWaitTime;
			ArrangeEvent deadEvent=new ArrangeEvent();
			deadEvent._moveMotion=MonsterMotion.DEAD_FLY;
			deadEvent._invAngleMove=true;
			// Billboards rise straight up with an arch. Other monsters fly diagonally away from
			// their own side, for example mine-side by (-10, 10, 0).
			deadEvent._velocity=_isBillBoard?SingleObject<BattleQuestParameter>.instance.BoardDeadFlySpeed:SingleObject<BattleQuestParameter>.instance.DeadFlySpeed;
			if(_isBillBoard){
				deadEvent._endPoint=_LocalPosition+Vector3.up*DeadUpPoint;
				deadEvent._archVelocity=Vector3.right*0.5f;
				deadEvent._archMaxLerp=2.5f;
			}else{
				deadEvent._endPoint=_LocalPosition+new Vector3(isMine?-DeadUpPoint:DeadUpPoint,DeadUpPoint,0);
			}
			//モンスターは「吹き飛びモーションに入った時」SE鳴らす
			deadEvent._startFunc=()=>{
				if(_MotionWait<=0){
					SystemAudio.PlaySe("Sounds/SE/SE_UI009");
					return true;}
				return false;
			};
			_Manager.SetDropItem(this);
			_Manager.DeadMonsterCallQuest(this);//クエストにモンスターの死亡を告知する
			AddEvent(deadEvent);

			// A pending ability is cancelled, and the gauge function is called with the full
			// ability_interval.
			if(_Manager.isUseAbilityMonsterCheck(this)){//死んだ時にアビリティのゲージ起動カウントが動いている場合はそれはキャンセルされるので減らす必要がある
				if(_UseAbilityDecFunc!=null){_UseAbilityDecFunc(_Status.ability_interval);}
				UseAbilityCancel();
			}
			DeadLineToAddMorale();//フロント崩壊時の士気増減計算
			DeadMineToSubMorale();//モンスター死亡時の士気減算
			ResetState();//モンスター死亡でステート状態のリセットを行う
			// The awakening monster dying, or an awakened mine monster dying, resets morale.
			if(_Manager._AwakeningMonster==this){//タップされた処理をキャンセルさせる(突然変異解除)
				_Manager.MoraleReset();//士気を０にして処理を終わらせる
			}
			if(_Awakening&&_TeamID==e_TeamType.Mine){//モンスター同士ぶつかった時の突然変異モードに入った時
				_Manager.MoraleReset();//突然変異中に死んだ場合は士気を０にする
			}
			if(_Status.isBoss){//ボスモンスターを倒した時の判定
				_Manager.BossCheck();
			}
			if(_TeamID!=e_TeamType.Mine){
				MoneyEmit();//マネー産出エフェクト
			}
		}
	}
	/// <summary>
	/// Does nothing when already dead. With isMotion the death is animated through DeadFly;
	/// otherwise the monster is parked above the field with its queue cleared and buffs reset. Only
	/// the animated path runs the morale and gauge handling in DeadFly.
	/// </summary>
	public void Kill(bool isMotion){//死亡処理
		if(!_isAlive){return;}//生きていなければ短絡
		_Status.monster_hp_value=0;//HPをゼロにしてデッド判定
		//死亡確認フラグがtrueなら死亡演出を流し込む
		if(isMotion){
			DeadFly();
		}else{
			_Manager.SetDropItem(this);//ドロップアイテムの設定処理
			Vector3 v3=_LocalPosition;
			v3.y=DeadUpPoint;//画面外へ外す
			_LocalPosition=v3;
			RootClear(true);//死亡モーションを省く
			ResetState();//モンスター死亡でステート状態のリセットを行う
		}
	}
	public float FrontLineDamageCut(bool isAbility){//生存位置で減る被ダメージ
		if(isAbility){return 1.0f;}
		int frontLine=_TeamID==e_TeamType.Mine?_Manager._MineFrontLine:_Manager._EnemFrontLine;//生存位置
		return 1.0f-Mathf.Max(0,0.25f*(Mathf.Abs(_StandPoint.x)-frontLine));
	}
	/// <summary>
	/// Attribute ids 1–5 index the leader damage-cut array at id-1, so type 2 reads entry 1. Other
	/// ids give 1.0.
	/// </summary>
	public float AttributeMultiCut(int type_id){//属性で減る被ダメージ
		if(Mathf.Clamp(type_id,1,5)!=type_id){return 1.0f;}
		return _LState._AtrDamageCutMagnif[type_id-1];
	}
	//現在のモンスターの金額生産率に合わせたエフェクト生産
	private void MoneyEmit(){//お金が出るエフェクトの生成
		// Starts at 3. Each threshold check that passes overwrites it, and the normal check runs
		// last. The effect name becomes "VFX_BTL033_<type>_1".
		int emitType=3;//ドロップ材料の基準以下で取得できるお金の種類
		int base_money=_Status.data.trade_base;
		//基本
		if(base_money<=SingleObject<BattleQuestParameter>.instance.SmallEmitMoney){emitType=1;}
		if(base_money<=SingleObject<BattleQuestParameter>.instance.NormalEmitMoney){emitType=2;}
		SingleObject<BattleEffectManager>.instance.AddEffect("VFX_BTL033_"+emitType+"_1",_Trans);
	}
	/// <summary>
	/// Ignored while a cheer is already running. The flag is cleared by the second step's callback
	/// or by RootClear. The cheer motion is used only outside the battle part, and treasure data is
	/// added on every accepted call.
	/// </summary>
	public void Fantastic(bool EmitEffect){//喜びモーション
		if(_isFantastic){return;}
		_isFantastic=true;
		if(EmitEffect){
			string effectName="VFX_BTL034_1_1";
			string[] array=BM_Common.GetEffectAttachNames(effectName).ToArray();
			SingleObject<BattleEffectManager>.instance.AddEffect(effectName,BM_Common.GetEffectTransTargets(array,this),true);
		}
		ArrangeEvent endEvent=new ArrangeEvent();
		endEvent._endPoint=_StandPoint;
		endEvent._endAngle=_Rotate;
		//バトル以外の時のみ喜びモーションを行う
		endEvent._endMotion=_Manager.GetNowQuestPart()!=QuestManager.QUEST_TYPE.TYPE_BATTLE?MonsterMotion.FANTASTIC:MonsterMotion.STAND;
		AddEvent(endEvent);
		endEvent._endMotion=MonsterMotion.STAND;
		endEvent._endCall=()=>{
			_isFantastic=false;
		};
		AddEvent(endEvent);
		_Manager._SceneQuest.AddTreasureData();
	}
	public void FantasticStack(){FantasticStack(null);}
	/// <summary>
	/// Queues a cheer step without the re-entry guard; the optional callback runs when it ends.
	/// </summary>
	public void FantasticStack(ArrangeEvent.CallBack endCall){//喜びモーションを積む
		ArrangeEvent endEvent=new ArrangeEvent();
		endEvent._endPoint=_StandPoint;
		endEvent._endAngle=_Rotate;
		endEvent._endMotion=MonsterMotion.FANTASTIC;
		endEvent._endCall=endCall;
		AddEvent(endEvent);
	}
	/// <summary>
	/// Dead monsters are skipped. The first step walks in place facing forward; the second waits
	/// until the floor's _IsRound is true, then stands at the mounted rotation.
	/// </summary>
	public void NextFloorMotion(){//次のフロアへの移動モーション
		if(!_isAlive){return;}
		bool teamIsMine=_TeamID==e_TeamType.Mine;
		ArrangeEvent endEvent=new ArrangeEvent();
		endEvent._endPoint=_LocalPosition;
		endEvent._endAngle=teamIsMine?90f:-90f;
		endEvent._endMotion=MonsterMotion.WALK;
		AddEvent(endEvent);
		//フロアの移動が終わるまで待機
		endEvent._startFunc=()=>{
			return SingleObject<BattleQuestFloor>.instance._IsRound;
		};
		endEvent._endMotion=MonsterMotion.STAND;
		endEvent._endAngle=_MountRot*(teamIsMine?1.0f:-1.0f);
		AddEvent(endEvent);
	}
	public void ChangeTarget(BattleQuestMonster monster){//ターゲットの変更
		_Target=monster;
	}
	public void SetUseAbilityDecrementGaugeFunction(DecrementData decFunc){//アビリティゲージ減算関数の登録
		_UseAbilityDecFunc=decFunc;
	}
	/// <summary>
	/// Clearing the queue drops the step that would reset _isFantastic, so it is reset here.
	/// </summary>
	public override void RootClear(bool now){
		base.RootClear(now);
		_isFantastic=false;
	}
	/// <summary>
	/// Removes any previous action effect first. The damage motion is queued only when not
	/// restarting and action_motion is true. The id is zero-padded: 12 gives "VFX_BTL012_1_1". With
	/// no attach points, nothing is spawned or stored.
	/// </summary>
	public void AttachActionEffect(int effect_id,bool action_motion){//行動エフェクトの付与
		DetachActionEffect();
		if(BattleQuestManager._RestartQuestData==null&&action_motion){
			ArrangeEvent damageEvent=new ArrangeEvent();
			damageEvent._endPoint=_StandPoint;
			damageEvent._endAngle=_Rotate;
			damageEvent._endMotion=MonsterMotion.DAMAGE;
			AddEvent(damageEvent);
		}
		string effectName=string.Format("VFX_BTL{0:000}_1_1",effect_id);
		string[] array=BM_Common.GetEffectAttachNamesArray(effectName);
		if(array.Length==0){return;}
		SingleObject<BattleEffectManager>.instance.AddEffect(effectName,BM_Common.GetEffectTransTargets(array,this),true);
		_ActionEmitEffect=SingleObject<BattleEffectManager>.instance.LastEffectObject;
	}
	/// <summary>
	/// Destroys the effect object. The field keeps its reference to the destroyed object.
	/// </summary>
	public void DetachActionEffect(){//行動エフェクトの削除
		if(_ActionEmitEffect){
			Destroy(_ActionEmitEffect.gameObject);
		}
	}
	public void AwakeningEvolutionChange(BattleQuestMonster to,BattleQuestManager.CallBack SetCalling){AwakeningEvolutionChange(to,SetCalling,false);}
	/// <summary>
	/// The monster swapped in is `to`, or this monster when `to` is null. TransCall performs the
	/// swap. It runs at once on restart, while asleep, or for enemies; otherwise it runs at the end
	/// of a cinematic queued on this monster.
	/// </summary>
	public void AwakeningEvolutionChange(BattleQuestMonster to,BattleQuestManager.CallBack SetCalling,bool Asleeping){//覚醒進化による入れ替え
		BattleQuestMonster UpGradeMonster=to??this;
		BattleQuestMonster PlayerData=_Manager._PlayerData;
		float NowRotate=_Rotate;
		AwakeEmitloopEffectDettach();
		UpGradeMonster.AwakeEmitloopEffectDettach();
		if(BattleQuestManager._RestartQuestData==null){
			// Outside restarts the incoming monster is filled first, so the life read at the start
			// of TransCall is full HP.
			UpGradeMonster._Status.monster_hp_value=UpGradeMonster._LIMIT;
		}
		//入れ替え処理
		BattleQuestManager.CallBack TransCall=()=>{
			int nowLife=UpGradeMonster._LIFE;
			bool isMine=_TeamID==e_TeamType.Mine;
			UpGradeMonster.ResetState();
			UpGradeMonster._LState=_LState;
			// Awakens only when not asleep, the status has no evolution and morale is exactly
			// MaxMorale; enemies always awaken.
			UpGradeMonster._Awakening=!Asleeping&&!_Status.m_HaveEvolution&&_Manager._Morale==SingleObject<BattleQuestParameter>.instance.MaxMorale;
			UpGradeMonster._Awakening|=_TeamID==e_TeamType.Enem;
			UpGradeMonster.SetLayer(LayerMask.NameToLayer("3d"));
			UpGradeMonster._GlobalPosition=false;
			UpGradeMonster.TransParameter(this);
			UpGradeMonster.SetLocalRotation(_MountRot*(isMine?1:-1),false);
			if(isMine){
				UpGradeMonster._Blind=false;
				UpGradeMonster._LocalPosition=_StandPoint;
				RootClear(true);
				_Manager._SceneQuest.CallStartMsg(BattleTutorialBase.TIMING.AwakeEnd, null, string.Empty);
			}
			if(UpGradeMonster!=this){
				_LocalPosition=_StandPoint+new Vector3(-DeadUpPoint,DeadUpPoint,0);//画面外へ外す
			}
			// HP is then set to the new limit, except on a restart (not asleep) or for enemies,
			// which keep the life read earlier and get the loop effect here.
			UpGradeMonster.UpdateHPLimit();
			UpGradeMonster._Status.monster_hp_value=UpGradeMonster._LIMIT;
			if((BattleQuestManager._RestartQuestData!=null&&!Asleeping)||!isMine){
				UpGradeMonster._Status.monster_hp_value=nowLife;
				UpGradeMonster.AwakeEmitLoopEffectAttach(_Status.data.evolution_stage+1);
			}
			if(SetCalling!=null){SetCalling();}
			// Asleep: the incoming monster is set to 0 HP and parked off screen, skipping the
			// stand step and the formation copy.
			if(Asleeping){
				UpGradeMonster._Status.monster_hp_value=0;
				UpGradeMonster._LocalPosition=_StandPoint+new Vector3(-DeadUpPoint,DeadUpPoint,0);//画面外へ外す
				return;
			}
			if(isMine){
				ArrangeEvent standEvent=new ArrangeEvent();
				standEvent._endPoint=_StandPoint;
				standEvent._velocity=0f;
				standEvent._endAngle=NowRotate;
				standEvent._endAngleSpeed=0f;
				UpGradeMonster.AddEvent(standEvent);
			}
			// The incoming monster takes over this monster's formation data.
			UpGradeMonster._Status.FormationPositions=_Status.FormationPositions;
			UpGradeMonster._Status.Position=_Status.Position;
		};
		//再開時、眠り状態、敵の場合は演出を省く
		if(BattleQuestManager._RestartQuestData!=null||Asleeping||_TeamID==e_TeamType.Enem){
			TransCall();
			return;
		}
		ArrangeEvent awakeEvent=new ArrangeEvent();
		Vector3 Center=BM_Common.RevisionToVectorView(Vector3.forward*3);
		SingleObject<BattleQuestCamera>.instance.NextCameraPoint(160,PlayerData._Trans.localPosition-Center,PlayerData._StandPoint);
		SingleObject<BattleUIEffectManager>.instance.SetUIDisp(2);
		_Manager._Floor.SetColorLerp(SingleObject<BattleQuestParameter>.instance.UseAbilityStageBlind,1.0f);//カラーロック
		_Manager._Floor.ChangeFloorView(FloorView.Ability);
		_Manager.AllBlindMonster(true,PlayerData);
		UpGradeMonster._Blind=true;
		// First step: blind this monster and wait until _isVisible drops below 0. The next step
		// waits until it is above 0 again.
		awakeEvent._startFunc=()=>{
			_Blind=true;
			return _isVisible<0;
		};
		awakeEvent._moveMotion=MonsterMotion.STAND;
		awakeEvent._endPoint=PlayerData._StandPoint+Vector3.right*2f;
		awakeEvent._endAngle=_Rotate;
		awakeEvent._velocity=0f;
		awakeEvent._endAngleSpeed=0f;
		awakeEvent._endWait=1f;
		// When a different monster is swapped in, it also waits beside the player for 1 s.
		if(UpGradeMonster!=this){
			UpGradeMonster.AddEvent(awakeEvent);
		}
		awakeEvent._endCall=()=>{
			_Manager.ChangeQuestField(this,false);
			_GlobalPosition=UpGradeMonster._GlobalPosition=false;
			SetLocalRotation(_Rotate,false);
			UpGradeMonster.SetLocalRotation(_Rotate,false);
			PlayerData.SetAnimation(MonsterMotion.HOLD_UP_LOOP);
		};
		AddEvent(awakeEvent);
		awakeEvent._startFunc=()=>{
			_Blind=false;
			return 0<_isVisible;
		};
		awakeEvent._endWait=0f;
		awakeEvent._endMotion=MonsterMotion.STAND;
		awakeEvent._endCall=()=>{
			SingleObject<BattleQuestCamera>.instance.NextCameraPoint(160,_Trans.localPosition-Center,_StandPoint);
			string effectName=string.Format(AwakeEffect,1);
			string[] array=BM_Common.GetEffectAttachNamesArray(effectName);
			SingleObject<BattleEffectManager>.instance.AddEffect(effectName,BM_Common.GetEffectTransTargets(array,this),true);
			_AwakeningEmitEffect=SingleObject<BattleEffectManager>.instance.LastEffectObject;
			SystemAudio.PlaySe("Sounds/SE/SE_UI016");
			UpGradeMonster.AwakeEmitLoopEffectAttach(_Status.data.evolution_stage+1);
			UpGradeMonster.SetAnimation(MonsterMotion.FANTASTIC);
		};
		AddEvent(awakeEvent);
		awakeEvent._startFunc=null;
		awakeEvent._endMotion=MonsterMotion.FANTASTIC;
		awakeEvent._endCall_time=0.5f;
		awakeEvent._endCall=()=>{
			_Blind=true;
			UpGradeMonster._Blind=false;
		};
		AddEvent(awakeEvent);
		//覚醒発生エフェクトが終わるまで待機
		awakeEvent._startFunc=()=>{
			return !_AwakeningEmitEffect||!_AwakeningEmitEffect.gameObject.active;
		};
		awakeEvent._endCall_time=0f;
		awakeEvent._endCall=()=>{
			TransCall();
			_Manager.ChangeQuestField(this,true);
			_Manager._Floor.SetColorLerp(1.0f,SingleObject<BattleQuestParameter>.instance.BackAbilityStageLerp);//カラーアンロック
			SingleObject<BattleQuestCamera>.instance.NextCameraPoint(0,Vector3.zero,Vector3.zero);//カメラの位置を元に戻す
			SingleObject<BattleUIEffectManager>.instance.SetUIDisp(true);//UIを表示にする
			PlayerData.SetAnimation(MonsterMotion.STAND);
			_Manager.AllBlindMonster(false);//モンスターのブラインドを解除
			_Manager._Floor.ChangeFloorView(FloorView.Normal);
		};
		AddEvent(awakeEvent);
	}
	/// <summary>
	/// Removes any current loop effect, then spawns and stores the one for the given stage.
	/// </summary>
	private void AwakeEmitLoopEffectAttach(int emit_id){//覚醒中のループエフェクトを付与する
		AwakeEmitloopEffectDettach();
		string effectName=string.Format(AwakeEffect,emit_id);
		string[] array=BM_Common.GetEffectAttachNamesArray(effectName);
		SingleObject<BattleEffectManager>.instance.AddEffect(effectName,BM_Common.GetEffectTransTargets(array,this),true);
		_AwakeningEffect=SingleObject<BattleEffectManager>.instance.LastEffectObject;
	}
	/// <summary>
	/// Destroys the effect object. The field keeps its reference to the destroyed object.
	/// </summary>
	public void AwakeEmitloopEffectDettach(){//覚醒中のループエフェクトを削除する
		if(_AwakeningEffect){
			Destroy(_AwakeningEffect.gameObject);
		}
	}
	/// <summary>
	/// Moves the awakening and state effects to the layer matching the blind state.
	/// </summary>
	protected override void onBlind(bool now_blind){
		base.onBlind(now_blind);
		_nowLayer=LayerMask.NameToLayer(now_blind?"MoraleLayer":"3d");
		BattleEffectManager.ChangeLayerEffect(_AwakeningEffect,_nowLayer);
		BattleEffectManager.ChangeLayerEffect(_StateEffect,_nowLayer);
	}

	/// <summary>
	/// Checks each condition in a fixed order. Each active one emits its effect and yields, so each
	/// MoveNext emits at most one effect. Because StateEffectUpdate advances only after that effect
	/// is gone, active states take turns. With barrier and poison active, barrier shows first; the
	/// next step resumes after it and reaches poison. The yield with no active state keeps MoveNext
	/// from spinning forever.
	/// </summary>
	protected virtual IEnumerator StateRout(){//状態異常のエフェクト出し分け
		while (true) {
			//エフェクトの変動を仕込む
			bool change=false;

			//バリア
			if(_State._MultiCount>0){
				change=true;
				EmitStateEffect("VFX_BTL004_1_1");
				//同処理内の二つ目のバフ追加でエフェクトが変わっても即時変更が入らないことへの対策
				yield return null;
			}
			//攻撃低下
			if(_State._CutCount>0){
				change=true;
				EmitStateEffect("VFX_BTL003_1_1");
				//同処理内の二つ目のバフ追加でエフェクトが変わっても即時変更が入らないことへの対策
				yield return null;
			}
			//ステストップ
			if(_State._StopTurn>0){
				change=true;
				EmitStateEffect("VFX_BTL008_1_1");
				//同処理内の二つ目のバフ追加でエフェクトが変わっても即時変更が入らないことへの対策
				yield return null;
			}
			//横列攻撃の準備
			if(_MultiLinePower!=1.0f){
				change=true;
				EmitStateEffect("VFX_BTL001_1_1");
				//同処理内の二つ目のバフ追加でエフェクトが変わっても即時変更が入らないことへの対策
				yield return null;
			}
			//混乱
			if(_State._ConfusionTurn>0){
				change=true;
				EmitStateEffect("VFX_BTL007_1_1");
				//同処理内の二つ目のバフ追加でエフェクトが変わっても即時変更が入らないことへの対策
				yield return null;
			}
			//猛毒
			if(_State._PoisonTurn>0){
				change=true;
				EmitStateEffect("VFX_BTL038_1_1");
				//同処理内の二つ目のバフ追加でエフェクトが変わっても即時変更が入らないことへの対策
				yield return null;
			}
			//睡眠
			if(_State._FrameTurn>0){
				change=true;
				EmitStateEffect("VFX_BTL039_1_1");
				//同処理内の二つ目のバフ追加でエフェクトが変わっても即時変更が入らないことへの対策
				yield return null;
			}
			//二段攻撃
			if(_State._MultiAttackCnt>0){
				change=true;
				EmitStateEffect("VFX_BTL002_1_1");
				//同処理内の二つ目のバフ追加でエフェクトが変わっても即時変更が入らないことへの対策
				yield return null;
			}


			//エフェクトの状態の変更を元に変更しているため
			if(!change){
				yield return null;
			}
		}
	}
	/// <summary>
	/// When the effect has no attach points, nothing is stored, so the routine moves on at the next
	/// frame.
	/// </summary>
	protected virtual void EmitStateEffect(string EffectName){//ステート用エフェクトを生成する
		string[] array=BM_Common.GetEffectAttachNamesArray(EffectName);
		if(array.Length==0){return;}
		SingleObject<BattleEffectManager>.instance.AddEffect(EffectName,BM_Common.GetEffectTransTargets(array,this),true);
		_StateEffect=SingleObject<BattleEffectManager>.instance.LastEffectObject;
		BattleEffectManager.ChangeLayerEffect(_StateEffect,_nowLayer);
	}
	/// <summary>
	/// Clip name is an optional "@" for billboards, the first six characters of resource_name,
	/// "_MT_", the motion number as four digits, and the suffix: "abcdefgh" with motion 3 gives
	/// "abcdef_MT_0003". STAND becomes DYING while in game and dying. It returns the longest
	/// one-shot length played, or -1 for loops or when no clip exists.
	/// </summary>
	public override float SetAnimation(MonsterMotion motionID,AnimMode playMode,string AddMotionPath){//モーション再生、再生時間を返す
		if(_Status==null){return -1f;}
		string resourceName=_Status.resource_name.Length<6?_Status.resource_name:_Status.resource_name.Substring(0,6);
		string motionBase=resourceName+"_MT_";
		bool isDyingMotion=_InGame&&_isDying;
		//死にかけの時は立ちモーションを瀕死モーションに差し替える
		MonsterMotion playMotion=(motionID==MonsterMotion.STAND&&isDyingMotion)?MonsterMotion.DYING:motionID;
		MonsterMotion queueMotion=isDyingMotion?MonsterMotion.DYING:MonsterMotion.STAND;
		string prefix=_isBillBoard?"@":string.Empty;
		string motionName=prefix+motionBase+((int)playMotion).ToString("0000")+AddMotionPath;
		string queueName=prefix+motionBase+((int)queueMotion).ToString("0000");
		bool isLoop=System.Array.IndexOf(c_LoopAnim,motionID)!=-1;
		bool isMulti=System.Array.IndexOf(c_MultiAnim,motionID)!=-1;
		bool isFirstLoop=System.Array.IndexOf(c_FirstLoopAnim,motionID)!=-1;
		float speed=isMulti?SingleObject<BattleQuestParameter>.instance.AttackAnimMultiSpeed:1f;
		float length=-1f;
		// Billboards always use a plain Play.
		if(_isBillBoard){playMode=AnimMode.PLAY;}
		//移動するアビリティの時はループさせる
		bool isMoveAbility;
		// S_ATTACK loops when the ability moves (effect_move_count not 0).
		if(motionID==MonsterMotion.S_ATTACK&&_AbilityData.HasValue){
			isMoveAbility=_AbilityData.Value.effect_move_count!=0;
		}else{
			isMoveAbility=false;
		}
		foreach(Animation anim in _AnimsCache){
			ResetAnimation(anim);
			if(anim[motionName]==null){continue;}
			anim[motionName].speed=speed;
			bool isPlaying=anim.IsPlaying(motionName);
			if(isLoop||isMoveAbility){
				anim[motionName].wrapMode=WrapMode.Loop;
				// The phase is randomised by up to 2 s only when the clip is not already playing
				// and not in c_FirstLoopAnim.
				if(!isFirstLoop&&!isPlaying){
					anim[motionName].time=Random.value*2f;//位相をずらす
				}
			}
			switch(playMode){
			case AnimMode.CROSS:
				anim.CrossFade(motionName);
				break;
			case AnimMode.PLAY:
				anim.Play(motionName);
				break;
			case AnimMode.REWIND:
				anim.Rewind(motionName);
				break;
			case AnimMode.BLEND:
				anim.Blend(motionName);
				break;
			}
			// After a one-shot motion, the idle loop (or dying loop) is queued so the model
			// returns to it.
			if(anim[motionName].wrapMode!=WrapMode.Loop){//ループしないモーションの後に待機モーションを積む
				if(_LastQueueAnimState&&isPlaying){
					_LastQueueAnimState.wrapMode=WrapMode.Once;
				}
				length=Mathf.Max(anim[motionName].length,length);
				if(anim[queueName]!=null){
					anim[queueName].wrapMode=WrapMode.Loop;
					_LastQueueAnimState=_isBillBoard?anim.PlayQueued(queueName):anim.CrossFadeQueued(queueName);
					_LastQueueAnimState.time=Random.value*2f;
					_LastQueueAnimState.wrapMode=WrapMode.Loop;
				}
			}
			// Only the first Animation that contains the clip is used.
			break;
		}
		_ResetAnimationSet=false;
		return length;
	}
	/// <summary>
	/// States are collected into a list first, so no clip is removed while the Animation is being
	/// enumerated. Each clip is removed and re-added under its own name.
	/// </summary>
	private void ResetAnimation(Animation anim){//アニメーションの再登録
		if(!_ResetAnimationSet){return;}
		List<AnimationState> states=new List<AnimationState>();
		foreach(AnimationState state in anim){
			states.Add(state);
		}
		foreach(AnimationState state in states){
			if(state==null){continue;}
			AnimationClip clip=state.clip;
			anim.RemoveClip(clip);
			anim.AddClip(clip,clip.name);
		}
		_LastQueueAnimState=null;
	}
	/// <summary>
	/// Turn-counted buffs and debuffs. Each counter pairs with a value that returns to neutral
	/// (multiplier 1, cut 0) when the counter reaches 0 in TurnUpdate.
	/// </summary>
	public class AbilityState{
		public float _DamageCut;//被ダメージ減少値
		public int _CutCount;//被ダメージ減少値の効果時間
		public float _MultiDefence;//被防御円増加値
		public int _MultiCount;//被ダメージ減少値の効果時間
		public int _StopTurn;//行動停止時間
		public bool _UseAbility;//アビリティ使用済み判定
		public float _LineAttack;//横列攻撃のきっかけとなる(リーダースキルの応答にも使用)
		/// <summary>
		/// Remaining turns of the line attack; _MultiLinePower reads _LineAttack only while this is
		/// not 0.
		/// </summary>
		public int _LineCount;
		public int _ConfusionTurn;//混乱時間
		public bool _FirstDead;//蘇生時一ターンのみ行動できなくなる
		public int _PoisonTurn;//毒状態時間
		public int _PoisonDamage;//毒ダメージ量
		public int _FrameTurn;//睡眠時間
		public int _FrameDamage;//睡眠解除ダメージの変動値
		public float _MultiAttack;
		public int _MultiAttackCnt;
		public float _StackAttackPow;//累積ダメージの上昇攻撃力
		public int _StackAttackTurn;//累積ダメージの上昇効果時間
		public float _StackAttackToDef;//累積ダメージの上昇防御力(攻撃が上がる時防御を取得)

		public void Reset(){//バフ状態をリセットする
			this._DamageCut=0f;
			this._CutCount=0;
			this._MultiDefence=1f;
			this._MultiCount=0;
			this._StopTurn=0;
			this._UseAbility=false;
			this._LineAttack=0f;
			this._LineCount=0;
			this._ConfusionTurn=0;
			this._PoisonTurn=0;
			this._PoisonDamage=0;
			this._FrameTurn=0;
			this._FrameDamage=0;
			_MultiAttack=1f;
			_MultiAttackCnt=0;
			_StackAttackPow=1f;
			_StackAttackTurn=-1;
			_StackAttackToDef=1f;
		}

		/// <summary>
		/// 自身のクローン値を渡す、プリミティブでない値のポインタは扱っていないので注意
		/// </summary>
		public AbilityState _Clone{get{
				// Every field is a value type, so the shallow copy does not share state with the
				// original.
				return this.MemberwiseClone() as AbilityState;
			}}
		/// <summary>
		/// Poison and sleep damage are applied before TurnUpdate decrements their counters.
		/// </summary>
		public void TurnAction(BattleQuestMonster useMonster){
			//猛毒
			if(_PoisonTurn>0){StateComputer(_PoisonDamage,useMonster);}
			//睡眠
			if(_FrameTurn>0){StateComputer(_FrameDamage,useMonster);}
		}
		private void StateComputer(int damage,BattleQuestMonster useMonster){//状態異常ダメージ
			ManagerStatusProxy status=useMonster._Status;
			// Example: life 50 and damage 80 clamp to 0; the popup shows 80 requested and 50 lost.
			// DeadFly does nothing if the monster survives.
			int nuikata=Mathf.Clamp(useMonster._LIFE-damage,0,useMonster._LIMIT);
			SingleObject<NGUIDamageEvent>.instance.m_CreateDamageEvent(damage,status.monster_hp_value-nuikata,useMonster,false);
			status.monster_hp_value=nuikata;
			//攻撃が当たって死亡したらスルー
			useMonster.DeadFly();
		}
		/// <summary>
		/// Each counter drops by one, floored at 0, and resets its value when it reaches 0. The
		/// stack counter ticks only when the monster was not stopped at the start of the turn, and
		/// bottoms out at -1, which resets both stack multipliers. Example: stack turn 1 goes to 0
		/// and stays active, then to -1 and resets.
		/// </summary>
		public void TurnUpdate(){//ターン更新
			bool noStopAtTurnStart=this._StopTurn==0;
			this._StopTurn=Mathf.Max(0,_StopTurn-1);
			this._CutCount=Mathf.Max(0,_CutCount-1);
			if(this._CutCount==0){this._DamageCut=0;}
			this._MultiCount=Mathf.Max(0,_MultiCount-1);
			if(this._MultiCount==0){this._MultiDefence=1f;}

			this._UseAbility=false;//使用済みフラグのリセット
			this._LineCount=Mathf.Max(0,_LineCount-1);//横列攻撃カウントを減らす
			if(this._LineCount==0){this._LineAttack=0.0f;}
			this._ConfusionTurn=Mathf.Max(0,_ConfusionTurn-1);

			this._PoisonTurn=Mathf.Max(0,_PoisonTurn-1);//猛毒カウントを減らす
			if(this._PoisonTurn==0){this._PoisonDamage=0;}
			this._FrameTurn=Mathf.Max(0,_FrameTurn-1);//睡眠カウントを減らす
			if(this._FrameTurn==0){this._FrameDamage=0;}

			_MultiAttackCnt=Mathf.Max(0,_MultiAttackCnt-1);
			if(_MultiAttackCnt==0){_MultiAttack=1f;}

			if(noStopAtTurnStart){//毎ターンごとに動く
				_StackAttackTurn=Mathf.Max(-1,_StackAttackTurn-1);
			}
			if(_StackAttackTurn==-1){//毎ターンごとに動く
				_StackAttackPow=1f;
				_StackAttackToDef=1f;
			}
		}
		//文字列化
		public string Serialize(){
			//文字列の連結
			string[] data_strings ={
				_DamageCut.ToString(),_CutCount.ToString(),_MultiDefence.ToString(),
				_MultiCount.ToString(),_StopTurn.ToString(),_UseAbility.ToString(),
				_LineAttack.ToString(),_LineCount.ToString(),_ConfusionTurn.ToString(),
				_FirstDead.ToString(),_PoisonTurn.ToString(),_PoisonDamage.ToString(),
				_FrameTurn.ToString(),_FrameDamage.ToString(),_MultiAttack.ToString(),
				_MultiAttackCnt.ToString(),_StackAttackPow.ToString(),_StackAttackTurn.ToString(),
				_StackAttackToDef.ToString()
			};
			// The 19 values are joined with '^' in the exact order Deserialize reads them.
			return string.Join("^",data_strings);
		}
		//各カウントの値を読み込む
		public void Deserialize(string code){
			//サーバーデータを元にカウントの値を設定する
			try{
				// Missing trailing fields take defaults: "0^2" sets _DamageCut 0 and _CutCount 2
				// and defaults the rest. Any parse failure is logged and Reset() restores neutral
				// values, discarding fields already parsed.
				string[] data_strings=code.Split(new char[]{'^'});
				int length=data_strings.Length;
				// _DamageCut:被ダメージ減少値 _CutCount:被ダメージ減少値の効果時間 _MultiDefence:被防御円増加値 _MultiCount:防御増加値の効果時間
				// _StopTurn:行動停止時間 _UseAbility:アビリティ使用済み判定
				// _LineAttack:横列攻撃のきっかけ _LineCount:横列攻撃の残り回数
				// _ConfusionTurn:混乱時間
				// _FirstDead:試合で死んだことがあるか
				// _PoisonTurn:毒状態時間 _PoisonDamage:毒ダメージ量
				// _FrameTurn:睡眠時間 _FrameDamage:睡眠解除ダメージの変動値
				// _MultiAttack:多段攻撃時倍率
				// _MultiAttackCnt:多段攻撃回数
				// _StackAttackPow:累積攻撃力
				// _StackAttackTurn:累積攻撃力上昇時間
				// _StackAttackToDef:累積防御力

				_DamageCut=(!string.IsNullOrEmpty(data_strings[0]))?float.Parse(data_strings[0]):0f;
				_CutCount=length>1?int.Parse(data_strings[1]):0;
				_MultiDefence=length>2?float.Parse(data_strings[2]):1f;
				_MultiCount=length>3?int.Parse(data_strings[3]):0;
				_StopTurn=length>4?int.Parse(data_strings[4]):0;
				_UseAbility=length>5?bool.Parse(data_strings[5]):false;
				_LineAttack=length>6?float.Parse(data_strings[6]):0f;
				_LineCount=length>7?int.Parse(data_strings[7]):0;
				_ConfusionTurn=length>8?int.Parse(data_strings[8]):0;
				_FirstDead=length>9?bool.Parse(data_strings[9]):false;
				_PoisonTurn=length>10?int.Parse(data_strings[10]):0;
				_PoisonDamage=length>11?int.Parse(data_strings[11]):0;
				_FrameTurn=length>12?int.Parse(data_strings[12]):0;
				_FrameDamage=length>13?int.Parse(data_strings[13]):0;
				_MultiAttack=length>14?float.Parse(data_strings[14]):1.0f;//多段攻撃の下地の値
				_MultiAttackCnt=length>15?int.Parse(data_strings[15]):0;//多段攻撃の回数
				_StackAttackPow=(length>16)?float.Parse(data_strings[16]):1;
				_StackAttackTurn=length>17?int.Parse(data_strings[17]):0;
				_StackAttackToDef=(length>18)?float.Parse(data_strings[18]):1;
			}catch(System.Exception e){//デバッグ出力
				DebugManager.G_SetDebugError(e);
				Reset();
			}
		}
	}

	/// <summary>
	/// Accumulates leader-skill effects on one monster. Multipliers combine by multiplication,
	/// while speed, critical, regeneration and gauge reduction add up. Reset must run before reuse.
	/// </summary>
	public class LeaderState {		
		
		//リーダードラクエ状態
		private enum e_LeaderSkillType{//リーダースキルの種類
			none=0,//未使用
			Attack=1,//攻撃力アップ
			Defense=2,//防御力アップ
			HpUp=3,//HPアップ
			SpeedUp=4,//スピードアップ
			CriticalUp=5,//クリティカルアップ
			Regene=6,//リーダー増加税処理
			AbilityUp=7,//アタッチタイムか、次のゲージまでの稼働量を二倍にする
			ApReduce=8,//アビリティのゲージ上昇量を減らす
			DamageCut=9,//属性補正による生存配置の下が上になる
			DethAttackUp=10,//乱戦時の攻撃力向上
			none_0=11,
			ApBoost=12,//自動的に溜まっていくアタックゲージ量を増やす（乱戦時）
			TurnRegene=13,//リーダースキルで付与されたリジェネ効果
			RaceAttack=14,//対象種族攻撃力アップ
			RaceDefence=15,//対象種族防御力アップ
			RaceHpUp=16,//対象種族体力最大値アップ
			RaceSpeedUp=17,//対象種族スピードアップ
			RaceCriticalUp=18,//対象種族クリティカル発生率アップ
		}
		private BattleQuestMonster _Parent;
		private ManagerStatusProxy _Status;
		public LeaderState(){}
		public int _TurnRegene{get;private set;}
		public int _Regene{get;private set;}
		public float _AbilityPlusBuf{get;private set;}
		public int _ApReduce{get;private set;}
		/// <summary>
		/// Indexed by attribute id minus one, for ids 1–5.
		/// </summary>
		public float[] _AtrDamageCutMagnif{get;private set;}//配列にして属性によってダメージカットを変動させる
		private float _DeadAttack{get;set;}
		/// <summary>
		/// Recomputed on every TurnUpdate from the team's dead border.
		/// </summary>
		public float _MultiDeadAttack{get;set;}
		private float _MultiPower{get;set;}
		private float _MultiBlock{get;set;}
		public float _MultiHP{get;private set;}
		public float _AddSpeed{get;private set;}
		public float _AddCritical{get;private set;}

		/// <summary>
		/// Attack multiplier combined with the current dead-border multiplier.
		/// </summary>
		public float _BufMultiPower{get{return _MultiPower*_MultiDeadAttack;}}
		public float _BufMultiBlock{get{return _MultiBlock;}}
		//デバッグ用
		public float _Debug_MultiPower{get{return _MultiPower;}}
		public float _Debug_MultiBlock{get{return _MultiBlock;}}
		public float _Debug_MultiHP{get{return _MultiHP;}}
		public float _Debug_AddSpeed{get{return _AddSpeed;}}
		public float _Debug_AddCritical{get{return _AddCritical;}}
		public float _Debug_Regene{get{return _Regene;}}
		public float _Debug_AbilityPlusBuf{get{return _AbilityPlusBuf;}}
		public int _Debug_ApReduce{get{return _ApReduce;}}
		public float[] _Debug_DamageCutMagnif{get{return _AtrDamageCutMagnif;}}
		public float _Debug_DeadAttack{get{return _DeadAttack;}}
		public int _Debug_TurnRegene{get{return _TurnRegene;}}
		
		/// <summary>
		/// Must be called before UpdateState, which returns false while no status is bound.
		/// </summary>
		public void UseParent(BattleQuestMonster parent){
			this._Parent=parent;
			UseStatus(parent._Status);
		}
		public void UseStatus(ManagerStatusProxy status){
			this._Status=status;
		}
		public void Reset (){
			
			this._Regene=0;
			this._TurnRegene=0;
			this._AbilityPlusBuf=1;
			this._ApReduce=0;
			// A fresh array is allocated here, so Reset restores the array after Release.
			this._AtrDamageCutMagnif=new float[]{1,1,1,1,1};
			this._DeadAttack=1;
			this._MultiDeadAttack=1;
			this._MultiPower=1;
			this._MultiBlock=1;
			this._MultiHP=1;
			this._AddSpeed=0;
			this._AddCritical=0;
		}
		//可変リーダースキル処理
		public bool UpdateState(BattleQuestMonster lMonster,MasterMonsterData.s_LeaderAbility param,ref UnitCtrl.ABI_TYPE abiType){
			//統率者がいなければ短絡
			if(_Status==null){return false;}
			//リーダー側だった場合は短絡
			if(lMonster&&!_Parent){return false;}
			//リーダースキルのターゲットタイプは現状(0:対象無し,1:アイテム,2:属性,3:モンスター指定,4:レベル,5:レアリティ,6:進化前情報)
			//対象系は基本的に攻撃属性
	
			//効果量
			float n=param.effect_n;
			//属性ID
			int type_id=_Status.data.type_id;
			//種族ID
			int race_id=_Status.data.race_id;
			
			//スキルタイプの受け取り
			e_LeaderSkillType eType=(e_LeaderSkillType)param.effect_type;
			// A true result means the skill applied and counts as used. ApBoost adds to the start
			// gauge and sets an icon, but returns false.
			switch(eType){
			case e_LeaderSkillType.Attack:
			case e_LeaderSkillType.Defense:
			case e_LeaderSkillType.HpUp:
			case e_LeaderSkillType.SpeedUp:
			case e_LeaderSkillType.CriticalUp:
				// Attribute-gated skills need the monster's attribute in 1–5 and equal to
				// effect_m.
				if(Mathf.Clamp(type_id,1,5)!=type_id){return false;}
				if(Mathf.Clamp(param.effect_m,1,5)!=param.effect_m){return false;}
				if(param.effect_m!=type_id){return false;}
				return UpAttackEndDefence(eType,n,ref abiType);
			case e_LeaderSkillType.Regene://リジェネ処理
				//ゲージ保持者が居ない場合は自分の体力を代わりに使う（ビルボード用）
				int param_max_hp=_Parent?_Parent._LIMIT:_Status.monster_max_hp_value;
				_Regene+=((int)(param_max_hp*n));
				abiType=UnitCtrl.ABI_TYPE.SUPPORT_UP;
				return true;
			case e_LeaderSkillType.TurnRegene:
				//ゲージ保持者が居ない場合は自分の体力を代わりに使う（ビルボード用）
				int turn_max_hp=_Parent?_Parent._LIMIT:_Status.monster_max_hp_value;
				_TurnRegene+=((int)(turn_max_hp*n));
				abiType=UnitCtrl.ABI_TYPE.SUPPORT_UP;
				return true;
			case e_LeaderSkillType.AbilityUp://アビリティゲージ上昇率アップ
				_AbilityPlusBuf*=(n);
				abiType=UnitCtrl.ABI_TYPE.SUPPORT_UP;
				return true;
			case e_LeaderSkillType.ApReduce://アビリティゲージ必要値圧縮		
				_ApReduce+=(int)(n);
				abiType=UnitCtrl.ABI_TYPE.SUPPORT_UP;
				return true;
			case e_LeaderSkillType.DamageCut://最前線時の被ダメージ減少
				// Skipped when effect_n is 0 or above 5. The attribute slot is chosen by effect_m.
				if(param.effect_n==0){return false;}//スキル効果が０の場合は短絡
				if(param.effect_n>5){return false;}//スキル効果が5を超える場合は短絡
				_AtrDamageCutMagnif[param.effect_m-1]*=n;
				abiType=UnitCtrl.ABI_TYPE.SUPPORT_UP;
				return true;
			case e_LeaderSkillType.DethAttackUp://士気で段階的に攻撃力アップ
				if(Mathf.Clamp(type_id,1,5)!=type_id){return false;}
				if(Mathf.Clamp(param.effect_m,1,5)!=param.effect_m){return false;}
				if(param.effect_m!=type_id){return false;}
				_DeadAttack*=n;
				abiType=UnitCtrl.ABI_TYPE.SUPPORT_UP;
				return true;
			case e_LeaderSkillType.RaceAttack://対象モンスターの種族攻撃力アップ
			case e_LeaderSkillType.RaceDefence:
			case e_LeaderSkillType.RaceHpUp:
			case e_LeaderSkillType.RaceSpeedUp:
			case e_LeaderSkillType.RaceCriticalUp:
				// Race-gated skills apply only when effect_m equals the monster's race id.
				if(param.effect_m!=race_id){return false;}
				return UpAttackEndDefence(eType,n,ref abiType);
			case e_LeaderSkillType.ApBoost://乱戦時優位に戦闘が進む（概念融合）

				//ゲージ保持者が居ない場合は無視する
				if(!SingleObject<BattleQuestManager>.isInstance()||!lMonster){return false;}
				SingleObject<BattleQuestManager>.instance.StartGauge_Add(lMonster._TeamID,(int)n);
				lMonster._LeaderFrameView=true;
				abiType=UnitCtrl.ABI_TYPE.SUPPORT_UP;
				return false;
			}
			return false;
		}

		/// <summary>
		/// Routes both the attribute and race variants to the same multiplier or additive field and
		/// sets the matching icon.
		/// </summary>
		private bool UpAttackEndDefence(e_LeaderSkillType type,float value_m,ref UnitCtrl.ABI_TYPE abiType){
			switch(type){
			case e_LeaderSkillType.Attack:
			case e_LeaderSkillType.RaceAttack:
				_MultiPower*=(value_m);
				abiType=UnitCtrl.ABI_TYPE.ATTACK_UP;				
				return true;
			case e_LeaderSkillType.Defense:
			case e_LeaderSkillType.RaceDefence:
				_MultiBlock*=(value_m);
				abiType=UnitCtrl.ABI_TYPE.DEFENSE_UP;
				return true;
			case e_LeaderSkillType.HpUp:
			case e_LeaderSkillType.RaceHpUp:
				_MultiHP*=(value_m);
				abiType=UnitCtrl.ABI_TYPE.SUPPORT_UP;
				return true;
			case e_LeaderSkillType.SpeedUp:
			case e_LeaderSkillType.RaceSpeedUp:
				_AddSpeed+=(value_m);
				abiType=UnitCtrl.ABI_TYPE.SUPPORT_UP;
				return true;
			case e_LeaderSkillType.CriticalUp:
			case e_LeaderSkillType.RaceCriticalUp:
				_AddCritical+=(value_m);
				abiType=UnitCtrl.ABI_TYPE.SUPPORT_UP;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Example: _DeadAttack 1.5 with a dead border of 0.4 gives a multiplier of 1.2. Without a
		/// parent, nothing changes.
		/// </summary>
		public void TurnUpdate(){
			//所有モンスターが存在しない場合は変化しない
			if(!_Parent){return;}
			//士気付きリーダー処理

			_MultiDeadAttack=1;
			if(_DeadAttack!=1){//リーダー死亡時攻撃力状態の時だけ重い処理を行う
				BattleQuestManager manager=SingleObject<BattleQuestManager>.instance;
				_MultiDeadAttack=Mathf.Lerp(1,_DeadAttack,(_Parent._TeamID==e_TeamType.Mine)?manager._MineDeadBorder:manager._EnemDeadBorder);
			}
		}
		public void ActiveReset(){
			// Resets only the dead-border multiplier; the accumulated skills are kept.
			_MultiDeadAttack=1;//モンスター生成でデットモーション発動のリセットを行う
		}
		//リリース処理（ゲットデータを使わない場合は配列をnullにして破棄する）
		public void Release(){
			// Reset reallocates this array.
			_AtrDamageCutMagnif=null;
		}
	}
	/// <summary>
	/// Gauge adjustment callback. UseAbility and DeadFly pass the amount.
	/// </summary>
	public delegate void DecrementData(int decrement);
}
