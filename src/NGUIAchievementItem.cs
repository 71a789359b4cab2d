/*
 * List row for one achievement. setParam fills the title and reward labels and sets up the button
 * from the row's BUTTON_MODE. The mode also fixes the name of the method that ButtonCallBack sends
 * to target along with the row's AchievementInfo. ReceivedSetParam switches a row to the received
 * look after a claim.
 */
using UnityEngine;

public class NGUIAchievementItem : MonoBehaviour
{
    /// <summary>
    /// 実績タイトル
    /// </summary>
    public UILabel achieveTitleLabel;
    /// <summary>
    /// 報酬アイテム名
    /// </summary>
    public UILabel rewardItemLabel;
    /// <summary>
    /// 受領日時
    /// </summary>
    public UILabel receiveTimeLabel;
    /// <summary>
    /// 受領ラベル
    /// </summary>
    public UILabel receiveLabel;
    /// <summary>
    /// 実績情報
    /// </summary>
    public AchievementInfo achievementInfo;
    /// <summary>
    /// ボタン画像
    /// </summary>
    public UISprite buttonSprite;
    /// <summary>
    /// ボタンあたり判定
    /// </summary>
    public BoxCollider buttonCollider;
    /// <summary>
    /// 呼び出し先オブジェクト
    /// </summary>
    GameObject target;
    /// <summary>
    /// 呼び出し先メソッド
    /// </summary>
    string functionName;

    /// <summary>
    /// パラメータセッター
    /// </summary>
    public void setParam(AchievementInfo _achievementInfo = null, GameObject _target = null, string _functionName = null)
    {
        // _achievementInfo is dereferenced at once, so it must not be null despite its default.
        achievementInfo = _achievementInfo;
        achieveTitleLabel.text = _achievementInfo.m_AchieveData.m_Name;
        rewardItemLabel.text = _achievementInfo.m_AchieveData.m_Reward;
        target = _target;
        functionName = _functionName;
        // Each of the three modes assigns functionName, so the _functionName argument is replaced
        // for any defined mode. INFO sends DetailSetParam, NO_RECEIVE sends receiveGetCallBack,
        // and ALREADY hides and disables the button and shows the receive date as yyyy/MM/dd.
        switch (achievementInfo.m_ButtonMode)
        {
            case NGUIAchievementItem.BUTTON_MODE.INFO:
                buttonSprite.spriteName = "UI00000_00";
                buttonCollider.enabled = true;
                functionName = "DetailSetParam";
                break;
            case NGUIAchievementItem.BUTTON_MODE.NO_RECEIVE :
                buttonSprite.spriteName = "UI00001_00";
                buttonCollider.enabled = true;
                functionName = "receiveGetCallBack";
                break;
            case NGUIAchievementItem.BUTTON_MODE.ALREADY :
                functionName = "null";
                buttonSprite.enabled = false;
                buttonCollider.enabled = false;
                receiveTimeLabel.enabled = true;
                receiveLabel.enabled = true;
                receiveLabel.text = "己領取";
                receiveTimeLabel.text = achievementInfo.ReceiveTime.ToString("yyyy/MM/dd");
                break;
        }
    }

    /// <summary>
    /// Matches the ALREADY case of setParam, except that receiveLabel's text is not set and keeps
    /// its current value.
    /// </summary>
    public void ReceivedSetParam()
    {
        functionName = "null";
        buttonSprite.enabled = false;
        buttonCollider.enabled = false;
        receiveTimeLabel.enabled = true;
        receiveLabel.enabled = true;
        receiveTimeLabel.text = achievementInfo.ReceiveTime.ToString("yyyy/MM/dd");
    }

    void ButtonCallBack()
    {
        // DontRequireReceiver makes a target without a method of that name ignore the message;
        // target itself must be set.
        target.SendMessage(functionName, achievementInfo, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Assigned by AchievementBase: INFO when progress is below the target, NO_RECEIVE when the
    /// reward can be claimed, and ALREADY once it has been received.
    /// </summary>
    public enum BUTTON_MODE
    {
        INFO,
        NO_RECEIVE,
        ALREADY
    }



}
