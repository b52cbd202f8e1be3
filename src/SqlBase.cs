using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// Base of every class kept in a table: the row id, the row's values as text (mData, filled
    /// by SetData in mFields order) and the values last read or written (mBase), so Update writes
    /// only what changed. The static part holds the connections: the main database (the screens
    /// and the loaded lists), the photo database and a second connection to the main database for
    /// the events that the scanner threads write. One reader at a time is open on the main
    /// connection; Select holds its lock until CloseSelect.
    /// </summary>
    public abstract class SqlBase
    {
        public int mId = 0;
        protected string[] mBase;
        protected string[] mData;

        /// <summary>
        /// The last connection error, shown by FormBase when it opens.
        /// </summary>
        public static string mError = "";

        private static SqlConnection mConnection = null;
        private static SqlConnection mConnectionPhoto = null;
        private static SqlConnection mConnectionEvent = null;
        private static SqlDataReader mReader = null;
        private static object mLock = new object();
        private static object mLockPhoto = new object();
        private static object mLockEvent = new object();

        protected abstract void SetData(int index);

        /// <summary>
        /// Fills mData with every field and returns it.
        /// </summary>
        protected string[] SetData()
        {
            for (int i = 0; i < mData.Length; i++) SetData(i);
            return mData;
        }

        /// <summary>
        /// Records the values as they are in the table.
        /// </summary>
        protected void SetBase(string[] data)
        {
            mBase = (string[])data.Clone();
        }

        #region CONNECTIONS

        private static string GetConnectionString(string database)
        {
            SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder();
            csb.DataSource = Settings.mBaseSource;
            csb.InitialCatalog = database;
            csb.UserID = Settings.mBaseUser;
            csb.Password = Settings.mBasePassword;
            return csb.ToString();
        }

        private static SqlConnection Open(string database, out string error)
        {
            error = "";
            SqlConnection connection = new SqlConnection(GetConnectionString(database));
            try
            {
                connection.Open();
                return connection;
            }
            catch (Exception exc)
            {
                connection.Dispose();
                error = exc.Message;
                return null;
            }
        }

        private static bool IsOpen(SqlConnection connection)
        {
            return connection != null && connection.State == ConnectionState.Open;
        }

        private static void Close(ref SqlConnection connection)
        {
            if (connection == null) return;
            connection.Dispose();
            connection = null;
        }

        /// <summary>
        /// Connects to the main database with the stored settings. Without settings, or when the
        /// server refuses, it returns false (mError holds the server's message), and the caller
        /// opens FormBase.
        /// </summary>
        public static bool Init()
        {
            mError = "";
            lock (mLock)
            {
                if (mReader != null) mReader.Dispose();
                mReader = null;
                Close(ref mConnection);
                if (Settings.mBaseSource == "" || Settings.mBaseExpert == "") return false;
                mConnection = Open(Settings.mBaseExpert, out mError);
                return mConnection != null;
            }
        }

        /// <summary>
        /// Connects to the photo database. A failure is logged; the photos are then not shown.
        /// </summary>
        public static bool InitPhoto()
        {
            lock (mLockPhoto)
            {
                Close(ref mConnectionPhoto);
                if (Settings.mBaseExpertPhoto == "") return false;
                string error;
                mConnectionPhoto = Open(Settings.mBaseExpertPhoto, out error);
                if (mConnectionPhoto == null) Log.Error("Baza fotorejestracji: " + error);
                return mConnectionPhoto != null;
            }
        }

        /// <summary>
        /// Reconnects to the photo database if the connection is not open, and tells the user when
        /// it cannot be had.
        /// </summary>
        public static bool CheckConnectionPhoto()
        {
            lock (mLockPhoto)
            {
                if (IsOpen(mConnectionPhoto)) return true;
            }
            if (InitPhoto()) return true;
            MessageBox.Show(FormMain.mInstance, "Brak połączenia z bazą fotorejestracji!", "Baza SQL", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        /// <summary>
        /// Opens, if it is not open, the connection on which the events are written.
        /// </summary>
        public static bool InitEvent()
        {
            lock (mLockEvent)
            {
                if (IsOpen(mConnectionEvent)) return true;
                Close(ref mConnectionEvent);
                string error;
                mConnectionEvent = Open(Settings.mBaseExpert, out error);
                if (mConnectionEvent == null) Log.Error("Baza SQL: " + error);
                return mConnectionEvent != null;
            }
        }

        /// <summary>
        /// Writes one event (scanner threads and the events screen), reconnecting when the
        /// connection has been lost.
        /// </summary>
        public static bool InsertEvent(string sql, params SqlParameter[] parameters)
        {
            lock (mLockEvent)
            {
                if (!InitEvent()) return false;
                return Run(mConnectionEvent, sql, parameters, "Baza SQL: ");
            }
        }

        /// <summary>
        /// Writes one registration photo to the photo database (scanner threads), reconnecting
        /// when the connection has been lost.
        /// </summary>
        public static bool InsertPhoto(string sql, params SqlParameter[] parameters)
        {
            lock (mLockPhoto)
            {
                if (!IsOpen(mConnectionPhoto) && !InitPhoto()) return false;
                return Run(mConnectionPhoto, sql, parameters, "Baza fotorejestracji: ");
            }
        }

        private static bool Run(SqlConnection connection, string sql, SqlParameter[] parameters, string log)
        {
            using (SqlCommand command = new SqlCommand(sql, connection))
            {
                if (parameters != null) command.Parameters.AddRange(parameters);
                try
                {
                    command.ExecuteNonQuery();
                    return true;
                }
                catch (Exception exc)
                {
                    Log.Error(log + exc.Message);
                    return false;
                }
                finally
                {
                    // Frees the parameters for another command.
                    command.Parameters.Clear();
                }
            }
        }

        /// <summary>
        /// Reopens the main connection when it has been lost. Called inside mLock.
        /// </summary>
        private static bool CheckConnection()
        {
            if (IsOpen(mConnection)) return true;
            if (Settings.mBaseExpert == "") return false;
            Close(ref mConnection);
            string error;
            mConnection = Open(Settings.mBaseExpert, out error);
            if (mConnection == null) SetError(error);
            return mConnection != null;
        }

        private static void SetError(string error)
        {
            mError = error;
            Log.Error("Baza SQL: " + error);
        }

        /// <summary>
        /// Runs a command on the main database; false on error.
        /// </summary>
        internal static bool Execute(SqlCommand command)
        {
            lock (mLock)
            {
                try
                {
                    if (!CheckConnection()) return false;
                    command.Connection = mConnection;
                    command.ExecuteNonQuery();
                    return true;
                }
                catch (Exception exc)
                {
                    SetError(exc.Message);
                    return false;
                }
                finally
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// The first value the command returns on the main database; null when there is none, it
        /// is NULL, or on error.
        /// </summary>
        private static object ExecuteScalar(SqlCommand command)
        {
            lock (mLock)
            {
                try
                {
                    if (!CheckConnection()) return null;
                    command.Connection = mConnection;
                    object result = command.ExecuteScalar();
                    return result == DBNull.Value ? null : result;
                }
                catch (Exception exc)
                {
                    SetError(exc.Message);
                    return null;
                }
                finally
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// Runs a command on the photo database (as ExecuteScalar).
        /// </summary>
        private static object ExecuteScalarPhoto(SqlCommand command)
        {
            lock (mLockPhoto)
            {
                try
                {
                    if (!IsOpen(mConnectionPhoto)) return null;
                    command.Connection = mConnectionPhoto;
                    object result = command.ExecuteScalar();
                    return result == DBNull.Value ? null : result;
                }
                catch (Exception exc)
                {
                    Log.Error("Baza fotorejestracji: " + exc.Message);
                    return null;
                }
                finally
                {
                    command.Dispose();
                }
            }
        }

        public static bool ExecuteEmployee(string sql)
        {
            return Execute(new SqlCommand(sql));
        }

        public static object ExecuteScalarEmployee(string sql)
        {
            return ExecuteScalar(new SqlCommand(sql));
        }

        #endregion

        #region ROWS

        /// <summary>
        /// Inserts the row and takes its new id.
        /// </summary>
        protected bool Insert(string table, string[] fields, string[] data)
        {
            SqlCommand command = new SqlCommand();
            string names = "", values = "";
            for (int i = 0; i < fields.Length; i++)
            {
                names += (i > 0 ? ", " : "") + fields[i];
                values += (i > 0 ? ", " : "") + "@P" + i;
                command.Parameters.AddWithValue("@P" + i, (object)data[i] ?? DBNull.Value);
            }
            command.CommandText = "insert into " + table + " (" + names + ") values (" + values + ") select scope_identity()";
            object id = ExecuteScalar(command);
            if (id == null) return false;
            mId = Convert.ToInt32(id);
            SetBase(data);
            return true;
        }

        /// <summary>
        /// Writes the fields whose values differ from the ones in the table.
        /// </summary>
        protected bool Update(string table, string[] fields, string[] data)
        {
            SqlCommand command = new SqlCommand();
            string set = "";
            for (int i = 0; i < fields.Length; i++)
            {
                if (mBase != null && mBase[i] == data[i]) continue;
                set += (set != "" ? ", " : "") + fields[i] + "=@P" + i;
                command.Parameters.AddWithValue("@P" + i, (object)data[i] ?? DBNull.Value);
            }
            if (set == "")
            {
                command.Dispose();
                return true;
            }
            command.CommandText = "update " + table + " set " + set + " where Id=@Id";
            command.Parameters.AddWithValue("@Id", mId);
            if (!Execute(command)) return false;
            SetBase(data);
            return true;
        }

        /// <summary>
        /// Writes one field, its value taken from mData.
        /// </summary>
        protected bool Update(string table, string[] fields, int index)
        {
            SqlCommand command = new SqlCommand("update " + table + " set " + fields[index] + "=@Value where Id=@Id");
            command.Parameters.AddWithValue("@Value", (object)mData[index] ?? DBNull.Value);
            command.Parameters.AddWithValue("@Id", mId);
            if (!Execute(command)) return false;
            if (mBase != null) mBase[index] = mData[index];
            return true;
        }

        /// <summary>
        /// Runs "update table set ..." with the given set clause (and its where).
        /// </summary>
        protected bool Update(string table, string set)
        {
            return Execute(new SqlCommand("update " + table + " set " + set));
        }

        protected bool Delete(string table)
        {
            SqlCommand command = new SqlCommand("delete from " + table + " where Id=@Id");
            command.Parameters.AddWithValue("@Id", mId);
            return Execute(command);
        }

        #endregion

        #region SELECT

        /// <summary>
        /// Opens a reader over "select Id, fields from table [where ...] [order by ...]"; the Id is
        /// at index 0. On true the caller reads with Read and the getters, then calls CloseSelect.
        /// </summary>
        public static bool Select(string table, string[] fields, string where = "", string order = "")
        {
            Monitor.Enter(mLock);
            try
            {
                if (mReader != null) mReader.Dispose();
                mReader = null;
                if (!CheckConnection())
                {
                    Monitor.Exit(mLock);
                    return false;
                }
                string sql = "select Id";
                foreach (string field in fields) sql += ", " + field;
                sql += " from " + table;
                if (!string.IsNullOrEmpty(where)) sql += " where " + where;
                if (!string.IsNullOrEmpty(order)) sql += " order by " + order;
                using (SqlCommand command = new SqlCommand(sql, mConnection))
                    mReader = command.ExecuteReader();
                return true;
            }
            catch (Exception exc)
            {
                SetError(exc.Message);
                Monitor.Exit(mLock);
                return false;
            }
        }

        public static bool Read()
        {
            try
            {
                return mReader != null && mReader.Read();
            }
            catch (Exception exc)
            {
                SetError(exc.Message);
                return false;
            }
        }

        public static void CloseSelect()
        {
            if (mReader != null) mReader.Dispose();
            mReader = null;
            if (Monitor.IsEntered(mLock)) Monitor.Exit(mLock);
        }

        // The getters give the column's default for NULL.

        public static int GetInt(int index)
        {
            return mReader.IsDBNull(index) ? 0 : mReader.GetInt32(index);
        }

        public static long GetLong(int index)
        {
            return mReader.IsDBNull(index) ? 0 : mReader.GetInt64(index);
        }

        public static short GetShort(int index)
        {
            return mReader.IsDBNull(index) ? (short)0 : mReader.GetInt16(index);
        }

        public static byte GetByte(int index)
        {
            return mReader.IsDBNull(index) ? (byte)0 : mReader.GetByte(index);
        }

        public static bool GetBool(int index)
        {
            return mReader.IsDBNull(index) ? false : mReader.GetBoolean(index);
        }

        public static string GetString(int index)
        {
            return mReader.IsDBNull(index) ? "" : mReader.GetString(index);
        }

        public static DateTime GetDateTime(int index)
        {
            return mReader.IsDBNull(index) ? new DateTime(1900, 1, 1) : mReader.GetDateTime(index);
        }

        #endregion

        #region PHOTOS

        private static Image ToImage(object data)
        {
            byte[] bytes = data as byte[];
            if (bytes == null || bytes.Length == 0) return null;
            try
            {
                // The stream stays open for as long as the image lives, as GDI+ needs.
                return Image.FromStream(new MemoryStream(bytes));
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        /// The photo that the query selects from the photo database, or null.
        /// </summary>
        protected static Image GetPhoto(string sql)
        {
            return ToImage(ExecuteScalarPhoto(new SqlCommand(sql)));
        }

        /// <summary>
        /// The employee's own photo (Photo column of Employees), or null.
        /// </summary>
        protected Image GetEmployeePhoto()
        {
            SqlCommand command = new SqlCommand("select Photo from Employees where Id=@Id");
            command.Parameters.AddWithValue("@Id", mId);
            return ToImage(ExecuteScalar(command));
        }

        /// <summary>
        /// Stores the photo (JPEG) in the row's Photo column; a null photo clears it.
        /// </summary>
        protected bool UpdatePhoto(string table, Image photo)
        {
            SqlCommand command = new SqlCommand("update " + table + " set Photo=@Photo where Id=@Id");
            SqlParameter parameter = command.Parameters.Add("@Photo", SqlDbType.Image);
            if (photo != null)
                using (MemoryStream stream = new MemoryStream())
                {
                    photo.Save(stream, ImageFormat.Jpeg);
                    parameter.Value = stream.ToArray();
                }
            else
                parameter.Value = DBNull.Value;
            command.Parameters.AddWithValue("@Id", mId);
            return Execute(command);
        }

        #endregion
    }
}
