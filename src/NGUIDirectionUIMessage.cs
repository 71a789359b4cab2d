/*
 * Animates a message made of a base sprite and a glow sprite. Init resets both scales to
 * startScale, makes both sprites transparent, clears the flags and sets the message state (Play by
 * default). While the state is Play and noUIFlg is false, Update waits startAnimTime, then moves
 * both sprites toward finishScale and full white. Once the base's X scale falls to addStartScaleX,
 * the base snaps and the glow expands toward addFinishScale while fading. end() or any state other
 * than Play keeps both sprites clear.
 */
using UnityEngine;

public class NGUIDirectionUIMessage : MonoBehaviour
{
    public e_DirectionMessage EvenMessage = e_DirectionMessage.End;
    public float              startAnimTime;        // 拡縮が開始するまでの時間
    public Vector3            startScale;           // 拡縮初期倍率
    public Vector3            finishScale;          // 拡縮終了倍率
    public float              scalingSpeed;         // 拡縮スピード（これが上がるほど激しくなる)
    public float              alphaPlusSpeed;       // アルファ値を足していくスピード
    public float              addStartTime;	        // 光の発光が始まるまでの時間
    public float              addScalingSpeed;	    // 光の拡縮スピード
    public Vector3            addFinishScale;       // 光の拡縮終了倍率
    public float              alphaMinusSpeed;      // アルファ値を引いていくスピード
    public Transform          baseSpriteObj;        // baseのスプライトが張り付いてるオブジェオブジェクト
    public UISprite           baseSprite;           // basespriteのスプライト
    public Transform          addSpriteObj;         // 光のスプライトが張り付いてるオブジェオブジェクト
    public UISprite           addSprite;            // addspriteのスプライト
    public float	          addStartScaleX = 1.2f;//追加スプライトが発生するBaseオブジェクトの横幅 
    public float              time;                 //時間を計測する
    public bool	              noUIFlg;              // テキストのみ処理するかどうか
    public bool               directionFinish;      // 演出終了フラグ
    /// <summary>
    /// Once true, the base stops animating and only the glow phase runs. Only an Init call clears
    /// it.
    /// </summary>
    private bool              flg = false;          // 光の演出を管理するフラグ

    public void Init()
    {
        baseSpriteObj.localScale = startScale;
        addSpriteObj.localScale  = startScale;

        baseSprite.color = Color.clear;
        addSprite.color  = Color.clear;

        time        = 0;
        flg        = false;
        noUIFlg     = false;
        directionFinish = false;

        EvenMessage = e_DirectionMessage.Play;
    }

    /// <summary>
    /// Performs the same reset as Init() but uses the caller's state. Passing End leaves the
    /// sprites clear and idle.
    /// </summary>
    public void Init( e_DirectionMessage _DirectionMessage )
    {
        baseSpriteObj.localScale = startScale;
        addSpriteObj.localScale  = startScale;

        baseSprite.color = Color.clear;
        addSprite.color  = Color.clear;

        time            = 0;
        flg            = false;
        noUIFlg         = false;
        directionFinish = false;

        EvenMessage = _DirectionMessage;
    }

    /// <summary>
    /// Update処理
    /// </summary>
    void Update()
    {
        if ( !noUIFlg && EvenMessage == e_DirectionMessage.Play )
        {
            //経過時間の累積
            time += Time.deltaTime;

            // time is the total since Init, so startAnimTime is a delay measured from Init.
            if ( time >= startAnimTime && !flg )
            {
                EvenMessage = e_DirectionMessage.Play;
                baseSpriteObj.localScale = Vector3.Lerp( baseSpriteObj.localScale, finishScale, Time.deltaTime * scalingSpeed );
                baseSprite.color = Color.Lerp( baseSprite.color, Color.white, Time.deltaTime * alphaPlusSpeed );

                addSpriteObj.localScale = Vector3.Lerp( addSpriteObj.localScale, finishScale, Time.deltaTime * scalingSpeed );
                addSprite.color = Color.Lerp( addSprite.color, Color.white, Time.deltaTime * alphaPlusSpeed );

                // The test uses <=, so it expects finishScale to be smaller than startScale. With
                // startScale 3, finishScale 1 and addStartScaleX 1.2, the base shrinks until X
                // reaches 1.2 and then snaps to 1. If startScale.x is already at or below
                // addStartScaleX, the switch happens on the first animated frame.
                if ( baseSpriteObj.localScale.x <= addStartScaleX )
                {
                    flg = true;
                    baseSpriteObj.transform.localScale = finishScale;
                }
            }

            // The glow phase continues from wherever the glow's scale and alpha were left.
            if ( flg )
            {
                addSpriteObj.transform.localScale = Vector3.Lerp( addSpriteObj.localScale, addFinishScale, Time.deltaTime * addScalingSpeed );
                addSprite.color = Color.Lerp( addSprite.color, Color.clear, Time.deltaTime * alphaMinusSpeed );
                // The fade never reaches zero, so a small alpha marks the end. directionFinish is
                // set, but the glow keeps lerping until the state changes.
                if ( addSprite.color.a <= 0.039215688f )
                {
                    directionFinish = true;
                }
            }
        }
        else
        {
            // Play stays Play (the noUIFlg case) and any other value becomes End. Either way, both
            // sprites are held clear.
            if ( EvenMessage == e_DirectionMessage.Play )
            {
                EvenMessage = e_DirectionMessage.Play;
            }
            else
            {
                EvenMessage = e_DirectionMessage.End;
            }
            baseSprite.color = Color.clear;
            addSprite.color = Color.clear;
        }
    }

    /// <summary>
    /// Hides both sprites at once. Update keeps them clear afterward because the state is no longer
    /// Play.
    /// </summary>
    public void end()
    {
        EvenMessage = e_DirectionMessage.End;
        baseSprite.color = Color.clear;
        addSprite.color = Color.clear;
    }

    void OnDestroy()
    {
        baseSprite = null;
        addSpriteObj = null;
        addSprite = null;
    }
}
