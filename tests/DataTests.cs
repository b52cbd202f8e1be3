/*
 * Sets up a SQL Server database for the data tests and tests the data layer against it.
 * SqlServerFixture is built once for the "SqlServer" collection. It connects with a login taken
 * from environment variables, has SqlBaseUtility.Create make a new login with an expert database
 * and a photo database, points the settings at them and initializes SqlBase. Every class in the
 * collection calls Apply in its constructor, because some tests change the settings. DataTests
 * cover the trial start, parameters, employees, events, access control events and a refused
 * password.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using Xunit;

// The tests share the program's static lists and settings, so they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PelviRel.Tests
{
    /// <summary>
    /// The SQL server on 127.0.0.1 (port CE_SQL_PORT, login CE_SQL_USER / CE_SQL_PASSWORD):
    /// a new login with its two databases, made by the program's own SqlBaseUtility.Create, and
    /// the program connected to them as after FormBase.
    /// </summary>
    public class SqlServerFixture
    {
        /// <summary>
        /// The server login used to create databases, kept apart from the program's own login set
        /// in Apply.
        /// </summary>
        public SqlConnectionStringBuilder mServer = new SqlConnectionStringBuilder();
        /// <summary>
        /// Holds the result of Create, which the first test asserts.
        /// </summary>
        public bool mCreated;

        public SqlServerFixture()
        {
            mServer.DataSource = "127.0.0.1\\SQLExpress," + Env("CE_SQL_PORT", "1433");
            mServer.UserID = Env("CE_SQL_USER", "sa");
            mServer.Password = Env("CE_SQL_PASSWORD", "ControlExpert.1");
            // Fails here, without a message box, when the server is not there.
            using (SqlConnection connection = new SqlConnection(mServer.ToString()))
                connection.Open();

            // A name built from the current time to the millisecond, so each run gets its own
            // login and databases.
            mName = "Expert" + DateTime.Now.ToString("MMddHHmmssfff");
            // The new login's password is "PelviRel", the same value Apply writes into the
            // settings. The databases are named mName and mName + "Photo".
            mCreated = SqlBaseUtility.Create(mServer, mName, "PelviRel", mName, mName + "Photo");
            Apply();
            // Both initializations run after Apply, so they connect with the new login to the new
            // databases.
            SqlBase.Init();
            SqlBase.InitPhoto();
        }

        readonly string mName;

        /// <summary>
        /// Sets the connection settings to the new login and databases (other tests change them).
        /// </summary>
        public void Apply()
        {
            Settings.mBaseSource = mServer.DataSource;
            Settings.mBaseUser = mName;
            Settings.mBasePassword = "PelviRel";
            Settings.mBaseExpert = mName;
            Settings.mBaseExpertPhoto = mName + "Photo";
        }

        static string Env(string name, string value)
        {
            string s = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(s) ? value : s;
        }
    }

    /// <summary>
    /// This definition links the fixture to the "SqlServer" collection, so xUnit builds one
    /// SqlServerFixture for all classes marked with that name.
    /// </summary>
    [CollectionDefinition("SqlServer")]
    public class SqlServerCollection : ICollectionFixture<SqlServerFixture> { }

    [Collection("SqlServer")]
    public class DataTests
    {
        readonly SqlServerFixture mFixture;

        public DataTests(SqlServerFixture fixture)
        {
            mFixture = fixture;
            mFixture.Apply();
        }

        [Fact]
        public void CreatedDatabaseStartsTheTrial()
        {
            Assert.True(mFixture.mCreated);
            // The list is cleared before Select, so the values read come from the database.
            Parameter.mList.Clear();
            Parameter.Select();
            // The version stored in the database must equal the program's version, and Check must
            // accept it.
            Assert.Equal(SqlBaseUtility.mVersion, SqlBaseUtility.mVersionFromBase);
            Assert.True(SqlBaseUtility.Check());
            Assert.Equal("Demo", Expert.mTrialData[0]);

            // CheckTrial starts the trial and stores today's date as the second trial value. A new
            // Select reads that value back.
            Expert.CheckTrial();
            Assert.True(Expert.mTrial);
            Parameter.mList.Clear();
            Parameter.Select();
            Assert.Equal(Helper.ToDate(DateTime.Now), Expert.mTrialData[1]);
        }

        [Fact]
        public void ParameterIsWrittenAndReadBack()
        {
            // The quote in the value must be stored unchanged. Setting the same name again must
            // update the row, which Single below confirms.
            Parameter.Set("TestValue", "pierwsza 'wartość'");
            Assert.True(Parameter.Get("TestValue").mId > 0);
            Parameter.Set("TestValue", "druga");
            Parameter.mList.Clear();
            Parameter.Select();
            Assert.Single(Parameter.mList.FindAll(p => p.mName == "TestValue"));
            Assert.Equal("druga", Parameter.GetValue("TestValue"));
        }

        [Fact]
        public void EmployeeIsWrittenReadBackAndDeleted()
        {
            Employee e = new Employee();
            e.mName = "Anna";
            e.mSurname = "Nowak";
            e.mNumber = "17";
            e.mGroup = Group.mAny;
            e.mOffice = "Biuro";
            e.mInfoMain = "Księgowość";
            e.Insert();
            Assert.True(e.mId > 0);
            e.mInfoAddon = "pokój 4";
            e.Update();
            e.mExempt = false;
            e.mOffice = "Magazyn";
            // Update is given Employee.Base.Office to choose the column to write.
            e.Update(Employee.Base.Office);
            // An 8×8 bitmap is enough to show that UpdatePhoto writes a photo that GetPhoto can
            // return.
            e.mPhoto = new Bitmap(8, 8);
            e.UpdatePhoto();

            Employee.mList.Clear();
            Employee.Select();
            Employee r = Employee.Get(e.mId);
            Assert.NotNull(r);
            // FullName puts the surname before the first name.
            Assert.Equal("Nowak Anna", r.FullName);
            Assert.Equal("17", r.mNumber);
            Assert.Equal("Magazyn", r.mOffice);
            Assert.Equal("Księgowość", r.mInfoMain);
            Assert.Equal("pokój 4", r.mInfoAddon);
            Assert.False(r.mExempt);
            Assert.NotNull(r.GetPhoto());

            // After Delete and a fresh Select, Get finds no employee with that id.
            r.Delete();
            Employee.mList.Clear();
            Employee.Select();
            Assert.Null(Employee.Get(e.mId));
        }

        [Fact]
        public void EventsAreSelectedByDate()
        {
            Assert.True(SqlBase.InitEvent());
            // As the events screen adds a registration.
            Assert.True(SqlBase.InsertEvent("insert into Events (DateTime, CardNumber, Type, Scanner) values ('20310315 10:20:30', '123456789012', '1', '4')"));

            // A search of the day before finds nothing, and a search of the event's own day finds
            // only this row.
            Event.Select(new DateTime(2031, 3, 14), new DateTime(2031, 3, 14, 23, 59, 0));
            Assert.Empty(Event.mList);
            Event.Select(new DateTime(2031, 3, 15), new DateTime(2031, 3, 15, 23, 59, 0));
            Event e = Assert.Single(Event.mList);
            Assert.Equal(new DateTime(2031, 3, 15, 10, 20, 30), e.mDateTime);
            Assert.Equal(123456789012L, e.mCardNumber);
            Assert.Equal(1, e.mType);
            Assert.Equal(4, e.mScanner);
            // Zero shows that no employee is linked to the event.
            Assert.Equal(0, e.mEmployee);

            e.mStatus = 2;
            e.Update();
            Event.Select(new DateTime(2031, 3, 15), new DateTime(2031, 3, 15, 23, 59, 0));
            Assert.Equal(2, Assert.Single(Event.mList).mStatus);
        }

        [Fact]
        public void AccessControlEventsAreSelectedByDate()
        {
            Assert.True(SqlBase.InitEvent());
            // As a scanner thread writes a card event (Type 0) and a door log (Type 1).
            InsertAccessControlEvent(new DateTime(2031, 4, 20, 8, 0, 5), 0, 987654321L, 3, 1);
            InsertAccessControlEvent(new DateTime(2031, 4, 20, 8, 0, 9), 1, 0L, 11, 0);
            InsertAccessControlEvent(new DateTime(2031, 4, 22, 8, 0, 0), 0, 555L, 1, 1);

            // SelectClear empties the list first. Select must then return only the Type 0 card
            // event, even though a Type 1 log shares its day.
            AccessControlEvent.SelectClear();
            AccessControlEvent.Select(new DateTime(2031, 4, 20), new DateTime(2031, 4, 20, 23, 59, 59));
            AccessControlEvent card = Assert.Single(AccessControlEvent.mList);
            Assert.Equal(new DateTime(2031, 4, 20, 8, 0, 5), card.mDateTime);
            Assert.Equal(987654321L, card.mCardNumber);
            Assert.Equal(7, card.mScanner);
            Assert.Equal(2, card.mScannerItem);
            Assert.Equal(3, card.mState);
            Assert.Equal(1, card.mAuthorize);

            // SelectLog returns the Type 1 row of the same day into mListLog.
            AccessControlEvent.SelectLog(new DateTime(2031, 4, 20), new DateTime(2031, 4, 20, 23, 59, 59));
            AccessControlEvent log = Assert.Single(AccessControlEvent.mListLog);
            Assert.Equal(1, log.mType);
            Assert.Equal(11, log.mState);
            Assert.Equal(0, log.mAuthorize);

            // An event written through its own Insert and Update keeps each value in its column.
            AccessControlEvent written = new AccessControlEvent();
            written.mDateTime = new DateTime(2031, 4, 21, 9, 0, 0);
            written.mCardNumber = 4242L;
            written.mScanner = 7;
            written.mState = 3;
            written.mAuthorize = 1;
            written.Insert();
            written.mAuthorize = 0;
            written.Update(AccessControlEvent.Base.Authorize);
            AccessControlEvent.SelectClear();
            AccessControlEvent.Select(new DateTime(2031, 4, 21), new DateTime(2031, 4, 21, 23, 59, 59));
            AccessControlEvent read = Assert.Single(AccessControlEvent.mList);
            // Type was never set, so it is stored and read back as 0.
            Assert.Equal(new object[] { 0, 4242L, 7, 3, 0 }, new object[] { read.mType, read.mCardNumber, read.mScanner, read.mState, read.mAuthorize });
        }

        /// <summary>
        /// byte and short give each parameter the width of its column. Casting 0 to object makes C#
        /// choose SqlParameter(string, object); without the cast, 0 would convert to SqlDbType and
        /// choose the type overload instead.
        /// </summary>
        static void InsertAccessControlEvent(DateTime dateTime, byte type, long card, short state, short authorize)
        {
            Assert.True(SqlBase.InsertEvent("insert into AccessControlEvents (DateTime, Type, CardNumber, Employee, Scanner, ScannerItem, State, Authorize) " +
                "values (@DateTime, @Type, @CardNumber, @Employee, @Scanner, @ScannerItem, @State, @Authorize)",
                new SqlParameter("@DateTime", dateTime), new SqlParameter("@Type", type), new SqlParameter("@CardNumber", card),
                new SqlParameter("@Employee", (object)0), new SqlParameter("@Scanner", (object)7), new SqlParameter("@ScannerItem", (object)2),
                new SqlParameter("@State", state), new SqlParameter("@Authorize", authorize)));
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            try
            {
                // Adding a character makes the password wrong. Init must then return false and
                // leave an error text.
                Settings.mBasePassword += "x";
                Assert.False(SqlBase.Init());
                Assert.NotEqual("", SqlBase.mError);
            }
            finally
            {
                // The settings are applied and the connection opened again, so the tests that
                // follow can reach the database.
                mFixture.Apply();
                Assert.True(SqlBase.Init());
            }
        }
    }
}
