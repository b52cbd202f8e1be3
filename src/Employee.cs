/*
 * Holds one employee row from the Employees table in memory and keeps a static list of loaded
 * non-exempt employees, along with group, card and office bookkeeping. Select reads all rows and
 * resolves each group id to a Group. It also registers the office, snapshots the field values
 * through SetData and SetBase, and hands the employee to its group. Edits go through Insert,
 * Update or Update(Base), which build mData from the fields via SetData and write the table.
 * Delete also frees the employee's cards and takes it out of its group. Each insert, update,
 * delete and Select stamps mUpdated through Helper.SetUpdated.
 */
using System.Collections.Generic;
using System.Drawing;

namespace PelviRel
{
    public class Employee : SqlBase
    {
        public Group mGroup;
        public string FullName
        {
            get
            {
                // Surname comes first; with an empty surname only the name is returned, so no
                // leading space appears.
                return mSurname != "" ? mSurname + " " + mName : mName;
            }
        }
        public string FullNameBreak
        {
            get
            {
                // Same order as FullName, but surname and name are split over two lines.
                return mSurname != "" ? mSurname + "\n" + mName : mName;
            }
        }
        public string GroupName
        {
            get
            {
                return mGroup != null ? mGroup.mName : "";
            }
        }

        public string mName = "";
        public string mSurname = "";
        public string mNumber = "";
        public string mOffice = "";
        public Image mPhoto = null;
        public string mInfoMain = "";
        public string mInfoAddon = "";
        public bool mExempt = false;
        public List<Card> mCards = new List<Card>();

        private static string mTable = "Employees";
        /// <summary>
        /// Column order must match the Base enum, since SetData maps each Base value to the same
        /// index in mData; Group is bracketed because GROUP is an SQL keyword.
        /// </summary>
        private static string[] mFields = new string[]
        {
            "Name",
            "Surname",
            "Number",
            "[Group]",
            "Office",
            "InfoMain",
            "InfoAddon",
            "Exempt"
        };
        public static List<Employee> mList = new List<Employee>();
        public static long mUpdated = 0;

        public enum Base
        {
            Name,
            Surname,
            Number,
            Group,
            Office,
            InfoMain,
            InfoAddon,
            Exempt
        }

        public Employee()
        {
            mBase = new string[mFields.Length];
            mData = new string[mFields.Length];
        }

        /// <summary>
        /// Copies one field into mData at the given position; the Group case reads mGroup.mId, so a
        /// group must be set before this column is written.
        /// </summary>
        protected override void SetData(int index)
        {
            switch ((Base)index)
            {
                case Base.Name: mData[index] = mName; break;
                case Base.Surname: mData[index] = mSurname; break;
                case Base.Number: mData[index] = mNumber; break;
                case Base.Group: mData[index] = mGroup.mId.ToString(); break;
                case Base.Office: mData[index] = mOffice; break;
                case Base.InfoMain: mData[index] = mInfoMain; break;
                case Base.InfoAddon: mData[index] = mInfoAddon; break;
                case Base.Exempt: mData[index] = Helper.ToBool(mExempt); break;
            }
        }

        public void SetGroup(Group group)
        {
            // Reassigning the same group does nothing; otherwise the employee leaves the old group
            // before joining the new one.
            if (mGroup == group) return;
            if (mGroup != null) Group.RemoveEmployee(this);
            mGroup = group;
            Group.AddEmployee(this, true);
        }

        public void SetOffice(string office)
        {
            if (mOffice == office) return;
            mOffice = office;
            // Registers the office name in the shared sorted Office list; empty names are skipped
            // there.
            Office.Add(mOffice);
        }

        /// <summary>
        /// Splits at the last space: everything before it becomes the surname and the last word the
        /// name, e.g. "A B C" gives surname "A B" and name "C". With no space, or a space only at
        /// position 0, the whole text becomes the surname and the name is cleared. Empty input
        /// leaves both fields unchanged.
        /// </summary>
        public void SetFullName(string fullName)
        {
            if (fullName == "") return;
            int index = fullName.LastIndexOf(' ');
            if (index > 0)
            {
                mSurname = fullName.Substring(0, index);
                mName = fullName.Substring(index + 1);
            }
            else
            {
                mSurname = fullName;
                mName = "";
            }
        }

        /// <summary>
        /// Joins the virtual numbers of all cards with ", ", e.g. two cards 12 and 34 give "12,
        /// 34"; no cards gives an empty string.
        /// </summary>
        public string GetCard()
        {
            string s = "";
            for (int i = 0; i < mCards.Count; i++)
                s += (s != "" ? ", " : "") + mCards[i].mVirtualNumber;
            return s;
        }

