using System;
using System.Windows.Forms;
using DevOpt;

namespace AppClient
{
    static class Program
    {
        /// <summary>
        /// Loads the settings and the text table, then shows the taskbar-name dialog.
        /// </summary>
        [STAThread]
        static void Main()
        {
            CCommon.LoadSystemSet();
            CCommon.LoadTextDt();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FrmReText());
        }
    }
}
