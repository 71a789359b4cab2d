/*
 * Animates one damage popup: a row of up to six digit sprites that pop in one after another and
 * bounce, an optional critical sprite that follows the first digit, and an HP bar that slides from
 * the monster's life before the hit to its life after. m_SetEvent starts a popup for one monster,
 * AddDamage queues later hits, and m_UpdateEvent, called each frame by NGUIDamageEvent, plays the
 * animation. m_UpdateEvent takes the next queued hit once the current digits are shown and sets
 * Check false when nothing is left to play. The four queue lists grow and shrink together, one
 * entry per queued hit.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGUIDamageObject : MonoBehaviour
{
    const float c_NORMAL_WIDTH = 70f;
    const float c_RAID_WIDTH = 147f;

    public bool Check;
    
    public float m_EventValue;

    public float m_EventMaxValue;

    public int m_ViewValue;

    public float m_FrameWidth;
    public bool m_Critical;

    public List<UISprite> Digit;

    public float EventTime;

	public BattleQuestMonster monsterObject;


    public Transform m_CenterTrans { get; private set; }

    /// <summary>
    /// Bar length in UI units is 70 for ordinary monsters or when no monster is set, and 147 for
    /// any raid type.
    /// </summary>
    private float _GagugeWidth
    {
        get
        {
            if (monsterObject == null || monsterObject._RaidType == e_RaidType.Monster)
                return c_NORMAL_WIDTH;

            return c_RAID_WIDTH;
        }
    }

    private float m_nDigitCnt;

    private float m_nStartGauge;

    private float m_nEndGauge;

    private float m_nCurrentGauge;

    List<float> m_EventValueList = new List<float>();

    List<int> m_ViewValueList = new List<int>();

    List<bool> m_CriticalList = new List<bool>();

    List<float> m_EndGaugeList = new List<float>();

    private List<Vector3> m_DigitScale = new List<Vector3>();

    private Transform m_GaugeTrans;
    private Transform m_CriticalTrans;

    private bool m_bPlayer;


    public void m_SetEvent(float _EventMaxValue, int _ViewValue, bool _Critical, BattleQuestMonster _monsterObject)
    {
        this.monsterObject = _monsterObject;

        transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        transform.localPosition = new Vector3(0, 0, 0);

        this.Check = true;

        this.EventTime = 0;
        this.m_EventMaxValue = _EventMaxValue;
        this.m_ViewValue = _ViewValue;
        this.m_Critical = _Critical;

        // This transform must exist, since NGUIDamageEvent.SetPos reads its position every frame.
        this.m_CenterTrans = monsterObject.SearchObject("ef_cent");
        Transform _target = _monsterObject.transform;

        foreach (Transform scaleTr in transform.GetComponentsInChildren<Transform>())
        {
            scaleTr.gameObject.layer = 15;
        }

        SetNumber();

        for (int bb = 0; bb < Digit.Count; bb++)
        {
            // Stores each digit's authored scale, then hides the digit at zero. m_UpdateEvent grows it
            // back to this size.
            m_DigitScale.Add(Digit[bb].transform.localScale);
            Digit[bb].transform.localScale = Vector3.zero;
        }

        // Life before the hit as a 0..1 ratio. With _LIFE 60, _LIMIT 100 and m_EventMaxValue 20
        // this is 0.8, and the end gauge below is 0.6.
        m_nStartGauge = ((_monsterObject._LIFE + m_EventMaxValue) / _monsterObject._LIMIT);
        if (m_nStartGauge < 0)
        {
            m_nStartGauge = 0;
        }
        else if (m_nStartGauge > 1)
        {
            m_nStartGauge = 1;
        }


        m_nEndGauge = (float)_monsterObject._LIFE / (float)_monsterObject._LIMIT;
        if (m_nEndGauge < 0)
        {
            m_nEndGauge = 0;
        }
        else if (m_nEndGauge > 1)
        {
            m_nEndGauge = 1;
        }

		Transform objGauge = transform.FindChild ("HPGauge");


        Transform player = objGauge.FindChild("PlayerGauge");
        Transform enemy = objGauge.FindChild("EnemyGauge");

        enemy.localPosition = -Vector3.right * _GagugeWidth / 2;

        UISprite frame = objGauge.FindChild("Frame").GetComponent<UISprite>();

        player.gameObject.SetActiveRecursively(false);
        enemy.gameObject.SetActiveRecursively(false);

        // Only these three raid types choose a bar. A monster of the player's own team uses the
        // player bar and sets m_bPlayer.
        switch (_monsterObject._RaidType)
        {
            case e_RaidType.Monster:
				if (_monsterObject._TeamID == e_TeamType.Mine)
                {
                    m_bPlayer = true;
                    m_GaugeTrans = player;
                }
                else
                {
                    m_GaugeTrans = enemy;
					enemy.GetComponent<UISprite> ().spriteName = "UI15011_00";
                }

                frame.spriteName = "UI15008_00";

                break;

            case e_RaidType.Main:
                m_GaugeTrans = enemy;
                enemy.GetComponent<UISprite>().spriteName = "UI30001_01";
                frame.spriteName = "UI30001_00";
                break;

            case e_RaidType.Parts:
                m_GaugeTrans = enemy;
                enemy.GetComponent<UISprite>().spriteName = "UI30002_01";
                frame.spriteName = "UI30001_00";
                break;
        }

        frame.MakePixelPerfect();

        // Read after MakePixelPerfect, so this is the frame's pixel size. NGUIDamageEvent uses it
        // to keep raid popups inside the screen edge.
        m_FrameWidth = frame.transform.localScale.x;

        Vector3 v_ScaleX = new Vector3(_GagugeWidth * m_nStartGauge, 1, 1);
		m_GaugeTrans.gameObject.SetActiveRecursively(true);
        m_GaugeTrans.localScale = v_ScaleX;

        m_CriticalTrans = transform.FindChild("Critical");
        m_CriticalTrans.gameObject.SetActiveRecursively(_Critical);
        m_CriticalTrans.localScale = Vector3.zero;
    }

    public void m_UpdateEvent()
    {
        EventTime += SystemTime.G_GetDeltaTime();

        // Takes the next queued hit once the last digit has had 0.5 s to grow, for example after
        // 0.9 s for three digits. Resetting EventTime restarts the digits, and starting from
        // m_nCurrentGauge lets the bar continue from where it is instead of jumping.
        if (EventTime - (m_nDigitCnt - 1) * 0.2f >= 0.5f && this.m_EventValueList.Count > 0)
        {
            EventTime = 0;
            this.m_EventMaxValue = m_EventValueList[0];
            this.m_EventValueList.RemoveAt(0);

            this.m_ViewValue = m_ViewValueList[0];
            this.m_ViewValueList.RemoveAt(0);

            this.m_Critical = m_CriticalList[0];
            this.m_CriticalList.RemoveAt(0);

            this.m_nStartGauge = m_nCurrentGauge;
            this.m_nEndGauge = m_EndGaugeList[0];
            this.m_EndGaugeList.RemoveAt(0);

            SetNumber();
            
            m_CriticalTrans.gameObject.SetActiveRecursively(m_Critical);
            m_CriticalTrans.localScale = Vector3.zero;
        }

        for (int j = 0; j < m_nDigitCnt; j++)
        {
            // Each digit starts 0.2 s after the one before it and grows to full size over 0.5 s.
            float fDigitTime = EventTime - 0.2f * j;
            float fDigitValue = fDigitTime / 0.5f;

            if (fDigitTime > 1.7f)
            {
                // The shrink uses EventTime, not the digit's own time. For the first digit the
                // size falls from 1 at 1.7 s to 0 at 2 s.
                fDigitValue = (2f - EventTime) / 0.3f;
            }

            if (fDigitValue < 0f)
            {
                fDigitValue = 0f;
            }
            if (fDigitValue > 1f)
            {
                fDigitValue = 1;
            }


            Vector3 v_DigitScale = new Vector3(m_DigitScale[j].x * fDigitValue, m_DigitScale[j].y * fDigitValue, m_DigitScale[j].z);

            Digit[j].transform.localScale = v_DigitScale;

            if (j == 0)
            {
                v_DigitScale.x = 111f * fDigitValue;
                v_DigitScale.y = 37f * fDigitValue;
                v_DigitScale.z = 1;
                m_CriticalTrans.localScale = v_DigitScale;
            }

            // Bounce height is a sine wave scaled by an envelope that falls from 30 to 0 over the
            // digit's first second, so the digit settles by then.
            float fY = (Mathf.Sin(fDigitTime * 16.26f) + 1f) * 0.5f;

            float fDY = -30f * fDigitTime + 30f;

            if (fDY < 0f) fDY = 0;

            fY *= fDY;

            Vector3 vPos = Digit[j].transform.localPosition;

            vPos.y = fY;
            Digit[j].transform.localPosition = vPos;
        }

        // The popup ends after the last digit's 2 s, for example 2.4 s for three digits. The owner
        // then deactivates it in the same frame.
        if (EventTime > 2 + (m_nDigitCnt - 1) * 0.2f)
        {
            Check = false;
        }
        
        float _GageTime = 1f - EventTime;

        if (_GageTime < 0)
        {
            _GageTime = 0;
        }

        // Linear slide over the first second. With start 0.8 and end 0.6, the bar is 0.75 at 0.25
        // s.
        m_nCurrentGauge = m_nEndGauge + (m_nStartGauge - m_nEndGauge) * _GageTime;

        if (this.m_GaugeTrans != null)
        {
            Vector3 v_ScaleX = new Vector3(m_nCurrentGauge * _GagugeWidth, 5, 1);
            this.m_GaugeTrans.localScale = v_ScaleX;
        }
    }

	public void AddDamage(float _damage, int _view, bool Critical)
    {
        m_EventValueList.Add(_damage);
        m_ViewValueList.Add(_view);
        m_CriticalList.Add(Critical);
        // The end ratio is taken from the monster's life when the hit is queued. The start ratio
        // comes from the bar's position when the hit is played.
        float fEndGauge = (float)monsterObject._LIFE / (float)monsterObject._LIMIT;
        m_EndGaugeList.Add(fEndGauge);
    }

    private void SetNumber()
    {
        float _Value = (float)m_ViewValue;

        if (_Value < 0)
        {
            _Value *= -1;
        }

        // Digit count of the absolute value. For example, 1234 gives log10 3.09, so 4 digits.
        this.m_nDigitCnt = (int)Mathf.Log10(_Value) + 1;
        
        if (m_nDigitCnt > 6) 
			m_nDigitCnt = 6;

		// Half the row width. With 4 digits this is 44, so the digits sit at x -44, -22, 0 and 22,
		// spaced 22 apart.
		float fStart = m_nDigitCnt * 22 / 2;
		
		for (int ii = 0; ii < Digit.Count; ii++)
        {
            Vector3 v_Pos = new Vector3(0, 0, 0);
            v_Pos.x += ii * 22f - fStart;
            Digit[ii].transform.localPosition = v_Pos;
        }

        foreach (UISprite _d in Digit)
            _d.gameObject.SetActiveRecursively(true);

        NGUIHelper.g_GetBattleNumberSprite(Digit, m_ViewValue, m_Critical);
    }

    void OnDestroy()
    {
        m_EventValueList.Clear();
        m_ViewValueList.Clear();
        m_CriticalList.Clear();
        m_EndGaugeList.Clear();

        Digit.Clear();

        monsterObject = null;
        
        m_GaugeTrans = null;

        m_CriticalTrans = null;
    }
}
