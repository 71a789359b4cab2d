/*
 * Drives the raid board, which has an info view and a detail view. The info view shows the
 * player's raid event rank, points, kills, chain and a list of boss encounters. The detail view
 * shows one boss with its HP, parts, remaining time and party ranking. Initialize activates the
 * board and starts LocalInitialize. That coroutine hides the detail parts, may fetch a detail
 * through SocialHelper with this object and the name DetailUpdate as callback target, then always
 * rebuilds the info list. DetailUpdate switches to the detail view and turns on the per-frame
 * remaining-time refresh in Update.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Serializable so Unity can show and store the bar and label in the Inspector.
/// </summary>
[Serializable]
public class BossHealth
{
	public Transform healthBar;
	public UILabel healthLabelOne;
}

public class NGUIRaidBoard : MonoBehaviour
{
	public GameObject infoObject;
	public GameObject detailObject;
	public List<UIButtonMessage> closeButtonList;
	//InfoObject
	public Transform infoItemContents;
	public UILabel UserRankLabel;
	public UILabel TotalPointLabel;
	public UILabel KillCountLabel;
	public UILabel BonusLabel;
	public NGUISlideAnim infoListSlide;
	public NGUIScrollbar infoScrollBar;
	public GameObject m_NoChallengeEvent;
	/// <summary>
	/// Vertical spacing between info rows: row n is placed at y = -134 + infoItemAddPosY * n.
	/// </summary>
	public float infoItemAddPosY;
	public List<GameObject> infoItemList;
	private int chainCount;
	public UILabel NoBossLabel;
	//detailObject
	public GameObject iconParent;
	public Transform detailItemContents;
	public List<GameObject> partsParent;
	public List<NGUIRaidRankingItem> rankingItemList = new List<NGUIRaidRankingItem>();
	public Transform mainLifeTrans;
	public List<Transform> subLifeTrans;
	public List<Transform> subLifeTransBG;
	public UISprite bossAttributeIcon;
	public UILabel discovererNameLabel;
	public UILabel bossName;
	public UILabel timeRemainingLabel;
	public UILabel mainLifeLabel;
	public List<UILabel> subLifeLabel;
	public NGUILevelBoard bossLevel;
	public NGUIScrollbar detailScrollBar;
	public NGUISlideAnim detailListSlide;
	public GameObject challengeMaskObj;
	public bool detailOpenFlag; //trueボスページ,falseボス一覧
	/// <summary>
	/// Set when the shown boss has no HP left. DetailTimeUpdate then replaces the remaining time
	/// with fixed timeout text.
	/// </summary>
	private bool deathFlag;
	/// <summary>
	/// Turned on by DetailUpdate. While it is true, Update refreshes the remaining-time label every
	/// frame from limit.
	/// </summary>
	private bool detailFlag;
	public GameObject helperWindow;
	public SocialRaidDetail m_RaidDetail;
	public List<UILabel> helperLabelList;
	public UILabel helperTitle;
	public List<NGUIRaidHelperItem> helperItemList;
	private SocialHelper socialHelper;
	//	ChainObject
	public RaidChainCtrl raidChainCtrl;
	/// <summary>
	/// Limit time of the encounter in the detail view, copied in DetailUpdate.
	/// </summary>
	private DateTime limit;
	
	private void Awake()
	{
		NoBossLabel.text = "沒有可挑戰的活動。";
		helperTitle.text = "要向以下好友發出救援邀請嗎？";
	}
	
	/// <summary>
	/// When detail is true, LocalInitialize first fetches the encounter stored in the scene
	/// manager's m_RaidEncountID. Both flags are reset here, so Update stops refreshing the time
	/// until new detail data arrives.
	/// </summary>
	public void Initialize(GameObject _rootObj, bool detail = false)
	{
		gameObject.SetActiveRecursively(true);
		detailOpenFlag = detail;
		detailFlag = false;
		deathFlag  = false;
		StartCoroutine(LocalInitialize(_rootObj));
	}

	private IEnumerator LocalInitialize(GameObject _rootObj)
	{
		socialHelper = SingleObject<SocialHelper>.instance;
		// Hides the detail view and every part slot; DetailUpdate later turns on what the fetched
		// data needs. The loop counts subLifeLabel, so partsParent must have at least as many
		// entries.
		detailObject.SetActiveRecursively(false);
		iconParent.SetActiveRecursively(false);
		for(int i = 0; i < subLifeLabel.Count; ++i)
		{
			partsParent[i].SetActiveRecursively(false);
		}
		
		// While the request runs, the board and all its panels are on InvisibleLayer, then they
		// move to UIOverLayer. The encounter id is cleared afterwards, so a later Initialize does
		// not fetch that detail again.
		if(detailOpenFlag)
		{
			int layerMask = LayerMask.NameToLayer("InvisibleLayer");
			this.gameObject.layer = layerMask;
            foreach(UIPanel e in this.gameObject.GetComponentsInChildren<UIPanel>(true)) {
				e.gameObject.layer = layerMask;
            }
			DebugManager.G_SetDebugWarning("Detail Raid ID :" + SingleObject<SceneManager>.instance.m_RaidEncountID);
			yield return StartCoroutine(socialHelper.m_GetRaidGetDetail(gameObject, "DetailUpdate", SingleObject<SceneManager>.instance.m_RaidEncountID));
			layerMask = LayerMask.NameToLayer("UIOverLayer");
			this.gameObject.layer = layerMask;
		    foreach (UIPanel e in this.gameObject.GetComponentsInChildren<UIPanel>(true))
		    {
				e.gameObject.layer = layerMask;
		    }
			SingleObject<SceneManager>.instance.m_RaidEncountID = 0;
		}
		// After a failed raid, the helped encounter's detail is fetched the same way and the
		// helper window is filled from the scene manager's help members. Otherwise the window and
		// its labels are hidden.
		if (SingleObject<SceneManager>.instance.m_CheckRaidFailure)
		{
			int layerMask = LayerMask.NameToLayer("InvisibleLayer");
			this.gameObject.layer = layerMask;
		    foreach (UIPanel e in this.gameObject.GetComponentsInChildren<UIPanel>(true))
		    {
				e.gameObject.layer = layerMask;
		    }
            yield return StartCoroutine(socialHelper.m_GetRaidGetDetail(gameObject,"DetailUpdate", SingleObject<SceneManager>.instance.m_RaidHelpEncount));
			CreateHelperList();
			layerMask = LayerMask.NameToLayer("UIOverLayer");
			this.gameObject.layer = layerMask;
		    foreach (UIPanel e in this.gameObject.GetComponentsInChildren<UIPanel>(true))
		    {
				e.gameObject.layer = layerMask;
		    }
        }
		else
		{
			helperWindow.SetActiveRecursively(false);
			for(int i = 0; i < helperLabelList.Count; ++i)
			{
				helperLabelList[i].gameObject.SetActiveRecursively(false);
			}
		}
		detailObject.transform.localPosition = Vector3.one;
		InfoUpdate();
	}

	private void Update()
	{
		if (detailFlag)
		{
			DetailTimeUpdate(limit);
		}
	}
	
	public void InfoUpdate()
	{
		// The summary labels are filled only when SocialHelper holds user data for the current
		// raid event; otherwise they keep their earlier text.
		int _raid_event_id = SingleObject<SceneManager>.instance.m_CurrentEventId[e_EventType.Raid];
		if (socialHelper.m_EventDataContainer.ContainsKey(_raid_event_id))
        {
        	SocialUserEventData _data = socialHelper.m_EventDataContainer[_raid_event_id];
			// A rank of 0 means unranked and shows fixed text instead of the place number.
			UserRankLabel.text	= _data.rank != 0 ? string.Format("第{0}名",_data.rank) : "排名以外";
			TotalPointLabel.text= _data.total_point.ToString();
			KillCountLabel.text	= _data.total_defeat_count.ToString();
			BonusLabel.text		= string.Empty;
			raidChainCtrl.Initialize(_data.raid_chain);
		}
		
		// Old rows are destroyed and the list cleared before rebuilding, so repeated calls such as
		// from CheckNoBoss do not stack rows.
		foreach (GameObject item in infoItemList)
		{
			if(item)
			{
				Destroy(item.gameObject);	
			}	
		}
		infoItemList.Clear();
		
		int _count = 0;
		int containerCount = socialHelper.m_RaidEncountContainer.Count;
		SocialRaidEncountData[] newDataArray = new SocialRaidEncountData[containerCount];
		int containerIndex = 0;
		// Copies the dictionary values into an array so they can be reordered.
		foreach (SocialRaidEncountData itemValue in socialHelper.m_RaidEncountContainer.Values)
		{
			newDataArray[containerIndex] = itemValue;
			containerIndex++;
		}

		// Sorting and partitioning run only with two or more entries; with 0 or 1 the array is
		// used as copied.
		if(containerCount > 1)
		{
			// Each pass swaps into position checkCount any later entry with a larger encount_id,
			// giving descending ids. For example, 3,7,5 becomes 7,5,3.
			for(int checkCount = 0; checkCount < containerCount -1; checkCount++)
			{
				for(int arrayCount = checkCount; arrayCount < containerCount; arrayCount++ )
				{
					if(newDataArray[checkCount].encount_id < newDataArray[arrayCount].encount_id)
					{
						SocialRaidEncountData tempData = newDataArray[checkCount];
						newDataArray[checkCount] = newDataArray[arrayCount];
						newDataArray[arrayCount] = tempData;
					}
				}
			}

			// Stable partition: encounters before their limit time with HP left go first, in
			// order, then expired or defeated ones are appended from oldDataArray. For example, 7
			// (active), 5 (expired), 3 (active) becomes 7,3,5.
			SocialRaidEncountData[] oldDataArray = new SocialRaidEncountData[containerCount];
			int _newCount = 0;
			int _oldCount = 0;
			for(int i = 0; i < containerCount; ++i)
			{
				if(DateTime.Now < newDataArray[i].limit_time && newDataArray[i].active_hp > 0)
				{
					newDataArray[_newCount] = newDataArray[i];
					_newCount++;
				}
				else
				{
					oldDataArray[_oldCount] = newDataArray[i];
					_oldCount++;
				}
			}
			for(int i = 0; i < _oldCount; ++i)
			{
				newDataArray[_newCount] = oldDataArray[i];
				_newCount++;
			}
		}

		for(int i = 0; i < containerCount; ++i)
		{
			// Each row is loaded from Resources, parented under infoItemContents and stacked by
			// infoItemAddPosY. It gets this board as message target, so its delete action can call
			// CheckNoBoss.
			GameObject _item = Instantiate(Resources.Load("Prefab/NGUI/common/RaidBossInfoListItem")) as GameObject;
			_item.transform.parent = infoItemContents;
			_item.transform.localScale = Vector3.one;
			_item.transform.localPosition = new Vector3(-2, -134 + infoItemAddPosY * _count, -200);
			_item.GetComponent<NGUIRaidBossListItem>().SetParam(newDataArray[i], gameObject);
			NGUIHelper.g_SetUILayer(_item, E_LayerTags.cUIOverLayer);
			// Any UIPanel on the prefab is removed so the row has no panel of its own.
			if(_item.GetComponent<UIPanel>())
			{
				Destroy(_item.GetComponent<UIPanel>());
			}
			infoItemList.Add(_item);
			_count++;
		}
		// The label is enabled when no rows were built, and its object is active only while the
		// encounter container is empty.
		if(infoItemList.Count == 0)
		{
			NoBossLabel.enabled = true;
		}
		NoBossLabel.gameObject.SetActiveRecursively(socialHelper.m_RaidEncountContainer.Count < 1);
		// The scrollbar is set up only while the info view is active.
		if(infoObject.active)
		{
			StartCoroutine(infoScrollBar.Initialize(284f));
		}
	}
	
	/// <summary>
	/// Receives fetched encounter details and switches from the info view to the detail view. The
	/// helper window is shown only after a failed raid. It then fills the icon, parts, HP bars,
	/// remaining time, ranking and challenge mask.
	/// </summary>
	public void DetailUpdate(SocialRaidDetail _data)
	{
		m_RaidDetail = _data;
		detailFlag = true;
		limit = _data.encount.limit_time;
		detailObject.SetActiveRecursively(true);
		infoObject.SetActiveRecursively(false);
		if(SingleObject<SceneManager>.instance.m_CheckRaidFailure)
		{
			helperWindow.SetActiveRecursively(true);
		}
		else
		{
			helperWindow.SetActiveRecursively(false);
		}
		
		MasterRaidData masterData = new MasterRaidData();
		ManagerStatusProxy _status = new ManagerStatusProxy();
		_status.m_SetMasterData(masterData.m_GetRaidMonsterID(_data.encount.raid_id), false);
		SingleObject<CacheManager>.instance.m_GetCacheRaidBossIcon(masterData.m_GetRaidMonsterID(_data.encount.raid_id), _data.encount.raid_id, iconParent, new Vector3(0, 14, -30), 0.85f, e_RaidIconType.List);
		// Slots below the boss's part count for this raid and level get a part icon; slots past it
		// hide their HP label.
		int partsMax = masterData.m_GetRaidPartsCount(_data.encount.raid_id, _data.encount.lv);
		for(int i = 0; i < subLifeLabel.Count; i++)
		{
			if(i < partsMax)
			{
				SingleObject<CacheManager>.instance.m_GetCacheRaidBossIcon(masterData.m_GetRaidMonsterID(_data.encount.raid_id, _data.encount.lv, i), _data.encount.raid_id, partsParent[i], new Vector3(0, 14, -30), 0.2f, e_RaidIconType.Battle);
			}
			else
			{
				subLifeLabel[i].gameObject.SetActiveRecursively(false);
			}
		}
		
		NGUIHelper.g_GetDetailAttribute(bossAttributeIcon, _status.data.type_id);
		bossName.text = _status.data.name;
		bossLevel.m_SetLevelValue(_data.encount.lv, masterData.m_GetRaidMaxLevel(_data.encount.raid_id), 2, false, e_FontType.OutLine);
		discovererNameLabel.text = _data.encount.user.name;
		mainLifeLabel.text = string.Format("{0}/{1}", _data.encount.active_hp, _data.encount.max_hp);
		// The HP bar's x scale is active/max, so 300 of 1200 gives 0.25. HP of zero or less
		// collapses the bar and marks the boss dead for DetailTimeUpdate.
		if (_data.encount.active_hp > 0)
        {
        	mainLifeTrans.localScale = new Vector3((float)_data.encount.active_hp / (float)_data.encount.max_hp, 1, 1);
			deathFlag = false;
        }
        else
        {
        	mainLifeTrans.localScale = Vector3.zero;
			deathFlag = true;
        }
		// Called once here, after deathFlag is set, so the label is right before the next Update.
		DetailTimeUpdate(limit);
		// Part slots follow the fetched parts array, which can differ from partsMax above. A slot
		// with no matching part hides its bar, background and icon parent.
		for (int i = 0; i < subLifeLabel.Count; i++)
		{
			if(i < _data.parts.Length)
			{
				subLifeTrans[i].gameObject.SetActiveRecursively(true);
				subLifeTransBG[i].gameObject.SetActiveRecursively(true);
				partsParent[i].SetActiveRecursively(true);
	            subLifeLabel[i].text = string.Format("{0}/{1}", _data.parts[i].active_hp, _data.parts[i].max_hp);
	            if (_data.parts[i].active_hp > 0)
	            {
	            	subLifeTrans[i].localScale = new Vector3((float)_data.parts[i].active_hp / (float)_data.parts[i].max_hp, 1, 1);
	            }
	            else
	            {
	            	subLifeTrans[i].localScale = Vector3.zero;
	            }
			}
			else
			{
				subLifeTrans[i].gameObject.SetActiveRecursively(false);
				subLifeTransBG[i].gameObject.SetActiveRecursively(false);
				partsParent[i].SetActiveRecursively(false);
			}
        }
		CreateRankingList(_data);
		// The mask is shown whenever CheckRaidState reports that the boss can no longer be
		// challenged.
		challengeMaskObj.SetActiveRecursively(CheckRaidState(_data));
		if(detailObject.active)
		{
			StartCoroutine(detailScrollBar.Initialize(284f));
		}
	}
	
	/// <summary>
	/// Runs every frame from Update while detailFlag is set. Once deathFlag is true, the formatted
	/// time is overwritten with fixed timeout text.
	/// </summary>
	private void DetailTimeUpdate(DateTime time)
	{
        timeRemainingLabel.text = UserData.GetRaidTimeSpanString(time);
		if(deathFlag)
		{
			timeRemainingLabel.text = string.Format(" [FFFFFF] 超時");
		}
	}
	
	private void CreateRankingList(SocialRaidDetail _data)
	{
		foreach (NGUIRaidRankingItem item in rankingItemList)
		{
			if(item)
			{
				Destroy(item.gameObject);	
			}	
		}
		rankingItemList.Clear();
		DebugManager.G_SetDebugWarning("RAID PARTY NUM :" + _data.party.Length);
		// Each party member gets a ranking row 100 units below the previous one, on layer 23,
		// named after the user id. After a failed raid the rows are built but hidden.
		for (int i = 0; i < _data.party.Length; i++)
		{
			GameObject _item = Instantiate(Resources.Load("Prefab/NGUI/common/RaidRankingListItem")) as GameObject;
			_item.transform.parent = detailItemContents;
			_item.transform.localPosition = new Vector3(-2f, -134 + (i * -100f), -500);
			_item.transform.localScale = Vector3.one;
			foreach (Transform t in _item.GetComponentsInChildren<Transform>())
			{
				t.gameObject.layer = 23;
			}
			rankingItemList.Add(_item.GetComponent<NGUIRaidRankingItem>());
			rankingItemList[i].SetParam(_data.party[i], i);
			if(!SingleObject<SceneManager>.instance.m_CheckRaidFailure)
			{
				_item.SetActiveRecursively(true);
			}
			else
			{
				_item.SetActiveRecursively(false);
			}
			if(_item.GetComponent<UIPanel>())
			{
				Destroy(_item.GetComponent<UIPanel>());
			}
			_item.name = string.Format("RaidRanking_{0}", _data.party[i].user_id);
		}
	}

	/// <summary>
	/// Shows one helper item per entry in the scene manager's m_RaidHelpMember, up to
	/// helperItemList.Count. Extra items are hidden and extra members are not shown.
	/// </summary>
	private void CreateHelperList()
	{
		helperWindow.SetActiveRecursively(true);
		for (int i = 0; i < helperItemList.Count; i++)
		{
			if (i < SingleObject<SceneManager>.instance.m_RaidHelpMember.Count)
			{
				helperItemList[i].gameObject.SetActiveRecursively(true);
				helperItemList[i].SetParam(SingleObject<SceneManager>.instance.m_RaidHelpMember[i]);
			}
			else
			{
				helperItemList[i].gameObject.SetActiveRecursively(false);
			}
		}
	}
	/// <summary>
	/// Message target for a list row after it deletes an encounter; it rebuilds the info list from
	/// the updated container.
	/// </summary>
	public void CheckNoBoss()
	{
		InfoUpdate();
	}

	void RaidGachaCallBack()
	{
	}
	/// <summary>
	/// Returns true when the boss cannot be challenged: null data, no HP left, or limit time
	/// reached. Only an encounter with HP and time left returns false.
	/// </summary>
	private bool CheckRaidState(SocialRaidDetail _data)
	{
		if (_data == null)
		{
			DebugManager.G_SetDebugWarning("CheckRaidState : _data == null");
			return true;
		}
       	if (_data.encount.active_hp > 0 && DateTime.Now < _data.encount.limit_time)
       	{
			DebugManager.G_SetDebugWarning("CheckRaidState : (System.DateTime.Now < _data.encount.limit_time)");
			return false;
        }
		return true;
	}
	/// <summary>
	/// Clears only the ranking rows; the info rows and detail labels stay as they are.
	/// </summary>
	public void DetailDestroy()
	{
		foreach (NGUIRaidRankingItem item in rankingItemList)
		{
			if(item)
			{
				Destroy(item.gameObject);	
			}	
		}
		rankingItemList.Clear();
	}
	/// <summary>
	/// Re-runs the detail scrollbar setup, only while the detail view is active.
	/// </summary>
	public void DetailScrollBar()
	{
		if(detailObject.active)
		{
			StartCoroutine(detailScrollBar.Initialize(284f));
		}
	}
}
