/*
 * Manages a fixed pool of selection sprites that mark grid cells, using them in list order. Clear
 * hides every sprite and resets the count. AddSelect shows the next unused sprite, places it from
 * a grid coordinate and picks its sprite name from side and level. ChangeActive toggles only the
 * sprites added since the last Clear.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectPanelCtrl : MonoBehaviour 
{
	/// <summary>
	/// Number of sprites used since Clear, and the index AddSelect takes next, so it must stay
	/// below the list's size.
	/// </summary>
	int m_nSetCount;
	public List<UISprite> m_SelectList = new List<UISprite>();

	void Start () 
	{
	}
	
	void Update () 
	{
	}
	
	public void Initialize() 
	{
		Clear();
	}

	public void Clear()
	{
		foreach(UISprite selectPanel in m_SelectList )
		{
			selectPanel.gameObject.SetActiveRecursively(false);
		}

		m_nSetCount = 0;
	}

    public void UpdateColor(Color spriteColor)
    {
        foreach (UISprite selectPanel in m_SelectList)
        {
            // Hidden pool entries keep their old color.
            if (selectPanel.gameObject.active)
            {
                selectPanel.color = spriteColor;
            }
        }
    }

    public void ChangeActive(bool vActive)
    {
        for (int i = 0; i < m_nSetCount; ++i)
        {
            m_SelectList[i].gameObject.SetActiveRecursively(vActive);
        }
    }

	public void AddSelect(bool bPlayer,Vector3 vtPos,int nLevel)
	{
		m_SelectList[m_nSetCount].gameObject.SetActiveRecursively(true);

		Vector3 vtOutPos = new Vector3(0.0f,0.0f,0.0f);

		// The player side is mirrored: x=1 gives (3-1)*103-1=205, while an enemy at x=1 gives
		// 0*103+324-1=323.
		if(bPlayer)
			vtOutPos.x = (3.0f - vtPos.x) * 103.0f - 1.0f;
		else
			vtOutPos.x = (vtPos.x - 1.0f) * 103.0f + 324.0f - 1.0f;

		// z=1 gives y=1 and z=2 gives -80, one 81-unit row per step.
		vtOutPos.y = -(vtPos.z - 1.0f) * 81.0f - 1.0f + 2.0f;
		m_SelectList[m_nSetCount].transform.localPosition = vtOutPos;

		int nIndex = nLevel;
		if(bPlayer)
			nIndex += 3;

		// Example: level 2 gives 60 for the player ("UI15060_00") and 57 for an enemy.
		nIndex += 55;

		string outString = "UI150" + nIndex + "_00";

		m_SelectList[m_nSetCount].spriteName = outString;
		m_nSetCount++;
	}

	void OnDestroy()
	{
		m_SelectList.Clear();
	}
}
