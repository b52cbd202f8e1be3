/*
 * Imports employees from two tab-separated files on a timer: AddNew inserts employees whose number
 * is not yet in Employees into the new-employee group, and SetExempt moves listed employees into
 * the exempt group unless their Exempt flag is set. Init must run first to attach the handler;
 * Start enables the timer and runs one pass at once. Each pass updates the table and the in-memory
 * Employee and Group lists together and deletes a file only after all its lines were processed.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Data.SqlClient;
using Renci.SshNet.Common;

namespace PelviRel
{ 
    class EmployeeImport
    {
        public static bool mActive = false;
        public static bool mWorking = false;
        public static String mNewFile = "";
        public static String mNewGroup = "";
        public static String mExemptFile = "";
        public static String mExemptGroup = "";
        public static Timer mTime = new Timer();
        public static char[] mSeparator = new char[] { '\t' };
        public static void Init()
        {
            mTime.Tick += new System.EventHandler(Time_Tick);
            // 300000 ms gives five minutes between passes.
            mTime.Interval = 300000;
            if (mActive)
                Start();
        }
        public static void SetActive(bool active)
        {
            mActive = active;
            if (mActive)
                Start();
            else
                Stop();
        }
        public static void Start()
        {
            mTime.Enabled = true;
            // Runs a pass at once rather than waiting for the first interval.
            Time_Tick(null, null);
        }
        public static void Stop()
        {
            mTime.Enabled = false;
        }
        public static void Time_Tick(object sender, EventArgs e)
        {
            // A tick arriving while a pass runs is dropped, not queued.
            if (mWorking)
                return;
            mWorking = true;
            AddNew();
            SetExempt();
            mWorking = false;
        }
        /// <summary>
        /// Doubles single quotes so text fits inside a quoted SQL literal: a'b becomes a''b.
        /// </summary>
        private static String Escape(String value)
        {
            return value.Replace("'", "''");
        }
        /// <summary>
        /// Lines are name, surname and number separated by tabs, extra columns ignored;
        /// "A\tB\t1024" adds employee A B with number 1024. Lines with under three columns or an
        /// unparsable number are skipped, and existing numbers are left untouched.
        /// </summary>
        public static void AddNew()
        {
            if (String.IsNullOrEmpty(mNewFile) || String.IsNullOrEmpty(mNewGroup))
                return;
            if (!File.Exists(mNewFile))
                return;
            // A result of 0 means the group could not be created; the file then stays for the next
            // pass.
            int groupId = SetGroup(mNewGroup);
            if (groupId == 0)
                return;
            Group group = Group.Get(groupId);
            StreamReader file = File.OpenText(mNewFile);
            if (file == null)
                return;
            while (file.Peek() != -1)
            {
                String line = file.ReadLine();
                String[] values = line.Split(mSeparator);
                if (values.Length < 3)
                    continue;
                long number;
                // The number goes into the SQL unquoted, so only lines whose third column parses
                // as a long go on.
                if (!long.TryParse(values[2], out number))
                    continue;
                object result = SqlBase.ExecuteScalarEmployee(String.Format("select Id from Employees where Number={0}", values[2]));
                if (result == null)
                {
                    // The insert and scope_identity run in one batch and return the Id of this
                    // insert, whatever other clients insert meanwhile. A null result stops the
                    // import and keeps the file, so the next run retries it, and rows already
                    // inserted are then found by Number and skipped.
                    result = SqlBase.ExecuteScalarEmployee(String.Format("insert into Employees (Name,Surname,Number,[Group]) values ('{0}','{1}',{2},{3}) select scope_identity()", Escape(values[0]), Escape(values[1]), values[2], groupId));
                    if (result != null)
                    {
                        Employee employee = new Employee();
                        employee.mId = Convert.ToInt32(result);
                        employee.mName = values[0];
                        employee.mSurname = values[1];
                        employee.mNumber = values[2];
                        employee.mGroup = group;
                        Employee.mList.Add(employee);
                        Group.AddEmployee(employee, false);
                    }
                    else
                    {
                        file.Close();
                        return;
                    }
                }
            }
            file.Close();
            file.Dispose();
            // Marks the employee list changed and deletes the file so its lines are not imported
            // again.
            Helper.SetUpdated(ref Employee.mUpdated);
            File.Delete(mNewFile);
        }
        /// <summary>
        /// Same file format as AddNew, but unknown numbers are skipped and employees already in the
        /// target group or with Exempt set are left alone.
        /// </summary>
        public static void SetExempt()
        {
            if (String.IsNullOrEmpty(mExemptFile) || String.IsNullOrEmpty(mExemptGroup))
                return;
            if (!File.Exists(mExemptFile))
                return;
            int groupId = SetGroup(mExemptGroup);
            if (groupId == 0)
                return;
            Group group = Group.Get(groupId);
            StreamReader file = File.OpenText(mExemptFile);
            if (file == null)
                return;
            while (file.Peek() != -1)
            {
                String line = file.ReadLine();
                String[] values = line.Split(mSeparator);
                if (values.Length < 3)
                    continue;
                long number;
                if (!long.TryParse(values[2], out number))
                    continue;
                object result = SqlBase.ExecuteScalarEmployee(String.Format("select Id from Employees where Number={0}", values[2]));
                if (result != null)
                {
                    int employeeId = Convert.ToInt32(result);
                    object resultGroup = SqlBase.ExecuteScalarEmployee(String.Format("select [Group] from Employees where Id={0}", employeeId));
                    object resultExempt = SqlBase.ExecuteScalarEmployee(String.Format("select Exempt from Employees where Id={0}", employeeId));
                    int groupActualId = Convert.ToInt32(resultGroup);
                    if (!Convert.ToBoolean(resultExempt))
                    {
                        if (groupActualId != groupId)
                        {
                            // The table changes first and memory follows only on success; a failed
                            // update ends the pass and keeps the file.
                            if (SqlBase.ExecuteEmployee(String.Format("update Employees set [Group]={0} where Id={1}", groupId, employeeId)))
                            {
                                Employee employee = Employee.Get(employeeId);
                                if (employee != null)
                                {
                                    // mGroup points back at the old group so RemoveEmployee takes
                                    // the employee out of that group's list, then is set to the
                                    // new group for AddEmployee.
                                    employee.mGroup = Group.Get(groupActualId);
                                    Group.RemoveEmployee(employee);
                                    employee.mGroup = group;
                                    Group.AddEmployee(employee, false);
                                }
                            }
                            else
                            {
                                file.Close();
                                return;
                            }
                        }
                    }
                }
            }
            file.Close();
            file.Dispose();
            Helper.SetUpdated(ref Employee.mUpdated);
            File.Delete(mExemptFile);
        }
        /// <summary>
        /// Returns the Id of the group with this name, creating it in the table and in Group.mList
        /// when missing; returns 0 if the insert yields no Id.
        /// </summary>
        public static int SetGroup(String name)
        {
            object result = SqlBase.ExecuteScalarEmployee(String.Format("select Id from Groups where Name='{0}'", Escape(name)));
            if (result != null)
                return Convert.ToInt32(result);
            result = SqlBase.ExecuteScalarEmployee(String.Format("insert into Groups (Name) values ('{0}') select scope_identity()", Escape(name)));
            if (result != null)
            {
                int groupId = Convert.ToInt32(result);
                Group group = new Group();
                group.mId = groupId;
                group.mName = name;
                Group.mList.Add(group);
                Helper.SetUpdated(ref Group.mUpdated);
                return groupId;
            }
            else
            {
                return 0;
            }
        }
    }
}
