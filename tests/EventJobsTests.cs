/*
 * Database tests for access events, registration photos and cameras, run against the SqlServer
 * collection's fixture. Each test writes its own rows through SqlBase.InsertEvent or the Insert
 * methods of Employee, Card and Camera, then reads them back through AccessControlEvent, a screen
 * or Camera.Select. The screen test reaches private fields and handlers by reflection through
 * Show, which sets a screen's period and presses its show button. The camera snapshot test serves
 * one JPEG from an HTTP listener on a free loopback port.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PelviRel.Tests
{
    /// <summary>
    /// Events, registration photos and cameras on the database of the SqlServer collection.
    /// </summary>
    [Collection("SqlServer")]
    public class EventJobsTests
    {
        public EventJobsTests(SqlServerFixture fixture)
        {
            // Every test instance applies the shared fixture before it touches the database.
            fixture.Apply();
        }

        /// <summary>
        /// "Przypisanie pracowników do rejestracji" gives a card event its employee, and the
        /// events screen then shows it for a past period it had read before.
        /// </summary>
        [Fact]
        public void AssignedEmployeeShowsInThePeriodReadBefore()
        {
            Employee employee = new Employee();
            employee.mName = "Jan";
            employee.mSurname = "Kowalski";
            employee.mGroup = Group.mAny;
            employee.Insert();
            Card card = new Card();
            // Adds the current millisecond to the card number, so the number varies between runs
            // and the lookups by mCardNumber below find this test's event.
            card.mNumber = 0x5E0000 + DateTime.Now.Millisecond;
            card.mVirtualNumber = "501";
            card.mEmployee = employee;
            card.Insert();
            try
            {
                DateTime time = new DateTime(2020, 5, 5, 7, 0, 0);
                // The event row carries the card number but Employee 0, so an employee can only
                // come from the assignment step.
                Assert.True(SqlBase.InsertEvent("insert into AccessControlEvents (DateTime, Type, CardNumber, Employee, Scanner, ScannerItem, State, Authorize) " +
                    "values (@DateTime, 0, @CardNumber, 0, 1, 1, 0, 1)",
                    new SqlParameter("@DateTime", time), new SqlParameter("@CardNumber", card.mNumber)));
                DateTime from = new DateTime(2020, 5, 1), to = new DateTime(2020, 5, 31, 23, 59, 59);

                // Clears what was read before, so this Select reads May 2020 from the database;
                // the period then counts as read before for the second Select.
                AccessControlEvent.SelectClear();
                AccessControlEvent.Select(from, to);
                // Before assignment the event read for the period still has employee 0.
                Assert.Equal(0, AccessControlEvent.Get(from, to).Find(e => e.mCardNumber == card.mNumber).mEmployee);

                // The assignment returns how many events it gave an employee, and this event must
                // be among them.
                Assert.True(AccessControlEvent.AssignEmployeesToEvents() >= 1);
                // mList is checked directly, before any new read, to see that the assigned event
                // kept its authorization.
                Assert.Equal(1, AccessControlEvent.mList.Find(e => e.mCardNumber == card.mNumber).mAuthorize);
                // Reads the same period again; the next assertion fails if the earlier read is
                // served without the new employee.
                AccessControlEvent.Select(from, to);
                Assert.Equal(employee.mId, AccessControlEvent.Get(from, to).Find(e => e.mCardNumber == card.mNumber).mEmployee);
            }
            finally
            {
                // The card refers to the employee, so it is deleted first; both deletes run even
                // when an assertion fails.
                card.Delete();
                employee.Delete();
            }
        }

        /// <summary>
        /// After a whole month was shown, the photo and log screens show for one day of it only that
        /// day's rows.
        /// </summary>
        [Fact]
        public void PhotoAndLogScreensListOnlyTheChosenPeriod()
        {
            // Four rows go in: types 0 and 1 on the 5th and on the 20th of March 2019. Each screen
            // must list two rows for the month, one per day, and one row for the 5th alone.
            foreach (DateTime time in new[] { new DateTime(2019, 3, 5, 7, 0, 0), new DateTime(2019, 3, 20, 7, 0, 0) })
                foreach (int type in new[] { 0, 1 })
                    Assert.True(SqlBase.InsertEvent("insert into AccessControlEvents (DateTime, Type, CardNumber, Employee, Scanner, ScannerItem, State, Authorize) " +
                        "values (@DateTime, @Type, 0, 0, 1, 1, 0, 1)", new SqlParameter("@DateTime", time), new SqlParameter("@Type", type)));
            // Drops events read by earlier tests, so the screens read this data.
            AccessControlEvent.SelectClear();
            ControlModule[] screens = { new ControlEventPhoto(), new ControlScannerLogs() };
            foreach (ControlModule screen in screens)
            {
                // Init runs before Show, which reaches the screen's period control and grid.
                screen.Init();
                Assert.Equal(2, Show(screen, new DateTime(2019, 3, 1), new DateTime(2019, 3, 31)).Count);
                DataViewRow row = Assert.Single(Show(screen, new DateTime(2019, 3, 5), new DateTime(2019, 3, 5)));
                // The first cell holds the date written as yyyy-MM-dd HH:mm:ss.
                Assert.Equal("2019-03-05 07:00:00", row.mCells[0].mText);
            }
        }

        /// <summary>
        /// "Pokaż" on a screen with its period set to the given days; the rows it lists.
        /// </summary>
        static System.Collections.Generic.List<DataViewRow> Show(ControlModule screen, DateTime from, DateTime to)
        {
            // The screen and period members used below are private instance members, reachable
            // only with these flags.
            const BindingFlags field = BindingFlags.Instance | BindingFlags.NonPublic;
            ControlPeriod period = (ControlPeriod)screen.GetType().GetField("cPeriod", field).GetValue(screen);
            ((DateTimePicker)typeof(ControlPeriod).GetField("dateTimePickerFrom", field).GetValue(period)).Value = from;
            ((DateTimePicker)typeof(ControlPeriod).GetField("dateTimePickerTo", field).GetValue(period)).Value = to;
            // Calls the show button's click handler directly with a null sender; the rows are read
            // from the screen's grid after the handler returns.
            screen.GetType().GetMethod("buttonShow_Click", field).Invoke(screen, new object[] { null, EventArgs.Empty });
            return ((ControlDataView)screen.GetType().GetField("cDataView", field).GetValue(screen)).mRows;
        }

        /// <summary>
        /// The passage camera's snapshot stored for a registration is the photo the photo screen
        /// finds for that event.
        /// </summary>
        [Fact]
        public void CameraSnapshotIsThePhotoOfItsRegistration()
        {
            // Binding to port 0 lets the system choose a free port; the listener stops at once so
            // the camera can take that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            byte[] jpeg;
            using (Bitmap bitmap = new Bitmap(16, 12))
            using (MemoryStream stream = new MemoryStream())
            {
                // A 16 by 12 JPEG, whose size is checked on the photo read back.
                bitmap.Save(stream, ImageFormat.Jpeg);
                jpeg = stream.ToArray();
            }
            // The camera: one snapshot over HTTP on 127.0.0.1.
            HttpListener camera = new HttpListener();
            camera.Prefixes.Add("http://127.0.0.1:" + port + "/");
            camera.Start();
            // Serves one request only: GetContext blocks until the snapshot request comes in, then
            // the JPEG goes back as image/jpeg.
            Thread thread = new Thread(() =>
            {
                HttpListenerContext context = camera.GetContext();
                context.Response.ContentType = "image/jpeg";
                context.Response.OutputStream.Write(jpeg, 0, jpeg.Length);
                context.Response.Close();
            });
            // A background thread does not keep the process alive if no request comes.
            thread.IsBackground = true;
            thread.Start();
            try
            {
                DateTime time = new DateTime(2021, 6, 29, 7, 17, 27);
                // The scanner number varies with the clock second, from 900 to 959.
                int scanner = 900 + DateTime.Now.Second;
                Camera cam = new Camera();
                cam.mUrl = "http://127.0.0.1:" + port + "/snapshot.jpg";
                // Fetches the snapshot from mUrl and stores it for this time, card number and
                // scanner.
                cam.GetPhoto(time, 0x754EB3, 0, scanner, 3);

                AccessControlEvent evt = new AccessControlEvent();
                evt.mDateTime = time;
                evt.mCardNumber = 0x754EB3;
                evt.mScanner = scanner;
                // The event carries the same time, card number and scanner as the snapshot call,
                // and the photo found must be the 16 by 12 JPEG.
                Image photo = evt.GetPhoto();
                Assert.NotNull(photo);
                Assert.Equal(new Size(16, 12), photo.Size);
            }
            finally
            {
                // Stops the camera even when an assertion fails.
                camera.Stop();
            }
        }

        /// <summary>
        /// A camera keeps the place and size its picture was given on the panel, and is gone after
        /// it is removed.
        /// </summary>
        [Fact]
        public void CameraPictureIsPlacedAndSizedAsStored()
        {
            Camera camera = new Camera();
            camera.mUrl = "http://127.0.0.1:1/snapshot.jpg";
            camera.mDescription = "Brama";
            camera.mX = 40;
            camera.mY = 30;
            camera.mSize = 400;
            // Insert stores the camera and sets mId, which is used to fetch it back.
            camera.Insert();

            // Camera.Select reloads the list that Camera.Get looks in, so the control is set from
            // the stored copy, not from the object inserted.
            Camera.Select();
            Camera stored = Camera.Get(camera.mId);
            using (ControlCamera control = new ControlCamera())
            {
                control.Set(stored);
                // The picture box is private; its width must come from mSize.
                PictureBox picture = (PictureBox)typeof(ControlCamera).GetField("pictureBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
                Assert.Equal(new Point(40, 30), control.Location);
                Assert.Equal(400, picture.Width);
            }

            stored.Delete();
            // After Delete, the reloaded list must no longer hold the camera's id.
            Camera.Select();
            Assert.Null(Camera.Get(camera.mId));
        }
    }
}
