/*
 * Fills the tutorial header with the player's social data and routes its three buttons. Awake sets
 * fixed captions and caches the SceneManager and SocialHelper singletons, so it must run before
 * SetParam. SetParam reads SocialHelper's m_SocialUserData to fill the name, level, friend point,
 * action point and rupee labels. It also sizes the experience and action point gauges through
 * their x scale. The delegate methods point each button's UIButtonMessage at a given object.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialUserInfo : SingleObject<TutorialUserInfo>
{
	public UILabel m_name;
	public UILabel m_rank;
	public Transform m_exp_gauge;
	public UILabel m_action_point;
	public Transform m_action_point_gauge;
	public UILabel friendPoint;
	public UILabel m_rupee;
	public Transform playerIconParent;
	public BoxCollider mypageButton;
	public BoxCollider questButton;
	public BoxCollider gachaButton;
	public UISprite questSprite;
	public UISprite mypageSprite;
	public UISprite gachaSprite;
	public UILabel rankLabel;
	public UILabel apLabel;
	public UILabel staminaLabel;
	public UILabel coinLabel;
	public UILabel moneyLabel;
	public UILabel pointLabel;
	public List<UISprite> spriteList00;
	
	private	SceneManager	sceneManager;
	private	SocialHelper	socialHelper;
	
	private void Awake()
	{
		rankLabel.text = "Level." ;
		apLabel.text = "行動力";
		staminaLabel.text = "突擊點數";
		coinLabel.text = "魔獸幣";
		moneyLabel.text = "金幣";
		pointLabel.text = "友情點數";
		sceneManager = SingleObject<SceneManager>.instance;
		socialHelper = SingleObject<SocialHelper>.instance;
	}
	
	/// <summary>
	/// ユーザ情報更新.
	/// </summary>
	public void SetParam()
	{
		SocialUserData	userData;
		userData = socialHelper.m_SocialUserData;

		// The cached player icon is requested only when sex is above zero.
		if(userData.sex > 0)
		{
			SingleObject<CacheManager>.instance.m_GetCachePlayerIcon(1, this);
		}

		MasterPlayerLevelData playerLevelData = new MasterPlayerLevelData();
		// The displayed level comes from exp through MasterPlayerLevelData, while the gauge below
		// uses userData.level.
		int playerLv = playerLevelData.m_GetPlayerLevel(userData.exp);

		m_name.text = userData.name;
		friendPoint.text = userData.friend_point.ToString();
		m_rank.text = playerLv.ToString();
		m_action_point.text = string.Format("{0}/{1}", userData.action_point, userData.action_point_max);
		m_rupee.text = userData.rupee.ToString();
		
		Vector3	vec;
		vec = new Vector3();
		// nowExp is the experience gained within the current level. With exp 1500, a previous
		// threshold of 1000 and a step of 2000, nowExp is 500 and the gauge scale is 0.25.
		int nowExp = userData.exp - SingleObject<UserData>.instance.m_GetNextExp(userData.level-1);
		int maxExp = SingleObject<UserData>.instance.m_GetDifferentForNextExp(userData.level);
		if(nowExp>maxExp)
		{
			nowExp = maxExp;
		}
		vec  = m_exp_gauge.transform.localScale;
		float rate = (float)nowExp/(float)maxExp;
		// A positive nowExp is already clamped to maxExp. If maxExp is 0, the gauge therefore ends
		// at 0 rather than infinity, and a non-positive nowExp also gives 0.
		vec.x = nowExp > 0 ? rate : 0.0f;
		m_exp_gauge.transform.localScale = vec;

		vec  = m_action_point_gauge.transform.localScale;
		// This clamp writes back into the shared social user data, not a local copy.
		if(userData.action_point > userData.action_point_max)
		{
			userData.action_point = userData.action_point_max;
		}
		rate = (float)userData.action_point / (float)userData.action_point_max;
		// With action_point_max 0, a positive value was clamped to 0, so the gauge shows 0.
		vec.x = userData.action_point > 0 ? rate : 0.0f ;
		m_action_point_gauge.transform.localScale = vec;
	}

	public void MypageButtonDelegate(GameObject _delegate)
	{
		// Clicking this button sends its message to the given object.
		mypageButton.transform.GetComponent<UIButtonMessage>().target = _delegate;
	}

	public void QuestButtonDelegate(GameObject _delegate)
	{
		questButton.transform.GetComponent<UIButtonMessage>().target = _delegate;
	}

	public void GachaButtonDelegate(GameObject _delegate)
	{
		gachaButton.transform.GetComponent<UIButtonMessage>().target = _delegate;
	}

	private void OnDestory()
{
		m_name = null;
		m_rank = null;
		m_exp_gauge = null;
		m_action_point = null;
		m_action_point_gauge = null;
		friendPoint = null;
		m_rupee = null;
		playerIconParent = null;
		mypageButton = null;
		questButton = null;
		gachaButton = null;
		questSprite = null;
		mypageSprite = null;
		gachaSprite = null;
		spriteList00.Clear();
	}
}
