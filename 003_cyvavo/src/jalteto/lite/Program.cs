/*
 * Starts the launcher. A named mutex allows only one running instance. It opens the DownLoad form
 * when www or www\appsettings.json is missing, and the Main form otherwise.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using cyvavo.soft.manager;
using cyvavo.utilities;
using System.IO;

namespace jalteto.lite
{
    internal static class Program
    {
        private static Mutex mutex;

        [STAThread]
        static void Main()
        {

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            mutex = new System.Threading.Mutex(true, "brimevo_c3lite_server");
            // When another process already holds the mutex, this process does not own it, so
            // WaitOne(0) returns false at once and a notice is shown.
            if (mutex.WaitOne(0, false))
            {
                var www = Application.StartupPath + "\\www";
                if (!Directory.Exists(www) || !File.Exists(www + "\\appsettings.json"))
                {
                    Application.Run(new DownLoad());
                }
                else
                    Application.Run(new Main());
            }
            else
            {
                MessageBox.Show("程序已经在运行，无需重复启动", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Application.Exit();
            }
        }
    }
}
