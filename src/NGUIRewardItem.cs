/*
 * Drives one row of the reward list. setParam fills the labels from an AchievementInfo and picks,
 * by the row's button mode, which method name ButtonCallBack will send to the target. The
 * RewardItem struct carries the info together with this row, so the receiver can later call
 * ReceivedSetParam to switch the row to its claimed state.
 */
using UnityEngine;

public class NGUIRewardItem : MonoBehaviour {
    public RewardItem                       rewardItem;
    public UILabel                          rewardTitleLabel;
    public UILabel                          rewardItemLabel;
    public UILabel                          receiveTimeLabel;
    public UILabel                          receiveLabel;
    public UISprite                         buttonSprite;
    public BoxCollider                      buttonCollider;
    public GameObject                       target;
    public string                           functionName;

    public int  m_Id     = -1;
    /// <summary>
    /// _rewardInfo is dereferenced at once, so a null (the default) throws; callers must pass one.
    /// </summary>
    public void setParam(AchievementInfo _rewardInfo = null,GameObject _target = null,string _functionName = null){
        m_Id         = _rewardInfo.m_AchieveData.m_Id;
        rewardItem.rewardInfo = _rewardInfo;
        rewardItem.thisItem   = this;
        rewardTitleLabel.text = _rewardInfo.m_AchieveData.m_Name;
        rewardItemLabel.text  = _rewardInfo.m_AchieveData.m_Reward;

        target            = _target;
        functionName      = _functionName;
        // For the three listed modes, the mode overrides the _functionName passed in; any other
        // mode keeps the caller's name. INFO opens details, NO_RECEIVE claims, and ALREADY hides
        // the button and shows the receive date.
        switch(rewardItem.rewardInfo.m_ButtonMode){
            case NGUIAchievementItem.BUTTON_MODE.INFO:
                buttonSprite.spriteName = "UI00000_00";
                buttonCollider.enabled  = true;
                functionName            = "DetailSetParam";
                break;
            case NGUIAchievementItem.BUTTON_MODE.NO_RECEIVE:
                buttonSprite.spriteName = "UI00001_00";
                buttonCollider.enabled  = true;
                functionName            = "RecieveCallBack";
                break;
            case NGUIAchievementItem.BUTTON_MODE.ALREADY:
                // ALREADY stores the literal text "null" as the method name; the button collider
                // is off in this state.
                functionName            = "null";
                buttonSprite.enabled    = false;
                buttonCollider.enabled  = false;
                receiveTimeLabel.enabled= true;
                receiveLabel.enabled    = true;
                receiveTimeLabel.text   = rewardItem.rewardInfo.ReceiveTime.ToString("yyyy/MM/dd");
                break;
        }

    }
	void Update () {
	}
    /// <summary>
    /// Mirrors the ALREADY branch of setParam. It is used after a claim succeeds, so the row
    /// changes without being rebuilt.
    /// </summary>
    public void ReceivedSetParam(){
        functionName            = "null";
        buttonSprite.enabled    = false;
        buttonCollider.enabled  = false;
        receiveTimeLabel.enabled= true;
        receiveLabel.enabled    = true;
        receiveTimeLabel.text   = rewardItem.rewardInfo.ReceiveTime.ToString("yyyy/MM/dd");
    }
    /// <summary>
    /// Sends functionName to target with the RewardItem struct. Being a struct, it arrives as a
    /// copy that still references the same info and row.
    /// </summary>
    void ButtonCallBack(){
        target.SendMessage(functionName,rewardItem);
    }
    /// <summary>
    /// Pairs the achievement data with the row that shows it, so handlers can update that row.
    /// </summary>
    public struct RewardItem{
        public AchievementInfo  rewardInfo;
        public NGUIRewardItem   thisItem;
    }
}
