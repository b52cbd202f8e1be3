using System.Collections.Generic;

namespace PelviRel
{
    /// <summary>
    /// Weekly card time zone stored in the TimeZones table. mName identifies it in the
    /// controllers, mCode is the short text shown in the access grid. mZone and mInfo hold one
    /// entry a day, index 0 being Sunday; the scanners number the days from 1.
    /// </summary>
    public class TimeZone : SqlBase
    {
        public string mName = "";
        public string mCode = "";
        public string[] mZone = new string[] { "", "", "", "", "", "", "" };
        public string[] mInfo = new string[] { "", "", "", "", "", "", "" };

        public string Description { get { return mCode != "" ? mName + "\n[" + mCode + "]" : mName; } }
        public string DescriptionMenu { get { return mCode != "" ? mName + " [" + mCode + "]" : mName; } }

        private static string mTable = "TimeZones";
        private static string[] mFields = new string[]
        {
            "Name",
            "Code",
            "Zone1",
            "Zone2",
            "Zone3",
            "Zone4",
            "Zone5",
            "Zone6",
            "Zone7"
        };
        public static List<TimeZone> mList = new List<TimeZone>();
        public static long mUpdated = 0;
        /// <summary>
        /// Changed by whoever changes a code, so the access grid showing the codes is rebuilt.
        /// </summary>
        public static long mUpdatedCode = 0;

        public enum Base
        {
            Name,
            Code,
            Zone1,
            Zone2,
            Zone3,
            Zone4,
            Zone5,
            Zone6,
            Zone7
        }

        public TimeZone()
        {
            mBase = new string[mFields.Length];
            mData = new string[mFields.Length];
        }

        protected override void SetData(int index)
        {
            switch ((Base)index)
            {
                case Base.Name: mData[index] = mName; break;
                case Base.Code: mData[index] = mCode; break;
                default: mData[index] = mZone[index - (int)Base.Zone1]; break;
            }
        }

        /// <summary>
        /// Display text of a day's zone: each of its comma-separated periods on a line of its own.
        /// </summary>
        public static string Info(string zone)
        {
            return zone.Replace(",", "\n");
        }

        public void Set(int day, string zone)
        {
            mZone[day] = zone;
            mInfo[day] = Info(zone);
        }

        public void Insert()
        {
            Insert(mTable, mFields, SetData());
            mList.Add(this);
            Helper.SetUpdated(ref mUpdated);
        }

        public void Update(Base index)
        {
            SetData((int)index);
            Update(mTable, mFields, (int)index);
        }

        public void UpdateDay(int day)
        {
            Update(Base.Zone1 + day);
        }

        public void Delete()
        {
            Delete(mTable);
            mList.Remove(this);
            Helper.SetUpdated(ref mUpdated);
        }

        public static void Select()
        {
            mList.Clear();
            if (SqlBase.Select(mTable, mFields) == false) return;
            while (SqlBase.Read())
            {
                TimeZone tz = new TimeZone();
                tz.mId = SqlBase.GetInt(0);
                tz.mName = SqlBase.GetString(1);
                tz.mCode = SqlBase.GetString(2);
                for (int day = 0; day < 7; day++) tz.Set(day, SqlBase.GetString(3 + day));
                tz.SetBase(tz.SetData());
                mList.Add(tz);
            }
            SqlBase.CloseSelect();
            Helper.SetUpdated(ref mUpdated);
            Helper.SetUpdated(ref mUpdatedCode);
        }

        public static TimeZone GetByName(string name)
        {
            foreach (TimeZone tz in mList)
                if (tz.mName == name) return tz;
            return null;
        }
    }
}
