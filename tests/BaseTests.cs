/*
 * Tests the helpers that need no database: the settings file, the DataStream format, card number
 * conversions, date text, text coding and bit values. The settings test points Settings.mDataFile
 * at a temporary file. It saves, clears every value and loads, then compares. In a finally block
 * it puts back the file path and clears the static FormData list and ControlCards.mData, which
 * other tests also use.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using PelviRel;
using Xunit;

namespace PelviRel.Tests
{
    public class BaseTests
    {
        static string TempFile()
        {
            // Each call gives a new name: the "N" format is 32 hex digits without hyphens.
            return Path.Combine(Path.GetTempPath(), "base-" + Guid.NewGuid().ToString("N") + ".dat");
        }

        [Fact]
        public void SettingsFileGivesBackConnectionFormsAndModules()
        {
            string file = TempFile();
            string savedFile = Settings.mDataFile;
            try
            {
                Settings.mDataFile = file;
                Settings.mBaseSource = ".\\SQLExpress,1433";
                Settings.mBaseUser = "ce";
                // The password holds a tab, a pipe and a backslash followed by n. It must come
                // back exactly, so the file has to keep separators and escapes apart.
                Settings.mBasePassword = "ha\tsło|\\n";
                Settings.mBaseExpert = "Expert";
                Settings.mBaseExpertPhoto = "ExpertPhoto";
                Settings.mMinimize = true;
                Settings.mRunSystem = true;

                FormData.mList.Clear();
                // A negative left edge must come back as it is.
                FormData.mList.Add(new FormData { mName = "FormMain", mLeft = -8, mTop = 20, mWidth = 800, mHeight = 600 });

                // Before the screens exist, Module saves the groups it was given back unchanged.
                DataStream source = new DataStream();
                source.AddGroup("Cards");
                source.AddData("Template", "Karty \"A\"");
                source.AddData("Table", 100, 50, 160);
                source.EndGroup();
                // The first item of the stream's root is the "Cards" group. It is handed to
                // ControlCards as saved module data.
                ControlCards.mData = (DataStreamGroup)source.mRoot.mItems[0];

                Settings.Save();
                // The saved text must not hold the password with its tab written as a backslash
                // and t.
                Assert.DoesNotContain("ha\\tsło", File.ReadAllText(file));

                // Every value is cleared so that each assert after Load proves that Load restored
                // it.
                Settings.mBaseSource = Settings.mBaseUser = Settings.mBasePassword = "";
                Settings.mBaseExpert = Settings.mBaseExpertPhoto = "";
                Settings.mMinimize = Settings.mRunSystem = false;
                FormData.mList.Clear();
                ControlCards.mData = null;

                Settings.Load();

                Assert.Equal(".\\SQLExpress,1433", Settings.mBaseSource);
                Assert.Equal("ce", Settings.mBaseUser);
                Assert.Equal("ha\tsło|\\n", Settings.mBasePassword);
                Assert.Equal("Expert", Settings.mBaseExpert);
                Assert.Equal("ExpertPhoto", Settings.mBaseExpertPhoto);
                Assert.True(Settings.mMinimize);
                Assert.True(Settings.mRunSystem);

                // Single also shows that loading did not add the form entry twice.
                FormData form = Assert.Single(FormData.mList);
                Assert.Equal(new object[] { "FormMain", -8, 20, 800, 600 },
                    new object[] { form.mName, form.mLeft, form.mTop, form.mWidth, form.mHeight });

                Assert.NotNull(ControlCards.mData);
                Assert.Equal("Cards", ControlCards.mData.mName);
                Assert.Equal("Karty \"A\"", ControlCards.mData.mItems[0].GetString());
                DataStreamItem table = ControlCards.mData.mItems[1];
                // The three values of the "Table" entry are read back by position with GetInt.
                Assert.Equal(new[] { 100, 50, 160 }, new[] { table.GetInt(0), table.GetInt(1), table.GetInt(2) });
            }
            finally
            {
                // The original file path is restored before the temporary file is deleted.
                Settings.mDataFile = savedFile;
                ControlCards.mData = null;
                FormData.mList.Clear();
                File.Delete(file);
            }
        }

        [Fact]
        public void DataStreamFileKeepsAnyTextAndNesting()
        {
            string file = TempFile();
            // The text mixes tab, newline, carriage return, backslash sequences written as plain
            // text, the control character U+0001, a lone high surrogate U+D800 and a trailing
            // space.
            string odd = "a\tb\nc\r\\t\\u0041 ż\u0001\uD800 end ";
            try
            {
                DataStream stream = new DataStream();
                // The first argument is the entry name and the rest are its values. The number 7
                // is read back as the string "7".
                stream.AddData(odd, odd, "", 7);
                stream.AddGroup("Top");
                // An entry with no values comes back with an empty mValues.
                stream.AddData("Empty");
                stream.AddGroup(odd);
                stream.AddData("Height", 120);
                // AddValue adds to the "Height" entry just made, whose values become "120"
                // followed by the odd text. GetString(1) below reads that second value.
                stream.AddValue(odd);
                stream.EndGroup();
                stream.EndGroup();
                // The second argument becomes the root's name when the file is read back.
                stream.Save(file, "Szablon.dat");

                DataStream read = new DataStream(file);
                Assert.Equal("Szablon.dat", read.mRoot.mName);
                Assert.Equal(2, read.mRoot.mItems.Count);
                Assert.Equal(odd, read.mRoot.mItems[0].mName);
                Assert.Equal(new[] { odd, "", "7" }, read.mRoot.mItems[0].mValues);

                DataStreamGroup top = Assert.IsType<DataStreamGroup>(read.mRoot.mItems[1]);
                Assert.Empty(top.mItems[0].mValues);
                DataStreamGroup inner = Assert.IsType<DataStreamGroup>(top.mItems[1]);
                Assert.Equal(odd, inner.mName);
                int height = 0;
                // Get(ref) turns the entry's first value into the int.
                inner.mItems[0].Get(ref height);
                Assert.Equal(120, height);
                Assert.Equal(odd, inner.mItems[0].GetString(1));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void CardNumberIsCutToItsLow32Bits()
        {
            // Only the low eight hex digits remain: 0x123456789A becomes 0x3456789A. A value that
            // already fits is unchanged.
            Assert.Equal(0x3456789AL, Helper.GetNumber32Bits(0x123456789AL));
            Assert.Equal(0x754EB3L, Helper.GetNumber32Bits(0x754EB3L));
        }

        [Fact]
        public void ShortNumberIsTheCardFieldOf26BitWiegand()
        {
            // The same value the card import takes from the hex digits after the fourth one.
            string hex = "11754EB3";
            // The number read as 0x11754EB3 gives 0x4EB3, the same as parsing "4EB3", the digits
            // after the fourth.
            Assert.Equal(long.Parse(hex.Substring(4), NumberStyles.HexNumber), Helper.GetNumber26Bits(Helper.ConvertHexToNumber(hex)));
            Assert.Equal(0x4EB3L, Helper.GetNumber26Bits(0x754EB3L));
        }

        [Fact]
        public void HexConversionKeepsTheTopByteInTheFirstTwoDigits()
        {
            // The result is eight digits, padded with leading zeros.
            Assert.Equal("00754EB3", Helper.ConvertNumberToHex(0x754EB3L));
            // The card list's "convert numbers" rule: the top byte becomes 0x11.
            Assert.Equal(0x11754EB3L, Helper.ConvertHexToNumber("11" + Helper.ConvertNumberToHex(0x754EB3L).Substring(2)));
            // A value above int.MaxValue survives the round trip.
            Assert.Equal(0xABCDEF12L, Helper.ConvertHexToNumber(Helper.ConvertNumberToHex(0xABCDEF12L)));
        }

        [Fact]
        public void DatesAreLanguageIndependentLiterals()
        {
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            try
            {
                // The culture uses "." between time parts and "/" between date parts. The expected
                // text still shows "-" and ":", so the helpers ignore the culture's separators.
                CultureInfo culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
                culture.DateTimeFormat.TimeSeparator = ".";
                culture.DateTimeFormat.DateSeparator = "/";
                Thread.CurrentThread.CurrentCulture = culture;

                DateTime dateTime = new DateTime(2021, 6, 29, 7, 17, 27);
                Assert.Equal("2021-06-29 07:17:27", Helper.ToDateTimeFull(dateTime));
                Assert.Equal("2021-06-29 07:17", Helper.ToDateTime(dateTime));
                Assert.Equal("2021-06-29", Helper.ToDate(dateTime));

                // The trial data stores ToDate and reads it back with DateTime.Parse.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("pl-PL");
                // The date text in the year-month-day form must also parse under the Polish
                // culture.
                Assert.Equal(dateTime.Date, DateTime.Parse(Helper.ToDate(dateTime)));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        [Fact]
        public void CodeHidesTheTextAndDecodeGivesItBack()
        {
            // The text has pipes, digits and Polish letters. The coded form must not show the
            // plain word, and decoding an empty string gives an empty string.
            string value = "Demo|2021-06-29|14 zażółć";
            string coded = Helper.Code(value);
            Assert.DoesNotContain("Demo", coded);
            Assert.Equal(value, Helper.Decode(coded));
            Assert.Equal("", Helper.Decode(""));
        }

        [Fact]
        public void ServicePasswordAcceptsNothing()
        {
            // The empty string and the saved settings password are both refused.
            Assert.False(Helper.CheckPassword(""));
            Assert.False(Helper.CheckPassword(Settings.mPassword));
            Assert.False(Helper.CheckPassword("PASSWORD_PLACEHOLDER"));
        }

        [Fact]
        public void BitValuesGoBothWays()
        {
            // true and false become "1" and "0". The string overload reads "1" and "True" as true
            // and the empty string as false.
            Assert.Equal("1", Helper.ToBool(true));
            Assert.Equal("0", Helper.ToBool(false));
            Assert.True(Helper.ToBool(Helper.ToBool(true)));
            Assert.False(Helper.ToBool(Helper.ToBool(false)));
            Assert.True(Helper.ToBool("True"));
            Assert.False(Helper.ToBool(""));
        }
    }
}
