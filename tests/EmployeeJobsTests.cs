using System;
using System.IO;
using System.Reflection;
using PelviRel;
using Xunit;

namespace PelviRel.Tests
{
    /// <summary>
    /// Employees, their groups, the employee import and cards read on a scanner, on the database
    /// of the SqlServer collection.
    /// </summary>
    [Collection("SqlServer")]
    public class EmployeeJobsTests
    {
        static string Unique()
        {
            return DateTime.Now.ToString("HHmmssfff");
        }

        [Fact]
        public void EmployeesOfAGroupAreShownAndPrinted()
        {
            Group group = new Group();
            group.mName = "Grupa " + Unique();
            group.Insert();
            group.mName += " A";
            group.Update();
            Employee employee = new Employee();
            employee.mSurname = "Kowalski";
            employee.mName = "Jan";
            employee.mNumber = Unique();
            employee.mGroup = group;
            employee.Insert();
            Group.AddEmployee(employee, true);

            ControlEmployees control = new ControlEmployees();
            control.Init();
            typeof(ControlEmployees).GetMethod("SelectedGroup", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { null, group });
            Assert.True(control.CheckTemplateTableRow("", 0));
            Assert.False(control.CheckTemplateTableRow("", 1));
            Assert.Equal("Kowalski Jan", control.GetTemplateTableData("", "#pracownik", 0));
            // Every column the template editor offers gives the row's value.
            Assert.Equal(employee.mNumber, control.GetTemplateTableData("", "#nrKadrowy", 0));
            Assert.Equal(group.mName, control.GetTemplateTableData("", "#grupa", 0));

            group.Delete();
            Group.Select();
            Assert.Null(Group.Get(group.mId));
            Assert.Same(Group.mAny, employee.mGroup);
            employee.Delete();
        }

        // EmployeeImport is internal to the program, so its statics are reached by name.
        static readonly Type mImport = typeof(Employee).Assembly.GetType("PelviRel.EmployeeImport");

        static void SetImport(string name, string value)
        {
            mImport.GetField(name).SetValue(null, value);
        }

        [Fact]
        public void ImportAddsNewEmployeesAndMovesListedOnes()
        {
            string number = Unique();
            string fileNew = Path.Combine(Path.GetTempPath(), "nowi-" + number + ".txt");
            string fileExempt = Path.Combine(Path.GetTempPath(), "zwolnieni-" + number + ".txt");
            File.WriteAllText(fileNew, "Adam\tZieliński\t" + number + "\nzła linia\n");
            SetImport("mNewFile", fileNew);
            SetImport("mNewGroup", "Nowi " + number);
            SetImport("mExemptFile", fileExempt);
            SetImport("mExemptGroup", "Zwolnieni " + number);
            long groupUpdated = Group.mUpdated;
            MethodInfo tick = mImport.GetMethod("Time_Tick");

            tick.Invoke(null, new object[] { null, null });

            Assert.False(File.Exists(fileNew));
            Employee employee = Employee.mList.Find(e => e.mNumber == number);
            Assert.NotNull(employee);
            Assert.Equal("Zieliński Adam", employee.FullName);
            Assert.Equal("Nowi " + number, employee.GroupName);
            Assert.NotEqual(groupUpdated, Group.mUpdated);

            File.WriteAllText(fileExempt, "Adam\tZieliński\t" + number + "\n");
            tick.Invoke(null, new object[] { null, null });

            Assert.False(File.Exists(fileExempt));
            Assert.Equal("Zwolnieni " + number, employee.GroupName);
            Assert.Contains(employee, employee.mGroup.mEmployees);
            Employee.mList.Clear();
            Group.Select();
            Employee.Select();
            Assert.Equal("Zwolnieni " + number, Employee.Get(employee.mId).GroupName);
            SetImport("mNewFile", "");
            SetImport("mExemptFile", "");
        }

        [Fact]
        public void CardReadOnTheScannerIsListedForAdding()
        {
            using (ScannerDevice device = new ScannerDevice())
            {
                Scanner scanner = new Scanner();
                scanner.mIp = "127.0.0.1:" + device.mPort;
                ScannerItem item = new ScannerItem();
                item.mScanner = scanner;
                item.mReader = 1;
                FormCardAdd form = new FormCardAdd();

                Assert.True(scanner.ConnectManager());
                Assert.True(scanner.ReadCardsOn(item));
                Assert.Equal("OK read", device.Send("event 75AEB3 1"));
                Assert.True(scanner.mManager.SendAndWaitForData("readcards"));
                form.NewCard(scanner.mManager.mReceived);
                Assert.True(scanner.mManager.SendAndWaitForData("readcards"));
                Assert.Equal("empty", scanner.mManager.mReceived);
                scanner.ReadCardsOff();
                scanner.DisconnectManager();

                Assert.True(form.Exist(Helper.GetNumber32Bits(0x75AEB3)));
                form.Dispose();
            }
        }
    }
}
