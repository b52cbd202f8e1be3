using System;
using System.IO;

namespace PelviRel
{
    /// <summary>
    /// Program-wide settings. The connection, the window state, the form positions (FormData) and
    /// the screens' layouts (Module) are kept in the settings data file; the values read from the
    /// Parameters table (mPassword, mEventsAuthorizationCard, mNewCardBitsNoCheck) are not.
    /// </summary>
    public static class Settings
    {
        public static string mTitle = "Control Expert";
        /// <summary>
        /// Program code sent with the licence and update requests.
        /// </summary>
        public static string mCode = "CE";

        /// <summary>
        /// Folder of the program, ending with a separator.
        /// </summary>
        public static string mProgramPath = EndWithSeparator(AppDomain.CurrentDomain.BaseDirectory);
        /// <summary>
        /// Folder of the settings file, templates, downloads and screenshots, ending with a
        /// separator.
        /// </summary>
        public static string mDataPath = mProgramPath;
        /// <summary>
        /// Settings data file; the program's first argument overrides it.
        /// </summary>
        public static string mDataFile = mDataPath + "ControlExpert.dat";

        // Connection to the SQL Server: source "ip\name[,port]", login, password and the names of
        // the main and photo databases.
        public static string mBaseSource = "";
        public static string mBaseUser = "";
        public static string mBasePassword = "";
        public static string mBaseExpert = "";
        public static string mBaseExpertPhoto = "";

        // Window state.
        public static bool mMinimize = false;
        /// <summary>
        /// Start the system and the communication once the program has started.
        /// </summary>
        public static bool mRunSystem = false;

        // Read from the Parameters table.
        public static string mPassword = "";
        public static bool mEventsAuthorizationCard = false;
        public static bool mNewCardBitsNoCheck = false;

        static string EndWithSeparator(string path)
        {
            if (path == null) path = "";
            if (path.Length > 0 && path[path.Length - 1] != Path.DirectorySeparatorChar && path[path.Length - 1] != '\\' && path[path.Length - 1] != '/')
                path += Path.DirectorySeparatorChar;
            return path;
        }

        /// <summary>
        /// Reads the data file. Without a file, or with one that is not a data file, the defaults
        /// stay and the connection dialog asks for the server.
        /// </summary>
        public static void Load()
        {
            if (!File.Exists(mDataFile)) return;

            DataStream stream;
            try
            {
                stream = new DataStream(mDataFile);
            }
            catch (FormatException)
            {
                return;
            }

            foreach (DataStreamItem item in stream.mRoot.mItems)
            {
                switch (item.mName)
                {
                    case "Base":
                        mBaseSource = item.GetString(0);
                        mBaseUser = item.GetString(1);
                        mBasePassword = Helper.Decode(item.GetString(2));
                        mBaseExpert = item.GetString(3);
                        mBaseExpertPhoto = item.GetString(4);
                        break;
                    case "Minimize":
                        mMinimize = Helper.ToBool(item.GetString());
                        break;
                    case "RunSystem":
                        mRunSystem = Helper.ToBool(item.GetString());
                        break;
                    case "Forms":
                        if (item is DataStreamGroup) FormData.Load((DataStreamGroup)item);
                        break;
                    case "Modules":
                        if (item is DataStreamGroup) Module.Load((DataStreamGroup)item);
                        break;
                }
            }
        }

        /// <summary>
        /// Writes the data file anew. The database password is stored encoded.
        /// </summary>
        public static void Save()
        {
            DataStream stream = new DataStream();
            stream.AddData("Base", mBaseSource, mBaseUser, Helper.Code(mBasePassword), mBaseExpert, mBaseExpertPhoto);
            stream.AddData("Minimize", Helper.ToBool(mMinimize));
            stream.AddData("RunSystem", Helper.ToBool(mRunSystem));
            FormData.Save(stream);
            Module.Save(stream);

            string directory = Path.GetDirectoryName(Path.GetFullPath(mDataFile));
            if (directory != "" && !Directory.Exists(directory)) Directory.CreateDirectory(directory);
            stream.Save(mDataFile, "Settings");
        }
    }
}
