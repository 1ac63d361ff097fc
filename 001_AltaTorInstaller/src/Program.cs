/*
 * Starts the application by running the installer window FMain on a single-threaded UI thread with
 * visual styles enabled.
 */
using System;
using System.Windows.Forms;

namespace AltaTor_Installer {
    static class Program {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main() {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FMain());
        }
    }
}
