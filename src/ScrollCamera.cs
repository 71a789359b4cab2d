/*
 * Orbits and zooms a camera from touch input. Start re-parents the camera under a new persistent
 * pivot stored in the static Parent and places it Size units back along local z. Update then
 * rotates the pivot from accumulated drag and scales orthographic size and far plane by the
 * current pinch. The pinch level is shared with the InputDevice singleton in both directions,
 * since ZoomAnim reads and writes device.Pinch. Awake must run first because it fetches the
 * device.
 */
using System;
using UnityEngine;

/// <summary>
/// ユーザー入力の取得と反映処理.
/// 
/// 主にカメラのズーム機能を提供します.
/// </summary>
public class ScrollCamera : SingleObject<ScrollCamera>
{
    /// <summary>
    /// ズーム状態.
    /// </summary>
    private enum e_ZoomState
    {
        /// <summary>
        /// Eases pinch toward 10, a scale of 1, and the pivot back to defaultPosY.
        /// </summary>
        Default = 0,
        /// <summary>
        /// Eases pinch toward customSize / 0.1 and the pivot toward mainPosY.
        /// </summary>
        Custom,
        /// <summary>
        /// Takes pinch from the device and records it as customSize, so a later return to Custom
        /// restores it.
        /// </summary>
        Move,
    }

    /// <summary>
    /// デフォルトの大きさ.
    /// </summary>
    [SerializeField]
    private const float DEFAULT_SIZE = 1.0f;

    /// <summary>
    /// 入力デバイス.
    /// </summary>
    private InputDevice device;
    
    /// <summary>
    /// ズームの速さ.
    /// </summary>
    public float ZoomStrength = 10.0f;
    
    /// <summary>
    /// 現在座標.
    /// </summary>
    [SerializeField]
    private Vector2 move;
    
    /// <summary>
    /// ピンチイン・アウトの受付.
    /// </summary>
    private bool isPinchEnable;

    /// <summary>
    /// 現在のズーム段階です.
    /// </summary>
    private float currentPinch;

    /// <summary>
    /// The default position y.
    /// </summary>
    private float defaultPosY;

    /// <summary>
    /// The main position y.
    /// </summary>
    private float mainPosY;

    [SerializeField]
    private float Size = 10.0f;
    
    [SerializeField]
    private float High = 45.0f;
    
    [SerializeField]
    private float Low = -45.0f;

    /// <summary>
    /// Remembered zoom scale in pinch * 0.1 units; 0.75 corresponds to pinch 7.5.
    /// </summary>
    private float customSize = 0.75f;

    public bool IsPinchEnable
    {
        get
        {
            return isPinchEnable;
        }
        set
        {
            isPinchEnable = value;
        }
    }

    private const float FLT_EPSILON = 1.1920929e-07f;

    public static GameObject Parent = null;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        device = SingleObject<InputDevice>.instance;
        currentPinch = device.Pinch;
    }

    private void Start()
    {
        // Rotating the pivot orbits the camera, which sits Size units behind it along local z.
        Parent = new GameObject("ScrollCamera");
        DontDestroyOnLoad(Parent);
        Parent.transform.localPosition = transform.localPosition;
        transform.parent = Parent.transform;
        transform.localPosition = Vector3.forward * -Size;
        transform.localRotation = Quaternion.identity;
        
        defaultPosY = ScrollCamera.Parent.transform.localPosition.y;
        mainPosY = defaultPosY + 0.2f;
    }

    /// <summary>
    /// 更新処理.
    /// </summary>
    private void Update()
    {
        if (device.Ivent != TouchAction.END)
        {
            // Drag is converted at 57.29578 degrees per radian and doubled. Nothing is added once
            // the touch has ended.
            move += device.Movement * 57.29578f * 2.0f;
        }

        // High 45 and Low -45 limit pitch to 45 degrees either way after the divide by 960. Yaw
        // from move.x is unbounded.
        move.y = Mathf.Clamp(move.y, Low * 960.0f, High * 960.0f);
        Vector3 euler = new Vector3(move.y / 960.0f, move.x / 640.0f, 0.0f);

        ScrollCamera.Parent.transform.localRotation = Quaternion.Euler(euler);
        
        transform.localPosition = Vector3.forward * -Size;

        if (camera != null)
        {
            float fTmp = 0;
            if (isPinchEnable)
            {
                // Custom runs until pinch and pivot height both match their targets within
                // FLT_EPSILON. Only then does Move hand pinch control to the user.
                if ((Math.Abs(customSize - currentPinch * 0.1f) > FLT_EPSILON) || Math.Abs(ScrollCamera.Parent.transform.localPosition.y - mainPosY) > FLT_EPSILON)
                {
                    fTmp = ZoomAnim(e_ZoomState.Custom);
                }
                else
                {
                    fTmp = ZoomAnim(e_ZoomState.Move);
                }
            }
            else
            {
                fTmp = ZoomAnim(e_ZoomState.Default);
            }

            // Size 10 at pinch 7.5 gives orthographic size 7.5 and far plane 75.
            camera.orthographicSize = Size * fTmp;
            camera.far = Size * 10.0f * fTmp;
        }
    }

    public void Reset()
    {
        Set(Vector2.zero, Size, High, Low);
    }

    public void Set(Vector3 _move)
    {
        _move.y += 90f;
        // Takes Euler angles in degrees and swaps axes: y plus 90 becomes yaw and x becomes pitch.
        // (10, 0, 0) gives yaw 90 and pitch 10 after Update divides by 640 and 960.
        move = new Vector2(_move.y * 640.0f, _move.x * 960.0f);
    }

    public void Set(Vector2 _move, float _Size, float _High, float _Low)
    {
        move = _move;
        Size = _Size;
        High = _High;
        Low = _Low;
    }

    private float ZoomAnim(e_ZoomState _state)
    {
        Vector3 _pos = ScrollCamera.Parent.transform.localPosition;

        switch (_state)
        {
            case e_ZoomState.Default:
                // With ZoomStrength 10 at 60 frames per second, t is about 0.17, closing roughly a
                // sixth of the gap each frame.
                currentPinch = Mathf.Lerp(currentPinch, 10.0f, Time.deltaTime * ZoomStrength);
                device.Pinch = currentPinch;
                _pos = new Vector3(_pos.x, Mathf.Lerp(_pos.y, defaultPosY, Time.deltaTime * ZoomStrength), _pos.z);
                ScrollCamera.Parent.transform.localPosition = _pos;
                break;
            case e_ZoomState.Custom:
                // EaseTo is needed because Update's epsilon comparison requires the value to
                // actually arrive.
                currentPinch = EaseTo(currentPinch, customSize / 0.1f, Time.deltaTime * ZoomStrength);
                device.Pinch = currentPinch;
                _pos = new Vector3(_pos.x, EaseTo(_pos.y, mainPosY, Time.deltaTime * ZoomStrength), _pos.z);
                ScrollCamera.Parent.transform.localPosition = _pos;
                break;
            case e_ZoomState.Move:
                currentPinch = device.Pinch;
                customSize = currentPinch * 0.1f;
                break;
        }

        return currentPinch * 0.1f;
    }

    private static float EaseTo(float from, float to, float t)
    {
        float next = Mathf.Lerp(from, to, t);
        // When Lerp stops changing the value because of float rounding, it jumps to the target; a
        // t of 0 leaves it unchanged.
        return (next == from && t > 0f) ? to : next;
    }

    /// <summary>
    /// 解放.
    /// </summary>
    private void OnDestory()
    {
        device = null;
        ScrollCamera.Parent = null;
    }
}
