/*
 * Each frame it checks the label's relative height, cast to int. When that value changes, it
 * restarts the scrollbar measurement with a frame height of 196 and remembers the new value.
 */
using UnityEngine;

public class NGUISendMessageText : MonoBehaviour
{

	public UILabel		m_text;
	public NGUIScrollbar m_scrollBar;
	
	private int			m_cacheLinage;

	// Update is called once per frame
	private void Update ()
	{
		if(m_cacheLinage != (int)m_text.relativeSize.y) {
			StartCoroutine(m_scrollBar.Initialize(196));
			m_cacheLinage = (int)m_text.relativeSize.y;
		}
	}

	private void OnDestory ()
	{
		m_text     = null;
		m_scrollBar = null;
	}
}
