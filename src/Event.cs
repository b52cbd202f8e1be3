/*
 * Maps rows of the Events table to Event objects and back. The two static readers clear and refill
 * the shared static mList, so each query replaces the previous result. SetData turns one field
 * into the string form the SqlBase writes use. AssignEmployeesToEvents reads events that have no
 * employee, looks up the card each one was recorded with, and writes that card's employee id into
 * the row. GetName turns a type code into a display label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace PelviRel
{
    public class Event : SqlBase
    {
        /// <summary>
        /// The order of these values matches mFields, so (Base)index in SetData picks the field
        /// stored at that index.
        /// </summary>
        public enum Base { DateTime, CardNumber, Type, Employee, Scanner, CorDateTime, CorType, CorUser, Status };

        private static string mTable = "Events";
        private static string[] mFields = { "DateTime", "CardNumber", "Type", "Employee", "Scanner", "CorDateTime", "CorType", "CorUser", "Status" };

        /// <summary>
        /// Holds the result of the last SelectWhere or Select. Every call clears it, so anything
        /// still holding the list sees its contents replaced.
        /// </summary>
        public static List<Event> mList = new List<Event>();

        public DateTime mDateTime = new DateTime(1900, 1, 1);
        public long mCardNumber = 0;
        public int mType = 0;
        public int mEmployee = 0;
        public int mScanner = 0;
        public int mCorDateTime = 0;
        public int mCorType = 0;
        public int mCorUser = 0;
        public int mStatus = 0;

        public Event()
        {
            // Both arrays are sized from mFields, which gives each column index its own slot.
            mBase = new string[mFields.Length];
            mData = new string[mFields.Length];
        }

        /// <summary>
        /// Fills mData[index] for one column. The date goes through Helper.ToDateTimeFull and every
        /// other field through ToString. An index outside Base leaves the slot unchanged.
        /// </summary>
        protected override void SetData(int index)
        {
            switch ((Base)index)
            {
                case Base.DateTime: mData[index] = Helper.ToDateTimeFull(mDateTime); break;
                case Base.CardNumber: mData[index] = mCardNumber.ToString(); break;
                case Base.Type: mData[index] = mType.ToString(); break;
                case Base.Employee: mData[index] = mEmployee.ToString(); break;
                case Base.Scanner: mData[index] = mScanner.ToString(); break;
                case Base.CorDateTime: mData[index] = mCorDateTime.ToString(); break;
                case Base.CorType: mData[index] = mCorType.ToString(); break;
                case Base.CorUser: mData[index] = mCorUser.ToString(); break;
                case Base.Status: mData[index] = mStatus.ToString(); break;
            }
        }

        public void Update()
        {
            Update(mTable, mFields, SetData());
        }

        public static void SelectWhere(string where)
        {
            mList.Clear();
            if (Select(mTable, mFields, where))
            {
                while (Read())
                {
                    Event e = new Event();

                    // Column 0 of the reader is the Id, so the data columns sit one place after
                    // their mFields index: reader column 1 is DateTime and column 9 is Status.
                    e.mId = GetInt(0);
                    e.mDateTime = GetDateTime(1);
                    e.mCardNumber = GetLong(2);
                    // Type and Status are read as bytes and CorType as a short, then widened into
                    // the int fields.
                    e.mType = GetByte(3);
                    e.mEmployee = GetInt(4);
                    e.mScanner = GetInt(5);
                    e.mCorDateTime = GetInt(6);
                    e.mCorType = GetShort(7);
                    e.mCorUser = GetInt(8);
                    e.mStatus = GetByte(9);

                    mList.Add(e);
                }
                CloseSelect();
            }
        }

        public static void Select(DateTime from, DateTime to)
        {
            mList.Clear();
            // Both bounds are inclusive. The dates are formatted with Helper.ToDateTime, not with
            // the full form that SetData writes.
            string where = "DateTime>='" + Helper.ToDateTime(from) + "' and DateTime<='" + Helper.ToDateTime(to) + "'";
            if (Select(mTable, mFields, where))
            {
                while (Read())
                {
                    Event e = new Event();

                    e.mId = GetInt(0);
                    e.mDateTime = GetDateTime(1);
                    e.mCardNumber = GetLong(2);
                    e.mType = GetByte(3);
                    e.mEmployee = GetInt(4);
                    e.mScanner = GetInt(5);
                    e.mCorDateTime = GetInt(6);
                    e.mCorType = GetShort(7);
                    e.mCorUser = GetInt(8);
                    e.mStatus = GetByte(9);
                    // Passes SetData's result to SetBase, which SelectWhere does not do for its
                    // rows.
                    e.SetBase(e.SetData());
                    mList.Add(e);
                }
                CloseSelect();
            }
        }

        public static int AssignEmployeesToEvents()
        {
            // Picks rows whose Employee is NULL or the text '0'.
            SelectWhere("Employee is NULL or Employee='0'");
            int changed = 0;
            foreach (Event e in mList)
            {
                Card card = Card.Get(e.mCardNumber);
                // Events whose card is unknown, or whose card has no employee, are left as they
                // are and are not counted.
                if (card != null && card.mEmployee != null)
                {

                    // Updates only the Employee column of this row, matched by Id. For example, an
                    // event with Id 7 whose card belongs to employee 3 is written as Employee='3'
                    // where (Id=7).
                    e.Update(mTable, "Employee='" + card.mEmployee.mId + "' where (Id=" + e.mId + ")");
                    changed++;
                }
            }
            return changed;
        }

        /// <summary>
        /// Type codes 0, 1 and 2 each get their own Polish label; any other code returns an empty
        /// string.
        /// </summary>
        public static string GetName(int type)
        {
            switch (type)
            {
                case 0: return "Wejście";
                case 1: return "Wyjście";
                case 2: return "Wyjście służbowe";
            }
            return "";
        }
    }
}
