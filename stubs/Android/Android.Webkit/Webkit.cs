// Stands in for android.webkit.WebView: a page view that fetches the URL it is given (over the host's network) and keeps it; no rendering.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
        public virtual void OnPageFinished(WebView view, string url) { }
    }

    public class WebView : ViewGroup
    {
        WebViewClient client;
        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }
        /// <summary>The text of the page last loaded (HTML), or the error it gave.</summary>
        public string PageContent { get; private set; }
        public void SetWebViewClient(WebViewClient client) => this.client = client;

        /// <summary>Loads the page on a worker and tells the client on the UI thread when it is done (or lets the client take the URL over).</summary>
        public void LoadUrl(string url)
        {
            if (client != null && Url != null && client.ShouldOverrideUrlLoading(this, url)) return;
            Url = url;
            PageContent = null;
            System.Threading.Tasks.Task.Run(async () =>
            {
                string content;
                try { using var http = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(30) }; content = await http.GetStringAsync(url); }
                catch (Exception e) { content = "net::ERR " + e.Message; }
                Post(() => { if (Url != url) return; PageContent = content; client?.OnPageFinished(this, url); });
            });
        }
        public void ClearView() => PageContent = "";
    }
}
