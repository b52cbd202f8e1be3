using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// Creating the databases, checking the version of the one in use and backing it up. The
    /// schemas are Base.sql (main database) and BasePhoto.sql (photos), built into the program:
    /// CREATE TABLE statements separated by lines holding only GO.
    /// </summary>
    public static class SqlBaseUtility
    {
        /// <summary>
        /// Version of the database schema the program reads and writes (parameter BaseVersion).
        /// </summary>
        public static string mVersion = "3.0.48";
        /// <summary>
        /// BaseVersion as read from the Parameters table.
        /// </summary>
        public static string mVersionFromBase = "";

        /// <summary>
        /// With the server account in server: creates the login, both databases with their
        /// tables, makes the login their owner and writes the first rows (BaseVersion and the
        /// trial code). Errors are shown to the user.
        /// </summary>
        public static bool Create(SqlConnectionStringBuilder server, string login, string password, string baseExpert, string baseExpertPhoto)
        {
            try
            {
                SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder(server.ConnectionString);
                csb.Remove("Initial Catalog");
                using (SqlConnection connection = new SqlConnection(csb.ToString()))
                {
                    connection.Open();
                    // CREATE LOGIN takes no parameters, so the password goes as a quoted literal.
                    Execute(connection, "create login " + Name(login) + " with password = N'" + password.Replace("'", "''") + "'");
                    Execute(connection, "create database " + Name(baseExpert));
                    Execute(connection, "create database " + Name(baseExpertPhoto));
                }
                csb.InitialCatalog = baseExpert;
                using (SqlConnection connection = new SqlConnection(csb.ToString()))
                {
                    connection.Open();
                    CreateTables(connection, "Base.sql", login);
                    InsertParameter(connection, "BaseVersion", mVersion);
                    // The trial, not started yet: the same value as Expert.SetTrial stores.
                    InsertParameter(connection, "Code", Helper.Code("Demo|" + Helper.ToDate(new DateTime(1900, 1, 1)) + "|0"));
                }
                csb.InitialCatalog = baseExpertPhoto;
                using (SqlConnection connection = new SqlConnection(csb.ToString()))
                {
                    connection.Open();
                    CreateTables(connection, "BasePhoto.sql", login);
                }
                return true;
            }
            catch (Exception exc)
            {
                MessageBox.Show(FormMain.mInstance, exc.Message, "Serwer SQL", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// The database in use must have the schema version of the program.
        /// </summary>
        public static bool Check()
        {
            if (mVersionFromBase == mVersion) return true;
            string message = mVersionFromBase == ""
                ? "Wybrana baza danych nie jest bazą programu " + Settings.mTitle + "."
                : "Wersja bazy danych (" + mVersionFromBase + ") nie jest zgodna z wersją programu (" + mVersion + ").";
            MessageBox.Show(FormMain.mInstance, message, "Baza danych", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        /// <summary>
        /// Backs up both databases to files of the server, in the Backup folder of the data path
        /// (the server's own disk when it runs on this computer).
        /// </summary>
        public static void Backup()
        {
            string folder = Settings.mDataPath + "Backup" + Path.DirectorySeparatorChar;
            string time = DateTime.Now.ToString("yyyyMMdd_HHmmss");
            List<string> files = new List<string>();
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                Directory.CreateDirectory(folder);
                foreach (string database in new string[] { Settings.mBaseExpert, Settings.mBaseExpertPhoto })
                {
                    if (database == "") continue;
                    string file = folder + database + "_" + time + ".bak";
                    SqlCommand command = new SqlCommand("backup database " + Name(database) + " to disk = @File");
                    command.Parameters.AddWithValue("@File", file);
                    command.CommandTimeout = 0;
                    if (!SqlBase.Execute(command)) throw new Exception(SqlBase.mError);
                    files.Add(file);
                }
                Cursor.Current = Cursors.Default;
                MessageBox.Show(FormMain.mInstance, "Kopia bazy danych została zapisana:\n" + string.Join("\n", files), "Backup bazy", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception exc)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(FormMain.mInstance, "Nie udało się wykonać kopii bazy danych!\n" + exc.Message, "Backup bazy", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static string Name(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }

        private static void Execute(SqlConnection connection, string sql)
        {
            using (SqlCommand command = new SqlCommand(sql, connection))
                command.ExecuteNonQuery();
        }

        /// <summary>
        /// Runs the schema's statements in the database and makes the login a user of it in the
        /// db_owner role.
        /// </summary>
        private static void CreateTables(SqlConnection connection, string schema, string login)
        {
            foreach (string statement in GetSchema(schema))
                Execute(connection, statement);
            Execute(connection, "create user " + Name(login) + " for login " + Name(login));
            Execute(connection, "alter role db_owner add member " + Name(login));
        }

        private static void InsertParameter(SqlConnection connection, string name, string value)
        {
            using (SqlCommand command = new SqlCommand("insert into Parameters (Name, Value) values (@Name, @Value)", connection))
            {
                command.Parameters.AddWithValue("@Name", name);
                command.Parameters.AddWithValue("@Value", value);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The statements of a schema built into the program, split at the GO lines.
        /// </summary>
        private static List<string> GetSchema(string name)
        {
            Assembly assembly = typeof(SqlBaseUtility).Assembly;
            string resource = null;
            foreach (string n in assembly.GetManifestResourceNames())
                if (n == name || n.EndsWith("." + name)) resource = n;
            if (resource == null) throw new Exception("Brak schematu bazy danych " + name + "!");
            List<string> statements = new List<string>();
            string statement = "";
            using (StreamReader reader = new StreamReader(assembly.GetManifestResourceStream(resource)))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (string.Equals(line.Trim(), "GO", StringComparison.OrdinalIgnoreCase))
                    {
                        if (statement.Trim() != "") statements.Add(statement);
                        statement = "";
                    }
                    else
                        statement += line + "\n";
                }
            }
            if (statement.Trim() != "") statements.Add(statement);
            return statements;
        }
    }
}
