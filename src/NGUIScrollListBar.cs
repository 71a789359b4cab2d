/*
 * In Awake, sets the y scale of the foreground and background sprites to the inspector values
 * M_ForegroundScale and M_BackgroundScale. Their x and z scales are left as they are.
 */
using UnityEngine;
using System.Collections.Generic; //< Dictionary
using System.Linq; //sum

public class NGUIScrollListBar : MonoBehaviour 
{
    public UIScrollBar M_uIScrollBar;
    public UISprite M_Foreground;
    public UISprite M_Background;
    public float M_ForegroundScale;
    public float M_BackgroundScale;
	
	private void Awake()
	{
		Vector3 _scale = M_Foreground.transform.localScale;
		_scale.y = M_ForegroundScale;
		M_Foreground.transform.localScale = _scale;
		
		_scale = M_Background.transform.localScale;
		_scale.y = M_BackgroundScale;
		M_Background.transform.localScale = _scale;
	}

	private void OnDestroy()
	{
		M_uIScrollBar = null;
		M_Background = null;
		M_Foreground = null;
	}
}
