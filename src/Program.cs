using System;
using System.Configuration;
using System.Windows.Forms;

namespace QCC_TOOL
{
    static class Program
    {
        /// <summary>
        /// The language must be loaded before Form_Main is created, because its field initialiser
        /// and constructor read GlobalData.GlobalLanguage.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            GlobalData.SystemLanguage = ConfigurationManager.AppSettings["Language"];
            GlobalData.GlobalLanguage = new Language();
            Application.Run(new Form_Main());
        }
    }
}
