/*
 * Plays the quest title banner. StartAnim fills the main and sub titles from the master quest and
 * area data for the current quest and starts the IN mode. Update then steps a background sprite up
 * through frames 0 to 5, holds, and steps back down, fading the labels as it goes. When the OUT
 * mode runs past frame 0, the object is hidden and IsEnd reports true.
 */
using UnityEngine;

public class QuestNameCtrl : MonoBehaviour
{
	public UISprite	m_Background;
	public UILabel m_MainTitle;
	public UILabel m_SubTitle;
	
	private	int		m_nPatternNum;
	private	float	m_nWaitTime;
	private const int MaxPattern = 5;
	/// <summary>
	/// Label fade span, equal to five frame steps of PatternWait (5 × 0.02).
	/// </summary>
	private const float PatternTime = 0.1f;
	private const float PatternWait = 0.02f;
	
	private enum MODE
	{
		NONE,
		IN,
		STAY,
		OUT
	}
	
	/// <summary>
	/// Defaults to NONE, so IsEnd is true before StartAnim is called.
	/// </summary>
	private		MODE	m_Mode;
	
	void Start()
	{
	}
	
	void Update()
	{
		switch( m_Mode )
		{
		case MODE.IN:
			{
				m_nWaitTime	-=	Time.deltaTime;
				if( m_nWaitTime <= 0.0f )
				{
					m_nPatternNum++;
					m_nWaitTime		= PatternWait;
					SetBackground();
					if( m_nPatternNum >= MaxPattern )
					{
						m_Mode			= MODE.STAY;
						// The finished banner holds for 1.5 seconds before stepping out.
						m_nWaitTime		= 1.5f;
					}
				}
				SetLabelAlpha();
				break;
			}
		case MODE.STAY:
			{
				m_nWaitTime	-=	Time.deltaTime;
				if( m_nWaitTime <= 0.0f )
				{
					m_nWaitTime		= PatternWait;
					m_Mode			= MODE.OUT;
				}
				break;
			}
		case MODE.OUT:
			{
				m_nWaitTime	-=	Time.deltaTime;
				if( m_nWaitTime <= 0.0f )
				{
					m_nPatternNum--;
					m_nWaitTime		= PatternWait;
					// Frames 4 down to 0 are shown going out; reaching -1 hides the object instead
					// of indexing the frame tables.
					if( m_nPatternNum < 0 )
					{
						m_Mode			= MODE.NONE;
						gameObject.SetActiveRecursively( false );
					}
					else
					{
						SetBackground();
					}
				}
				SetLabelAlpha();
				break;
			}
		}
	}
	
	public void	StartAnim()
	{
		m_Mode			= MODE.IN;
		m_nPatternNum	= 0;
		m_nWaitTime		= PatternWait;
		gameObject.SetActiveRecursively( true );
		
		// Titles change only when UserData exists with quest start info; otherwise the labels keep
		// their previous text.
		if( SingleObject<UserData>.isInstance() == true )
		{
			if( SingleObject<UserData>.instance.m_BattleQuestStartInfo != null )
			{
				
				MasterQuestData questManager = new MasterQuestData();
				if( SingleObject<UserData>.instance.m_BattleQuestStartInfo != null )
				{
					MasterQuestData.s_Quest    quest    = questManager.m_GetQuestData( SingleObject<UserData>.instance.m_BattleQuestStartInfo.quest_id );
					MasterQuestData.s_Area     area     = questManager.m_GetAreaDetail( quest.area_id );
					m_MainTitle.text = area.name;
					m_SubTitle.text = quest.name;
				}
			}
		}
		
		SetBackground();
		SetLabelAlpha();
	}
	
	void	SetBackground()
	{
		string	strFileName		= "UI15061_0" + m_nPatternNum;		//	05	04	03	02	01	00
		m_Background.spriteName	=	strFileName;
		m_Background.MakePixelPerfect();
		// The frame number also picks the y offset, so m_nPatternNum must stay within 0 to 5.
		float[]	furito			= new float[] { 0.0f, -2.0f, -2.0f, -2.0f, 1.0f, 2.0f };
		Vector3 vPos			= m_Background.transform.localPosition;
		vPos.z	= 50;
		vPos.y	= furito[m_nPatternNum];
		m_Background.transform.localPosition	= vPos;
		
	}
	
	void	SetLabelAlpha()
	{
		float alpha = 1.0f;
		if( m_Mode == MODE.IN )
		{
			// IN example: frame 2 with 0.01 s left gives (0.04 + 0.01) / 0.1 = 0.5. OUT example:
			// frame 4 with 0.02 s left gives 1.0. Results are clamped to the 0–1 range.
			alpha = ( ( PatternWait * m_nPatternNum ) + ( PatternWait - m_nWaitTime ) ) / PatternTime;
		}
		else if( m_Mode == MODE.OUT )
		{
			alpha = ( ( PatternWait * m_nPatternNum ) + m_nWaitTime ) / PatternTime;
		}
		if( alpha < 0.0f )
			alpha = 0.0f;
		if( alpha > 1.0f )
			alpha = 1.0f;
		
		m_MainTitle.alpha = alpha;
		m_SubTitle.alpha = alpha;
	}
	
	public bool	IsEnd()
	{
		if( m_Mode == MODE.NONE )
		{
			return true;
		}
		return false;
	}
	
	void	OnDestroy()
	{
		m_Background		=	null;
		m_MainTitle			=	null;
		m_SubTitle			=	null;
	}
}
