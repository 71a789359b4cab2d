/*
 * Handles page-load events from the web view: special URLs under the web root and load failures
 * close the manager.
 */
using UnityEngine;
using Valtatra.WebView;

internal class WebViewCallback : IWebViewCallback
{
	private WebViewManager m_Manager;

	public WebViewCallback (WebViewManager _master)
	{
		m_Manager = _master;
	}

	public void onLoadStart (string url)
	{
		// A URL containing the official or platform path opens the matching screen instead of the
		// page.
		if ( url.IndexOf(SocialHelper.g_WebRoot + "webview/official") != -1 )
		{
			SocialHelper.m_ShowOfficialWebSite();
			m_Manager.Close();
		}
		
		if ( url.IndexOf(SocialHelper.g_WebRoot + "webview/platform") != -1 )
		{
			SocialHelper.m_ShowApplicationPlatform();
			m_Manager.Close();
		}
	}

	public void onLoadFinish (string url)
	{
	}

	public void onLoadFail (string url)
	{
		// On failure shows a dialog with a fixed message and closes the view.
		SingleObject<SceneManager>.instance.m_SetDialogWindow(string.Empty, "連線失敗");
		m_Manager.Close();
	}
}
