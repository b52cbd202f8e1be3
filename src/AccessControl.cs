using System.Collections.Generic;

namespace PelviRel
{
    /// <summary>
    /// Rights of one card on one scanner, stored in the AccessControl table. mReaders holds one
    /// value a reader port (index = port - 1): "0" no access, "1" access, any other value the name
    /// of the card time zone the access is limited to.
    /// </summary>
    public class AccessControl : SqlBase
    {
        public Card mCard = null;
        public Scanner mScanner = null;
        public string[] mReaders = new string[] { "0", "0", "0", "0", "0", "0" };

        private static string mTable = "AccessControl";
        private static string[] mFields = new string[]
        {
            "Card",
            "Scanner",
            "Reader1",
            "Reader2",
            "Reader3",
            "Reader4",
            "Reader5",
            "Reader6"
        };
        public static List<AccessControl> mList = new List<AccessControl>();

        public enum Base
        {
            Card,
            Scanner,
            Reader1,
            Reader2,
            Reader3,
            Reader4,
            Reader5,
            Reader6
        }

        public AccessControl()
        {
            mBase = new string[mFields.Length];
            mData = new string[mFields.Length];
        }

        protected override void SetData(int index)
        {
            switch ((Base)index)
            {
                case Base.Card: mData[index] = mCard.mId.ToString(); break;
                case Base.Scanner: mData[index] = mScanner.mId.ToString(); break;
                default: mData[index] = mReaders[index - (int)Base.Reader1]; break;
            }
        }

        /// <summary>
        /// Grid text of a reader: "0" or "1" as stored, a time zone by its code.
        /// </summary>
        public string GetAuthorize(int reader)
        {
            string value = mReaders[reader];
            if (value == "0" || value == "1") return value;
            TimeZone tz = TimeZone.GetByName(value);
            return tz != null ? tz.mCode : value;
        }

        /// <summary>
        /// True when any reader gives access, with or without a time zone.
        /// </summary>
        public bool IsAssigned()
        {
            foreach (string value in mReaders)
                if (value != "0" && value != "") return true;
            return false;
        }

        public void Insert()
        {
            Insert(mTable, mFields, SetData());
            mList.Add(this);
        }

        /// <summary>
        /// Stores the value of one reader (index = port - 1).
        /// </summary>
        public void Update(int reader)
        {
            int index = (int)Base.Reader1 + reader;
            SetData(index);
            Update(mTable, mFields, index);
        }

        /// <summary>
        /// Loads the rights after the cards and scanners; rows whose card or scanner is gone are
        /// skipped.
        /// </summary>
        public static void Select()
        {
            mList.Clear();
            // The Card column holds the card's row id, not its number, so a changed number keeps
            // the link.
            Dictionary<int, Card> cards = new Dictionary<int, Card>();
            foreach (Card card in Card.mList) cards[card.mId] = card;
            if (SqlBase.Select(mTable, mFields) == false) return;
            while (SqlBase.Read())
            {
                AccessControl a = new AccessControl();
                a.mId = SqlBase.GetInt(0);
                cards.TryGetValue(SqlBase.GetInt(1), out a.mCard);
                a.mScanner = Scanner.Get(SqlBase.GetInt(2));
                for (int i = 0; i < a.mReaders.Length; i++) a.mReaders[i] = SqlBase.GetString(3 + i);
                if (a.mCard == null || a.mScanner == null) continue;
                a.SetBase(a.SetData());
                mList.Add(a);
            }
            SqlBase.CloseSelect();
        }

        /// <summary>
        /// The rights of the card on the scanner; a new unsaved one (mId 0, no access) when none
        /// is stored yet.
        /// </summary>
        public static AccessControl Get(Card card, Scanner scanner)
        {
            foreach (AccessControl a in mList)
                if (a.mCard == card && a.mScanner == scanner) return a;
            AccessControl access = new AccessControl();
            access.mCard = card;
            access.mScanner = scanner;
            return access;
        }

        public static bool IsAssigned(Card card)
        {
            foreach (AccessControl a in mList)
                if (a.mCard == card && a.IsAssigned()) return true;
            return false;
        }

        public static bool IsAssigned(Scanner scanner, Card card)
        {
            foreach (AccessControl a in mList)
                if (a.mCard == card && a.mScanner == scanner && a.IsAssigned()) return true;
            return false;
        }
    }
}
