/*
 * Tints a button's sprites and label between pressed and normal colors. When turnColorFlg is set
 * and the button is idle, it also pulses the main sprite's alpha. OnPress swaps colors unless
 * click is set, and each press or release resets the pulse to full alpha. ChangeColor sends one
 * color to targetSprite, subTarget and multiTarget and the other to the label. A twin button
 * copies this one's pulse state every frame and is disabled while this one is held. Update,
 * OnPress, OnClick, OnEnable and ChangeColor return early when targetSprite is unset.
 */
using UnityEngine;

public class NGUIButtonColor : MonoBehaviour
{
    public Color pressdColor = new Color( 1f, 0.6352f, 0f, 1f );
    public Color normalColor = Color.white;

    public Color afterLabelColor = new Color( 1f, 0.6352f, 0f, 1f );
    public Color beforeLabelColor = Color.white;

    public bool turnColorFlg;
    public float turnStlength = 1;

    public UISprite targetSprite;
    public UISprite subTarget;
    public UISprite[] multiTarget;
    public UILabel fontTarget;

    public NGUIButtonColor m_twinButton;
    public bool twinbutton;

    // クリックしたら固まるように
    public bool click;
    public bool onPress;
    public bool labelColorFlag;    // ラベルのカラーを変更するか
    /// <summary>
    /// strength is the sine phase, advancing by turnStlength per second. alpha is the absolute
    /// value of its sine, so it stays between 0 and 1.
    /// </summary>
    float strength;
    float alpha;

    public void Reset()
    {
        strength = 0;
        alpha = 0;
        targetSprite.color = Color.white;
    }

    // turnColorFlgがtrueなら押していない間に光らせる
	void Update ()
    {
	    if ( !targetSprite )
        {
	        return;
	    }
        if ( !onPress && !click && turnColorFlg )
        {
            strength += Time.deltaTime * turnStlength;
            alpha = Mathf.Sin( strength );
            // Folding negative sine values makes the pulse period pi/turnStlength seconds. With
            // turnStlength 1, the glow peaks about every 3.14 s.
            if ( alpha <= 0 )
            {
                alpha = alpha * -1;
            }
            ChangeColor( new Color( 1f, 1f, 1f, alpha ), Color.white );
        }

        // Copying phase and alpha keeps the twin in step with this button. It requires
        // m_twinButton to be assigned whenever twinbutton is set.
        if( twinbutton )
        {
            m_twinButton.alpha = alpha;
            m_twinButton.strength = strength;
        }
    }

    // ボタンを押した時の色と押していない時の色を切り替える
    public virtual void OnPress( bool isPress )
    {
        if ( !targetSprite )
        {
            return;
        }
        // Once click is true the colors stay as they are, but the pulse values below are still
        // reset.
        if ( !click)
        {
            if ( isPress )
            {
                ChangeColor( pressdColor, afterLabelColor );
                onPress = true;
                if ( twinbutton ) { m_twinButton.enabled = false; }
            }
            else
            {
                ChangeColor( normalColor, beforeLabelColor );

                if ( twinbutton ) { m_twinButton.enabled = true; }
                onPress = false;
            }
        }                
        // Alpha 1 and phase 1.2 restart the pulse near its peak (sin 1.2 is about 0.93) when the
        // button goes idle again.
        alpha = 1;
        strength = 1.2f;
    }
    // 充電ボタンをクリック後　２段操作を無くしたいので
    public void OnClick()
    {
        if ( !targetSprite )
        {
            return;
        }
        // Re-enables the twin, which OnPress disabled on press.
        if ( twinbutton )
        {
            m_twinButton.enabled = true;
        }
    }

    public void OnEnable()
    {
        if ( !targetSprite )
        {
            return;
        }
        // Each time the object becomes active, click is cleared and the normal colors return.
        click = false;
        ChangeColor( normalColor, beforeLabelColor );
    }

    // 引数で指定した色に変更
    void ChangeColor( Color _spriteColor, Color _labelColor )
    {
        if ( !targetSprite )
        {
            return;
        }

        targetSprite.color = _spriteColor;
        if ( subTarget )
        {
            subTarget.color = _spriteColor;
        }
        // Null entries in multiTarget are skipped.
        if ( multiTarget != null )
        {
            foreach ( var sprite in multiTarget )
            {
                if ( sprite )
                    sprite.color = _spriteColor;
            }
        }
        if ( fontTarget )
        {
            fontTarget.color = _labelColor;
        }
    }

    void OnDestory()
    {
        targetSprite = null;
        subTarget = null;
        fontTarget = null;

        m_twinButton = null;
    }
}
