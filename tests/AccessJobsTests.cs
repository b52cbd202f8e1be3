using System;
using Xunit;

namespace PelviRel.Tests
{
    /// <summary>
    /// Access control on the database of the SqlServer collection and a stand-in scanner.
    /// </summary>
    [Collection("SqlServer")]
    public class AccessJobsTests
    {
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
                scanner.mIp = "127.0.0.1:" + device.mPort;
                scanner.mActive = true;
                scanner.Insert();
                ScannerItem item = new ScannerItem();
                item.mScanner = scanner;
                item.mReader = 2;
                item.Insert();
                Card card = new Card();
                card.mNumber = 0x754EB3;
                card.mVirtualNumber = "901";
                card.Insert();
                PelviRel.TimeZone tz = new PelviRel.TimeZone();
                tz.mName = "Dostęp " + device.mPort;
                tz.Insert();
                try
                {
                    int day = (int)DateTime.Now.DayOfWeek;
                    Assert.True(scanner.ConnectManager());
                    Assert.True(scanner.SetTimeZoneCard(tz.mName, day + 1, "00:00-23:59"));
                    tz.Set(day, "00:00-23:59");
                    tz.UpdateDay(day);

                    AccessControl access = AccessControl.Get(card, scanner);
                    Assert.True(scanner.SetCard(card.mNumber, item.mReader, tz.mName, card.Code));
                    access.mReaders[item.mReader - 1] = tz.mName;
                    access.Insert();
                    Assert.Contains(",a:1", device.Send("event 754EB3 2"));

                    Assert.True(scanner.SetCard(card.mNumber, item.mReader, "0", card.Code));
                    access.mReaders[item.mReader - 1] = "0";
                    access.Update(item.mReader - 1);
                    scanner.DisconnectManager();
                    Assert.Contains(",a:0", device.Send("event 754EB3 2"));
                    Assert.Equal("OK c: r2:0", device.Send("card 754EB3"));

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
    }
}
