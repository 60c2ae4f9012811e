using System.Drawing;
using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin
{
    public partial class FrmYellosaCoZa
    {
        private UILabel LblCategory, LblLimitResults, LblSaveToList, Waiting;
        private UITextBox Category;
        private NumericUpDown LimitResults;
        private UIComboBox SaveToList;
        private UISymbolButton BtnAddList, BtnRefreshList, BtnOtherOptions, BtnActions, BtnProses, BtnContinue, BtnExportToExcel;
        private ProgressBar Progres;
        private Timer TimerWaiting, timerSaveSetting, timerSaveToDb;
        private ScrapBrowser Browser;

        private void InitializeComponent()
        {
            var top = new Panel { Dock = DockStyle.Top, Height = 76 };
            LblCategory = new UILabel { Bounds = new Rectangle(8, 11, 70, 23) };
            Category = new UITextBox { Bounds = new Rectangle(80, 8, 320, 23) };
            LblLimitResults = new UILabel { Bounds = new Rectangle(410, 11, 90, 23) };
            LimitResults = new NumericUpDown { Bounds = new Rectangle(500, 8, 70, 23), Minimum = 1, Maximum = 10000 };
            LblSaveToList = new UILabel { Bounds = new Rectangle(580, 11, 80, 23) };
            SaveToList = new UIComboBox { Bounds = new Rectangle(660, 8, 150, 23) };
            BtnAddList = new UISymbolButton { Bounds = new Rectangle(815, 6, 80, 27) };
            BtnRefreshList = new UISymbolButton { Bounds = new Rectangle(900, 6, 80, 27) };
            BtnProses = new UISymbolButton { Bounds = new Rectangle(8, 40, 100, 28) };
            BtnContinue = new UISymbolButton { Bounds = new Rectangle(113, 40, 100, 28), Visible = false };
            BtnOtherOptions = new UISymbolButton { Bounds = new Rectangle(218, 40, 110, 28) };
            BtnActions = new UISymbolButton { Bounds = new Rectangle(333, 40, 90, 28) };
            BtnExportToExcel = new UISymbolButton { Bounds = new Rectangle(428, 40, 130, 28), Visible = false };
            Progres = new ProgressBar { Bounds = new Rectangle(570, 44, 250, 20), Visible = false };
            Waiting = new UILabel { Bounds = new Rectangle(830, 44, 150, 23), Visible = false };
            Browser = new ScrapBrowser { Dock = DockStyle.Fill, BackColor = Color.White };
            TimerWaiting = new Timer { Interval = 500 };
            timerSaveSetting = new Timer { Interval = 30000 };
            timerSaveToDb = new Timer { Interval = 30000 };
            top.Controls.AddRange(new Control[] { LblCategory, Category, LblLimitResults, LimitResults, LblSaveToList, SaveToList, BtnAddList, BtnRefreshList, BtnProses, BtnContinue, BtnOtherOptions, BtnActions, BtnExportToExcel, Progres, Waiting });
            Controls.AddRange(new Control[] { Browser, top });
            ClientSize = new Size(1000, 650);
            Text = "Yellosa leads";
            Load += FrmYellosaCoZa_Load;
            Browser.CoreWebView2InitializationCompleted += Browser_CoreWebView2InitializationCompleted;
            BtnProses.Click += BtnProses_Click;
            BtnContinue.Click += BtnContinue_Click;
            BtnOtherOptions.Click += BtnOtherOptions_Click;
            BtnExportToExcel.Click += BtnExportToExcel_Click;
            TimerWaiting.Tick += TimerWaiting_Tick;
            timerSaveSetting.Tick += timerSaveSetting_Tick;
        }
    }
}
