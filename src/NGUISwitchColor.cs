/*
 * Pulses a sprite's alpha as the absolute value of a sine of accumulated time, keeping its colour
 * white. Initialize, which also runs from Awake, resets the phase to 0.
 */
using UnityEngine;

public class NGUISwitchColor : MonoBehaviour
{
	public UISprite			uiSprite;

	private float			alpha;
	private float			strength;
	public float			turnStrength = 1.0f;
	
	private void Awake()
	{
		Initialize();
	}

	public void Initialize()
	{
		// Uses this object's own UISprite when none is assigned.
		if(uiSprite == null && GetComponent<UISprite>() != null)
		{
			uiSprite = GetComponent<UISprite>();
		}
		
		uiSprite.color = Color.white;
		
		alpha = 0;
		strength = 0;
	}

	void Update ()
	{
		// いらない時もある。。
		if(uiSprite == null) return;
		
		// Plusを足しとけ
		strength += Time.deltaTime * turnStrength;
		
		// sin波で変更
		alpha = Mathf.Sin(strength);
		
		// Taking the absolute value makes one fade in and out last π/turnStrength seconds, about
		// 3.14 s for a turnStrength of 1.
		if(alpha <= 0) alpha = alpha * -1;
		
		uiSprite.color = new Color(1, 1, 1, alpha);
	}

	private void OnDestroy ()
	{
		uiSprite = null;
	}
}
