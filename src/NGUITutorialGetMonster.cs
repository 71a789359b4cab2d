/*
 * Plays the get-monster reveal. While idle it waits until monsterParent has a child and this
 * object's first child has an x scale below 2. It then counts time and slides toward target once
 * waitInTime has passed. It steps through WAIT, SCALING, MOVE and END: the add sprite grows to
 * finishScale while fading, then the base sprite rises while fading. Disabling the object calls
 * Initialize, which puts it back at x 800 with white, unscaled sprites for the next run.
 */
using UnityEngine;
using System;

public class NGUITutorialGetMonster : MonoBehaviour
{
    public enum SPRITEMODE
    {
        WAIT,
        SCALING,
        MOVE,
        END
    }

	
	public bool startFlag = false;
    public Transform slideObj;
    public UISprite addSprite;
    public UISprite baseSprite;
    public Vector3 target;
    public float slideSpeed;
    public float waitInTime;
    public GameObject monsterParent;

    public SPRITEMODE spriteMode;
    public Vector3 finishScale;
    public float scalingSpeed;
    public float scalingfadeSpeed;
    public float moveSpeed;
    public float movefadeSpeed;

    private float time;
    private bool isMove;

    void Initialize()
    {
        spriteMode = (SPRITEMODE)Enum.Parse(typeof(SPRITEMODE), "WAIT");
        transform.localPosition = new Vector3(800.0f, transform.localPosition.y, 0.0f);
        time = 0.0f;
        isMove = false;

        addSprite.color = Color.white;
        addSprite.transform.parent.localScale = Vector3.one;
        baseSprite.color = Color.white;
        baseSprite.transform.parent.localPosition = Vector3.zero;
    }

    void Update()
    {
        if (isMove)
        {
            time += Time.deltaTime;

            if (time >= waitInTime)
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, target, Time.deltaTime * slideSpeed);
            }

            switch (spriteMode)
            {
                case SPRITEMODE.WAIT:
                    // WAIT advances only when local x is exactly 0, which the slide reaches only
                    // when target.x is 0.
                    if (transform.localPosition.x == 0.0f)
                    {
                        spriteMode = (SPRITEMODE)Enum.Parse(typeof(SPRITEMODE), "SCALING");
                    }
                    break;
                case SPRITEMODE.SCALING:
                    addSprite.transform.parent.localScale = Vector3.MoveTowards(addSprite.transform.parent.localScale, finishScale, Time.deltaTime * scalingSpeed);
                    // Lerp with t equal to deltaTime times the fade speed cuts alpha by a fixed
                    // fraction per frame. At fade speed 5 and 60 frames per second each frame
                    // keeps about 92 percent, so alpha falls from 1 to 0.04 in about 37 frames,
                    // around 0.6 seconds.
                    addSprite.color = Color.Lerp(addSprite.color, Color.clear, Time.deltaTime * scalingfadeSpeed);

                    // This fade never reaches zero by itself, hence the 0.04 cutoff that snaps the
                    // color to clear.
                    if (addSprite.color.a <= 0.04f)
                    {
                        addSprite.color = Color.clear;
                        // Resetting time also pauses the slide step until waitInTime passes again.
                        time = 0.0f;
                        spriteMode = (SPRITEMODE)Enum.Parse(typeof(SPRITEMODE), "MOVE");
                    }
                    break;
                case SPRITEMODE.MOVE:
                    baseSprite.transform.parent.Translate(Vector3.up * Time.deltaTime * moveSpeed);
                    baseSprite.color = Color.Lerp(baseSprite.color, Color.clear, Time.deltaTime * movefadeSpeed);

                    if (baseSprite.color.a <= 0.04f)
                    {
                        baseSprite.color = Color.clear;
                        time = 0.0f;
                        spriteMode = (SPRITEMODE)Enum.Parse(typeof(SPRITEMODE), "END");
                    }
                    break;
                case SPRITEMODE.END:
                    break;
            }
        }
        else
        {
            if (monsterParent.transform.childCount != 0)
            {
                // The scale checked belongs to this object's first child; monsterParent only has
                // to be non-empty.
                if (transform.GetChild(0).transform.localScale.x < 2.0f)
                {
                    isMove = true;
                }
            }
        }
    }

    void OnDisable()
    {
        Initialize();
    }

    void OnDestory()
    {
        slideObj = null;
        addSprite = null;
        baseSprite = null;
    }
}
