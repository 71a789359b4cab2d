/*
 * Plays a timed raid intro effect. Awake registers thirteen LerpEffect windows on a timeline
 * counted in 60ths of a second. Once Initialize has chosen the sprites and set startFlag, Update
 * advances a clock by a fixed 0.03 each frame and passes it to every effect. Each callback drives
 * one step: the background crack, a white flash with two sound effects, pieces flying out, and the
 * font and icon fades and scaling. FinishDirection raises isFinish for outside code to read, and
 * DestroyDirection removes the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIRaidDirection : MonoBehaviour
{
    public enum MODE
    {
        SCALING = 0,
        FLASH,
        FONT_ANIMATION,
        ICON_ANIMATION_FIRST,
        ICON_ANIMATION_SECOND,
        ICON_ANIMATION_THIRD,
    }

    public enum RAID_MODE
    {
        NORMAL = 0,
        COLLABO
    }

    public delegate void LerpCallBack(float lerp, bool isUse);

    public MODE mode = MODE.SCALING;

    public UISprite backGroundSprite;
    public UISprite whiteFlashSprite;

    public UISprite fontSprite;
    public UISprite fontAddSprite;

    public UISprite iconSprite;
    public UISprite iconAddSprite;

    public List<UISprite> pieceSpriteList;
    public Transform fontAddTrans;
    public Transform iconAddTrans;

    public List<float> pieceMoveSpeed;
    public List<Vector3> pieceEndPos;

    public float fontAddMaxScale;
    public float iconFinishScale;

    public bool isFinish = false;

    private bool SEFlagOne;
    private bool SEFlagTwo;

    private Vector3 fontAddMaxVector;
    private float time = 0;
    private Vector2 bgPixelPerfect;
    private Vector3 iconAddVector;

    public bool startFlag = false;


    /// <summary>
    /// Maps the clock onto one window. lerp is the clamped fraction of the way from _start to _end,
    /// and isUse is true only while the clock lies inside the window. Before the window the
    /// callback gets (0, false); after it, (1, false).
    /// </summary>
    public class LerpEffect
    {
        private LerpCallBack _call;
        private float _start;
        private float _end = 1;

        public LerpEffect(LerpCallBack callback, float start, float end)
        {
            _call = callback;
            _start = start;
            _end = end;
        }

        /// <summary>
        /// Frame counts are converted at 60 per second. Example: (60, 5) gives a window from 1.0 to
        /// about 1.083.
        /// </summary>
        public LerpEffect(LerpCallBack callback, int startFrame, int inFrame)
            : this(callback, startFrame / 60.0f, (startFrame + inFrame) / 60.0f)
        {
        }


        public void Update(float time)
        {
            if (_call == null) return;

            // Example for CrackScaling's window at clock 1.05: (1.05 - 1.0) / 0.0833 gives a lerp
            // of 0.6, and isUse is true.
            _call(Mathf.Clamp01((time - _start) / (_end - _start)), Mathf.Clamp(time, _start, _end) == time);
        }
    }

    private List<LerpEffect> lerpDatas = new List<LerpEffect>();


    private void Awake()
    {
        // The background's native pixel size, which CrackScaling uses directly as its localScale.
        bgPixelPerfect = new Vector2(backGroundSprite.sprite.inner.width, backGroundSprite.sprite.inner.height);
        fontAddMaxVector = new Vector3(fontAddMaxScale, fontAddMaxScale, 1);
        iconAddVector = new Vector3(iconFinishScale, iconFinishScale, 1);

        lerpDatas.Clear();

        // Because the clock steps by 0.03, a window narrower than that could fall between two
        // samples, and its isUse-gated callback would never run. The shortest windows here are 3
        // frames, or 0.05.
        lerpDatas.Add(new LerpEffect(CrackScaling, 60, 5));
        lerpDatas.Add(new LerpEffect(FlashEnabled, 65, 3));
        lerpDatas.Add(new LerpEffect(FlashDisabled, 69, 3));
        lerpDatas.Add(new LerpEffect(PieceMoving, 69, 30));
        lerpDatas.Add(new LerpEffect(AddFontScaling, 69, 30));
        lerpDatas.Add(new LerpEffect(IconPenetrate, 69, 50));
        lerpDatas.Add(new LerpEffect(AddIconPenetrate, 89, 20));
        lerpDatas.Add(new LerpEffect(AddIconPenetrate, 89, 20));
        lerpDatas.Add(new LerpEffect(AddIconMuddy, 109, 10));
        lerpDatas.Add(new LerpEffect(AddIconScaling, 109, 13));
        lerpDatas.Add(new LerpEffect(AddIconPenetrate, 120, 10));
        lerpDatas.Add(new LerpEffect(SpriteDisable, 130, 60));
        lerpDatas.Add(new LerpEffect(FinishDirection, 190, 10));
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    /// <param name="_mode">モード（レイドの演出はイベント毎に変わる）</param>
    public void  Initialize(RAID_MODE _mode)
    {
        // NORMAL keeps the sprites set on the prefab. COLLABO swaps all four font and icon
        // sprites, resizes each to its new image, and pulls the icon parent to z -10.
        switch (_mode)
        {
            case RAID_MODE.NORMAL:
                break;

            case RAID_MODE.COLLABO:

                fontAddSprite.spriteName = "UI10000_00";
                fontSprite.spriteName = "UI10000_00";
                iconAddSprite.spriteName = "UI10001_00";
                iconSprite.spriteName = "UI10001_00";

                fontAddSprite.MakePixelPerfect();
                fontSprite.MakePixelPerfect();
                iconAddSprite.MakePixelPerfect();
                iconSprite.MakePixelPerfect();

                iconSprite.transform.parent.localPosition = new Vector3(0, 0, -10);
                break;
        }

        startFlag = true;
    }

    void Update()
    {
        if (startFlag)
        {
            // This is a fixed step per frame, not frame time, so the pace follows the frame rate.
            // FinishDirection's window opens after about 106 Updates (190 / 60 / 0.03).
            time += 0.03f;
            foreach (LerpEffect effect in lerpDatas)
            {
                effect.Update(time);
            }
        }
    }

    /// <summary>
    /// Not gated by isUse, so it runs every frame: the height is 0 before frame 60 and stays at
    /// full size after frame 65.
    /// </summary>
    protected void CrackScaling(float lerp, bool isUse)
    {
        float scaleY = bgPixelPerfect.y * lerp;
        backGroundSprite.transform.localScale = new Vector3(bgPixelPerfect.x, scaleY, 1);
    }

    protected void FlashEnabled(float lerp, bool isUse)
    {
        if (!isUse)
        {
            return;
        }

        //フラッシュを開始する
        whiteFlashSprite.enabled = true;

        // The window spans several frames, so this flag keeps the sound to a single play.
        if (!SEFlagOne)
        {
            SystemAudio.PlaySe("Sounds/SE/SE_UI022", SystemAudio.SeVolumeMax, false, 0);
            SEFlagOne = true;
        }
    }

    protected void FlashDisabled(float lerp, bool isUse)
    {
        if (!isUse)
        {
            return;
        }

        //フラッシュを終了しフォントとアイコンを表示する
        whiteFlashSprite.enabled = false;
        fontSprite.enabled = true;
        fontAddSprite.enabled = true;
        iconSprite.enabled = true;
        iconAddSprite.enabled = true;

        foreach(UISprite sprite in pieceSpriteList)
        {
            sprite.enabled = true;
        }
    }

    /// <summary>
    /// The last call comes from the last 0.03 step inside the window, so the final lerp applied
    /// here can fall slightly short of 1.
    /// </summary>
    protected void AddFontScaling(float lerp, bool isUse)
    {
        if (!isUse)
        {
            return;
        }

        //疑似フォントの大きさと透明度を拡大、減衰させる
        fontAddTrans.localScale = Vector3.Lerp(Vector3.one, fontAddMaxVector, lerp);
        fontAddSprite.color = Color.Lerp(Color.white, Color.clear, lerp);
    }

    protected void IconPenetrate(float lerp, bool isUse)
    {
        if (!isUse)
        {
            return;
        }

        //アイコンを透明にする
        iconSprite.color = Color.Lerp(Color.white, Color.clear, lerp);
    }

    protected void AddIconPenetrate(float lerp, bool isUse)
    {
        if (!isUse)
        {
            return;
        }

        //アイコン下のものを浮き出させる
        iconAddSprite.color = Color.Lerp(Color.white, Color.clear, lerp);

        if (!SEFlagTwo)
        {
            SystemAudio.PlaySe("Sounds/SE/SE_UI023", SystemAudio.SeVolumeMax, false, 0);
            SEFlagTwo = true;
        }
    }

    protected void AddIconMuddy(float lerp, bool isUse)
    {
        if (!isUse)
        {
            return;
        }

        iconAddSprite.color = Color.Lerp(Color.clear, Color.white, lerp);
    }

    protected void AddIconScaling(float lerp, bool isUse)
    {
        if (!isUse)
        {
            return;
        }

        //浮き出た部分を拡大する
        iconAddTrans.localScale = Vector3.Lerp(Vector3.one, iconAddVector, lerp);
    }

    /// <summary>
    /// Moves by real frame time, independent of the timeline clock. pieceEndPos and pieceMoveSpeed
    /// need at least as many entries as pieceSpriteList. Because the callback is gated by isUse,
    /// pieces stop wherever they are when the window closes at frame 99.
    /// </summary>
    protected void PieceMoving(float lerp, bool isUse)
    {
        if (!isUse)
        {
            return;
        }

        for (int i = 0; i < pieceSpriteList.Count; i++)
        {
            pieceSpriteList[i].transform.localPosition = Vector3.MoveTowards(pieceSpriteList[i].transform.localPosition, pieceEndPos[i], pieceMoveSpeed[i] * Time.deltaTime);
        }
    }

    protected void SpriteDisable(float lerp, bool isUse)
    {
        if (!isUse)
        {
            return;
        }

        // Runs from frame 130 to 190, but only the first call changes anything.
        iconAddSprite.enabled = false;
    }

    protected void Wait(float lerp, bool isUse)
    {
        if (!isUse)
        {
            return;
        }
    }

    protected void FinishDirection(float lerp, bool isUse)
    {
        if (!isUse)
        {
            return;
        }

        //演出終了を人に報せる
        isFinish = true;
    }

    public void DestroyDirection()
    {
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        backGroundSprite = null;
        whiteFlashSprite = null;

        fontSprite = null;
        fontAddTrans = null;

        iconSprite = null;
        iconAddSprite = null;

        fontAddTrans = null;

        pieceSpriteList.Clear();
    }
}
