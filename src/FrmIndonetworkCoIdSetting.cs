/*
 * Settings dialog that copies an AppSession's config into the controls, mirrors some edits back
 * into that config at once, and writes every field back when OK is pressed. The constructor
 * registers the form for translation and applies the current labels. Load fills the controls
 * through SetCfg and only then sets SdhInit, so the change handlers rebuild the phone-prefix
 * preview once setup is done. The OK handler fills blank intervals with defaults, checks that all
 * six parse as integers, then writes the config and stamps LastUpdate. On any exception it logs
 * the step reached and keeps the dialog open.
 */
using System;
using Sunny.UI;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Obsalin.Scrap.Common;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

namespace Obsalin
{
    public partial class FrmIndonetworkCoIdSetting : UIEditForm
    {
        /// <summary>
        /// Session whose Config every handler reads or writes; it is dereferenced without a null
        /// check, so the constructor must receive a non-null session.
        /// </summary>
        AppSession Session = null;

        /// <summary>
        /// Stays false until Load has filled the controls, so the text and index handlers skip
        /// SetFilterPhoneInitial while SetCfg assigns values during the first load.
        /// </summary>
        private bool SdhInit = false;

        /// <summary>
        /// Required designer variable.
        /// </summary>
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

        public FrmIndonetworkCoIdSetting(AppSession session)
        {
            InitializeComponent();

            Session = session;

            TabOptions.BackColor = this.BackColor;
            TabFilters.BackColor = this.BackColor;

            // Adding the form to App.TranslateForms registers it for translation, and the call
            // below applies the current labels once.
            App.TranslateForms.Add(this);
            TranslateForm();
        }

        /// <summary>
        /// The chosen format goes into the config immediately, not only on OK; after init the
        /// preview is rebuilt with it.
        /// </summary>
        private void PhoneFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            Session.Config.PhoneFormat = PhoneFormat.Text;
            if (SdhInit) SetFilterPhoneInitial();
        }

        private void FrmIndonetworkCoIdSetting_Load(object sender, EventArgs e)
        {
            // SetCfg runs while SdhInit is still false, so the handlers it triggers do not rebuild
            // the preview; the flag is then set and the preview built once.
            SetCfg(Session.Config);
            SdhInit = true;
            SetFilterPhoneInitial();
        }

        private void BtnReset_Click(object sender, EventArgs e)
        {
            // The controls are filled from a fresh AppSettings; apart from what the change
            // handlers copy at once, the config only changes when OK is pressed.
            SetCfg(new AppSettings());
        }

        private void IsSaveOnlyHasPhone_CheckedChanged(object sender, EventArgs e)
        {
            Session.Config.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Records progress for the log: 0 while the phone fields are copied, 2 during defaults
            // and validation, 3 while the config is written.
            int step = 0;
            try
            {
                Session.Config.PhoneFormat = PhoneFormat.Text;
                Session.Config.FilterPhoneInitial = FilterPhoneInitial.Text;

                step = 2;
                // Blank boxes get fallback seconds (list 3–5, next page 1–2, detail 2–4); the
                // defaults are written into the boxes, so the user sees them.
                if(IntervalListMin.Text == "")
                {
                    IntervalListMin.Text = "3";
                }
                if (IntervalListMax.Text == "")
                {
                    IntervalListMax.Text = "5";
                }

                if (IntervalNextPageMin.Text == "")
                {
                    IntervalNextPageMin.Text = "1";
                }
                if (IntervalNextPageMax.Text == "")
                {
                    IntervalNextPageMax.Text = "2";
                }

                if (IntervalDetailMin.Text == "")
                {
                    IntervalDetailMin.Text = "2";
                }
                if (IntervalDetailMax.Text == "")
                {
                    IntervalDetailMax.Text = "4";
                }

                // Only one trailing "@" is removed, for example "a@b@" becomes "a@b", while "a@@"
                // becomes "a@".
                if (FilterUrls.Text.Right(1) == "@")
                {
                    FilterUrls.Text = FilterUrls.Text.Left(FilterUrls.Text.Length - 1);
                }
                // All six boxes are parsed before any is assigned, so input such as "3s" or an
                // out-of-range number throws here at step 2 and no step-3 field is written; the
                // phone format and prefixes were already saved at step 0.
                foreach (var box in new[] { IntervalListMin, IntervalListMax, IntervalNextPageMin, IntervalNextPageMax, IntervalDetailMin, IntervalDetailMax })
                {
                    Convert.ToInt32(box.Text);
                }

                step = 3;
                Session.Config.Username = Username.Text;
                // The password is stored in encrypted form; SetCfg reverses this with DecryptRSA
                // when it loads the value.
                Session.Config.Password = Password.Text.EncryptRSA("");
                Session.Config.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
                Session.Config.IntervalListMin = Convert.ToInt32(IntervalListMin.Text);
                Session.Config.IntervalListMax = Convert.ToInt32(IntervalListMax.Text);
                Session.Config.IntervalNextPageMin = Convert.ToInt32(IntervalNextPageMin.Text);
                Session.Config.IntervalNextPageMax = Convert.ToInt32(IntervalNextPageMax.Text);
                Session.Config.IntervalDetailMin = Convert.ToInt32(IntervalDetailMin.Text);
                Session.Config.IntervalDetailMax = Convert.ToInt32(IntervalDetailMax.Text);
                Session.Config.FilterUrls = FilterUrls.Text;

                // LastUpdate is only stamped once every field above has been written without an
                // exception.
                Session.LastUpdate = DateTime.UtcNow;
            }
            catch (Exception ex)
            {
                App.Debug($@"Fail save setting (id: {step}): {ex.Message}", "Save");
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Setting DialogResult to None cancels the close, so the user can correct the
                // input and try again.
                DialogResult = DialogResult.None;
            }
        }

