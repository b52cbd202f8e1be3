/*
 * Keeps one reader port of a controller, with its door settings and seven daily time zones. It
 * maps the port to its database row and formats it for the settings screen. SetData fills mData in
 * the order of mFields and Base, and Insert, Update and UpdateTimeZone hand that data to the
 * SqlBase calls. Select reads rows in the same column order, shifted by one because column 0 holds
 * the id, and attaches each item to the Scanner found by id. Mode numbers are indexes into static
 * text lists, which GetModeKD and GetModeRCP turn into text and back.
 */
using System.Collections.Generic;

namespace PelviRel
{
    /// <summary>
    /// One passage (reader port) of a scanner, stored in the ScannerItems table and kept in its
    /// scanner's mItems. Modes are the indexes of the texts the passage dialog lists: mModeKD in
    /// the KD list of its device kind, mModeRCP1/2 in the RCP list (0 = none). mTimeZone holds
    /// the passage's weekly zone, one entry a day, index 0 being Sunday.
    /// </summary>
    public class ScannerItem : SqlBase
    {
        /// <summary>
        /// Owning controller; SetData and Insert dereference it, so it must be set before the item
        /// is saved.
        /// </summary>
        public Scanner mScanner = null;
        /// <summary>
        /// Reader port on the controller; Scanner.GetReader hands out 1 to 6, and Select sorts
        /// items by this value.
        /// </summary>
        public int mReader = 0;
        public string mDescription = "";
        /// <summary>
        /// Its int value indexes both mModesKD and mDevices, which have two entries each, so it
        /// must be 0 or 1.
        /// </summary>
        public Device mDevice = Device.Single;
        public int mModeKD = 0;
        public int mModeRCP1 = 0;
        public int mModeRCP2 = 0;
        public bool mModeOutside = false;
        public Camera mCamera = null;
        public bool mDoorExpert = false;
        /// <summary>
        /// Comma-separated key:value pairs, read by GetParameters.
        /// </summary>
        public string mParameters = "";
        public string[] mTimeZone = new string[] { "", "", "", "", "", "", "" };
        /// <summary>
        /// Readable text for each day's zone from TimeZone.Info, kept beside mTimeZone by
        /// SetTimeZone.
        /// </summary>
        public string[] mTimeZoneInfo = new string[] { "", "", "", "", "", "", "" };

        /// <summary>
        /// Day number the scanners use for each index of mTimeZone (Sunday is 1).
        /// </summary>
        public static int[] mTimeZoneDay = new int[] { 1, 2, 3, 4, 5, 6, 7 };

        /// <summary>
        /// One row per device kind, chosen by (int)mDevice; the trailing empty text is what
        /// GetModeKD(string) falls back to.
        /// </summary>
        private static string[][] mModesKD = new string[][]
        {
            new string[] { "Wejście", "Wyjście", "" },
            new string[] { "Wejście / Wyjście", "Wyjście / Wejście", "" }
        };
        /// <summary>
        /// Index 0 is the empty text for no RCP mode; GetModeRCP(string) also returns it for
        /// unknown text.
        /// </summary>
        private static string[] mModesRCP = new string[] { "", "Wejście", "Wyjście", "Wyjście służbowe", "Kontrola produkcji" };
        private static string[] mDevices = new string[] { "Pojedynczy", "Podwójny" };

        /// <summary>
        /// An unnamed passage shows its reader number, e.g. reader 3 gives "Przejście 3".
        /// </summary>
        public string Description { get { return mDescription != "" ? mDescription : "Przejście " + mReader; } }
        /// <summary>
        /// Controller name and passage name on two lines; without a scanner the first line is
        /// empty.
        /// </summary>
        public string DescriptionFull { get { return (mScanner != null ? mScanner.Description : "") + "\n" + Description; } }

        private static string mTable = "ScannerItems";
        private static string[] mFields = new string[]
        {
            "Scanner",
            "Reader",
            "Description",
            "Device",
            "ModeKD",
            "ModeRCP1",
            "ModeRCP2",
            "ModeOutside",
            "Camera",
            "DoorExpert",
            "Parameters",
            "TimeZone1",
            "TimeZone2",
            "TimeZone3",
            "TimeZone4",
            "TimeZone5",
            "TimeZone6",
            "TimeZone7"
        };
        /// <summary>
        /// Change stamp that Insert, Update, Delete and Select move through Helper.SetUpdated;
        /// UpdateTimeZone leaves it as it is.
        /// </summary>
        public static long mUpdated = 0;

