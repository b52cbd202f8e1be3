using System;
using System.Collections.Generic;

namespace PelviRel
{
    /// <summary>
    /// Access card stored in the Cards table. mNumber is the full number read by the scanners,
    /// mVirtualNumber the number printed on the card, mEmployee its owner (null for a free card).
    /// The last-use columns are counted from the event tables when the cards are loaded.
    /// </summary>
    public class Card : SqlBase
    {
        public long mNumber = 0;
        public long mNumberShort = 0;
        public string mVirtualNumber = "";
        public string mCode = "";
        public Employee mEmployee = null;

        public DateTime mLastDateTime = DateTime.MinValue;
        public int mLastEvent = -1;
        public Scanner mLastScanner = null;
        public ScannerItem mLastScannerItem = null;
        public int mUseAccessControlCount = 0;
        public int mUseCount = 0;

        public string VirtualNumber { get { return mVirtualNumber; } }
        public string Code { get { return mCode; } }
        public string EmployeeFullName { get { return mEmployee != null ? mEmployee.FullName : ""; } }
        public string LastDateTime { get { return mLastDateTime != DateTime.MinValue ? Helper.ToDateTimeFull(mLastDateTime) : ""; } }
        public string LastEvent { get { return Event.GetName(mLastEvent); } }
        public string LastScanner { get { return mLastScanner != null ? mLastScanner.Description : ""; } }
        public string LastScannerItem { get { return mLastScannerItem != null ? mLastScannerItem.Description : ""; } }
        public string UseAccessControlCount { get { return mUseAccessControlCount.ToString(); } }
        public string UseCount { get { return mUseCount.ToString(); } }

        private static string mTable = "Cards";
        private static string[] mFields = new string[]
        {
            "Number",
            "NumberShort",
            "VirtualNumber",
            "Code",
            "Employee"
        };
        public static List<Card> mList = new List<Card>();
        public static long mUpdated = 0;

        public enum Base
        {
            Number,
            NumberShort,
            VirtualNumber,
            Code,
            Employee
        }

        public Card()
        {
            mBase = new string[mFields.Length];
            mData = new string[mFields.Length];
        }

        protected override void SetData(int index)
        {
            switch ((Base)index)
            {
                case Base.Number: mData[index] = mNumber.ToString(); break;
                case Base.NumberShort: mData[index] = mNumberShort.ToString(); break;
                case Base.VirtualNumber: mData[index] = mVirtualNumber; break;
                case Base.Code: mData[index] = mCode; break;
                // A free card stores 0.
                case Base.Employee: mData[index] = mEmployee != null ? mEmployee.mId.ToString() : "0"; break;
            }
        }

        /// <summary>
        /// Gives the card to the employee, taking it from its previous owner first.
        /// </summary>
        public void Set(Employee employee)
        {
            if (mEmployee != null) mEmployee.mCards.Remove(this);
            mEmployee = employee;
            if (mEmployee != null) mEmployee.mCards.Add(this);
            Update(Base.Employee);
        }

        /// <summary>
        /// Releases the card and takes it off its owner's card list.
        /// </summary>
        public void Free()
        {
            if (mEmployee != null) mEmployee.mCards.Remove(this);
            FreeEmployee();
        }

        /// <summary>
        /// Releases the card without touching the owner's card list, so the owner may call it while
        /// walking that list.
        /// </summary>
        public void FreeEmployee()
        {
            mEmployee = null;
            Update(Base.Employee);
        }

        public void Insert()
        {
            Insert(mTable, mFields, SetData());
            mList.Add(this);
            Helper.SetUpdated(ref mUpdated);
        }

        public void Update()
        {
            Update(mTable, mFields, SetData());
            Helper.SetUpdated(ref mUpdated);
        }

        public void Update(Base index)
        {
            SetData((int)index);
            Update(mTable, mFields, (int)index);
            Helper.SetUpdated(ref mUpdated);
        }

        public void Delete()
        {
            Delete(mTable);
            mList.Remove(this);
            if (mEmployee != null) mEmployee.mCards.Remove(this);
            Helper.SetUpdated(ref mUpdated);
        }

