/*
 * Drives one quest-event tab. Initialize stores the key and the reward object, captures the
 * background's sprite name as the selected look, and refreshes. m_TabUpdate shows that look only
 * when the key equals SceneQuest.g_QuestEventIndex, then sets the status and number sprites.
 * TabCallBack makes this tab current, notifies the reward object, and builds the banner and the
 * event; m_Update also handles the new mark.
 */
using System;

using UnityEngine;

public class NGUIQuestEventTabButton : MonoBehaviour
{
	#region Param
	// 背景Sprite
	public UISlicedSprite m_TabButtonBackground;

	// new　マーク
	public GameObject m_NewMark;

	// Font Sprite
	public UISprite m_FontSprite;//			: Font Sprite
	public UISprite m_FontSpriteIndex;//		: Font Sprite Index	
	#endregion
	/// <summary>
	/// Filled by Initialize, so call Initialize before m_TabUpdate.
	/// </summary>
	string m_SpriteName = string.Empty;
	#region Member
	// Key
	public int m_Key;

	// event Open Index
	public int m_EventOpenIndex;

	// event End Index
	public int m_EventEndIndex;

	// RewardObjectのScript
	public NGUIRewardObject m_RewardObject;

	// 各sceneにまつわる動作のスクリプトが集結してる場所
	private SceneManager sceneManager;	
	#endregion

	public bool m_GetNewMark{
		get{
			return m_NewMark != null && m_NewMark.active;
		}
	}

	#region MonoBehaviour
	
	void Awake()
	{
		this.sceneManager = SingleObject<SceneManager>.instance;
	}	
	#endregion

	/// <summary>
	/// Key &lt; 1 の場合は削除
	/// </summary>
	/// <returns>削除したら返ってくる</returns>
	public bool m_Destroy()
	{
		// Keys below 1 destroy the tab; Unity completes the destroy at the end of the frame.
		if(this.m_Key < 1)
		{
			Destroy(this.gameObject);
			return true;
		}
		return false;
	}


	/// <summary>
	/// アップデートタブ
	/// </summary>
	public void m_TabUpdate()
	{
		var active = this.m_Key == SceneQuest.g_QuestEventIndex;

		this.m_TabButtonBackground.spriteName = active ? this.m_SpriteName : "UI00043_00";
		this.m_TabButtonBackground.depth = active ? 0 : -2;

		var ad = new MasterAchievementData();
		// Without a font sprite, only the background is updated.
		if(this.m_FontSprite == null)
			return;

		active = this.m_EventOpenIndex < 1;

		int index = active ? 1 : 0;
		
		//　開催中　開催前
		this.m_FontSprite.spriteName = "UI21004_0" + index.ToString();

		//　開催中　開催前位置変更
		if(index == 0){
			this.m_FontSprite.transform.localPosition = new Vector3(-12f,18.5f,0);
		}else{
			this.m_FontSprite.transform.localPosition = new Vector3(-15f,18.5f,0);
		}

		NGUIHelper.g_SetSpriteScale(this.m_FontSprite,1f);

		// With m_EventOpenIndex below 1 the end index is shown, otherwise the open index, minus
		// one: an end index of 3 gives "UI21005_02".
		int i = active ? this.m_EventEndIndex : this.m_EventOpenIndex;
		
		this.m_FontSpriteIndex.spriteName = "UI21005_0" + (i - 1).ToString();

		if(index == 0){
			this.m_FontSpriteIndex.transform.localPosition = new Vector3(36,18.5f,0);
		}else{
			this.m_FontSpriteIndex.transform.localPosition = new Vector3(26,18.5f,0);
		}		
		NGUIHelper.g_SetSpriteScale(this.m_FontSpriteIndex, 1);
	}
	
	public void Initialize(NGUIRewardObject _RewardObject, int _key)
	{
		this.m_Key = _key;
		m_SpriteName = this.m_TabButtonBackground.spriteName;
		this.m_RewardObject = _RewardObject;
		this.m_TabUpdate();
	}
	
	/// <summary>
	/// タブとnew マークのアップデート
	/// </summary>
	public void m_Update(bool _NewMark)
	{
		this.m_TabUpdate();
		
		if(this.m_NewMark != null)
		{
			// A positive end index removes the mark for good, and nulling the field makes later
			// calls skip it.
			if(m_EventEndIndex > 0)
			{
				Destroy(this.m_NewMark);
				this.m_NewMark = null;
			}
			else
				this.m_NewMark.SetActiveRecursively(_NewMark);
		}
	}

	/// <summary>
	/// コールバック
	/// </summary>
	void TabCallBack()
	{
		//　クエストイベントインデックスをセット
		SceneQuest.g_QuestEventIndex = this.m_Key;

		//　SceneQuestに送る
		this.m_RewardObject.SendMessage("TabCallBack");

		//　バナー作製
		this.sceneManager.m_CreateQuestEventBanner(null, null, this.m_Key);

		//　チェック
		this.m_RewardObject.m_TabIndex = int.Parse(this.gameObject.name) - 1;
		// The object name must parse as an integer: a name of "2" gives tab index 1.
		this.m_RewardObject.m_CheckRewardItems(this.m_RewardObject.m_TabIndex, true);
		
		//　生成
		this.sceneManager.m_CreateQuestEvent(this.transform, this.m_Key);
	}

	void OnDestroy()
	{
		this.m_TabButtonBackground = null;
		this.m_NewMark = null;
		this.m_FontSprite = null;
		this.m_SpriteName = null;
		this.m_RewardObject = null;
	}	
}
