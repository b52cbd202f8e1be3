/*
 * Sends log lines to one shared FormLog. Error lines start with "[Error]", lines about a scanner
 * carry its description, and CRLF pairs are replaced with the literal text \r\n so that each entry
 * stays on one line. mLock makes the Add calls from different threads take turns. mDebug is only
 * stored by this class.
 */
using System;

namespace PelviRel
{
    public class Log
    {
        public static bool mDebug = false;
        /// <summary>
        /// All four writers lock this same object.
        /// </summary>
        public static object mLock = new object();
        public static FormLog mFormLog = new FormLog();
        public static FormLogService mFormLogService = new FormLogService();

        public static void Show()
        {
            mFormLog.Show(FormMain.mInstance);
        }

        public static void ShowService()
        {
            // The service log is shown through SetShow, not through Show with an owner as the main
            // log is.
            mFormLogService.SetShow();
        }

        public static void SetDebug(bool enable)
        {
            mDebug = enable;
        }

        public static void Debug(Scanner scanner, string data)
        {
            lock (mLock)
            {
                mFormLog.Add("(" + scanner.Description + ") - " + data.Replace("\r\n", "\\r\\n"));
            }
        }

        public static void Debug(string data)
        {
            lock (mLock)
            {
                mFormLog.Add(data.Replace("\r\n", "\\r\\n"));
            }
        }

        public static void Error(Scanner scanner, string data)
        {
            lock (mLock)
            {
                mFormLog.Add("[Error] (" + scanner.Description + ") " + data.Replace("\r\n", "\\r\\n"));
            }
        }

        public static void Error(string data)
        {
            lock (mLock)
            {
                mFormLog.Add("[Error] " + data.Replace("\r\n", "\\r\\n"));
            }
        }
    }
}
