/*
 * Turns raw touch or mouse input into one gesture state per frame. Update reads touches on iOS and
 * Android and the left and right mouse buttons elsewhere, then stores the first pointer's position
 * with y flipped so that 0 is the top of the screen. It sorts the frame into TOUCH, MOVE, END,
 * HOLD or DOUBLE, and when two pointers are down it nudges a clamped pinch distance. Readers poll
 * Movement, TouchPos, Ivent and Pinch after Update has run for the frame.
 */
using UnityEngine;

public class InputDevice : SingleObject<InputDevice>
{
    private Vector2 ivent_pos = new Vector2(0, 0);
    private Vector2 pre_ivent_pos = new Vector2(0, 0);
    private int touch_ivent = 0;
    private TouchPhase phase;
    private TouchAction action;

    /// <summary>
    /// Per-frame pointer delta scaled by Time.deltaTime * 30, so at 60 fps a 10-pixel move reads as
    /// 5. It is zero on the frame a press starts and on pinch frames, because the previous position
    /// is reset there.
    /// </summary>
    public Vector2 Movement {
        get { 
            return (ivent_pos - pre_ivent_pos) *(Time.deltaTime* 30);
        }
    }
    
    public Vector2 TouchPos{
        get{return ivent_pos;}
    }
    public TouchAction Ivent{
        get{return action;}
    }


    float StartTime;
    const float zMust = 5;
    public const float mustDist = 0.1f;

    float zDef = 0;

    float lastTapTime = -1;
    float tapTime = -1;
    float doubleTapThreshold = 0.3f;

    // Pinch
    float zMin = 5;
    float zMax = 10;

    float backDist = 10;
    public float Pinch
    {
        set { backDist = value; }
        get { return backDist; }
    }

    public float PinchInverse
    {
        // Mirrors Pinch inside the 5 to 10 range, so a Pinch of 6 gives 9.
        get { return (zMin + zMax) - Pinch; }
    }


    void Awake(){
    }

    void Start(){
    }
    void Update() {
        RuntimePlatform pf = Application.platform;
        touch_ivent = 0;

        switch (pf) {
        case RuntimePlatform.IPhonePlayer:
        case RuntimePlatform.Android:
            touch_ivent = Input.touchCount;
            break;
        default:
            // Counts held mouse buttons, so holding both left and right reads as two pointers and
            // drives the desktop pinch below.
            touch_ivent = (Input.GetMouseButton(0) ? 1 : 0) + (Input.GetMouseButton(1) ? 1 : 0);
            break;
        }

        // Saved before the new position is read so that Movement spans exactly one frame.
        pre_ivent_pos = ivent_pos;

        action = TouchAction.NONE;

        if (touch_ivent != 0) {
            switch (pf) {
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
                Touch touch = Input.GetTouch(0);

                ivent_pos = touch.position;
                ivent_pos.y = Screen.height - ivent_pos.y;
                phase = touch.phase;

                // Stationary and Canceled phases leave the action at NONE.
                switch(phase) {
                case TouchPhase.Began:
                    pre_ivent_pos = ivent_pos;
                    action = TouchAction.TOUCH;
                    break;
                case TouchPhase.Moved:
                    action = TouchAction.MOVE;
                    break;
                case TouchPhase.Ended:
                    action = TouchAction.END;
                    break;
                }        
                break;
            default:
                ivent_pos = Input.mousePosition;
                ivent_pos.y = Screen.height - ivent_pos.y;

                // With a button held, every desktop frame reports MOVE unless a press, hold or
                // release overrides it.
                action = TouchAction.MOVE;
                
                if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) {
                    pre_ivent_pos = ivent_pos;
                    StartTime = Time.time;
                    action = TouchAction.TOUCH;
                }

                // Any motion cancels the hold timer; on the press frame both positions match, so
                // the timer survives.
                if (ivent_pos != pre_ivent_pos) {
                    StartTime = -1;
                }

                if (StartTime != -1 && Time.time - StartTime > 2) { // 2초
                    action = TouchAction.HOLD;
                    StartTime = -1;
                }

                break;
            }

            

            if (touch_ivent >= 2) {
                switch (pf) {
                case RuntimePlatform.IPhonePlayer:
                case RuntimePlatform.Android:
                    Touch touch = Input.GetTouch(0);
                    Touch touch2 = Input.GetTouch(1);

                    if (touch2.phase == TouchPhase.Began) {
                        zDef = Vector2.Distance(touch.position, touch2.position);
                    }
                    else if (touch.phase == TouchPhase.Moved && touch2.phase == TouchPhase.Moved) {

                        float z = Vector2.Distance(touch.position, touch2.position);
                        // Spreading the fingers shrinks backDist: zDef 200, z 220 and deltaTime
                        // 0.02 give -20/20*0.02*5 = -0.1, and the sum is then clamped to 5..10.
                        float dist = (zDef - z) / 20 * Time.deltaTime * zMust;

                        backDist = Mathf.Clamp(backDist + dist, zMin, zMax);

                        pre_ivent_pos = ivent_pos;
                        zDef = z;
                    }

                    break;
                default:
                    if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) {
                        // On desktop, x + y of the cursor plays the role of finger distance, so
                        // dragging down-right with both buttons held lowers backDist.
                        zDef = Vector2.Dot(ivent_pos, Vector2.one);
                    }
                    else {
                        float z = Vector2.Dot(ivent_pos, Vector2.one);
                        float dist = (zDef - z)/20 * Time.deltaTime;
                        dist *= 5;

                        backDist = Mathf.Clamp(backDist + dist, zMin, zMax);

                        pre_ivent_pos = ivent_pos;
                        zDef = z;
                    }
                    break;
                }
            }
        }

        if (pf != RuntimePlatform.IPhonePlayer && pf != RuntimePlatform.Android) {
            if (Input.GetMouseButtonUp(0)) {
                // Checked outside the pointer branch because on the release frame the button no
                // longer counts as held; only the left button ends a touch here.
                action = TouchAction.END;
            }
        }

        if (touch_ivent > 0) {
            if (action == TouchAction.TOUCH && action != TouchAction.MOVE) {
                lastTapTime = tapTime;
                tapTime = Time.time;
                // Two presses within 0.3 s become DOUBLE. tapTime starts at -1, so a first press
                // at time 0.5 gives a gap of 1.5 and stays TOUCH.
                if (tapTime - lastTapTime <= doubleTapThreshold) {
                    action = TouchAction.DOUBLE;
                }
            }
        }
    }
}
