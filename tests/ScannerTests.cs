/*
 * Starts a scanner program as a child `dotnet` process on a loopback port and tests the library's
 * `Scanner` class against it. `ScannerDevice` finds the project, builds it if needed, reserves a
 * port, starts the process and waits for its ready line. The first test programs cards and time
 * zones through `Scanner`, then asks the device directly what it holds. The second test stores a
 * scanner and a reader in the database and starts `Scanner`'s background processing. It then
 * triggers a card event on the device and checks both the raised handler and the stored records
 * before stopping and cleaning up.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using PelviRel;
using Xunit;

namespace PelviRel.Tests
{
    /// <summary>
    /// The stand-in scanner (stubs/Scanner) as a child process on a free loopback port; it ends
    /// with Dispose, or by itself when this process is gone.
    /// </summary>
    public class ScannerDevice : IDisposable
    {
        public int mPort;
        private Process mProcess;

        public ScannerDevice()
        {
            string dir = Path.GetDirectoryName(typeof(ScannerDevice).Assembly.Location);
            // Walks up from the test assembly's folder to the first ancestor that contains the
            // scanner project.
            while (!File.Exists(Path.Combine(dir, "stubs", "Scanner", "Scanner.csproj")))
            {
                // Fails the test at the filesystem root, where the folder equals its own root,
                // instead of climbing further.
                Assert.NotEqual(Path.GetPathRoot(dir), dir);
                dir = Path.GetDirectoryName(dir);
            }
            string project = Path.Combine(dir, "stubs", "Scanner");
            string dll = Path.Combine(project, "bin", "Debug", "net10.0", "Scanner.dll");
            // An existing dll is used as it is; only a missing one triggers a build, and the
            // constructor waits for that build to exit before it starts the program.
            if (!File.Exists(dll))
                Run("build \"" + project + "\" -c Debug").WaitForExit();

            // Port 0 makes the system pick a free port; the listener is stopped again so the child
            // can bind to it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            mPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            mProcess = Run("\"" + dll + "\" " + mPort + " --parent " + Process.GetCurrentProcess().Id);
            // Blocks on the child's first output line, so no test connects before the device says
            // it is listening; a null line from an exited child fails `Contains`.
            Assert.Contains("listening", mProcess.StandardOutput.ReadLine());
        }

        private static Process Run(string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet", arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardInput = true;
            return Process.Start(info);
        }

        /// <summary>
        /// One command on a connection of its own, as a person at the device would give it.
        /// </summary>
        public string Send(string command)
        {
            using (TcpClient client = new TcpClient("127.0.0.1", mPort))
            using (StreamReader reader = new StreamReader(client.GetStream()))
            using (StreamWriter writer = new StreamWriter(client.GetStream()))
            {
                // A bare "\n" is written rather than `WriteLine`, whose terminator depends on the
                // platform.
                writer.Write(command + "\n");
                writer.Flush();
                return reader.ReadLine();
            }
        }

        public void Dispose()
        {
            if (!mProcess.HasExited) mProcess.Kill();
            mProcess.Dispose();
        }
    }

    public class ScannerTests
    {
        [Fact]
        public void CardsSentToTheScannerAreHeldByTheDevice()
        {
            using (ScannerDevice device = new ScannerDevice())
            {
                Scanner scanner = new Scanner();
                scanner.mIp = "127.0.0.1:" + device.mPort;
                Assert.True(scanner.TestConnection());
                Assert.Equal(ScannerState.Control, scanner.mType);

                Assert.True(scanner.ConnectManager());
                Assert.True(scanner.SetTimeZoneCard("Zmiana I", 2, "06:00-14:00"));
                Assert.True(scanner.SetCard(0x754EB3, 2, "1", "12"));
                Assert.True(scanner.SetCard(0x754EB4, 1, "Zmiana I", ""));
                Assert.False(scanner.SetCard(0x754EB4, 1, "Brak strefy", ""));
                Assert.True(scanner.SendCommand("removecard 754EB4"));
                scanner.DisconnectManager();

                // These checks go straight to the device over fresh connections, so they show what
                // the earlier `Scanner` calls left there.
                Assert.Equal("OK c:12 r2:1", device.Send("card 754EB3"));
                Assert.StartsWith("ERROR", device.Send("card 754EB4"));
                // The hours given for slot 2 appear in the second field after the zone name.
                Assert.Equal("OK Zmiana I=|06:00-14:00|||||", device.Send("timezones"));
            }
        }

    }

    /// <summary>
    /// On the database of the SqlServer collection.
    /// </summary>
    [Collection("SqlServer")]
    public class ScannerEventTests
    {
        [Fact]
        public void CardEventReachesTheRegistrations()
        {
            using (ScannerDevice device = new ScannerDevice())
            {
                Assert.True(SqlBase.InitEvent());
                Scanner scanner = new Scanner();
                scanner.mIp = "127.0.0.1:" + device.mPort;
                scanner.mDescription = "Test";
                scanner.Insert();
                ScannerItem item = new ScannerItem();
                item.mScanner = scanner;
                item.mReader = 2;
                item.mDescription = "Wejście główne";
                item.mModeRCP1 = item.GetModeRCP("Wejście");
                item.Insert();
                // The window from one minute before to one minute after the event is used by both
                // selects below.
                DateTime from = DateTime.Now.AddMinutes(-1);
                try
                {
                    ScannerEvent received = null;
                    Scanner.ScannerEventHandler handler = evt => received = evt;
                    Scanner.OnAddEvent += handler;
                    Scanner.Start();
                    Assert.StartsWith("OK", device.Send("event 754EB3 2 1"));
                    // Polls up to 100 times at 100 ms, about ten seconds, for the handler to run.
                    for (int i = 0; i < 100 && received == null; i++) Thread.Sleep(100);
                    // Unsubscribes before any assertion, so a failing check does not leave the
                    // handler on the static event.
                    Scanner.OnAddEvent -= handler;
                    Assert.NotNull(received);
                    Assert.Equal("Wejście", received.GetAction());

                    AccessControlEvent.SelectClear();
                    AccessControlEvent.Select(from, DateTime.Now.AddMinutes(1));
                    // Filtering by this scanner's id keeps rows left by other tests out of the
                    // count; `Assert.Single` also returns the row.
                    AccessControlEvent stored = Assert.Single(AccessControlEvent.mList.FindAll(e => e.mScanner == scanner.mId));
                    Assert.Equal(0x754EB3, stored.mCardNumber);
                    Assert.Equal(item.mId, stored.mScannerItem);
                    Assert.Equal("Wejście", ScannerEvent.GetState(stored.mState, stored.mAuthorize, stored.mScannerItem));

                    Event.Select(from, DateTime.Now.AddMinutes(1));
                    Assert.Single(Event.mList.FindAll(e => e.mScanner == scanner.mId && e.mCardNumber == 0x754EB3 && e.mType == 0));
                }
                finally
                {
                    // Waits until `StillWorking` is false, so `Delete` runs only after the
                    // background work has ended, even when the test failed.
                    Scanner.Stop();
                    while (Scanner.StillWorking()) Thread.Sleep(100);
                    scanner.Delete();
                }
            }
        }
    }
}
