/*
 * Pops an object in or out by scaling it uniformly every frame. Initialize activates it at zero
 * scale and caches child widgets. Setting AnimAction to In or Out starts growing or shrinking.
 * When LerpScale reaches its limit it sets End, and the next Update moves to Stop, where AnimState
 * reports Visible or Invisible from the scale.
 */
using UnityEngine;

public enum e_AnimState { Visible, Invisible, Disappear }

public class NGUIScaleAnim : NGUIAnimationBase{
    /// <summary>
    /// The counter moves 0.045 per frame, not per second, and is multiplied by 10. Growing from
    /// zero gives 0.45, 0.9, then 1.35, which is clamped to 1 on the third frame.
    /// </summary>
    public  const   float       g_scaleTime     =   0.045f;         //拡縮の時間
    public  const   float       scaleDuration    =   10;             //完了時間

    private UILabel[]           cacheLabel       =null;
    private UISprite[]          cacheSprite      =null;
    private    e_AnimAction             m_AnimAction;
    private    e_AnimState              m_AnimState;
    private    bool                     m_AlphaActive;
    /// <summary>
    /// Not reset by Initialize, so an Out run steps down from wherever the last In run left the
    /// counter.
    /// </summary>
    private    float                    m_TimeCount     =   0;

    public void Initialize(bool _AlphaActive = true){
        this.gameObject.SetActiveRecursively(true);
        this.transform.localScale   = Vector3.zero;
        m_AlphaActive               = _AlphaActive;
        this.cacheSprite            = this.transform.GetComponentsInChildren<UISprite>();
        this.cacheLabel             = this.transform.GetComponentsInChildren<UILabel>();
    }
	void Update () {
        switch(m_AnimAction){
            case e_AnimAction.In:
                LerpScale(this.transform.localScale,new Vector3(1,1,1),e_ScaleMode.In);
            break;
            case e_AnimAction.Out:
                LerpScale(this.transform.localScale,Vector3.zero,e_ScaleMode.Out);
            break;
            // End lasts one frame before Stop.
            case e_AnimAction.End:
                m_AnimAction = e_AnimAction.Stop;
                if(this.transform.localScale == new Vector3(0.1f,0.1f,0.1f)){
                    m_AnimState = e_AnimState.Disappear;
                }
                break;
            case e_AnimAction.Stop:
                if(this.transform.localScale != Vector3.zero){
                    m_AnimState = e_AnimState.Visible;
                }else{
                    m_AnimState = e_AnimState.Invisible;
                }

                break;
            default:
                break;
        }
	}
    /// <summary>
    /// A non-negative _time is used directly as the scale; the default of -1 advances the shared
    /// counter instead.
    /// </summary>
    void LerpScale(Vector3 _original,Vector3 _target,e_ScaleMode _mode,float _time = -1f){
        if(_time < 0f){
            m_TimeCount         += (_mode == e_ScaleMode.In)?+g_scaleTime:-g_scaleTime;
            _time               = m_TimeCount * scaleDuration;
        }
        this.transform.localScale       = new Vector3(_time, _time  ,_time);
        switch(_mode){
            case e_ScaleMode.In:
                if(this.transform.localScale.x >= 1f){
                    AnimAction                      =   e_AnimAction.End;
                    this.transform.localScale       =   Vector3.one;
                }
                break;
            case e_ScaleMode.Out:
                if(this.transform.localScale.x <= 0f){
                    AnimAction                      =   e_AnimAction.End;
                    this.transform.localScale       =   Vector3.zero;
                }
                break;
        }
    }
    /// <summary>
    /// Setting this starts or stops the animation in Update.
    /// </summary>
    public e_AnimAction AnimAction{
        get{return m_AnimAction;}
        set{m_AnimAction = value;}
    }
    public e_AnimState AnimState{
        get{return m_AnimState;}
    }

    void OnDestroy(){
        cacheLabel  = null;
        cacheSprite = null;
    }
}
