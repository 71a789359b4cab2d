/*
 * Shows one card in a looping pick-up carousel. NGUIPickUpMonster calls Initialize, which
 * reparents the given icon, reads the monster id from the name of m_parent's first child, fills
 * the level, rarity and attribute displays, and hides every sprite. Once m_startFlg is set, Update
 * steps through WAIT, IN, STOP and OUT. It sends its data to NGUIPickUpMonster's labels, fades in,
 * holds, starts m_nextObject, then fades out and returns to WAIT with m_startFlg cleared, so
 * control passes around the ring one card at a time.
 */
using UnityEngine;
using System.Collections;

public class NGUIPickUpDetail : MonoBehaviour {

    public enum ANIMATION_STATUS
    {
        WAIT = 0,
        IN,
        STOP,
        OUT,

    }
    public ANIMATION_STATUS e_animationStatus = ANIMATION_STATUS.WAIT;
    
    public Transform m_parent;
    public UISprite m_icon;
    
    public NGUILevelBoard m_nguiLevelBoard;
    public NGUIRareBoard m_nguiRareBoard;
    public UISprite m_attribute;
    public UISprite m_block;
    public MasterMonsterData.s_Monster data;
    public float m_fadeInSpeed;
    public float m_fadeOutSpeed;

    public NGUIPickUpMonster m_nguiPickUpMonster;
    public GameObject m_nextObject;
    public float m_time = 0.0f;
    public float m_waitTime;
    public float m_stopTime;
    public bool m_startFlg = false;
    public bool m_fadeInFinish = false;
    public bool m_fadeOutFinish = false;


    public void Initialize(GameObject _rootObj,UISprite _uiSprite)
    {
        m_nguiPickUpMonster = _rootObj.transform.GetComponent<NGUIPickUpMonster>();
        m_icon = _uiSprite;
        StartCoroutine(m_SetObject());
    }

    IEnumerator m_SetObject()
    {
        m_icon.transform.parent = m_parent;
        m_icon.transform.localPosition = Vector3.zero;

        MasterMonsterData masterMonster = new MasterMonsterData();

        // Child 0 is expected to be named with a numeric id. The names are zero-padded, which
        // int.Parse accepts, so "000123" parses to 123.
        data = masterMonster.m_GetMonsterData(int.Parse(m_parent.GetChild(0).name));

        m_nguiLevelBoard.m_SetLevelValue(data.max_level, data.max_level, 2, false, e_FontType.OutLine);
        m_nguiRareBoard.RareStarDisPosition(data.rarity, false);
        // Type ids 1 to 5 each select an attribute sprite; any other id leaves the current sprite
        // in place.
        switch (data.type_id)
        {
            case 1: m_attribute.spriteName = "UI00014_01"; break;
            case 2: m_attribute.spriteName = "UI00014_02"; break;
            case 3: m_attribute.spriteName = "UI00014_03"; break;
            case 4: m_attribute.spriteName = "UI00014_04"; break;
            case 5: m_attribute.spriteName = "UI00014_05"; break;
        }
        NGUIHelper.g_SetBlockType(m_block, data.type_id);      
        
        foreach (UISprite child in transform.GetComponentsInChildren<UISprite>())
        {
            child.color = Color.clear;   
        }

        transform.localScale = new Vector3(1.5f, 1.5f, 1.0f);
        yield break;
    }

    public void SetNextObject(GameObject _gameObject)
    {
        m_nextObject = _gameObject;
    }
    

    void Update()
    {
        if (m_startFlg)
        {
            m_time += Time.deltaTime;

            switch (e_animationStatus)
            {
                case ANIMATION_STATUS.WAIT:
                    
                    // m_time is reset on each transition, so each phase's timer counts from the
                    // start of that phase.
                    if (m_time > m_waitTime)
                    {
                        m_nguiPickUpMonster.ParamChange(data);
                        e_animationStatus = ANIMATION_STATUS.IN;
                        m_time = 0.0f;
                    }
                    break;
                case ANIMATION_STATUS.IN:
                    FadeIn();
                    
                    if (m_fadeInFinish)
                    {
                        e_animationStatus = ANIMATION_STATUS.STOP;
                        m_time = 0.0f;
                    }
                    break;
                case ANIMATION_STATUS.STOP:
                    
                    if (m_time > m_stopTime)
                    {
                        // m_nextObject must carry NGUIPickUpDetail. It is started during this
                        // card's fade-out, so the two cards overlap as one leaves and the next
                        // waits.
                        m_nextObject.transform.GetComponent<NGUIPickUpDetail>().m_startFlg = true;
                        e_animationStatus = ANIMATION_STATUS.OUT;
                        m_time = 0.0f;
                    }
                    break;
                case ANIMATION_STATUS.OUT:

                    FadeOut();
                    break;


            }

        }
        
    }
    /// <summary>
    /// Each frame, Lerp moves every sprite a fraction deltaTime*m_fadeInSpeed of the remaining
    /// distance toward white, so alpha approaches 1 without reaching it; that is why the cutoff is
    /// 0.955. For example, at speed 5 and 60 fps, alpha goes past it in about 36 frames. Any single
    /// sprite passing the cutoff ends the phase.
    /// </summary>
    public void FadeIn()
    {
        foreach (UISprite child in transform.GetComponentsInChildren<UISprite>())
        {
        
            child.color = Color.Lerp(child.color, Color.white, Time.deltaTime * m_fadeInSpeed);
            if (child.color.a >= 0.9550)
            {
                m_fadeInFinish = true;
            }       
           
        }
    }
    
    /// <summary>
    /// Same exponential approach toward clear. Any sprite at or below 0.004 resets the card to WAIT
    /// and stops it until another card sets m_startFlg again.
    /// </summary>
    public void FadeOut()
    {
        foreach (UISprite child in transform.GetComponentsInChildren<UISprite>())
        {

            child.color = Color.Lerp(child.color, Color.clear, Time.deltaTime * m_fadeOutSpeed);
            if (child.color.a <= 0.0040)
            {               
                m_startFlg = false;
                m_time = 0.0f;
                m_fadeInFinish = false;
                e_animationStatus = ANIMATION_STATUS.WAIT;
            }
        }
    }

    /// <summary>
    /// Resets the state machine and hides the sprites, so when the card is re-enabled it starts
    /// again from a hidden WAIT.
    /// </summary>
    private void OnDisable()
    {
            m_time = 0.0f;
            foreach (UISprite child in transform.GetComponentsInChildren<UISprite>())
            {
                child.color = Color.clear;
            }
            e_animationStatus = ANIMATION_STATUS.WAIT;
            m_fadeInFinish = false;
            m_fadeOutFinish = false;
            m_startFlg = false;
    }
    private void OnEnable()
    {
        StartCoroutine( "InitStatus");
    }

    IEnumerator InitStatus()
    {
        // Waits one frame before hiding the sprites and redrawing the rarity stars from data,
        // which m_SetObject fills.
        yield return 0;
        foreach (UISprite child in transform.GetComponentsInChildren<UISprite>())
        {
            child.color = Color.clear;
        }

        m_nguiRareBoard.RareStarDisPosition(data.rarity, false);
    }
    private void OnDestory()
    {
        // Drops the component and object references held by this card.
        m_parent = null ;
        m_icon = null;
        m_nguiLevelBoard = null;
        m_nguiRareBoard = null;
        m_attribute = null;
        m_block = null;
        m_nguiPickUpMonster = null;
        m_nextObject = null;
    }
}
