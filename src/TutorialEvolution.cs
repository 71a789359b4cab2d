/*
 * Scales a tutorial sprite in and out, then reports completion. Initialize picks one of three
 * sprites by monster type and arms Update. In START the transform grows toward unit scale, WAIT
 * holds it, and END shrinks it by a constant step. Once it nearly vanishes, FINISH is set and
 * NaviCallBack is sent to the delegate object.
 */
using UnityEngine;

public class TutorialEvolution : MonoBehaviour {

	public enum MODE
	{
		START,
		WAIT,
		END,
		FINISH
	}

	public enum SCALETYPE
	{
		Lerp,
		MoveTowards
	}
	
	public MODE mode = MODE.START;
	public SCALETYPE scaleType = SCALETYPE.Lerp;

	public	float			scalingSpeed;
	public	UISprite		monsterSprite;
	public	bool			initFlag = false;	

	public GameObject delegateObj;

	public void Initialize(int _monsterType, GameObject _delegate)
	{
		// Types other than 1, 2 and 3 keep the sprite already set, but still arm Update.
		switch(_monsterType)
		{
		case 1: monsterSprite.spriteName = "UI27029_00";
			break;
		case 2: monsterSprite.spriteName = "UI27029_01";
			break;
		case 3: monsterSprite.spriteName = "UI27029_02";
			break;
		}
		delegateObj = _delegate;
		initFlag = true;
	}

	void Update () 
	{

		if(initFlag)
		{
			switch(mode)
			{
			case MODE.START:
				switch(scaleType)
				{
				// Lerp closes a fraction of the remaining gap each frame. With scalingSpeed 2 at
				// 30 fps the fraction is about 0.067, so growth slows near one. MoveTowards
				// instead adds 0.067 per frame and reaches one from zero in 15 frames.
				case SCALETYPE.Lerp: transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, Time.deltaTime * scalingSpeed); 
					break;
				case SCALETYPE.MoveTowards: transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.one, Time.deltaTime * scalingSpeed);
					break;
				}
				break;
				
			case MODE.WAIT:	break;
				
			case MODE.END: 
				switch(scaleType)
				{
				// Both scale types shrink by the same constant step here.
				case SCALETYPE.Lerp: transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.zero, Time.deltaTime * scalingSpeed);
					break;
				case SCALETYPE.MoveTowards: transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.zero, Time.deltaTime * scalingSpeed);
					break;
				}
				// The 0.01 threshold ends the shrink. Setting FINISH stops further scaling, so
				// NaviCallBack is sent only once.
				if(transform.localScale.x <= 0.01f)
				{
					transform.localScale = Vector3.zero;
					mode = MODE.FINISH;
					
					delegateObj.SendMessage("NaviCallBack");
				}
				break;
				
			case MODE.FINISH: break;
			}
		}
	}
	
	private void OKCallBack()
	{
		// Switching to END starts the shrink on the next Update.
		mode = MODE.END;
	}

	private void OnDestory()
{
		monsterSprite = null;
		delegateObj = null;
	}
}
