// Stand-in for SQL Server: a small TDS server on 127.0.0.1 for the program's SQL client.
// Each database is one SQLite file in the data folder; logins are kept in master.sqlite.
//
//   dotnet run --project stubs/SqlServer -- --port 1433 --data DIR --login sa --password PASSWORD
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            int port = 1433;
            string data = null, login = null, password = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--data": data = args[i + 1]; break;
                    case "--login": login = args[i + 1]; break;
                    case "--password": password = args[i + 1]; break;
                    default: return Usage("unknown option " + args[i]);
                }
            }
            if (args.Length % 2 != 0) return Usage("every option takes a value");
            if (data == null || string.IsNullOrEmpty(login) || password == null) return Usage("--data, --login and --password are required");

            Server.Init(data, login, password);
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port + ", data in " + Server.mFolder);
            Console.Out.Flush();
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                client.NoDelay = true;
                Session session = new Session(client);
                Thread thread = new Thread(session.Run) { IsBackground = true, Name = "session" };
                thread.Start();
            }
        }

        static int Usage(string error)
        {
            Console.Error.WriteLine("SqlServer: " + error);
            Console.Error.WriteLine("usage: SqlServer --port PORT --data FOLDER --login NAME --password PASSWORD");
            return 2;
        }
    }
}
