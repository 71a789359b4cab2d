/*
 * Shows how long is left until m_finichDate as a two-digit number plus one unit sprite for days,
 * hours or minutes, choosing the largest unit that is not zero. SetParam attaches the display
 * under a target button, stores the date and draws it. Update then calls SetParam again about once
 * a minute with no arguments, which keeps the stored target and date and only redraws.
 * m_GetQuestNumberSprite sets the two digit sprites and their x positions, and TextSpriteSet picks
 * the unit sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGUIEventQuestTime : MonoBehaviour
{
    public Transform targetButton;
    public Transform rightNumParent;
    public UISprite m_TenDigit;
    public UISprite m_OneDigit;

    public UISprite daySprite;
    public UISprite timeSprite;
    public UISprite minutesSprite;

    public DateTime m_finichDate;
    public TimeSpan timeSpan;

    public float rightNumPosX;//오른쪽1개의 숫자 일때 포지션셋팅값

    public float afterRightNumPosX;//오른쪽뒤 글씨가 붙어서 나올때 숫자에 대한 값

    /// <summary>
    /// Tens-digit x positions, looked up by the digit's value. XOnePos does the same for the ones
    /// digit when a tens digit is shown.
    /// </summary>
    List<float> XTenPos = new List<float>() { 1.0f, 0.0f, 1.45575f, 1.499939f, 0.8999634f, 0.74f, 1.5f, 1.349915f, 1.2f, 1.583923f };

    List<float> XOnePos = new List<float>() { 1.5f, 0.0f, 1.5f, 1.5f, 1.0f, 1.799927f, 2.299988f, 1.700012f, 2.0f, 1.200012f };
    int timeDay;
    int timeHour;
    int timeMinutes;

    float time;
	void Update ()
    {
        time += SystemTime.G_GetDeltaTime();

        // time is reset after the redraw, so the next redraw comes after another 60 seconds.
        if (time > 60)
        {
            SetParam();
            time = 0;
        }
    }

    public void SetParam(Transform _target = null, DateTime _finichDate = new DateTime())
    {
        // Removes any UIPanel on every call, including the timed calls from Update.
        if (this.GetComponent<UIPanel>() != null)
            Destroy(this.GetComponent<UIPanel>());

        // Only a call with a target replaces the date; a call without one keeps the date that was
        // set before.
        if (_target != null)
        {
            this.m_finichDate = _finichDate;
            this.targetButton = _target;
        }

        if (targetButton != null)
        {
            this.transform.parent = targetButton;

            this.transform.localPosition = new Vector3(0, -41, 0);
        }
        else
        {
            DebugManager.G_SetDebugLog("targetButton Null");
        }

        //시분초 설정
        timeSpan = m_finichDate - DateTime.Now;

        timeDay = timeSpan.Days;
        timeHour = timeSpan.Hours;
        timeMinutes = timeSpan.Minutes;

        // With 1 day 5 hours left this shows 1 and the day sprite. With 0 days and 3 hours left it
        // shows 3 and the hour sprite.
        if (timeDay != 0)
        {
            TextSpriteSet(0);
            NumSpriteSet(timeDay, false);
        }
        else if (timeHour != 0)
        {
            TextSpriteSet(1);
            NumSpriteSet(timeHour);
        }
        else
        {
            TextSpriteSet(2);
            NumSpriteSet(timeMinutes, true);
        }

    }

    private void m_GetQuestNumberSprite(UISprite[] _DigitSprite, int _Value = 0)
    {
        string n_view_value = string.Empty;

        int _MaxDigit = 2;

        // D2 pads to two characters, so 7 becomes "07": the tens digit is hidden and the 7 is
        // placed at afterRightNumPosX. Only the first two characters are read, so 123 shows 12.
        n_view_value = string.Format("{0:D2}", _Value);

        string _PREFIX = "UI00003_0";
        bool _TenIsNull = false;

        try
        {
            // A negative value formats as "-03". Parsing "-" throws, so the catch hides the tens
            // digit just as for a one-digit number.
            int _TenValue = int.Parse(n_view_value.Substring(0, 1));

            if (_TenValue > 0)
            {
                _DigitSprite[0].gameObject.SetActiveRecursively(true);
                _DigitSprite[0].spriteName = _PREFIX + n_view_value.Substring(0, 1);
                Transform _transform = _DigitSprite[0].transform;
                // Sets the scale to the sprite's outer size in pixels.
                _transform.localScale = new Vector3(_DigitSprite[0].sprite.outer.width, _DigitSprite[0].sprite.outer.height, 1f);
                Vector3 _pos = _transform.localPosition;
                _pos.x = XTenPos[_TenValue];
                _transform.localPosition = _pos;
            }
            else
            {
                _DigitSprite[0].gameObject.SetActiveRecursively(false);
                _TenIsNull = true;//한자리숫자
            }
        }
        catch
        {
            _DigitSprite[0].gameObject.SetActiveRecursively(false);
            _TenIsNull = true;//한자리숫자
        }

        try
        {
            int _OneValue = int.Parse(n_view_value.Substring(1, 1));

            _DigitSprite[1].spriteName = _PREFIX + n_view_value.Substring(1, 1);
            Transform _transform = _DigitSprite[1].transform;
            _transform.localScale = new Vector3(_DigitSprite[1].sprite.outer.width, _DigitSprite[1].sprite.outer.height, 1f);
            Vector3 _pos = _transform.localPosition;
            _pos.x = _TenIsNull == false ? XOnePos[_OneValue] : afterRightNumPosX;
            _transform.localPosition = _pos;
        }
        catch
        {
            int _OneValue = 0;

            _DigitSprite[1].spriteName = _PREFIX + n_view_value.Substring(1, 1);
            Transform _transform = _DigitSprite[1].transform;
            _transform.localScale = new Vector3(_DigitSprite[1].sprite.outer.width, _DigitSprite[1].sprite.outer.height, 1f);
            Vector3 _pos = _transform.localPosition;
            _pos.x = _TenIsNull == false ? XOnePos[_OneValue] : afterRightNumPosX;
            _transform.localPosition = _pos;
        }
    }

    private void NumSpriteSet(int _value, bool _isMinutes = false)
    {
        m_GetQuestNumberSprite(new UISprite[] { m_TenDigit, m_OneDigit }, _value);

        if (_isMinutes)
        {
            // At 30 minutes or less, the enabled digits turn red.
            if (_value <= 30)
            {
                if (m_TenDigit.enabled)
                    m_TenDigit.color = Color.red;
                if (m_OneDigit.enabled)
                    m_OneDigit.color = Color.red;
            }
        }
    }

    private void TextSpriteSet(int _type)
    {
        // Values 0, 1 and 2 each enable exactly one of the three unit sprites; any other value
        // leaves them unchanged.
        switch (_type)
        {
            case 0:
                daySprite.enabled = true;
                timeSprite.enabled = false;
                minutesSprite.enabled = false;
                break;
            case 1:
                daySprite.enabled = false;
                timeSprite.enabled = true;
                minutesSprite.enabled = false;
                break;
            case 2:
                daySprite.enabled = false;
                timeSprite.enabled = false;
                minutesSprite.enabled = true;
                break;

        }
    }

    void OnDestroy()
    {
        m_TenDigit = null;
        m_OneDigit = null;
        targetButton = null;
        rightNumParent = null;
        daySprite = null;
        timeSprite = null;
        minutesSprite = null;
    }
}
