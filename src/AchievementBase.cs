/*
 * Builds the display rows for the achievement screens from master data, server-side progress held
 * by SocialHelper, and claim state stored through SystemPlayerPrefs. m_GetParams does this
 * synchronously for the regular achievements of one tab. m_GetEventParams is a coroutine that does
 * it for quest events: it first waits on per-quest fetches, then groups the rows by quest event
 * master id and hands the result to a callback with SendMessage. Both paths fill one
 * AchievementInfo per master entry with a reward caption, a button mode and a "progress /
 * required" string. Both then pass the list through m_GetSortAchieveList so that claimable rows
 * come first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AchievementBase : MonoBehaviour
{
	
	/// <summary>
	/// Claim-state store, set in Awake. Each method fetches it again while it is still null, so the
	/// methods also work if they are called before Awake runs.
	/// </summary>
	private SystemPlayerPrefs Prefs;
	
    void Awake()
    {
        Prefs = SystemPlayerPrefs.instance;
    }
    /// <summary>
    /// Picks a button mode from progress alone. At or past the target (Progress 5, _count 5) it
    /// returns whatever claim state Prefs has stored for the quest event; below it (4 of 5) it
    /// always returns INFO.
    /// </summary>
    NGUIAchievementItem.BUTTON_MODE m_CheckButtonInfo(int Progress, int _count, int quest_event_id)
    {
        if (Prefs == null)
        {
            Prefs = SystemPlayerPrefs.instance;
        }
        if (Progress >= _count)
        {
            return Prefs.m_LoadQuestEvent(quest_event_id);
        }
        return NGUIAchievementItem.BUTTON_MODE.INFO;
    }

    /// <summary>
    /// Each id in _quest_event_master_ids yields one dictionary entry keyed by that id, so a
    /// repeated id makes Dictionary.Add throw an ArgumentException and the callback is never sent.
    /// The loading indicator is turned on first and off only after every id has been processed. The
    /// finished dictionary goes to _CallBack on _delegate via SendMessage, so that method must
    /// exist on the target and accept the dictionary.
    /// </summary>
    public IEnumerator m_GetEventParams(GameObject _delegate, string _CallBack, e_TabType e_AchieveEvent, List<int> _quest_event_master_ids)
    {
		Dictionary<int, List<AchievementInfo>> m_GetListCnt = new Dictionary<int, List<AchievementInfo>>();
		if (Prefs == null)
        {
            Prefs = SystemPlayerPrefs.instance;
        }
        SocialHelper _SocialHelper = SocialHelper.instance;
        MasterQuestData _MasterQuestData = new MasterQuestData();
		MasterAchievementData _MasterAchieveData = new MasterAchievementData();
		// Shared across all master ids, so m_CheckQuestEventSymbol is raised at most once per
		// call; it is never reset to false here.
		bool setSymbol = false;
        _SocialHelper.SetLoading(true);
        foreach (int _quest_event_master_id in _quest_event_master_ids)
        {
            // Entries for this tab and master id; each one becomes a row.
            List<MasterAchievementData.s_QuestEvent> AchieveList = _MasterAchieveData.m_GetQuestEventListData(e_AchieveEvent, _quest_event_master_id);//ここを取得条件別で取得
            // Only this area's quests, and only reward totals from quests in this area, feed the
            // area-wide event types below.
            int QuestAreaId = _MasterAchieveData.m_GetQuestEventMasterDetail(_quest_event_master_id).quest_area_ids;
            int AchieveListCount = AchieveList.Count;
            List<MasterQuestData.s_Quest> m_QuestList = _MasterQuestData.m_GetQuestListData(QuestAreaId);
            foreach (MasterQuestData.s_Quest _Quest in m_QuestList)
            {
                // Only quests with a positive entry in m_ProgressHistory are fetched. Each fetch
                // is awaited before the next starts, so the totals below read m_RewardContainer
                // only after all of them have finished.
                if (_SocialHelper.m_ProgressHistory.ContainsKey(_Quest.id) && _SocialHelper.m_ProgressHistory[_Quest.id] > 0)
                {
                    yield return StartCoroutine(_SocialHelper.m_GetQuestEventSingle(_Quest.id));
                }
            }
			// Area-wide totals: every m_RewardContainer entry whose quest lies in QuestAreaId is
			// summed field by field. For example, two quests in the area with ko counts 3 and 7
			// give quest_event_ko_monster_count 10, which an AllDestoryMonsters event then reports
			// as its progress.
			m_QuestEventValues _QuestEventValues = new m_QuestEventValues();
			foreach(KeyValuePair<int,m_QuestEventValues> kvp in _SocialHelper.m_RewardContainer){
				// Keys of m_RewardContainer are looked up as quest ids in the quest master.
				int area_id = _MasterQuestData.m_GetQuestData(kvp.Key).area_id;
				if(area_id!=QuestAreaId)	continue;
				_QuestEventValues.quest_event_clear_count+=kvp.Value.quest_event_clear_count;
				_QuestEventValues.quest_event_drop_item_count+=kvp.Value.quest_event_drop_item_count;
				_QuestEventValues.quest_event_drop_monster_count+=kvp.Value.quest_event_drop_monster_count;
				_QuestEventValues.quest_event_drop_rupee_count+=kvp.Value.quest_event_drop_rupee_count;
				_QuestEventValues.quest_event_ko_monster_count+=kvp.Value.quest_event_ko_monster_count;
			}
			List<AchievementInfo> m_GetList = new List<AchievementInfo>();
            for (int no = 0; no < AchieveListCount; no++)
            {
                MasterAchievementData.s_QuestEventBonus Bonus = _MasterAchieveData.m_GetQuestEventBonusDetail(AchieveList[no].id);
                AchievementInfo data = new AchievementInfo();
                data.m_AchieveData.m_Name = AchieveList[no].name;
                data.m_AchieveData.m_ItemType = Bonus.item_type;
                data.m_AchieveData.m_ItemCount = Bonus.count;

                // Builds the reward caption from the bonus. Monster, item, gacha ticket and
                // costume captions need a master lookup by item_id; the other types just append
                // the count, and any unlisted type leaves an empty caption. Monster captions use
                // Bonus.num, while the rest use Bonus.count.
                switch ((e_ItemType)Bonus.item_type)
                {
                    case e_ItemType.Monster :
                    MasterMonsterData MasterMonster = new MasterMonsterData();
                    MasterMonsterData.s_Monster MonsterData = MasterMonster.m_GetMonsterData(Bonus.item_id);
                    data.m_AchieveData.m_Reward = MonsterData.name + "　" + Bonus.num+"隻";
                    break;
                    case e_ItemType.Item :
                    MasterItemData MasterItem = new MasterItemData();
                    MasterItemData.s_Item ItemData = MasterItem.m_GetItemData(Bonus.item_id);
                    data.m_AchieveData.m_Reward = ItemData.name+ "　" +  Bonus.count+"個";
                    break;
                    case e_ItemType.Rupee :
                    data.m_AchieveData.m_Reward = "金幣　" +  Bonus.count+"金幣";
                    break;
                    case e_ItemType.FriendPoint :
                    data.m_AchieveData.m_Reward = "友情點數　" +  Bonus.count+"點";
                    break;
                    case e_ItemType.BeastStone :
                    data.m_AchieveData.m_Reward = "魔獸幣　" +  Bonus.count+"個";
                    break;
                    case e_ItemType.GachaTicket :
                    data.m_AchieveData.m_Reward = new MasterGachaData().GetTicketName(Bonus.item_id) +"　"+ Bonus.count+"個" ;
                    break;
                    case e_ItemType.BeastStoneLite :
                    data.m_AchieveData.m_Reward = "魔獸幣　" +  Bonus.count+"個";
                    break;
                    case e_ItemType.ActionPointUp :
                    data.m_AchieveData.m_Reward = "擴充行動力上限　" +  Bonus.count+"點";
                    break;
                    case e_ItemType.FriendNumUp :
                    data.m_AchieveData.m_Reward = "擴充好友上限　" +  Bonus.count+"個";
                    break;
                    case e_ItemType.Costume :
                    MasterPlayerBodyData PlayerBodyData = new MasterPlayerBodyData();
                    MasterPlayerBodyData.s_PlayerBody PlayerBody = PlayerBodyData.m_GetPlayerBodyData(Bonus.item_id);
                    data.m_AchieveData.m_Reward = PlayerBody.player_body_name + "服裝";
                    break;
                    default:
                    data.m_AchieveData.m_Reward = string.Empty;
                    break;
                }


                data.m_AchieveData.m_Id = Bonus.quest_event_id;
                data.m_AchieveData.m_Detail = AchieveList[no].detail;
                int OptionId = AchieveList[no].option_id;
                // Starting mode: it stays NO_RECEIVE unless the claim check marks it ALREADY or
                // the progress check below lowers it to INFO. A quest_event_type of exactly 6
                // enters neither branch below and gets a progress of 0.
                data.m_ButtonMode = NGUIAchievementItem.BUTTON_MODE.NO_RECEIVE;

                // Per-quest events: claim state is checked only when option_id names a quest
                // present in m_ProgressHistory; otherwise the row keeps NO_RECEIVE here.
                if (AchieveList[no].quest_event_type < 6)
                {
                    if (OptionId > 0 && _SocialHelper.m_ProgressHistory.ContainsKey(OptionId))//ここを取得条件別で取得->
                    {
                        if (Prefs.m_LoadQuestEvent(data.m_AchieveData.m_Id) != NGUIAchievementItem.BUTTON_MODE.ALREADY)
                        {
                            data.m_ButtonMode = NGUIAchievementItem.BUTTON_MODE.NO_RECEIVE;
                        }
                        else
                        {
                            // The receive date comes from the server's record when it has one, and
                            // otherwise from the current local time as a string.
                            if (_SocialHelper.m_QuestEventContainer.ContainsKey(data.m_AchieveData.m_Id))
                            {
                                data.m_AchieveData.m_ReceiveDate = _SocialHelper.m_QuestEventContainer[data.m_AchieveData.m_Id];
                            }
                            else
                            {
                                data.m_AchieveData.m_ReceiveDate = System.DateTime.Now.ToString();
                            }
                            data.m_ButtonMode = NGUIAchievementItem.BUTTON_MODE.ALREADY;
                        }
                    }
                }
                else if (AchieveList[no].quest_event_type > 6 && OptionId > 0)
                {	
                    if (Prefs.m_LoadQuestEvent(data.m_AchieveData.m_Id) != NGUIAchievementItem.BUTTON_MODE.ALREADY)
                    {
                        data.m_ButtonMode = NGUIAchievementItem.BUTTON_MODE.NO_RECEIVE;
						// Raised for the first unclaimed entry of these types, before progress is
						// checked. An entry that the later check turns into INFO therefore still
						// raises the flag.
						if(!setSymbol){	
								Prefs.m_CheckQuestEventSymbol = true;}
						setSymbol=true;						
                    }
                    else
                    {
                        if (_SocialHelper.m_QuestEventContainer.ContainsKey(data.m_AchieveData.m_Id))
                        {
                            data.m_AchieveData.m_ReceiveDate = _SocialHelper.m_QuestEventContainer[data.m_AchieveData.m_Id];
                        }
                        else
                        {
                            data.m_AchieveData.m_ReceiveDate = System.DateTime.Now.ToString();
                        }
                        data.m_ButtonMode = NGUIAchievementItem.BUTTON_MODE.ALREADY;
                    }
                }
                int QuestEventId = AchieveList[no].id;
                int ProgCount = 0;

                // Per-quest progress reads the counter for the event type from the reward record
                // of the quest named by option_id. Without such a record, or for a type not in the
                // switch, progress stays 0.
                if (AchieveList[no].quest_event_type < 6)
                {
                    if (_SocialHelper.m_RewardContainer.ContainsKey(AchieveList[no].option_id))
                    {					
                        switch ((MasterAchievementData.e_QuestEventType)AchieveList[no].quest_event_type)
                        {
                            case MasterAchievementData.e_QuestEventType.QuestClearCount :
                            ProgCount = _SocialHelper.m_RewardContainer[AchieveList[no].option_id].quest_event_clear_count;
                            break;
                            case MasterAchievementData.e_QuestEventType.DestoryMonsters :
                            ProgCount = _SocialHelper.m_RewardContainer[AchieveList[no].option_id].quest_event_ko_monster_count;
                            break;
                            case MasterAchievementData.e_QuestEventType.DropMonsters :
                            ProgCount = _SocialHelper.m_RewardContainer[AchieveList[no].option_id].quest_event_drop_monster_count;
                            break;
                            case MasterAchievementData.e_QuestEventType.DropItems :
                            ProgCount = _SocialHelper.m_RewardContainer[AchieveList[no].option_id].quest_event_drop_item_count;
                            break;
                            case MasterAchievementData.e_QuestEventType.DropRupees :
                            ProgCount = _SocialHelper.m_RewardContainer[AchieveList[no].option_id].quest_event_drop_rupee_count;
                            break;
                        }
                    }
                }
                // Area-wide progress reads the totals summed above; a type not in this switch
                // leaves progress at 0.
                if (AchieveList[no].quest_event_type > 6)
                {
                    switch ((MasterAchievementData.e_QuestEventType)AchieveList[no].quest_event_type)
                    {
                        case MasterAchievementData.e_QuestEventType.AllDestoryMonsters :
                        ProgCount = _QuestEventValues.quest_event_ko_monster_count;
                        break;
						case MasterAchievementData.e_QuestEventType.AllDropMonsters :
                        ProgCount = _QuestEventValues.quest_event_drop_monster_count;
                        break;
						case MasterAchievementData.e_QuestEventType.AllDropItems :
                        ProgCount = _QuestEventValues.quest_event_drop_item_count;
                        break;
						case MasterAchievementData.e_QuestEventType.AllDropRupees :
                        ProgCount = _QuestEventValues.quest_event_drop_rupee_count;
                        break;
                    }
                }
                // Only unclaimed rows fall back to INFO. With a target of 10 and progress 4, a
                // NO_RECEIVE row becomes INFO, while an ALREADY row stays ALREADY whatever the
                // progress. Progress at or past the target keeps NO_RECEIVE, which makes the row
                // claimable.
                if (ProgCount < AchieveList[no].count && data.m_ButtonMode != NGUIAchievementItem.BUTTON_MODE.ALREADY)
                {
                    data.m_ButtonMode = NGUIAchievementItem.BUTTON_MODE.INFO;
                }
                // Shows the raw count, for example "4 / 10". It is not clamped, so 12 against a
                // target of 10 displays "12 / 10".
                data.m_AchieveData.m_Progress = string.Format("{0} / {1}", ProgCount, AchieveList[no].count);
                m_GetList.Add(data);
            }
			// Sorting happens per master id, so claimable rows come first within each group.
			m_GetListCnt.Add(_quest_event_master_id,m_GetSortAchieveList(m_GetList));
        }
        _SocialHelper.SetLoading(false);
        _delegate.SendMessage(_CallBack, m_GetListCnt);
        yield break;
    }

    /// <summary>
    /// Synchronous counterpart for the regular achievements of one tab. Each master entry becomes a
    /// row whose progress comes from the user's counters in SocialHelper and whose claim state
    /// comes from Prefs once the target is met. Returns the rows already sorted by
    /// m_GetSortAchieveList.
    /// </summary>
    public List<AchievementInfo> m_GetParams(e_TabType e_Achieve)
    {
        if (Prefs == null)
        {
            Prefs = SystemPlayerPrefs.instance;
        }
        SocialHelper _SocialHelper = SocialHelper.instance;
        MasterAchievementData _MasterAchieveData = new MasterAchievementData();
        List<MasterAchievementData.s_Achieve> AchieveList = _MasterAchieveData.m_GetAchieveListData(e_Achieve);
        List<AchievementInfo> List = new List<AchievementInfo>();
        int AchieveListCount = AchieveList.Count;
        for (int no = 0; no < AchieveListCount; no++)
        {
            MasterAchievementData.s_AchieveBonus Bonus = _MasterAchieveData.m_GetAchieveBonusDetail(AchieveList[no].id);
            AchievementInfo data = new AchievementInfo();
            data.m_AchieveData.m_Name = AchieveList[no].name;
            data.m_AchieveData.m_ItemType = Bonus.item_type;
            data.m_AchieveData.m_ItemCount = Bonus.count;
            switch ((e_ItemType)Bonus.item_type)
            {
                case e_ItemType.Monster :
                MasterMonsterData MasterMonster = new MasterMonsterData();
                MasterMonsterData.s_Monster MonsterData = MasterMonster.m_GetMonsterData(Bonus.item_id);
                data.m_AchieveData.m_Reward = MonsterData.name + "　" + Bonus.num+"隻";
                break;
                case e_ItemType.Item :
                MasterItemData MasterItem = new MasterItemData();
                MasterItemData.s_Item ItemData = MasterItem.m_GetItemData(Bonus.item_id);
                data.m_AchieveData.m_Reward = ItemData.name+ "　" +  Bonus.count+"個";
                break;
                case e_ItemType.Rupee :
                data.m_AchieveData.m_Reward = "金幣　" +  Bonus.count+"金幣";
                break;
                case e_ItemType.FriendPoint :
                data.m_AchieveData.m_Reward = "友情點數　" +  Bonus.count+"點";
                break;
                case e_ItemType.BeastStone :
                data.m_AchieveData.m_Reward = "魔獸幣　" +  Bonus.count+"個";
                break;
                case e_ItemType.GachaTicket :
                data.m_AchieveData.m_Reward = new MasterGachaData().GetTicketName(Bonus.item_id) +"　"+ Bonus.count+"個" ;
                break;
                case e_ItemType.BeastStoneLite :
                data.m_AchieveData.m_Reward = "魔獸幣　" +  Bonus.count+"個";
                break;
                case e_ItemType.ActionPointUp :
                data.m_AchieveData.m_Reward = "擴充行動力上限　" +  Bonus.count+"點";
                break;
                case e_ItemType.FriendNumUp :
                data.m_AchieveData.m_Reward = "擴充好友上限　" +  Bonus.count+"個";
                break;
                case e_ItemType.Costume :
                MasterPlayerBodyData PlayerBodyData = new MasterPlayerBodyData();
                MasterPlayerBodyData.s_PlayerBody PlayerBody = PlayerBodyData.m_GetPlayerBodyData(Bonus.item_id);
                data.m_AchieveData.m_Reward = PlayerBody.player_body_name + "服裝";
                break;
                default:
                data.m_AchieveData.m_Reward = string.Empty;
                break;
            }
            // The receive date is copied only when the server's achievement list holds this id;
            // otherwise m_ReceiveDate keeps whatever the new AchievementInfo starts with.
            data.m_AchieveData.m_Id = Bonus.achieve_id;
            data.m_AchieveData.m_Detail = AchieveList[no].detail;
            if (_SocialHelper.m_GetAchieveList.ContainsKey(data.m_AchieveData.m_Id))
            {
                data.m_AchieveData.m_ReceiveDate = _SocialHelper.m_GetAchieveList[data.m_AchieveData.m_Id].created;
            }
            int ProgCount = 0;
            // Most types copy one counter from m_SocialUserData. QuestChoice is 1 when the quest
            // named by option_id has a positive entry in m_ProgressHistory and 0 otherwise, so a
            // target above 1 can never be met by it. Unlisted types stay at 0.
            switch ((MasterAchievementData.e_AchieveType)AchieveList[no].achieve_type)
            {
                case MasterAchievementData.e_AchieveType.QuestCount :
                ProgCount = _SocialHelper.m_SocialUserData.clear_quest_count;
                break;
                case MasterAchievementData.e_AchieveType.QuestArea :
                ProgCount = _SocialHelper.m_SocialUserData.clear_quest_area_count;
                break;
                case MasterAchievementData.e_AchieveType.QuestChoice :
                if (_SocialHelper.m_ProgressHistory.ContainsKey(AchieveList[no].option_id))
				{	
                    if (_SocialHelper.m_ProgressHistory[AchieveList[no].option_id] > 0)
                    {
                        ProgCount += 1; 
                    }
                }
                break;
                case MasterAchievementData.e_AchieveType.MonsterBookCount :
                ProgCount = _SocialHelper.m_SocialUserData.get_monster_count;
                break;
                case MasterAchievementData.e_AchieveType.LoginCount :
                ProgCount = _SocialHelper.m_SocialUserData.total_login_count;
                break;
                case MasterAchievementData.e_AchieveType.StrongCount :
                ProgCount = _SocialHelper.m_SocialUserData.monster_buildup_count;
                break;
                case MasterAchievementData.e_AchieveType.EvolutionCount:
                ProgCount = _SocialHelper.m_SocialUserData.monster_evolution_count;
                break;
                case MasterAchievementData.e_AchieveType.EvolutionTotalCount :
                ProgCount = _SocialHelper.m_SocialUserData.monster_evolution_history_count;
                break;
            }
				// The progress text is built before the clamp below, so it shows the raw count,
				// for example "12 / 10".
				data.m_AchieveData.m_Progress = m_CheckProgress (AchieveList[no], ProgCount);
			// At or past the target, the stored claim state from Prefs decides the button
			// (claimable or already received); below it, the row is INFO. ProgCount is clamped
			// only after the text was built, so the clamp does not change what is shown.
			if (ProgCount >= AchieveList[no].count)
            {
                ProgCount = AchieveList[no].count;			
                data.m_ButtonMode = Prefs.m_LoadAchievement (data.m_AchieveData.m_Id);
			}
            else
            {
			data.m_ButtonMode = NGUIAchievementItem.BUTTON_MODE.INFO;			
            }
            List.Add(data);
        }
        return m_GetSortAchieveList(List);
    }

    /// <summary>
    /// Formats progress against the entry's target as "progress / count"; for example, 3 and 10
    /// give "3 / 10".
    /// </summary>
    static string m_CheckProgress(MasterAchievementData.s_Achieve _achieve_data, int _ProgCount)
    {
        string receiveTime = string.Empty;
        SocialHelper _SocialHelper = SocialHelper.instance;
        
        receiveTime = string.Format("{0} / {1}", _ProgCount, _achieve_data.count);

        return receiveTime;
    }

    /// <summary>
    /// Stable two-way split: NO_RECEIVE rows go first, then every other mode (INFO and ALREADY
    /// together), each group in input order; null entries are dropped. For example, [INFO a,
    /// NO_RECEIVE b, ALREADY c, NO_RECEIVE d] returns [b, d, a, c]. Returns a new list and leaves
    /// the input list as it was.
    /// </summary>
    public List<AchievementInfo> m_GetSortAchieveList(List<AchievementInfo> _AchievementInfoList)
    {
        int count = _AchievementInfoList.Count;
        List<AchievementInfo> AchievementInfoList = new List<AchievementInfo>();
        List<AchievementInfo> noReceivedList = new List<AchievementInfo>();
        List<AchievementInfo> alReceivedList = new List<AchievementInfo>();

        for (int no = 0; no < count; no++)
        {
            if (_AchievementInfoList[no] == null)
            {
                continue;
            }
            if (_AchievementInfoList[no].m_ButtonMode == NGUIAchievementItem.BUTTON_MODE.NO_RECEIVE)
            {
                noReceivedList.Add (_AchievementInfoList[no]);
            }
            else
            {
                alReceivedList.Add(_AchievementInfoList[no]);
            }
        }
        foreach (AchievementInfo data in noReceivedList)
        {
            AchievementInfoList.Add(data);
        }
        foreach (AchievementInfo data in alReceivedList)
        {
            AchievementInfoList.Add(data);
        }
        return AchievementInfoList;
    }
}
