using System.Drawing;
using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin
{
    public partial class FrmYellosaCoZaSetting : UIEditForm
    {
        private void InitializeComponent()
        {
            Tab1 = new UITabControl { Dock = DockStyle.Fill };
            TabOptions = new TabPage();
            TabFilters = new TabPage();
            LblLogin = new UILabel { Bounds = new Rectangle(10, 10, 300, 23), Font = new Font(Font, FontStyle.Bold) };
            LblUsername = new UILabel { Bounds = new Rectangle(20, 40, 120, 23) };
            Username = new UITextBox { Bounds = new Rectangle(150, 40, 200, 23) };
            LblPassword = new UILabel { Bounds = new Rectangle(20, 70, 120, 23) };
            Password = new UITextBox { Bounds = new Rectangle(150, 70, 200, 23), UseSystemPasswordChar = true };
            LblOptions = new UILabel { Bounds = new Rectangle(10, 105, 300, 23), Font = LblLogin.Font };
            LblPhoneFormat = new UILabel { Bounds = new Rectangle(20, 135, 120, 23), Text = "Phone format" };
            PhoneFormat = new UIComboBox { Bounds = new Rectangle(150, 135, 120, 23) };
            PhoneFormat.Items.AddRange(new object[] { "+62", "(0)" });
            LblFilterPhoneInitial = new UILabel { Bounds = new Rectangle(20, 165, 120, 23), Text = "Phone initials" };
            FilterPhoneInitial = new UITextBox { Bounds = new Rectangle(150, 165, 120, 23) };
            FilterPhoneInitialInfo = new UILabel { Bounds = new Rectangle(290, 135, 260, 80) };
            IsSaveOnlyHasPhone = new UICheckBox { Bounds = new Rectangle(20, 200, 330, 23) };
            LblInterval = new UILabel { Bounds = new Rectangle(10, 235, 300, 23), Font = LblLogin.Font };
            LblIntervalList = new UILabel { Bounds = new Rectangle(20, 265, 120, 23) };
            IntervalListMin = new UITextBox { Bounds = new Rectangle(150, 265, 50, 23) };
            uiLabel11 = new UILabel { Bounds = new Rectangle(205, 265, 15, 23), Text = "-" };
            IntervalListMax = new UITextBox { Bounds = new Rectangle(220, 265, 50, 23) };
            LblSecond1 = new UILabel { Bounds = new Rectangle(280, 265, 80, 23) };
            LblIntervalNextPage = new UILabel { Bounds = new Rectangle(20, 295, 120, 23) };
            IntervalNextPageMin = new UITextBox { Bounds = new Rectangle(150, 295, 50, 23) };
            uiLabel7 = new UILabel { Bounds = new Rectangle(205, 295, 15, 23), Text = "-" };
            IntervalNextPageMax = new UITextBox { Bounds = new Rectangle(220, 295, 50, 23) };
            LblSecond2 = new UILabel { Bounds = new Rectangle(280, 295, 80, 23) };
            LblIntervalDetail = new UILabel { Bounds = new Rectangle(20, 325, 120, 23) };
            IntervalDetailMin = new UITextBox { Bounds = new Rectangle(150, 325, 50, 23) };
            uiLabel1 = new UILabel { Bounds = new Rectangle(205, 325, 15, 23), Text = "-" };
            IntervalDetailMax = new UITextBox { Bounds = new Rectangle(220, 325, 50, 23) };
            LblSecond3 = new UILabel { Bounds = new Rectangle(280, 325, 80, 23) };
            BtnReset = new UISymbolButton { Bounds = new Rectangle(20, 365, 150, 28) };
            LblFilterUrls = new UILabel { Dock = DockStyle.Top };
            FilterUrls = new UITextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Both };
            TabOptions.Controls.AddRange(new Control[] { LblLogin, LblUsername, Username, LblPassword, Password, LblOptions, LblPhoneFormat, PhoneFormat, LblFilterPhoneInitial, FilterPhoneInitial, FilterPhoneInitialInfo, IsSaveOnlyHasPhone, LblInterval, LblIntervalList, IntervalListMin, uiLabel11, IntervalListMax, LblSecond1, LblIntervalNextPage, IntervalNextPageMin, uiLabel7, IntervalNextPageMax, LblSecond2, LblIntervalDetail, IntervalDetailMin, uiLabel1, IntervalDetailMax, LblSecond3, BtnReset });
            TabFilters.Controls.AddRange(new Control[] { FilterUrls, LblFilterUrls });
            Tab1.TabPages.AddRange(new[] { TabOptions, TabFilters });
            Controls.Add(Tab1);
            ClientSize = new Size(560, 470);
            Load += FrmYellosaCoZaSetting_Load;
            PhoneFormat.SelectedIndexChanged += PhoneFormat_SelectedIndexChanged;
            FilterPhoneInitial.TextChanged += FilterPhoneInitial_TextChanged;
            IsSaveOnlyHasPhone.CheckedChanged += IsSaveOnlyHasPhone_CheckedChanged;
            BtnReset.Click += BtnReset_Click;
            btnOK.Click += btnOK_Click;
        }
    }
}
