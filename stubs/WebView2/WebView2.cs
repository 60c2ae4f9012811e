// Stand-in for the Microsoft.Web.WebView2 package, whose browser runs on Windows alone (it needs the Edge
// runtime); the build takes it on other systems. It has the package's names and signatures for the members
// this program calls. It loads a document over http: or file: and renders none of it, raises the navigation
// events, hands a request whose URL matches an added filter to the WebResourceRequested handlers (a response
// they set is used instead of loading), and answers one script: reading the loaded document's HTML.
// It runs no JavaScript.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;

namespace Microsoft.Web.WebView2.Core
{
    public enum CoreWebView2WebResourceContext { All }

    public class CoreWebView2Environment
    {
        public CoreWebView2WebResourceResponse CreateWebResourceResponse(Stream Content, int StatusCode, string ReasonPhrase, string Headers)
        {
            return new CoreWebView2WebResourceResponse { Content = Content, StatusCode = StatusCode };
        }
    }

    public class CoreWebView2WebResourceResponse
    {
        public Stream Content { get; set; }
        public int StatusCode { get; set; }
    }

    public class CoreWebView2WebResourceRequestedEventArgs : EventArgs
    {
        public CoreWebView2WebResourceResponse Response { get; set; }
    }

    public class CoreWebView2NavigationStartingEventArgs : EventArgs { }

    public class CoreWebView2NavigationCompletedEventArgs : EventArgs
    {
        internal CoreWebView2NavigationCompletedEventArgs(int status) { HttpStatusCode = status; }
        public bool IsSuccess => HttpStatusCode >= 200 && HttpStatusCode < 300;
        public int HttpStatusCode { get; }
    }

    public class CoreWebView2InitializationCompletedEventArgs : EventArgs { }

    public class CoreWebView2
    {
        private readonly List<Regex> filters = new List<Regex>();
        internal string Html = "";
        public CoreWebView2Environment Environment { get; } = new CoreWebView2Environment();
        public string Source { get; private set; } = "about:blank";
        public event EventHandler<CoreWebView2NavigationStartingEventArgs> NavigationStarting;
        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;
        public event EventHandler<CoreWebView2WebResourceRequestedEventArgs> WebResourceRequested;

        /// <summary>Only documents are loaded here, so every context takes them.</summary>
        public void AddWebResourceRequestedFilter(string uri, CoreWebView2WebResourceContext ResourceContext)
        {
            filters.Add(new Regex("^" + Regex.Escape(uri).Replace(@"\*", ".*") + "$", RegexOptions.IgnoreCase));
        }

        public async void Navigate(string uri)
        {
            var target = new Uri(uri);
            Source = target.AbsoluteUri;
            NavigationStarting?.Invoke(this, new CoreWebView2NavigationStartingEventArgs());
            var request = new CoreWebView2WebResourceRequestedEventArgs();
            if (filters.Any(f => f.IsMatch(Source))) WebResourceRequested?.Invoke(this, request);
            var status = 200;
            Html = "";
            try
            {
                if (request.Response != null)
                {
                    status = request.Response.StatusCode;
                    if (request.Response.Content != null) Html = new StreamReader(request.Response.Content).ReadToEnd();
                }
                else
                {
                    using (var client = new WebClient { Encoding = Encoding.UTF8 }) Html = await client.DownloadStringTaskAsync(target);
                }
            }
            catch (WebException ex)
            {
                status = (int?)(ex.Response as HttpWebResponse)?.StatusCode ?? 0;
            }
            NavigationCompleted?.Invoke(this, new CoreWebView2NavigationCompletedEventArgs(status));
        }

        public Task<string> ExecuteScriptAsync(string javaScript)
        {
            if (javaScript != "document.documentElement.outerHTML") throw new NotSupportedException("The WebView2 stand-in runs no JavaScript.");
            return Task.FromResult(JsonConvert.SerializeObject(Html));
        }
    }
}

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : Control
    {
        public CoreWebView2 CoreWebView2 { get; private set; }
        public event EventHandler<CoreWebView2InitializationCompletedEventArgs> CoreWebView2InitializationCompleted;

        public Task EnsureCoreWebView2Async(CoreWebView2Environment environment = null)
        {
            if (CoreWebView2 == null)
            {
                CoreWebView2 = new CoreWebView2();
                CoreWebView2.NavigationCompleted += (s, e) => Invalidate();
                CoreWebView2InitializationCompleted?.Invoke(this, new CoreWebView2InitializationCompletedEventArgs());
            }
            return Task.CompletedTask;
        }

        public Task<string> ExecuteScriptAsync(string javaScript) => CoreWebView2.ExecuteScriptAsync(javaScript);

        /// <summary>Shows the address and the source of the loaded document, as no page is rendered.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (CoreWebView2 != null) e.Graphics.DrawString(CoreWebView2.Source + "\n\n" + CoreWebView2.Html, Font, SystemBrushes.ControlText, 8, 8);
        }
    }
}
