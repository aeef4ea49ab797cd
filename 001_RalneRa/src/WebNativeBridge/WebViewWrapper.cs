/*
 * Runs JavaScript in the wrapped WebView by loading a javascript: URL.
 */
using Android.Webkit;
using Shared.Exceptions;
using Shared.NativeInterfaces;

namespace RalneRa.WebNativeBridge
{
    public class WebViewWrapper : IWebViewWrapper
    {
        readonly WebView webView;

        public WebViewWrapper(WebView webView)
        {
            this.webView = webView;
        }

        public void EvalJavaScript(string script)
        {
            if (webView == null)
            {
                throw new AppException("EvalJavaScript cannot run as there is no existing WebView yet.");
            }

            // WebView calls must run on the UI thread, while callers may be on background threads.
            ActivityHandler.MainActivity.RunOnUiThread(() => webView.LoadUrl("javascript:" + script));
        }
    }
}