        /// <summary>
        /// Values are positions in mFields and indexes into mData. TimeZone1..7 must stay last and
        /// in order, because SetData's default case and UpdateTimeZone work from TimeZone1 by
        /// offset.
        /// </summary>
        public enum Base
        {
            Scanner,
            Reader,
            Description,
            Device,
            ModeKD,
            ModeRCP1,
            ModeRCP2,
            ModeOutside,
            Camera,
            DoorExpert,
            Parameters,
            TimeZone1,
            TimeZone2,
            TimeZone3,
            TimeZone4,
            TimeZone5,
            TimeZone6,
            TimeZone7
        }

        public ScannerItem()
        {
            mBase = new string[mFields.Length];
            mData = new string[mFields.Length];
        }

        protected override void SetData(int index)
        {
            switch ((Base)index)
            {
                case Base.Scanner: mData[index] = mScanner.mId.ToString(); break;
                case Base.Reader: mData[index] = mReader.ToString(); break;
                case Base.Description: mData[index] = mDescription; break;
                case Base.Device: mData[index] = ((int)mDevice).ToString(); break;
                case Base.ModeKD: mData[index] = mModeKD.ToString(); break;
                case Base.ModeRCP1: mData[index] = mModeRCP1.ToString(); break;
                case Base.ModeRCP2: mData[index] = mModeRCP2.ToString(); break;
                case Base.ModeOutside: mData[index] = Helper.ToBool(mModeOutside); break;
                // No camera is stored as 0.
                case Base.Camera: mData[index] = mCamera != null ? mCamera.mId.ToString() : "0"; break;
                case Base.DoorExpert: mData[index] = Helper.ToBool(mDoorExpert); break;
                case Base.Parameters: mData[index] = mParameters; break;
                // Every index from TimeZone1 on lands here, e.g. index 11 gives mTimeZone[0], the
                // Sunday zone, and index 17 gives mTimeZone[6].
                default: mData[index] = mTimeZone[index - (int)Base.TimeZone1]; break;
            }
        }

        public string GetModeKD(int mode)
        {
            string[] modes = mModesKD[(int)mDevice];
            // An out-of-range number gives empty text instead of throwing; for a single device,
            // mode 1 gives "Wyjście".
            return mode >= 0 && mode < modes.Length ? modes[mode] : "";
        }

        public int GetModeKD(string mode)
        {
            int index = System.Array.IndexOf(mModesKD[(int)mDevice], mode);
            // Text not in the list maps to the last index, whose text is empty, so a cleared
            // choice stores 2 for either device kind.
            return index != -1 ? index : mModesKD[(int)mDevice].Length - 1;
        }

        public string GetModeRCP(int mode)
        {
            return mode >= 0 && mode < mModesRCP.Length ? mModesRCP[mode] : "";
        }

        public int GetModeRCP(string mode)
        {
            int index = System.Array.IndexOf(mModesRCP, mode);
            // Unknown text maps to 0, the no-mode entry.
            return index != -1 ? index : 0;
        }

        /// <summary>
        /// Settings column text: the reader kind, its KD mode and its RCP modes.
        /// </summary>
        public string GetDevice()
        {
            string rcp = GetModeRCP(mModeRCP1);
            // A double reader shows both RCP modes, e.g. modes 1 and 2 give "Wejście / Wyjście".
            if (mDevice == Device.Double) rcp += " / " + GetModeRCP(mModeRCP2);
            return mDevices[(int)mDevice] + (mModeOutside ? ", Obecność" : "") +
                "\nKD: " + GetModeKD(mModeKD) +
                "\nRCP/KP: " + rcp;
        }

