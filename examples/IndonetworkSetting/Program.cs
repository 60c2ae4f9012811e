// Does the host's part for FrmIndonetworkCoIdSetting, which no window of this program opens:
// shows the dialog on a new session and, after OK, prints the session's config.
using System;
using System.Windows.Forms;
using Newtonsoft.Json;
using Obsalin;

public static class Example
{
    [STAThread]
    public static void Main()
    {
        var session = new AppSession("indonetwork.co.id", "Indonetwork", new AppSettings());
        using (var frm = new FrmIndonetworkCoIdSetting(session))
        {
            if (frm.ShowDialog() == DialogResult.OK) Console.WriteLine(JsonConvert.SerializeObject(session.Config, Formatting.Indented));
        }
    }
}
