/*
 * Holds the formation slots in m_BlockList and moves them only along y. m_SelectPosition drops
 * every slot except the chosen one to m_DownHeight, and m_ResetBlocks puts every slot back at y 0.
 * m_ClearMonster destroys whatever objects sit under the slots.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 編成モンスター置き場
/// </summary>
public class OrganizationBlock : MonoBehaviour
{
	public List<GameObject> m_BlockList;	// 一覧

	[HideInInspector]
	public float m_DownHeight;				//  下がる高さ

	//=========================================================================
	/// <summary>
	/// 初期化
	/// </summary>
	private void Awake()
	{

	}

	//=========================================================================
	/// <summary>
	/// 選択したモンスター以外を後ろに引っ込める
	/// </summary>
	/// <param name="_OrganizationPosition"> 位置 </param>
	public void m_SelectPosition( int _OrganizationPosition )
	{
		Vector3 pos = new Vector3();	// ローカルポジション

		// An index outside the list, such as -1, drops every slot.
		for( int i = 0; i < m_BlockList.Count; i++ )
		{
			pos = m_BlockList[i].transform.localPosition;

			// 選択されているならそのまま
			if( _OrganizationPosition == i )
			{
				continue;
			}

			pos.y = m_DownHeight;

			m_BlockList[i].transform.localPosition = pos;

		}
	}

	//=========================================================================
	/// <summary>
	/// 編成モンスターを消す
	/// </summary>
	public void m_ClearMonster()
	{
		for( int i = 0; i < m_BlockList.Count; i++ )
		{
			// Destroy takes effect at the end of the frame, so the child count stays fixed while
			// the loop runs and every child is reached.
			for( int j = 0; j < m_BlockList[i].transform.GetChildCount(); j++ )
			{
				Destroy(m_BlockList[i].transform.GetChild(j).gameObject);
			}
		}
	}

	//=========================================================================
	/// <summary>
	/// ブロックを戻す
	/// </summary>
	public void m_ResetBlocks()
	{
		Vector3 pos = Vector3.zero;	// ローカルポジション

		for( int i = 0; i < m_BlockList.Count; i++ )
		{
			pos = m_BlockList[i].transform.localPosition;
			{
				pos.y = 0;
			}
			m_BlockList[i].transform.localPosition = pos;
		}
	}
}
