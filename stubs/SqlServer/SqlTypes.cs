// Stand-in for SQL Server: SQL Server column types, how their values go into TDS rows,
// and the datetime form the SQLite files keep.
using System;
using System.Globalization;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>
    /// datetime values as SQL Server reads and keeps them: 1/300 s steps, stored in SQLite as
    /// the sortable text "yyyy-MM-dd HH:mm:ss.fff".
    /// </summary>
    static class SqlDate
    {
        public const string Format = "yyyy-MM-dd HH:mm:ss.fff";
        private static readonly DateTime mBase = new DateTime(1900, 1, 1);

        // The forms SQL Server takes for datetime whatever the language: ISO 8601 and the
        // unseparated one, plus the us_english mdy form.
        private static readonly string[] mFormats =
        {
            "yyyyMMdd", "yyyyMMdd HH:mm", "yyyyMMdd HH:mm:ss", "yyyyMMdd HH:mm:ss.FFF",
            "yyyy-MM-dd", "yyyy-MM-dd HH:mm", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.FFF",
            "yyyy-MM-ddTHH:mm", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.FFF",
            "yyyy-MM-dd H:mm", "yyyy-MM-dd H:mm:ss", "yyyy-MM-dd H:mm:ss.FFF",
            "yyyyMMdd H:mm", "yyyyMMdd H:mm:ss", "yyyyMMdd H:mm:ss.FFF",
            "yyyy-M-d", "yyyy-M-d H:mm", "yyyy-M-d H:mm:ss", "yyyy-M-d H:mm:ss.FFF",
            "M/d/yyyy", "M/d/yyyy H:mm", "M/d/yyyy H:mm:ss", "M/d/yyyy H:mm:ss.FFF",
            "HH:mm", "HH:mm:ss", "HH:mm:ss.FFF",
        };

        /// <summary>Rounds to the 1/300 s steps of datetime.</summary>
        public static DateTime Round(DateTime value)
        {
            long ticks300 = ToTicks300(value.TimeOfDay.Ticks);
            DateTime day = value.Date;
            if (ticks300 >= 300L * 86400) { day = day.AddDays(1); ticks300 -= 300L * 86400; }
            return day.AddTicks(FromTicks300(ticks300));
        }

        private static long ToTicks300(long ticks)
        {
            return (long)Math.Round(ticks * 300.0 / TimeSpan.TicksPerSecond, MidpointRounding.AwayFromZero);
        }

        private static long FromTicks300(long ticks300)
        {
            // Whole milliseconds, as SQL Server shows them (.000, .003, .007).
            return (long)Math.Round(ticks300 * 10.0 / 3, MidpointRounding.AwayFromZero) * TimeSpan.TicksPerMillisecond;
        }

        public static bool TryParse(string text, out DateTime value)
        {
            value = DateTime.MinValue;
            if (text == null) return false;
            string s = text.Trim();
            if (s == "")
            {
                // SQL Server turns an empty string into its base date.
                value = mBase;
                return true;
            }
            // Only these fixed numeric patterns are read, so month names such as "Jan 1 2020" are
            // rejected here, while SQL Server also accepts dates with alphabetic months.
            if (!DateTime.TryParseExact(s, mFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.NoCurrentDateDefault, out value))
                return false;
            // A time alone is that time on the base date.
            if (value.Date == DateTime.MinValue.Date) value = mBase.Add(value.TimeOfDay);
            if (value.Year < 1753) return false;
            value = Round(value);
            return true;
        }

        public static string ToText(DateTime value)
        {
            return Round(value).ToString(Format, CultureInfo.InvariantCulture);
        }

        /// <summary>The stored text of a value assigned to a datetime column; null stays null.</summary>
        public static object Normalise(object value)
        {
            if (value == null || value is DBNull) return value;
            if (value is string s)
            {
                DateTime d;
                if (!TryParse(s, out d)) throw new SqlError(241, "Conversion failed when converting date and/or time from character string.");
                return ToText(d);
            }
            if (value is long l) return ToText(mBase.AddDays(l));
            if (value is double f) return ToText(mBase.AddDays(f));
            throw new SqlError(206, "Operand type clash: varbinary is incompatible with datetime");
        }

        /// <summary>Compares two stored or literal datetime texts by their time, not their spelling.</summary>
        public static int Compare(string a, string b)
        {
            if (a.Length == 23 && b.Length == 23 && a[4] == '-' && b[4] == '-' && a[10] == ' ' && b[10] == ' ')
                return string.CompareOrdinal(a, b);
            DateTime da, db;
            bool pa = TryParse(a, out da), pb = TryParse(b, out db);
            if (pa && pb) return da.CompareTo(db);
            if (pa != pb) return pa ? -1 : 1;
            return string.CompareOrdinal(a, b);
        }

        /// <summary>The 8 bytes of a TDS datetime: days since 1900-01-01, then 1/300 s since midnight.</summary>
        public static void Write(TdsWriter w, DateTime value)
        {
            value = Round(value);
            int days = (int)(value.Date - mBase).TotalDays;
            long ticks300 = ToTicks300(value.TimeOfDay.Ticks);
            w.Int(days);
            w.UInt((uint)ticks300);
        }

        public static DateTime Read(int days, uint ticks300)
        {
            return mBase.AddDays(days).AddTicks(FromTicks300(ticks300));
        }
    }

    /// <summary>
    /// Text comparison as the server's case-insensitive collation does it: case ignored,
    /// trailing spaces ignored.
    /// </summary>
    static class SqlText
    {
        public static int Compare(string a, string b)
        {
            return string.Compare(a.TrimEnd(' '), b.TrimEnd(' '), StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// One result column's SQL Server type, from the type its CREATE TABLE declared or, for an
    /// expression, from what the expression gives.
    /// </summary>
    class SqlColumnType
    {
        public string mName;        // SQL Server type name, e.g. "nvarchar"
        public byte mTds;           // TDS type written in COLMETADATA
        public int mSize;           // bytes for fixed types, characters/bytes for text/binary, -1 for max
        public byte mPrecision;
        public byte mScale;

        public static SqlColumnType Int() { return new SqlColumnType { mName = "int", mTds = Tds.TypeIntN, mSize = 4 }; }
        public static SqlColumnType BigInt() { return new SqlColumnType { mName = "bigint", mTds = Tds.TypeIntN, mSize = 8 }; }
        public static SqlColumnType Float() { return new SqlColumnType { mName = "float", mTds = Tds.TypeFloatN, mSize = 8 }; }
        public static SqlColumnType DateTime() { return new SqlColumnType { mName = "datetime", mTds = Tds.TypeDateTimeN, mSize = 8 }; }
        public static SqlColumnType NVarChar(int size) { return new SqlColumnType { mName = "nvarchar", mTds = Tds.TypeNVarChar, mSize = size }; }
        public static SqlColumnType VarBinary(int size) { return new SqlColumnType { mName = "varbinary", mTds = Tds.TypeBigVarBinary, mSize = size }; }
        public static SqlColumnType Numeric(byte precision, byte scale) { return new SqlColumnType { mName = "numeric", mTds = Tds.TypeNumericN, mSize = 17, mPrecision = precision, mScale = scale }; }

        /// <summary>
        /// The type for a declared type text such as "nvarchar(50)", "int", "image"; null if the
        /// text names no type this server knows.
        /// </summary>
        public static SqlColumnType FromDeclared(string declared)
        {
            if (string.IsNullOrWhiteSpace(declared)) return null;
            string text = declared.Trim().ToLowerInvariant().Replace("[", "").Replace("]", "");
            string name = text;
            string[] args = new string[0];
            int paren = text.IndexOf('(');
            if (paren >= 0)
            {
                name = text.Substring(0, paren).Trim();
                int close = text.IndexOf(')', paren);
                args = text.Substring(paren + 1, (close < 0 ? text.Length : close) - paren - 1).Split(',');
                for (int i = 0; i < args.Length; i++) args[i] = args[i].Trim();
            }
            int space = name.IndexOf(' ');
            if (space >= 0 && name != "double precision") name = name.Substring(0, space);
            int size = -1;
            if (args.Length > 0 && args[0] != "max") int.TryParse(args[0], out size);
            switch (name)
            {
                case "int":
                case "integer": return Int();
                case "bigint": return BigInt();
                case "smallint": return new SqlColumnType { mName = "smallint", mTds = Tds.TypeIntN, mSize = 2 };
                case "tinyint": return new SqlColumnType { mName = "tinyint", mTds = Tds.TypeIntN, mSize = 1 };
                case "bit": return new SqlColumnType { mName = "bit", mTds = Tds.TypeBitN, mSize = 1 };
                // real gives an 8-byte float here, while SQL Server's real is a 4-byte float of
                // its own.
                case "float":
                case "real":
                case "double precision": return Float();
                // smalldatetime, datetime2 and date all become datetime here, with 1/300 s steps
                // and a time part. In SQL Server they stay distinct types, with their own ranges
                // and precision, and date keeps no time.
                case "datetime":
                case "smalldatetime":
                case "datetime2":
                case "date": return DateTime();
                case "decimal":
                case "numeric":
                // money and smallmoney become numeric(19,4) here. SQL Server keeps them as money
                // types of their own, which are sent in TDS with their own type codes.
                case "money":
                case "smallmoney":
                    {
                        int precision = 18, scale = 0;
                        if (name == "money" || name == "smallmoney") { precision = 19; scale = 4; }
                        if (args.Length > 0) int.TryParse(args[0], out precision);
                        if (args.Length > 1) int.TryParse(args[1], out scale);
                        return Numeric((byte)precision, (byte)scale);
                    }
                // varchar and char become nvarchar here and are sent as UTF-16 text. SQL Server
                // keeps them as distinct single-byte types with their own TDS type codes, and char
                // pads to its declared length.
                case "nvarchar":
                case "nchar":
                case "varchar":
                case "char":
                    if (args.Length == 0) size = 1;
                    return NVarChar(size > 4000 ? -1 : size);
                case "text":
                case "ntext":
                case "xml":
                    return NVarChar(-1);
                // uniqueidentifier becomes 36-character text here, while SQL Server sends it as a
                // 16-byte GUID type.
                case "uniqueidentifier":
                    return NVarChar(36);
                case "varbinary":
                case "binary":
                    if (args.Length == 0) size = 1;
                    return VarBinary(size > 8000 ? -1 : size);
                // text, ntext, xml and image become the max types here. SQL Server keeps them as
                // their own types, with their own TDS encodings.
                case "image":
                    return VarBinary(-1);
            }
            return null;
        }

        /// <summary>
        /// The type of an expression column, from the values it gave: integers that fit in 32 bits
        /// are int, texts that are all datetimes in the stored form are datetime.
        /// </summary>
        public static SqlColumnType FromValues(System.Collections.Generic.List<object[]> rows, int column)
        {
            // The type here is taken from the values returned. A column with no non-null value
            // comes out as int, and a text column always comes out as nvarchar(4000) or
            // nvarchar(max). SQL Server fixes an expression's type from its operands, whatever
            // rows come back.
            bool anyLong = false, anyDouble = false, anyText = false, anyBlob = false, allDates = true, bigInt = false;
            int maxText = 1, maxBlob = 1;
            foreach (object[] row in rows)
            {
                object v = row[column];
                if (v == null || v is DBNull) continue;
                if (v is long l) { anyLong = true; if (l < int.MinValue || l > int.MaxValue) bigInt = true; }
                else if (v is double) anyDouble = true;
                else if (v is byte[] b) { anyBlob = true; maxBlob = Math.Max(maxBlob, b.Length); }
                else
                {
                    string s = v.ToString();
                    anyText = true;
                    maxText = Math.Max(maxText, s.Length);
                    System.DateTime d;
                    if (!(s.Length == 23 && SqlDate.TryParse(s, out d))) allDates = false;
                }
            }
            if (anyText)
            {
                if (allDates && !anyLong && !anyDouble && !anyBlob) return DateTime();
                return NVarChar(maxText > 4000 ? -1 : 4000);
            }
            if (anyBlob) return VarBinary(maxBlob > 8000 ? -1 : 8000);
            if (anyDouble) return Float();
            if (anyLong && bigInt) return BigInt();
            return Int();
        }

        /// <summary>
        /// A value put in a column of this type, converted as SQL Server converts it (text to
        /// number, 'true'/'false' to bit, any datetime form to the stored one); null stays null.
        /// </summary>
        public object Convert(object value)
        {
            if (value == null || value is DBNull) return value;
            switch (mTds)
            {
                case Tds.TypeNVarChar:
                    {
                        if (value is byte[]) return value;
                        string s = value is double d ? d.ToString(CultureInfo.InvariantCulture) : System.Convert.ToString(value, CultureInfo.InvariantCulture);
                        if (mSize >= 0 && s.TrimEnd(' ').Length > mSize) throw new SqlError(8152, "String or binary data would be truncated.");
                        return s;
                    }
                case Tds.TypeBigVarBinary:
                    if (value is byte[] b && mSize >= 0 && b.Length > mSize) throw new SqlError(8152, "String or binary data would be truncated.");
                    return value;
                case Tds.TypeDateTimeN:
                    return SqlDate.Normalise(value);
                case Tds.TypeBitN:
                    if (value is string bs)
                    {
                        string t = bs.Trim();
                        if (t.Equals("true", StringComparison.OrdinalIgnoreCase)) return 1L;
                        if (t.Equals("false", StringComparison.OrdinalIgnoreCase) || t == "") return 0L;
                        double d;
                        if (double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d != 0 ? 1L : 0L;
                        throw new SqlError(245, "Conversion failed when converting the nvarchar value '" + bs + "' to data type bit.");
                    }
                    return ToDouble(value) != 0 ? 1L : 0L;
                case Tds.TypeFloatN:
                case Tds.TypeNumericN:
                    if (value is string fs && fs.Trim() == "") return 0L;
                    // A text is read as a double and returned without any check against mPrecision
                    // or mScale. SQL Server converts to an exact decimal and raises an arithmetic
                    // overflow when the value needs more integer digits than the precision allows.
                    if (value is string ns)
                    {
                        double d;
                        if (!double.TryParse(ns.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                            throw new SqlError(8114, "Error converting data type nvarchar to " + mName + ".");
                        return d;
                    }
                    return ToDouble(value);
                case Tds.TypeIntN:
                    {
                        long v;
                        if (value is string s)
                        {
                            string t = s.Trim();
                            if (t == "") v = 0;
                            else if (!long.TryParse(t, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out v))
                                throw new SqlError(245, "Conversion failed when converting the nvarchar value '" + s + "' to data type " + mName + ".");
                        }
                        else if (value is double d)
                        {
                            d = Math.Truncate(d);
                            if (d < long.MinValue || d > long.MaxValue) throw Overflow(d.ToString(CultureInfo.InvariantCulture));
                            v = (long)d;
                        }
                        else v = ToLong(value);
                        long min = mSize == 1 ? 0 : mSize == 2 ? short.MinValue : mSize == 4 ? int.MinValue : long.MinValue;
                        long max = mSize == 1 ? 255 : mSize == 2 ? short.MaxValue : mSize == 4 ? int.MaxValue : long.MaxValue;
                        if (v < min || v > max) throw Overflow(v.ToString(CultureInfo.InvariantCulture));
                        return v;
                    }
            }
            return value;
        }

        private SqlError Overflow(string value)
        {
            if (mSize < 4) return new SqlError(220, "Arithmetic overflow error for data type " + mName + ", value = " + value + ".");
            return new SqlError(8115, "Arithmetic overflow error converting expression to data type " + mName + ".");
        }

        public void WriteTypeInfo(TdsWriter w)
        {
            w.Byte(mTds);
            switch (mTds)
            {
                case Tds.TypeIntN:
                case Tds.TypeBitN:
                case Tds.TypeFloatN:
                case Tds.TypeDateTimeN:
                    w.Byte((byte)mSize);
                    break;
                case Tds.TypeNumericN:
                    // Numeric always declares and sends a 17-byte value here, whatever the
                    // precision. SQL Server sends 5, 9, 13 or 17 bytes, depending on the
                    // precision.
                    w.Byte(17);
                    w.Byte(mPrecision);
                    w.Byte(mScale);
                    break;
                case Tds.TypeNVarChar:
                    w.UShort(mSize < 0 ? 0xFFFF : mSize * 2);
                    w.Bytes(Tds.Collation);
                    break;
                case Tds.TypeBigVarBinary:
                    w.UShort(mSize < 0 ? 0xFFFF : mSize);
                    break;
            }
        }

        private static long ToLong(object value)
        {
            if (value is long l) return l;
            if (value is double d) return (long)d;
            if (value is string s)
            {
                long r;
                if (long.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out r)) return r;
                throw new SqlError(245, "Conversion failed when converting the nvarchar value '" + s + "' to data type int.");
            }
            throw new SqlError(206, "Operand type clash: varbinary is incompatible with int");
        }

        private static double ToDouble(object value)
        {
            if (value is long l) return l;
            if (value is double d) return d;
            if (value is string s)
            {
                double r;
                if (double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out r)) return r;
                throw new SqlError(8114, "Error converting data type nvarchar to float.");
            }
            throw new SqlError(206, "Operand type clash: varbinary is incompatible with float");
        }

        /// <summary>Writes one value of this column in a ROW token; null and DBNull are SQL NULL.</summary>
        public void WriteValue(TdsWriter w, object value)
        {
            bool isNull = value == null || value is DBNull;
            switch (mTds)
            {
                case Tds.TypeIntN:
                    if (isNull) { w.Byte(0); return; }
                    {
                        long v = ToLong(value);
                        w.Byte((byte)mSize);
                        for (int i = 0; i < mSize; i++) w.Byte((byte)(v >> (8 * i)));
                    }
                    return;
                case Tds.TypeBitN:
                    if (isNull) { w.Byte(0); return; }
                    w.Byte(1);
                    w.Byte((byte)(ToLong(value) != 0 ? 1 : 0));
                    return;
                case Tds.TypeFloatN:
                    if (isNull) { w.Byte(0); return; }
                    w.Byte(8);
                    w.Long(BitConverter.DoubleToInt64Bits(ToDouble(value)));
                    return;
                case Tds.TypeDateTimeN:
                    {
                        if (isNull) { w.Byte(0); return; }
                        System.DateTime d;
                        string text = value as string;
                        if (text == null || !SqlDate.TryParse(text, out d))
                            d = System.DateTime.Parse(SqlDate.Normalise(value).ToString(), CultureInfo.InvariantCulture);
                        w.Byte(8);
                        SqlDate.Write(w, d);
                    }
                    return;
                case Tds.TypeNumericN:
                    {
                        if (isNull) { w.Byte(0); return; }
                        decimal d = value is long l ? l : value is double f ? (decimal)f : decimal.Parse(value.ToString(), CultureInfo.InvariantCulture);
                        d = Math.Round(d, mScale);
                        w.Byte(17);
                        w.Byte((byte)(d < 0 ? 0 : 1));
                        decimal scaled = Math.Abs(d);
                        for (int i = 0; i < mScale; i++) scaled *= 10;
                        System.Numerics.BigInteger big = new System.Numerics.BigInteger(decimal.Truncate(scaled));
                        byte[] bytes = big.ToByteArray();
                        for (int i = 0; i < 16; i++) w.Byte(i < bytes.Length ? bytes[i] : (byte)0);
                    }
                    return;
                case Tds.TypeNVarChar:
                    {
                        byte[] bytes = null;
                        if (!isNull)
                        {
                            string s = value is byte[] b ? Encoding.UTF8.GetString(b)
                                : value is double f ? f.ToString("R", CultureInfo.InvariantCulture)
                                : System.Convert.ToString(value, CultureInfo.InvariantCulture);
                            bytes = Encoding.Unicode.GetBytes(s);
                        }
                        WriteBytes(w, bytes);
                    }
                    return;
                case Tds.TypeBigVarBinary:
                    WriteBytes(w, isNull ? null : value is byte[] bin ? bin : Encoding.UTF8.GetBytes(System.Convert.ToString(value, CultureInfo.InvariantCulture)));
                    return;
            }
            throw new InvalidOperationException("Type " + mName + " cannot be sent");
        }

        private void WriteBytes(TdsWriter w, byte[] bytes)
        {
            if (mSize >= 0)
            {
                if (bytes == null) { w.UShort(0xFFFF); return; }
                w.UShort(bytes.Length);
                w.Bytes(bytes);
                return;
            }
            // PLP: total length, one chunk, terminator.
            if (bytes == null) { w.Long(-1); return; }
            w.Long(bytes.Length);
            if (bytes.Length > 0)
            {
                w.Int(bytes.Length);
                w.Bytes(bytes);
            }
            w.Int(0);
        }
    }

    /// <summary>
    /// An error to be sent to the client as an ERROR token with SQL Server's number.
    /// </summary>
    class SqlError : Exception
    {
        public int mNumber;
        public byte mSeverity;

        public SqlError(int number, string message, byte severity = 16) : base(message)
        {
            mNumber = number;
            mSeverity = severity;
        }
    }
}
