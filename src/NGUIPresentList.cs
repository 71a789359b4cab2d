/*
 * Builds one page of the present list. Initialize destroys the existing children and then calls
 * m_CreateListItem. That method skips the entries of earlier pages and instantiates up to twenty
 * PresentListItem prefabs, stacked 100 units apart. It hands each item its SocialPresentData and
 * grows the m_contents collider to match. Finally it marks every remaining UIPanel under this
 * object as non-static.
 */
using UnityEngine;
using System;
using System.Collections.Generic; //Dictionary
using System.Linq; //sum

[System.Serializable]
public class NGUIPresentList : MonoBehaviour
{
	public GameObject m_delegate;
	public UIDraggablePanel m_draggable_panel;
	public UIGrid m_grid;
	public BoxCollider m_contents;
	public NGUIPresentItem nguiPresentItem;
	SceneManager sceneManager;
	SocialHelper socialHelper;
	private void Awake()
	{
		sceneManager	= SingleObject<SceneManager>.instance;
		socialHelper	= SingleObject<SocialHelper>.instance;
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="_present"></param>
	/// <param name="_CurrentPageCount"></param>
	public void Initialize(Dictionary<int, SocialPresentData> _present, int _CurrentPageCount)
	{
		for(int i=0; i < transform.GetChildCount();++i)
		{
			// Unity's Destroy takes effect at the end of the frame, so the child count does not
			// change while this loop runs.
			Destroy(transform.GetChild(i).gameObject);
		}

		this.m_CreateListItem(_present, _CurrentPageCount);
	}

	/// <summary>
	/// リストを作る.
	/// </summary>
	public void m_CreateListItem(Dictionary<int, SocialPresentData> _present, int _CurrentPageCount)
	{
		int CreateCounter = 0;
		// Pages hold twenty entries. For example, page 3 skips the first (3 - 1) * 20 = 40 entries
		// in enumeration order.
		int subCounter = (_CurrentPageCount - 1) * 20;
		int counter = 0;

		var size = Vector2.zero;
		var pos  = Vector3.zero;
		float ypos = 0;

		foreach (KeyValuePair<int, SocialPresentData> _data in _present)
		{	
			if (subCounter > counter)
			{	
				++counter;
				continue;
			}

			// Stops once twenty items exist, so later entries belong to the next page.
			if (CreateCounter >= 20)
			{
				return;
			}

			GameObject present_parent = Instantiate (Resources.Load ("Prefab/NGUI/common/PresentListItem")) as GameObject;
			present_parent.transform.parent = transform;
			pos = Vector3.zero;
			pos.z = -50;
			pos.y = ypos;

			//NGUIPanelが勝手に設定されてしまうためにDestory
			if (present_parent.GetComponent<UIPanel>() != null)
			{
				// The prefab's own UIPanel is removed so the item draws under the list's panel
				// instead.
				Destroy (present_parent.GetComponent<UIPanel>());
			}
			// The first item sits at y 0, the next at -100, then -200, and so on.
			ypos -= 100;

			present_parent.transform.localPosition = pos;
			present_parent.transform.localScale = NGUIHelper.g_Scale1;
			present_parent.name = "present_parent" + _data.Key;
			nguiPresentItem = present_parent.GetComponent<NGUIPresentItem>();
			nguiPresentItem.m_SetParam(_data.Value);

			// Each item adds 120 to the collider height and moves its centre down by 60, so the
			// top edge stays fixed while the bottom extends by 120.
			m_contents.size = new Vector3(640.0f, m_contents.size.y + 120.0f, 1.0f);
			m_contents.center = new Vector3(0, m_contents.center.y - 60.0f, 0);

			++CreateCounter;
		}

		//リスト内の親子関係再構築
		foreach(UIPanel item in transform.GetComponentsInChildren<UIPanel>())
		{
			item.widgetsAreStatic = false;
		}
	}

	private void OnDestroy()
	{
		m_delegate = null;
		m_draggable_panel = null;
		m_grid = null;
		nguiPresentItem = null;
	}
}
