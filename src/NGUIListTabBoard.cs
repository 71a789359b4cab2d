/*
 * Switches a two-tab header between four scenes. m_SetTabDepth moves the front tab to z
 * g_FrontTabDepth and the other tab to g_BackTabDepth, swaps the label and background sprites, and
 * shows the sell button only in the monster box and item box scenes. After the switch, both label
 * sprites are rescaled. Monster box and strong put the left tab in front; item box and evolution
 * put the right tab in front.
 */
using System;

using UnityEngine;

[Serializable]
public class NGUIListTabBoard : MonoBehaviour
{
	public NGUIScrollbar m_Scrollbar;
	public GameObject m_SellButton;
	public GameObject m_TabBoard;
	public Transform m_MonsterBoxButton;
	public Transform m_ItemBoxButton;
	
	public string g_MonsterBoxString = "UI07002_00";
	public string g_ItemBoxString = "UI09001_00";
	public string g_StrongString = "UI00069_00";
	public string g_EvolutionBoxString = "UI00068_00";
	
	/// <summary>
	/// Tabs are ordered by local z: the front uses -100, and the back keeps its default of 0 unless
	/// set in the inspector.
	/// </summary>
	public float g_FrontTabDepth = -100;
	public float g_BackTabDepth;
	
	//　テキスト変更
	public UISprite m_LeftTabString;
	public UISprite m_LeftTabSprite;
	public UISprite m_RightTabString;
	public UISprite m_RightTabSprite;
	
	public void m_SetTabDepth(e_Scene _Scene)
	{
		switch(_Scene)
		{
			case e_Scene.SceneMonsterBox:	//　モンスターBOXだった場合
				m_SellButton.gameObject.SetActiveRecursively(true);
				// Only x and z differ between the tabs: left at x -226, right at x -35, both at y
				// 264.5.
				m_MonsterBoxButton.localPosition = new Vector3(-226, 264.5f, this.g_FrontTabDepth);
				m_ItemBoxButton.localPosition = new Vector3(-35, 264.5f, this.g_BackTabDepth);
				m_LeftTabString.spriteName = g_MonsterBoxString;
				m_RightTabString.spriteName = g_ItemBoxString;
				m_LeftTabSprite.spriteName = "UI00041_00";
				m_RightTabSprite.spriteName = "UI00043_00";
				break;
				
			case e_Scene.SceneItemBox:		//　アイテムBOXだった場合
				m_SellButton.gameObject.SetActiveRecursively(true);
				m_MonsterBoxButton.localPosition = new Vector3(-226, 264.5f, this.g_BackTabDepth);
				m_ItemBoxButton.localPosition = new Vector3(-35, 264.5f, this.g_FrontTabDepth);
				m_LeftTabString.spriteName = g_MonsterBoxString;
				m_RightTabString.spriteName = g_ItemBoxString;
				m_LeftTabSprite.spriteName = "UI00043_00";
				m_RightTabSprite.spriteName = "UI00042_00";
				break;
			// Uses the same positions and backgrounds as the monster box case, but with the strong
			// and evolution labels and the sell button hidden.
			case e_Scene.SceneStrong:	//　モンスター強化だった場合
				m_SellButton.gameObject.SetActiveRecursively(false);
				m_MonsterBoxButton.localPosition = new Vector3(-226, 264.5f, this.g_FrontTabDepth);
				m_ItemBoxButton.localPosition = new Vector3(-35, 264.5f, this.g_BackTabDepth);
				m_LeftTabString.spriteName = g_StrongString;
				m_RightTabString.spriteName = g_EvolutionBoxString;
				m_LeftTabSprite.spriteName = "UI00041_00";
				m_RightTabSprite.spriteName = "UI00043_00";
				break;
				
			case e_Scene.SceneEvolution:		//　モンスター進化だった場合
				m_SellButton.gameObject.SetActiveRecursively(false);
				m_MonsterBoxButton.localPosition = new Vector3(-226, 264.5f, this.g_BackTabDepth);
				m_ItemBoxButton.localPosition = new Vector3(-35, 264.5f, this.g_FrontTabDepth);
				m_LeftTabString.spriteName = g_StrongString;
				m_RightTabString.spriteName = g_EvolutionBoxString;
				m_LeftTabSprite.spriteName = "UI00043_00";
				m_RightTabSprite.spriteName = "UI00042_00";
				break;
			// Other scenes leave the tabs as they were, yet still reach the rescale below.
			default:
				break;
		}
		
		NGUIHelper.g_SetSpriteScale(m_LeftTabString, 1.0f);
		NGUIHelper.g_SetSpriteScale(m_RightTabString, 1.0f);
	}
	
	void OnDestroy()
	{
		g_MonsterBoxString = string.Empty;
		g_ItemBoxString = string.Empty;
		g_StrongString = string.Empty;
		g_EvolutionBoxString = string.Empty;
		
		m_Scrollbar = null;
		m_SellButton = null;
		m_TabBoard = null;
		m_MonsterBoxButton = null;
		m_ItemBoxButton = null;
		
		m_LeftTabString = null;
		m_LeftTabSprite = null;
		m_RightTabString = null;
		m_RightTabSprite = null;
	}	
}
