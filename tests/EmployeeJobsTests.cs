/*
 * Runs the employee, group, import and card workflows against the database of the SqlServer xUnit
 * collection, so these tests do not run in parallel with the collection's other tests. Records get
 * names and numbers from the clock so runs do not clash with earlier rows. Screens are driven as
 * in DialogTests: private members are reached by reflection, and handlers run through
 * DialogTests.Run, which clicks the answers to confirmation boxes. Several checks clear and reload
 * the static lists with Select, which shows a change was stored in the database and not only held
 * in memory.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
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
            // Hour, minute, second and millisecond, e.g. 14:03:07.125 gives 140307125; two calls
            // in the same millisecond give the same value, and values repeat each day.
            return DateTime.Now.ToString("HHmmssfff");
        }

        [Fact]
        public void EmployeesOfAGroupAreShownAndPrinted()
        {
            Group group = new Group();
            group.mName = "Grupa " + Unique();
            // Inserted and then renamed, so Update is exercised too; mName now ends in " A".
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
            // SelectedGroup is private; calling it with the group fills the list as if that group
            // had been chosen.
            typeof(ControlEmployees).GetMethod("SelectedGroup", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { null, group });
            // Exactly one row: row 0 exists and row 1 does not.
            Assert.True(control.CheckTemplateTableRow("", 0));
            Assert.False(control.CheckTemplateTableRow("", 1));
            // The surname comes before the first name.
            Assert.Equal("Kowalski Jan", control.GetTemplateTableData("", "#pracownik", 0));
            // Every column the template editor offers gives the row's value.
            Assert.Equal(employee.mNumber, control.GetTemplateTableData("", "#nrKadrowy", 0));
            Assert.Equal(group.mName, control.GetTemplateTableData("", "#grupa", 0));

            // After the group is deleted and groups are reloaded, the employee's group becomes
            // Group.mAny.
            group.Delete();
            Group.Select();
            Assert.Null(Group.Get(group.mId));
            Assert.Same(Group.mAny, employee.mGroup);

            // Removed on the screen, the employee is not listed again when a search is typed and
            // cleared.
            ControlDataView view = DialogTests.Get<ControlDataView>(control, "cDataView");
            view.Select(view.mRows[0]);
            // Removed through the menu, with Yes clicked in the question box.
            DialogTests.Run(control, "menuItemRemove_Click", "Yes");
            TextBox search = DialogTests.Get<TextBox>(control, "textBoxSearch");
            // Typing a search and then clearing it refills the view, which must not bring the
            // removed employee back.
            search.Text = "Kowalski";
            search.Text = "";
            Assert.Empty(view.mRows);
            Assert.Null(Employee.Get(employee.mId));
        }

        // EmployeeImport is internal to the program, so its statics are reached by name.
        static readonly Type mImport = typeof(Employee).Assembly.GetType("PelviRel.EmployeeImport");

        static void SetImport(string name, string value)
        {
            // GetField with no flags finds only public members, so these import fields must be
            // public statics.
            mImport.GetField(name).SetValue(null, value);
        }

        [Fact]
        public void ImportAddsNewEmployeesAndMovesListedOnes()
        {
            string number = Unique();
            string fileNew = Path.Combine(Path.GetTempPath(), "nowi-" + number + ".txt");
            string fileExempt = Path.Combine(Path.GetTempPath(), "zwolnieni-" + number + ".txt");
            // One tab-separated line (first name, surname, number) and one line that cannot be
            // parsed; only the first should produce an employee.
            File.WriteAllText(fileNew, "Adam\tZieliński\t" + number + "\nzła linia\n");
            SetImport("mNewFile", fileNew);
            SetImport("mNewGroup", "Nowi " + number);
            SetImport("mExemptFile", fileExempt);
            SetImport("mExemptGroup", "Zwolnieni " + number);
            // Kept to show that the import changed the groups.
            long groupUpdated = Group.mUpdated;
            MethodInfo tick = mImport.GetMethod("Time_Tick");

            // Time_Tick is public and static, so it is called directly with null arguments.
            tick.Invoke(null, new object[] { null, null });

            // The processed file is removed.
            Assert.False(File.Exists(fileNew));
            Employee employee = Employee.mList.Find(e => e.mNumber == number);
            Assert.NotNull(employee);
            Assert.Equal("Zieliński Adam", employee.FullName);
            Assert.Equal("Nowi " + number, employee.GroupName);
            Assert.NotEqual(groupUpdated, Group.mUpdated);

            // The same employee, listed in the exempt file, moves to the exempt group and appears
            // in that group's member list.
            File.WriteAllText(fileExempt, "Adam\tZieliński\t" + number + "\n");
            tick.Invoke(null, new object[] { null, null });

            Assert.False(File.Exists(fileExempt));
            Assert.Equal("Zwolnieni " + number, employee.GroupName);
            Assert.Contains(employee, employee.mGroup.mEmployees);
            // Employees are cleared, then groups and employees are reloaded, which shows the move
            // was stored.
            Employee.mList.Clear();
            Group.Select();
            Employee.Select();
            Assert.Equal("Zwolnieni " + number, Employee.Get(employee.mId).GroupName);
            // The paths are emptied so the statics do not keep pointing at this test's files.
            SetImport("mNewFile", "");
            SetImport("mExemptFile", "");
        }

        [Fact]
        public void CardReadOnTheScannerIsListedForAdding()
        {
            using (ScannerDevice device = new ScannerDevice())
            {
                Scanner scanner = new Scanner();
                // The local device's port becomes the scanner address's port on the loopback host.
                scanner.mIp = "127.0.0.1:" + device.mPort;
                ScannerItem item = new ScannerItem();
                item.mScanner = scanner;
                item.mReader = 1;
                // A stored card holds the first free number.
                Card stored = new Card();
                stored.mNumber = 0x75AEB4;
                // Zero-padded to three digits, e.g. 7 becomes "007".
                stored.mVirtualNumber = Card.GetFirstFreeCardNumber(Card.GetNumbers()).ToString("D3");
                stored.Insert();
                FormCardAdd form = new FormCardAdd();
                ControlDataView view = DialogTests.Get<ControlDataView>(form, "cDataView");
                try
                {
                    // Connect, start reading on reader 1, inject a read of 75AEB3 on the device,
                    // fetch it with readcards and pass the reply to the form; a second readcards
                    // returns "empty", so the read is delivered once.
                    Assert.True(scanner.ConnectManager());
                    Assert.True(scanner.ReadCardsOn(item));
                    Assert.Equal("OK read", device.Send("event 75AEB3 1"));
                    Assert.True(scanner.mManager.SendAndWaitForData("readcards"));
                    form.NewCard(scanner.mManager.mReceived);
                    Assert.True(scanner.mManager.SendAndWaitForData("readcards"));
                    Assert.Equal("empty", scanner.mManager.mReceived);
                    Assert.True(form.Exist(Helper.GetNumber32Bits(0x75AEB3)));

                    // The stored card swiped and its row removed, or the reading stopped with it
                    // listed: it keeps its number, which no new card gets.
                    form.NewCard("75AEB4");
                    view.Select(view.mRows[0]);
                    // The top row is removed, with Yes clicked in the question box.
                    DialogTests.Run(form, "buttonRemove_Click", "Yes");
                    form.NewCard("75AEB5");
                    Assert.NotEqual(stored.mVirtualNumber, view.mRows[0].mCells[0].mText);
                    form.NewCard("75AEB4");
                    // mScanner is private; it is set so the timer tick works on this scanner.
                    typeof(FormCardAdd).GetField("mScanner", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, scanner);
                    // After the tick, the device no longer answers "OK read" to an event.
                    DialogTests.Run(form, "timerReadCards_Tick");
                    Assert.NotEqual("OK read", device.Send("event 75AEB3 1"));
                    form.NewCard("75AEB6");
                    Assert.NotEqual(stored.mVirtualNumber, view.mRows[0].mCells[0].mText);
                }
                finally
                {
                    // The form is disposed and the stored card deleted even if an assertion fails.
                    form.Dispose();
                    stored.Delete();
                }
            }
        }

        /// <summary>
        /// Cards imported from a file are listed with their columns for printing; one removed
        /// while no controller is active leaves the screen and the database at once.
        /// </summary>
        [Fact]
        public void CardsImportedFromAFileAreListedAndRemoved()
        {
            if (FormMain.mInstance == null) FormMain.mInstance = new FormMain();
            ControlCards cards = new ControlCards();
            cards.Init();
            FormMain.mInstance.SetModule(cards);
            // 1000 plus the current millisecond gives four digits between 1000 and 1999; the long
            // number is 4 followed by the nine clock digits of Unique.
            string shortNumber = (1000 + DateTime.Now.Millisecond).ToString();
            string longNumber = "4" + Unique();
            string file = Path.Combine(Path.GetTempPath(), "karty-" + Unique() + ".txt");
            File.WriteAllText(file, shortNumber + "\r\n" + longNumber + "\r\n");
            // The file name is set in advance; the answers click Open in the file dialog and then
            // Ok, and the expected count of 1 covers only the windows that are message boxes.
            DialogTests.Get<OpenFileDialog>(cards, "openFileDialog").FileName = file;

            Assert.Equal(1, DialogTests.Run(cards, "menuItemImport_Click", "Open", "Ok"));
            File.Delete(file);
            Card shortCard = Card.Get(long.Parse(shortNumber));
            Card longCard = Card.Get(long.Parse(longNumber));
            Assert.NotNull(shortCard);
            // The long card's mNumberShort is its value after Helper.GetNumber26Bits.
            Assert.Equal(Helper.GetNumber26Bits(long.Parse(longNumber)), longCard.mNumberShort);

            ControlDataView view = DialogTests.Get<ControlDataView>(cards, "cDataView");
            // The employee is attached in memory only, for the #pracownik column, and is detached
            // again before the removal.
            longCard.mEmployee = new Employee { mSurname = "Nowak", mName = "Ewa" };
            cards.Fill();
            int row = view.mRows.FindIndex(r => r.mTag == longCard);
            Assert.Equal("Nowak Ewa", cards.GetTemplateTableData("", "#pracownik", row));
            longCard.mEmployee = null;

            view.Select(view.mRows.Find(r => r.mTag == shortCard));
            // Removed with Yes; the control stays enabled and the row is gone at once.
            DialogTests.Run(cards, "menuItemRemove_Click", "Yes");
            Assert.True(cards.Enabled);
            Assert.Null(view.mRows.Find(r => r.mTag == shortCard));
            // Reloading the cards shows the removal reached the database.
            Card.mList.Clear();
            Card.Select();
            Assert.Null(Card.Get(long.Parse(shortNumber)));
            // The remaining imported card is deleted from the database.
            Card.Get(long.Parse(longNumber)).Delete();
        }
    }
}
