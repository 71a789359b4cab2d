// Stand-in for the Valtatra WebView plug-in: WebViewBehavior, a native web view that keeps its state only.
global using WebviewOpenHandler = Valtatra.WebView.WebviewOpenHandler;
using UnityEngine;

namespace Valtatra.WebView
{
    public delegate void WebviewOpenHandler(string url);

    public class WebViewBehavior : MonoBehaviour
    {
        public string Url { get; private set; }
        public bool Visible { get; private set; }
        public IWebViewCallback Callback { get; private set; }
        public WebviewOpenHandler CustomCallback { get; private set; }
        public int[] Margins { get; private set; } = new int[4];

        public void LoadURL(string url)
        {
            Url = url;
        }

        public void setCallback(IWebViewCallback callback)
        {
            Callback = callback;
        }

        public void setCustomCallback(WebviewOpenHandler callback)
        {
            CustomCallback = callback;
        }

        public void SetMargins(int left, int top, int right, int bottom)
        {
            Margins = new int[] { left, top, right, bottom };
        }

        public void SetVisibility(bool visible)
        {
            Visible = visible;
        }
    }
}
