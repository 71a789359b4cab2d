/*
 * Detects a long press. OnPress starts a countdown from m_TriggerHoldTime, and Update fires the
 * hold callback once when the countdown drops below zero. Releasing, dragging, disabling or a
 * scene change cancels the hold.
 */
using UnityEngine;

public delegate void ButtonHoldEventHandler(Transform trans);

[System.Serializable]
public class NGUIButtonBase : MonoBehaviour
{
	private	float m_HoldTimer = 0.0f;
	private bool m_IsHold = false;
	private e_Scene m_CurrentScene;
	public float m_TriggerHoldTime = 0.5f;
	
	private ButtonHoldEventHandler m_OnHoldCallback;
	// Update is called once per frame
	void Update()
	{
		if (this.m_IsHold)
		{
			// Cancels if the play scene changed since the press, so a hold begun in one scene does
			// not fire after a switch.
			if (this.m_CurrentScene != SingleObject<SceneManager>.instance.m_PlayScene)
			{
				this.m_IsHold = false;
				return;
			}
			
			this.m_HoldTimer -= Time.deltaTime;
			
			if (this.m_HoldTimer < 0.0f)
			{
				this.m_HoldTimer = 0.0f;
				this.m_IsHold  = false;
				
				if (this.m_OnHoldCallback != null)
					this.m_OnHoldCallback(this.transform);
			}
		}
	}
	
	private void OnPress(bool isPressed)
	{
		this.m_IsHold = isPressed;
		if (isPressed)
		{
			this.m_HoldTimer = this.m_TriggerHoldTime;
			m_CurrentScene = SingleObject<SceneManager>.instance.m_PlayScene;
		}
		
		// This runs on release as well as on press. The callback is set only when the parent or
		// its children hold a ManagerStatus and none of them holds a UIButton.
		Transform ParentObject = this.transform.parent;
		
		if (!ParentObject.GetComponentInChildren<ManagerStatus>())
			return;
		
		if (ParentObject.GetComponentInChildren<UIButton>())
			return;
		
		SetOnHoldCallback(delegate(Transform trans)
		{
			SingleObject<SceneManager>.instance.m_OpenDetailWindow(ParentObject.GetComponentInChildren<ManagerStatus>().status);
		});
	}
	
	private void OnDrag(Vector2 delta)
	{
		this.m_IsHold = false;
	}
	
	public void SetOnHoldCallback(ButtonHoldEventHandler _callback)
	{
		this.m_OnHoldCallback = _callback;
	}
	
	private void OnDisable()
	{
		this.m_HoldTimer = 0.0f;
		this.m_IsHold = false;
	}
	
}