        /// <summary>
        /// Parameters column text, read from mParameters ("t:4.0,a:1,c:0,o:1").
        /// </summary>
        public string GetParameters()
        {
            string time = "", options = "";
            // Empty pieces from doubled or trailing commas are dropped, and a piece without
            // exactly one colon is skipped below.
            foreach (string parameter in mParameters.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                string[] pair = parameter.Split(':');
                if (pair.Length != 2) continue;
                string option = "";
                switch (pair[0])
                {
                    // The open time is shown as written, and a later t replaces an earlier one.
                    case "t": time = "Czas otwarcia rygla: " + pair[1] + " s"; break;
                    case "a": option = "Kontrola dostępu"; break;
                    case "c": option = "Kontrola zamknięcia drzwi"; break;
                    case "o": option = "Otwarcie drzwi"; break;
                }
                // Options show only when their value is exactly 1, so "t:4.0,a:1,c:0" gives the
                // open-time line followed by Kontrola dostępu.
                if (option != "" && pair[1] == "1") options += "\n" + option;
            }
            return time + options;
        }

        /// <summary>
        /// Modules column text: the camera and the porter module, when set.
        /// </summary>
        public string GetModules()
        {
            string modules = mCamera != null ? "Kamera: " + mCamera.Description : "";
            // The newline is added only when a camera line comes first.
            if (mDoorExpert) modules += (modules != "" ? "\n" : "") + "Moduł portiera";
            return modules;
        }

        public void SetTimeZone(int index, string zone)
        {
            mTimeZone[index] = zone;
            mTimeZoneInfo[index] = TimeZone.Info(zone);
        }

        public void Insert()
        {
            Insert(mTable, mFields, SetData());
            // The Contains check keeps a repeated Insert from listing the item twice in its
            // scanner.
            if (!mScanner.mItems.Contains(this)) mScanner.mItems.Add(this);
            Helper.SetUpdated(ref mUpdated);
        }

        public void Update()
        {
            Update(mTable, mFields, SetData());
            Helper.SetUpdated(ref mUpdated);
        }

        public void Delete()
        {
            // Only the database row goes and mUpdated moves; the item is not taken out of
            // mScanner.mItems here.
            Delete(mTable);
            Helper.SetUpdated(ref mUpdated);
        }

        public void UpdateTimeZone(int index)
        {
            // Maps a day index to its field, e.g. index 2 (Tuesday) is field 13; it refreshes that
            // one mData entry and passes only its number to Update.
            int field = (int)Base.TimeZone1 + index;
            SetData(field);
            Update(mTable, mFields, field);
        }

        /// <summary>
        /// Loads the passages after the scanners and cameras into their scanners' mItems; rows of
        /// unknown scanners are skipped.
        /// </summary>
        public static void Select()
        {
            if (SqlBase.Select(mTable, mFields) == false) return;
            while (SqlBase.Read())
            {
                ScannerItem item = new ScannerItem();
                item.mId = SqlBase.GetInt(0);
                item.mScanner = Scanner.Get(SqlBase.GetInt(1));
                item.mReader = SqlBase.GetInt(2);
                item.mDescription = SqlBase.GetString(3);
                item.mDevice = (Device)SqlBase.GetInt(4);
                item.mModeKD = SqlBase.GetInt(5);
                item.mModeRCP1 = SqlBase.GetInt(6);
                item.mModeRCP2 = SqlBase.GetInt(7);
                item.mModeOutside = SqlBase.GetBool(8);
                item.mCamera = Camera.Get(SqlBase.GetInt(9));
                item.mDoorExpert = SqlBase.GetBool(10);
                item.mParameters = SqlBase.GetString(11);
                // Zones go through SetTimeZone so that the day texts are filled too; this happens
                // before the scanner check.
                for (int i = 0; i < 7; i++) item.SetTimeZone(i, SqlBase.GetString(12 + i));
                // Rows whose scanner id is not found in Scanner.mList are dropped here, after all
                // their fields were read.
                if (item.mScanner == null) continue;
                item.SetBase(item.SetData());
                item.mScanner.mItems.Add(item);
            }
            SqlBase.CloseSelect();
            foreach (Scanner scanner in Scanner.mList)
                scanner.mItems.Sort((x, y) => x.mReader.CompareTo(y.mReader));
            Helper.SetUpdated(ref mUpdated);
        }
    }
}
