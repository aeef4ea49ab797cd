/*
 * Intercepts page navigations in the WebView: URLs the bridge recognises as method calls go to the
 * bridge on a background thread, and every navigation is cancelled.
 */
using Android.Webkit;
using Shared.Bridge;
using System.Threading.Tasks;

namespace RalneRa.WebNativeBridge
{
    // Used to intercept method calls from javascript.
    class HybridWebViewClient : WebViewClient
    {
        readonly Bridge bridge;

        public HybridWebViewClient(Bridge bridge)
        {
            this.bridge = bridge;
        }

        // For API older than 24.
        public override bool ShouldOverrideUrlLoading(WebView webView, string url)
        {
            return HandleMethodCalls(url);
        }

        // For API 24 and newer.
        public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            return HandleMethodCalls(request.Url.ToString());
        }

        bool HandleMethodCalls(string url)
        {
            if (bridge.UrlIsMethodCall(url))
            {
                Task.Run(() =>
                {
                    bridge.HandleMethodCallRequest(url);
                });
            }

            // Returning true cancels the load in every case, so the WebView never leaves its
            // current page.
            return true;
        }
    }
}
