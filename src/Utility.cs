/*
 * Keeps the path of a downloaded update installer and launches it. SetUpdate records the file, and
 * Update, when that file exists, stops Service and starts the installer as a new process, first
 * asking the user if SetUpdateWhenClose was called.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

namespace PelviRel
{
    public class Utility
    {
        //----------------------------------------------------------------------------------
        public static string mUpdate = "";
        public static bool mUpdateWhenClose = false;
        //----------------------------------------------------------------------------------
        public Utility()
        {
        }
        //----------------------------------------------------------------------------------
        public static void SetUpdate( string filename )
        {
            // Appends .exe unless the name already contains it anywhere: "setup" becomes
            // "setup.exe", while "setup.exe" stays as it is.
            mUpdate = filename.IndexOf( ".exe" ) == -1 ? filename + ".exe" : filename;
        }
        //----------------------------------------------------------------------------------
        public static void SetUpdateWhenClose()
        {
            mUpdateWhenClose = true;
        }
        //----------------------------------------------------------------------------------
        public static void Update()
        {
            // Without a recorded, existing file, nothing happens.
            if ( mUpdate == "" || !File.Exists( mUpdate ) )
                return;

            // Answering No leaves the file in place for a later call.
            if ( mUpdateWhenClose && MessageBox.Show( "Została sciągnięta nowa wersja programu.\nCzy chcesz zainstalować ją teraz?", "Aktualizacja programu", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.No )
                return;

            Service.Stop();
            Process.Start( mUpdate );
        }
        //----------------------------------------------------------------------------------
        public static void DeleteUpdate()
        {
            // Works on the recorded path; File.Delete does nothing when the file is already gone.
            File.Delete( mUpdate );
        }
        //----------------------------------------------------------------------------------
    }
}
