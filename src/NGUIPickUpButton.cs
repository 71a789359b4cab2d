/*
 * Makes the Sprite object blink. Each time more than 0.3 seconds of SystemTime delta have
 * accumulated, it flips the object's active state and resets the timer.
 */
using UnityEngine;
using System.Collections.Generic; // Dictionary
using System.Linq; //sum

public class NGUIPickUpButton : MonoBehaviour 
{
	private float wait;
	private bool flag;

	public GameObject Sprite;

	private void Update()
	{
		// The timer restarts after each flip, so the object stays on for about 0.3 seconds and
		// then off for the same time.
		wait += SystemTime.G_GetDeltaTime();
		
		if(wait > 0.3f && !flag)
		{
			wait = 0.0f;
			flag = true;
			
			Sprite.SetActiveRecursively(true);
		}
		else if(wait > 0.3f && flag)
		{
			wait = 0.0f;
			flag = false;
			
			Sprite.SetActiveRecursively(false);
		}
	}
	
	private void OnDestroy()
	{
		Sprite = null;
	}
}
