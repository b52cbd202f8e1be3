/*
 * Keeps the name/value rows of the Parameters table in memory and spreads the known ones into
 * settings held by other classes. Select loads every row into mList, assigns recognised names to
 * their targets as it reads, and calls Expert.Set once all rows are in. Set and Get look rows up
 * by name in mList; Set updates an existing row's Value column or inserts a new row. Rows named
 * "Code" can repeat, and their decoded text is split on '|' into mCode, so the first part tells
 * one code kind from another.
 */
using System.Collections.Generic;

namespace PelviRel
{
    public class Parameter : SqlBase
    {
        public string mName = "";
        public string mValue = "";
        public string[] mCode = null;

        private static string mTable = "Parameters";
        /// <summary>
        /// Order must match the Base enum so that SetData fills the same index.
        /// </summary>
        private static string[] mFields = new string[]
        {
            "Name",
            "Value"
        };
        public static List<Parameter> mList = new List<Parameter>();

        public enum Base
        {
            Name,
            Value
        }

        /// <summary>
        /// Names of parameters that Update(Parameters) can write back; the enum text is compared
        /// with mName.
        /// </summary>
        public enum Parameters
        {
            BaseVersion,
            Night,
            WorkingInAbsence
        }

        public Parameter()
        {
            mBase = new string[mFields.Length];
            mData = new string[mFields.Length];
        }

        protected override void SetData(int index)
        {
            switch ((Base)index)
            {
                case Base.Name: mData[index] = mName; break;
                case Base.Value: mData[index] = mValue; break;
            }
        }

        public void Insert()
        {
            Insert(mTable, mFields, SetData());
            mList.Add(this);
        }

        /// <summary>
        /// Only the Value column is written; a parameter's name stays as it was inserted.
        /// </summary>
        public void Update()
        {
            SetData((int)Base.Value);
            Update(mTable, mFields, (int)Base.Value);
        }

        public static void Select()
        {
            if (SqlBase.Select(mTable, mFields) == false) return;
            while (SqlBase.Read())
            {
                Parameter p = new Parameter();
                p.mId = SqlBase.GetInt(0);
                p.mName = SqlBase.GetString(1);
                p.mValue = SqlBase.GetString(2);
                p.SetBase(p.SetData());
                mList.Add(p);
                // Names not listed here are kept in mList only; the Code case passes the whole
                // parameter to Expert.Code.
                switch (p.mName)
                {
                    case "BaseVersion": SqlBaseUtility.mVersionFromBase = p.mValue; break;
                    case "Installation": Expert.SetInstalation(p.mValue); break;
                    case "CompanyName": Expert.mCompanyName = p.mValue; break;
                    case "CompanyAddress": Expert.mCompanyAddress = p.mValue; break;
                    case "Code": Expert.Code(p); break;
                    case "ControlExpertPassword": Settings.mPassword = Helper.Decode(p.mValue); break;
                    case "EventsAuthorizationCard": Settings.mEventsAuthorizationCard = Helper.ToBool(p.mValue); break;
                    case "NewCardBitsNoCheck": Settings.mNewCardBitsNoCheck = Helper.ToBool(p.mValue); break;
                    case "EmployeeImportActive": EmployeeImport.mActive = Helper.ToBool(p.mValue); break;
                    case "EmployeeImportNewFile": EmployeeImport.mNewFile = p.mValue; break;
                    case "EmployeeImportNewGroup": EmployeeImport.mNewGroup = p.mValue; break;
                    case "EmployeeImportExemptFile": EmployeeImport.mExemptFile = p.mValue; break;
                    case "EmployeeImportExemptGroup": EmployeeImport.mExemptGroup = p.mValue; break;
                }
            }
            SqlBase.CloseSelect();
            // Called after all rows are read, so it sees every value assigned above.
            Expert.Set();
        }

        /// <summary>
        /// Writes back the first row whose name equals the enum text; if no such row is loaded,
        /// nothing happens.
        /// </summary>
        public static void Update(Parameters value)
        {
            string n = value.ToString();
            foreach (Parameter p in mList)
                if (p.mName == n)
                {
                    p.Update();
                    return;
                }
        }

        public static void AddCode(string value)
        {
            Parameter p = new Parameter();
            p.mName = "Code";
            // The stored value is Helper.Code of "Activation|" plus the text. mCode is filled from
            // its decoded form, so mCode[0] is "Activation".
            p.mValue = Helper.Code("Activation|" + value);
            p.mCode = Helper.Decode(p.mValue).Split('|');
            p.Insert();
        }

        /// <summary>
        /// Replaces the value of the first Code row whose mCode starts with "Block"; rows with a
        /// null mCode are skipped. If no such row exists, a new Code row is inserted.
        /// </summary>
        public static void SetCodeBlock(string data)
        {
            foreach (Parameter p in mList)
                if (p.mName == "Code" && p.mCode != null && p.mCode[0] == "Block")
                {
                    p.mValue = Helper.Code(data);
                    p.Update();
                    return;
                }
            Parameter pa = new Parameter();
            pa.mName = "Code";
            pa.mValue = Helper.Code(data);
            pa.mCode = Helper.Decode(pa.mValue).Split('|');
            pa.Insert();
        }

        public static void AddComapnyCode()
        {
            Parameter p = new Parameter();
            p.mName = "Code";
            p.mValue = Helper.Code("Company|" + Expert.mCompanyNumber);
            p.Insert();
        }

        /// <summary>
        /// Upsert by name: updates the first matching row, otherwise inserts a new one, which
        /// Insert also adds to mList.
        /// </summary>
        public static void Set(string name, string value)
        {
            Parameter p = Get(name);
            if (p != null)
            {
                p.mValue = value;
                p.Update();
            }
            else
            {
                p = new Parameter();
                p.mName = name;
                p.mValue = value;
                p.Insert();
            }
        }

        public static Parameter Get(string name)
        {
            foreach (Parameter p in mList)
                if (p.mName == name) return p;
            return null;
        }

        /// <summary>
        /// Returns an empty string for an unknown name, so a missing parameter and an empty value
        /// look the same.
        /// </summary>
        public static string GetValue(string name)
        {
            foreach (Parameter p in mList)
                if (p.mName == name) return p.mValue;
            return "";
        }
    }
}
