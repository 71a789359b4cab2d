/*
 * Chooses the game's resolution at startup and shares it through static fields. Awake keeps the
 * object across scene loads, builds the DisplayDetail letterbox description and records the
 * initial screen size in BeforePos, which DisplayDetail's getters read later. Start picks a
 * resolution matching the device aspect and stores it in width and height. OnLevelWasLoaded then
 * copies height into the first UIRoot found after each scene load.
 */
using UnityEngine;

public class ResolutionSwitch : MonoBehaviour
{
    public static int width = 0;
    public static int height;
    public static Vector2 BeforePos;
    public static DisplayDetail Detail;
    public class DisplayDetail
    {
        private Rect _DispRect = new Rect(0, 0, 0, 0);
        public enum e_ScreenAngle
        {
            Width,
            Height
        }
        //コンストラクタ
        public DisplayDetail()
        {
            bool  _isIPhone5 = DebugManager.isIPhone5;
            float _stdWidth  = _isIPhone5 ? ProjectData.m_ScreenWidth_I5  : ProjectData.m_ScreenWidth;		
            float _stdHeight = _isIPhone5 ? ProjectData.m_ScreenHeight_I5 : ProjectData.m_ScreenHeight;
            float retio      = _stdWidth / _stdHeight;
            float _width     = Screen.width;
            float _height    = Screen.height;
            float iphone     = _width / _height;
            float resized_width = _width;
            float resized_height = _height;
            // Fits the largest centred rect of the reference aspect inside the screen: a 640x960
            // reference (0.667) on a 1080x1920 screen (0.5625) keeps width 1080, sets height
            // 1080/0.667 = 1620 and offsets y by (1920-1620)/2 = 150; equal ratios give the full
            // screen at 0,0.
            if (retio < iphone){
                resized_width = _height * retio;
            }else if (retio > iphone){
                resized_height = _width / retio;
            }
            _DispRect = new Rect((_width - resized_width) / 2, (_height - resized_height) / 2,resized_width,resized_height);
        }

        //取得系
        public Vector2 m_GetScreenMask {
            get{
                return new Vector2(_DispRect.x,_DispRect.y);
            }
        }
        /// <summary>
        /// How far the size recorded in BeforePos exceeds the reference size; negative when the
        /// screen is smaller.
        /// </summary>
        public Vector2 m_GetOverView {
            get{
                return  new Vector2(BeforePos.x - ProjectData.m_ScreenWidth , BeforePos.y - ProjectData.m_ScreenHeight); 
            }
        }
        public Vector2 m_GetScreenView {
            get{
                return  new Vector2(ProjectData.m_ScreenWidth - m_GetOverView.x - (m_GetScreenMask.x * 2), ProjectData.m_ScreenHeight - m_GetOverView.y - (m_GetScreenMask.y * 2)); 
            }
        }
        //計算
        public float m_GetScreenPixel(float _MarginValue,e_ScreenAngle _ScreenAngle)
        {
            // Scales a margin by the recorded size over the current size: BeforePos.x 1080 with
            // Screen.width 720 turns 10 into 15.
            Vector2 _getBeforePos = new Vector2(BeforePos.x/ Screen.width,BeforePos.y / Screen.height) ;
            switch(_ScreenAngle){
            case e_ScreenAngle.Width : return _MarginValue * _getBeforePos.x;
            case e_ScreenAngle.Height : return _MarginValue * _getBeforePos.y;
            }
            return 0.0f;
        }
    }
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Detail = new DisplayDetail();
        BeforePos = new Vector2(Screen.width ,Screen.height);
    }
    // Use this for initialization
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        int WidthDevice = DisplayMetricsAndroid.WidthPixels;
        int HeightDevice = DisplayMetricsAndroid.HeightPixels;
        float wStd = ProjectData.m_ScreenWidth;
        float hStd = ProjectData.m_ScreenHeight;

        float stdP = wStd / hStd;
        float sclP = (float)WidthDevice / (float)HeightDevice;
        int hTmp = (int)hStd;
        int wTmp = (int)wStd;

        // Keeps one reference side and stretches the other to the device aspect: 640x960 on a
        // 1080x1920 device gives width 640 and height (int)(640/0.5625) = 1137.
        if (sclP > stdP)
        {
            hTmp = (int)hStd;
            wTmp = (int)(hStd * sclP);
        }
        else if (sclP < stdP)
        {
            wTmp = (int)wStd;
            hTmp = (int)(wStd / sclP);
        }
        else
        {
            hTmp = (int)hStd;
            wTmp = (int)wStd;
        }

        Screen.SetResolution(wTmp, hTmp, false);
        Camera camera = Camera.mainCamera;
        // Integer division: a height of 1137 gives an orthographic size of 568.
        camera.orthographicSize = hTmp / 2;

        ResolutionSwitch.width = wTmp;
        ResolutionSwitch.height = hTmp;
    }

    void OnLevelWasLoaded(int level)
    {
        // Only one UIRoot is found; with none, the stored height is not applied.
        UIRoot ur = GameObject.FindObjectOfType(typeof(UIRoot)) as UIRoot;
        if (ur != null)
        {
            ur.manualHeight = ResolutionSwitch.height;
        }
        else { }
    }

}
