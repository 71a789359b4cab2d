/*
 * Plays a three-stage checkmark animation, driven by Update once StartAnimation sets initFlg.
 * First the object grows from startScale toward finishScale. When its X scale reaches
 * addStartScaleX, it snaps to finishScale and the overlay sprite expands toward addFinishScale
 * while fading. Once the overlay's alpha is at or below 0.1, the overlay is hidden and the base
 * sprite pulses after startTurnTime. Initialize resets the stage and scale but not the timer or
 * pulse phase.
 */
using UnityEngine;

public enum E_CheckMarkAnim { Scaling, AddScaling, TurnColor }

public class NGUICheckmark : MonoBehaviour
{
    public Transform baseObj;
    public Transform addObj;
    public Transform board;
    public UISprite baseSprite;
    public UISprite addSprite;
    public bool initFlg = false;
    public float startScale;
    public float finishScale;
    public float strength;
    public float addStartScaleX;
    public float addFinishScale;
    public float addScalingSpeed;
    public float alphaMinusSpeed;
    public float startTurnTime;
    public float alphaStrength;
    public float turnStlength;
    public float alpha;
    public E_CheckMarkAnim e_checkMarkAnim;

    private float time;

    void Start()
    {
        // Hidden at zero scale until Initialize sets a start scale.
        transform.localScale = Vector3.zero;
    }

    public void Initialize()
    {
        e_checkMarkAnim = E_CheckMarkAnim.Scaling;
        transform.localScale = new Vector3( startScale, startScale, startScale );
    }

    public void StartAnimation()
    {
        initFlg = true;
    }

    void Update()
    {
        if ( initFlg )
        {
            switch ( e_checkMarkAnim )
            {
                case E_CheckMarkAnim.Scaling:
                    ScalingTransform();
                    break;

                case E_CheckMarkAnim.AddScaling:
                    AddSpriteScaling();
                    break;

                case E_CheckMarkAnim.TurnColor:
                    TurnColor();
                    break;
             }
        }
    }

    /// <summary>
    /// チェックマークを拡縮します
    /// </summary>
    void ScalingTransform()
    {
        transform.localScale = Vector3.Slerp( transform.localScale, new Vector3( finishScale, finishScale, finishScale ), Time.deltaTime * strength );
        // addStartScaleX must be reachable on the way to finishScale. Each frame covers only the
        // fraction deltaTime*strength of the remaining gap.
        if ( transform.localScale.x >= addStartScaleX )
        {
            e_checkMarkAnim = E_CheckMarkAnim.AddScaling;
            transform.localScale = new Vector3( finishScale, finishScale, finishScale );
        }
    }

    /// <summary>
    /// 光を拡縮させます
    /// </summary>
    void AddSpriteScaling()
    {
        //チェックマークを拡縮させます
        addObj.localScale = Vector3.Lerp( addObj.localScale, new Vector3( addFinishScale, addFinishScale, addFinishScale ), Time.deltaTime * addScalingSpeed );
        //追加チェックマークをだんだん消していきます
        addSprite.color = Color.Lerp( addSprite.color, Color.clear, Time.deltaTime * alphaMinusSpeed );
        // Lerping toward clear removes a fraction of alpha each frame. At 60 fps with
        // alphaMinusSpeed 6, each frame removes 10%, so alpha falls from 1 to 0.1 in about 22
        // frames.
        if ( addSprite.color.a <= 0.1 )
        {
            e_checkMarkAnim = E_CheckMarkAnim.TurnColor;
            addSprite.enabled = false;
        }
    }

    /// <summary>
    /// 下のチェックボックスを光らせます
    /// </summary>
    void TurnColor()
    {
        time += Time.deltaTime;
        // time accumulates only in this stage, so startTurnTime counts from the end of the overlay
        // fade.
        if ( time >= startTurnTime )
        {
            alphaStrength += Time.deltaTime * turnStlength;
            alpha = Mathf.Sin( alphaStrength );
            // The absolute sine keeps alpha between 0 and 1, giving a pulse period of
            // pi/turnStlength seconds.
            if ( alpha <= 0 )
            {
                alpha = alpha * -1;
            }
            baseSprite.color = new Color( 1f, 1f, 1f, alpha );
        }
    }

    void OnDestroy()
    {
        baseObj = null;
        addObj = null;
        board = null;
        baseSprite = null;
        addSprite = null;
    }
}
