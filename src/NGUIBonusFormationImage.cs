#pragma warning disable 0219
using UnityEngine;
using System.Collections.Generic; //Dictionary
#pragma warning restore 0219

/// <summary>
/// Adds bonus data, the unexplored and achieved marks, and a tap handler to a formation image.
/// </summary>
public class NGUIBonusFormationImage : NGUIFormationImage {
	/// <summary>
	/// 未探検の陣形を表すクエスチョン
	/// </summary>
	public GameObject m_Question;

	/// <summary>
	/// 達成した陣形を表すレシート
	/// </summary>
	public GameObject m_ReceipMark;

	/// <summary>
	/// 陣形パーツを配置するレイアウト
	/// </summary>
	public GameObject m_FormationLayout;

	/// <summary>
	/// 陣形ボーナスのデータ
	/// </summary>
	public MasterFormationBookBonusData.s_FormationBonus BonusData;

	/// <summary>
	/// 陣形をタップした時の処理をするためのコンポーネント
	/// </summary>
	public UIButtonMessage m_SelectButton;

	private void OnDestory()
	{
		m_Question = null;
		m_ReceipMark = null;
		m_FormationLayout = null;
		m_SelectButton = null;
	}
}
