/*
 * Draws a count on two digit sprites. Values under 10 use the tens sprite with the ones sprite
 * hidden, and any value of 10 or more shows 1 followed by 0.
 */
using UnityEngine;

public class NGUISellNumbers : MonoBehaviour {

	public UISprite m_OneDigit;
	public UISprite m_TenDigit;

	public void m_SetSellNumber(int _Number)
	{   
		if(_Number<10)
		{
			NGUIHelper.g_GetNumberSprite(m_TenDigit , _Number);
			m_OneDigit.gameObject.SetActiveRecursively(false);
		} else {
			NGUIHelper.g_GetNumberSprite(m_TenDigit , 1);
			m_OneDigit.gameObject.SetActiveRecursively(true);
			NGUIHelper.g_GetNumberSprite(m_OneDigit , 0);
		}
	}

	void OnDestory() {
		m_OneDigit = null;
		m_TenDigit = null;
	}
}
