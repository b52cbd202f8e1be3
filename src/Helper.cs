using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// Shared helpers: date texts for the screens and the SQL where clauses, bit values, card
    /// number conversions, network addresses, the encoding of stored values and the F9 screenshot.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Program version, the same one the title bar and the update check use.
        /// </summary>
        const string mVersion = "3.0.48";
        /// <summary>
        /// Folder under Settings.mDataPath that receives the F9 screenshots.
        /// </summary>
        const string mScreenDirectory = "Zrzuty";
        /// <summary>
        /// Fixed sequence mixed into the bytes of every encoded value, so that Code gives no plain
        /// text and Decode turns it back.
        /// </summary>
        static readonly byte[] mCodeKey = { 0x5A, 0xC3, 0x17, 0x8E, 0x61, 0xF4, 0x2B, 0x9D, 0x36, 0xE8, 0x0F, 0xB2 };
        static readonly object mMeasureLock = new object();
        static Bitmap mMeasureBitmap = null;
        static Graphics mMeasureGraphics = null;

        #region DATES

        /// <summary>
        /// Date and time to the second, e.g. "2021-06-29 07:17:27", as the screens show it and as
        /// the where clauses give it to SQL Server.
        /// </summary>
        public static string ToDateTimeFull(DateTime dateTime)
        {
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Date and time to the minute, e.g. "2021-06-29 07:17", in the same form as
        /// ToDateTimeFull.
        /// </summary>
        public static string ToDateTime(DateTime dateTime)
        {
            return dateTime.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Date only, e.g. "2021-06-29". DateTime.Parse reads it back in any culture, as the trial
        /// data stored in the parameters is read.
        /// </summary>
        public static string ToDate(DateTime dateTime)
        {
            return dateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        public static bool IsToday(DateTime dateTime)
        {
            return dateTime.Date == DateTime.Today;
        }

        #endregion

        #region VALUES

        /// <summary>
        /// Text of a bit column: "1" for true and "0" for false.
        /// </summary>
        public static string ToBool(bool value)
        {
            return value ? "1" : "0";
        }

        /// <summary>
        /// Reads a stored bit value. "1" and "True" (any case) are true; anything else, an empty
        /// or a missing value included, is false.
        /// </summary>
        public static bool ToBool(string value)
        {
            if (value == null) return false;
            value = value.Trim();
            return value == "1" || string.Compare(value, "true", StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// Number in the text, or the given value when the text is not a whole number.
        /// </summary>
        public static int ParseInt(string value, int defaultValue)
        {
            int result;
            if (value != null && int.TryParse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                return result;
            return defaultValue;
        }

        /// <summary>
        /// Moves a change counter on. Screens keep the value they last saw and reload their lists
        /// when it differs. Safe to call from the scanner threads.
        /// </summary>
        public static void SetUpdated(ref long updated)
        {
            Interlocked.Increment(ref updated);
        }

        public static string GetVersion()
        {
            return mVersion;
        }

        #endregion

        #region CARDS

        /// <summary>
        /// Card number as the 32-bit code the scanners use: readers that send longer codes (e.g.
        /// 40-bit with a leading version byte) are cut to their low 32 bits, shorter codes stay
        /// as they are.
        /// </summary>
        public static long GetNumber32Bits(long number)
        {
            return number & 0xFFFFFFFFL;
        }

        /// <summary>
        /// Short card number: the 16-bit card-number field of a 26-bit Wiegand read, that is the
        /// low 16 bits of the code (the byte above them is the facility code). It is the same
        /// value the card import takes from the hex digits after the fourth one.
        /// </summary>
        public static long GetNumber26Bits(long number)
        {
            return number & 0xFFFFL;
        }

        /// <summary>
        /// Hex text to a card number, e.g. "11754EB3" -> 0x11754EB3.
        /// </summary>
        public static long ConvertHexToNumber(string hex)
        {
            return long.Parse(hex.Trim(), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Card number as hex text of at least eight digits, e.g. 0x754EB3 -> "00754EB3", so the
        /// first two digits are always the top byte of the 32-bit code.
        /// </summary>
        public static string ConvertNumberToHex(long number)
        {
            return number.ToString("X8", CultureInfo.InvariantCulture);
        }

        #endregion

        #region NETWORK

        /// <summary>
        /// Hardware addresses of the machine's network interfaces (loopback and tunnels left out),
        /// as hex digits without separators, e.g. "001A2B3C4D5E".
        /// </summary>
        public static List<string> GetNetworkAddress()
        {
            List<string> list = new List<string>();
            try
            {
                foreach (NetworkInterface network in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (network.NetworkInterfaceType == NetworkInterfaceType.Loopback ||
                        network.NetworkInterfaceType == NetworkInterfaceType.Tunnel)
                        continue;
                    string address = network.GetPhysicalAddress().ToString();
                    if (address == "" || address.Trim('0') == "" || list.Contains(address))
                        continue;
                    list.Add(address);
                }
            }
            catch (NetworkInformationException)
            {
            }
            return list;
        }

        /// <summary>
        /// The first three addresses of GetNetworkAddress joined with ':', the form the licence
        /// data lists them in.
        /// </summary>
        public static string GetNetworks()
        {
            List<string> networks = GetNetworkAddress();
            if (networks.Count > 3) networks.RemoveRange(3, networks.Count - 3);
            return string.Join(":", networks.ToArray());
        }

        #endregion

        #region CODE

        /// <summary>
        /// Encodes a value before it is stored: the UTF-8 bytes are mixed with a fixed sequence and
        /// written as base64. Decode gives the value back.
        /// </summary>
        public static string Code(string value)
        {
            if (value == null) value = "";
            byte[] data = Encoding.UTF8.GetBytes(value);
            Mix(data);
            return Convert.ToBase64String(data);
        }

        /// <summary>
        /// Reverse of Code. A value that was not made by Code decodes to an empty text.
        /// </summary>
        public static string Decode(string value)
        {
            if (string.IsNullOrEmpty(value)) return "";
            try
            {
                byte[] data = Convert.FromBase64String(value);
                Mix(data);
                return Encoding.UTF8.GetString(data);
            }
            catch (FormatException)
            {
                return "";
            }
        }

        static void Mix(byte[] data)
        {
            for (int i = 0; i < data.Length; i++)
                data[i] ^= (byte)(mCodeKey[i % mCodeKey.Length] + i / mCodeKey.Length);
        }

        /// <summary>
        /// Service password. No service password is issued, so none is accepted.
        /// </summary>
        public static bool CheckPassword(string password)
        {
            return false;
        }

        #endregion

        #region SCREEN

        /// <summary>
        /// F9: saves a picture of the active window (the main window when none is active) as a PNG
        /// file named by the window and the date and time, in the screenshot folder of the data
        /// path.
        /// </summary>
        public static void PrintScreen()
        {
            Form form = Form.ActiveForm;
            if (form == null) form = FormMain.mInstance;
            if (form == null || form.Width <= 0 || form.Height <= 0) return;

            string directory = Path.Combine(Settings.mDataPath, mScreenDirectory);
            Directory.CreateDirectory(directory);
            string filename = Path.Combine(directory, form.Name + " " + DateTime.Now.ToString("yyyyMMdd HHmmss", CultureInfo.InvariantCulture) + ".png");

            using (Bitmap bitmap = new Bitmap(form.Width, form.Height))
            {
                // The screen itself is copied, so the picture holds every child control as shown.
                using (Graphics graphics = Graphics.FromImage(bitmap))
                    graphics.CopyFromScreen(form.Left, form.Top, 0, 0, bitmap.Size);
                bitmap.Save(filename, ImageFormat.Png);
            }
        }

        /// <summary>
        /// Size of the text drawn in the font, as the printed templates lay it out.
        /// </summary>
        public static SizeF MeasureText(string text, Font font)
        {
            lock (mMeasureLock)
            {
                if (mMeasureGraphics == null)
                {
                    mMeasureBitmap = new Bitmap(1, 1);
                    mMeasureGraphics = Graphics.FromImage(mMeasureBitmap);
                }
                return mMeasureGraphics.MeasureString(text ?? "", font);
            }
        }

        #endregion
    }
}
