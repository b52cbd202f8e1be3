namespace PelviRel
{
    /// <summary>
    /// The licence row of the Licences table. mCode is the licence data as stored (coded with
    /// Helper.Code), mDetails its decoded blocks: first the request sent to the licence server,
    /// later the licence the server generated for it.
    /// </summary>
    public class Licence : SqlBase
    {
        public string mCode = "";
        public LicenceData mDetails = new LicenceData();

        private static string mTable = "Licences";
        private static string[] mFields = new string[]
        {
            "Licence"
        };
        /// <summary>
        /// The one licence row; not yet stored (mId 0) until the first request or licence.
        /// </summary>
        public static Licence mLicence = new Licence();
        /// <summary>
        /// True once a generated licence is stored, whether or not it matches this installation.
        /// </summary>
        public static bool mExist = false;

        public enum Base
        {
            Licence
        }

        public Licence()
        {
            mBase = new string[mFields.Length];
            mData = new string[mFields.Length];
        }

        protected override void SetData(int index)
        {
            switch ((Base)index)
            {
                case Base.Licence: mData[index] = mCode; break;
            }
        }

        /// <summary>
        /// Stores the field, inserting the row when it is not stored yet.
        /// </summary>
        public void Update(Base index)
        {
            if (mId == 0) Insert(mTable, mFields, SetData());
            else
            {
                SetData((int)index);
                Update(mTable, mFields, (int)index);
            }
            if (mDetails.Generated()) mExist = true;
        }

        public static void Select()
        {
            mLicence = new Licence();
            mExist = false;
            if (SqlBase.Select(mTable, mFields) == false) return;
            // Only the first row counts; Set and Update keep a single one.
            if (SqlBase.Read())
            {
                mLicence.mId = SqlBase.GetInt(0);
                mLicence.mCode = SqlBase.GetString(1);
                mLicence.mDetails.Set(Helper.Decode(mLicence.mCode));
                mLicence.SetBase(mLicence.SetData());
                mExist = mLicence.mDetails.Generated();
            }
            SqlBase.CloseSelect();
        }

        /// <summary>
        /// Stores a licence request sent to the server in place of what was stored before.
        /// </summary>
        public static void Set(string request)
        {
            mLicence.mCode = Helper.Code(request);
            mLicence.mDetails = new LicenceData(request);
            mLicence.Update(Base.Licence);
        }

        /// <summary>
        /// True only for a licence the server generated for this company, program and one of
        /// this machine's networks.
        /// </summary>
        public static bool Corrected()
        {
            return mLicence.mDetails.Generated() && mLicence.mDetails.Match();
        }
    }
}
