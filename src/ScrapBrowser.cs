using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;

namespace Obsalin
{
    /// <summary>The program's browser: WebView2 that blocks filtered URLs and hands back the loaded document's HTML.</summary>
    public class ScrapBrowser : WebView2
    {
        /// <summary>Blocks each request whose URL matches one of <paramref name="urls"/>, where * matches any text.</summary>
        public void InitFilterUrl(string[] urls, CoreWebView2WebResourceContext context)
        {
            foreach (var url in urls.Select(u => u.Trim()).Where(u => u != ""))
            {
                CoreWebView2.AddWebResourceRequestedFilter(url, context);
            }
            CoreWebView2.WebResourceRequested += (s, e) => e.Response = CoreWebView2.Environment.CreateWebResourceResponse(null, 403, "Blocked", "");
        }

        /// <summary>Loads <paramref name="url"/> and gives back the document's HTML.</summary>
        public async Task<string> GetHtmlAsync(string url)
        {
            var loaded = new TaskCompletionSource<CoreWebView2NavigationCompletedEventArgs>();
            EventHandler<CoreWebView2NavigationCompletedEventArgs> completed = (s, e) => loaded.TrySetResult(e);
            CoreWebView2.NavigationCompleted += completed;
            CoreWebView2.Navigate(url);
            var result = await loaded.Task;
            CoreWebView2.NavigationCompleted -= completed;
            if (!result.IsSuccess) throw new WebException($"HTTP {result.HttpStatusCode}");
            return JsonConvert.DeserializeObject<string>(await ExecuteScriptAsync("document.documentElement.outerHTML"));
        }
    }
}
