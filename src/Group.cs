using System.Collections.Generic;

namespace PelviRel
{
    /// <summary>
    /// Employee group stored in the Groups table. Each group keeps its own employee list; mAny
    /// (id 0) stands for all employees and mExempt for the exempt ones, neither is stored.
    /// </summary>
    public class Group : SqlBase
    {
        public string mName = "";
        public List<Employee> mEmployees = new List<Employee>();

        private static string mTable = "Groups";
        private static string[] mFields = new string[]
        {
            "Name"
        };
        public static List<Group> mList = new List<Group>();
        public static long mUpdated = 0;
        public static Group mAny = new Group(0, "- Wszyscy -");
        public static Group mExempt = new Group(-1, "- Zwolnieni -");

        public enum Base
        {
            Name
        }

        public Group()
        {
            mBase = new string[mFields.Length];
            mData = new string[mFields.Length];
        }

        private Group(int id, string name) : this()
        {
            mId = id;
            mName = name;
        }

        protected override void SetData(int index)
        {
            switch ((Base)index)
            {
                case Base.Name: mData[index] = mName; break;
            }
        }

        /// <summary>
        /// True when the group holds any employee; for mAny, when any employee is loaded.
        /// </summary>
        public bool IsAny()
        {
            return GetEmployees(this).Count > 0;
        }

        /// <summary>
        /// True when a view of the given group shows this group's employees: the group itself or
        /// mAny.
        /// </summary>
        public bool Contain(Group group)
        {
            return group == this || group == mAny;
        }

        public void Insert()
        {
            Insert(mTable, mFields, SetData());
            mList.Add(this);
            Sort();
            Helper.SetUpdated(ref mUpdated);
        }

        public void Update()
        {
            Update(mTable, mFields, SetData());
            Sort();
            Helper.SetUpdated(ref mUpdated);
        }

        public void Delete()
        {
            Delete(mTable);
            mList.Remove(this);
            // The employees fall back to mAny, as an unknown group id does when they are loaded.
            foreach (Employee e in mEmployees) e.mGroup = mAny;
            mEmployees.Clear();
            Helper.SetUpdated(ref mUpdated);
        }

        public static void Select()
        {
            mList.Clear();
            if (SqlBase.Select(mTable, mFields) == false) return;
            while (SqlBase.Read())
            {
                Group g = new Group();
                g.mId = SqlBase.GetInt(0);
                g.mName = SqlBase.GetString(1);
                g.SetBase(g.SetData());
                mList.Add(g);
            }
            SqlBase.CloseSelect();
            Sort();
            Helper.SetUpdated(ref mUpdated);
        }

        public static Group Get(int id)
        {
            foreach (Group g in mList)
                if (g.mId == id) return g;
            return null;
        }

        /// <summary>
        /// Returns a new list, so callers may add to it: every loaded employee for mAny, the
        /// exempt ones for mExempt, the group's own employees otherwise and none for null.
        /// </summary>
        public static List<Employee> GetEmployees(Group group)
        {
            if (group == null) return new List<Employee>();
            if (group == mAny)
            {
                List<Employee> all = new List<Employee>(Employee.mList);
                all.Sort(new EmployeeSort());
                return all;
            }
            return new List<Employee>(group.mEmployees);
        }

        /// <summary>
        /// Adds the employee to the list of its own mGroup; pass sort false while loading many and
        /// call Sort once at the end.
        /// </summary>
        public static void AddEmployee(Employee employee, bool sort)
        {
            if (employee.mGroup == null || employee.mGroup == mAny) return;
            if (employee.mGroup.mEmployees.Contains(employee) == false) employee.mGroup.mEmployees.Add(employee);
            if (sort) employee.mGroup.mEmployees.Sort(new EmployeeSort());
        }

        public static void AddExemptEmployee(Employee employee, bool sort)
        {
            if (mExempt.mEmployees.Contains(employee) == false) mExempt.mEmployees.Add(employee);
            if (sort) mExempt.mEmployees.Sort(new EmployeeSort());
        }

        /// <summary>
        /// Removes the employee from its mGroup's list and from the exempt list; mGroup itself is
        /// left as it is.
        /// </summary>
        public static void RemoveEmployee(Employee employee)
        {
            if (employee.mGroup != null) employee.mGroup.mEmployees.Remove(employee);
            mExempt.mEmployees.Remove(employee);
        }

        public static void Sort()
        {
            mList.Sort((x, y) => x.mName.CompareTo(y.mName));
            foreach (Group g in mList) g.mEmployees.Sort(new EmployeeSort());
            mExempt.mEmployees.Sort(new EmployeeSort());
        }
    }
}
