using System;
using Xunit;

namespace PelviRel.Tests
{
    /// <summary>
    /// Start jobs on the database made by the fixture: what is stored while the program runs is
    /// what the start sequence reads back after a restart.
    /// </summary>
    [Collection("SqlServer")]
    public class StartJobsTests
    {
        public StartJobsTests(SqlServerFixture fixture)
        {
            fixture.Apply();
        }

        [Fact]
        public void PasswordSetInSettingsIsNeededAfterRestart()
        {
            // As ControlProperties "Ustaw hasło" stores it.
            Parameter.Set("ControlExpertPassword", Helper.Code("tajne1"));
            Assert.NotEqual("tajne1", Parameter.GetValue("ControlExpertPassword"));

            Settings.mPassword = "";
            Parameter.mList.Clear();
            Parameter.Select();
            Assert.Equal("tajne1", Settings.mPassword);
        }

        [Fact]
        public void SettingsOptionsAreReadBackAfterRestart()
        {
            // As the ControlProperties check boxes and text boxes store them.
            Parameter.Set("EventsAuthorizationCard", Helper.ToBool(true));
            Parameter.Set("EmployeeImportActive", Helper.ToBool(true));
            Parameter.Set("EmployeeImportNewGroup", "Nowi");

            Type import = typeof(Parameter).Assembly.GetType("PelviRel.EmployeeImport");
            import.GetField("mActive").SetValue(null, false);
            Settings.mEventsAuthorizationCard = false;
            Parameter.mList.Clear();
            Parameter.Select();

            Assert.True(Settings.mEventsAuthorizationCard);
            Assert.True((bool)import.GetField("mActive").GetValue(null));
            Assert.Equal("Nowi", import.GetField("mNewGroup").GetValue(null));
        }

        [Fact]
        public void TrialDaysCountOnRestart()
        {
            Parameter.mList.Clear();
            Parameter.Select();
            Expert.CheckTrial();
            int days = Expert.mTrialDays;

            // The last start was three days ago.
            Expert.mTrialLast = DateTime.Now.AddDays(-3);
            Expert.SetTrial();

            Parameter.mList.Clear();
            Parameter.Select();
            Expert.CheckTrial();
            Assert.Equal(days + 3, Expert.mTrialDays);
            Assert.True(Expert.mTrial);
        }
    }
}
