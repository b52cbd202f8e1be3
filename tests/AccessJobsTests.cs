/*
 * Checks access rights from start to finish against the shared SQL Server collection and a
 * ScannerDevice that listens on a local port. Each test inserts its own scanner, readers, card and
 * time zone. It then drives either the program's Scanner calls or its screens and checks both what
 * the device answers and what is stored. A finally block deletes the test's rows before the device
 * is disposed. The two screen tests create FormMain once and make each screen its module before
 * working with the grid.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PelviRel.Tests
{
    /// <summary>
    /// Access control on the database of the SqlServer collection and a stand-in scanner.
    /// </summary>
    [Collection("SqlServer")]
    public class AccessJobsTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the fixture's connection settings are
        /// applied again before every test, undoing changes other tests made to them.
        /// </summary>
        public AccessJobsTests(SqlServerFixture fixture)
        {
            fixture.Apply();
        }

        /// <summary>
        /// As the access screen writes a cell: the right goes to the scanner first, then it is
        /// stored. A card time zone lets the card through, a revoked reader refuses it, and
        /// "Aktualizuj dane" reads the stored right back.
        /// </summary>
        [Fact]
        public void RightsSentToTheScannerDecideTheCardAtTheReader()
        {
            using (ScannerDevice device = new ScannerDevice())
            {
                Scanner scanner = new Scanner();
                // The scanner's address is host and port in one string, with the port taken from
                // the device so that calls reach it.
                scanner.mIp = "127.0.0.1:" + device.mPort;
                scanner.mActive = true;
                scanner.Insert();
                ScannerItem item = new ScannerItem();
                item.mScanner = scanner;
                // Reader numbers start at 1 and the rights array starts at 0, so reader 2 is
                // stored in mReaders[1].
                item.mReader = 2;
                item.Insert();
                Card card = new Card();
                // The number written as hex, 754EB3, is the form used in the device commands
                // below.
                card.mNumber = 0x754EB3;
                card.mVirtualNumber = "901";
                card.Insert();
                PelviRel.TimeZone tz = new PelviRel.TimeZone();
                // Adding the port to the name keeps the time zone name distinct for each device.
                tz.mName = "Dostęp " + device.mPort;
                tz.Insert();
                try
                {
                    // DayOfWeek runs from Sunday as 0 to Saturday as 6. The scanner gets day + 1
                    // while TimeZone.Set gets day itself. On a Wednesday, for example, the scanner
                    // gets 4 and the stored zone gets 3.
                    int day = (int)DateTime.Now.DayOfWeek;
                    Assert.True(scanner.ConnectManager());
                    Assert.True(scanner.SetTimeZoneCard(tz.mName, day + 1, "00:00-23:59"));
                    tz.Set(day, "00:00-23:59");
                    tz.UpdateDay(day);

                    // The access record is fetched before the scanner is told anything. Insert
                    // comes only after SetCard has succeeded.
                    AccessControl access = AccessControl.Get(card, scanner);
                    Assert.True(scanner.SetCard(card.mNumber, item.mReader, tz.mName, card.Code));
                    access.mReaders[item.mReader - 1] = tz.mName;
                    access.Insert();
                    // The device is asked to report the card at reader 2. The asserts below pair
                    // ",a:1" with an allowing time zone and ",a:0" with zone "0".
                    Assert.Contains(",a:1", device.Send("event 754EB3 2"));

                    // The time zone name "0" takes the right away for this reader, on the scanner
                    // first and then in the stored slot.
                    Assert.True(scanner.SetCard(card.mNumber, item.mReader, "0", card.Code));
                    access.mReaders[item.mReader - 1] = "0";
                    // Update is given only the slot index of the changed reader, while Insert
                    // above wrote the whole record.
                    access.Update(item.mReader - 1);
                    scanner.DisconnectManager();
                    Assert.Contains(",a:0", device.Send("event 754EB3 2"));
                    // The "card" query returns what the device holds for each reader: here reader
                    // 2 with zone 0.
                    Assert.Equal("OK c: r2:0", device.Send("card 754EB3"));

                    // Select reloads the records from the database, so the later Get and
                    // GetAuthorize read stored values. Matching mId shows it is the same record.
                    AccessControl.Select();
                    AccessControl stored = AccessControl.Get(card, scanner);
                    Assert.Equal(access.mId, stored.mId);
                    Assert.Equal("0", stored.GetAuthorize(item.mReader - 1));
                }
                finally
                {
                    tz.Delete();
                    card.Delete();
                    scanner.Delete();
                }
            }
        }

        /// <summary>
        /// A reader's time zone copied on the access screen and pasted onto another reader goes
        /// to the scanner, is stored and is shown as that time zone.
        /// </summary>
        [Fact]
        public void TimeZoneCopiedToAnotherReaderReachesTheScanner()
        {
            // ControlAccess and SetModule work through FormMain.mInstance, so it is created once
            // and shared with the other tests.
            if (FormMain.mInstance == null) FormMain.mInstance = new FormMain();
            using (ScannerDevice device = new ScannerDevice())
            {
                Scanner scanner = new Scanner();
                scanner.mIp = "127.0.0.1:" + device.mPort;
                scanner.Insert();
                ScannerItem first = new ScannerItem(), second = new ScannerItem();
                first.mScanner = second.mScanner = scanner;
                first.mReader = 1;
                second.mReader = 2;
                first.Insert();
                second.Insert();
                Card card = new Card();
                // The low digits come from the current millisecond. For example, 0x5B0000 + 250
                // gives 0x5B00FA.
                card.mNumber = 0x5B0000 + DateTime.Now.Millisecond;
                card.mVirtualNumber = "903";
                card.Insert();
                PelviRel.TimeZone tz = new PelviRel.TimeZone();
                tz.mName = "Zmiana" + device.mPort;
                // mCode is the text the access grid shows in a cell that holds this time zone.
                tz.mCode = "Z";
                tz.Insert();
                AccessControl access = AccessControl.Get(card, scanner);
                access.mReaders[0] = tz.mName;
                // The right for reader 1 is stored before the screen opens, so the first column
                // already shows "Z".
                access.Insert();
                try
                {
                    Assert.True(scanner.ConnectManager());
                    Assert.True(scanner.SetTimeZoneCard(tz.mName, 2, "06:00-14:00"));
                    scanner.DisconnectManager();
                    // MessageBoxes counts the message boxes shown while it is alive. The paste
                    // must leave that count at zero.
                    using (Form window = new Form())
                    using (DialogTests.MessageBoxes boxes = new DialogTests.MessageBoxes())
                    {
                        ControlAccess screen = new ControlAccess();
                        window.Controls.Add(screen);
                        window.Show();
                        screen.Init();
                        FormMain.mInstance.SetModule(screen);
                        // Index 2 is the same card-type choice the third test makes before it
                        // looks for its card row.
                        DialogTests.Get<ComboBox>(screen, "comboBoxCardsType").SelectedIndex = 2;
                        ControlDataView grid = DialogTests.Get<ControlDataView>(screen, "cDataView");
                        // Rows are found by the Card in their tag and columns by the ScannerItem,
                        // so the test does not depend on the order of the grid.
                        int row = grid.mRows.FindIndex(r => r.mTag == card);
                        int from = grid.mColumns.FindIndex(c => c.mTag == first), to = grid.mColumns.FindIndex(c => c.mTag == second);
                        Assert.Equal("Z", grid.mRows[row].mCells[from].mText);

                        // Copy from reader 1's cell and paste into reader 2's cell, using the
                        // keyboard shortcuts.
                        GridTests.Click(grid, row, from);
                        GridTests.Key(grid, Keys.C | Keys.Control);
                        GridTests.Click(grid, row, to);
                        GridTests.Key(grid, Keys.V | Keys.Control);
                        // The screen is disabled while the paste is sent to the scanner. Messages
                        // are processed for up to 100 rounds of 50 ms, about five seconds, until
                        // it is enabled again.
                        for (int i = 0; i < 100 && !screen.Enabled; i++)
                        {
                            Application.DoEvents();
                            Thread.Sleep(50);
                        }
                        Assert.True(screen.Enabled);
                        Assert.Equal(0, boxes.mCount);
                        Assert.Equal("Z", grid.mRows[row].mCells[to].mText);
                    }
                    // The screen changed the same AccessControl instance that Get returned before
                    // the window opened.
                    Assert.Equal(tz.mName, access.mReaders[1]);
                    // The card number is formatted as upper-case hex to match the device's command
                    // form, and the answer must show reader 2 with the pasted zone.
                    Assert.Contains("r2:" + tz.mName, device.Send("card " + card.mNumber.ToString("X")));
                }
                finally
                {
                    tz.Delete();
                    card.Delete();
                    scanner.Delete();
                }
            }
        }

        /// <summary>
        /// With no active controller, a change meant for the controllers ends at once: the screen
        /// is unblocked and takes the next change of the same cell. Rights, access time zones,
        /// passage time zones and their refresh, and a program update.
        /// </summary>
        [Fact]
        public void ChangesWithoutAnActiveControllerEndAtOnce()
        {
            if (FormMain.mInstance == null) FormMain.mInstance = new FormMain();
            Scanner scanner = new Scanner();
            // Port 1 and mActive false give a scanner that is stored but not active. The count
            // below must then be zero, so no active scanner may exist in the database.
            scanner.mIp = "127.0.0.1:1";
            scanner.mActive = false;
            scanner.Insert();
            ScannerItem item = new ScannerItem();
            item.mScanner = scanner;
            item.mReader = 1;
            item.Insert();
            PelviRel.TimeZone tz = new PelviRel.TimeZone();
            // Ticks make the zone name differ on each run.
            tz.mName = "Strefa" + DateTime.Now.Ticks;
            tz.Insert();
            Card card = new Card();
            card.mNumber = 0x5C0000 + DateTime.Now.Millisecond;
            card.mVirtualNumber = "904";
            card.Insert();
            // A ten-byte file is written so that the update dialog has an existing file to return.
            string file = Path.Combine(Path.GetTempPath(), "GRXControl v.9.grx");
            File.WriteAllBytes(file, new byte[10]);
            try
            {
                Assert.Equal(0, Scanner.GetCount());
                // The same copy and paste steps run on both time-zone screens.
                foreach (ControlModule screen in new ControlModule[] { new ControlScannersTimeZones(), new ControlAccessTimeZones() })
                {
                    screen.ShowModule();
                    ControlDataView view = DialogTests.Get<ControlDataView>(screen, "cDataView");
                    // A single predicate serves both screens, whose rows carry either the reader
                    // item or the time zone.
                    int row = view.mRows.FindIndex(r => r.mTag == item || r.mTag == tz);
                    GridTests.Click(view, row, 1);
                    GridTests.Key(view, Keys.C | Keys.Control);
                    // The cell is pasted twice: the second paste is accepted only if the first
                    // ended at once and unblocked the screen.
                    for (int i = 0; i < 2; i++)
                    {
                        GridTests.Click(view, row, 2);
                        GridTests.Key(view, Keys.V | Keys.Control);
                        Assert.True(screen.Enabled);
                    }
                    if (screen is ControlScannersTimeZones)
                    {
                        // The refresh of passage time zones is answered "Yes", and Run must return
                        // 2 before the screen is checked for being enabled.
                        Assert.Equal(2, DialogTests.Run(screen, "menuItemActualization_Click", "Yes"));
                        Assert.True(screen.Enabled);
                    }
                }

                ControlAccess access = new ControlAccess();
                access.Init();
                FormMain.mInstance.SetModule(access);
                DialogTests.Get<ComboBox>(access, "comboBoxCardsType").SelectedIndex = 2;
                ControlDataView grid = DialogTests.Get<ControlDataView>(access, "cDataView");
                // Column 0 of the card's row is selected before the authorize menu item is run.
                GridTests.Click(grid, grid.mRows.FindIndex(r => r.mTag == card), 0);
                DialogTests.Run(access, "menuItemAuthorize_Click");
                Assert.True(access.Enabled);

                ControlScanners scanners = new ControlScanners();
                scanners.Init();
                FormMain.mInstance.SetModule(scanners);
                // The dialog's FileName is set in advance, so answering "Open" hands the update
                // the temporary file.
                DialogTests.Get<OpenFileDialog>(scanners, "openFileDialogUpdate").FileName = file;
                Assert.Equal(1, DialogTests.Run(scanners, "menuItemUpdate_Click", "Open"));
                Assert.True(scanners.Enabled);
            }
            finally
            {
                File.Delete(file);
                card.Delete();
                tz.Delete();
                scanner.Delete();
            }
        }
    }
}
