/*
 * Keeps a reusable pool of quest list rows. m_CheckQuestListItem grows the pool with QuestListItem
 * prefabs until it holds at least the requested count. It never removes rows. m_SetListItem sorts
 * the quests, fills and shows the first rows, hides the surplus and wires the button delegate.
 */
using UnityEngine;
using System;
using System.Collections.Generic; // Dictionary
using System.Linq; //sum

[System.Serializable]
public class NGUIQuestListBase : MonoBehaviour
{
	// リスト1ピッチ.
	public const int PITCH_POS_Y = -100;

	public Transform M_ListFoundation = null;

	public Transform M_Grid = null;

	public Transform m_Contents;

	private UserData M_UserData;
	
	// 作成済みかどうか.
	private bool M_CheckCreateList = false;

	public UIDraggablePanel uIDraggablePanel = null;
	
	[SerializeField]
	public List<NGUIQuestListItemBase> m_ListItemContainer;

	SocialHelper socialHelper;

	/// <summary>
	/// チェック & Create.
	/// </summary>
	/// <param name="_questListCount"></param>
	public void m_CheckQuestListItem(int _questListCount)
	{
		//socialHelperがなければ取得.
		if(socialHelper == null)
		{
			// The helper is fetched lazily here rather than in Awake.
			socialHelper = SingleObject<SocialHelper>.instance;
		}

		if (m_ListItemContainer.Count < _questListCount)
		{	
			for(int i = m_ListItemContainer.Count;i < _questListCount; ++i)
			{
				GameObject QuestListItem = Instantiate(Resources.Load("Prefab/Quest/QuestListItem")) as GameObject;
				
				Transform QuestListItemTransform = QuestListItem.transform;
				QuestListItemTransform.parent = m_Contents;
				// Rows start at y 260 and step down by 100 per index. For example, index 3 sits at
				// 260 + 3 * -100 = -40.
				QuestListItemTransform.localPosition = new Vector3(0.0f, 260.0f + m_ListItemContainer.Count * PITCH_POS_Y, 0.0f);
				
				//特に変更がないことが確定.
				QuestListItemTransform.localScale = Vector3.one;
				// Each row is named after its pool index, taken before it is added to the list.
				QuestListItem.name = m_ListItemContainer.Count.ToString();
				
				// Container格納.
				m_ListItemContainer.Add(QuestListItemTransform.GetComponent<NGUIQuestListItemBase>());
				
				//Destory
				if (QuestListItem.GetComponent<UIPanel>() != null)
				{
					// The prefab's UIPanel is removed so the row is drawn by the list's panel.
					Destroy(QuestListItem.GetComponent<UIPanel>());
				}
			}
		}
	}

	/// <summary>
	/// パラメーター設定.
	/// </summary>
	/// <param name="_delegate">_delegate.</param>
	/// <param name="_questList">_questList.</param>
	public void m_SetListItem(GameObject _delegate, List<MasterQuestData.s_Quest> _questList)
	{
		//チェック
		this.m_CheckQuestListItem(_questList.Count);

		//ソート
		_questList.Sort(MasterQuestData.CompareArea);
		
		//取得したボタンID代入.
		for(int i = 0; i < m_ListItemContainer.Count; ++i)
		{
			// 行も含め、項目内容データ数の設定.
			if(i < _questList.Count)
			{	
				m_ListItemContainer[i].gameObject.SetActiveRecursively(true);
				m_ListItemContainer[i].m_SetParam(_questList[i]);
			}
			else
			{
				//それ以上の数分見えないように設定.
				m_ListItemContainer[i].gameObject.SetActiveRecursively(false);
			}
		}
		
		//選択関数格納.
		NGUIHelper.g_SetButtonDelegate(_delegate, this.gameObject, true);
	}
	private void OnDestroy()
	{
		M_ListFoundation = null;
		M_Grid = null;
		m_Contents = null;
		uIDraggablePanel = null;
		M_ListFoundation = null;
		m_ListItemContainer.Clear();
	}
}