        public Image GetPhoto()
        {
            // Loads the photo on first request and caches it in mPhoto.
            if (mPhoto == null) mPhoto = GetEmployeePhoto();
            return mPhoto;
        }

        /// <summary>
        /// Matches the text against the name, the surname, and both the "name surname" and "surname
        /// name" orders, so a query that spans both parts still hits. Only the employee's text is
        /// lowercased, so the caller must pass lowercase search text.
        /// </summary>
        public bool Search(string search)
        {
            string n = mName.ToLower();
            string s = mSurname.ToLower();
            string w = n + " " + s;
            string ws = s + " " + n;
            if (n.IndexOf(search) != -1 || s.IndexOf(search) != -1 || w.IndexOf(search) != -1 || ws.IndexOf(search) != -1) return true;
            return false;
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

        /// <summary>
        /// Refreshes just the one mData slot and writes only that column, leaving the other stored
        /// fields untouched.
        /// </summary>
        public void Update(Base index)
        {
            SetData((int)index);
            Update(mTable, mFields, (int)index);
            Helper.SetUpdated(ref mUpdated);
        }

        public void UpdatePhoto()
        {
            UpdatePhoto(mTable, mPhoto);
        }

        public void Delete()
        {
            Delete(mTable);
            mList.Remove(this);
            // Cards are released before the list is cleared, so each card drops its link to this
            // employee.
            foreach (Card card in mCards) card.FreeEmployee();
            mCards.Clear();
            Group.RemoveEmployee(this);
            Helper.SetUpdated(ref mUpdated);
        }

        public static void Select()
        {
            if (SqlBase.Select(mTable, mFields) == false) return;
            Group group = null;
            while (SqlBase.Read())
            {
                // Reader column 0 is the id, so each field in mFields sits one column later:
                // Group, fourth in mFields, is column 4. An unknown group id falls back to
                // Group.mAny.
                group = Group.Get(SqlBase.GetInt(4));
                if (group == null) group = Group.mAny;
                Employee e = new Employee();
                e.mId = SqlBase.GetInt(0);
                e.mName = SqlBase.GetString(1);
                e.mSurname = SqlBase.GetString(2);
                e.mNumber = SqlBase.GetString(3);
                e.mGroup = group;
                e.SetOffice(SqlBase.GetString(5));
                e.mInfoMain = SqlBase.GetString(6);
                e.mInfoAddon = SqlBase.GetString(7);
                e.mExempt = SqlBase.GetBool(8);
                e.SetBase(e.SetData());
                // Exempt employees only join their group's exempt set and are kept out of mList,
                // so Get(id) does not find them.
                if (e.mExempt == true) Group.AddExemptEmployee(e, false);
                else
                {
                    Group.AddEmployee(e, false);
                    mList.Add(e);
                }
            }
            SqlBase.CloseSelect();
            // Groups are sorted once, after all rows are added, rather than per row.
            Group.Sort();
            Helper.SetUpdated(ref mUpdated);
        }

        public static Employee Get(int id)
        {
            foreach (Employee e in mList)
                if (e.mId == id) return e;
            return null;
        }

        public static string GetFullName(int id)
        {
            Employee employee = Get(id);
            return employee != null ? employee.FullName : "";
        }

        public static int GetCard(int id)
        {
            Employee employee = Get(id);
            // Returns the first card's virtual number as an int. It returns 0 when the employee is
            // not in mList or has no cards, and 0 is also the fallback passed to Helper.ParseInt.
            return employee != null ? employee.mCards.Count > 0 ? Helper.ParseInt(employee.mCards[0].mVirtualNumber, 0) : 0 : 0;
        }

        public static void Sort()
        {
            mList.Sort(new EmployeeSort());
        }

        public class Office
        {
            public static List<string> mList = new List<string>();

            /// <summary>
            /// Adds a non-empty office that is not yet listed, re-sorts and returns true;
            /// duplicates and empty names return false.
            /// </summary>
            public static bool Add(string office)
            {
                if (office != "" && Exist(office) == false)
                {
                    mList.Add(office);
                    mList.Sort();
                    return true;
                }
                return false;
            }

            public static bool Exist(string office)
            {
                return (mList.IndexOf(office) == -1 ? false : true);
            }
        }
    }

    public class EmployeeSort : IComparer<Employee>
    {
        public int Compare(Employee x, Employee y)
        {
            // Orders by FullName, so by surname first, using string.CompareTo.
            return x.FullName.CompareTo(y.FullName);
        }
    }
}
