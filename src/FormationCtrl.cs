/*
 * Drives one side's row of unit slots in battle; m_nType picks player or enemy. Each frame Update
 * advances a shared sine pulse and passes its alpha and the side's ability gauge to every unit. It
 * also passes the alpha to the raid panel, top menu and damage-up sprite, and drops the target
 * once its monster dies. Setup fills the slots from a monster array. SetTarget keeps one selected
 * unit in step with BattleQuestManager._SelectMonster, and SetAbilityTarget lays an ability's
 * point pattern onto the grid around a main target.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class FormationCtrl : MonoBehaviour {
	private UnitCtrl m_Target;			//現在のターゲット
	/// <summary>
	/// Pulse clock in seconds; Update winds it back by one full period each cycle so the sine stays
	/// continuous.
	/// </summary>
	private float	 m_nAbiAlphaTime;
	
	public enum TYPE {					//敵 or プレイヤー
		PLAYER,
		ENEMY
	}
	public TYPE m_nType;				//現在の陣系
	public List<UnitCtrl>	m_UnitArray = new List<UnitCtrl>();
	public SelectPanelCtrl	m_SelectPanelCtrl;
	public SelectPanelCtrl  m_RaidPanelCtrl;
	public UISprite			m_DamageUpSprite = null;
	public TopMenuCtrl		m_TopMenuCtrl = null;
	// Use this for initialization
	void Start () {
		m_nAbiAlphaTime = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		float			deltaTime = Time.deltaTime;
		
		m_nAbiAlphaTime += deltaTime;
		bool	bAbiPlus = false;
		// The pulse sin(t*1.9π) repeats every 1/0.95 ≈ 1.053 s. The wrap fires slightly early, at
		// t ≥ (2 − 6·dt)/1.9, which is (2 − 0.1)/1.9 = 1.0 s at 60 fps. Subtracting a whole period
		// leaves t a little negative without changing alpha, and bAbiPlus flags that one frame to
		// every unit.
		if ( m_nAbiAlphaTime*1.9f >= 2f - deltaTime*6f ) {
			m_nAbiAlphaTime -= 1.0f/0.95f;
			bAbiPlus = true;
		}
		
		//現在のEmAbilityGaugeをセットする
		if ( !SingleObject<BattleQuestManager>.isInstance() ) {
			// Without a BattleQuestManager the clock keeps running but no unit, panel or sprite is
			// touched this frame.
			return;
		}
		// The player side reads _AbilityGauge; the enemy side overrides it with _EmAbilityGauge.
		int					nMyAbilityGauge = SingleObject<BattleQuestManager>.instance._AbilityGauge;
		if ( m_nType == TYPE.ENEMY ) {
			nMyAbilityGauge = SingleObject<BattleQuestManager>.instance._EmAbilityGauge;
		}
		
		//アルファ値を算出する
		float	alpha = Mathf.Sin(m_nAbiAlphaTime*1.9f * Mathf.PI) * 0.5f + 0.5f;
		Color	col;
		
		//各ユニットのステータス描画
		foreach(UnitCtrl unit in m_UnitArray) {
			// Alpha swings between 0 and 1. Every unit gets the same alpha, gauge and wrap flag,
			// so their highlights blink in step.
			unit.SetAbilityOK(alpha, nMyAbilityGauge, bAbiPlus);
		}
		
		col = new Color(1,1,1,alpha);
		if ( m_RaidPanelCtrl ) {
			m_RaidPanelCtrl.UpdateColor(col);
		}
		if ( m_TopMenuCtrl ) {
			m_TopMenuCtrl.LabelColorChange(alpha);
		}
		
		if ( m_DamageUpSprite ) {
			// The damage-up sprite is shown, pulsing with the same alpha, only while the raid
			// data's use_continue_count is nonzero.
			if ( BattleQuestManager._LocalRaidData.use_continue_count != 0 ) {
				m_DamageUpSprite.gameObject.SetActiveRecursively(true);
				m_DamageUpSprite.color = col;
			}
			else {
				m_DamageUpSprite.gameObject.SetActiveRecursively(false);
			}
		}
		
		
		// A dead target is released by calling its own SetTarget and clearing the field;
		// BattleQuestManager._SelectMonster is not changed here.
		if ( m_Target != null && m_Target.m_Monster._isAlive == false ) {
			//死んでたら選択解除
			m_Target.SetTarget();
			m_Target = null;
		}
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize() {
		// Resets the target and the pulse clock, clears every unit's icon and hides the damage-up
		// sprite until Update next sees a nonzero continue count.
		m_Target = null;
		m_nAbiAlphaTime = 0f;
		foreach(UnitCtrl unit in m_UnitArray) {
			unit.ClearIcon();
		}
		if ( m_DamageUpSprite ) {
			m_DamageUpSprite.gameObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// ステータスを引数で受け取ったリストからセット
	/// </summary>
	/// <param name="monsterList">モンスター</param>
	public void Setup(BattleQuestMonster[] monsterList) {
		// Every slot is hidden first, so slots past the end of monsterList stay hidden, and
		// monsters beyond the slot count are ignored. Example: 5 slots and 3 monsters fill slots
		// 0–2 and leave 3–4 hidden.
		SetAllDisable();
		for ( int i = 0; i < monsterList.Length; i++ ) {
			if ( i >= m_UnitArray.Count ) { break; }
			m_UnitArray[i].SetParam(monsterList[i]);
		}
	}
	
	/// <summary>
	/// 位置設定
	/// </summary>
	public void UpdatePosition() {
		foreach ( UnitCtrl unit in m_UnitArray ) {
			unit.SetDispPos();
			unit.CheckAbilitySet();
		}
	}
	
	/// <summary>
	/// すべて見えなくする
	/// </summary>
	public void SetAllDisable() {
		foreach ( UnitCtrl unit in m_UnitArray ) {
			unit.SetDisp(false);
		}
	}
	
	/// <summary>
	/// ターゲットを設定
	/// </summary>
	/// <param name="unit"></param>
	public void SetTarget( UnitCtrl unit) {
		// Choosing the current target again deselects it. Choosing another unit calls SetTarget on
		// the old target first, then moves the selection. In both cases the chosen unit's
		// SetTarget is called, so unit must not be null.
		if ( m_Target != unit ) {
			if ( m_Target != null ) { m_Target.SetTarget(); }
			m_Target = unit;
		}
		else {
			m_Target = null;
		}
		unit.SetTarget();
		// BattleQuestManager._SelectMonster mirrors the outcome, and is null when nothing is
		// selected.
		if ( m_Target != null ) {
			SingleObject<BattleQuestManager>.instance._SelectMonster = m_Target.m_Monster;
		}
		else {
			SingleObject<BattleQuestManager>.instance._SelectMonster = null;
		}
	}
	
	/// <summary>
	/// 敵フォーメーションにいるユニットが全部死んでいるか.
	/// </summary>
	/// <returns>The annihilated.</returns>
	public bool IsAnnihilated() {
		// Starts true, so an empty list, or one holding only empty or Parts slots, counts as
		// annihilated; any living non-Parts monster makes it false.
		bool	bResult = true;
		foreach ( UnitCtrl unit in m_UnitArray ) {
			if ( unit.m_Monster == null ) { continue; }
			if ( unit.m_Monster._RaidType == e_RaidType.Parts ) { continue; }
			if ( unit.m_Monster._isAlive == true ) { bResult = false; }
		}
		return bResult;
	}
	
	/// <summary>
	/// アビリティターゲットを設定する
	/// </summary>
	/// <param name="pointList">The point list.</param>
	public void SetAbilityTarget(UnitCtrl mainTarget, UnitCtrl abilityUnit, List<int> pointList, List<int> DlevelList) {
		// 対象になるユニットを初期化
		foreach ( UnitCtrl unit in m_UnitArray ) {
			// Units and out-of-range markers are reset before the new pattern is drawn, so
			// repeated calls don't pile up.
			unit.DisableAbilityTarget();
		}
		// 範囲外選択の表示を初期化
		m_SelectPanelCtrl.Clear();
		
		// 味方かどうか
		bool	bFriend = true;
		if ( m_nType == TYPE.ENEMY ) { bFriend = false; }
		
		// The main target is marked at level 0 whatever the point list holds.
		mainTarget.SetAbilityTarget(0);
		// 元の位置を算出（アビリティ対象者を軸として、ポイントからその方向と座標を算出する）
		int	rootPosID = mainTarget.m_nPosIndex;
		// Grid coordinates of the main target; each point is resolved as an offset from here.
		Vector3 rootPos = BM_Common.LocationID_ToVector3(rootPosID);
		// 各ポイントをループしていく
		for ( int i = 0; i < pointList.Count; i++ ) {
			// ２５は除外する
			if ( pointList[i] == 25 ) { continue; }
			
			// 位置取得
			Vector3? abiPos = BM_Common.AbilityLocation_PointOffSet( rootPos, pointList[i] );
			// Points equal to 25 and points that give no offset are skipped.
			if ( !abiPos.HasValue ) { continue; }
			
			Vector3 pos = abiPos.Value;
			// アビリティ判定点が範囲外ならはじく。
			if ( pos.x < 1 || pos.x > 3 ) { continue; }
			// Only positions with x in 1..3 and z in 1..5 are on the grid; anything else is
			// dropped without a marker.
			if ( pos.z < 1 || pos.z > 5 ) { continue; }

			// DlevelList is read with the same index as pointList, so it must be at least as long.
			int	abiID = BM_Common.Vector3_ToLocationID(pos);
			bool	bBreak = false;

			foreach ( UnitCtrl unit in m_UnitArray ) {
				if ( unit.m_nPosIndex == abiID ) {
					unit.SetAbilityTarget(DlevelList[i]);
					bBreak = true;
					break;
				}
			}
			
			// 箱外選択を表示
			if ( bBreak == false ) {
				// No unit stands in this in-range cell, so the select panel draws a marker there
				// instead, flagged friend or enemy by m_nType.
				m_SelectPanelCtrl.AddSelect( bFriend, pos, DlevelList[i] );
			}
		}
	}
	
	/// <summary>
	/// アビリティターゲットを解除する。
	/// </summary>
	public void ClearAbilityTarget() {
		// 対象になるユニットを初期化
		foreach ( UnitCtrl unit in m_UnitArray ) {
			// The same reset that SetAbilityTarget performs first, without drawing a new pattern.
			unit.DisableAbilityTarget();
		}
		// 範囲外選択の表示を初期化
		m_SelectPanelCtrl.Clear();
	}
	
	/// <summary>
	/// モンスターからフォーメーションの枠を探し、その枠への参照を返す。
	/// </summary>
	public UnitCtrl SearchUnit( BattleQuestMonster monster ) {
		// Matches by reference and returns the first slot holding the monster, or null if none
		// does.
		foreach ( UnitCtrl unit in m_UnitArray ) {
			if ( unit.m_Monster == monster ) {
				return unit;
			}
		}
		return null;
	}
	
	/// <summary>
	/// ユニットの全アビリティ使用終了を宣言する。
	/// </summary>
	public void EndUseAbilityAll() {
		foreach ( UnitCtrl unit in m_UnitArray ) {
			unit.EndUseAbility();
		}
	}
	
	/// <summary>
	/// ユニットがチョイス出来るかどうかを設定する
	/// </summary>
	public void SetEnableChoice( bool bEnable ) {
		foreach ( UnitCtrl unit in m_UnitArray ) {
			unit.EnableChoice( bEnable );
		}
	}
	
	/// <summary>
	/// リーダースキル発動
	/// </summary>
	public void StartLeaderAbility( UnitCtrl.ABI_TYPE type , BattleQuestMonster monster ) {
		// リーダースキル発動対象者を探す
		foreach ( UnitCtrl unit in m_UnitArray ) {
			// Only the first slot holding this monster starts the effect; nothing happens if none
			// matches.
			if ( unit.m_Monster == monster ) {
				unit.StartLeaderAbility(type);
				break;
			}
		}
	}
	
	/// <summary>
	/// フォーメーション発動
	/// </summary>
	public void StartFormationEffect( bool bArrowOnly ) {
		// フォーメーションアニメ発動
		foreach ( UnitCtrl unit in m_UnitArray ) {
			unit.StartFormationEffect( bArrowOnly );
		}
	}
	
	/// <summary>
	/// 廃棄された時に呼び出される
	/// </summary>
	void OnDestroy() {
		// Drops references on teardown; the list is emptied, not the units themselves.
		m_UnitArray.Clear();
		m_Target = null;
		m_SelectPanelCtrl = null;
	}
}
