// Stand-in for Android.Webkit: a WebView that prints each page it loads and each script the app
// evaluates in it, one line each, and hands the page's navigations to its client.
using System;
using Android.Content;

namespace Android.Webkit
{
    public enum ForceDarkMode
    {
        Off = 0,
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool DomStorageEnabled { get; set; }
        public bool AllowFileAccessFromFileURLs { get; set; }
        public bool AllowUniversalAccessFromFileURLs { get; set; }
        public bool MediaPlaybackRequiresUserGesture { get; set; } = true;
        public ForceDarkMode ForceDark { get; set; }
    }

    public interface IWebResourceRequest
    {
        Android.Net.Uri Url { get; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            return false;
        }

        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            return ShouldOverrideUrlLoading(view, request.Url.ToString());
        }
    }

    public class WebView : Android.Views.View
    {
        private WebViewClient client;

        public WebView(Context context) : base(context)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        /// <summary>
        /// Raised with each script the app evaluates in the page.
        /// </summary>
        internal event Action<string> ScriptEvaluated;

        public void SetWebViewClient(WebViewClient client)
        {
            this.client = client;
        }

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            Console.WriteLine("page: " + baseUrl + " (" + data.Length + " characters of " + mimeType + ")");
        }

        public void LoadUrl(string url)
        {
            var script = url.StartsWith("javascript:") ? url.Substring("javascript:".Length) : null;
            Console.WriteLine((script != null ? "js: " + script : "page: " + url).Replace("\n", "\\n"));
            if (script != null)
                ScriptEvaluated?.Invoke(script);
        }

        /// <summary>
        /// The stand-in page runs no timers or media, so there is nothing to pause or resume.
        /// </summary>
        public void OnPause()
        {
        }

        public void OnResume()
        {
        }

        /// <summary>
        /// The page navigates to url, as a link or script of its own would; true when the client
        /// took it over.
        /// </summary>
        internal bool Navigate(string url)
        {
            return client != null && client.ShouldOverrideUrlLoading(this, new WebResourceRequest(Android.Net.Uri.Parse(url)));
        }

        private class WebResourceRequest : IWebResourceRequest
        {
            public WebResourceRequest(Android.Net.Uri url)
            {
                Url = url;
            }

            public Android.Net.Uri Url { get; private set; }
        }
    }
}
