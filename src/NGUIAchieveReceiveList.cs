/*
 * Reward receipt popup. Each Initialize overload clears the previous rows and resets three
 * currency totals to zero. It then walks the rewards, adding item types 3, 4 and 7 into the rupee,
 * friend point and beast coin labels and creating an NGUIAchieveConfirmItem row for every other
 * type. Rows are stacked downward from listFirstPosY, which is restored from cacheFirstPosY at the
 * start of each build so that each opening starts at the same spot. Each overload finishes by
 * sliding the board in, showing the mask and starting the scrollbar setup; ListCloseCallBack
 * slides the board out and hides the mask.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class NGUIAchieveReceiveList : MonoBehaviour
{
    /// <summary>
    /// リスト作成初期Y座標
    /// </summary>
    public float listFirstPosY;
    /// <summary>
    /// リスト作成高低差
    /// </summary>
    public float listDifferencePosY;
    /// <summary>
    /// ボードスライド
    /// </summary>
    public NGUISlideAnim listBoardSlide;
    /// <summary>
    /// マスク
    /// </summary>
    public GameObject maskSprite;
    /// <summary>
    /// リスト要素親
    /// </summary>
    public Transform listParent;
    /// <summary>
    /// 獲得金額
    /// </summary>
    public UILabel rupeeLabel;
    /// <summary>
    /// 友情点
    /// </summary>
    public UILabel friendPointLabel;
    /// <summary>
    /// 魔獣石
    /// </summary>
    public UILabel beastCoinLabel;

    /// <summary>
    /// 一回の領取個数Max
    /// </summary>
    public UILabel sendMaxLabel;

    public NGUIScrollbar scrollBar;
    
    /// <summary>
    /// The inspector value of listFirstPosY captured in Awake. The list builders move listFirstPosY
    /// down as they place rows and copy this value back before each build.
    /// </summary>
    float cacheFirstPosY;

    
    CacheManager cacheManager;

    SocialHelper socialHelper;

    /// <summary>
    /// Captures the starting row position before any build has moved it, fills the fixed note label
    /// and prepares the slide animation.
    /// </summary>
    void Awake()
    {
        cacheManager = CacheManager.instance;
        socialHelper = SocialHelper.instance;
        cacheFirstPosY = listFirstPosY;
        sendMaxLabel.text = "※一次最多可領取20個。";
        listBoardSlide.Initialize(-50, true, 0);
    }
    /// <summary>
    /// リスト初期生成
    /// </summary>
    public IEnumerator Initialize(AchievementInfo _achievementInfo, NGUIAchieveConfirmItem.e_AchieveConfirmType _AchieveConfirmType)
    {
        gameObject.SetActiveRecursively(true);
        // Destroy takes effect at the end of the frame, so childCount stays the same while the
        // loop runs and indexing by i reaches every old row.
        for (int i = 0; i < listParent.childCount; i++)
        {
            Destroy(listParent.GetChild(i).gameObject);
        }
        rupeeLabel.text = "0";
        friendPointLabel.text ="0";
        beastCoinLabel.text = "0";

        // Single-reward version: a type of 3, 4 or 7 sets its label straight to the count and
        // creates no row, while any other type creates one row. Unlike the list versions, it
        // leaves the entry's button mode unchanged.
        switch (_achievementInfo.m_AchieveData.m_ItemType)
        {
            case 3:
                rupeeLabel.text =  _achievementInfo.m_AchieveData.m_ItemCount.ToString();
                break;
            case 4:
                friendPointLabel.text = _achievementInfo.m_AchieveData.m_ItemCount.ToString();
                break;
            case 7:
                beastCoinLabel.text = _achievementInfo.m_AchieveData.m_ItemCount.ToString();
                break;
            default:
                // In this single-entry overload the row always goes at listFirstPosY, which is
                // reset from cacheFirstPosY here.
                listFirstPosY = cacheFirstPosY;
                GameObject gObject1 = Instantiate(Resources.Load("Prefab/NGUI/common/AchieveConfirmItem")) as GameObject;
                gObject1.transform.parent = listParent;
                gObject1.transform.localPosition = new Vector3(0, listFirstPosY, 0);
                gObject1.transform.localScale = Vector3.one;
                gObject1.GetComponent<NGUIAchieveConfirmItem>().SetParam(_achievementInfo, _AchieveConfirmType);
                break;
        }
        

        listBoardSlide.m_AnimAction = e_AnimAction.In;
        maskSprite.SetActiveRecursively(true);
        StartCoroutine(scrollBar.Initialize(458));
        yield break;
    }
    /// <summary>
    /// リスト初期生成
    /// </summary>
    public IEnumerator Initialize(List<AchievementInfo> _achievementInfoList, NGUIAchieveConfirmItem.e_AchieveConfirmType _AchieveConfirmType)
    {
        gameObject.SetActiveRecursively(true);
        for (int i = 0; i < listParent.childCount; i++)
        {
            Destroy(listParent.GetChild(i).gameObject);
        }
        rupeeLabel.text = "0";
        friendPointLabel.text ="0";
        beastCoinLabel.text = "0";
        listFirstPosY = cacheFirstPosY;
        // Amounts of the same currency type are summed, and every other reward gets its own row.
        // Every entry, shown as a row or not, is marked ALREADY on the caller's own
        // AchievementInfo objects.
        for (int i = 0; i < _achievementInfoList.Count; i++)
        {
            switch (_achievementInfoList[i].m_AchieveData.m_ItemType)
            {
                case 3:
                    // The running total lives in the label text itself: it is parsed, increased
                    // and written back. For example, "0" plus 500 and then plus 300 shows "800".
                    rupeeLabel.text = (int.Parse(rupeeLabel.text)+_achievementInfoList[i].m_AchieveData.m_ItemCount).ToString();
                    break;
                case 4:
                    friendPointLabel.text = (int.Parse(friendPointLabel.text)+_achievementInfoList[i].m_AchieveData.m_ItemCount).ToString();
                    break;
                case 7:
                    beastCoinLabel.text = (int.Parse(beastCoinLabel.text)+_achievementInfoList[i].m_AchieveData.m_ItemCount).ToString();
                    break;
                default:
                    GameObject gObject1 = Instantiate(Resources.Load("Prefab/NGUI/common/AchieveConfirmItem")) as GameObject;
                    gObject1.transform.parent = listParent;
                    gObject1.transform.localPosition = new Vector3(0, listFirstPosY, 0);
                    gObject1.transform.localScale = Vector3.one;
                    gObject1.GetComponent<NGUIAchieveConfirmItem>().SetParam(_achievementInfoList[i], _AchieveConfirmType);
                    // Steps the next row down: with listFirstPosY 100 and listDifferencePosY 80,
                    // three rows land at 100, 20 and -60.
                    listFirstPosY -= listDifferencePosY;
                    break;
            }
            _achievementInfoList[i].m_ButtonMode = NGUIAchievementItem.BUTTON_MODE.ALREADY;
        }
        listBoardSlide.m_AnimAction = e_AnimAction.In;
        maskSprite.SetActiveRecursively(true);
        StartCoroutine(scrollBar.Initialize(430));
        yield break;
    }
    /// <summary>
    /// Same as the AchievementInfo list version, except that each element wraps its AchievementInfo
    /// in rewardInfo.
    /// </summary>
    public IEnumerator Initialize(List<NGUIRewardItem.RewardItem> _achievementInfoList, NGUIAchieveConfirmItem.e_AchieveConfirmType _AchieveConfirmType)
    {
        gameObject.SetActiveRecursively(true);
        for (int i = 0; i < listParent.childCount; i++)
        {
            Destroy(listParent.GetChild(i).gameObject);
        }
        rupeeLabel.text = "0";
        friendPointLabel.text = "0";
        beastCoinLabel.text = "0";
        listFirstPosY = cacheFirstPosY;
        for (int i = 0; i < _achievementInfoList.Count; i++)
        {
            switch (_achievementInfoList[i].rewardInfo.m_AchieveData.m_ItemType)
            {
                case 3:
                    rupeeLabel.text = (int.Parse(rupeeLabel.text) + _achievementInfoList[i].rewardInfo.m_AchieveData.m_ItemCount).ToString();
                    break;
                case 4:
                    friendPointLabel.text = (int.Parse(friendPointLabel.text) + _achievementInfoList[i].rewardInfo.m_AchieveData.m_ItemCount).ToString();
                    break;
                case 7:
                    beastCoinLabel.text = (int.Parse(beastCoinLabel.text) + _achievementInfoList[i].rewardInfo.m_AchieveData.m_ItemCount).ToString();
                    break;
                default:
                    GameObject gObject1 = Instantiate(Resources.Load("Prefab/NGUI/common/AchieveConfirmItem")) as GameObject;
                    gObject1.transform.parent = listParent;
                    gObject1.transform.localPosition = new Vector3(0, listFirstPosY, 0);
                    gObject1.transform.localScale = Vector3.one;
                    gObject1.GetComponent<NGUIAchieveConfirmItem>().SetParam(_achievementInfoList[i].rewardInfo, _AchieveConfirmType);
                    listFirstPosY -= listDifferencePosY;
                    break;
            }
            _achievementInfoList[i].rewardInfo.m_ButtonMode = NGUIAchievementItem.BUTTON_MODE.ALREADY;
        }
        listBoardSlide.m_AnimAction = e_AnimAction.In;
        maskSprite.SetActiveRecursively(true);
        StartCoroutine(scrollBar.Initialize(430));
        yield break;
    }
    /// <summary>
    /// リスト閉じ
    /// </summary>
    public void ListCloseCallBack()
    {
        // Leaves the popup GameObject active and keeps its rows; the next Initialize clears them.
        listBoardSlide.m_AnimAction = e_AnimAction.Out;
        maskSprite.SetActiveRecursively(false);
    }
}