        private void FilterPhoneInitial_TextChanged(object sender, EventArgs e)
        {
            if (SdhInit) SetFilterPhoneInitial();
        }

        // ===================================

        public void SetCfg(AppSettings cfg)
        {
            Username.Text = cfg.Username;
            // The box is cleared first, so an empty stored password leaves it blank instead of
            // keeping the previous text.
            Password.Text = "";
            FilterPhoneInitial.Text = cfg.FilterPhoneInitial;
            // FindStringExact returns -1 when no item matches, which leaves the combo box with no
            // selection.
            PhoneFormat.SelectedIndex = PhoneFormat.FindStringExact(cfg.PhoneFormat);

            // password must be decrypt
            if (!string.IsNullOrEmpty(cfg.Password))
            {
                Password.Text = cfg.Password.DecryptRSA("");
            }

            IsSaveOnlyHasPhone.Checked = cfg.IsSaveOnlyHasPhone;
            IntervalListMin.Text = cfg.IntervalListMin.ToString();
            IntervalListMax.Text = cfg.IntervalListMax.ToString();
            IntervalNextPageMin.Text = cfg.IntervalNextPageMin.ToString();
            IntervalNextPageMax.Text = cfg.IntervalNextPageMax.ToString();
            IntervalDetailMin.Text = cfg.IntervalDetailMin.ToString();
            IntervalDetailMax.Text = cfg.IntervalDetailMax.ToString();
            FilterUrls.Text = cfg.FilterUrls;
        }

        public void TranslateForm()
        {
            var tr = BaseConfig<TranslationText>.Current;

            this.Text = tr.Options;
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

        public void SetFilterPhoneInitial()
        {
            string result = "";

            try
            {
                // Each "~" is stripped from the prefixes, and the cleaned text is stored in the
                // config straight away.
                FilterPhoneInitial.Text = FilterPhoneInitial.Text.Replace("~", "");
                Session.Config.FilterPhoneInitial = FilterPhoneInitial.Text;

                // The preview is only built when both a format and at least one prefix are
                // present; otherwise result stays empty.
                if (!string.IsNullOrEmpty(PhoneFormat.Text) && !string.IsNullOrEmpty(FilterPhoneInitial.Text))
                {
                    // formatInitial is whatever GetBetween returns between the "@" markers of the
                    // format; it is placed before every prefix.
                    var formatInitial = PhoneFormat.Text.GetBetween("@", "@");

                    if (!string.IsNullOrEmpty(FilterPhoneInitial.Text))
                    {
                        // The text is split on single spaces with no entries dropped, so "81 82"
                        // gives two lines, formatInitial+"81;" and formatInitial+"82;", while a
                        // double space adds a line that holds only formatInitial and ";".
                        var initials = FilterPhoneInitial.Text.Split(" ", StringSplitOptions.None);
                        var lines = new List<string>();
                        foreach (var initial in initials)
                        {
                            lines.Add(formatInitial + initial + ";");
                        }
                        result = string.Join("\r\n", lines);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged; the preview then shows only the separator and the
                // translated hint.
                App.Debug($@"Error: {ex.Message}", "");
            }

            // The preview lists one line per prefix, then a "-" line, then the translated
            // PhoneInitial hint.
            FilterPhoneInitialInfo.Text = result + "\r\n-\r\n" + BaseConfig<TranslationText>.Current.PhoneInitial;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here, and only when disposing is true; the
            // base class handles the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
