/*
 * Per-monster component holding display tuning values: facing angle, attribute textures, shadow
 * type, a position offset for each screen, and view scale multipliers. It has no logic apart from
 * clearing the texture list on teardown. Offsets default to zero and scale multipliers to 1, so an
 * unedited component carries neutral values. Positions are full vectors per screen, while the
 * multipliers are single floats applied uniformly, so each screen can be tuned independently
 * without touching the others.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists the component under this entry in the editor's Add Component menu.
/// </summary>
[AddComponentMenu("Band MonsterSetting")]
/// <summary>
/// モンスター個別の座標調整.
/// </summary>
public class MonsterSetting : MonoBehaviour
{
	/// <summary>
	/// 表示時の向き.
	/// </summary>
	public float StandRotation;

	/// <summary>
	/// モンスターの属性.
	/// </summary>
	public List<Texture> Attributes = new List<Texture>();
	
	/// <summary>
	/// モンスターの足元に表示される影のタイプ.
	/// </summary>
	public ShadowType Shadow = ShadowType.M;
	
	// ----------------------------------------- 編成 -----------------------------------------
	public Vector3 OrganizationPosition = Vector3.zero;
	
	// ----------------------------------------- 詳細 -----------------------------------------
	public Vector3 DetailPosition = Vector3.zero;
	
	// ----------------------------------------- 排出 -----------------------------------------
	public Vector3 GachaPosition = Vector3.zero;

	// ----------------------------------------- 経験値付与 -----------------------------------------
	public Vector3 AddExpPosition = Vector3.zero;

	// ----------------------------------------- 進化 -----------------------------------------
	public Vector3 EvolutionPosition = Vector3.zero;

	// ----------------------------------------- 葉化 -----------------------------------------
	public Vector3 ViewEvolutionPosition = Vector3.zero;

	// ----------------------------------------- 影の座標 - -----------------------------------------
	public Vector3 ShadowOffSetPosition = Vector3.zero;

	// ----------------------------------------- 目線の座標 - -----------------------------------------
	public Vector3 iPhoneOffSetPosition = Vector3.zero;

	// ----------------------------------------- マイホーム -----------------------------------------
	public float MultiMyHomeView = 1;
	
	// ----------------------------------------- 進化 -----------------------------------------
	public float MultiEvolutionView = 1;
	
	// ----------------------------------------- 排出 -----------------------------------------
	public float MultiGachaView = 1;
	
	// ----------------------------------------- 詳細 -----------------------------------------
	public float MultiDetailView = 1;
	
	// ----------------------------------------- 図鑑 -----------------------------------------
	public float MultiPictorialView = 1;
	
	// ----------------------------------------- 経験値付与 -----------------------------------------
	public float MultiAddExperienceView = 1;
	
	/// <summary>
	/// 解放
	/// </summary>
	private void OnDestory()
	{
		// Empties the list only; the textures themselves are not destroyed here.
		Attributes.Clear();
	}
}
