/*
 * Xunit theories run each settings dialog type through the same checks against an AppSession:
 * fields load from its settings, OK applies the form's own parsing rules and writes them back, and
 * a bad number keeps the dialog open. Each test builds a fresh session, opens the dialog through
 * Ui and drives controls by field name. It then checks what reached session.Config. A last fact
 * checks that two user JSON models read the same nested payload.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using Xunit;

namespace Obsalin.Tests
{
    public class SettingDialogTests
    {
        /// <summary>
        /// The dialog type needs a constructor that takes the session. Showing and pumping it once
        /// lets its load code fill the controls before any read.
        /// </summary>
        private static Form Open(Type form, AppSession session)
        {
            return Ui.Show((Form)Activator.CreateInstance(form, session));
        }

        private static void Enter(Form form, string field, string text)
        {
            Ui.Get<TextBox>(form, field).Text = text;
        }

        /// <summary>
        /// Expected values differ per dialog: the first saves an entered 10 as 30, the second saves
        /// an empty entry as 3. Both save the filter text without its trailing ')' or '@'.
        /// </summary>
        [Theory]
        [InlineData(typeof(FrmYellosaCoZaSetting), "10", 30, "*ads*\n*track*)")]
        [InlineData(typeof(FrmIndonetworkCoIdSetting), "", 3, "*ads*\n*track*@")]
        public void Ok_saves_the_fields_by_the_forms_rules_and_the_next_load_shows_them(Type dialog, string listMin, int savedListMin, string filterUrls)
        {
            var session = new AppSession("test", "Test", new AppSettings { Username = "ann", IntervalDetailMax = 9 });
            using (var form = Open(dialog, session))
            {
                Assert.Equal("ann", Ui.Get<TextBox>(form, "Username").Text);
                Assert.Equal("9", Ui.Get<TextBox>(form, "IntervalDetailMax").Text);
                Assert.Equal("Get list", Ui.Get<Label>(form, "LblIntervalList").Text);
                Enter(form, "Password", "s3cret");
                Enter(form, "IntervalListMin", listMin);
                Enter(form, "FilterUrls", filterUrls);
                Ui.Get<CheckBox>(form, "IsSaveOnlyHasPhone").Checked = true;
                Ui.Click(form, "btnOK");
            }

            // The using block has disposed the form by now, so these checks see only what OK wrote
            // into session.Config.
            Assert.Equal(savedListMin, session.Config.IntervalListMin);
            Assert.Equal("*ads*\n*track*", session.Config.FilterUrls);
            Assert.True(session.Config.IsSaveOnlyHasPhone);
            // The stored password must differ from the typed one, yet reopening the same session
            // shows it typed again.
            Assert.NotEqual("s3cret", session.Config.Password);
            using (var form = Open(dialog, session))
            {
                Assert.Equal("s3cret", Ui.Get<TextBox>(form, "Password").Text);
            }
        }

        [Theory]
        [InlineData(typeof(FrmYellosaCoZaSetting), "(0)", "8，9,", "08__ or 09__ or ")]
        [InlineData(typeof(FrmIndonetworkCoIdSetting), "@0@", "8 9~", "08;\r\n09;\r\n-\r\n")]
        public void Preview_follows_format_and_initials_and_reset_restores_defaults(Type dialog, string format, string initials, string preview)
        {
            // IntervalListMax starts at 8, so the reset check below shows it returning to 5.
            var session = new AppSession("test", "Test", new AppSettings { Username = "ann", IntervalListMax = 8 });
            using (var form = Open(dialog, session))
            {
                Ui.Get<ComboBox>(form, "PhoneFormat").SelectedItem = format;
                Enter(form, "FilterPhoneInitial", initials);
                Assert.StartsWith(preview, Ui.Get<Label>(form, "FilterPhoneInitialInfo").Text);
                // The chosen format reaches session.Config at once, before any OK click.
                Assert.Equal(format, session.Config.PhoneFormat);

                Ui.Click(form, "BtnReset");
                Assert.Equal("", Ui.Get<TextBox>(form, "Username").Text);
                Assert.Equal("5", Ui.Get<TextBox>(form, "IntervalListMax").Text);
                Assert.Equal("+62", Ui.Get<ComboBox>(form, "PhoneFormat").Text);
            }
        }

        [Theory]
        [InlineData(typeof(FrmYellosaCoZaSetting))]
        [InlineData(typeof(FrmIndonetworkCoIdSetting))]
        public void A_bad_number_is_told_and_keeps_the_dialog_open_with_nothing_saved(Type dialog)
        {
            var session = new AppSession("test", "Test", new AppSettings());
            // Console output is captured because the dialog writes the parse error there. The
            // original writer is restored in finally so later tests write to the real console.
            var console = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            string told = null;
            try
            {
                using (var form = Open(dialog, session))
                using (var closer = new Timer { Interval = 100, Enabled = true })
                {
                    // The OK click below blocks inside a modal message box. This WinForms timer
                    // ticks through that box's message loop, records every other open form's
                    // caption and closes it, letting PerformClick return.
                    closer.Tick += (s, e) =>
                    {
                        foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                        {
                            told = box.Text;
                            box.Close();
                        }
                    };
                    Enter(form, "Username", "ann");
                    Enter(form, "IntervalDetailMin", "x");
                    Ui.Click(form, "btnOK");
                    // The box's caption is the dialog's own title. DialogResult None and the empty
                    // Username show that OK neither closed the form nor saved any field.
                    Assert.Equal(form.Text, told);
                    Assert.Equal(DialogResult.None, form.DialogResult);
                    Assert.Equal("", session.Config.Username);

                    Enter(form, "IntervalDetailMin", "2");
                    Ui.Click(form, "btnOK");
                    Assert.Equal(DialogResult.OK, form.DialogResult);
                }
            }
            finally
            {
                Console.SetOut(console);
            }
            // The expected text comes from the same failing conversion, so the match holds in any
            // culture.
            var expected = Assert.Throws<FormatException>(() => Convert.ToInt32("x")).Message;
            Assert.Contains(expected, log.ToString());
            Assert.Equal("ann", session.Config.Username);
            Assert.Equal(2, session.Config.IntervalDetailMin);
        }

        [Fact]
        public void User_profiles_read_images_and_showroom_address()
        {
            const string json = @"{""data"":{""id"":7,""name"":""Toko Budi"",""has_phone"":true,""phone"":""0812"",
                ""images"":[{""id"":1,""url"":""https://img.test/1.jpg"",""width"":640}],
                ""showroom_address"":{""address_type"":""shop"",""mobile"":""0813"",""validated_address"":""Jl. Merdeka 1""}}}";
            var olx = JsonConvert.DeserializeObject<OlxUser>(json).data;
            var indonetwork = JsonConvert.DeserializeObject<IndonetworkUser>(json).data;
            // dynamic lets one loop read the same member names from two unrelated model types.
            foreach (dynamic user in new object[] { olx, indonetwork })
            {
                Assert.Equal("Toko Budi", (string)user.name);
                Assert.Equal(640, (int)user.images[0].width);
                Assert.Equal("Jl. Merdeka 1", (string)user.showroom_address.validated_address);
            }
        }
    }
}
