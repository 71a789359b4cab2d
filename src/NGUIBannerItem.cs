/*
 * Holds one banner's data, and BannerCallBack acts on its transitions_type. Type 1 opens an in-app
 * web view with the viewer's id appended, type 2 asks a scene object to end the current scene
 * toward a named scene, and type 3 opens the link in the external browser. Any other value does
 * nothing.
 */
using System;
using UnityEngine;

// banner.transitions_type
public enum e_MoveType { WebView = 1, Client = 2, WebSite = 3 }

public class NGUIBannerItem : MonoBehaviour
{
    public MasterBannerData.s_Banner m_Banner; //バナーパラメータ
    private SocialHelper socialHelper;

    void Awake()
    {
        socialHelper = SingleObject<SocialHelper>.instance;
    }

    void BannerCallBack()
    {
        switch ( (e_MoveType)m_Banner.transitions_type )
        {
            case e_MoveType.WebView: // 1: webview
                string url = m_Banner.link_url;
                // A leading slash is stripped before the query is appended. For example, "/news"
                // with view_user_id 42 becomes "news?id=42".
                if ( url.StartsWith( "/" ) )
                {
                    url = url.Remove( 0, 1 );
                }
                socialHelper.m_ShowWebView( string.Format( "{0}?id={1}", url, socialHelper.m_SocialUserData.view_user_id ), null, e_WebViewOption.None );
                break;

            case e_MoveType.Client: // 2: htmlのキーを送って、シーン遷移をさせる
                DebugManager.G_SetDebugWarning( m_Banner.link_url );
                // link_url must exactly match an e_Scene member name, or Enum.Parse throws.
                // Element 3 of the scene list receives the m_SceneEnd message with that scene.
                SingleObject<SceneManager>.instance.m_SceneList[ 3 ].SendMessage( "m_SceneEnd", (e_Scene)Enum.Parse( typeof( e_Scene ), m_Banner.link_url ) );
                break;

            case e_MoveType.WebSite: // 3: ウェブサイト 
                Application.OpenURL( m_Banner.link_url );
                break;
        }
    }
}
