// Stand-in for the Android platform (Android.Webkit): not a rebuilt Android, just enough for Sellatix's Droid code to run.
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Webkit
{
    public enum ClientError
    {
        Unknown = -1,
        HostLookup = -2,
        Connect = -6,
        Timeout = -8,
    }

    /// <summary>Told when a page of its web view starts, fails and finishes loading.</summary>
    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageStarted(WebView view, string url, Graphics.Bitmap favicon)
        {
        }

        public virtual void OnPageFinished(WebView view, string url)
        {
        }

        public virtual void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl)
        {
        }
    }

    /// <summary>
    /// A web view: LoadUrl fetches an http(s) page with a GET in the background, LoadDataWithBaseURL takes the
    /// given HTML; the client hears OnPageFinished on the main thread, preceded by OnReceivedError when the page
    /// could not be fetched. Subresources (images, scripts) are not fetched.
    /// </summary>
    public class WebView : ViewGroup
    {
        WebViewClient client = new WebViewClient();
        int load;

        public WebView(Context context) : base(context)
        {
        }

        /// <summary>The address of the page shown (or being loaded).</summary>
        public string Url { get; private set; }

        /// <summary>The HTML of the page shown, once loaded.</summary>
        public string Data { get; private set; }

        public void SetWebViewClient(WebViewClient client) => this.client = client ?? new WebViewClient();

        public void LoadUrl(string url)
        {
            int current = ++load;
            Url = url;
            client.OnPageStarted(this, url, null);
            if (!url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                Finish(current, url, null, null);
                return;
            }
            Task.Run(async () =>
            {
                try
                {
                    // Any answer is a page, as on a phone (an error status shows the server's error page).
                    using (var response = await Network.Client.GetAsync(url).ConfigureAwait(false))
                        Finish(current, url, await response.Content.ReadAsStringAsync().ConfigureAwait(false), null);
                }
                catch (Exception ex)
                {
                    Finish(current, url, null, ex);
                }
            });
        }

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            int current = ++load;
            Url = baseUrl;
            client.OnPageStarted(this, baseUrl, null);
            Finish(current, baseUrl, data, null);
        }

        void Finish(int current, string url, string html, Exception error)
        {
            Looper.Post(() =>
            {
                if (current != load)
                    return;
                if (error != null)
                {
                    var code = error is TaskCanceledException ? ClientError.Timeout
                        : error.InnerException is System.Net.Sockets.SocketException socket && socket.SocketErrorCode == System.Net.Sockets.SocketError.HostNotFound ? ClientError.HostLookup
                        : error is System.Net.Http.HttpRequestException ? ClientError.Connect
                        : ClientError.Unknown;
                    client.OnReceivedError(this, code, error.Message, url);
                }
                else
                {
                    Data = html;
                }
                client.OnPageFinished(this, url);
            }, TimeSpan.Zero);
        }
    }
}
