/*
 * Shows a web page over a backing layer, with each of the two optionally opened or closed alone.
 * Start creates the callback and adds the WebViewBehavior. Until then, Open and Close only toggle
 * the layer. Margins come from a scaled base margin plus a screen mask, recomputed only when the
 * screen size changes.
 */
using UnityEngine;
using Valtatra.WebView;


public class WebViewManager : MonoBehaviour
{
	public enum e_WebViewAngle
	{
		Width,
		Height,
	}

	private float WEBVIEW_WIDTH = 640;	// 原遊戲理想寬 640 px
	private float WEBVIEW_HEIGHT = 960; // 原遊戲理想高 960 px
	private int WEBVIEW_PADDING_WIDTH = 45;
	private int WEBVIEW_PADDING_TOP = 310;
	private int WEBVIEW_PADDING_BOTTOM = 300;
	private int TARGET_HEGHT = 1140;
	private float TARGET_RATE = 441;

	public Transform m_WebViewLayer;
	private WebViewCallback m_callback;
	private WebViewBehavior webview;

	private void Awake ()
	{
		m_WebViewLayer.gameObject.SetActiveRecursively(false);
	}

	private void Start ()
	{
		m_callback = new WebViewCallback (this);		// WebView 觸發 call back 使用設定
		webview = gameObject.AddComponent<WebViewBehavior>();
	}

	/// <summary>
	/// OpenWeb skips the layer and margins; OpenBoard skips the page load; None does both.
	/// </summary>
	public void Open (string _url, Valtatra.WebView.WebviewOpenHandler _callback = null, e_WebViewOption option = e_WebViewOption.None)
	{
		if ( option != e_WebViewOption.OpenWeb )
		{
			m_WebViewLayer.gameObject.SetActiveRecursively(true);
			SetMargins ();
		}
		
		if ( option != e_WebViewOption.OpenBoard && webview != null )
		{
			webview.LoadURL (_url);
			webview.SetVisibility (true);
			webview.setCallback (m_callback);
			webview.setCustomCallback (_callback);
		}
	}

	public void Close ()
	{
		m_WebViewLayer.gameObject.SetActiveRecursively(false);
		
		if ( webview != null )
		{
			webview.SetVisibility (false);
			// Loading about:blank clears the previous page from the hidden view.
			webview.LoadURL ("about:blank");
		}
	}
	
	/// <summary>
	/// CloseWeb keeps the layer open and CloseBoard keeps the page open; None closes both.
	/// </summary>
	public void CloseWithOption ( e_WebViewOption option = e_WebViewOption.None )
	{
		if ( option != e_WebViewOption.CloseWeb )
		{			// 兩項都關就是 "完全" 關閉
			m_WebViewLayer.gameObject.SetActiveRecursively(false);
		}
		
		if ( option != e_WebViewOption.CloseBoard &&  webview != null )
		{			// 兩項都關就是 "完全" 關閉
			webview.SetVisibility (false);
			webview.LoadURL ("about:blank");
		}
	}

	private float m_ScreenWidth, m_ScreenHeight;
	private int CutWidth, CutHeight;
	private void SetMargins ()
	{
		// Both fields start at 0, so the first call always computes; later calls return early
		// until the screen size changes.
		if ( m_ScreenWidth != UnityEngine.Screen.width || m_ScreenHeight != UnityEngine.Screen.height )
		{
			m_ScreenWidth = UnityEngine.Screen.width;
			m_ScreenHeight = UnityEngine.Screen.height;
		}
		else
		{
			return;
		}

		if ( webview != null )
		{
			// Base margins in left, top, right, bottom order; x and z are scaled by width, y and w
			// by height, and each gets the mask offset of its axis.
			Vector4 v4Margines = new Vector4(26f, 59f, 26f, 70f);
			Vector2 v2CutMask = ResolutionSwitch.Detail.m_GetScreenMask;
			webview.SetMargins (
				(int)(v2CutMask.x + ResolutionSwitch.Detail.m_GetScreenPixel(v4Margines.x, ResolutionSwitch.DisplayDetail.e_ScreenAngle.Width))		// 左
				, (int)(v2CutMask.y + ResolutionSwitch.Detail.m_GetScreenPixel(v4Margines.y, ResolutionSwitch.DisplayDetail.e_ScreenAngle.Height))		// 上
				, (int)(v2CutMask.x + ResolutionSwitch.Detail.m_GetScreenPixel(v4Margines.z, ResolutionSwitch.DisplayDetail.e_ScreenAngle.Width))		// 右
				, (int)(v2CutMask.y + ResolutionSwitch.Detail.m_GetScreenPixel(v4Margines.w, ResolutionSwitch.DisplayDetail.e_ScreenAngle.Height))		// 下
				);
		}
	}

	private float m_GetPixelRate
	{
		// For example, a 326 dpi screen gives about 0.739.
		get { return Screen.dpi / TARGET_RATE; }
	}

	private int m_GetPixelLength
	{
		// For example, a screen 1136 pixels high gives -4.
		get { return Screen.height - TARGET_HEGHT; }
	}
}
