// Stand-in for Sunny.UI, a control library that no registry here serves: plain Windows Forms
// controls under its names, with only the members this program uses.
using System.Windows.Forms;

namespace Sunny.UI
{
    /// <summary>A dialog with OK and Cancel buttons along its bottom.</summary>
    public class UIEditForm : Form
    {
        protected readonly Button btnOK = new OkButton { Text = "OK" };
        protected readonly Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        private readonly FlowLayoutPanel pnlBtm = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };

        public UIEditForm()
        {
            StartPosition = FormStartPosition.CenterParent;
            pnlBtm.Controls.AddRange(new Control[] { btnCancel, btnOK });
            Controls.Add(pnlBtm);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private bool inOk;
        private DialogResult okResult;

        /// <summary>
        /// While OK's Click handlers run, holds what they set, and the form takes it after them: so None keeps
        /// the form open, as on .NET, where Mono would have closed it before they ran.
        /// </summary>
        public new DialogResult DialogResult
        {
            get { return inOk ? okResult : base.DialogResult; }
            set { if (inOk) okResult = value; else base.DialogResult = value; }
        }

        private class OkButton : Button
        {
            protected override void OnClick(System.EventArgs e)
            {
                var form = (UIEditForm)FindForm();
                form.inOk = true;
                form.okResult = DialogResult.OK;
                base.OnClick(e);
                form.inOk = false;
                form.DialogResult = form.okResult;
            }
        }

        /// <summary>Keeps the button bar docked first, so a control docked to fill the form ends above it.</summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            pnlBtm.SendToBack();
        }
    }

    public class UITabControl : TabControl { }
    public class UITextBox : TextBox { }
    public class UILabel : Label { }
    public class UISymbolButton : Button { }
    public class UICheckBox : CheckBox { }
    public class UIComboBox : ComboBox { }

    /// <summary>One shared instance of a settings class.</summary>
    public class BaseConfig<T> where T : new()
    {
        public static T Current { get; } = new T();
    }
}
