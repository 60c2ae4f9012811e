/*
 * Exercises the main window end to end against pages served over HTTP from stubs/site. The class
 * fixture is created once and shared by every test in MainWindowTests. It starts Python's
 * http.server on a free loopback port, points FrmYellosaCoZa.SiteUrl at it, and kills the server
 * at the end. Each test opens the window on a session from Program.CreateSession, sets controls,
 * presses buttons and then checks the session, the controls or the exported workbook. All tests
 * share one session file, so each test that needs a fresh session deletes that file first.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using ClosedXML.Excel;
using Obsalin.Shared;
using Xunit;

namespace Obsalin.Tests
{
    /// <summary>Serves the stand-in site in stubs/site on 127.0.0.1, as the README's start command does.</summary>
    public sealed class StandInSite : IDisposable
    {
        /// <summary>
        /// Goes four folders up from the test output folder, so it reaches stubs/site only when the
        /// output lies four levels below the folder that holds stubs.
        /// </summary>
        public static readonly string Folder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/site"));
        private readonly Process server;

        public StandInSite()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // Redirecting stderr requires UseShellExecute to be off. http.server writes its
            // request log to stderr, and reading it into the empty handler keeps the pipe from
            // filling.
            server = Process.Start(new ProcessStartInfo("python3", $"-m http.server {port} --bind 127.0.0.1 --directory \"{Folder}\"") { UseShellExecute = false, RedirectStandardError = true });
            server.ErrorDataReceived += (s, e) => { };
            server.BeginErrorReadLine();
            FrmYellosaCoZa.SiteUrl = $"http://127.0.0.1:{port}/";
            // The condition turns true once a TCP connection to the port is accepted; a refused
            // connection throws SocketException and counts as false.
            Ui.WaitFor(() => { try { new TcpClient("127.0.0.1", port).Close(); return true; } catch (SocketException) { return false; } });
        }

        public void Dispose()
        {
            // Ends the python3 process after the last test of the class.
            server.Kill();
        }
    }

    public class MainWindowTests : IClassFixture<StandInSite>
    {
        private const string Category = "IT_Software_and_support/Software_Development_1";

        /// <summary>The main window as Program.Main builds it, on the saved session or a new one.</summary>
        private static FrmYellosaCoZa Start(Action<AppSession> change = null)
        {
            // Reads the saved session file when it exists, so a test that needs a fresh session
            // deletes the file before calling Start.
            var session = Program.CreateSession();
            change?.Invoke(session);
            var window = Ui.Show(new FrmYellosaCoZa(session));
            Ui.WaitFor(() => Ui.Get<ScrapBrowser>(window, "Browser").CoreWebView2 != null);
            return window;
        }

        private static FrmYellosaCoZa NewRun(int limit, bool onlyWithPhone = false, int detailSeconds = 0)
        {
            File.Delete(FrmYellosaCoZa.SessionFile);
            var window = Start(s =>
            {
                // Every interval bound is zero unless detailSeconds is given, which sets both ends
                // of the detail interval. Stop_then_continue passes 1 so that its Stop click lands
                // after a single lead.
                s.Config = new AppSettings { IntervalListMax = 0, IntervalListMin = 0, IntervalNextPageMin = 0, IntervalNextPageMax = 0, IntervalDetailMin = detailSeconds, IntervalDetailMax = detailSeconds, IsSaveOnlyHasPhone = onlyWithPhone };
            });
            Ui.Get<TextBox>(window, "Category").Text = Category;
            Ui.Get<NumericUpDown>(window, "LimitResults").Value = limit;
            Ui.Click(window, "BtnProses");
            return window;
        }

        private static string[] Names(FrmYellosaCoZa window)
        {
            return window.Session.Results.Select(l => l.Name).ToArray();
        }

        [Fact]
        public void The_start_restores_the_saved_session()
        {
            File.Delete(FrmYellosaCoZa.SessionFile);
            using (var window = Start(s =>
            {
                s.Category = "Plumbers";
                s.Config.IntervalDetailMax = 9;
                // With a stop recorded and one lead saved, the restored window is expected to show
                // both Continue and Export to Excel.
                s.LastProcess = Cfg.keyLastProcesStop;
                s.Results.Add(new Lead { Name = "Acme" });
            }))
            {
                window.SaveSession(false);
            }
            using (var window = Start())
            {
                Assert.Equal("Plumbers", Ui.Get<TextBox>(window, "Category").Text);
                Assert.Equal(9, window.Session.Config.IntervalDetailMax);
                Assert.Equal("Acme", window.Session.Results.Single().Name);
                Assert.True(Ui.Get<Button>(window, "BtnContinue").Visible);
                Assert.True(Ui.Get<Button>(window, "BtnExportToExcel").Visible);
            }
        }

        [Fact]
        public void A_filter_line_blocks_a_matching_request_and_the_waiting_indicator_shows_while_loading()
        {
            File.Delete(FrmYellosaCoZa.SessionFile);
            // The padded first line and the empty line check that spaces and blank lines in
            // FilterUrls still leave *delta-systems* matching; *nothing* matches no page requested
            // here.
            using (var window = Start(s => s.Config.FilterUrls = " *delta-systems* \r\n\r\n*nothing*"))
            {
                var browser = Ui.Get<ScrapBrowser>(window, "Browser");
                var waiting = Ui.Get<Label>(window, "Waiting");
                var blocked = browser.GetHtmlAsync(FrmYellosaCoZa.SiteUrl + "company/delta-systems.html");
                // Trace: the filter hands the request to the handler that sets a 403 response, so
                // NavigationCompleted reports IsSuccess false. GetHtmlAsync then throws
                // WebException "HTTP 403", which the faulted task wraps in an AggregateException.
                Ui.WaitFor(() => blocked.IsCompleted);
                Assert.Contains("403", blocked.Exception.InnerException.Message);

                var allowed = browser.GetHtmlAsync(FrmYellosaCoZa.SiteUrl + "company/acme-software.html");
                // Checked right after the call: Navigate raises NavigationStarting before its
                // download awaits, so the label is expected to be visible while the page is still
                // loading.
                Assert.True(waiting.Visible);
                Ui.WaitFor(() => allowed.IsCompleted);
                Assert.Contains("Acme Software", allowed.Result);
                Assert.False(waiting.Visible);
            }
        }

        [Fact]
        public void The_options_dialog_saves_into_the_session_that_the_window_saves()
        {
            File.Delete(FrmYellosaCoZa.SessionFile);
            using (var window = Start())
            using (var timer = new Timer { Interval = 50 })
            {
                // The dialog is filled in from this timer. A modal dialog runs its own message
                // loop, where timer ticks still arrive, while the click below is still in
                // progress.
                timer.Tick += (s, e) =>
                {
                    var dialog = Application.OpenForms.OfType<FrmYellosaCoZaSetting>().FirstOrDefault();
                    if (dialog == null || !dialog.Visible) return;
                    timer.Stop();
                    Ui.Get<TextBox>(dialog, "IntervalDetailMax").Text = "7";
                    Ui.Click(dialog, "btnOK");
                };
                timer.Start();
                Ui.Click(window, "BtnOtherOptions");
            }
            // Read back from the session file after the window is disposed, so the value must have
            // reached that file through OK and the window's save.
            Assert.Equal(7, Program.CreateSession().Config.IntervalDetailMax);
        }

        [Fact]
        public void A_run_reads_the_leads_up_to_the_limit_and_export_writes_a_row_for_each()
        {
            using (var window = NewRun(4))
            {
                Ui.WaitFor(() => !window.Session.IsProcessing);
                Assert.Equal(new[] { "Acme Software", "Bravo Code & Co", "Charlie Apps", "Delta Systems" }, Names(window));
                Assert.Null(window.Session.Results[3].Phone);
                Assert.Equal("+27 21 555 0101", window.Session.Results[0].Phone);
                Assert.Equal(2, window.Session.Page);
                Assert.Equal(4, Ui.Get<ProgressBar>(window, "Progres").Value);
                Assert.Equal("", window.Session.LastProcess);
                Assert.True(Ui.Get<Button>(window, "BtnExportToExcel").Visible);

                var file = Path.GetTempFileName() + ".xlsx";
                Ui.Call(window, "ExportToExcel", file);
                using (var book = new XLWorkbook(file))
                {
                    var sheet = book.Worksheet(1);
                    // Worked count: one row precedes the leads, so rows 2 to 5 hold the four leads
                    // and Charlie Apps, the third lead, sits in row 4.
                    Assert.Equal(5, sheet.LastRowUsed().RowNumber());
                    Assert.Equal("Charlie Apps", sheet.Cell(4, 1).GetString());
                }
            }
        }

        [Fact]
        public void Save_only_has_phone_drops_a_lead_and_a_broken_link_is_logged()
        {
            using (var window = NewRun(10, onlyWithPhone: true))
            {
                Ui.WaitFor(() => !window.Session.IsProcessing);
                // Delta Systems is dropped for lacking a phone, and the broken echo-digital link
                // yields the only log entry, yet its target is still marked done.
                Assert.Equal(new[] { "Acme Software", "Bravo Code & Co", "Charlie Apps" }, Names(window));
                Assert.Contains("echo-digital", window.Session.Logs.Single().Message);
                Assert.All(window.Session.Targets, t => Assert.True(t.IsDone));
            }
        }

        [Fact]
        public void Stop_then_continue_reads_each_lead_once()
        {
            using (var window = NewRun(10, detailSeconds: 1))
            {
                Ui.WaitFor(() => window.Session.Results.Count > 0);
                Ui.Click(window, "BtnProses");
                Ui.WaitFor(() => !window.Session.IsProcessing);
                Assert.Equal(Cfg.keyLastProcesStop, window.Session.LastProcess);
                Assert.Single(window.Session.Results);
                Assert.True(Ui.Get<Button>(window, "BtnContinue").Visible);

                Ui.Click(window, "BtnContinue");
                Ui.WaitFor(() => !window.Session.IsProcessing);
                // The list matches an uninterrupted run's, with Acme Software appearing once, so
                // leads read before the stop are not read again.
                Assert.Equal(new[] { "Acme Software", "Bravo Code & Co", "Charlie Apps", "Delta Systems" }, Names(window));
                Assert.Equal("", window.Session.LastProcess);
            }
        }
    }
}
