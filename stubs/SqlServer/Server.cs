// Stand-in for SQL Server: the server-level state (logins, databases, users), kept in the
// SQLite file master.sqlite in the data folder, and the opening of database files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    static class Server
    {
        public static string mFolder;
        public static string mName = "127.0.0.1";
        // Raised by every CREATE/ALTER/DROP so that sessions drop their cached table columns.
        public static int mSchemaVersion = 0;
        private static readonly object mLock = new object();

        public const string Master = "master";
        private const string Extension = ".sqlite";

        public static string MasterPath { get { return Path.Combine(mFolder, Master + Extension); } }

        /// <summary>
        /// Makes the data folder and master.sqlite, and sets the first login (from the command
        /// line) as a sysadmin with the given password.
        /// </summary>
        public static void Init(string folder, string login, string password)
        {
            mFolder = Path.GetFullPath(folder);
            Directory.CreateDirectory(mFolder);
            using (SqliteConnection c = Open(Master))
            {
                Run(c, "PRAGMA journal_mode=WAL");
                Run(c, "CREATE TABLE IF NOT EXISTS sql_logins (principal_id INTEGER PRIMARY KEY AUTOINCREMENT, " +
                    "name nvarchar(128) COLLATE SQLTEXT NOT NULL UNIQUE, password_hash nvarchar(256), is_disabled bit NOT NULL DEFAULT 0, " +
                    "default_database_name nvarchar(128) COLLATE SQLTEXT, is_sysadmin bit NOT NULL DEFAULT 0, create_date datetime text COLLATE SQLDATETIME)");
                Run(c, "CREATE TABLE IF NOT EXISTS databases (database_id INTEGER PRIMARY KEY AUTOINCREMENT, " +
                    "name nvarchar(128) COLLATE SQLTEXT NOT NULL UNIQUE, owner_name nvarchar(128) COLLATE SQLTEXT, create_date datetime text COLLATE SQLDATETIME)");
                Run(c, "CREATE TABLE IF NOT EXISTS database_principals (database_name nvarchar(128) COLLATE SQLTEXT NOT NULL, " +
                    "name nvarchar(128) COLLATE SQLTEXT NOT NULL, login_name nvarchar(128) COLLATE SQLTEXT, PRIMARY KEY (database_name, name))");
                Run(c, "CREATE TABLE IF NOT EXISTS database_role_members (database_name nvarchar(128) COLLATE SQLTEXT NOT NULL, " +
                    "role_name nvarchar(128) COLLATE SQLTEXT NOT NULL, member_name nvarchar(128) COLLATE SQLTEXT NOT NULL, PRIMARY KEY (database_name, role_name, member_name))");
                Run(c, "INSERT OR IGNORE INTO databases (name, owner_name, create_date) VALUES ('master', @p0, getdate())", login);
                if (Scalar(c, "SELECT count(*) FROM sql_logins WHERE name = @p0", login) is long n && n > 0)
                    Run(c, "UPDATE sql_logins SET password_hash = @p1, is_sysadmin = 1, is_disabled = 0 WHERE name = @p0", login, Hash(password));
                else
                    Run(c, "INSERT INTO sql_logins (name, password_hash, is_sysadmin, default_database_name, create_date) VALUES (@p0, @p1, 1, 'master', getdate())", login, Hash(password));
            }
        }

        public static void Run(SqliteConnection c, string sql, params object[] args)
        {
            using (SqliteCommand cmd = Command(c, sql, args)) cmd.ExecuteNonQuery();
        }

        public static object Scalar(SqliteConnection c, string sql, params object[] args)
        {
            using (SqliteCommand cmd = Command(c, sql, args))
            {
                object r = cmd.ExecuteScalar();
                return r is DBNull ? null : r;
            }
        }

        private static SqliteCommand Command(SqliteConnection c, string sql, object[] args)
        {
            SqliteCommand cmd = c.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
            return cmd;
        }

        /// <summary>Salted SHA-256 of a password, as "salt:hash" in hex.</summary>
        public static string Hash(string password)
        {
            byte[] salt = RandomNumberGenerator.GetBytes(8);
            return Convert.ToHexString(salt) + ":" + HashWith(salt, password);
        }

        private static string HashWith(byte[] salt, string password)
        {
            byte[] data = Encoding.Unicode.GetBytes(password ?? "");
            byte[] all = new byte[salt.Length + data.Length];
            Buffer.BlockCopy(salt, 0, all, 0, salt.Length);
            Buffer.BlockCopy(data, 0, all, salt.Length, data.Length);
            return Convert.ToHexString(SHA256.HashData(all));
        }

        private static bool Verify(string stored, string password)
        {
            if (string.IsNullOrEmpty(stored)) return false;
            int colon = stored.IndexOf(':');
            if (colon < 0) return false;
            byte[] salt = Convert.FromHexString(stored.Substring(0, colon));
            return CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(HashWith(salt, password)), Encoding.ASCII.GetBytes(stored.Substring(colon + 1)));
        }

        /// <summary>The login as stored if the name and password match an enabled login, else null.</summary>
        public static string CheckLogin(string login, string password, out string defaultDatabase)
        {
            defaultDatabase = Master;
            using (SqliteConnection c = Open(Master))
            using (SqliteCommand cmd = Command(c, "SELECT name, password_hash, is_disabled, default_database_name FROM sql_logins WHERE name = @p0", new object[] { login }))
            using (SqliteDataReader r = cmd.ExecuteReader())
            {
                if (!r.Read()) return null;
                if (!Verify(r.IsDBNull(1) ? null : r.GetString(1), password) || r.GetInt64(2) != 0) return null;
                if (!r.IsDBNull(3)) defaultDatabase = r.GetString(3);
                return r.GetString(0);
            }
        }

        public static bool IsSysadmin(string login)
        {
            using (SqliteConnection c = Open(Master))
                return Scalar(c, "SELECT is_sysadmin FROM sql_logins WHERE name = @p0", login) is long v && v != 0;
        }

        public static bool LoginExists(SqliteConnection master, string login)
        {
            return Scalar(master, "SELECT count(*) FROM sql_logins WHERE name = @p0", login) is long v && v > 0;
        }

        /// <summary>
        /// This accepts far fewer names than SQL Server, where a bracketed or quoted identifier may
        /// hold almost any character. Here only letters, digits and _ - space . $ # @ pass, because
        /// a database name also becomes a file name through DatabasePath.
        /// </summary>
        public static bool IsValidName(string name)
        {
            if (string.IsNullOrWhiteSpace(name) || name.Length > 128) return false;
            foreach (char ch in name)
                if (!(char.IsLetterOrDigit(ch) || ch == '_' || ch == '-' || ch == ' ' || ch == '.' || ch == '$' || ch == '#' || ch == '@')) return false;
            return name.Trim() == name && name != "." && name != "..";
        }

        /// <summary>The database's name as its file spells it (names compare without case), or null.</summary>
        public static string FindDatabase(string name)
        {
            if (!IsValidName(name)) return null;
            foreach (string file in Directory.GetFiles(mFolder, "*" + Extension))
            {
                string found = Path.GetFileNameWithoutExtension(file);
                if (string.Equals(found, name, StringComparison.OrdinalIgnoreCase)) return found;
            }
            return null;
        }

        public static string DatabasePath(string name)
        {
            return Path.Combine(mFolder, name + Extension);
        }

        /// <summary>
        /// Whether a login may use a database: a sysadmin, the database's owner, or a login
        /// that has a user in it.
        /// </summary>
        public static bool CanUse(string login, string database)
        {
            using (SqliteConnection c = Open(Master))
            {
                if (Scalar(c, "SELECT is_sysadmin FROM sql_logins WHERE name = @p0", login) is long v && v != 0) return true;
                if (Scalar(c, "SELECT count(*) FROM databases WHERE name = @p0 AND owner_name = @p1", database, login) is long o && o > 0) return true;
                return Scalar(c, "SELECT count(*) FROM database_principals WHERE database_name = @p0 AND login_name = @p1", database, login) is long u && u > 0;
            }
        }

        /// <summary>Whether a login owns a database or is in one of the given roles of it (or is a sysadmin).</summary>
        public static bool IsDbOwner(string login, string database, params string[] roles)
        {
            using (SqliteConnection c = Open(Master))
            {
                if (Scalar(c, "SELECT is_sysadmin FROM sql_logins WHERE name = @p0", login) is long v && v != 0) return true;
                if (Scalar(c, "SELECT count(*) FROM databases WHERE name = @p0 AND owner_name = @p1", database, login) is long o && o > 0) return true;
                List<string> all = new List<string>(roles) { "db_owner" };
                foreach (string role in all)
                    if (Scalar(c, "SELECT count(*) FROM database_role_members m JOIN database_principals p ON p.database_name = m.database_name AND p.name = m.member_name " +
                        "WHERE m.database_name = @p0 AND m.role_name = @p1 AND p.login_name = @p2", database, role, login) is long r && r > 0) return true;
                return false;
            }
        }

        /// <summary>
        /// Opens a database file with what T-SQL needs from it: the collations that compare text
        /// and datetime as SQL Server does, its functions (getdate, ident_current, sqlconvert that
        /// converts a value put in a column to the column's type) and master attached as "sys" for sys.sql_logins and sys.databases.
        /// </summary>
        public static SqliteConnection Open(string database, bool create = false)
        {
            SqliteConnectionStringBuilder csb = new SqliteConnectionStringBuilder
            {
                DataSource = DatabasePath(database),
                Mode = create ? SqliteOpenMode.ReadWriteCreate : SqliteOpenMode.ReadWrite,
                Pooling = false,
                DefaultTimeout = 30,
            };
            if (database == Master) csb.Mode = SqliteOpenMode.ReadWriteCreate;
            SqliteConnection c = new SqliteConnection(csb.ToString());
            c.Open();
            c.CreateCollation("SQLTEXT", SqlText.Compare);
            c.CreateCollation("SQLDATETIME", SqlDate.Compare);
            c.CreateFunction("getdate", () => SqlDate.ToText(DateTime.Now), false);
            c.CreateFunction<string, object, object>("sqlconvert", (type, v) => Keep(() => SqlColumnType.FromDeclared(type).Convert(v)), true);
            c.CreateFunction<string, object>("ident_current", name => IdentCurrent(c, name), false);
            Run(c, "ATTACH DATABASE @p0 AS sys", MasterPath);
            return c;
        }

        // The SqlError a function threw while SQLite ran a statement on this thread; SQLite
        // passes on only its text, this keeps its number for the ERROR token.
        [ThreadStatic] public static SqlError mFunctionError;

        private static object Keep(Func<object> function)
        {
            try
            {
                return function();
            }
            catch (SqlError e)
            {
                mFunctionError = e;
                throw;
            }
        }

        /// <summary>
        /// ident_current('T'): the last identity value given in table T by any session; its seed
        /// (1) if no row was ever put in; NULL if there is no such table.
        /// </summary>
        private static object IdentCurrent(SqliteConnection c, string name)
        {
            if (name == null) return null;
            string table = name;
            int dot = table.LastIndexOf('.');
            if (dot >= 0) table = table.Substring(dot + 1);
            table = table.Trim().Trim('[', ']', '"');
            if (!(Scalar(c, "SELECT count(*) FROM main.sqlite_master WHERE type = 'table' AND name = @p0 COLLATE NOCASE", table) is long t && t > 0))
                return null;
            object seq = null;
            if (Scalar(c, "SELECT count(*) FROM main.sqlite_master WHERE type = 'table' AND name = 'sqlite_sequence'") is long s && s > 0)
                seq = Scalar(c, "SELECT seq FROM main.sqlite_sequence WHERE name = @p0 COLLATE NOCASE", table);
            return seq ?? 1L;
        }

        /// <summary>Makes the SQLite file of a new database, owned by the login that made it.</summary>
        public static void CreateDatabase(string name, string owner)
        {
            if (!IsValidName(name)) throw new SqlError(102, "Incorrect syntax near '" + name + "'.", 15);
            lock (mLock)
            {
                if (FindDatabase(name) != null)
                    throw new SqlError(1801, "Database '" + name + "' already exists. Choose a different database name.");
                using (SqliteConnection c = Open(name, true))
                    Run(c, "PRAGMA journal_mode=WAL");
                using (SqliteConnection m = Open(Master))
                {
                    Run(m, "DELETE FROM databases WHERE name = @p0", name);
                    Run(m, "DELETE FROM database_principals WHERE database_name = @p0", name);
                    Run(m, "DELETE FROM database_role_members WHERE database_name = @p0", name);
                    Run(m, "INSERT INTO databases (name, owner_name, create_date) VALUES (@p0, @p1, getdate())", name, owner);
                }
            }
        }

        public static void DropDatabase(string name)
        {
            lock (mLock)
            {
                string found = FindDatabase(name);
                // Dropping master gives error 3701 here, where SQL Server answers 3708 for a
                // system database.
                if (found == null || found == Master)
                    throw new SqlError(3701, "Cannot drop the database '" + name + "', because it does not exist or you do not have permission.");
                SqliteConnection.ClearAllPools();
                foreach (string suffix in new[] { "", "-wal", "-shm" })
                    if (File.Exists(DatabasePath(found) + suffix)) File.Delete(DatabasePath(found) + suffix);
                using (SqliteConnection m = Open(Master))
                {
                    Run(m, "DELETE FROM databases WHERE name = @p0", found);
                    Run(m, "DELETE FROM database_principals WHERE database_name = @p0", found);
                    Run(m, "DELETE FROM database_role_members WHERE database_name = @p0", found);
                }
            }
        }
    }
}
