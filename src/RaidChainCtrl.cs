/*
 * Shows a raid chain counter. SetParam draws the chain count as digit sprites and positions the
 * group by digit count. Update counts down to the chain's limit time, showing hours, minutes or
 * seconds left. When the time runs out, it clears the count and either slides the panel out during
 * a raid quest or hides it. Each frame it also picks a z depth and render layer from whichever
 * overlay is active, then places the object at its slid position plus offSetPosition; UpdateState
 * drives the sliding.
 */
using UnityEngine;
using System;

public class RaidChainCtrl : MonoBehaviour
{
	public enum MODE
	{
		SLIDE_IN,
		IN_WAIT,
		SLIDE_OUT,
		OUT_WAIT,
		WAIT_UPDATE,
	}
	
	public Transform mainObj;
	public System.Collections.Generic.List<UISprite> spriteList;
	public UISprite chainFont;
	public UISprite chainBG;
	public UILabel remainingTime;
	public float targetPosX;
	public float inSpeed;
	public float outSpeed;
	public GameObject disablePanel;
	
	private MODE mode;
	private int length;
	private Vector3 targetVector;
	private Vector3 startVector;
	private GameObject popUpMask;
	public GameObject retireMask = null;
	
	private int m_ChainCount = 0;
	private DateTime m_Limit;
	
	public Vector3 offSetPosition = Vector3.zero;
	private Vector3 localPosition = Vector3.zero;
	
	
	
	void Awake()
	{
		// The starting position is the slide-out destination; localPosition tracks the slid
		// position before the offset is added.
		startVector = transform.localPosition;
		// Starts idle, so nothing slides until UpdateState sets SLIDE_IN or SLIDE_OUT.
		mode = MODE.IN_WAIT;
		
		popUpMask = SingleObject<SceneManager>.instance.m_DialogWindow.m_mask.gameObject;
		
		localPosition = transform.localPosition;
		
		remainingTime.text = string.Empty;
	}
	
	public void Initialize( SocialRaidChainData _data )
	{
		// A null or zero chain hides the panel and returns before any limit time is computed.
		if(_data != null && _data.chain_count > 0)
		{
			gameObject.SetActiveRecursively(true);
		}
		else
		{
			gameObject.SetActiveRecursively(false);
			return;
		}
		
		MasterRaidData master = new MasterRaidData();
		m_Limit = master.GetChainLimitTime(_data.event_id, _data.chain_count, _data.last_defeat_time);
		
		SetParam( _data.chain_count );
	}
	
	public  void SetParam( int _chainCount )
	{
		m_ChainCount = _chainCount;
		string chainText = m_ChainCount.ToString();
		if(_chainCount == 0)
		{
			length = 0;
		}
		else
		{
			// Digits are capped by the sprite count: 125 with three sprites uses all three.
			length = Mathf.Min(spriteList.Count, chainText.Length);
		}
		
		foreach(UISprite uiSprite in spriteList)
		{
			uiSprite.enabled = false;
		}
		
		for(int i = 0;i < length;i++)
		{
			spriteList[i].enabled = true;
			// Sprite 0 shows the last digit: for "125", sprites 0, 1 and 2 get '5', '2' and '1'.
			spriteList[i].spriteName = string.Format("UI40001_0{0}", chainText[length - i - 1]);
		}
		
		// Other lengths leave mainObj where it is.
		switch(length)
		{
		case 1:
			mainObj.localPosition = new Vector3(11.5f,20f,0f);
			break;
		case 2:
			mainObj.localPosition = new Vector3(20f,20f,0f);
			break;
		case 3:
			mainObj.localPosition = new Vector3(32f,20f,0f);
			break;
		}
		
		float localy = 0f;
		
		// The iOS position flag fixes the slide-in height at 466; otherwise the current height is
		// kept.
		if(ProjectData.g_iOSPosition)
		{
			localy = 466f;
		}
		else
		{
			localy = transform.localPosition.y;
		}
		
		targetVector = new Vector3(targetPosX,localy,localPosition.z);
	}
	
