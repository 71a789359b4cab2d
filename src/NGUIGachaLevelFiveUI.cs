/*
 * Animates one level five banner. Once isEnable is set, it waits until its own startTime, shrinks
 * both sprites while fading them in, then grows and fades out the overlay sprite, stopping in END.
 * Each instance staggers its start by the integer in its object name.
 */
using UnityEngine;

public class NGUIGachaLevelFiveUI : MonoBehaviour
{
	public enum MODE
	{
		WAIT,
		START,
		ADD,
		END
	}
	
	// Variable
	public bool isEnable = false;
	public MODE mode = MODE.WAIT;
	public float startScale;
	public float finishScale;
	public float addFinishScale;
	/// <summary>
	/// Built once in Awake from the scale fields; z stays 1.
	/// </summary>
	private Vector3 startVector;
	private Vector3 finishVector;
	private Vector3 addFinishVector;
	public float scaleMinusSpeed;
	public float addScaleSpeed;
	public float alphaPlusSpeed;
	public float alphaMinusSpeed;
	public float startTime;
	private float time = 0;
	
	public Transform baseUISpriteRootTrans; 
	public UISprite baseUISprite;
	
	public Transform addUISpriteRootTrans;
	public UISprite addUISprite;
	
	public float addStartTime;
	
	private void Awake()
	{
		mode = MODE.WAIT;
		startVector = new Vector3(startScale, startScale, 1);
		finishVector = new Vector3(finishScale, finishScale, 1);
		addFinishVector = new Vector3(addFinishScale, addFinishScale, 1);
		
		baseUISprite.color = Color.clear;
		addUISprite.color = Color.clear;
		baseUISpriteRootTrans.localScale = startVector;
		addUISpriteRootTrans.localScale = startVector;
		
		// The object name must parse as an integer, or int.Parse throws; for example, name 2 with
		// addStartTime 0.1 adds 0.2 seconds to startTime.
		startTime += int.Parse(gameObject.name) * addStartTime;
		// Starts disabled until the gacha animator sets isEnable, which also holds the WAIT clock.
		isEnable = false;
		
	}
	
	private void Update()
	{
		if (isEnable)
		{
			switch(mode)
			{
			// time only advances here, so the delay counts from when isEnable was set.
			case MODE.WAIT:
				time += Time.deltaTime;
				if(time >= startTime)
	            {
	                mode = MODE.START;
	            }
				break;
				
			case MODE.START:
				
				START();
				break;

			case MODE.ADD:
				
				ADD();
				break;
				
			case MODE.END:
				break;
			}
		}
        
	}
	
	private void START()
	{
		baseUISpriteRootTrans.localScale = Vector3.Lerp(baseUISpriteRootTrans.localScale, finishVector, Time.deltaTime * scaleMinusSpeed);
		addUISpriteRootTrans.localScale = Vector3.Lerp(addUISpriteRootTrans.localScale, finishVector, Time.deltaTime * scaleMinusSpeed);

		addUISprite.color = Color.Lerp(addUISprite.color, Color.white, Time.deltaTime * alphaPlusSpeed);
		baseUISprite.color = Color.Lerp(baseUISprite.color, Color.white, Time.deltaTime * alphaPlusSpeed);
		
		// Lerp only approaches its target, so the switch uses a 0.25 margin on the base sprite's x
		// scale and then snaps both colours to opaque white. If startScale is within 0.25 of
		// finishScale, this happens on the first frame.
		if(baseUISpriteRootTrans.localScale.x <= finishScale + 0.25)
        {
			mode = MODE.ADD;
			addUISprite.color = Color.white;
			baseUISprite.color = Color.white;
		}
	}
	
	private void ADD()
	{
		// Only the overlay moves in this stage; the base sprite keeps its last scale.
		addUISpriteRootTrans.localScale = Vector3.Lerp(addUISpriteRootTrans.localScale, addFinishVector, Time.deltaTime * addScaleSpeed);
		addUISprite.color = Color.Lerp(addUISprite.color, Color.clear, Time.deltaTime * alphaMinusSpeed);
		// Below 0.003 alpha, the fade is ended by snapping to clear.
		if (addUISprite.color.a < 0.003f)
		{
			mode = MODE.END;
			addUISprite.color = Color.clear;
		}
	}
	
	/// <summary>
	/// Drops the sprite and transform references.
	/// </summary>
	private void OnDestroy()
	{
		baseUISpriteRootTrans = null;
		baseUISprite = null;
		addUISpriteRootTrans = null;
		addUISprite = null;
	}
}
