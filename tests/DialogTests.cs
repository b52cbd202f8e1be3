/*
 * Drives the program's dialogs and setup controls through their button handlers, called by
 * reflection, and checks which entries they refuse. Each handler runs inside a MessageBoxes
 * watcher whose WinForms timer answers or closes windows as they open and counts the message
 * boxes, so Run returns that count. Refused expects exactly one box and a DialogResult still
 * unset. Get reads private controls by field name so a test can fill them in first. Tests that add
 * to the program's static lists or change static settings undo that in finally blocks, because
 * those lists outlive the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using PelviRel;
using Xunit;

namespace PelviRel.Tests
{
    /// <summary>
    /// The rules each dialog applies before its caller stores the result, run through the
    /// dialog's own button handlers. A refused entry shows a message box (closed here at once) and
    /// leaves the dialog open, i.e. its DialogResult unset.
    /// </summary>
    public class DialogTests
    {
        /// <summary>
        /// Closes every message box that opens while it lives and counts them. Given answers, it
        /// first clicks them one after another, each the button of that text in the window that
        /// shows it: "Yes" in a question, "Open" in a file dialog, "Ok" in a dialog.
        /// </summary>
        internal class MessageBoxes : IDisposable
        {
            /// <summary>
            /// Raised on each tick for each open form whose type name contains MessageBox; that
            /// same tick answers or closes the form, so a box normally counts once.
            /// </summary>
            public int mCount = 0;
            /// <summary>
            /// A System.Windows.Forms timer, so Tick runs on the UI thread and fires only while
            /// that thread pumps messages, which is the case while a handler waits inside a modal
            /// window.
            /// </summary>
            Timer mTimer = new Timer();
            /// <summary>
            /// Used in order: only the head is looked for, so an answer whose button never shows up
            /// holds back every answer after it.
            /// </summary>
            Queue<string> mAnswers;

            public MessageBoxes(params string[] answers)
            {
                mAnswers = new Queue<string>(answers);
                // Polls every 50 ms.
                mTimer.Interval = 50;
                mTimer.Tick += delegate
                {
                    // The open forms are copied first because clicking or closing one changes
                    // Application.OpenForms, which would break a foreach over it.
                    List<Form> forms = new List<Form>();
                    foreach (Form form in Application.OpenForms) forms.Add(form);
                    foreach (Form form in forms)
                    {
                        // The test is ordinal, so it is case-sensitive.
                        bool box = form.GetType().Name.IndexOf("MessageBox", StringComparison.Ordinal) != -1;
                        // The head answer is looked for in every open form, not only message
                        // boxes, which lets it click Open in a file dialog or Ok in a program
                        // dialog; with no answers left, nothing is searched.
                        Button answer = mAnswers.Count > 0 ? Find(form, mAnswers.Peek()) : null;
                        if (box) mCount++;
                        // A window that has the answer's button gets that button clicked instead
                        // of being closed; a message box without it is closed unanswered, which
                        // lets its Show call return.
                        if (answer != null)
                        {
                            // Dequeued before the click, so if the click opens another window, a
                            // later tick looks for the next answer.
                            mAnswers.Dequeue();
                            answer.PerformClick();
                        }
                        else if (box) form.Close();
                    }
                };
                // Started in the constructor, so the watcher is running before the handler is
                // invoked.
                mTimer.Start();
            }

            /// <summary>
            /// Depth-first search for a visible, enabled Button whose text matches exactly; the
            /// first match in Controls order wins, and null means none.
            /// </summary>
            static Button Find(Control parent, string text)
            {
                foreach (Control control in parent.Controls)
                {
                    if (control is Button && control.Text == text && control.Visible && control.Enabled) return (Button)control;
                    // Every child is searched, not only container types, so buttons inside panels
                    // or group boxes are found.
                    Button button = Find(control, text);
                    if (button != null) return button;
                }
                return null;
            }

            public void Dispose()
            {
                // Stopped before disposal so polling ends when Run returns and leaves windows of
                // later tests alone.
                mTimer.Stop();
                mTimer.Dispose();
            }
        }

        /// <summary>
        /// Finds a public or private instance field by name and casts its value to T; an unknown
        /// name makes GetField return null and the call then throws, and a wrong T throws
        /// InvalidCastException.
        /// </summary>
        internal static T Get<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        /// <summary>
        /// Runs a handler of the dialog, e.g. "buttonOk_Click", and returns the message boxes it
        /// showed; the answers are given as MessageBoxes gives them.
        /// </summary>
        internal static int Run(object owner, string handler, params string[] answers)
        {
            // The watcher is created before Invoke so boxes the handler shows while it runs are
            // handled; the using stops the watcher even if the handler throws.
            using (MessageBoxes boxes = new MessageBoxes(answers))
            {
                // Passes the owner as sender and EventArgs.Empty, as a click would; the handler
                // may be public or private but must take exactly those two arguments.
                owner.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                    .Invoke(owner, new object[] { owner, EventArgs.Empty });
                // Read before the watcher is disposed; a box that opens after the handler returns
                // is not counted.
                return boxes.mCount;
            }
        }

        /// <summary>
        /// A refusal here is exactly one message box with DialogResult left at None, meaning the
        /// handler neither accepted nor closed the dialog.
        /// </summary>
        static void Refused(Form form, string handler)
        {
            Assert.Equal(1, Run(form, handler));
            Assert.Equal(DialogResult.None, form.DialogResult);
        }

        /// <summary>
        /// Registers the card in the shared Card.mList so the dialogs' duplicate checks see it; the
        /// caller must remove it in finally.
        /// </summary>
        static Card NewCard(long number, string virtualNumber)
        {
            Card card = new Card();
            card.mNumber = number;
            card.mVirtualNumber = virtualNumber;
            Card.mList.Add(card);
            return card;
        }

        /// <summary>
        /// Same as NewCard, for the shared Scanner.mList.
        /// </summary>
        static Scanner NewScanner(string ip)
        {
            Scanner scanner = new Scanner();
            scanner.mIp = ip;
            Scanner.mList.Add(scanner);
            return scanner;
        }

        [Fact]
        public void F9InTheLogWindowTakesAScreenshot()
        {
            // A FormMain is created only when none exists and then stays for later tests.
            if (FormMain.mInstance == null) FormMain.mInstance = new FormMain();
            string saved = Settings.mDataPath;
            // Points the data folder at a new temporary directory, so the screenshot folder holds
            // only this test's output and the single-file check is exact.
            Settings.mDataPath = Path.Combine(Path.GetTempPath(), "log-" + Guid.NewGuid().ToString("N"));
            try
            {
                using (FormLog form = new FormLog())
                {
                    // Shown so the list has a window handle to put in the message.
                    form.Show();
                    ListView list = Get<ListView>(form, "listView");
                    // Calls the protected Control.WndProc on the list directly with a message
                    // carrying Keys.F9, so the key arrives without focus or the input queue.
                    typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(list, new object[] { Message.Create(list.Handle, 0x100, (IntPtr)Keys.F9, IntPtr.Zero) });
                }
                // Exactly one file in the Zrzuty subfolder of the data path, checked after the
                // form is disposed.
                Assert.Single(Directory.GetFiles(Path.Combine(Settings.mDataPath, "Zrzuty")));
            }
            finally
            {
                // Deletes the temporary folder recursively and restores the shared path even when
                // the assertion fails.
                if (Directory.Exists(Settings.mDataPath)) Directory.Delete(Settings.mDataPath, true);
                Settings.mDataPath = saved;
            }
        }

        [Fact]
        public void TextBoxRefusesEmptyText()
        {
            using FormTextBox form = new FormTextBox("Wpisz swój kod instalatora");
            // The text box is left empty.
            Refused(form, "buttonOk_Click");
        }

        [Fact]
        public void TextBoxGivesTypedPassword()
        {
            using FormTextBox form = new FormTextBox();
            // SetPassword masks the box with '*'; the typed text still comes back unmasked from
            // GetText, with no box shown and DialogResult OK.
            form.SetPassword();
            Get<TextBox>(form, "textBox").Text = "abc";
            Assert.Equal(0, Run(form, "buttonOk_Click"));
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Equal("abc", form.GetText());
            Assert.Equal('*', Get<TextBox>(form, "textBox").PasswordChar);
        }

        [Fact]
        public void TrialDaysStayWithinTrialPeriod()
        {
            using FormTrial form = new FormTrial();
            // The spin box runs from 0 up to Expert.mTrialMaxDays.
            Assert.Equal(0, form.numericUpDown.Minimum);
            Assert.Equal(Expert.mTrialMaxDays, (int)form.numericUpDown.Maximum);
        }

        [Fact]
        public void NumberIsNotBelowMinimum()
        {
            using FormNumber form = new FormNumber("Importuj od numeru", -5, 0);
            // Built with -5 and 0, the form gives 0 from GetNumber rather than -5, and the hex
            // option is off.
            Assert.Equal(0, form.GetNumber());
            Assert.False(form.NumbersHex());
        }

        [Fact]
        public void WelcomeRefusesEmptyCompanyName()
        {
            using ControlInit init = new ControlInit();
            using ControlWelcome welcome = new ControlWelcome(init);
            // Only the name is empty, so only the name rule can refuse.
            Get<TextBox>(welcome, "textBoxCompanyName").Text = "";
            Get<TextBox>(welcome, "textBoxCompanyAddress").Text = "ul. Długa 1, Kraków";
            Assert.Equal(1, Run(welcome, "buttonSave_Click"));
            // A control has no DialogResult; still being undisposed after the one box shows the
            // save was refused.
            Assert.False(welcome.IsDisposed);
        }

        [Fact]
        public void LicenceOffersNoTrialAfterItEnded()
        {
            // Expert.mTrial is program-wide, so its value is saved and put back in finally.
            bool trial = Expert.mTrial;
            try
            {
                Expert.mTrial = false;
                Expert.mTrialRun = false;
                using ControlInit init = new ControlInit();
                using ControlLicence licence = new ControlLicence(init);
                // After the trial has ended, the button is disabled.
                Assert.False(Get<Button>(licence, "buttonTrial").Enabled);
                // The handler is still called directly; only its outcome is checked, not its box
                // count.
                Run(licence, "buttonTrial_Click");
                Assert.False(Expert.mTrialRun);
                Assert.False(licence.IsDisposed);
            }
            finally
            {
                Expert.mTrial = trial;
            }
        }

        [Fact]
        public void EmployeeRefusesEmptyName()
        {
            using FormEmployee form = new FormEmployee(null);
            // Nothing is typed, so the surname is empty.
            Refused(form, "buttonOk_Click");
        }

        [Fact]
        public void EmployeeRefusesDuplicateNumber()
        {
            // Another employee in the shared list holds number 17, which the new entry repeats.
            Employee other = new Employee();
            other.mSurname = "Nowak";
            other.mNumber = "17";
            Employee.mList.Add(other);
            try
            {
                using FormEmployee form = new FormEmployee(null);
                Get<TextBox>(form, "textBoxSurname").Text = "Kowalski";
                Get<TextBox>(form, "textBoxNumber").Text = "17";
                Refused(form, "buttonOk_Click");
            }
            finally
            {
                Employee.mList.Remove(other);
            }
        }

        [Fact]
        public void EmployeeRefusedOverLicenceLimit()
        {
            int max = Expert.mMaxEmployees;
            Employee other = new Employee();
            other.mSurname = "Nowak";
            Employee.mList.Add(other);
            try
            {
                // The limit equals the current count, which already includes the added employee,
                // so one more goes over it.
                Expert.mMaxEmployees = Employee.mList.Count;
                using FormEmployee form = new FormEmployee(null);
                Get<TextBox>(form, "textBoxSurname").Text = "Kowalski";
                Refused(form, "buttonOk_Click");
            }
            finally
            {
                Expert.mMaxEmployees = max;
                Employee.mList.Remove(other);
            }
        }

        [Fact]
        public void CardRefusesDuplicateNumber()
        {
            // The other card holds 002; typing 2 for the edited card is refused, and the edited
            // card keeps 001.
            Card card = NewCard(0x1111, "001");
            Card other = NewCard(0x2222, "002");
            try
            {
                using FormCard form = new FormCard(card);
                Get<TextBox>(form, "textBoxVirtualNumber").Text = "2";
                Refused(form, "buttonOk_Click");
                Assert.Equal("001", card.mVirtualNumber);
            }
            finally
            {
                Card.mList.Remove(card);
                Card.mList.Remove(other);
            }
        }

        [Fact]
        public void CardRefusesCodeWithLetters()
        {
            Card card = NewCard(0x1111, "001");
            try
            {
                using FormCard form = new FormCard(card);
                Get<TextBox>(form, "textBoxCode").Text = "12a";
                Refused(form, "buttonOk_Click");
                // mCardCodeSet stays false, so the refused code was not taken.
                Assert.False(form.mCardCodeSet);
            }
            finally
            {
                Card.mList.Remove(card);
            }
        }

        [Fact]
        public void CardAddManuallyRefusesExistingCard()
        {
            // The existing card is stored under Helper.GetNumber32Bits(0xABCDEF), the card that
            // hex ABCDEF typed in the dialog names, so the add is refused.
            Card other = NewCard(Helper.GetNumber32Bits(0xABCDEF), "001");
            try
            {
                using FormCardAddManually form = new FormCardAddManually();
                Get<TextBox>(form, "textBoxNumber").Text = "ABCDEF";
                // Taken before the attempt, to show no card was added.
                int count = Card.mList.Count;
                Refused(form, "buttonAdd_Click");
                Assert.Equal(count, Card.mList.Count);
            }
            finally
            {
                Card.mList.Remove(other);
            }
        }

        [Fact]
        public void CardAddManuallyRefusesWrongNumber()
        {
            using FormCardAddManually form = new FormCardAddManually();
            // Not a hex number.
            Get<TextBox>(form, "textBoxNumber").Text = "XYZ";
            Refused(form, "buttonAdd_Click");
        }

        [Fact]
        public void CardAddUsbReaderRefusesExistingAndRepeatedCards()
        {
            Card other = NewCard(Helper.GetNumber32Bits(123456), "001");
            try
            {
                using FormCardAddUSBReader form = new FormCardAddUSBReader();
                // AddNumber gives false for a card already in Card.mList and for one already added
                // in this dialog; only a new number gives true.
                Assert.False(form.AddNumber("123456"));
                Assert.True(form.AddNumber("654321"));
                Assert.False(form.AddNumber("654321"));
            }
            finally
            {
                Card.mList.Remove(other);
            }
        }

        [Fact]
        public void CardAddUsbReaderRefusesAddWithoutCards()
        {
            using FormCardAddUSBReader form = new FormCardAddUSBReader();
            // No cards have been read yet.
            Refused(form, "buttonAdd_Click");
        }

        [Fact]
        public void CardFreeRefusesNoChoice()
        {
            // The card stays outside Card.mList; with nothing chosen, mCard remains null.
            Card card = new Card();
            card.mVirtualNumber = "005";
            using FormCardFree form = new FormCardFree(new List<Card> { card });
            Refused(form, "buttonOk_Click");
            Assert.Null(form.mCard);
        }

        [Fact]
        public void TimeZoneRefusesPeriodEndingBeforeStart()
        {
            using FormTimeZone form = new FormTimeZone("");
            // 16:00 to 08:00 on the same day: one box, and GetData stays empty, so no period was
            // added.
            Get<DateTimePicker>(form, "dateTimePickerFrom").Value = DateTime.Today.AddHours(16);
            Get<DateTimePicker>(form, "dateTimePickerTo").Value = DateTime.Today.AddHours(8);
            Assert.Equal(1, Run(form, "buttonAdd_Click"));
            Assert.Equal("", form.GetData());
        }

        [Fact]
        public void TimeZoneRefusesNoPeriod()
        {
            using FormTimeZone form = new FormTimeZone("");
            // The dialog starts with no periods.
            Refused(form, "buttonOk_Click");
        }

        [Fact]
        public void TimeZoneKeepsPeriods()
        {
            using FormTimeZone form = new FormTimeZone("08:00-12:00,13:00-16:00");
            Assert.Equal(0, Run(form, "buttonOk_Click"));
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Equal("08:00-12:00,13:00-16:00", form.GetData());
        }

        [Fact]
        public void TimeZoneNameRefusesEmptyName()
        {
            using FormTimeZoneName form = new FormTimeZoneName();
            Refused(form, "buttonOk_Click");
        }

        [Fact]
        public void TimeZoneNameRefusesDuplicateName()
        {
            // Qualified because using System also brings in a type named TimeZone.
            PelviRel.TimeZone tz = new PelviRel.TimeZone();
            tz.mName = "Biuro";
            PelviRel.TimeZone.mList.Add(tz);
            try
            {
                using FormTimeZoneName form = new FormTimeZoneName();
                Get<TextBox>(form, "textBoxName").Text = "Biuro";
                Refused(form, "buttonOk_Click");
            }
            finally
            {
                PelviRel.TimeZone.mList.Remove(tz);
            }
        }

        [Fact]
        public void TimeZoneNameRefusesReservedName()
        {
            using FormTimeZoneName form = new FormTimeZoneName();
            // Refused even though this test adds no zone named 1.
            Get<TextBox>(form, "textBoxName").Text = "1";
            Refused(form, "buttonOk_Click");
        }

        [Fact]
        public void CameraRefusesWrongUrl()
        {
            Camera camera = new Camera();
            using FormCamera form = new FormCamera(camera);
            // An entry with a space is refused, and camera.mUrl stays empty, so nothing was
            // written.
            Get<TextBox>(form, "textBoxUrl").Text = "kamera 1";
            Refused(form, "buttonOk_Click");
            Assert.Equal("", camera.mUrl);
        }

        [Fact]
        public void EventsCorrectRefusesPeriodEndingBeforeStart()
        {
            using FormEventsCorrect form = new FormEventsCorrect();
            // From today to yesterday; only the box count is checked.
            Get<DateTimePicker>(form, "dateTimePickerFrom").Value = DateTime.Today;
            Get<DateTimePicker>(form, "dateTimePickerTo").Value = DateTime.Today.AddDays(-1);
            Assert.Equal(1, Run(form, "buttonShow_Click"));
        }

        [Fact]
        public void EventsCorrectRefusesNoSelection()
        {
            using FormEventsCorrect form = new FormEventsCorrect();
            // A new form has nothing selected.
            Assert.Equal(1, Run(form, "buttonCorrect_Click"));
        }

        [Fact]
        public void ScannerRefusesWrongAddress()
        {
            Scanner scanner = NewScanner("127.0.0.1");
            try
            {
                using FormScanner form = new FormScanner(scanner);
                // A three-part address is refused, and the scanner keeps its old address.
                Get<TextBox>(form, "textBoxIp").Text = "127.0.0";
                Refused(form, "buttonOk_Click");
                Assert.Equal("127.0.0.1", scanner.mIp);
            }
            finally
            {
                Scanner.mList.Remove(scanner);
            }
        }

        [Fact]
        public void ScannerRefusesAddressOfAnother()
        {
            Scanner scanner = NewScanner("127.0.0.1");
            // The other scanner holds this exact address with its port, so entering the same text
            // for this scanner is refused.
            Scanner other = NewScanner("127.0.0.2:4101");
            try
            {
                using FormScanner form = new FormScanner(scanner);
                Get<TextBox>(form, "textBoxIp").Text = "127.0.0.2:4101";
                Refused(form, "buttonOk_Click");
            }
            finally
            {
                Scanner.mList.Remove(scanner);
                Scanner.mList.Remove(other);
            }
        }

        [Fact]
        public void ScannerAddOneRefusesExistingAddress()
        {
            Scanner other = NewScanner("127.0.0.3");
            try
            {
                using FormScannerAddOne form = new FormScannerAddOne();
                Get<TextBox>(form, "textBoxIp").Text = "127.0.0.3";
                int count = Scanner.mList.Count;
                Refused(form, "buttonOk_Click");
                // No scanner is produced and the shared list keeps its size.
                Assert.Null(form.mScanner);
                Assert.Equal(count, Scanner.mList.Count);
            }
            finally
            {
                Scanner.mList.Remove(other);
            }
        }

        [Fact]
        public void ScannerAddOneRefusesControllerThatDoesNotAnswer()
        {
            using FormScannerAddOne form = new FormScannerAddOne();
            // Port 9 (discard) is not a controller.
            Get<TextBox>(form, "textBoxIp").Text = "127.0.0.1:9";
            // With the connection check on, a controller that does not answer leads to a refusal
            // and no scanner.
            Get<CheckBox>(form, "checkBoxConnection").Checked = true;
            Refused(form, "buttonOk_Click");
            Assert.Null(form.mScanner);
        }

        [Fact]
        public void ScannerAddMoreRefusesWrongNetwork()
        {
            using FormScannerAddMore form = new FormScannerAddMore();
            // A two-part network is refused, and buttonFind stays enabled afterwards.
            Get<ComboBox>(form, "comboBoxNetwork").Text = "127.0";
            Assert.Equal(1, Run(form, "buttonFind_Click"));
            Assert.True(Get<Button>(form, "buttonFind").Enabled);
        }

        [Fact]
        public void ScannerAddMoreRefusesNoneChecked()
        {
            using FormScannerAddMore form = new FormScannerAddMore();
            // A new form has no found scanners checked.
            Refused(form, "buttonAdd_Click");
        }
    }
}
