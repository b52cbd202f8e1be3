/*
 * Scanner tests against a ScannerDevice on the loopback port given in its mPort, the second class
 * also on the SqlServer collection's database. ScannerJobsTests drives one Scanner directly and
 * through the scanners screen, checking the effects with the device's info and event commands.
 * ScannerJobsEventTests covers starting and stopping the scanners in Scanner.mList, card events
 * turned into monitoring rows and view server messages, and the time-zones tab following passages
 * added and deleted. Tests that add to Scanner.mList take their scanners out again in finally
 * blocks.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PelviRel;
using Xunit;

namespace PelviRel.Tests
{
    public class ScannerJobsTests
    {
        [Fact]
        public void FirmwareUpdateAndReaderZoneReachTheDevice()
        {
            // The device is disposed at the end, after every scanner call below.
            using (ScannerDevice device = new ScannerDevice())
            {
                Scanner scanner = new Scanner();
                scanner.mIp = "127.0.0.1:" + device.mPort;
                // A 300-byte zero file; after the update the device's info must name the file and
                // its size.
                string file = Path.Combine(Path.GetTempPath(), "GRXControl v.1.2.grx");
                File.WriteAllBytes(file, new byte[300]);
                try
                {
                    // The file is deleted whether or not the update succeeds.
                    Assert.True(scanner.Update(file));
                }
                finally
                {
                    File.Delete(file);
                }
                Assert.Contains("aktualizacja: GRXControl v.1.2.grx (300 B)", device.Send("info"));

                // A reader zone for today that leaves the present hour out refuses a card allowed always.
                Assert.True(scanner.ConnectManager());
                Assert.True(scanner.SetCard(0x754EB3, 1, "1", ""));
                // The device answers an event command with a line ending in the access result;
                // before any zone the card gets a:1.
                Assert.EndsWith("a:1", device.Send("event 754EB3 1"));
                // DayOfWeek counts Sunday as 0, so +1 gives 1 to 7. The window lies in the other
                // half of the day: at 09:30 it is 23:00-23:59, at 15:00 it is 00:00-00:59, so the
                // current hour is never in it.
                Assert.True(scanner.SetTimeZone(1, (int)DateTime.Now.DayOfWeek + 1, DateTime.Now.Hour < 12 ? "23:00-23:59" : "00:00-00:59"));
                scanner.DisconnectManager();
                // The same event now ends in a:0.
                Assert.EndsWith("a:0", device.Send("event 754EB3 1"));

                // The device must accept the reboot command too.
                Assert.True(scanner.SendOneCommand("reboot"));
            }
        }

        /// <summary>
        /// "Aktualizuj oprogramowanie" on the scanners screen sends a reader's update file to the
        /// active reader controllers; restart is offered only for a chosen controller.
        /// </summary>
        [Fact]
        public void ReaderUpdateFromTheScreenReachesTheDevice()
        {
            // FormMain.mInstance is static and created once for the tests that need it; SetModule
            // below uses it.
            if (FormMain.mInstance == null) FormMain.mInstance = new FormMain();
            using (ScannerDevice device = new ScannerDevice())
            using (Form window = new Form())
            using (DialogTests.MessageBoxes boxes = new DialogTests.MessageBoxes("Open"))
            {
                // The reader must be in Scanner.mList, which the screen works from.
                Scanner reader = new Scanner();
                reader.mIp = "127.0.0.1:" + device.mPort;
                reader.mType = ScannerState.Reader;
                Scanner.mList.Add(reader);
                string file = Path.Combine(Path.GetTempPath(), "GRXReader v.2.0.grx");
                File.WriteAllBytes(file, new byte[100]);
                try
                {
                    ControlScanners screen = new ControlScanners();
                    window.Controls.Add(screen);
                    // The screen is shown in a form before Init, so its controls have handles when
                    // the update runs.
                    window.Show();
                    screen.Init();
                    FormMain.mInstance.SetModule(screen);
                    // Opening the menu with no controller chosen must leave restart disabled.
                    typeof(ControlScanners).GetMethod("contextMenuStrip_Opening", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(screen, new object[] { null, new CancelEventArgs() });
                    Assert.False(DialogTests.Get<ToolStripMenuItem>(screen, "menuItemReboot").Enabled);

                    // The update dialog gets the file to send; boxes.mCount tells when a message
                    // box has come up.
                    DialogTests.Get<OpenFileDialog>(screen, "openFileDialogUpdate").FileName = file;
                    typeof(ControlScanners).GetMethod("menuItemUpdate_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(screen, new object[] { null, EventArgs.Empty });
                    // The message that ends the update.
                    for (int i = 0; i < 100 && boxes.mCount == 0; i++)
                    {
                        // The update runs while this loop pumps messages, for up to 100 rounds of
                        // 50 ms, about 5 seconds, until a message box has been shown.
                        Application.DoEvents();
                        Thread.Sleep(50);
                    }
                    // After the update the screen must be enabled again.
                    Assert.True(screen.Enabled);
                    Assert.Contains("aktualizacja: GRXReader v.2.0.grx (100 B)", device.Send("info"));
                }
                finally
                {
                    // The reader leaves the shared list even when the test fails.
                    Scanner.mList.Remove(reader);
                    File.Delete(file);
                }
            }
        }
    }

    [Collection("SqlServer")]
    public class ScannerJobsEventTests
    {
        public ScannerJobsEventTests(SqlServerFixture fixture)
        {
            // Every test instance applies the shared fixture before it touches the database.
            fixture.Apply();
        }

        [Fact]
        public void SystemStartConnectsTheScannersThatAnswer()
        {
            using (ScannerDevice device = new ScannerDevice())
            {
                Scanner live = new Scanner();
                live.mIp = "127.0.0.1:" + device.mPort;
                Scanner dead = new Scanner();
                // Nothing is expected to answer on port 1, so this scanner must not reach
                // Connected.
                dead.mIp = "127.0.0.1:1";
                Scanner.mList.Add(live);
                Scanner.mList.Add(dead);
                try
                {
                    // Start connects every scanner in the list; the loop waits up to 50 rounds of
                    // 100 ms for the live one to connect and report its info.
                    Scanner.Start();
                    for (int i = 0; i < 50 && (live.mEvents.mState != ScannerSocket.State.Connected || live.Info == ""); i++) Thread.Sleep(100);
                    Assert.Equal(ScannerSocket.State.Connected, live.mEvents.mState);
                    Assert.StartsWith("Control v.", live.Info);
                    Assert.NotEqual(ScannerSocket.State.Connected, dead.mEvents.mState);
                }
                finally
                {
                    // Stop only begins shutting down; StillWorking is polled until all work ends,
                    // and only then are the scanners taken out of the list.
                    Scanner.Stop();
                    while (Scanner.StillWorking()) Thread.Sleep(100);
                    Scanner.mList.Remove(live);
                    Scanner.mList.Remove(dead);
                }
                // After the stop, the live scanner's event socket must be Disconnected.
                Assert.Equal(ScannerSocket.State.Disconnected, live.mEvents.mState);
            }
        }

        /// <summary>
        /// One scanner, id 77 and description Brama, with one passage on reader 2; event lines with
        /// r:2 belong to it, and mDoorExpert comes from the argument.
        /// </summary>
        static Scanner ScannerWithPassage(bool doorExpert)
        {
            Scanner scanner = new Scanner();
            scanner.mId = 77;
            scanner.mDescription = "Brama";
            ScannerItem item = new ScannerItem();
            item.mScanner = scanner;
            item.mReader = 2;
            item.mDescription = "Wejście główne";
            // The passage mode is looked up by its name, Wejście, which shows in the monitoring
            // row's fourth cell.
            item.mModeRCP1 = item.GetModeRCP("Wejście");
            item.mDoorExpert = doorExpert;
            scanner.mItems.Add(item);
            return scanner;
        }

        [Fact]
        public void CardEventIsShownOnTheMonitoringScreen()
        {
            // Both event tests call InitEvent first and require it to succeed.
            Assert.True(SqlBase.InitEvent());
            ControlMonitoring monitoring = new ControlMonitoring();
            monitoring.Init();

            // The event line is a yyyyMMddHHmmss timestamp, then the fields c:, b:, r: and a:,
            // with c: the card in hex and r: matching reader 2; with a:0 the row's status reports
            // no permission.
            Assert.True(ScannerWithPassage(false).AddEvent(DateTime.Now.ToString("yyyyMMddHHmmss") + ",c:754EB3,b:26,r:2,a:0"));
            // UpdateData is private; it moves the new event into the grid.
            typeof(ControlMonitoring).GetMethod("UpdateData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(monitoring, null);

            ControlDataView view = (ControlDataView)typeof(ControlMonitoring).GetField("cDataView", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(monitoring);
            // The event is expected in the first row; cell 0 is not checked.
            DataViewRow row = view.mRows[0];
            Assert.Equal(new[] { "Brama", "Wejście główne", "Wejście", "Karta nieznana (754EB3) - brak uprawnień" },
                new[] { row.mCells[1].mText, row.mCells[2].mText, row.mCells[3].mText, row.mCells[4].mText });
        }

        /// <summary>
        /// The scanner time-zones tab lists a passage once it is added; a removed scanner takes its
        /// passages off the tab and out of the database.
        /// </summary>
        [Fact]
        public void TimeZonesTabFollowsThePassagesOfTheScanners()
        {
            if (FormMain.mInstance == null) FormMain.mInstance = new FormMain();
            Scanner scanner = new Scanner();
            scanner.mIp = "127.0.0.1:1";
            scanner.Insert();
            ControlScannersTimeZones tab = new ControlScannersTimeZones();
            // The grid is taken before ShowModule fills it.
            ControlDataView view = (ControlDataView)typeof(ControlScannersTimeZones).GetField("cDataView", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tab);
            tab.ShowModule();
            // Rows already in the database count as the baseline.
            int rows = view.mRows.Count;

            ScannerItem item = new ScannerItem();
            item.mScanner = scanner;
            item.mReader = 1;
            // One passage for the scanner must add exactly one row.
            item.Insert();
            tab.ShowModule();
            Assert.Equal(rows + 1, view.mRows.Count);

            // Deleting the scanner must remove its passage from the tab and from ScannerItems.
            scanner.Delete();
            tab.ShowModule();
            Assert.Equal(rows, view.mRows.Count);
            // Queries ScannerItems for the deleted scanner's id; Read reports whether any row came
            // back, and CloseSelect ends the query before the assertion.
            Assert.True(SqlBase.Select("ScannerItems", new[] { "Scanner" }, "Scanner='" + scanner.mId + "'"));
            bool stored = SqlBase.Read();
            SqlBase.CloseSelect();
            Assert.False(stored);
        }

        [Fact]
        public void ViewServerHandsDoorKeeperEventsToItsClients()
        {
            Assert.True(SqlBase.InitEvent());
            // The client below connects to port 15100; Door is started too, and both are stopped
            // in the finally block.
            ViewServer.Start();
            Door.Start();
            try
            {
                // A client connected before the card gets the registration as its first message.
                using (TcpClient client = new TcpClient("127.0.0.1", 15100))
                {
                    // A 5-second receive timeout makes Read fail instead of waiting forever if no
                    // message comes.
                    client.ReceiveTimeout = 5000;
                    DateTime time = DateTime.Now;
                    // A door-expert passage with a:1.
                    Assert.True(ScannerWithPassage(true).AddEvent(time.ToString("yyyyMMddHHmmss") + ",c:754EB3,b:26,r:2,a:1"));
                    byte[] buffer = new byte[1024];
                    int count = client.GetStream().Read(buffer, 0, buffer.Length);
                    // 77 is the scanner's id, and 7687859 is 0x754EB3 in decimal, the card from
                    // the event line.
                    Assert.Equal(time.ToString("yyyyMMddHHmmss") + ",77,0,7687859,0", System.Text.Encoding.ASCII.GetString(buffer, 0, count));
                }
                // The client gone, the server lets it go.
                for (int i = 0; i < 50 && ViewServer.mClients.Count > 0; i++) Thread.Sleep(100);
                // The loop before it waits up to 5 seconds for the server to drop the closed
                // client.
                Assert.Empty(ViewServer.mClients);
            }
            finally
            {
                Door.Stop();
                ViewServer.Stop();
            }
        }
    }
}
