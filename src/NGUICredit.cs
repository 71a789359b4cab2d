/*
 * Plays the credits roll and then returns to the menu. While enabled, Update scrolls the contents
 * upward, fades the logo and its label in, holds for waitTime, fades them out and finally sends
 * BackCallBack to the menu scene object. OnEnable starts the scroll. OnDisable restores colors,
 * mode, timer and position, so after a disable the next enable replays the sequence from the
 * start.
 */
using UnityEngine;

public class NGUICredit : MonoBehaviour
{
    public enum MODE
    {
        SCROLL,
        
        /// <summary>
        /// ロゴが現れていく
        /// </summary>
        FADE_IN,

        /// <summary>
        /// 少し待つ
        /// </summary>
        WAIT,

        /// <summary>
        /// ロゴが消えていく
        /// </summary>
        FADE_OUT,
        
        /// <summary>
        /// メニューに戻る
        /// </summary>
        FINISH,
    }

    public MODE mode;
    public GameObject sceneMenu;
    public Transform   m_contents;
    public UISprite	  logoSprite;
    public UILabel       logpLabel;
    public float	  waitTime;
    public float	  fadeSpeed;
    public bool		moveOn;
    private float     time;

    private SceneManager sceneManager;
    public float m_moveSpeed = 2f;


    public UIPanel uiPanel;
    void Awake()
    {
        // With g_iOSPosition set, the clip area and contents start lower. OnDisable restores the
        // same -100 offset so later runs start from the same place.
        if ( ProjectData.g_iOSPosition )
        {
            uiPanel.mClipRange = new Vector4( 0, -55, 640, 818 );
            m_contents.localPosition = new Vector3( 0, -100, m_contents.localPosition.z );
        }

        sceneManager = SingleObject<SceneManager>.instance;
        // Requires a SceneMenu component under the SceneManager object. That menu object receives
        // BackCallBack at the end.
        sceneMenu = sceneManager.GetComponentInChildren<SceneMenu>().gameObject;

        if ( m_contents == null )
        {
            // When not assigned, falls back to a child named Contents.
            m_contents = transform.Find( "Contents" );
        }
    }

    void Update()
    {
        switch ( mode )
        {
            case MODE.SCROLL: // エンドロールを動かす
                if ( moveOn )
                {
                    Move();
                }

                // The roll ends once the contents' local Y exceeds 3650. Starting from 0 with
                // m_moveSpeed 2, that takes about 1825 seconds, so m_moveSpeed sets the length of
                // the credits.
                if ( m_contents.transform.localPosition.y > 3650 )
                {
                    mode = MODE.FADE_IN;
                }
                break;

            case MODE.FADE_IN: // ロゴを表示する
                logoSprite.color = Color.Lerp( logoSprite.color, Color.white, Time.deltaTime * fadeSpeed );
                logpLabel.color = Color.Lerp( logpLabel.color, Color.white, Time.deltaTime * fadeSpeed );
                // Lerping toward white never quite arrives, so the fade ends when alpha passes
                // 0.95 and both colors snap to white. Only the sprite's alpha is tested, and the
                // label is snapped along with it.
                if ( logoSprite.color.a > 0.95 )
                {
                    mode = MODE.WAIT;
                    logoSprite.color = Color.white;
                    logpLabel.color = Color.white;
                }
                break;

            case MODE.WAIT: // しばらく待つ
                // time is not cleared on leaving WAIT; only OnDisable resets it.
                time += Time.deltaTime;
                if ( time >= waitTime )
                {
                    mode = MODE.FADE_OUT;
                }
                break;

            case MODE.FADE_OUT: // ロゴを消す
                logoSprite.color = Color.Lerp( logoSprite.color, Color.clear, Time.deltaTime * fadeSpeed );
                logpLabel.color = Color.Lerp( logpLabel.color, Color.clear, Time.deltaTime * fadeSpeed );
                // The fade-out ends below alpha 0.003, and both colors are then forced to clear.
                if ( logoSprite.color.a < 0.003 )
                {
                    mode = MODE.FINISH;
                    logoSprite.color = Color.clear;
                    logpLabel.color = Color.clear;
                }
                break;

            case MODE.FINISH: // メニューに戻る
                // The mode stays FINISH, so BackCallBack is sent every frame until this object is
                // disabled or removed.
                sceneMenu.SendMessage( "BackCallBack" );
                break;
        }
    }

    private void Move()
    {
        // Translate moves in this transform's own space at m_moveSpeed units per second.
        m_contents.Translate( Vector3.up * m_moveSpeed * Time.deltaTime );
    }

    void OnEnable()
    {
        moveOn = true;
    }

    void OnDisable()
    {
        // Resetting here means colors, mode, timer and position are at their start values before
        // the next enable.
        logoSprite.color = Color.clear;
        logpLabel.color = Color.clear;
        mode       = MODE.SCROLL;
        moveOn     = false;
        time       = 0;
        if ( ProjectData.g_iOSPosition )
        {
            m_contents.localPosition = new Vector3( 0, -100, m_contents.localPosition.z );
        }
        else
        {
            m_contents.localPosition = new Vector3( 0, 0, m_contents.localPosition.z );
        }
    }

    void OnDestory()
    {
        sceneMenu = null;

        m_contents = null;
        logoSprite = null;
        logpLabel = null;
    }
}
