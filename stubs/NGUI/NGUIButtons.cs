// Stand-in for the NGUI plug-in: buttons (UIButtonMessage, UIButton, UIImageButton, UIButtonSound, UICheckbox).
// They react to the input messages UICamera delivers: OnClick(), OnPress(bool).
using UnityEngine;

// Sends 'functionName' to 'target' (its own object when target is null) with this button's object as argument.
public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnPress,
        OnRelease,
        OnDoubleClick,
    }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;

    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick)
        {
            Send();
        }
    }

    void OnDoubleClick()
    {
        if (enabled && trigger == Trigger.OnDoubleClick)
        {
            Send();
        }
    }

    void OnPress(bool isPressed)
    {
        if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)))
        {
            Send();
        }
    }

    public void Send()
    {
        if (string.IsNullOrEmpty(functionName))
        {
            return;
        }
        GameObject go = (target != null) ? target : gameObject;
        // The game's NGUI notes the button touched; the screens' callbacks read it from there.
        SceneManager.g_ActiveButton = gameObject;
        go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

// Colour feedback of a button; only its settings are kept.
public class UIButton : MonoBehaviour
{
    public GameObject tweenTarget;
    public Color hover = new Color(0.6f, 1f, 0.2f, 1f);
    public Color pressed = Color.gray;
    public Color disabledColor = Color.gray;
    public float duration = 0.2f;
}

// Swaps the target sprite between normalSprite and pressedSprite while pressed.
public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;

    void OnPress(bool pressed)
    {
        if (enabled && target != null)
        {
            target.spriteName = pressed ? pressedSprite : normalSprite;
        }
    }
}

// Plays audioClip through the object's AudioSource when the trigger fires.
public class UIButtonSound : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnPress,
        OnRelease,
    }

    public AudioClip audioClip;
    public Trigger trigger = Trigger.OnClick;
    public float volume = 1f;
    public float pitch = 1f;

    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick)
        {
            Play();
        }
    }

    void OnPress(bool isPressed)
    {
        if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)))
        {
            Play();
        }
    }

    void Play()
    {
        AudioSource source = GetComponent<AudioSource>();
        if (source != null && audioClip != null)
        {
            source.clip = audioClip;
            source.volume = volume;
            source.Play();
        }
    }
}

// Toggles on click; each change shows/hides checkSprite and sends functionName(bool) to eventReceiver.
public class UICheckbox : MonoBehaviour
{
    public UISprite checkSprite;
    public bool startsChecked = true;
    public GameObject eventReceiver;
    public string functionName = "OnActivate";

    bool mChecked = true;
    bool mStarted;

    public bool isChecked
    {
        get { return mStarted ? mChecked : startsChecked; }
        set { Set(value, true); }
    }

    void Start()
    {
        if (!mStarted)
        {
            Set(startsChecked, false);
        }
    }

    void OnClick()
    {
        if (enabled)
        {
            isChecked = !isChecked;
        }
    }

    void Set(bool state, bool notify)
    {
        if (!mStarted)
        {
            mStarted = true;
            startsChecked = state;
            mChecked = !state;
        }
        if (mChecked == state)
        {
            return;
        }
        mChecked = state;
        if (checkSprite != null)
        {
            checkSprite.alpha = state ? 1f : 0f;
        }
        if (notify && eventReceiver != null && !string.IsNullOrEmpty(functionName))
        {
            eventReceiver.SendMessage(functionName, state, SendMessageOptions.DontRequireReceiver);
        }
    }
}
