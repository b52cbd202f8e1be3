/*
 * Stops when another process with the program's process name runs, takes an optional data-file
 * path from the first argument, and runs FormMain.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace PelviRel
{
    static class Program
    {
        /// <summary>
        /// Główny punkt wejścia dla aplikacji.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // The count includes this process when it runs under that name, so more than one means
            // a second copy.
            if (Process.GetProcessesByName("ControlExpert").Length > 1)
            {
                MessageBox.Show(null, "Program Control Expert jest już uruchomiony.", "Control Expert",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }            
            if (args.Length != 0) Settings.mDataFile = args[0];
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMain());
        }        
    }
}
