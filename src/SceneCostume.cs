/*
 * Lists the costumes the user owns as buttons and sends the chosen one to the server. Awake takes
 * the UserData and SocialHelper singletons, then Initialize builds one CostumeItem prefab per
 * entry of m_PlayerCostumeList, stacked downward under m_CostumeList. The chosen id goes to
 * socialHelper.m_SendPlayerSetBodyId as a coroutine, which is given this object and the name of
 * CostumeChangeEndCallBack.
 */
using UnityEngine;
using System.Collections.Generic;

//=========================================
// SceneCostumeクラス
//-----------------------------------------
// [ 概要 ]
// 着せ替えシーンクラス.
// The menu's COSTUME and SceneLocation's costume shortcut come here; each costume the user owns is an
// NGUICostumeItem button, which sends CostumeChangeCallBack with its costume id.
//=========================================
[System.Serializable()]
public class SceneCostume : SceneBase
{
	public Transform m_CostumeList;
	public float m_CostumeInterval;

	private List<NGUICostumeItem> m_CostumeItems = new List<NGUICostumeItem>();
	private UserData userData;
	private SocialHelper socialHelper;

	private void Awake()
	{
		m_Awake();
		userData = SingleObject<UserData>.instance;
		socialHelper = SingleObject<SocialHelper>.instance;
		Initialize();
	}

	//=========================================
	// 初期化
	//-----------------------------------------
	// 所持しているコスチュームのボタンを並べる
	//=========================================
	public void Initialize()
	{
		g_SelfObject = gameObject;

		// Builds the buttons only once, so calling Initialize again adds no duplicates.
		if(m_CostumeItems.Count == 0)
		{
			for(int i = 0; i < userData.m_PlayerCostumeList.Count; ++i)
			{
				GameObject go = Instantiate(Resources.Load("Prefab/NGUI/common/CostumeItem")) as GameObject;
				go.transform.parent = m_CostumeList;
				go.transform.localScale = NGUIHelper.g_Scale1;
				// Each row sits one interval below the last: with an interval of 80, the item at i
				// = 2 goes to y = -160.
				go.transform.localPosition = new Vector3(0, -m_CostumeInterval * i, 0);
				go.name = userData.m_PlayerCostumeList[i].ToString();

				NGUICostumeItem item = go.GetComponent<NGUICostumeItem>();
				item.Initialize(i, userData.m_PlayerCostumeList[i], gameObject);
				m_CostumeItems.Add(item);
			}
		}
		// Set even when the user owns no costumes and no button is made.
		sceneManager.isSceneInit = true;
	}

	//=========================================
	// シーン遷移処理
	//=========================================
	private void m_SceneEnd(e_Scene _Scene)
	{
		// Falls back to this object when Initialize has not yet set it.
		if(null == g_SelfObject)
		{
			g_SelfObject = gameObject;
		}
		m_SendSceneMessage(_Scene);
	}

	//=========================================
	// コスチューム変更コールバック
	//-----------------------------------------
	// NGUICostumeItemから呼ばれる. 選んだコスチュームをサーバーに送る
	//=========================================
	private void CostumeChangeCallBack(int _costumeID)
	{
		// The callback is named by a string, so it must match the method name below.
		StartCoroutine(socialHelper.m_SendPlayerSetBodyId(gameObject, "CostumeChangeEndCallBack", _costumeID));
	}

	//=========================================
	// コスチューム変更完了
	//-----------------------------------------
	// 押したボタンはコライダーを切っているので戻す
	//=========================================
	private void CostumeChangeEndCallBack()
	{
		foreach(NGUICostumeItem item in m_CostumeItems)
		{
			// Re-enables every item, not only the one that was pressed.
			item.GetCollider().enabled = true;
		}
	}

	private void OnDestroy()
	{
		m_CostumeList = null;
		m_CostumeItems.Clear();
	}
}
