/*
 * One costume button. Initialize binds it to a costume id and to the scene object that receives
 * its clicks, shows the new mark from the saved prefs, loads the costume icon and links that icon
 * to the button colour effect. The collider is off during setup and again once a click is handled,
 * so the button ignores presses until GetCollider's caller turns it back on.
 */
using UnityEngine;

public class NGUICostumeItem : MonoBehaviour 
{
	public UISprite buttonSprite;
	public UISprite newMarkSprite;
	public GameObject iconParent;
	public NGUIButtonColor nguiButtonColor;
	public BoxCollider collider;
	
	int buttonID = 0;
	public int costumeID = 0;
	
	NGUIUserProfile userProfile;
	UISprite costumeIcon;
	CacheManager cacheManager;
	SocialHelper socialHelper;
	UserData userData;
	SystemPlayerPrefs pref;
	
	public GameObject sceneCostume;
	
	void Awake() 
	{

	}	
	
	public void Initialize(int _buttonID, int _costumeID, GameObject gameObject)
	{
		if(collider == null)
			collider = GetComponent<BoxCollider>();
		collider.enabled = false;
	
		cacheManager = SingleObject<CacheManager>.instance;
		userData = SingleObject<UserData>.instance;
		socialHelper = SingleObject<SocialHelper>.instance;
		pref = SingleObject<SystemPlayerPrefs>.instance;
		
		sceneCostume = gameObject;
		// buttonID is stored one-based.
		buttonID = _buttonID + 1;
		costumeID = _costumeID;
		
		newMarkSprite.enabled = pref.m_CheckNewCostumeMark(costumeID);
		
		buttonSprite.spriteName = "UI90005_01";
		
		cacheManager.m_GetCacheCostumeIcon(_costumeID, iconParent, new Vector3(0, 0, 0), 1f, true);
		
		// Picks up the first UISprite under iconParent after the icon load call above.
		costumeIcon = iconParent.GetComponentInChildren<UISprite>();
		
		nguiButtonColor.subTarget = costumeIcon;
		
		collider.enabled = true;
	}

	void ButtonCallBack()
	{
		// Clearing the mark and then reading it back keeps the sprite in step with the saved
		// prefs.
		pref.m_ClearNewCostumeMark(costumeID);
		newMarkSprite.enabled = pref.m_CheckNewCostumeMark(costumeID);
		collider.enabled = false;
		// The owning scene receives the costume id through SendMessage.
		sceneCostume.SendMessage("CostumeChangeCallBack", costumeID);
	}
	
	public Vector3 GetPosition()
	{
		return transform.localPosition;
	}
	
	public BoxCollider GetCollider()
	{
		return collider;
	}
}
