/*
 * Creates event banners as children of this object and gates banner paging. GetEventBanners loads
 * the banner prefab, parents it here, turns its collider off during the tutorial and attaches an
 * NGUIBannerItem carrying the master data for the requested type. The left and right callbacks act
 * only while progressTime is between 0.1 and waitTime and at least two children exist; they jump
 * progressTime to waitTime. Update returns early unless initFlag is set and banners are present.
 */
using UnityEngine;

public class NGUIBannerManager : MonoBehaviour
{
    public float strength;
    public float waitTime;

	private Transform[]	  banner;		            // バナー本体
	private int		  bannerIdx	= 0;	            // バナー添字
    private int       bannerCount;
    private float     endPos;
    private float     progressTime;
    private bool      InitialAlpha;

    private SceneManager sceneManager;

    public bool initFlag;
    
    void Awake()
    {
        // The component starts disabled, so Update does not run until another object enables it.
        this.enabled = false;
        sceneManager = SingleObject<SceneManager>.instance;
    }

    //バナーの取得
    public void GetEventBanners( UISprite _bannerSprite, e_EventBannerType type )
    {
        MasterBannerData bannerData = new MasterBannerData();
        MasterBannerData.s_Banner banner = bannerData.m_GetEventBanner(type);

        GameObject  bannerObj = GameObject.Instantiate( Resources.Load( "Prefab/System/banner" ) ) as GameObject;
        bannerObj.transform.parent = transform;
        // During the tutorial the banner's collider is off, so it cannot be tapped.
        if ( sceneManager.m_TutorialFlag )
        {
            bannerObj.GetComponent<BoxCollider>().enabled = false;
        }
        NGUIBannerItem bannerItem = bannerObj.AddComponent<NGUIBannerItem>();
        bannerItem.m_Banner = banner;
    }

    void Update()
    {
        // 処理をしていいフラグが立っていない時、または、バナーが無かったら終了
        if ( !initFlag || banner == null || banner.Length < 1 ) { return; }

        // チュートリアルじゃない時、MyPage以外での処理をしない
        if ( !sceneManager.m_TutorialFlag && SingleObject<SceneManager>.instance.m_PlayScene != e_Scene.SceneMyPage ) { return; }
    }

    void BunnerLeftCallBack()
    {
        // Taps while progressTime is below 0.1 or above waitTime are ignored. With waitTime 5, a
        // tap at progressTime 2 sets it to 5.
        if ( progressTime >= 0.1f &&  progressTime <= waitTime && transform.childCount >= 2 )
        {
            progressTime = waitTime;
        }
    }

    void BunnerRightCallBack()
    {
        if ( progressTime >= 0.1f &&  progressTime <= waitTime && transform.childCount >= 2 )
        {
            // Differs from the left callback only by negating endPos before the jump.
            endPos = endPos * -1;
            progressTime = waitTime;
        }
    }

    void OnDestory()
    {
        banner = null;
    }
}
