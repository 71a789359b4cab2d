/*
 * Runs the quest-event reward screen. Initialize starts m_InitWait, which wires the NGUIRewardOver
 * overlay and, on first use only, fetches rewards through AchievementBase; m_GetCreateRewardItems
 * builds one container per event key. Tab i is paired with the i-th key, and only the container
 * whose key equals SceneQuest.g_QuestEventIndex stays active. Claims go through
 * SocialHelper.m_SetQuestEvent, either singly via RecieveReward or in bulk via m_StockRewardList
 * and m_EndAllReceive. After each claim the row is marked received and the tab's new mark is
 * rechecked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NGUIRewardObject : SingleObject<NGUIRewardObject>{
    /// <summary>
    /// Maps a quest event id to the container GameObject, named after the key, that holds that
    /// event's rows under listContents.
    /// </summary>
    public Dictionary<int,GameObject>   m_RewardItemObjets = new Dictionary<int,GameObject>();
    /// <summary>
    /// Rewards confirmed during one all-receive run. m_EndAllReceive consumes and then clears them.
    /// </summary>
    private List<NGUIRewardItem.RewardItem>     RewardItems = new List<NGUIRewardItem.RewardItem>();

    public NGUIRewardOver               rewardOver;
    public GameObject                   sendTarget;
    public Transform                    listContents;
    /// <summary>
    /// Y offset for the next row. It drops 100 per row and is reset to 0 after each event's rows.
    /// </summary>
    public float                        listPosY;
    public NGUISlideAnim                eventSlide;
    public NGUIScrollbar                scrollBar;

    public UISlicedSprite               scrollBarBackSpreite;

    public GameObject                   allReceiveMask;
    public UIPanel                      uiPanel;
    public UILabel                      m_end_date_label;
    public UILabel                      limitLabel;

    private     SystemPlayerPrefs       Prefs = null;
    private     CacheManager            cacheManager;
    private     SocialHelper            socialHelper;
    private     SceneManager            sceneManager;

    public List<NGUIQuestEventTabButton>    m_TabButtonList;

    public   int        m_TabIndex;
    public   bool m_isInit = false;
    public bool m_CheckUpdate; // 必要かどうかの判定
	void Awake () {
        limitLabel.text         =   "領取期限：";
        m_isInit                = false;
        m_CheckUpdate           = false;
        // The iOS layout uses a taller clip range and a 612-unit scroll bar background.
        if(ProjectData.g_iOSPosition){     
            uiPanel.mClipRange = new Vector4(0,-310,640,520);
            if(ProjectData.g_iOSPosition){     
                scrollBarBackSpreite.transform.localScale = new Vector3(scrollBarBackSpreite.transform.localScale.x,612f,1.0f);
            }else{
                scrollBarBackSpreite.transform.localScale = new Vector3(scrollBarBackSpreite.transform.localScale.x,458f,1.0f);
            }
        }          
	}
    /// <summary>
    /// Once any tab has unclaimed rewards, the all-receive mask is hidden on the next frame, and
    /// the flag is cleared so this runs once.
    /// </summary>
    void Update(){
        if(!m_CheckUpdate)return;
        allReceiveMask.SetActiveRecursively(false);
        m_CheckUpdate = false;
    }

    /// <summary>
    /// The singletons are cached first because CreateListItem and the later steps use cacheManager
    /// and sceneManager. m_isInit keeps the list from being built twice, so later calls only reset
    /// the overlay and the visible group. Tabs beyond the number of groups are hidden; for example,
    /// 2 groups with 4 tabs hide tabs 2 and 3.
    /// </summary>
    IEnumerator m_InitWait(GameObject _delegate,NGUIRewardOver _rewardOver,List<int> _quest_event_master_ids){
        Prefs               =   SingleObject<SystemPlayerPrefs>.instance;
        cacheManager        =   SingleObject<CacheManager>.instance;
        socialHelper        =   SingleObject<SocialHelper>.instance;
        sceneManager        =   SingleObject<SceneManager>.instance;

        m_TabIndex      =   0;
        rewardOver      =   _rewardOver;
        rewardOver.SetCallBack(this.gameObject);
        rewardOver.sceneLabel.Initialize(0,false);
        rewardOver.sceneLabel.m_AnimAction  =   e_AnimAction.In;
        rewardOver.rewardDetail.SetActiveRecursively(false);
        rewardOver.receiveList.SetActiveRecursively(false);
        sendTarget      =   _delegate;
        if(!m_isInit){
            yield return StartCoroutine(CreateListItem(_quest_event_master_ids));
            m_isInit = true;
        }
        NGUIRewardItem[] Items  =    listContents.GetComponentsInChildren<NGUIRewardItem>();
        eventSlide.Initialize(0,false);
        eventSlide.m_AnimAction =   e_AnimAction.In;
        if(m_RewardItemObjets == null) yield break;

        foreach(int key in m_RewardItemObjets.Keys){
            // Shows only the group for the current quest event index.
            m_RewardItemObjets[key].SetActiveRecursively(key == SceneQuest.g_QuestEventIndex);
        }
        for(int index = m_RewardItemObjets.Count;index < m_TabButtonList.Count;index++){
            m_TabButtonList[index].gameObject.SetActiveRecursively(false);
        }

        sceneManager.nguiSceneInfo.ChangeUIPanelSize(false);
        NGUIHelper.g_SetEnable(sceneManager.m_RewardObject,true);
        m_CheckStartNewMark();
    }

    /// <summary>
    /// Returns at once; the setup finishes over later frames in m_InitWait.
    /// </summary>
    public void Initialize(GameObject _delegate,NGUIRewardOver _rewardOver,List<int> _quest_event_master_ids){
        StartCoroutine(m_InitWait(_delegate,_rewardOver,_quest_event_master_ids));
    }
    /// <summary>
    /// Fetches rewards only when no AchievementBase is attached yet. It passes this object and the
    /// name m_GetCreateRewardItems, the method here that builds the groups.
    /// </summary>
    IEnumerator CreateListItem(List<int> _quest_event_master_ids){
        MasterAchievementData    masterReward = new MasterAchievementData();

        AchievementBase   achievementBase    =   this.GetComponent<AchievementBase>();
        if( this.GetComponent<AchievementBase>() == null ){
            achievementBase     =   this.gameObject.AddComponent<AchievementBase>();
            yield return StartCoroutine(achievementBase.m_GetEventParams(this.gameObject,"m_GetCreateRewardItems",e_TabType.Left,_quest_event_master_ids));
        }

        int ids_count = _quest_event_master_ids.Count;
        // Keeps the current index if it is among the ids, otherwise takes the first id. For
        // example, ids [12,15] with current 15 keep 15, and current 3 becomes 12. An empty list
        // throws here.
        int q =  (_quest_event_master_ids.Contains( SceneQuest.g_QuestEventIndex )) ? SceneQuest.g_QuestEventIndex : _quest_event_master_ids[0];
        SceneQuest.g_QuestEventIndex =  q;
        // 指定されたIDのバナーが見つからなかったら、インデックスの0を取得する
        yield return StartCoroutine(cacheManager.m_GetCacheQuestEventBannerInfo(sceneManager,this.transform, q < 1 ? _quest_event_master_ids[0] : q));
    }
    /// <summary>
    /// Tabs and groups are paired by enumeration order of the dictionary keys. Every tab is
    /// refreshed, the selected group is shown, and the scroll bar is reset to the layout's height.
    /// </summary>
    private void TabCallBack(){
        int i = 0;
        foreach(int key in m_RewardItemObjets.Keys){
            m_TabButtonList[i].m_TabUpdate();
            m_RewardItemObjets[key].SetActiveRecursively(key == SceneQuest.g_QuestEventIndex);
            i++;
        }

        if(ProjectData.g_iOSPosition){
            StartCoroutine(scrollBar.Initialize(612f));
        }else{
            StartCoroutine(scrollBar.Initialize(458f));
        }
    }
    /// <summary>
    /// Stores the grouped rewards in sceneManager.m_RewardItemCache, which the new-mark checks read
    /// later. For each key it sets up tab i and a container, then stacks rows at Y 0, -100, -200
    /// and so on. There must be at least as many tabs as keys.
    /// </summary>
    void m_GetCreateRewardItems(Dictionary<int,List<AchievementInfo>>  _rewardItems){

        sceneManager.m_RewardItemCache = _rewardItems;

        int i = 0;
        foreach(int key in _rewardItems.Keys){
            // With no event chosen yet (index below 1), the first key becomes the current event.
            if(SceneQuest.g_QuestEventIndex < 1)
                SceneQuest.g_QuestEventIndex = key;

            m_TabButtonList[i].Initialize(this.GetComponent<NGUIRewardObject>(),key);
            GameObject keyRewardItem            =    new GameObject(key.ToString());
            Transform  keyRewardItemTrans       =    keyRewardItem.transform;
            keyRewardItemTrans.parent           =    listContents;
            keyRewardItemTrans.localScale       =    Vector3.one;
            keyRewardItemTrans.localPosition    =    new Vector3(0,0,0);

            m_RewardItemObjets.Add(key,keyRewardItem);
            foreach(AchievementInfo info in _rewardItems[key]){
                GameObject rewardItem           =    Instantiate(Resources.Load("Prefab/NGUI/common/RewardItem")) as GameObject;
                rewardItem.transform.parent     =   keyRewardItemTrans;
                rewardItem.transform.localScale =   Vector3.one;
                rewardItem.transform.localPosition= new Vector3(0,listPosY,-400);
                // Passes DetaiOpenCallBack as the name, but setParam replaces it for the INFO,
                // NO_RECEIVE and ALREADY modes.
                rewardItem.GetComponent<NGUIRewardItem>().setParam(info,this.gameObject,"DetaiOpenCallBack");

                // Removes the row prefab's own UIPanel, leaving the row's widgets under an
                // ancestor panel.
                Destroy( rewardItem.GetComponent<UIPanel>() );
                listPosY                        -=  100;
                NGUIHelper.g_SetUILayer(rewardItem,E_LayerTags.cObjectTopLayer);

                // An unclaimed reward lights that tab's new mark and schedules the mask hide in
                // Update.
                if(info.m_ButtonMode == NGUIAchievementItem.BUTTON_MODE.NO_RECEIVE){
                    if(!m_TabButtonList[i].m_GetNewMark){
                        m_TabButtonList[i].m_Update(true);}
                    m_CheckUpdate = true;
                }
            }
            i++;
            listPosY = 0;
            if(ProjectData.g_iOSPosition){
                StartCoroutine(scrollBar.Initialize(612));
            }else{
                StartCoroutine(scrollBar.Initialize(458f));
            }
            if(SceneQuest.g_QuestEventIndex != key)
                keyRewardItem.SetActiveRecursively(false);
        }
        // The event label starts from the first tab's key, whichever group is visible.
        sceneManager.m_SetQuestEventLabel(m_TabButtonList[0].m_Key);
    }
    /// <summary>
    /// Walks at most four cached events, one per tab, as the existing notes explain. It counts open
    /// and ended events cumulatively; for example, open, ended, open give tab 0 open index 1, tab 1
    /// end index 1 and tab 2 open index 2. isNewMark becomes true if any event has an unclaimed
    /// reward, and the inner loop stops at the first one found. The result is written to the quest
    /// event symbol preference.
    /// </summary>
    private void m_CheckStartNewMark(){
        if(sceneManager.m_RewardItemCache.Count < 1){return;}

        var	quest_manager = new MasterQuestData();
        var	quest_event_manager = new MasterAchievementData();
        int i   = 0;
        int openIndex = 0;
        int endIndex = 0;
        bool isNewMark = false;
        foreach(int _id in sceneManager.m_RewardItemCache.Keys){
            if( i > 3)
            {
                break;
            }
            // Prefabが4個以上になると、エラーが発生する為、停止
            // SceneQuest.NGUIRewardObject.m_TabButtonList
            // QuestEventクエストの外部IDから エリアIDを取得
            int area_id =   quest_event_manager.m_GetAreaId( _id );
            // QuestEventクエストの外部IDから期限切れかを確認
            bool	isQuestEvent    =	quest_manager.m_GetOpenAreaQuest( area_id );
            openIndex += isQuestEvent ? 1 : 0;
            endIndex  += isQuestEvent ? 0 : 1;
            if(isQuestEvent){	m_TabButtonList[i].m_EventOpenIndex   = openIndex;	}
            else{				m_TabButtonList[i].m_EventEndIndex    = endIndex; 	}
            foreach(AchievementInfo info in sceneManager.m_RewardItemCache[_id]){
                DebugManager.G_SetDebugLog(info.m_AchieveData.m_Id);
                if(info.m_ButtonMode == NGUIAchievementItem.BUTTON_MODE.NO_RECEIVE){
                    if(!isNewMark){ 
                        isNewMark = true;
                    }break;
                }
            }
            // Refreshes this tab without changing the end-date label.
            m_CheckRewardItems(i,false);
            i++;
        }
        Prefs.m_CheckQuestEventSymbol = isNewMark;
    }
    /// <summary>
    /// First clears the tab's new mark, then refreshes the event label (optional), the group's
    /// layer and the scroll bar. Ended events (m_EventEndIndex above 0) keep the mark off.
    /// Otherwise the first unclaimed reward turns the mark back on and sets m_CheckUpdate. Returns
    /// early if no rewards were cached.
    /// </summary>
    public void  m_CheckRewardItems(int _index,bool _SetEndDate = true){
        if(sceneManager.m_RewardItemCache.Count < 1){return;}

        m_TabButtonList[_index].m_Update(false);
        if(_SetEndDate){
            sceneManager.m_SetQuestEventLabel(m_TabButtonList[_index].m_Key);
        }

        NGUIHelper.g_SetUILayer(sceneManager.m_RewardObject.GetComponent<NGUIRewardObject>().m_RewardItemObjets[m_TabButtonList[_index].m_Key],E_LayerTags.cObjectTopLayer);
        if(ProjectData.g_iOSPosition){
            StartCoroutine(scrollBar.Initialize(612f));
        }else{
            StartCoroutine(scrollBar.Initialize(458f));
        }
        if(m_TabButtonList[_index].m_EventEndIndex > 0){
            m_TabButtonList[_index].m_Update(false);
            return;
        }
        foreach(AchievementInfo info in sceneManager.m_RewardItemCache[m_TabButtonList[_index].m_Key]){
            if(info.m_ButtonMode == NGUIAchievementItem.BUTTON_MODE.NO_RECEIVE){
                if(!m_TabButtonList[_index].m_GetNewMark){m_TabButtonList[_index].m_Update(true);}
                m_CheckUpdate = true;
                return;
            }
        }
    }
    /// <summary>
    /// Tells the delegate RewardBack, then hides this screen and the overlay.
    /// </summary>
    void BackCallback(){
        sendTarget.SendMessage("RewardBack");
        gameObject.SetActiveRecursively(false);
        rewardOver.gameObject.SetActiveRecursively(false);
    }
    /// <summary>
    /// Reached from a NO_RECEIVE row. The claim result is routed to RecieveReward.
    /// </summary>
    void RecieveCallBack(NGUIRewardItem.RewardItem _info){
        StartCoroutine(socialHelper.m_SetQuestEvent(_info,this.gameObject,"RecieveReward",true));
    }

    /// <summary>
    /// After a single claim, this shows the received item, a dialog, switches the row to received,
    /// and rechecks tab m_TabIndex.
    /// </summary>
    void RecieveReward(NGUIRewardItem.RewardItem _info){
        StartCoroutine(rewardOver.receiveListSlide.Initialize(_info.rewardInfo,NGUIAchieveConfirmItem.e_AchieveConfirmType.QuestEvent));
        sceneManager.m_SetDialogWindow(string.Empty ,"活動獎勵已送至\n禮物欄。",this.gameObject,"ReceiveOKCallBack",0);
        _info.thisItem.ReceivedSetParam();
        m_CheckRewardItems(m_TabIndex);
    }
    /// <summary>
    /// Claims each unclaimed row of the visible group one at a time; the yield waits for each
    /// request. Successes collect in RewardItems through m_StockRewardList. Afterwards the matching
    /// tab's mark is cleared, the all-receive mask is shown, and m_EndAllReceive reports the
    /// result.
    /// </summary>
    IEnumerator AllReceiveCoroutine(){
        socialHelper.SetLoading(true);
        NGUIRewardItem[] Items  =    m_RewardItemObjets[SceneQuest.g_QuestEventIndex].GetComponentsInChildren<NGUIRewardItem>();
        foreach(NGUIRewardItem item in Items){
            if(item != null){
                if(item.rewardItem.rewardInfo.m_ButtonMode == NGUIAchievementItem.BUTTON_MODE.NO_RECEIVE){
                    yield return StartCoroutine(socialHelper.m_SetQuestEvent(item.rewardItem,this.gameObject,"m_StockRewardList",false));
                }
            }
        }
        for(int i = 0; i < m_TabButtonList.Count;i++){
            if(m_TabButtonList[i].m_Key == SceneQuest.g_QuestEventIndex){
                m_TabButtonList[i].m_Update(false);
                allReceiveMask.SetActiveRecursively(true);
                break;
            }
        }
        sceneManager.m_CheckQuestEventSymbolNewMark(false);
        socialHelper.SetLoading(false);
        m_EndAllReceive();
    }
    void AllReceiveCallBack(){
        StartCoroutine(AllReceiveCoroutine());
    }
    void m_StockRewardList(NGUIRewardItem.RewardItem _info){
        RewardItems.Add(_info);
    }
    void m_EndAllReceive(){
        // An empty list means no claim succeeded, so the failure dialog is shown instead.
        if(RewardItems.Count > 0){
            StartCoroutine(rewardOver.receiveListSlide.Initialize(RewardItems,NGUIAchieveConfirmItem.e_AchieveConfirmType.QuestEvent));
            sceneManager.m_SetDialogWindow(string.Empty,"活動獎勵已送至\n禮物欄。",null,null,0);
            for(int i = 0; i < RewardItems.Count;i++){
                RewardItems[i].thisItem.ReceivedSetParam();
            }
            // Cleared so the next all-receive run starts empty.
            RewardItems.Clear();
        }else{
            sceneManager.m_SetDialogWindow(string.Empty,"領取活動獎勵\n失敗。",null,null,0);
        }
        m_CheckRewardItems(m_TabIndex);
    }
    void DetailCloseCallBack(){
        rewardOver.rewardDetail.SetActiveRecursively(false);
    }
    void ReceiveOKCallBack(){
    }
    void ListCloseCallBack(){
    }
    /// <summary>
    /// Reached from INFO rows. It fills the detail panel from the row's data and shows it;
    /// DetailCloseCallBack hides it again.
    /// </summary>
    public void DetailSetParam(NGUIRewardItem.RewardItem _rewardItem){

        rewardOver.l_rewardTitle.text       =  _rewardItem.rewardInfo.m_AchieveData.m_Name;
        rewardOver.l_rewardRequirement.text =  _rewardItem.rewardInfo.m_AchieveData.m_Detail;
        rewardOver.l_rewardProgress.text    =  _rewardItem.rewardInfo.m_AchieveData.m_Progress;
        rewardOver.l_rewardItem.text        =  _rewardItem.rewardInfo.m_AchieveData.m_Reward;

        rewardOver.rewardDetail.SetActiveRecursively(true);
    }
}
