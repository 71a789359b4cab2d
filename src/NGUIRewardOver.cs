/*
 * Holds the reward screen overlay: detail labels, currency labels, the scene slide animation,
 * buttons and the receive list. Awake writes the fixed captions. SetCallBack points the back and
 * detail-close buttons at a delegate, which NGUIRewardObject sets to its own object, so their
 * messages reach it.
 */
using UnityEngine;

public class NGUIRewardOver : MonoBehaviour {
    public UILabel              l_rewardTitle;
    public UILabel              l_rewardRequirement;
    public UILabel              l_rewardProgress;
    public UILabel              l_rewardItem;

    public UILabel              l_rupy;
    public UILabel              l_friendPont;
    public UILabel              l_beastCoin;

    public UILabel              l_stateLabel;
    public UILabel              l_rewardLabel;
    public UILabel              l_maxSendLabel;
    public NGUISlideAnim        sceneLabel;
    public UIButtonMessage      backButton;
    public UIButtonMessage      detailCloseButton;
    public UIButtonMessage      listCloseButton;
    public NGUIAchieveReceiveList      receiveListSlide;
    public GameObject           rewardDetail;
    public GameObject           receiveList;
	void Awake () {
        l_stateLabel.text       =  "完成情況：";
        l_rewardLabel.text      =  "獎勵：";
        l_maxSendLabel.text     =  "※一次最多可領取20個。";
	}
    /// <summary>
    /// Only the back and detail-close buttons get a target here; listCloseButton is left as
    /// configured.
    /// </summary>
    public void SetCallBack(GameObject _delegate){
        backButton.target       =  _delegate;
        detailCloseButton.target=  _delegate;
    }
}
