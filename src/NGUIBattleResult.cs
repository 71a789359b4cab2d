/*
 * Battle result screen. On enable it copies the quest's rupee and exp totals into labels, and
 * Initialize fills in the player rank, an exp gauge and the weapon level icon. SetPlayerModel
 * takes a player model, places it under this screen on layer 21 and hides it until
 * SetDispPlayerModel shows it. While the time scale is zero, Update steps one animation clip of
 * the model by real time, so the model keeps moving during a pause. Initialize sets the real-time
 * reference that Update uses, and SetPlayerModel must run before Update or SetDispPlayerModel
 * because both read the stored model.
 */
using UnityEngine;

public class NGUIBattleResult : SingleObject<NGUIBattleResult> 
{	
	public SceneBattleQuest m_SceneBattleQuest;
	public Transform ResultCamera;
	public UILabel m_RupeeLabel;
	public UILabel m_ExpLabel;
	public NGUILevelBoard m_RankBoard;
	public UILabel m_WepLevelLabel;
	public Transform m_ExpGaugeBar;
	public UISprite m_WeaponSprite;
	public Transform m_PlayerParent;

	UserData userData;
	SceneManager sceneManager;
	SocialHelper socialHelper;
	
	GameObject m_PlayerModel;
	
	int m_nRupee;
	int m_nExp;
	
	float m_timeAtLastFrame = 0.0f;
	
	void OnEnable() {
		ChangeRupee(m_SceneBattleQuest.m_nRupee);
		ChangeExp(m_SceneBattleQuest.m_nExp);
	}
	
	public void ChangeRupee(int nRupee)
	{
		m_nRupee = nRupee;
		if(m_RupeeLabel != null)
		{
			m_RupeeLabel.text = nRupee.ToString();
		}
	}
	public void ChangeExp(int nExp)
	{
		m_nExp = nExp;
		if(m_ExpLabel != null)
		{
			m_ExpLabel.text = nExp.ToString();
		}
	}
	
	public void Initialize()
	{
		int playerLevel = SingleObject<SocialHelper>.instance.m_SocialUserData.level;
		m_RankBoard.m_SetLevelValue(playerLevel, 1000, 2, false, e_FontType.OutLine);
		
		int exp = SingleObject<SocialHelper>.instance.m_SocialUserData.exp;
		
		MasterPlayerLevelData mstPlayer = new MasterPlayerLevelData();
		int minExp = mstPlayer.m_GetExpForNextLevel(playerLevel - 1);
		int maxExp = mstPlayer.m_GetExpForNextLevel(playerLevel);
		
		// Gives progress inside the current level. For example, minExp 100, maxExp 300 and exp 250
		// give (250-100)/200 = 0.75, which is then clamped to the 0..1 range.
		float exPer = (float)(exp - minExp) / (float)(maxExp - minExp);
		if(exPer > 1.0f)
			exPer = 1.0f;
		else if(exPer < 0.0f)
			exPer = 0.0f;
		
		// The gauge is 187 wide at full progress, so 0.75 gives an x scale of 140.25; the height
		// stays at 7.
		Vector3 expLocalScale = new Vector3(exPer * 187.0f, 7.0f, 1.0f);
		m_ExpGaugeBar.localScale = expLocalScale;
		
		int takeLevel = SingleObject<UserData>.instance.m_GetTaktLevel(0);
		m_WepLevelLabel.text = takeLevel.ToString();
		// Built from the level minus one: level 3 gives "UI08022_02", and level 11 gives
		// "UI08022_010".
		string takeSpriteName = "UI08022_0" + (takeLevel - 1);
		m_WeaponSprite.spriteName = takeSpriteName;
		m_WeaponSprite.MakePixelPerfect();
		
		// Starting point for the real-time animation stepping in Update.
		m_timeAtLastFrame = Time.realtimeSinceStartup;
	}
	
	public void SetPlayerModel(GameObject playerModel)
	{
		m_PlayerModel = playerModel;
		m_PlayerModel.transform.parent = m_PlayerParent;
		Vector3 Position = new Vector3(-130, 160, 600);
		m_PlayerModel.transform.localPosition = Position;
		Vector3 angle = new Vector3(10.0f, 130.0f, 350);
		m_PlayerModel.transform.localRotation = Quaternion.Euler(angle);
		Vector3 scale = new Vector3(200, 200, 200);
		m_PlayerModel.transform.localScale = scale;
		
		// Layer 21 goes on the root and on every child transform, because setting a GameObject's
		// layer does not change its children.
		int layer = 21;
		m_PlayerModel.layer = layer;
		Transform[] children = m_PlayerModel.GetComponentsInChildren<Transform>();
		foreach(Transform child in children)
		{
			child.gameObject.layer = layer;
		}
		
		// The model starts hidden; BootyCallBack in the menu shows it through SetDispPlayerModel.
		m_PlayerModel.gameObject.SetActiveRecursively(false);
	}
	
	public void SetDispPlayerModel(bool bDisp)
	{
		m_PlayerModel.gameObject.SetActiveRecursively(bDisp);
	}
	
	void Update()
	{
		// Runs only while timeScale is 0, when Unity's normal animation update does not advance.
		// The clip is pushed forward with realtimeSinceStartup instead.
		if(Time.timeScale == 0.0f && m_PlayerModel.active)
		{
			Animation anim = m_PlayerModel.GetComponent<Animation>();
			string animeName = "CHA001_MT_0000";
			AnimationState animState = anim[animeName];
			if (animState)
			{
				float curTime = 0.0f;
				float deltaTime = 0.0f;
				curTime = Time.realtimeSinceStartup;
				deltaTime = curTime - m_timeAtLastFrame;			
				animState.time += deltaTime;
				// Wraps the time so the clip loops: with length 2.0 and time 2.3, the time becomes
				// 0.3.
				if (animState.time > animState.length)
				{
					animState.time -= animState.length;
				}
				animState.normalizedTime = animState.time / animState.length;	
				anim.Sample();
				// Updated after sampling, so the next frame adds only the real time that has
				// passed since this one.
				m_timeAtLastFrame = curTime;
				anim.Play(animeName);
			}
		}
	}
	
	public void ChangeCameraRect(Rect camRect)
	{
		Camera camRes = ResultCamera.GetComponent<Camera>();
		camRes.rect = camRect;
	}
	
	/// <summary>
	/// Does nothing when no model is stored.
	/// </summary>
	public void DestroyPlayer()
	{
		if(m_PlayerModel != null)
		{
			Destroy(m_PlayerModel);
			m_PlayerModel = null;
		}
	}
	
	void OnDestroy() {
		m_SceneBattleQuest = null;
		ResultCamera = null;
		m_RupeeLabel = null;
		m_ExpLabel = null;
		m_RankBoard = null;
		m_WepLevelLabel = null;
		m_ExpGaugeBar = null;
		m_WeaponSprite = null;
		m_PlayerParent = null;
		m_PlayerModel = null;
	}
}