        /// <summary>
        /// Loads the cards after the employees, linking each to its owner, then counts their uses
        /// in the event tables.
        /// </summary>
        public static void Select()
        {
            mList.Clear();
            if (SqlBase.Select(mTable, mFields) == false) return;
            while (SqlBase.Read())
            {
                Card c = new Card();
                c.mId = SqlBase.GetInt(0);
                c.mNumber = SqlBase.GetLong(1);
                c.mNumberShort = SqlBase.GetLong(2);
                c.mVirtualNumber = SqlBase.GetString(3);
                c.mCode = SqlBase.GetString(4);
                c.mEmployee = Employee.Get(SqlBase.GetInt(5));
                c.SetBase(c.SetData());
                if (c.mEmployee != null) c.mEmployee.mCards.Add(c);
                mList.Add(c);
            }
            SqlBase.CloseSelect();
            SelectUse();
            Sort();
            Helper.SetUpdated(ref mUpdated);
        }

        /// <summary>
        /// Counts the card events and the registrations of every card; the latest of each gives
        /// the last use and the last mode.
        /// </summary>
        private static void SelectUse()
        {
            Dictionary<long, Card> cards = new Dictionary<long, Card>();
            foreach (Card c in mList) cards[c.mNumber] = c;
            Card card;
            DateTime dateTime;
            if (SqlBase.Select("AccessControlEvents", new string[] { "CardNumber", "DateTime", "Scanner", "ScannerItem" }, "Type='0'"))
            {
                while (SqlBase.Read())
                    if (cards.TryGetValue(SqlBase.GetLong(1), out card))
                    {
                        card.mUseAccessControlCount++;
                        dateTime = SqlBase.GetDateTime(2);
                        if (dateTime < card.mLastDateTime) continue;
                        card.mLastDateTime = dateTime;
                        card.mLastScanner = Scanner.Get(SqlBase.GetInt(3));
                        card.mLastScannerItem = card.mLastScanner != null ? card.mLastScanner.GetItem(SqlBase.GetInt(4)) : null;
                    }
                SqlBase.CloseSelect();
            }
            Dictionary<Card, DateTime> last = new Dictionary<Card, DateTime>();
            if (SqlBase.Select("Events", new string[] { "CardNumber", "DateTime", "Type" }))
            {
                while (SqlBase.Read())
                    if (cards.TryGetValue(SqlBase.GetLong(1), out card))
                    {
                        card.mUseCount++;
                        dateTime = SqlBase.GetDateTime(2);
                        if (last.ContainsKey(card) && dateTime < last[card]) continue;
                        last[card] = dateTime;
                        card.mLastEvent = SqlBase.GetByte(3);
                    }
                SqlBase.CloseSelect();
            }
        }

        public static Card Get(long number)
        {
            foreach (Card c in mList)
                if (c.mNumber == number) return c;
            return null;
        }

        public static bool Exist(long number)
        {
            return Get(number) != null;
        }

        public static List<Card> GetFree()
        {
            List<Card> cards = new List<Card>();
            foreach (Card c in mList)
                if (c.mEmployee == null) cards.Add(c);
            return cards;
        }

        /// <summary>
        /// Virtual numbers in use; ones that are not a number are left out.
        /// </summary>
        public static List<int> GetNumbers()
        {
            List<int> numbers = new List<int>();
            int number;
            foreach (Card c in mList)
                if (int.TryParse(c.mVirtualNumber, out number)) numbers.Add(number);
            return numbers;
        }

        /// <summary>
        /// Lowest number from 1 up that is not in the list; it is added to the list as taken.
        /// </summary>
        public static int GetFirstFreeCardNumber(List<int> numbers)
        {
            int number = 1;
            while (numbers.Contains(number)) number++;
            numbers.Add(number);
            return number;
        }

        public static void Sort()
        {
            mList.Sort(new CardSort());
        }
    }

    public class CardSort : IComparer<Card>
    {
        /// <summary>
        /// Numeric virtual numbers in number order, before any that are not a number.
        /// </summary>
        public int Compare(Card x, Card y)
        {
            int a, b;
            bool na = int.TryParse(x.mVirtualNumber, out a), nb = int.TryParse(y.mVirtualNumber, out b);
            if (na && nb) return a.CompareTo(b);
            if (na != nb) return na ? -1 : 1;
            return x.mVirtualNumber.CompareTo(y.mVirtualNumber);
        }
    }
}
