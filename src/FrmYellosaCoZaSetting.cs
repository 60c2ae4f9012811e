/*
 * Settings dialog that loads an AppSettings into its controls, lets the user edit them, and writes
 * them back into the shared Session.Config. Load calls SetCfg, then turns on SdhInit so the
 * phone-format and phone-initial handlers begin rebuilding the preview label through
 * SetFilterPhoneInitial. The OK handler adjusts some interval values, checks that every interval
 * parses as an integer, then copies the fields into the config and stamps Session.LastUpdate. On a
 * failure it keeps the dialog open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Obsalin.Scrap.Common;

namespace Obsalin
{
    public partial class FrmYellosaCoZaSetting : Sunny.UI.UIEditForm
    {
        private AppSession Session;
        /// <summary>
        /// Stays false while Load is filling the controls, so the text and selection handlers skip
        /// SetFilterPhoneInitial until SetCfg has finished.
        /// </summary>
        private bool SdhInit = false;

        private System.ComponentModel.IContainer components = null;
        private Sunny.UI.UITabControl Tab1;
        private System.Windows.Forms.TabPage TabOptions;
        private System.Windows.Forms.TabPage TabFilters;
        private Sunny.UI.UITextBox FilterUrls;
        private Sunny.UI.UILabel LblFilterUrls;
        private Sunny.UI.UILabel LblSecond1;
        private Sunny.UI.UITextBox IntervalListMin;
        private Sunny.UI.UILabel LblIntervalList;
        private Sunny.UI.UILabel uiLabel11;
        private Sunny.UI.UITextBox IntervalListMax;
        private Sunny.UI.UILabel uiLabel7;
        private Sunny.UI.UITextBox IntervalNextPageMax;
        private Sunny.UI.UILabel LblSecond2;
        private Sunny.UI.UITextBox IntervalNextPageMin;
        private Sunny.UI.UILabel LblIntervalNextPage;
        private Sunny.UI.UILabel uiLabel1;
        private Sunny.UI.UITextBox IntervalDetailMax;
        private Sunny.UI.UILabel LblSecond3;
        private Sunny.UI.UITextBox IntervalDetailMin;
        private Sunny.UI.UILabel LblIntervalDetail;
        private Sunny.UI.UISymbolButton BtnReset;
        private Sunny.UI.UITextBox Password;
        private Sunny.UI.UILabel LblPassword;
        private Sunny.UI.UITextBox Username;
        private Sunny.UI.UILabel LblUsername;
        private Sunny.UI.UILabel LblLogin;
        private Sunny.UI.UILabel LblInterval;
        private Sunny.UI.UILabel LblOptions;
        private Sunny.UI.UICheckBox IsSaveOnlyHasPhone;
        private Sunny.UI.UILabel FilterPhoneInitialInfo;
        private Sunny.UI.UITextBox FilterPhoneInitial;
        private Sunny.UI.UILabel LblPhoneFormat;
        private Sunny.UI.UILabel LblFilterPhoneInitial;
        private Sunny.UI.UIComboBox PhoneFormat;

        public FrmYellosaCoZaSetting(AppSession session)
        {
            InitializeComponent();
            Session = session;

            // Gives both tab pages the form's own background colour.
            TabOptions.BackColor = BackColor;
            TabFilters.BackColor = BackColor;

            // Registers the form with App.TranslateForms and labels it once straight away.
            App.TranslateForms.Add(this);
            TranslateForm();
        }

        private void PhoneFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This writes the config even before SdhInit is set; only the preview refresh waits
            // for it.
            Session.Config.PhoneFormat = PhoneFormat.Text;
            if (SdhInit) SetFilterPhoneInitial();
        }

        private void FrmYellosaCoZaSetting_Load(object sender, EventArgs e)
        {
            SetCfg(Session.Config);
            SdhInit = true;
            SetFilterPhoneInitial();
        }

        private void BtnReset_Click(object sender, EventArgs e)
        {
            // Fills the controls from a freshly constructed AppSettings. The interval, login and
            // URL fields reach Session.Config only when OK succeeds.
            SetCfg(new AppSettings());
        }

        private void IsSaveOnlyHasPhone_CheckedChanged(object sender, EventArgs e)
        {
            Session.Config.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Records how far the method got, so the debug message shows which stage threw.
            int step = 0;
            try
            {
                Session.Config.PhoneFormat = PhoneFormat.Text;
                Session.Config.FilterPhoneInitial = FilterPhoneInitial.Text;

                // Exact matches are swapped: list 10/20 become 30/50, next page 10/20 become
                // 30/50, detail 0/1 become 2/5. Any other value is kept as typed.
                step = 2; if (IntervalListMin.Text == "10") IntervalListMin.Text = "30";
                if (IntervalListMax.Text == "20") IntervalListMax.Text = "50";
                if (IntervalNextPageMin.Text == "10") IntervalNextPageMin.Text = "30";
                if (IntervalNextPageMax.Text == "20") IntervalNextPageMax.Text = "50";
                if (IntervalDetailMin.Text == "0") IntervalDetailMin.Text = "2";
                if (IntervalDetailMax.Text == "1") IntervalDetailMax.Text = "5";

                // Removes a single trailing ")" from the URL filter text.
                if (StringHelper.Right(FilterUrls.Text, 1) == ")") FilterUrls.Text = StringHelper.Left(FilterUrls.Text, FilterUrls.Text.Length - 1);
                // Parses each interval box and discards the result. Text that is not an integer
                // throws here, before any step 3 assignment. The phone format and initial written
                // above have already been stored by then.
                foreach (var box in new[] { IntervalListMin, IntervalListMax, IntervalNextPageMin, IntervalNextPageMax, IntervalDetailMin, IntervalDetailMax }) Convert.ToInt32(box.Text);

                step = 3;
                Session.Config.Username = Username.Text;
                // The password is stored encrypted. SetCfg reverses this with DecryptRSA and the
                // same key.
                Session.Config.Password = Password.Text.EncryptRSA("RSA_KEY_PLACEHOLDER");
                Session.Config.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;

                Session.Config.IntervalListMin = Convert.ToInt32(IntervalListMin.Text);
                Session.Config.IntervalListMax = Convert.ToInt32(IntervalListMax.Text);
                Session.Config.IntervalNextPageMin = Convert.ToInt32(IntervalNextPageMin.Text);
                Session.Config.IntervalNextPageMax = Convert.ToInt32(IntervalNextPageMax.Text);
                Session.Config.IntervalDetailMin = Convert.ToInt32(IntervalDetailMin.Text);
                Session.Config.IntervalDetailMax = Convert.ToInt32(IntervalDetailMax.Text);
                Session.Config.FilterUrls = FilterUrls.Text;

                // Runs only when every assignment above succeeded.
                Session.LastUpdate = DateTime.UtcNow;
            }
            catch (Exception ex)
            {
                App.Debug(string.Format("<frmSetting> <btnOK_Click> [{0}] {1}", step, ex.Message), "");
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Setting DialogResult to None stops a modal dialog from closing, so the user can
                // correct the input.
                DialogResult = DialogResult.None;
            }
        }

        private void FilterPhoneInitial_TextChanged(object sender, EventArgs e)
        {
            if (SdhInit) SetFilterPhoneInitial();
        }

        /// <summary>
        /// Copies every setting into its control. It writes nothing to the config directly, but the
        /// control changes can fire the change handlers above.
        /// </summary>
        public void SetCfg(AppSettings cfg)
        {
            Username.Text = cfg.Username;
            // Cleared first, so an empty stored password leaves the box blank instead of being
            // decrypted.
            Password.Text = "";
            if (!string.IsNullOrEmpty(cfg.Password)) Password.Text = cfg.Password.DecryptRSA("RSA_KEY_PLACEHOLDER");
            FilterPhoneInitial.Text = cfg.FilterPhoneInitial;
            // FindStringExact returns -1 when the stored format is not in the list, which leaves
            // nothing selected.
            PhoneFormat.SelectedIndex = PhoneFormat.FindStringExact(cfg.PhoneFormat);
            IsSaveOnlyHasPhone.Checked = cfg.IsSaveOnlyHasPhone;
            IntervalListMin.Text = cfg.IntervalListMin.ToString();
            IntervalListMax.Text = cfg.IntervalListMax.ToString();
            IntervalNextPageMin.Text = cfg.IntervalNextPageMin.ToString();
            IntervalNextPageMax.Text = cfg.IntervalNextPageMax.ToString();
            IntervalDetailMin.Text = cfg.IntervalDetailMin.ToString();
            IntervalDetailMax.Text = cfg.IntervalDetailMax.ToString();
            FilterUrls.Text = cfg.FilterUrls;
        }

        /// <summary>
        /// Reads the current TranslationText and relabels the title, tabs, labels and reset button.
        /// </summary>
        public void TranslateForm()
        {
            var tr = Sunny.UI.BaseConfig<TranslationText>.Current;
            Text = tr.Options;
            TabOptions.Text = tr.Options;
            TabFilters.Text = tr.Filters;
            LblLogin.Text = tr.Login;
            LblUsername.Text = tr.Username;
            LblPassword.Text = tr.Password;
            LblOptions.Text = tr.Options;
            IsSaveOnlyHasPhone.Text = tr.IsSaveOnlyHasPhone;
            LblInterval.Text = tr.Interval;
            LblIntervalList.Text = tr.GetList;
            LblIntervalNextPage.Text = tr.NextPage;
            LblIntervalDetail.Text = tr.GetDetail;
            LblSecond1.Text = tr.Seconds;
            LblSecond2.Text = tr.Seconds;
            LblSecond3.Text = tr.Seconds;
            LblFilterUrls.Text = tr.FilterBlockedUrls;
            BtnReset.Text = tr.ResetDefault;
        }

        /// <summary>
        /// Cleans the phone-initial text, stores it in the config, and builds a preview of the
        /// matching patterns in FilterPhoneInitialInfo.
        /// </summary>
        public void SetFilterPhoneInitial()
        {
            var formatInitialToAdd = "";
            try
            {
                FilterPhoneInitial.Text = FilterPhoneInitial.Text.Replace(",", ""); // 要将之前输入框错误的值去除，防止反复设置错误值；
                Session.Config.FilterPhoneInitial = FilterPhoneInitial.Text;
                if (!string.IsNullOrEmpty(PhoneFormat.Text) && !string.IsNullOrEmpty(FilterPhoneInitial.Text))
                {
                    // Takes the part of the selected format between "(" and ")" as a prefix for
                    // every initial.
                    var formatInitial = StringHelper.GetBetween(PhoneFormat.Text, "(", ")");
                    if (!string.IsNullOrEmpty(FilterPhoneInitial.Text))
                    {
                        // Splits on the full-width comma "，". Initials "6，7" with prefix "0" give
                        // "06__" and "07__". These are joined as "06__ or 07__".
                        var letterCfg = FilterPhoneInitial.Text.Split(new string[] { "，" }, StringSplitOptions.None);
                        var formatLetterCfgList = new List<string>();
                        foreach (var letter in letterCfg)
                        {
                            formatLetterCfgList.Add(formatInitial + letter + "__");
                        }
                        formatInitialToAdd = string.Join(" or ", formatLetterCfgList);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure is only logged. The label below is still set, either from whatever was
                // built before the throw or with just the default text.
                App.Debug(ex.Message, "");
            }

            // With nothing built, the label shows only the translated PhoneInitial text. Otherwise
            // the patterns come first, followed by " or ".
            FilterPhoneInitialInfo.Text = (formatInitialToAdd == "" ? "" : formatInitialToAdd + " or ") + Sunny.UI.BaseConfig<TranslationText>.Current.PhoneInitial;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes the components container only on an explicit dispose, not when called
                // from a finalizer.
                components?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
