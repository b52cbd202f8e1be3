// Stand-in for SQL Server: one client connection. It answers PRELOGIN and LOGIN7, then runs
// SQL batches and RPC calls (sp_executesql and the system procedures) on the SQLite file of
// the session's database, and sends the results back as TDS tokens.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>
    /// Serves one TDS connection. After PRELOGIN and LOGIN7, each SQL batch, sp_executesql call or
    /// system procedure becomes statements on the SQLite file of the current database, and the
    /// results go back as TDS tokens. It does much less than SQL Server: there is no TLS and no
    /// integrated login. Prepared statements are not served, so sp_prepare, sp_execute and
    /// sp_prepexec end in error 2812. Output parameters are never returned, a transaction request
    /// cannot nest, and a result set is read to its end before any row is sent.
    /// </summary>
    class Session
    {
        /// <summary>
        /// Session ids only grow and start at 52, because the increment comes before the first use;
        /// SQL Server reuses the ids of closed sessions.
        /// </summary>
        private static int mNextSpid = 51;

        private TcpClient mClient;
        private TdsStream mTds;
        private int mSpid;
        private string mLogin;
        private string mLoginDatabase;
        private string mDatabase;
        private SqliteConnection mConn;
        private SqliteTransaction mTransaction;
        private long mTransactionId = 0;
        private bool mNoCount = false;
        private Dictionary<string, List<ColumnInfo>> mColumns = new Dictionary<string, List<ColumnInfo>>(StringComparer.OrdinalIgnoreCase);
        private int mColumnsVersion = -1;

        public Session(TcpClient client)
        {
            mClient = client;
            mTds = new TdsStream(client.GetStream());
            mSpid = System.Threading.Interlocked.Increment(ref mNextSpid);
        }

        public void Run()
        {
            try
            {
                while (true)
                {
                    TdsMessage message = mTds.ReadMessage();
                    if (message == null) break;
                    if (!Handle(message)) break;
                }
            }
            catch (IOException) { }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            catch (Exception e)
            {
                Console.Error.WriteLine("Session " + mSpid + ": " + e);
            }
            finally
            {
                if (mTransaction != null) mTransaction.Dispose();
                if (mConn != null) mConn.Dispose();
                mClient.Close();
            }
        }

        /// <summary>Answers one message; false ends the connection.</summary>
        private bool Handle(TdsMessage message)
        {
            switch (message.mType)
            {
                case Tds.PacketPrelogin:
                    Prelogin(message);
                    return true;
                case Tds.PacketLogin7:
                    return Login(message);
            }
            if (mLogin == null) return false;
            TdsWriter w = new TdsWriter();
            // Both reset flags roll back an open transaction here, while SQL Server keeps the
            // transaction when RESETCONNECTIONSKIPTRAN is set.
            if ((message.mStatus & (Tds.StatusResetConnection | Tds.StatusResetConnectionSkipTran)) != 0)
                Reset(w);
            switch (message.mType)
            {
                case Tds.PacketSqlBatch:
                    {
                        TdsReader r = new TdsReader(message.mData);
                        r.SkipAllHeaders();
                        string sql = r.Unicode(r.Remaining / 2);
                        ExecuteBatch(sql, null, w, Tds.TokenDone);
                    }
                    break;
                case Tds.PacketRpc:
                    Rpc(message, w);
                    break;
                // Nothing is cancelled, because every earlier request has already run to its end
                // before this message is read; the reply only acknowledges the attention.
                case Tds.PacketAttention:
                    w.Done(Tds.TokenDone, Tds.DoneAttention, 0, 0);
                    break;
                case Tds.PacketTransaction:
                    Transaction(message, w);
                    break;
                default:
                    w.Error(50000, 1, 16, "Unsupported request type " + message.mType + ".", Server.mName);
                    w.Done(Tds.TokenDone, Tds.DoneError, 0, 0);
                    break;
            }
            mTds.WriteMessage(Tds.PacketReply, w.ToArray());
            return true;
        }

        private void Prelogin(TdsMessage message)
        {
            // Options: VERSION, ENCRYPTION (not supported, so the client starts no TLS),
            // INSTOPT (0: the instance matches), THREADID, MARS (off).
            byte[][] values =
            {
                new byte[] { 11, 0, 0x08, 0x34, 0, 0 },
                new byte[] { 0x02 },
                new byte[] { 0 },
                BitConverter.GetBytes(mSpid),
                new byte[] { 0 },
            };
            MemoryStream data = new MemoryStream();
            int offset = values.Length * 5 + 1;
            for (int i = 0; i < values.Length; i++)
            {
                data.WriteByte((byte)i);
                data.WriteByte((byte)(offset >> 8));
                data.WriteByte((byte)offset);
                data.WriteByte((byte)(values[i].Length >> 8));
                data.WriteByte((byte)values[i].Length);
                offset += values[i].Length;
            }
            data.WriteByte(0xFF);
            foreach (byte[] v in values) data.Write(v, 0, v.Length);
            mTds.WriteMessage(Tds.PacketReply, data.ToArray());
        }

        private static string LoginString(byte[] data, TdsReader r)
        {
            int offset = r.UShort();
            int length = r.UShort();
            if (length == 0 || offset + length * 2 > data.Length) return "";
            return Encoding.Unicode.GetString(data, offset, length * 2);
        }

        private bool Login(TdsMessage message)
        {
            byte[] data = message.mData;
            TdsReader r = new TdsReader(data);
            r.Int();                       // length
            r.UInt();                      // TDS version
            int packetSize = r.Int();
            r.Int(); r.Int(); r.Int();     // client version, process id, connection id
            r.Byte();                      // option flags 1
            byte flags2 = r.Byte();
            r.Byte(); r.Byte();            // type flags, option flags 3
            r.Int(); r.Int();              // time zone, LCID
            LoginString(data, r);          // host name
            string user = LoginString(data, r);
            int passwordOffset = r.UShort();
            int passwordLength = r.UShort();
            LoginString(data, r);          // application name
            LoginString(data, r);          // server name
            LoginString(data, r);          // extension
            LoginString(data, r);          // client library
            LoginString(data, r);          // language
            string database = LoginString(data, r);

            // The password is scrambled: each byte had its nibbles swapped and was XORed with 0xA5.
            byte[] scrambled = new byte[Math.Max(0, Math.Min(passwordLength * 2, data.Length - passwordOffset))];
            for (int i = 0; i < scrambled.Length; i++)
            {
                byte b = (byte)(data[passwordOffset + i] ^ 0xA5);
                scrambled[i] = (byte)((b << 4) | (b >> 4));
            }
            string password = Encoding.Unicode.GetString(scrambled);

            TdsWriter w = new TdsWriter();
            // Integrated (SSPI) logins are always refused here, where SQL Server would go on to
            // Windows authentication.
            if ((flags2 & 0x80) != 0)
                return LoginFailed(w, 18452, "Login failed. The login is from an untrusted domain and cannot be used with Integrated authentication.", null);
            string defaultDatabase;
            string login = Server.CheckLogin(user, password, out defaultDatabase);
            if (login == null)
                return LoginFailed(w, 18456, "Login failed for user '" + user + "'.", null);
            string wanted = database != "" ? database : defaultDatabase;
            string found = Server.FindDatabase(wanted);
            if (found == null || !Server.CanUse(login, found))
                return LoginFailed(w, 18456, "Login failed for user '" + user + "'.",
                    "Cannot open database \"" + wanted + "\" requested by the login. The login failed.");

            mLogin = login;
            mLoginDatabase = found;
            UseDatabase(found);
            if (packetSize < 512 || packetSize > 32767) packetSize = 4096;

            w.EnvChange(1, found, Server.Master);
            w.Message(Tds.TokenInfo, 5701, 2, 0, "Changed database context to '" + found + "'.", Server.mName, 1);
            w.EnvChangeCollation();
            w.EnvChange(2, "us_english", "");
            w.EnvChange(4, packetSize.ToString(CultureInfo.InvariantCulture), mTds.mPacketSize.ToString(CultureInfo.InvariantCulture));
            // The acknowledgement claims TDS 7.4 whatever version the client asked for, where SQL
            // Server answers with a version both sides support.
            w.LengthToken(Tds.TokenLoginAck, a =>
            {
                a.Byte(1);                                  // T-SQL interface
                a.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 }); // TDS 7.4
                a.BVarChar("Microsoft SQL Server");
                a.Bytes(new byte[] { 11, 0, 0x08, 0x34 });  // 11.0.2100
            });
            w.Done(Tds.TokenDone, Tds.DoneFinal, 0, 0);
            mTds.WriteMessage(Tds.PacketReply, w.ToArray());
            mTds.mPacketSize = packetSize;
            return true;
        }

        private bool LoginFailed(TdsWriter w, int number, string text, string before)
        {
            if (before != null) w.Error(4060, 1, 11, before, Server.mName);
            w.Error(number, 1, 14, text, Server.mName);
            w.Done(Tds.TokenDone, Tds.DoneError, 0, 0);
            mTds.WriteMessage(Tds.PacketReply, w.ToArray());
            return false;
        }

        /// <summary>RESETCONNECTION (pooled connection reused): back to the login's database and settings.</summary>
        private void Reset(TdsWriter w)
        {
            if (mTransaction != null)
            {
                mTransaction.Rollback();
                mTransaction.Dispose();
                mTransaction = null;
            }
            mNoCount = false;
            if (!string.Equals(mDatabase, mLoginDatabase, StringComparison.Ordinal))
            {
                string old = mDatabase;
                UseDatabase(mLoginDatabase);
                w.EnvChange(1, mLoginDatabase, old);
            }
            w.LengthToken(Tds.TokenEnvChange, e => { e.Byte(18); e.Byte(0); e.Byte(0); });
        }

        private void UseDatabase(string database)
        {
            SqliteConnection conn = Server.Open(database);
            if (mConn != null) mConn.Dispose();
            mConn = conn;
            mDatabase = database;
            mColumns.Clear();
        }

        // ---------------------------------------------------------------- RPC

        private void Rpc(TdsMessage message, TdsWriter w)
        {
            TdsReader r = new TdsReader(message.mData);
            r.SkipAllHeaders();
            while (!r.End)
            {
                ushort nameLength = r.UShort();
                string name;
                if (nameLength == 0xFFFF)
                {
                    ushort id = r.UShort();
                    name = id == 10 ? "sp_executesql" : id == 13 ? "sp_prepexec" : id == 12 ? "sp_execute" : id == 11 ? "sp_prepare" : id == 15 ? "sp_unprepare" : "proc#" + id;
                }
                else
                    name = r.Unicode(nameLength);
                r.UShort(); // option flags
                List<KeyValuePair<string, object>> args = new List<KeyValuePair<string, object>>();
                while (!r.End)
                {
                    byte next = r.Byte();
                    r.mPos--;
                    if (next == 0xFF || next == 0xFE || next == 0x80) { r.Byte(); break; }
                    string paramName = r.BVarChar();
                    r.Byte(); // status flags
                    args.Add(new KeyValuePair<string, object>(paramName, ReadValue(r)));
                }
                RunRpc(name, args, w);
            }
        }

        private void RunRpc(string name, List<KeyValuePair<string, object>> args, TdsWriter w)
        {
            string proc = name.ToLowerInvariant();
            int dot = proc.LastIndexOf('.');
            if (dot >= 0) proc = proc.Substring(dot + 1).Trim('[', ']');
            bool ok;
            if (proc == "sp_executesql")
            {
                string sql = args.Count > 0 ? args[0].Value as string : null;
                Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                // The second argument, the parameter declaration list, is skipped. Values are
                // bound by name with no declared types, and OUTPUT parameters are never sent back
                // as they would be by SQL Server.
                for (int i = 2; i < args.Count; i++) values[args[i].Key] = args[i].Value;
                ok = ExecuteBatch(sql ?? "", values, w, Tds.TokenDoneInProc);
            }
            else
            {
                List<object> values = new List<object>();
                foreach (KeyValuePair<string, object> a in args) values.Add(a.Value);
                ok = Guard(w, Tds.TokenDoneInProc, () => { Procedure(proc, values, w, Tds.TokenDoneInProc); return true; });
            }
            w.ReturnStatus(ok ? 0 : 1);
            w.Done(Tds.TokenDoneProc, ok ? Tds.DoneFinal : Tds.DoneError, 0, 0);
        }

        /// <summary>Reads one RPC parameter value (TYPE_INFO then the value) as a .NET value; null for NULL.</summary>
        private static object ReadValue(TdsReader r)
        {
            byte type = r.Byte();
            switch (type)
            {
                case Tds.TypeNull: return null;
                case Tds.TypeInt1: return (long)r.Byte();
                case Tds.TypeBit: return r.Byte() != 0;
                case Tds.TypeInt2: return (long)(short)r.UShort();
                case Tds.TypeInt4: return (long)r.Int();
                case Tds.TypeInt8: return r.Long();
                case Tds.TypeFloat4: return (double)BitConverter.Int32BitsToSingle(r.Int());
                case Tds.TypeFloat8: return BitConverter.Int64BitsToDouble(r.Long());
                case Tds.TypeMoney4: return r.Int() / 10000m;
                case Tds.TypeMoney: { long hi = r.Int(); long lo = r.UInt(); return ((hi << 32) | lo) / 10000m; }
                case Tds.TypeDateTime: { int days = r.Int(); return SqlDate.Read(days, r.UInt()); }
                case Tds.TypeDateTime4: { int days = r.UShort(); int minutes = r.UShort(); return new DateTime(1900, 1, 1).AddDays(days).AddMinutes(minutes); }
                case Tds.TypeIntN:
                case Tds.TypeBitN:
                case Tds.TypeFloatN:
                case Tds.TypeMoneyN:
                case Tds.TypeDateTimeN:
                case Tds.TypeGuid:
                    {
                        r.Byte(); // max length
                        int length = r.Byte();
                        if (length == 0) return null;
                        byte[] b = r.Bytes(length);
                        switch (type)
                        {
                            case Tds.TypeIntN:
                                return length == 1 ? b[0] : length == 2 ? BitConverter.ToInt16(b, 0) : length == 4 ? BitConverter.ToInt32(b, 0) : (object)BitConverter.ToInt64(b, 0);
                            case Tds.TypeBitN: return b[0] != 0;
                            case Tds.TypeFloatN: return length == 4 ? BitConverter.ToSingle(b, 0) : BitConverter.ToDouble(b, 0);
                            case Tds.TypeMoneyN:
                                return length == 4 ? BitConverter.ToInt32(b, 0) / 10000m : (((long)BitConverter.ToInt32(b, 0) << 32) | BitConverter.ToUInt32(b, 4)) / 10000m;
                            case Tds.TypeDateTimeN:
                                return length == 4 ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2))
                                    : SqlDate.Read(BitConverter.ToInt32(b, 0), BitConverter.ToUInt32(b, 4));
                            default: return new Guid(b);
                        }
                    }
                case Tds.TypeDecimalN:
                case Tds.TypeNumericN:
                case Tds.TypeDecimal:
                case Tds.TypeNumeric:
                    {
                        r.Byte();
                        r.Byte(); // precision
                        int scale = r.Byte();
                        int length = r.Byte();
                        if (length == 0) return null;
                        bool positive = r.Byte() == 1;
                        byte[] magnitude = r.Bytes(length - 1);
                        System.Numerics.BigInteger big = new System.Numerics.BigInteger(magnitude, true);
                        decimal d = (decimal)big;
                        for (int i = 0; i < scale; i++) d /= 10;
                        return positive ? d : -d;
                    }
                case Tds.TypeDateN:
                    {
                        int length = r.Byte();
                        if (length == 0) return null;
                        byte[] b = r.Bytes(3);
                        return new DateTime(1, 1, 1).AddDays(b[0] | (b[1] << 8) | (b[2] << 16));
                    }
                case Tds.TypeTimeN:
                case Tds.TypeDateTime2N:
                case Tds.TypeDateTimeOffsetN:
                    {
                        int scale = r.Byte();
                        int length = r.Byte();
                        if (length == 0) return null;
                        byte[] b = r.Bytes(length);
                        int timeLength = type == Tds.TypeTimeN ? length : type == Tds.TypeDateTime2N ? length - 3 : length - 5;
                        long time = 0;
                        for (int i = timeLength - 1; i >= 0; i--) time = (time << 8) | b[i];
                        for (int i = scale; i < 7; i++) time *= 10;
                        if (type == Tds.TypeTimeN) return new DateTime(1900, 1, 1).AddTicks(time);
                        int days = b[timeLength] | (b[timeLength + 1] << 8) | (b[timeLength + 2] << 16);
                        DateTime value = new DateTime(1, 1, 1).AddDays(days).AddTicks(time);
                        // The offset is folded into the clock time and then lost, so the result is
                        // a plain local DateTime, where SQL Server keeps datetimeoffset with its
                        // offset.
                        if (type == Tds.TypeDateTimeOffsetN)
                            value = value.AddMinutes(BitConverter.ToInt16(b, timeLength + 3));
                        return value;
                    }
                case Tds.TypeBigVarBinary:
                case Tds.TypeBigBinary:
                case Tds.TypeBigVarChar:
                case Tds.TypeBigChar:
                case Tds.TypeNVarChar:
                case Tds.TypeNChar:
                    {
                        ushort max = r.UShort();
                        bool text = type != Tds.TypeBigVarBinary && type != Tds.TypeBigBinary;
                        if (text) r.Bytes(5); // collation
                        byte[] b;
                        if (max == 0xFFFF) b = r.Plp();
                        else
                        {
                            ushort length = r.UShort();
                            b = length == 0xFFFF ? null : r.Bytes(length);
                        }
                        if (b == null) return null;
                        if (!text) return b;
                        // varchar and char are always decoded as Latin-1 whatever collation came
                        // with them, where SQL Server uses the code page of that collation; text
                        // below is decoded the same way.
                        return type == Tds.TypeNVarChar || type == Tds.TypeNChar ? Encoding.Unicode.GetString(b) : Encoding.Latin1.GetString(b);
                    }
                case Tds.TypeImage:
                case Tds.TypeText:
                case Tds.TypeNText:
                    {
                        r.Int(); // max length
                        if (type != Tds.TypeImage) r.Bytes(5);
                        int length = r.Int();
                        if (length == -1) return null;
                        byte[] b = r.Bytes(length);
                        return type == Tds.TypeImage ? b : type == Tds.TypeNText ? Encoding.Unicode.GetString(b) : (object)Encoding.Latin1.GetString(b);
                    }
            }
            throw new SqlError(8016, "The incoming tabular data stream (TDS) remote procedure call (RPC) protocol stream is incorrect. Type 0x" + type.ToString("X2") + " is not supported here.");
        }

        /// <summary>A parameter value as SQLite keeps it; datetime as the stored sortable text.</summary>
        private static object ToSqlite(object value)
        {
            switch (value)
            {
                case null: return DBNull.Value;
                case bool b: return b ? 1L : 0L;
                case byte v: return (long)v;
                case short v: return (long)v;
                case int v: return (long)v;
                case long v: return v;
                case float v: return (double)v;
                case double v: return v;
                case decimal v: return v == decimal.Truncate(v) && v >= long.MinValue && v <= long.MaxValue ? (object)(long)v : (double)v;
                case DateTime v: return SqlDate.ToText(v);
                case Guid v: return v.ToString();
                default: return value;
            }
        }

        // ---------------------------------------------------------------- transactions

        private void Transaction(TdsMessage message, TdsWriter w)
        {
            TdsReader r = new TdsReader(message.mData);
            r.SkipAllHeaders();
            ushort request = r.UShort();
            Guard(w, Tds.TokenDone, () =>
            {
                byte[] descriptor;
                switch (request)
                {
                    // The isolation level and the transaction name in the request are never read.
                    // A second BEGIN while a transaction is open fails here, where SQL Server
                    // would nest it.
                    case 5: // begin
                        if (mTransaction != null) throw new SqlError(50000, "A transaction is already open on this connection.");
                        mTransaction = mConn.BeginTransaction();
                        descriptor = BitConverter.GetBytes(++mTransactionId);
                        w.LengthToken(Tds.TokenEnvChange, e => { e.Byte(8); e.Byte(8); e.Bytes(descriptor); e.Byte(0); });
                        break;
                    case 7: // commit
                    case 8: // rollback
                        if (mTransaction == null) throw new SqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
                        if (request == 7) mTransaction.Commit(); else mTransaction.Rollback();
                        mTransaction.Dispose();
                        mTransaction = null;
                        descriptor = BitConverter.GetBytes(mTransactionId);
                        byte kind = (byte)(request == 7 ? 9 : 10);
                        w.LengthToken(Tds.TokenEnvChange, e => { e.Byte(kind); e.Byte(0); e.Byte(8); e.Bytes(descriptor); });
                        break;
                    default:
                        throw new SqlError(50000, "Transaction request " + request + " is not supported here.");
                }
                w.Done(Tds.TokenDone, Tds.DoneFinal, 0, 0);
                return true;
            });
        }

        // ---------------------------------------------------------------- batches

        /// <summary>Runs an action, sending an error (and a DONE with the error bit) if it fails.</summary>
        private bool Guard(TdsWriter w, byte doneToken, Func<bool> action)
        {
            string message;
            int number = 50000;
            byte severity = 16;
            Server.mFunctionError = null;
            try
            {
                return action();
            }
            catch (SqlError e) { message = e.Message; number = e.mNumber; severity = e.mSeverity; }
            catch (SqliteException e)
            {
                message = e.Message;
                if (Server.mFunctionError != null)
                {
                    message = Server.mFunctionError.Message;
                    number = Server.mFunctionError.mNumber;
                }
            }
            catch (InvalidOperationException e) { message = e.Message; }
            catch (ArgumentException e) { message = e.Message; }
            catch (FormatException e) { message = e.Message; }
            catch (OverflowException e) { message = e.Message; }
            catch (IOException e) { message = e.Message; }
            catch (UnauthorizedAccessException e) { message = e.Message; }
            w.Error(number, 1, severity, message, Server.mName);
            w.Done(doneToken, Tds.DoneError, 0, 0);
            return false;
        }

        /// <summary>
        /// Runs the statements of a batch in turn; the first error ends the batch. args holds
        /// the values of sp_executesql's parameters (null for a plain batch).
        /// </summary>
        private bool ExecuteBatch(string sql, Dictionary<string, object> args, TdsWriter w, byte doneToken)
        {
            List<Statement> statements = null;
            if (!Guard(w, doneToken, () => { statements = TSql.Split(TSql.Tokenize(sql)); return true; })) return false;
            if (statements.Count == 0) w.Done(doneToken, Tds.DoneFinal, 0, 0);
            foreach (Statement s in statements)
                if (!Guard(w, doneToken, () => { Execute(s, args, w, doneToken); return true; })) return false;
            return true;
        }

        private string Word(Statement s, int i)
        {
            return s[i] != null && s[i].mKind == TokKind.Word ? s[i].mText.ToLowerInvariant() : "";
        }

        private void Execute(Statement s, Dictionary<string, object> args, TdsWriter w, byte doneToken)
        {
            string verb = s.mVerb;
            string second = Word(s, 1);
            if (verb == "use") { Use(s, w); w.Done(doneToken, 0, 0, 0); return; }
            if (verb == "set") { Set(s); w.Done(doneToken, 0, 0, 0); return; }
            if (verb == "exec" || verb == "execute" || verb.StartsWith("sp_") || verb.StartsWith("xp_"))
            {
                ExecStatement(s, args, w, doneToken);
                return;
            }
            if (verb == "backup") { Backup(s, args, w); w.Done(doneToken, 0, 0, 0); return; }
            if (verb == "grant" || verb == "revoke" || verb == "deny")
            {
                // Object permissions are not kept: every user of a database may use all of it.
                RequireDbOwner();
                w.Done(doneToken, 0, 0, 0);
                return;
            }
            if (verb == "create" || verb == "alter" || verb == "drop")
            {
                if (Security(s, w)) { w.Done(doneToken, 0, 0, 0); return; }
                System.Threading.Interlocked.Increment(ref Server.mSchemaVersion);
            }
            Translator translator = new Translator(Columns);
            string text;
            if (verb == "create" && second == "table") text = translator.CreateTable(s);
            else text = translator.Dml(s);
            RunSqlite(text, args, verb, w, doneToken);
            if (verb == "create" || verb == "alter" || verb == "drop")
            {
                System.Threading.Interlocked.Increment(ref Server.mSchemaVersion);
                mColumns.Clear();
            }
        }

        /// <summary>Runs one statement on SQLite and sends its result set or its row count.</summary>
        private void RunSqlite(string sql, Dictionary<string, object> args, string verb, TdsWriter w, byte doneToken)
        {
            using (SqliteCommand cmd = mConn.CreateCommand())
            {
                cmd.CommandText = sql;
                cmd.Transaction = mTransaction;
                // Parameter names are bound as the statement spells them (T-SQL names ignore case).
                if (args != null)
                    foreach (KeyValuePair<string, object> a in args)
                    {
                        string key = a.Key.StartsWith("@") ? a.Key : "@" + a.Key;
                        int at = sql.IndexOf(key, StringComparison.OrdinalIgnoreCase);
                        if (at >= 0 && !cmd.Parameters.Contains(sql.Substring(at, key.Length)))
                            cmd.Parameters.AddWithValue(sql.Substring(at, key.Length), ToSqlite(a.Value));
                    }
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.FieldCount == 0)
                    {
                        ushort command = verb == "insert" ? (ushort)0xC3 : verb == "delete" ? (ushort)0xC4 : verb == "update" ? (ushort)0xC5 : (ushort)0;
                        bool counted = command != 0 && !mNoCount;
                        w.Done(doneToken, counted ? Tds.DoneCount : Tds.DoneFinal, command, counted ? reader.RecordsAffected : 0);
                        return;
                    }
                    SqlColumnType[] types = new SqlColumnType[reader.FieldCount];
                    string[] names = new string[reader.FieldCount];
                    bool[] expression = new bool[reader.FieldCount];
                    DataTable schema = reader.GetSchemaTable();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        names[i] = reader.GetName(i);
                        DataRow row = schema.Rows[i];
                        string table = row["BaseTableName"] as string;
                        string column = row["BaseColumnName"] as string;
                        string catalog = row["BaseCatalogName"] as string;
                        if (!string.IsNullOrEmpty(table) && !string.IsNullOrEmpty(column))
                        {
                            ColumnInfo info = Column(catalog, table, column);
                            if (info != null) types[i] = SqlColumnType.FromDeclared(info.mDeclared);
                        }
                        else
                        {
                            expression[i] = true;
                            types[i] = FunctionType(names[i]);
                            // SQL Server gives an unnamed expression no column name.
                            if (!IsPlainName(names[i])) names[i] = "";
                        }
                    }
                    List<object[]> rows = new List<object[]>();
                    while (reader.Read())
                    {
                        object[] values = new object[reader.FieldCount];
                        reader.GetValues(values);
                        rows.Add(values);
                    }
                    for (int i = 0; i < types.Length; i++)
                        if (types[i] == null) types[i] = SqlColumnType.FromValues(rows, i);

                    TdsWriter result = new TdsWriter();
                    result.Byte(Tds.TokenColMetadata);
                    result.UShort(types.Length);
                    for (int i = 0; i < types.Length; i++)
                    {
                        result.UInt(0);
                        result.UShort(expression[i] ? 0x0001 : 0x0009);
                        types[i].WriteTypeInfo(result);
                        result.BVarChar(names[i]);
                    }
                    foreach (object[] values in rows)
                    {
                        result.Byte(Tds.TokenRow);
                        for (int i = 0; i < types.Length; i++) types[i].WriteValue(result, values[i]);
                    }
                    w.Bytes(result.ToArray());
                    w.Done(doneToken, mNoCount ? Tds.DoneFinal : Tds.DoneCount, 0xC1, rows.Count);
                }
            }
        }

        private static bool IsPlainName(string name)
        {
            if (string.IsNullOrEmpty(name) || !(char.IsLetter(name[0]) || name[0] == '_')) return false;
            foreach (char c in name) if (!(char.IsLetterOrDigit(c) || c == '_')) return false;
            return true;
        }

        /// <summary>The declared result type of the T-SQL functions whose type is not their argument's.</summary>
        private static SqlColumnType FunctionType(string expression)
        {
            string e = expression.Replace(" ", "").ToLowerInvariant();
            if (e.StartsWith("ident_current(") || e.StartsWith("last_insert_rowid(")) return SqlColumnType.Numeric(38, 0);
            if (e.StartsWith("count(")) return SqlColumnType.Int();
            if (e.StartsWith("count_big(")) return SqlColumnType.BigInt();
            if (e.StartsWith("getdate(")) return SqlColumnType.DateTime();
            return null;
        }

        // ---------------------------------------------------------------- catalogue

        /// <summary>A table's columns with their declared types, from SQLite's schema; null if no such table.</summary>
        private List<ColumnInfo> Columns(string table)
        {
            return ColumnsIn("main", table);
        }

        private List<ColumnInfo> ColumnsIn(string schema, string table)
        {
            if (mColumnsVersion != Server.mSchemaVersion)
            {
                mColumns.Clear();
                mColumnsVersion = Server.mSchemaVersion;
            }
            string key = schema + "." + table;
            List<ColumnInfo> columns;
            if (mColumns.TryGetValue(key, out columns)) return columns;
            columns = new List<ColumnInfo>();
            using (SqliteCommand cmd = mConn.CreateCommand())
            {
                cmd.Transaction = mTransaction;
                cmd.CommandText = "SELECT name, type, pk FROM " + TSql.Quote(schema) + ".pragma_table_info(@t)";
                cmd.Parameters.AddWithValue("@t", table);
                using (SqliteDataReader r = cmd.ExecuteReader())
                    while (r.Read())
                        columns.Add(new ColumnInfo
                        {
                            mName = r.GetString(0),
                            mDeclared = r.GetString(1),
                            mIdentity = r.GetInt64(2) == 1 && r.GetString(1) == "INTEGER",
                        });
            }
            if (columns.Count == 0) columns = null;
            mColumns[key] = columns;
            return columns;
        }

        private ColumnInfo Column(string schema, string table, string column)
        {
            List<ColumnInfo> columns = ColumnsIn(string.IsNullOrEmpty(schema) ? "main" : schema, table);
            if (columns == null) return null;
            foreach (ColumnInfo c in columns)
                if (string.Equals(c.mName, column, StringComparison.OrdinalIgnoreCase)) return c;
            return null;
        }

        // ---------------------------------------------------------------- server statements

        private void Use(Statement s, TdsWriter w)
        {
            int i = 1;
            string name = TSql.ReadName(s, ref i);
            string found = Server.FindDatabase(name);
            if (found == null)
                throw new SqlError(911, "Database '" + name + "' does not exist. Make sure that the name is entered correctly.");
            if (!Server.CanUse(mLogin, found))
                throw new SqlError(916, "The server principal \"" + mLogin + "\" is not able to access the database \"" + found + "\" under the current security context.", 14);
            // SQL Server allows USE inside a transaction. Here it is refused, because UseDatabase
            // replaces the SQLite connection the transaction belongs to.
            if (mTransaction != null) throw new SqlError(50000, "USE is not allowed inside a transaction here.");
            string old = mDatabase;
            UseDatabase(found);
            w.EnvChange(1, found, old);
            w.Message(Tds.TokenInfo, 5701, 1, 0, "Changed database context to '" + found + "'.", Server.mName, 1);
        }

        private void Set(Statement s)
        {
            if (s[1] != null && s[1].mKind == TokKind.Variable)
                throw new SqlError(137, "Must declare the scalar variable \"" + s[1].mText + "\".", 15);
            // SET NOCOUNT is the only session option that changes what is sent; the others
            // (ANSI_NULLS, QUOTED_IDENTIFIER, ...) already hold as SQLite behaves.
            if (s.WordAt(1, "nocount")) mNoCount = s.WordAt(2, "on");
        }

        private void RequireSysadmin()
        {
            if (!Server.IsSysadmin(mLogin))
                throw new SqlError(15247, "User does not have permission to perform this action.");
        }

        private void RequireDbOwner()
        {
            if (!Server.IsDbOwner(mLogin, mDatabase))
                throw new SqlError(15247, "User does not have permission to perform this action.");
        }

        /// <summary>The string after "word =" in a WITH list, e.g. PASSWORD = 'x'; null if absent.</summary>
        private static string Option(Statement s, string word, out bool found)
        {
            found = false;
            for (int i = 0; i + 2 < s.Count; i++)
                if (s[i].Is(word) && s[i + 1].IsSymbol("="))
                {
                    found = true;
                    Tok v = s[i + 2];
                    return v.mKind == TokKind.String || v.IsName ? v.mValue : v.mText;
                }
            return null;
        }

        /// <summary>
        /// Logins, databases, users and roles: the CREATE/ALTER/DROP forms that act on the server
        /// rather than on tables. False if the statement is one for SQLite.
        /// </summary>
        private bool Security(Statement s, TdsWriter w)
        {
            string verb = s.mVerb;
            string what = Word(s, 1);
            bool found;
            if (what == "login")
            {
                int i = 2;
                string login = TSql.ReadName(s, ref i);
                if (verb == "create")
                {
                    RequireSysadmin();
                    string password = Option(s, "password", out found);
                    // CREATE LOGIN ... FROM (a Windows account or a certificate) stores the login
                    // with no password hash, so it can never pass CheckLogin. SQL Server would
                    // make a Windows or certificate login instead.
                    if (!found && !s.WordAt(i, "from")) throw new SqlError(102, "Incorrect syntax near '" + login + "'.", 15);
                    string database = Option(s, "default_database", out found) ?? Server.Master;
                    AddLogin(login, password, database);
                }
                else if (verb == "alter")
                {
                    using (SqliteConnection m = Server.Open(Server.Master))
                    {
                        if (!Server.LoginExists(m, login))
                            throw new SqlError(15151, "Cannot alter the login '" + login + "', because it does not exist or you do not have permission.");
                        string password = Option(s, "password", out found);
                        if (found)
                        {
                            string oldPassword = Option(s, "old_password", out bool hasOld);
                            bool self = string.Equals(login, mLogin, StringComparison.OrdinalIgnoreCase) && hasOld && Server.CheckLogin(login, oldPassword, out _) != null;
                            if (!self) RequireSysadmin();
                            Server.Run(m, "UPDATE sql_logins SET password_hash = @p1 WHERE name = @p0", login, Server.Hash(password));
                        }
                        string database = Option(s, "default_database", out found);
                        if (found)
                        {
                            RequireSysadmin();
                            Server.Run(m, "UPDATE sql_logins SET default_database_name = @p1 WHERE name = @p0", login, database);
                        }
                        if (s.WordAt(i, "enable") || s.WordAt(i, "disable"))
                        {
                            RequireSysadmin();
                            Server.Run(m, "UPDATE sql_logins SET is_disabled = @p1 WHERE name = @p0", login, s.WordAt(i, "disable") ? 1 : 0);
                        }
                    }
                }
                else
                {
                    RequireSysadmin();
                    using (SqliteConnection m = Server.Open(Server.Master))
                    {
                        if (!Server.LoginExists(m, login))
                            throw new SqlError(15151, "Cannot drop the login '" + login + "', because it does not exist or you do not have permission.");
                        Server.Run(m, "DELETE FROM sql_logins WHERE name = @p0", login);
                    }
                }
                return true;
            }
            if (what == "database")
            {
                int i = 2;
                string name = TSql.ReadName(s, ref i);
                if (verb == "create")
                {
                    if (!Server.IsSysadmin(mLogin))
                        throw new SqlError(262, "CREATE DATABASE permission denied in database 'master'.", 14);
                    Server.CreateDatabase(name, mLogin);
                }
                else if (verb == "drop")
                {
                    string existing = Server.FindDatabase(name);
                    if (existing == null || !Server.IsDbOwner(mLogin, existing))
                        throw new SqlError(3701, "Cannot drop the database '" + name + "', because it does not exist or you do not have permission.");
                    if (string.Equals(existing, mDatabase, StringComparison.OrdinalIgnoreCase))
                        throw new SqlError(3702, "Cannot drop database \"" + existing + "\" because it is currently in use.");
                    Server.DropDatabase(existing);
                }
                else
                {
                    // ALTER DATABASE options (recovery model, collation, ...) have no SQLite
                    // counterpart; only a known database is accepted.
                    if (Server.FindDatabase(name) == null && !string.Equals(name, "current", StringComparison.OrdinalIgnoreCase))
                        throw new SqlError(5011, "User does not have permission to alter database '" + name + "', the database does not exist, or the database is not in a state that allows access checks.", 14);
                    if (!Server.IsDbOwner(mLogin, Server.FindDatabase(name) ?? mDatabase))
                        throw new SqlError(5011, "User does not have permission to alter database '" + name + "'.", 14);
                }
                return true;
            }
            if (what == "user")
            {
                int i = 2;
                string user = TSql.ReadName(s, ref i);
                RequireDbOwner();
                if (verb == "create")
                {
                    string login = user;
                    if ((s.WordAt(i, "for") || s.WordAt(i, "from")) && s.WordAt(i + 1, "login"))
                    {
                        int j = i + 2;
                        login = TSql.ReadName(s, ref j);
                    }
                    else if (s.WordAt(i, "without")) login = null;
                    AddUser(user, login);
                }
                else if (verb == "drop")
                {
                    using (SqliteConnection m = Server.Open(Server.Master))
                    {
                        if (!UserExists(m, user))
                            throw new SqlError(15151, "Cannot drop the user '" + user + "', because it does not exist or you do not have permission.");
                        Server.Run(m, "DELETE FROM database_principals WHERE database_name = @p0 AND name = @p1", mDatabase, user);
                        Server.Run(m, "DELETE FROM database_role_members WHERE database_name = @p0 AND member_name = @p1", mDatabase, user);
                    }
                }
                else
                {
                    // ALTER USER: a new login mapping is kept; the default schema means nothing here.
                    using (SqliteConnection m = Server.Open(Server.Master))
                    {
                        if (!UserExists(m, user))
                            throw new SqlError(15151, "Cannot alter the user '" + user + "', because it does not exist or you do not have permission.");
                        string login = Option(s, "login", out found);
                        if (found) Server.Run(m, "UPDATE database_principals SET login_name = @p2 WHERE database_name = @p0 AND name = @p1", mDatabase, user, login);
                    }
                }
                return true;
            }
            if (what == "role")
            {
                int i = 2;
                string role = TSql.ReadName(s, ref i);
                RequireDbOwner();
                if (verb == "create") AddUser(role, null);
                else if (verb == "alter" && (s.WordAt(i, "add") || s.WordAt(i, "drop")) && s.WordAt(i + 1, "member"))
                {
                    int j = i + 2;
                    RoleMember(role, TSql.ReadName(s, ref j), s.WordAt(i, "add"));
                }
                else if (verb == "drop")
                    using (SqliteConnection m = Server.Open(Server.Master))
                        Server.Run(m, "DELETE FROM database_principals WHERE database_name = @p0 AND name = @p1 AND login_name IS NULL", mDatabase, role);
                return true;
            }
            if (what == "server" && Word(s, 2) == "role" && verb == "alter")
            {
                int i = 3;
                string role = TSql.ReadName(s, ref i);
                if ((s.WordAt(i, "add") || s.WordAt(i, "drop")) && s.WordAt(i + 1, "member"))
                {
                    int j = i + 2;
                    ServerRoleMember(TSql.ReadName(s, ref j), role, s.WordAt(i, "add"));
                }
                return true;
            }
            if (what == "authorization" && verb == "alter")
            {
                // ALTER AUTHORIZATION ON DATABASE::name TO login
                int i = 2;
                if (!s.WordAt(i, "on") || !s.WordAt(i + 1, "database") || s[i + 2] == null || !s[i + 2].IsSymbol("::"))
                    throw new SqlError(50000, "Only ALTER AUTHORIZATION ON DATABASE:: is supported here.");
                i += 3;
                string database = TSql.ReadName(s, ref i);
                if (!s.WordAt(i, "to")) throw new SqlError(102, "Incorrect syntax near '" + database + "'.", 15);
                i++;
                string login = TSql.ReadName(s, ref i);
                ChangeOwner(Server.FindDatabase(database) ?? database, login);
                return true;
            }
            if (what == "schema")
            {
                // Every table lives in the one schema of its SQLite file.
                RequireDbOwner();
                return true;
            }
            return false;
        }

        private void AddLogin(string login, string password, string database)
        {
            if (!Server.IsValidName(login)) throw new SqlError(15006, "'" + login + "' is not a valid name because it contains invalid characters.");
            using (SqliteConnection m = Server.Open(Server.Master))
            {
                if (Server.LoginExists(m, login))
                    throw new SqlError(15025, "The server principal '" + login + "' already exists.");
                Server.Run(m, "INSERT INTO sql_logins (name, password_hash, default_database_name, create_date) VALUES (@p0, @p1, @p2, getdate())",
                    login, password == null ? null : Server.Hash(password), database);
            }
        }

        private bool UserExists(SqliteConnection m, string user)
        {
            return Server.Scalar(m, "SELECT count(*) FROM database_principals WHERE database_name = @p0 AND name = @p1", mDatabase, user) is long n && n > 0;
        }

        private void AddUser(string user, string login)
        {
            using (SqliteConnection m = Server.Open(Server.Master))
            {
                if (UserExists(m, user) || IsFixedRole(user))
                    throw new SqlError(15023, "User, group, or role '" + user + "' already exists in the current database.");
                if (login != null)
                {
                    if (!Server.LoginExists(m, login))
                        throw new SqlError(15007, "'" + login + "' is not a valid login or you do not have permission.");
                    if (Server.Scalar(m, "SELECT count(*) FROM database_principals WHERE database_name = @p0 AND login_name = @p1", mDatabase, login) is long n && n > 0)
                        throw new SqlError(15063, "The login already has an account under a different user name.");
                }
                Server.Run(m, "INSERT INTO database_principals (database_name, name, login_name) VALUES (@p0, @p1, @p2)", mDatabase, user, login);
            }
        }

        private static readonly string[] mFixedRoles =
        {
            "db_owner", "db_accessadmin", "db_securityadmin", "db_ddladmin", "db_backupoperator",
            "db_datareader", "db_datawriter", "db_denydatareader", "db_denydatawriter", "public",
        };

        private static bool IsFixedRole(string name)
        {
            return Array.Exists(mFixedRoles, r => string.Equals(r, name, StringComparison.OrdinalIgnoreCase));
        }

        private void RoleMember(string role, string member, bool add)
        {
            RequireDbOwner();
            using (SqliteConnection m = Server.Open(Server.Master))
            {
                bool roleExists = IsFixedRole(role) || Server.Scalar(m, "SELECT count(*) FROM database_principals WHERE database_name = @p0 AND name = @p1 AND login_name IS NULL", mDatabase, role) is long r && r > 0;
                if (!roleExists) throw new SqlError(15014, "The role '" + role + "' does not exist in the current database.");
                if (!UserExists(m, member)) throw new SqlError(15410, "User or role '" + member + "' does not exist in this database.");
                if (add)
                    Server.Run(m, "INSERT OR IGNORE INTO database_role_members (database_name, role_name, member_name) VALUES (@p0, @p1, @p2)", mDatabase, role.ToLowerInvariant(), member);
                else
                    Server.Run(m, "DELETE FROM database_role_members WHERE database_name = @p0 AND role_name = @p1 AND member_name = @p2", mDatabase, role, member);
            }
        }

        private void ServerRoleMember(string login, string role, bool add)
        {
            RequireSysadmin();
            using (SqliteConnection m = Server.Open(Server.Master))
            {
                if (!Server.LoginExists(m, login)) throw new SqlError(15007, "'" + login + "' is not a valid login or you do not have permission.");
                // Only sysadmin carries rights here; the other fixed server roles are below it.
                if (string.Equals(role, "sysadmin", StringComparison.OrdinalIgnoreCase))
                    Server.Run(m, "UPDATE sql_logins SET is_sysadmin = @p1 WHERE name = @p0", login, add ? 1 : 0);
            }
        }

        private void ChangeOwner(string database, string login)
        {
            if (Server.FindDatabase(database) == null)
                throw new SqlError(15010, "The database '" + database + "' does not exist.");
            if (!Server.IsDbOwner(mLogin, database)) throw new SqlError(15247, "User does not have permission to perform this action.");
            using (SqliteConnection m = Server.Open(Server.Master))
            {
                if (!Server.LoginExists(m, login)) throw new SqlError(15151, "Cannot find the principal '" + login + "', because it does not exist or you do not have permission.");
                if (Server.Scalar(m, "SELECT count(*) FROM database_principals WHERE database_name = @p0 AND login_name = @p1", database, login) is long n && n > 0)
                    throw new SqlError(15110, "The proposed new database owner is already a user or aliased in the database.");
                Server.Run(m, "UPDATE databases SET owner_name = @p1 WHERE name = @p0", database, login);
            }
        }

        /// <summary>BACKUP DATABASE name TO DISK = 'file': a copy of the SQLite file, made with SQLite's backup.</summary>
        private void Backup(Statement s, Dictionary<string, object> args, TdsWriter w)
        {
            int i = 1;
            if (!s.WordAt(i, "database")) throw new SqlError(50000, "Only BACKUP DATABASE is supported here.");
            i++;
            string name = TSql.ReadName(s, ref i);
            string database = Server.FindDatabase(name);
            if (database == null)
                throw new SqlError(911, "Database '" + name + "' does not exist. Make sure that the name is entered correctly.");
            if (!Server.IsDbOwner(mLogin, database, "db_backupoperator"))
                throw new SqlError(262, "BACKUP DATABASE permission denied in database '" + database + "'.", 14);
            bool found;
            string file = Option(s, "disk", out found);
            object value;
            if (file != null && file.StartsWith("@"))
            {
                if (args == null || !args.TryGetValue(file, out value))
                    throw new SqlError(137, "Must declare the scalar variable \"" + file + "\".", 15);
                file = value as string;
            }
            if (!found || string.IsNullOrEmpty(file)) throw new SqlError(102, "Incorrect syntax near 'TO'.", 15);
            string path = file.Replace('\\', Path.DirectorySeparatorChar);
            if (!Path.IsPathRooted(path)) path = Path.Combine(Server.mFolder, path);
            string folder = Path.GetDirectoryName(path);
            // A drive-letter path is always refused. The file written is a copy of the SQLite
            // database, not a SQL Server backup set. The page count assumes 8 KB pages plus one,
            // so a 20480-byte copy reports 3 pages.
            if (file.Length > 1 && file[1] == ':' || folder == null || !Directory.Exists(folder))
                throw new SqlError(3201, "Cannot open backup device '" + file + "'. Operating system error 3(The system cannot find the path specified.).");
            using (SqliteConnection source = database == mDatabase ? null : Server.Open(database))
            using (SqliteConnection target = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Mode = SqliteOpenMode.ReadWriteCreate, Pooling = false }.ToString()))
            {
                (source ?? mConn).BackupDatabase(target);
            }
            long pages = new FileInfo(path).Length / 8192 + 1;
            w.Message(Tds.TokenInfo, 3014, 1, 0, "BACKUP DATABASE successfully processed " + pages + " pages.", Server.mName, 1);
        }

        // ---------------------------------------------------------------- procedures

        /// <summary>EXEC proc arg, ... in a batch: the arguments are literals or sp_executesql parameters.</summary>
        private void ExecStatement(Statement s, Dictionary<string, object> args, TdsWriter w, byte doneToken)
        {
            int i = s.mVerb == "exec" || s.mVerb == "execute" ? 1 : 0;
            if (s[i] != null && s[i].mKind == TokKind.Variable && s[i + 1] != null && s[i + 1].IsSymbol("=")) i += 2;
            string name = TSql.ReadName(s, ref i);
            if (name == null) throw new SqlError(102, "Incorrect syntax near 'exec'.", 15);
            List<object> values = new List<object>();
            while (i < s.Count)
            {
                if (s[i].mKind == TokKind.Variable && s[i + 1] != null && s[i + 1].IsSymbol("=")) i += 2;
                Tok t = s[i];
                bool negative = false;
                if (t.IsSymbol("-") && s[i + 1] != null) { negative = true; t = s[++i]; }
                object value;
                if (t.mKind == TokKind.String || t.IsName && !t.Is("null") && !t.Is("default")) value = t.mValue;
                else if (t.Is("null") || t.Is("default")) value = null;
                else if (t.mKind == TokKind.Number)
                    value = t.mText.Contains(".") ? (object)double.Parse(t.mText, CultureInfo.InvariantCulture) : long.Parse(t.mText, CultureInfo.InvariantCulture);
                else if (t.mKind == TokKind.Variable)
                {
                    if (args == null || !args.TryGetValue(t.mText, out value))
                        throw new SqlError(137, "Must declare the scalar variable \"" + t.mText + "\".", 15);
                }
                else throw new SqlError(102, "Incorrect syntax near '" + t.mText + "'.", 15);
                if (negative) value = value is long l ? -l : value is double d ? -d : value;
                values.Add(value);
                i++;
                if (i < s.Count && s[i].IsSymbol(",")) i++;
            }
            Procedure(name.ToLowerInvariant(), values, w, doneToken);
        }

        private static string Arg(List<object> values, int i)
        {
            return i < values.Count && values[i] != null ? Convert.ToString(values[i], CultureInfo.InvariantCulture) : null;
        }

        /// <summary>The system procedures the create path of a program may call.</summary>
        private void Procedure(string name, List<object> values, TdsWriter w, byte doneToken)
        {
            switch (name)
            {
                case "sp_addrolemember": RoleMember(Arg(values, 0), Arg(values, 1), true); break;
                case "sp_droprolemember": RoleMember(Arg(values, 0), Arg(values, 1), false); break;
                case "sp_addsrvrolemember": ServerRoleMember(Arg(values, 0), Arg(values, 1), true); break;
                case "sp_dropsrvrolemember": ServerRoleMember(Arg(values, 0), Arg(values, 1), false); break;
                case "sp_changedbowner": ChangeOwner(mDatabase, Arg(values, 0)); break;
                case "sp_addlogin":
                    RequireSysadmin();
                    AddLogin(Arg(values, 0), Arg(values, 1) ?? "", Arg(values, 2) ?? Server.Master);
                    break;
                case "sp_grantdbaccess":
                case "sp_adduser":
                    RequireDbOwner();
                    AddUser(Arg(values, 1) ?? Arg(values, 0), Arg(values, 0));
                    if (name == "sp_adduser" && Arg(values, 2) != null) RoleMember(Arg(values, 2), Arg(values, 1) ?? Arg(values, 0), true);
                    break;
                // Neither the login nor the database is checked, so an unknown login changes no
                // row and no error is sent, where SQL Server reports one.
                case "sp_defaultdb":
                    RequireSysadmin();
                    using (SqliteConnection m = Server.Open(Server.Master))
                        Server.Run(m, "UPDATE sql_logins SET default_database_name = @p1 WHERE name = @p0", Arg(values, 0), Arg(values, 1));
                    break;
                case "sp_reset_connection":
                    Reset(w);
                    break;
                default:
                    throw new SqlError(2812, "Could not find stored procedure '" + name + "'.");
            }
            w.Done(doneToken, Tds.DoneFinal, 0, 0);
        }
    }
}
