/*
 * Animates a raid loading screen entirely from Update using real frame time. Two stones slide up
 * from the origin over fourteen seconds, a circle spins in fixed steps, three dots appear and
 * disappear in turn, and the loading text pulses its alpha. Awake finds every part by child path
 * and registers the stone slides as LerpEffect windows; the other animations keep their own
 * timers.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIRaidLoading1 : MonoBehaviour
{
    public delegate void LerpCallBack(float lerp, bool isUse);
	
	#region constant values
	
	private float stoneAEndPosY = 196;
    private float stoneBEndPosY = 68;
    private float circleSpeed = 0.03f;
    private float dotChangeTime = 0.6f;
    
    /// <summary>
    /// Multiplies the elapsed seconds fed to the sine; a value of 1 gives a pulse every π seconds.
    /// </summary>
    private float turnStrength = 1;
	
	#endregion constant values

	#region private param

	private Transform stoneATrans;
    private Transform stoneBTrans;

    private Vector3 stoneAEndVector;
    private Vector3 stoneBEndVector;

    private float stoneTime = 0;

	private Transform circleTrans;
	private float circleTime = 0;

	private UISprite dotSprite00;
	private UISprite dotSprite01;
	private UISprite dotSprite02;
	private float dotTime = 0;
	private int dotCount;

	private UISprite loadingSprite;
	private float alpha = 0;

	private float strength = 0;
	
	#endregion private param
	
    /// <summary>
    /// Turns a clock value into a clamped 0 to 1 progress for one window, plus a flag that is true
    /// only while the clock is inside that window.
    /// </summary>
    public class LerpEffect
    {
        private LerpCallBack _call;
        private float _start;
        private float _end = 1;

        public LerpEffect(LerpCallBack callback, float start, float end)
        {
            _call = callback;
            _start = start;
            _end = end;
        }

        public LerpEffect(LerpCallBack callback, int startFrame, int inFrame)
            : this(callback, startFrame / 60.0f, (startFrame + inFrame) / 60.0f)
        {
        }


        public void Update(float time)
        {
            if (_call == null) return;

            _call(Mathf.Clamp01((time - _start) / (_end - _start)), Mathf.Clamp(time, _start, _end) == time);
        }
    }

    private List<LerpEffect> lerpDatas = new List<LerpEffect>();

    private void Awake()
    {
	    stoneAEndVector = new Vector3(0, stoneAEndPosY, 1);
        stoneBEndVector = new Vector3(0, stoneBEndPosY, 1);
	
	    // These child paths must exist on the prefab; if a dot or text path is missing,
	    // GetComponent is called on null and throws.
	    stoneATrans = transform.Find("stoneA");
	    stoneBTrans = transform.Find("stoneB");
	    circleTrans = transform.Find("loading/circle");

	    dotSprite00 = transform.Find("loading/loadingStone/1").GetComponent<UISprite>();
	    dotSprite01 = transform.Find("loading/loadingStone/2").GetComponent<UISprite>();
	    dotSprite02 = transform.Find("loading/loadingStone/3").GetComponent<UISprite>();

	    loadingSprite = transform.Find("loading/_font/fontSprite").GetComponent<UISprite>();
	
	    lerpDatas.Clear();

        // 840 frames at 60 per second gives a 14-second slide for both stones.
        lerpDatas.Add(new LerpEffect(StoneAMoving, 0, 840));
        lerpDatas.Add(new LerpEffect(StoneBMoving, 0, 840));
    }

    void Update()
    {
        StoneAnimation();

        CircleAnimation();

        DotAnimation();

        LoadingANimation();
    }
	
	#region loading animation
	
	private void StoneAnimation()
	{
		stoneTime += Time.deltaTime;
        foreach (LerpEffect effect in lerpDatas) 
		{
            effect.Update(stoneTime);
        }
	}

    /// <summary>
    /// Ignores isUse, so the stone holds its end point once the 14 seconds have passed.
    /// </summary>
    protected void StoneAMoving(float lerp, bool isUse)
    {
        stoneATrans.localPosition = Vector3.Lerp(Vector3.zero, stoneAEndVector, lerp);
    }

    protected void StoneBMoving(float lerp, bool isUse)
    {
        stoneBTrans.localPosition = Vector3.Lerp(Vector3.zero, stoneBEndVector, lerp);
    }

    private void CircleAnimation()
    {
        circleTime += Time.deltaTime;
	
        // The timer resets to 0 rather than subtracting, so at 60 frames per second it rotates
        // every second frame: 30 steps of -18 degrees, or about 540 degrees a second.
        if (circleTime >= circleSpeed)
        {
            circleTrans.Rotate(0, 0, -18);
            circleTime = 0.0f;
        }
    }

   private void DotAnimation()
    {
        dotTime += Time.deltaTime;
		
        if (dotTime >= dotChangeTime)
        {
			// Six states, one every 0.6 seconds: dots 1, 2 and 3 turn on, then turn off in the
			// same order, for a full cycle of 3.6 seconds.
			switch (dotCount)
			{
			case 0:
				dotSprite00.enabled = true;
				break;
				
			case 1:
				dotSprite01.enabled = true;
				break;
				
			case 2:
				dotSprite02.enabled = true;
				break;
				
			case 3:
				dotSprite00.enabled = false;
				break;
				
			case 4:
				dotSprite01.enabled = false;
				break;
				
			case 5:
				dotSprite02.enabled = false;
				break;
			}
			
            dotTime = 0;
            dotCount++;
            if (dotCount >= 6)
            {
                dotCount = 0;
            }
        }
    }

    private void LoadingANimation()
    {
        if (loadingSprite == null)
        {
            return;
        }

        strength += Time.deltaTime * turnStrength;
        alpha = Mathf.Sin(strength);
         
		// Folding negative sine values makes alpha equal |sin|, so the text pulses twice per 2π
		// seconds instead of staying transparent for half of each cycle.
		if (alpha <= 0)
        {
            alpha = alpha * -1;
        }
		
		loadingSprite.color = new Color(1, 1, 1, alpha);
    }
	
	#endregion loading animation
}
