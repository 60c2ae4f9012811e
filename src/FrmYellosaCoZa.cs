/*
 * Scrapes one category of the site at SiteUrl through the embedded WebView2 browser and turns its
 * listings into leads. BtnProses_Click resets the session, then awaits GetList, which walks the
 * listing pages and collects detail-page URLs into Session.Targets. Unless the run was stopped,
 * GetDetail then reads each target's schema.org name, telephone, address and email into
 * Result.Datas. The run's state lives in the shared AppSession: Targets with their IsDone flags,
 * and LastProcess, which both loops check as the stop signal. A timer and the settings dialog
 * write that session to session.json.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using ClosedXML.Excel;
using HtmlAgilityPack;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using Obsalin.Shared;
using Sunny.UI;
using HtmlDocument = HtmlAgilityPack.HtmlDocument;

namespace Obsalin
{
    public static class Cfg
    {
        /// <summary>AppSession.LastProcess of a run that the user stopped, which BtnContinue carries on.</summary>
        public const string keyLastProcesStop = "Stop";
    }

    /// <summary>What a run has read.</summary>
    public class RunResult
    {
        /// <summary>
        /// Leads read by GetDetail, which ExportToExcel writes out as a table.
        /// </summary>
        public List<Lead> Datas { get; set; }
        /// <summary>
        /// One entry per page that failed to load or parse, added by AddLog.
        /// </summary>
        public List<Log> Logs { get; set; }
    }

    public partial class FrmYellosaCoZa : FrmWithCallBack
    {
        /// <summary>Where SaveSession writes the session, for the start to restore.</summary>
        public static readonly string SessionFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "session.json");

        /// <summary>The site whose category listings are read, from the program's .config.</summary>
        public static string SiteUrl = ConfigurationManager.AppSettings["SiteUrl"];

        /// <summary>
        /// Source of the random pause lengths that Wait puts between requests.
        /// </summary>
        private readonly Random random = new Random();
        /// <summary>
        /// Holds lists taken from the session, which SaveSession hands back through SetData before
        /// writing the file.
        /// </summary>
        private readonly RunResult Result;

        public AppSession Session { get; }

        public FrmYellosaCoZa(AppSession session)
        {
            InitializeComponent();
            Session = session;
            // Starting from the session's lists lets a restored session show its earlier leads and
            // enables Export when there are any.
            Result = new RunResult { Datas = session.Results, Logs = session.Logs };
            // A session saved during a run is restored with no run going.
            Session.IsProcessing = false;

            App.TranslateForms.Add(this);
            TranslateForm();

            Category.Text = Session.Category;
            LimitResults.Value = Session.TargetLimit;
            BtnContinue.Visible = Session.LastProcess == Cfg.keyLastProcesStop;
            BtnExportToExcel.Visible = Result.Datas.Count > 0;
        }

        public void TranslateForm()
        {
            var tr = BaseConfig<TranslationText>.Current;
            LblCategory.Text = tr.Category;
            LblLimitResults.Text = tr.LimitResults;
            LblSaveToList.Text = tr.SaveToList;
            BtnAddList.Text = tr.AddList;
            BtnRefreshList.Text = tr.RefreshList;
            BtnOtherOptions.Text = tr.OtherOptions;
            BtnActions.Text = tr.Actions;
            BtnProses.Text = tr.Start;
            BtnContinue.Text = tr.Continue;
            BtnExportToExcel.Text = tr.ExportToExcel;
            Waiting.Text = tr.Loading;
        }

        public void SaveSession(bool showMessage)
        {
            Session.SetData(Result.Datas, Result.Logs);
            File.WriteAllText(SessionFile, JsonConvert.SerializeObject(Session, Formatting.Indented));
            if (showMessage) App.Debug("Session saved in " + SessionFile, "Save");
        }

        private async void FrmYellosaCoZa_Load(object sender, EventArgs e)
        {
            await Browser.EnsureCoreWebView2Async();
        }

        private void Browser_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            // Each navigation shows the animated waiting label until NavigationCompleted hides it
            // again.
            Browser.CoreWebView2.NavigationStarting += (s, a) =>
            {
                Waiting.Visible = true;
                TimerWaiting.Start();
            };
            Browser.CoreWebView2.NavigationCompleted += (s, a) => HideWaitingIndicator();
            ApplyFilterUrls();
        }

        private void TimerWaiting_Tick(object sender, EventArgs e)
        {
            // Adds one dot per tick and starts over after three, so with "Loading" the label runs
            // "Loading.", "Loading..", "Loading...", then "Loading".
            Waiting.Text = Waiting.Text.EndsWith("...") ? BaseConfig<TranslationText>.Current.Loading : Waiting.Text + ".";
        }

        private void timerSaveSetting_Tick(object sender, EventArgs e)
        {
            // Periodic autosave that shows no message.
            SaveSession(false);
        }

        private void BtnOtherOptions_Click(object sender, EventArgs e)
        {
            using (var frm = new FrmYellosaCoZaSetting(Session))
            {
                if (frm.ShowDialog(this) == DialogResult.OK) SaveSession(true);
            }
        }

        private void BtnContinue_Click(object sender, EventArgs e)
        {
            RefreshControlStates();
        }

        private async void BtnProses_Click(object sender, EventArgs e)
        {
            // A press during a run acts as stop instead of starting a new run.
            if (Session.IsProcessing)
            {
                // The run sees the key after the page it is on, then ends.
                Session.LastProcess = Cfg.keyLastProcesStop;
                BtnProses.Enabled = false;
                return;
            }

            // A fresh run discards all targets, ids, counters, leads and logs, including what a
            // stopped run had left for Continue.
            Session.Page = 1;
            Session.ScrollKe = 1;
            Session.Targets.Clear();
            Session.ListIds.Clear();
            Session.ListIdsStr.Clear();
            Session.JmlInsert = Session.JmlUpdate = Session.JmlIgnored = 0;
            Result.Datas.Clear();
            Result.Logs.Clear();
            Session.Category = Category.Text;
            Session.TargetLimit = (int)LimitResults.Value;
            BtnContinue.Visible = false;
            LockUiForRun();

            // GetList also returns when stopped, and only then does the run end here. GetDetail is
            // async void, so it is not awaited and calls EndRun itself.
            await GetList();
            if (Session.LastProcess == Cfg.keyLastProcesStop) EndRun();
            else GetDetail();
        }

        /// <summary>Collects the detail pages of the category's listing, page after page, up to the target limit.</summary>
        private async Task GetList()
        {
            Session.LastProcess = nameof(GetList);
            // The category text is appended to SiteUrl with no separator added.
            var url = SiteUrl + Session.Category;
            // The loop also ends when a page has no next link, when the target limit is reached,
            // or when a page fails to load.
            while (Session.LastProcess != Cfg.keyLastProcesStop)
            {
                HtmlDocument page;
                try
                {
                    page = await LoadPage(url);
                }
                catch (Exception ex)
                {
                    // A failed page ends the listing, but the targets already collected still go
                    // on to GetDetail.
                    AddLog(url, ex);
                    break;
                }
                // SelectNodes returns null when nothing matches, so a page with no links adds
                // nothing.
                foreach (var link in page.DocumentNode.SelectNodes("//a[@itemprop='url']") ?? Enumerable.Empty<HtmlNode>())
                {
                    var target = LinkUrl(url, link);
                    // ListIds drops a URL seen on an earlier page, and links past the limit are
                    // skipped. With a limit of 50, 30 targets and 25 new links, only the first 20
                    // are added.
                    if (Session.Targets.Count < Session.TargetLimit && !Session.ListIds.Contains(target))
                    {
                        Session.ListIds.Add(target);
                        Session.Targets.Add(new LeadTarget { Url = target });
                    }
                }
                // The pause comes after every page, the last one included.
                await Wait(Session.Config.IntervalListMin, Session.Config.IntervalListMax);

                var next = page.DocumentNode.SelectSingleNode("//a[@rel='next']");
                if (next == null || Session.Targets.Count >= Session.TargetLimit) break;
                // A relative href is resolved against the current page's URL.
                url = LinkUrl(url, next);
                Session.Page++;
                await Wait(Session.Config.IntervalNextPageMin, Session.Config.IntervalNextPageMax);
            }
        }

        /// <summary>Reads the lead of each target not read yet.</summary>
        private async void GetDetail()
        {
            Session.LastProcess = nameof(GetDetail);
            // The bar starts at the targets already done, and only the rest are loaded, so a
            // continued run resumes where it stopped.
            Progres.Maximum = Session.Targets.Count;
            Progres.Value = Session.Targets.Count(t => t.IsDone);
            var todo = Session.Targets.Where(t => !t.IsDone).ToList();
            foreach (var target in todo)
            {
                // There is no pause before the first target. The stop check comes after the pause,
                // so a stop takes effect once it ends.
                if (target != todo[0]) await Wait(Session.Config.IntervalDetailMin, Session.Config.IntervalDetailMax);
                if (Session.LastProcess == Cfg.keyLastProcesStop) break;
                try
                {
                    var page = (await LoadPage(target.Url)).DocumentNode;
                    var lead = new Lead
                    {
                        Name = ItemText(page, "name"),
                        Phone = ItemText(page, "telephone"),
                        Address = ItemText(page, "address"),
                        Email = ItemText(page, "email"),
                        Url = target.Url
                    };
                    // With IsSaveOnlyHasPhone set, a lead whose phone is missing or empty is read
                    // but not kept.
                    if (!Session.Config.IsSaveOnlyHasPhone || !string.IsNullOrEmpty(lead.Phone)) Result.Datas.Add(lead);
                }
                catch (Exception ex)
                {
                    AddLog(target.Url, ex);
                }
                // A target is marked done even when it failed, so a continued run does not retry
                // it.
                target.IsDone = true;
                IncrementProgress();
            }
            EndRun();
        }

        /// <summary>Ends a run; a stopped one keeps its key so that BtnContinue can carry it on.</summary>
        private void EndRun()
        {
            // A finished run clears LastProcess, while a stopped run keeps the key that shows
            // BtnContinue.
            if (Session.LastProcess != Cfg.keyLastProcesStop) Session.LastProcess = "";
            ResetUiAfterRun();
            BtnContinue.Visible = Session.LastProcess == Cfg.keyLastProcesStop;
        }

        private async Task<HtmlDocument> LoadPage(string url)
        {
            var page = new HtmlDocument();
            page.LoadHtml(await Browser.GetHtmlAsync(url));
            return page;
        }

        private static string LinkUrl(string pageUrl, HtmlNode link)
        {
            // For a page URL ending in "/list/" and href "page2", this gives the same URL ending
            // in "/list/page2". A missing href yields the page URL itself.
            return new Uri(new Uri(pageUrl), link.GetAttributeValue("href", "")).AbsoluteUri;
        }

        /// <summary>The text of the page's element marked with the schema.org property <paramref name="name"/>.</summary>
        private static string ItemText(HtmlNode page, string name)
        {
            // Takes the first element anywhere in the page that carries this itemprop.
            var node = page.SelectSingleNode($"//*[@itemprop='{name}']");
            // Returns null when the property is absent; otherwise the text is entity-decoded and
            // trimmed.
            return node == null ? null : HtmlEntity.DeEntitize(node.InnerText).Trim();
        }

        /// <summary>Waits a whole number of seconds drawn between min and max.</summary>
        private Task Wait(int min, int max)
        {
            // Random.Next excludes its upper bound, hence max + 1. With min 2 and max 5, the delay
            // is 2, 3, 4 or 5 seconds, for example 3000 ms.
            return Task.Delay(random.Next(min, max + 1) * 1000);
        }

        private void AddLog(string url, Exception ex)
        {
            // The message puts the failing URL before the exception text.
            var log = new Log { Date = DateTime.Now, Message = $"{url}: {ex.Message}" };
            Result.Logs.Add(log);
            App.Debug(log.Message, "Log");
        }

        private void BtnExportToExcel_Click(object sender, EventArgs e)
        {
            using (var dialog = new SaveFileDialog { Filter = "Excel|*.xlsx", FileName = "leads.xlsx" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK) ExportToExcel(dialog.FileName);
            }
        }

        private void ExportToExcel(string path)
        {
            using (var book = new XLWorkbook())
            {
                // InsertTable writes a header row from Lead's property names at A1, then one row
                // per lead.
                book.Worksheets.Add("Leads").Cell(1, 1).InsertTable(Result.Datas);
                book.SaveAs(path);
            }
        }
    }
}
