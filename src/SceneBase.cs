/*
 * Base class for screens under the SceneManager. m_Awake names the object after m_Scene, parents
 * it to the manager with unit scale at the origin, and stores it in m_SceneList at that enum's
 * index. Scene changes go through m_SendSceneMessage. m_TabMenuCallback sends m_SceneEnd by name
 * to g_SelfObject, so a subclass must supply that method.
 */
using UnityEngine;

[System.Serializable]
public class SceneBase : MonoBehaviour
{
	/// <summary>
	/// Static, so every scene shares one value, and whichever scene set it last receives
	/// m_TabMenuCallback's message.
	/// </summary>
	public static GameObject g_SelfObject  = null;			//自オブジェクト

	// << システム >>
	protected	SceneManager		sceneManager			= null;

	public e_Scene		m_Scene;								//列挙型クラス名前

	//-----------------------------------------------------------------------//
	/// <summary>
	/// 自分を登録する
	/// </summary>
	public void m_Awake()
	{
		//-------------------.
		//	親
		if( sceneManager == null )
		{
			// A subclass may already have set sceneManager; it is fetched only while still null.
			sceneManager = SingleObject<SceneManager>.instance;
		}

		this.gameObject.name = m_Scene.ToString();
		Transform sceneTransform = transform;
		sceneTransform.parent		= sceneManager.transform;
		sceneTransform.localScale	= NGUIHelper.g_Scale1;
		sceneTransform.localPosition = NGUIHelper.g_Position0;


		//-------------------.
		//	自己登録
		sceneManager.m_SceneList[(int)m_Scene] = this.gameObject;
	}

	// >> システム >>--------------------------------------------------------

	//============================================================
	// パネルをON
	public void PanelOn()
	{
		// Passing true includes panels on inactive children.
		UIPanel[] panels = this.gameObject.GetComponentsInChildren<UIPanel>(true);
		foreach(UIPanel panel in panels)
		{
			panel.enabled = true;
		}
	}



	//============================================================
	// パネルをOff
	public void PanelOff()
	{
		UIPanel[] panels = this.gameObject.GetComponentsInChildren<UIPanel>(true);
		foreach(UIPanel panel in panels)
		{
			panel.enabled = false;
		}
	}


	// << Method >> ==========================================================//

	//-----------------------------------------------------------------------//
	/// <summary>
	/// 終了してシーンマネージャーに報告
	/// </summary>
	/// <param name="_Scene">シーン</param>
	protected void m_SendSceneMessage( e_Scene _Scene )
	{
		sceneManager.OnSceneChangeCallBack( _Scene );
	}




	//================================================================//
	//================================================================//
	//================================================================//
	// TAB

	//============================================================
	// タブメニューのコールバック
	public bool m_TabMenuCallback(e_Scene _scene)
	{
		// プレイシーン
		if( _scene == SingleObject<SceneManager>.instance.m_PlayScene )
		{
			// Choosing the play scene does nothing and returns false; any other scene returns true
			// after the message is sent.
			return false;
		}

		g_SelfObject.SendMessage("m_SceneEnd", _scene);

		return true;
	}
	//オブジェクト削除時にsceneManagerの取得リンクも切る
	private void OnDestroy()
	{
		sceneManager = null;
	}
}
