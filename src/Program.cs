/*
 * Starts the program by setting the Windows Forms rendering defaults and running the
 * FrmYellosaCoZa main window on a restored or new session.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace Obsalin
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FrmYellosaCoZa(CreateSession()));
        }

        /// <summary>The session that FrmYellosaCoZa.SaveSession wrote last, or a new one.</summary>
        public static AppSession CreateSession()
        {
            // The tests call this too, so deleting SessionFile makes both them and the program
            // start from a new yellosa.co.za session with default AppSettings.
            return File.Exists(FrmYellosaCoZa.SessionFile)
                ? JsonConvert.DeserializeObject<AppSession>(File.ReadAllText(FrmYellosaCoZa.SessionFile))
                : new AppSession("yellosa.co.za", "Yellosa", new AppSettings());
        }
    }
}
