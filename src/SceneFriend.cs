/*
 * Drives the friend screen, which has three tabs: the friend list, pending approval requests and
 * search by user ID. Initialize builds the screen and opens the friend tab. Button callbacks
 * either switch tabs or open a change board through the scene manager. FriendChangeExecute sends
 * the chosen request through socialHelper, naming a result method in this class by string. Each
 * result method updates socialHelper's shared dictionaries and then redraws the relevant tab. Two
 * pieces of state steer this: e_FriendScene, the current tab, and m_FriendEvent, which layer the
 * Back button should close.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Tracks which layer is open so BackCallBack knows what to undo: the plain list, a friend's info
/// board, a monster detail view or a profile.
/// </summary>
public enum e_FriendEvent { List, ListInfo, MonsterDetail, profile }

// Top, Approval and Search are keys of SceneInfoList.g_SceneFriend.
public enum E_FriendScene { None, Top, Approval, Search }

/// <summary>
/// Scene friend.
/// </summary>
[Serializable]
public class SceneFriend : SceneBase
{
 	/// <summary>
 	/// Set by the list buttons and the profile and mail callbacks; read only by BackCallBack.
 	/// </summary>
 	public e_FriendEvent m_FriendEvent;	// 朋友的事件.
	/// <summary>
	/// The current tab. Each tab callback does nothing when this already names its tab, so setting
	/// it to None forces the next tab callback to rebuild.
	/// </summary>
	public E_FriendScene e_FriendScene;	// 朋友場景.
	public GameObject m_ObjectLayerEvent;	// 物體層事件.
	public Transform m_OverLayerEvent;		// 浮起層事件.
	public Transform m_BackButton;		// 返回使用者介面.
	public Transform m_searchSection;	// 搜尋部份.
	public NGUISlideAnim m_UISceneLabel;		// 場景標題.
	public UISprite m_FriendTubButton;	// 朋友右側 Tub 按鈕.
	public UISprite m_ApprovalTubButton;	//等候確認的 Tub 按鈕.
	public UISprite m_SearchTubButton;	//搜尋的 Tub 按鈕.
	public UILabel totalFriend;		// 全部朋友.
	public UILabel m_boardText;		// 顯示版文字.
	public NGUIScrollbar m_ScrollBar; // 捲軸功能.
	public NGUIFriendListManager M_nguiFriendListManager;	// NGUI朋友列表管理員.
	/// <summary>
	/// Filled from NGUISceneInfo for this scene and indexed with e_FriendScene.ToString(), so it
	/// must hold a key for every tab name it is asked for.
	/// </summary>
	public Dictionary<string, string> m_sceneInfoDic;	// 場景訊息字典.
	public Transform m_contents;	// 配置畫面.
	public GameObject m_FriendList;		// 朋友列表.
	public GameObject m_SceneButton;	// 場景按鈕.
	
	/// <summary>
	/// Set by the left list button and cleared whenever the list is rebuilt.
	/// </summary>
	SocialFriendData SelectFriend;	// 被選中的朋友.
	SocialHelper socialHelper;	// 社會功能Helper.
	UserData userData;	// 使用者資訊.

    /// <summary>
    /// Its clip range is replaced at startup when the iOS position flag is set.
    /// </summary>
    public UIPanel uiPanel;

    private void Awake()
    {
        // The clip range is changed before m_Awake and Initialize run, so the panel already has
        // its final size when the list is built.
        if (ProjectData.g_iOSPosition)
        {
            uiPanel.mClipRange = new Vector4(17, 98, 552, 670);
        }
        m_Awake();
        Initialize();
    }

	public void Initialize ()
	{
 		g_SelfObject = gameObject; // 取得本身的物件.

		sceneManager = SingleObject<SceneManager>.instance;
		socialHelper = SingleObject<SocialHelper>.instance;
		
		// Back from the list should leave the scene, so startup begins at the List event.
		m_FriendEvent = e_FriendEvent.List;
		
		sceneManager = SingleObject<SceneManager>.instance;
		sceneManager.m_DisableProfileInfo();
		
		// Shown as "count/limit"; for example, 12 friends with a limit of 50 reads "12/50".
		m_UpdateFriendCount();
		
 		m_sceneInfoDic = sceneManager.transform.GetComponent<NGUISceneInfo> ().GetSceneInfo (m_Scene);
		sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[e_FriendScene.ToString()];
 		sceneManager.m_SceneUserInfo.Init();
 		
 		sceneManager.nguiSceneInfo.ChangeUIPanelSize(false);
		// Resetting to None makes the guard in TabFriendCallBack pass, so the friend tab is fully
		// rebuilt even when Initialize runs again from BackCallBack.
		e_FriendScene = E_FriendScene.None;
		
		sceneManager.m_PlayScene = e_Scene.SceneFriend;	// 場景為朋友.
		TabFriendCallBack();	// 切到朋友標頭回呼函式.
		
		// With no friends, the content area is hidden; TabApprovalCallBack shows it again only
		// when requests are pending.
		if(socialHelper.m_FriendList.Count == 0)
			m_contents.gameObject.SetActiveRecursively(false);
			
		// 取得場景標頭(文字+橫線星星).
 		m_UISceneLabel.Initialize( -50, true);

        // *スクロールバー残留対策(iOS）	
        if (ProjectData.g_iOSPosition)
            StartCoroutine(m_ScrollBar.Initialize(612)); 
        else
    		StartCoroutine(m_ScrollBar.Initialize(458));
		
		m_SceneStart();	// 場景一開始要做的事.
	}
	
	// 場景開始.
	void m_SceneStart()
	{
		m_UISceneLabel.AnimAction = e_AnimAction.In; // 呼叫標題動畫(進場動畫).
		sceneManager.isSceneInit = true;
	}

	// 場景結束.
	void m_SceneEnd(e_Scene _Scene)
	{
		// m_SceneEnd can be reached from Back before Initialize has run on this instance, so the
		// self reference is filled here as well.
		if(g_SelfObject == null)
			g_SelfObject = gameObject; // 取得本身的物件.

		m_UISceneLabel.AnimAction = e_AnimAction.Out;	// 呼叫標題動畫(退場動畫).
 		m_SendSceneMessage(_Scene);	// 發送場景訊息.
	}
	
	// 更新朋友的數量.
	void m_UpdateFriendCount()
	{
		totalFriend.text = string.Format("{0}/{1}", socialHelper.m_FriendList.Count, socialHelper.m_SocialUserData.friend_limit);
	}

	// NGUI朋友列表初始化.
	void NGUIFriendListInitialize()
	{
		// Collects the entries of one socialHelper dictionary in its enumeration order; the Search
		// and None tabs give an empty list, which clears the list manager.
		List<SocialFriendData> socialfriendDataList = new List<SocialFriendData>();
		switch(e_FriendScene)
		{
		case E_FriendScene.Top:

			foreach(SocialFriendData _socialFriend in socialHelper.m_FriendList.Values)
			{
				socialfriendDataList.Add(_socialFriend);
			}

			break;
		case E_FriendScene.Approval:

			foreach(SocialFriendData _socialFriend in socialHelper.m_FriendPendingList.Values)
			{
				socialfriendDataList.Add(_socialFriend);
			}

			break;
		default:

			break;
		}
		
		// A rebuilt list holds new rows, so any earlier selection is dropped.
		SelectFriend = null;
		M_nguiFriendListManager.Initialize(socialfriendDataList);
	}

	// 朋友列表按鈕變更.
	void FriendListButtonChange()
	{
		// Only the Approval and Top tabs retint the left and right row buttons; on Search the
		// sprites keep their last values.
		if(e_FriendScene == E_FriendScene.Approval)
		{
			// Searches every NGUIButtonColor under this scene and matches buttons by GameObject
			// name, so rows must keep the names LeftButton and RightButton.
			NGUIButtonColor[] btnBuf = transform.GetComponentsInChildren<NGUIButtonColor>();
			foreach(NGUIButtonColor _btn in btnBuf)
			{
				if(_btn.name == "LeftButton")
					_btn.GetComponentInChildren<UISprite>().spriteName = "UI21500_01"; // 再編成.
				if(_btn.name == "RightButton")
					_btn.GetComponentInChildren<UISprite>().spriteName = "UI21501_01"; // 拒否.
			}
		}
		else if(e_FriendScene == E_FriendScene.Top)
		{
			NGUIButtonColor[] btnBuf = transform.GetComponentsInChildren<NGUIButtonColor>();
			foreach(NGUIButtonColor _btn in btnBuf)
			{
				if(_btn.name == "LeftButton")
					_btn.GetComponentInChildren<UISprite>().spriteName = "UI21500_00"; // 再編成.
				if(_btn.name == "RightButton")
					_btn.GetComponentInChildren<UISprite>().spriteName = "UI09009_00"; // 解除.
			}
		}
	}
	
	// Tub的Sprite變更(標準,等候同意,搜尋).
	void TabSpriteChange(bool _friend, bool _approval, bool _search)
	{
		// The friend tab uses the left-edge tab style; the approval and search tabs use the centre
		// style.
		NGUIHelper.g_SetLeftTabSprite(m_FriendTubButton, _friend);
		NGUIHelper.g_SetCenterTabSprite(m_ApprovalTubButton, _approval);
		NGUIHelper.g_SetCenterTabSprite(m_SearchTubButton, _search);
	}
	
	// 到返回按鈕的回呼函式.
	void BackCallBack()
	{
		// List and ListInfo both leave the scene; the other two events close only their own
		// overlay.
		switch(m_FriendEvent)
		{
		case e_FriendEvent.List:

			m_SceneEnd(sceneManager.m_BeforeScene);
			
			break;
		case e_FriendEvent.ListInfo:

			m_SceneEnd(sceneManager.m_BeforeScene);
			
			break;
		case e_FriendEvent.MonsterDetail: // 管理怪獸細節.

			// Rebuilds the whole scene, which resets the tab to Top and the event to List, before
			// the monster-detail layer is cleared.
			Initialize();
		
			m_ObjectLayerEvent.transform.localPosition = Vector3.zero;	// 物件層位置設為(0,0,0).
			m_FriendEvent = e_FriendEvent.List;	// 朋友事件為朋友列表.
			
			m_UISceneLabel.gameObject.SetActiveRecursively(true);	// 場景標頭啟用.
			sceneManager.m_DisableMonsterDetailInfo();	// 怪獸細節取消啟用.
			
			m_boardText.gameObject.SetActiveRecursively(false);	// 顯示版文字取消啟動.
			m_searchSection.gameObject.SetActiveRecursively(false);	// 搜尋部份取消啟動.

			if(sceneManager.m_FriendListInfo != null)	// 朋友列表的情報.
			{
				sceneManager.m_FriendListInfo.gameObject.SetActiveRecursively(true);
			}

			break;
		case e_FriendEvent.profile: // 資訊設定.
			
			// Closing a profile returns to the friend info board it was opened from, not to the
			// bare list.
			sceneManager.m_DisableProfileInfo();	// 資訊設定+人物進入.
			m_FriendEvent = e_FriendEvent.ListInfo;	// 朋友事件為朋友列表的情報.

			break;
		}
	}
	
	// Tub朋友到Tub的回呼函式.
	void TabFriendCallBack()
	{
 		// The body runs only on a real tab change, or after e_FriendScene has been set to None.
 		if(e_FriendScene != E_FriendScene.Top)
		{
			e_FriendScene = E_FriendScene.Top;
			TabSpriteChange(true, false, false);
		
			m_searchSection.gameObject.SetActiveRecursively(false);
			M_nguiFriendListManager.gameObject.SetActiveRecursively(true);

 			NGUIFriendListInitialize();	// NGUI朋友列表初始化.
			FriendListButtonChange(); // 朋友列表按鈕變更.
			
			m_ScrollBar.gameObject.SetActiveRecursively(true);
            // *スクロールバー残留対策(iOS）
            if (ProjectData.g_iOSPosition)
                StartCoroutine(m_ScrollBar.Initialize(612));
            else
				StartCoroutine(m_ScrollBar.Initialize(458));
			
			// The Top tab hides the content area when empty; the Approval tab shows it again
			// when requests are pending.
			if(socialHelper.m_FriendList.Count == 0)
			{
				m_boardText.gameObject.SetActiveRecursively(true);
				m_boardText.text = "暫未有好友。";
				m_contents.gameObject.SetActiveRecursively(false);
			}
			else
			{
				m_boardText.gameObject.SetActiveRecursively(false);
			}

		
			// The news text is indexed with the new tab name, so it changes together with the tab.
			sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[e_FriendScene.ToString()];
 			sceneManager.m_SceneUserInfo.Init();
		}
	}
	
	// Tub到等候的確認的回呼函式.
	void TabApprovalCallBack()
	{
		if(e_FriendScene != E_FriendScene.Approval)
		{
			e_FriendScene = E_FriendScene.Approval;
			TabSpriteChange(false, true, false);
		
			// On an empty pending list the content area is left in whatever state it had; only the
			// board text below changes.
			if(socialHelper.m_FriendPendingList.Count != 0)
				m_contents.gameObject.SetActiveRecursively(true);
			m_searchSection.gameObject.SetActiveRecursively(false);
			M_nguiFriendListManager.gameObject.SetActiveRecursively(true);

 			NGUIFriendListInitialize();	// NGUI朋友列表初始化.
			FriendListButtonChange(); // 朋友列表按鈕變更.
			
			m_ScrollBar.gameObject.SetActiveRecursively(true);
            // *スクロールバー残留対策(iOS）	
            if (ProjectData.g_iOSPosition)
                StartCoroutine(m_ScrollBar.Initialize(612));
            else
			    StartCoroutine(m_ScrollBar.Initialize(458));
			
			if(socialHelper.m_FriendPendingList.Count == 0)
			{
				m_boardText.gameObject.SetActiveRecursively(true);
				m_boardText.text = "暫未有等候同意的申請。";
			}
			else
			{
				m_boardText.gameObject.SetActiveRecursively(false);
			}


			sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[e_FriendScene.ToString()];
 			sceneManager.m_SceneUserInfo.Init();
		}
	}
	
	// Tub到搜尋的回呼函式.
	void TabSearchCallBack()
	{
		if(e_FriendScene != E_FriendScene.Search)
		{
			e_FriendScene = E_FriendScene.Search;
			TabSpriteChange(false, false, true);
		
			// Search shows only the ID entry section and the board text; the list and the
			// scrollbar are hidden.
			M_nguiFriendListManager.gameObject.SetActiveRecursively(false); // 朋友列表取消啟動.
 
			m_boardText.text = "輸入好友的ID，申請成為好友！";
			m_boardText.gameObject.SetActiveRecursively(true);
			m_searchSection.gameObject.SetActiveRecursively(true);
			m_ScrollBar.gameObject.SetActiveRecursively(false);

			sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[e_FriendScene.ToString()];
 			sceneManager.m_SceneUserInfo.Init();
		}
	}
	
	// 朋友列表的左按鈕的回呼函式.
	void FriendListLeftButtonCallBack()
	{
		// The pressed button's parent is the list row, and the row's NGUIQuestFriend holds the
		// friend's data.
		Transform activeButton = SceneManager.g_ActiveButton.transform.parent;
		NGUIQuestFriend questFriend = activeButton.GetComponent<NGUIQuestFriend>();
		SelectFriend = questFriend.m_FriendData;
		
		switch(e_FriendScene)
		{
		case E_FriendScene.Top:

			// 朋友列表的情報.
			sceneManager.m_CreateFriendListInfo(gameObject, sceneManager.m_GetPlaySceneObject, SelectFriend,true);

			break;
		// Both tabs open the same allow board for the selected user.
		case E_FriendScene.Approval: case E_FriendScene.Search:

			sceneManager.m_CreateFriendChangeBoard(gameObject, SelectFriend, changeBoardType.allow); // 變更委員會成為允許.

			break;
		default:

			break;
		}

		// Set on every path, including the default case, so Back then leaves the scene as for
		// ListInfo.
		m_FriendEvent = e_FriendEvent.ListInfo;
	}
	
	// 朋友列表的右按鈕的回呼函式.
	void FriendListRightButtonCallBack()
	{
		Transform activeButton = SceneManager.g_ActiveButton.transform.parent;
		NGUIQuestFriend questFriend = activeButton.GetComponent<NGUIQuestFriend>();
		
		switch(e_FriendScene)
		{
		case E_FriendScene.Top:
			
			// Receives the row component rather than SelectFriend, so the right button works
			// without a previous left-button selection.
			sceneManager.m_CreateFriendChangeBoard(gameObject, questFriend, changeBoardType.delete); // 變更委員會成為刪除.

			break;
		case E_FriendScene.Approval:

			sceneManager.m_CreateFriendChangeBoard(gameObject, questFriend, changeBoardType.deny); // 變更委員會成為拒絕.

			break;
		case E_FriendScene.Search:

			FriendSearch(); // 朋友搜尋.

			break;
		default:

			break;
		}
	}
	
	// 朋友搜尋.
	void FriendSearch()
	{
		// "../ID" is a child named ID under the pressed button's parent, so the ID label must sit
		// next to the search button.
		UILabel _IDTextBox = SceneManager.g_ActiveButton.transform.Find("../ID").GetComponent<UILabel>();
		// The encoded text is written back into the label, so the screen then shows the encoded
		// form.
		_IDTextBox.text = SocialHelper.HtmlEncode(_IDTextBox.text);
		
		string id = _IDTextBox.text;
		if(id == string.Empty)
		{
			sceneManager.m_SetDialogWindow(string.Empty, "請輸入好友的ID。", null);
			return;
		}
		// int.Parse rejects non-digit text and values outside the int range; for example, "abc" or
		// "99999999999" lead to the invalid-ID dialog.
		try {
			int.Parse(id);
			
		} catch {
			sceneManager.m_SetDialogWindow(string.Empty, "好友ID不正確。", null); // 好友搜尋錯誤.
			return;
		}
		
		// Negative numbers and zero parse without error, so "0" or "-5" get the prompt to enter an
		// ID; "0042" passes as 42.
		if(id == string.Empty || int.Parse(id) < 1)
		{
			sceneManager.m_SetDialogWindow(string.Empty, "請輸入好友的ID。", null);
			return;
		}
		
		// The string names FriendSearchCallBack in this class, and the parsed number is what gets
		// searched.
		StartCoroutine(socialHelper.m_GetUserSearch(gameObject, "FriendSearchCallBack", int.Parse(id)));
	}
	
	// 朋友搜尋的回呼函式.
	void FriendSearchCallBack(SocialFriendData _friend)
	{
		// A null result means no user has the searched ID; otherwise a request board opens for the
		// user that was found.
		if(_friend != null)
			sceneManager.m_CreateFriendChangeBoard(gameObject, _friend, changeBoardType.request);
		else
			sceneManager.m_SetDialogWindow(string.Empty, "找不到該用戶。", null);
	}
	
	// 朋友列表的返回回呼函式.
	void FriendListBackCallBack()
	{
		sceneManager.m_DisableFormationListInfo(); // 朋友列表的情報+人物進入.
		m_FriendEvent = e_FriendEvent.List; // 朋友事件為朋友列表.
	}

	// 朋友變更執行.
	void FriendChangeExecute()
	{
		// Reset first, because every board choice returns to the list.
		m_FriendEvent = e_FriendEvent.List;
		sceneManager.m_FriendChangeBoard.CloseWindow();
	
		// The user id and board type are read after CloseWindow, so closing the board must leave
		// both values in place; any board type not listed sends nothing.
		int user_id = sceneManager.m_FriendChangeBoard.user_id;
		switch(sceneManager.m_FriendChangeBoard.boardType)
		{
		case changeBoardType.delete:
			
			// 刪除可以使用場景,對象物件,場景回呼名稱,對象num.
			StartCoroutine(socialHelper.m_SendFriendRequest(e_FriendRequest.Delete, gameObject, "FriendDeleteCallBack",user_id));

			break;
		case changeBoardType.allow:
			
			// 允許可以使用場景,對象物件,場景回呼名稱,對象num.
			StartCoroutine(socialHelper.m_SendFriendRequest(e_FriendRequest.Allow, gameObject, "FriendAllowCallBack",user_id));

			break;
		case changeBoardType.request:
			
			// 請求可以使用場景,對象物件,場景回呼名稱,對象num.
			StartCoroutine(socialHelper.m_SendFriendRequest(e_FriendRequest.Request, gameObject, "FriendRequestCallBack",user_id));

			break;
		case changeBoardType.deny:
			
			// 拒絕可以使用場景,對象物件,場景回呼名稱,對象num.
			StartCoroutine(socialHelper.m_SendFriendRequest(e_FriendRequest.Deny, gameObject, "FriendDenyCallBack",user_id));

			break;
		}
	}
	
	// 朋友刪除回呼函式(ID).
	void FriendDeleteCallBack(int _user_id)
	{
		sceneManager.m_SetDialogWindow(string.Empty, "已刪除好友。", null); // 好友刪除成功.

		// Removing an id that is not in the dictionary does nothing and raises no error.
		socialHelper.m_FriendList.Remove(_user_id);	// 朋友列表刪除.
		m_UpdateFriendCount(); // 更新朋友的數量.
		
		// *スクロールバー残留対策(iOS）
        if (ProjectData.g_iOSPosition)
        {
            StartCoroutine(m_ScrollBar.Initialize(612));
        }
        else
        {
            StartCoroutine(m_ScrollBar.Initialize(458));
        }
		// The list is rebuilt here because the tab is normally still Top, and TabFriendCallBack
		// then skips its body.
		NGUIFriendListInitialize(); // NGUIfriendList初始化.
		
		TabFriendCallBack();	// Tub朋友到Tub回呼函式.
	}
	
	// 朋友允許回呼函式(ID).
	void FriendAllowCallBack(int _user_id)
	{
		sceneManager.m_SetDialogWindow(string.Empty, "已同意好友申請。", null); // 好友允許申請成功.
		
		// Without the pending entry the friend count is left unchanged, but the approval tab is
		// still redrawn.
		if(socialHelper.m_FriendPendingList.ContainsKey(_user_id))
		{
			SocialFriendData _socialFriend = socialHelper.m_FriendPendingList[_user_id];
			_socialFriend.IsFriend = true;
			
			// Dictionary.Add throws if the id is already in the friend list; the same entry, now
			// marked as a friend, moves there from the pending list and the guest list.
			socialHelper.m_FriendList.Add(_user_id, _socialFriend); // 朋友列表增加.
			socialHelper.m_FriendPendingList.Remove(_user_id); // 等候朋友列表刪除.
			socialHelper.m_GuestList.Remove(_user_id);	// 訪客列表刪除.
			m_UpdateFriendCount(); // 更新朋友的數量.
		}
		
		// The user is already on the Approval tab, so the tab value is cleared to make
		// TabApprovalCallBack redraw the shrunken list.
		e_FriendScene = E_FriendScene.None;
		TabApprovalCallBack();	// Tub到等候的確認的回呼函式.
	}
	
	// 朋友拒絕回呼函式(ID).
	void FriendDenyCallBack(int _user_id)
	{
		sceneManager.m_SetDialogWindow(string.Empty, "已拒絕好友申請。", null); // 已拒絕好友申請.

		// Only the pending entry is removed; the friend count and guest list stay as they were.
		socialHelper.m_FriendPendingList.Remove(_user_id);	// 等候朋友列表刪除.
		e_FriendScene = E_FriendScene.None;
		TabApprovalCallBack();	// Tub到等候的確認的回呼函式.
	}
	
	// 朋友請求回呼函式.
	void FriendRequestCallBack()
	{
		sceneManager.m_SetDialogWindow(string.Empty, "已發出好友申請。", null); // 好友申請.
		TabSearchCallBack(); // Tub搜尋的回呼函式.
	}
	
	// 朋友簡介回呼函式.
	void ProfileCallBack()
	{
 		// The Back button is shown so that BackCallBack can close the profile.
 		m_FriendEvent = e_FriendEvent.profile; // 朋友事件為資訊設定.
		m_BackButton.gameObject.SetActiveRecursively(true); // 返回按鈕啟動.
		sceneManager.m_FriendListInfo.ProfileCallBack(); // 朋友列表的情報的資訊設定回呼函式.
	}
	
	// 發送郵件的回呼函式.
	void SendMailCallBack()
	{
		// Mail is handed to the info board, and the event goes back to List.
		sceneManager.m_FriendListInfo.SendMailCallBack();
		m_FriendEvent = e_FriendEvent.List;
	}
	
	// 朋友委員會關閉.
	void FriendChangeClose()
	{
		// Closing without confirming sends no request, and the current tab is not redrawn.
		sceneManager.m_FriendChangeBoard.CloseWindow();	// 視窗關閉.

		m_FriendEvent = e_FriendEvent.List;
	}
	
	// 全部删掉了之后调用
	void OnDestroy()
	{
		// Clears the scene references this component holds; the singletons and the socialHelper
		// data are left untouched.
		m_ObjectLayerEvent = null;
		m_OverLayerEvent = null;
		m_BackButton = null;
		m_searchSection = null;
		m_UISceneLabel = null;
		m_FriendTubButton = null;
		m_ApprovalTubButton = null;
		m_SearchTubButton = null;
		totalFriend = null;
		m_boardText = null;
		m_ScrollBar = null;
		M_nguiFriendListManager = null;
		m_contents = null;
		m_FriendList = null;
		m_SceneButton = null;
	}

}
