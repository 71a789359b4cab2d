/*
 * Derives the experience figures for the result screen from the experience held before a battle
 * and the reward earned. It finds the level before and after the reward using
 * MasterPlayerLevelData. It then turns each side's progress within its level into a 0..1 gauge
 * fill. The previous takt level and the optional area bonus list are stored unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleQuestResultParam
{
	public int						m_GetExp = 0;			// 獲得経験値
	public int						m_NowLevel;				// 元々のレベル
	public int						m_LevelUpCount;			// 上昇したレベル
	public float					m_StartExpGauge;		// 経験値ゲージ開始値
	public float					m_LastExpGauge;			// 経験値ゲージ終了値
	public int						m_BeforeTaktLevel;
	public List<MasterQuestData.s_AreaBonus>		m_AreaBonusList;

	// 戦果獲得アイテムアイコンリスト
	public List<UISprite>			m_ItemIcons = new List<UISprite> ();

	/// <summary>
	/// コンストラクタ
	///
	/// 現在の経験値と、獲得した経験値からパラメータを生成
	/// リザルト時の経験値ゲージなどに利用する。
	///
	/// </summary>
	/// <param name="_now_exp"></param>
	/// <param name="_reward_exp"></param>
	public BattleQuestResultParam( int _now_exp, int _reward_exp, int _level, int _takt_level, List<MasterQuestData.s_AreaBonus> _area_bonus = null )
	{
		MasterPlayerLevelData p = new MasterPlayerLevelData();

		// 現在のレベルを求める
		m_NowLevel = p.m_GetPlayerLevel( _now_exp );

		// 獲得後の経験値を求める。
		int after_exp = _now_exp + _reward_exp;
		
		// 獲得経験値の格納
		m_GetExp = _reward_exp;

		// レベルアップ回数情報格納
		m_LevelUpCount = p.m_GetPlayerLevel( after_exp ) - m_NowLevel;
		
		// レベルアップ後のレベルを求める
		int after_level = m_NowLevel + m_LevelUpCount;

		// 2つのレベル帯 - 2つのレベル帯の経験値
		Dictionary<int, int> dic = p.m_GetExpForNextLevels ( new int[]
			{
				m_NowLevel + 1,			// 現在のレベルの次のレベル。
				m_NowLevel,				// 現在のレベル。
				after_level + 1,		// レベルアップ後のレベルの次のレベル。
				after_level				// レベルアップ後のレベル。(ex...Lv2 -> Lv5でレベルが3つ上がった場合、Lv5 になる。)
			} );

		// A level missing from the returned table reads as a threshold of 0.
		int next_exp1		= dic.ContainsKey ( m_NowLevel + 1 ) ? dic[ m_NowLevel + 1 ] : 0;	// 現在のレベルの次のレベルの経験値
		int now_exp1		= dic.ContainsKey ( m_NowLevel )	 ? dic[ m_NowLevel ] : 0;		// 現在のレベルの経験値
		int next_exp2		= dic.ContainsKey ( after_level + 1 ) ? dic[ after_level + 1 ] : 0;	// レベルアップ後のレベルの次のレベルの経験値
		int now_exp2		= dic.ContainsKey ( after_level )	 ? dic[ after_level ] : 0;		// レベルアップ後のレベルの経験値

		// For example, if level 2 starts at 100 and level 3 at 250, then 160 experience gives a
		// span of 150 and a start gauge of (160-100)/150 = 0.4. A zero span divides by 1 instead.
		int maxSpan			=	next_exp1 - now_exp1;	// 現在のレベルの経験値スパン
		int maxSpan2		=	next_exp2 - now_exp2;	// レベルアップ後のレベルの経験値スパン
		
		// 0～1に計算されたゲージの長さを求める。
		m_StartExpGauge		= ( _now_exp - now_exp1 ) / (float)( maxSpan != 0 ? maxSpan : 1 );	// ランクアップ前のゲージ量算出
		m_LastExpGauge		= ( after_exp - now_exp2 ) / (float)( maxSpan2 != 0 ? maxSpan2 : 1 );	// ランクアップ後のゲージ量算出
		
		// When the next level is missing, its threshold is 0, so the span turns negative.
		// Experience past the level's threshold then gives a negative ratio, which these clamps
		// turn into an empty gauge.
		if( m_StartExpGauge > 1 )	m_StartExpGauge = 1;
		if( m_StartExpGauge < 0 )	m_StartExpGauge = 0;
		if( m_LastExpGauge > 1 )	m_LastExpGauge = 1;
		if( m_LastExpGauge < 0 )	m_LastExpGauge = 0;
		
		// 前の戦術レベル情報格納
		m_BeforeTaktLevel = _takt_level;
		m_AreaBonusList = _area_bonus;
	}


	
	/// <summary>
	/// レベルアップが発生しているかチェック
	/// </summary>
	/// <returns></returns>
	public bool m_CheckLevelUp()
	{
		// True only when the reward raised the level by at least one.
		return m_LevelUpCount > 0;
	}
}