	void Update()
	{
		switch(mode)
		{
		case MODE.SLIDE_IN:
			SlideIn();
			break;
		
		case MODE.IN_WAIT:
			break;
			
		case MODE.SLIDE_OUT:
			SlideOut();
			break;
			
		case MODE.OUT_WAIT:
			break;
		}
		
		if(m_ChainCount > 0)
		{
			remainingTime.enabled = true;
			chainFont.enabled = true;
			chainBG.enabled = true;
			
			// Whole hours win when at least one remains, then the minutes component, then seconds:
			// 0:45:10 shows 45 minutes and 0:00:09 shows 9 seconds.
			TimeSpan limiter = (m_Limit - DateTime.Now);
			if((int)limiter.TotalHours > 0)
			{
				remainingTime.text = string.Format("還有 {0}時", (int)limiter.TotalHours);
			}
			else if(limiter.Minutes > 0)
			{
				remainingTime.text = string.Format("還有 {0}分", limiter.Minutes);
			}
			else if(limiter.Seconds > 0)
			{
				remainingTime.text = string.Format("還有 {0}秒", limiter.Seconds);
			}
			else
			{
				// Zeroing the count makes later frames take the else branch below, which hides the
				// labels.
				if(SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo != null )
				{
					m_ChainCount = 0;
					remainingTime.text = "-";
					mode = MODE.SLIDE_OUT;
				}
				else
				{
					m_ChainCount = 0;
					remainingTime.text = string.Empty;
					gameObject.SetActiveRecursively(false);
				}
			}
		}
		else
		{
			remainingTime.enabled = false;
			chainFont.enabled = false;
			chainBG.enabled = false;
		}
		
		// Priority is disable panel, then popup mask, then retire mask. The z written here stays
		// in localPosition after the overlay closes, because the fallback branch changes only the
		// layer.
		if( ( SingleObject<BattleQuestManager>.isInstance() ) && 
			( disablePanel != null ) && 
			( disablePanel.active == true ) )
		{
			Vector3	temp = localPosition;
			temp.z	= disablePanel.active ?  -30 : 40;
			localPosition = temp;
		}
		else if( ( SingleObject<BattleQuestManager>.isInstance() ) && 
			( popUpMask != null ) && 
			( popUpMask.active == true ) )
		{
			Vector3	temp = localPosition;
			temp.z	= popUpMask.active ?  -1680 : 40;
			localPosition = temp;
			
			gameObject.layer = LayerMask.NameToLayer("FadeLayer");
		}
		else if( ( SingleObject<BattleQuestManager>.isInstance() ) && 
			( retireMask != null ) && ( retireMask.active == true ) )
		{
			Vector3	temp = localPosition;
			temp.z	= retireMask.active ?  -800 : 40;
			localPosition = temp;
			
			gameObject.layer = LayerMask.NameToLayer( "UIOverLayer" );
		}
		else
		{
			gameObject.layer = LayerMask.NameToLayer( "UIOverLayer" );
		}
		
		transform.localPosition = localPosition + offSetPosition;
	}
	
	public void UpdateState(MODE select_Mode, int _value = 0)
	{
		mode = select_Mode;
	}
	
	private void SlideIn()
	{
		// Each frame moves a fixed fraction of the remaining distance: a factor of 0.1 covers 10%
		// per frame, so the speed depends on frame rate, and a timeScale of 0 freezes it.
		localPosition = Vector3.Lerp(localPosition,targetVector,inSpeed * Time.timeScale);
	}
	
	private void SlideOut()
	{
		localPosition = Vector3.Lerp(localPosition,startVector,outSpeed * Time.timeScale);
	}
	
	private string GetIntDigit(int _num,int digit)
	{
		// digit is 1-based from the left: 125 with digit 2 gives "2"; a digit past the length
		// makes Substring throw.
		string buf = _num.ToString();
		string buf2 = buf.Substring( digit - 1, 1 );
		return buf2;
	}
}
