/*
 * Maps rows of the AccessControlEvents table to objects and keeps two static caches: mList for
 * rows with Type 0 and mListLog for rows with Type 1 or above. Select and SelectLog reload their
 * cache only when the requested range is not already covered or reaches today. Get then filters
 * the cached mList in memory and sorts it by time through EventSort. Insert and Delete keep mList
 * in step with the table, and SetData builds the per-column strings, indexed by Base, that the
 * SqlBase write calls receive.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace PelviRel
{
    public class AccessControlEvent : SqlBase
    {
        /// <summary>
        /// Each value's position equals its column's index in mFields, so the enum and the index
        /// used by SetData and Update can be cast into each other.
        /// </summary>
        public enum Base { DateTime, Type, CardNumber, Employee, Scanner, ScannerItem, State, Authorize };
        private static string mTable = "AccessControlEvents";
        private static string[] mFields = new string[] { "DateTime", "Type", "CardNumber", "Employee", "Scanner", "ScannerItem", "State", "Authorize" };
        /// <summary>
        /// Log rows skip the card and employee columns, so SelectLog reads two fewer columns and
        /// leaves mCardNumber and mEmployee at zero.
        /// </summary>
        private static string[] mFieldsLog = new string[] { "DateTime", "Type", "Scanner", "ScannerItem", "State", "Authorize" };

        public DateTime mDateTime = new DateTime(1900, 1, 1); // Biezaca data i czas
        public int mType = 0;
        public long mCardNumber = 0;
        public int mEmployee = 0;
        public int mScanner = 0;
        public int mScannerItem = 0;
        public int mState = 0;
        public int mAuthorize = 0;

        public static List<AccessControlEvent> mList = new List<AccessControlEvent>(); // Lista odczytanych zdarzen
        public static List<AccessControlEvent> mListLog = new List<AccessControlEvent>(); // Lista odczytanych logow

        private static Color mColorEntry = Color.FromArgb(210, 255, 210); // Kolor komorki 'Wejscie'
        private static Color mColorExit = Color.FromArgb(255, 210, 210); // Kolor komorki 'Wyjscie'
        private static DateTime mFrom, mTo;
        private static DateTime mFromLog, mToLog; // vide SelectLog()

        /// <summary>
        /// Sizes mBase and mData to one slot per column in mFields; every loader in this class
        /// creates its objects through this constructor.
        /// </summary>
        public AccessControlEvent()
        {
            mBase = new string[mFields.Length];
            mData = new string[mFields.Length];
        }

        public AccessControlEvent(DateTime date)
        {
            mDateTime = date;
        }

        /// <summary>
        /// Writes the string form of one field into mData at the given index; the index is cast to
        /// Base, so it must follow mFields order, and a value outside the enum leaves mData
        /// unchanged.
        /// </summary>
        protected override void SetData(int index)
        {
            switch ((AccessControlEvent.Base)index)
            {
                case AccessControlEvent.Base.DateTime: mData[index] = Helper.ToDateTimeFull(mDateTime); break;
                case AccessControlEvent.Base.Type: mData[index] = mType.ToString(); break;
                case AccessControlEvent.Base.CardNumber: mData[index] = mCardNumber.ToString(); break;
                case AccessControlEvent.Base.Employee: mData[index] = mEmployee.ToString(); break;
                case AccessControlEvent.Base.Scanner: mData[index] = mScanner.ToString(); break;
                case AccessControlEvent.Base.ScannerItem: mData[index] = mScannerItem.ToString(); break;
                case AccessControlEvent.Base.State: mData[index] = mState.ToString(); break;
                case AccessControlEvent.Base.Authorize: mData[index] = mAuthorize.ToString(); break;
            }
        }

        public string GetDate()
        {
            return Helper.ToDate(mDateTime);
        }

        /// <summary>
        /// Hours are not padded but minutes are, so 9:05 gives "9:05" and 14:30 gives "14:30".
        /// </summary>
        public string GetTime()
        {
            return mDateTime.Hour.ToString() + ":" + (mDateTime.Minute < 10 ? "0" : "") + mDateTime.Minute.ToString();
        }

        public string GetDateTime()
        {
            return Helper.ToDateTime(mDateTime);
        }

        public string GetDateTimeFull()
        {
            return Helper.ToDateTimeFull(mDateTime);
        }

        /// <summary>
        /// Finds the photo in Events by exact timestamp and scanner, accepting a row that matches
        /// any one of card number, employee or scanner item.
        /// </summary>
        public Image GetPhoto()
        {
            return GetPhoto("Select Photo from Events where (DateTime='" + Helper.ToDateTimeFull(mDateTime) +
                "' and Scanner='" + mScanner.ToString() + "' and (CardNumber='" + mCardNumber.ToString() +
                "' or Employee='" + mEmployee.ToString() + "' or ScannerItem='" + mScannerItem.ToString() + "'))");
        }

        /// <summary>
        /// The row is written before the object joins mList, keeping the cache in step with the
        /// table.
        /// </summary>
        public void Insert()
        {
            Insert(mTable, mFields, SetData());
            mList.Add(this);
        }

        public void Update()
        {
            Update(mTable, mFields, SetData());
        }

        /// <summary>
        /// Refreshes only the chosen column's string before writing it, so the other slots of mData
        /// are written as they stand.
        /// </summary>
        public void Update(Base index)
        {
            SetData((int)index);
            Update(mTable, mFields, (int)index);
        }

        public void Delete()
        {
            Delete(mTable);
            mList.Remove(this);
        }

        /// <summary>
        /// Same reload rule as Select, applied to mListLog with its own mFromLog and mToLog range.
        /// </summary>
        public static void SelectLog(DateTime from, DateTime to)
        {
            DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            if (!(!Helper.IsToday(to) && !(today >= from && today <= to) && !(from < mFromLog)) || to > mToLog)
            {
                mListLog.Clear();
                mFromLog = from;
                mToLog = to;
                string where = "DateTime>='" + Helper.ToDateTimeFull(from) + "' and DateTime<='" + Helper.ToDateTimeFull(to) + "' and Type>='1'";
                if (Select(mTable, mFieldsLog, where))
                {
                    while (Read())
                    {
                        AccessControlEvent item = new AccessControlEvent();
                        item.mId = GetInt(0);
                        item.mDateTime = GetDateTime(1);
                        item.mType = GetByte(2);
                        item.mScanner = GetInt(3);
                        item.mScannerItem = GetInt(4);
                        item.mState = GetShort(5);
                        item.mAuthorize = GetShort(6);
                        item.SetBase(item.SetData());
                        mListLog.Add(item);
                    }
                    CloseSelect();
                }
            }
        }

        public static void Select(DateTime from, DateTime to)
        {
            DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            // Reloads when to is today, when today lies within from..to, when from is before
            // mFrom, or when to is after mTo. Example: with January 1–31 cached, a past request
            // for January 5–20 reuses mList, while one ending February 2 reloads. The first call
            // always reloads because mTo starts at the earliest DateTime.
            if (!(!Helper.IsToday(to) && !(today >= from && today <= to) && !(from < mFrom)) || to > mTo)
            {
                // The cache is replaced, not merged, so mList afterwards holds only the new range.
                mList.Clear();
                mFrom = from;
                mTo = to;
                string where = "DateTime>='" + Helper.ToDateTimeFull(from) + "' and DateTime<='" + Helper.ToDateTimeFull(to) + "' and Type='0'";
                if (Select(mTable, mFields, where))
                {
                    while (Read())
                    {
                        AccessControlEvent item = new AccessControlEvent();
                        // Column 0 is the Id, so the field at position i of mFields is read from
                        // column i+1.
                        item.mId = GetInt(0);
                        item.mDateTime = GetDateTime(1);
                        item.mType = GetByte(2);
                        item.mCardNumber = GetLong(3);
                        item.mEmployee = GetInt(4);
                        item.mScanner = GetInt(5);
                        item.mScannerItem = GetInt(6);
                        item.mState = GetShort(7);
                        item.mAuthorize = GetShort(8);
                        item.SetBase(item.SetData());
                        mList.Add(item);
                    }
                    CloseSelect();
                }
            }
        }

        /// <summary>
        /// Replaces mList with the rows matching the given condition and drops the cached range,
        /// so the next Select reads the table again.
        /// </summary>
        public static void SelectWhere(string where)
        {
            SelectClear();
            // No Type filter is added here, so the caller's condition alone decides which rows
            // enter mList.
            if (Select(mTable, mFields, where))
            {
                while (Read())
                {
                    AccessControlEvent item = new AccessControlEvent();
                    item.mId = GetInt(0);
                    item.mDateTime = GetDateTime(1);
                    item.mType = GetByte(2);
                    item.mCardNumber = GetLong(3);
                    item.mEmployee = GetInt(4);
                    item.mScanner = GetInt(5);
                    item.mScannerItem = GetInt(6);
                    item.mState = GetShort(7);
                    item.mAuthorize = GetShort(8);
                    mList.Add(item);
                }
                CloseSelect();
            }
        }

        public static void SelectClear()
        {
            // Setting mTo to the earliest DateTime makes to > mTo true in Select, forcing the next
            // call to reload.
            mFrom = new DateTime(0);
            mTo = new DateTime(0);
            mList.Clear();
        }

        /// <summary>
        /// Filters only the cached mList, so a Select covering from..to must come first; both
        /// bounds are inclusive and the result is a new list in ascending time.
        /// </summary>
        public static List<AccessControlEvent> Get(int employeeId, DateTime from, DateTime to)
        {
            List<AccessControlEvent> events = new List<AccessControlEvent>();
            foreach (AccessControlEvent item in mList)
            {
                if (item.mEmployee != employeeId || item.mDateTime < from || item.mDateTime > to)
                    continue;
                events.Add(item);
            }
            events.Sort(new EventSort());
            return events;
        }

        public static List<AccessControlEvent> Get(DateTime from, DateTime to)
        {
            List<AccessControlEvent> events = new List<AccessControlEvent>();
            foreach (AccessControlEvent item in mList)
            {
                if (item.mDateTime < from || item.mDateTime > to)
                    continue;
                events.Add(item);
            }
            events.Sort(new EventSort());
            return events;
        }

        /// <summary>
        /// Replaces mList with events lacking an employee, then writes the employee id of the
        /// matching card into each row. The count covers rows for which an update was issued; the
        /// objects in mList keep their old mEmployee.
        /// </summary>
        public static int AssignEmployeesToEvents()
        {
            SelectWhere("Employee is NULL or Employee='0'");
            int counter = 0;
            if (mList.Count == 0)
                return 0;
            foreach (AccessControlEvent accessContEvent in mList)
            {
                Card card = Card.Get(accessContEvent.mCardNumber);
                if (card != null && card.mEmployee != null)
                {
                    accessContEvent.Update(mTable, "Employee='" + card.mEmployee.mId + "' where (Id=" + accessContEvent.mId + ")");
                    counter++;
                }
            }
            return counter;
        }
    }

    public class EventSort : IComparer<AccessControlEvent>
    {
        /// <summary>
        /// Orders by time alone; List.Sort is not stable, so events with equal timestamps may come
        /// back in any order.
        /// </summary>
        public int Compare(AccessControlEvent x, AccessControlEvent y)
        {
            return x.mDateTime.CompareTo(y.mDateTime);
        }
    }
}
