// Stand-in for SQL Server, the database server of the add-on's own VELREVIK database (013_VELREVIKControl
// and the jobs that keep their data there). It listens on 127.0.0.1 at SQLSERVER_PORT (default 14330),
// accepts the one login SQLSERVER_USER (default sa) with SQLSERVER_PASSWORD, and keeps each database in a
// SQLite file <name>.db in the folder SQLSERVER_DATA (default sqlserver-data in the working folder).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServer
{
    static class Program
    {
        public static string User, Password, Data;

        static void Main()
        {
            int port = int.Parse(Setting("SQLSERVER_PORT", "14330"));
            User = Setting("SQLSERVER_USER", "sa");
            Password = Setting("SQLSERVER_PASSWORD", "");
            Data = Path.GetFullPath(Setting("SQLSERVER_DATA", "sqlserver-data"));
            Directory.CreateDirectory(Data);
            if (Session.File("master") == null) File.Create(Path.Combine(Data, "master.db")).Dispose();
            SAPbobsCOM.SqlFunctions.Register();
            Mono.Data.Sqlite.SqliteFunction.RegisterFunction(typeof(Param));
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + port + ", databases in " + Data);
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => new Session(client).Run()) { IsBackground = true }.Start();
            }
        }

        static string Setting(string name, string otherwise)
        {
            var value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? otherwise : value;
        }
    }
}
