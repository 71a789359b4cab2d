using UnityEngine;

namespace Valtatra.WebView
{
	// WebViewの状態変化を通知するインターフェース
	public interface IWebViewCallback
	{
		// WebViewでページの読み込みが始まった時
		void onLoadStart(string url);

		// WebViewでページの読み込みが終わった時
		void onLoadFinish(string url);

		// WebViewでページの読み込みに失敗した時
		void onLoadFail(string url);
	}
}
