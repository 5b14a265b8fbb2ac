using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Tests
{
    /// <summary>
    /// The SQL Server stand-in (stubs/SqlServer, built by Addon.sln) for the jobs that keep their data in the
    /// add-on's VELREVIK database. Start runs it once per test process on a free port with a generated
    /// password; its databases are the files in the company database's folder (AddonFixture.Folder, so the
    /// company database is one of them, as on the company's server) or, without one, in a fresh folder. It
    /// stops when the test process ends. The add-on reaches it as the company's server: AddonFixture sets
    /// COMPANY_SERVER to Name. EnterCredentials (SqlServerCredentials.cs) types its login into the add-on;
    /// RegisterCompany registers the company for the schedules, as the server's configuration tool does.
    /// </summary>
    public static partial class SqlServer
    {
        /// <summary>The server name to connect to, "127.0.0.1,port".</summary>
        public static readonly string Name = "127.0.0.1," + FreePort();

        public const string User = "sa";

        public static readonly string Password = Guid.NewGuid().ToString("N");

        private static Process _process;

        public static void Start()
        {
            lock (typeof(SqlServer))
            {
                if (_process != null) return;
                var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                const string exe = "stubs/SqlServer/bin/Debug/net48/SqlServer.exe";
                while (!File.Exists(Path.Combine(dir.FullName, exe))) dir = dir.Parent ?? throw new FileNotFoundException("Build Addon.sln first", exe);
                var company = Environment.GetEnvironmentVariable("COMPANY_DB");
                var start = new ProcessStartInfo("mono", "\"" + Path.Combine(dir.FullName, exe) + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
                start.EnvironmentVariables["SQLSERVER_PORT"] = Name.Split(',')[1];
                start.EnvironmentVariables["SQLSERVER_USER"] = User;
                start.EnvironmentVariables["SQLSERVER_PASSWORD"] = Password;
                start.EnvironmentVariables["SQLSERVER_DATA"] = company != null ? Path.GetDirectoryName(company) : Path.Combine(Path.GetTempPath(), "sqlserver-" + Guid.NewGuid().ToString("N"));
                var process = Process.Start(start);
                // it prints one line when it listens
                if (process.StandardOutput.ReadLine() == null) throw new InvalidOperationException("The SQL Server stand-in did not start");
                // the tests run in an application domain of their own, which ends before the process
                EventHandler stop = (s, e) => { if (!process.HasExited) process.Kill(); };
                AppDomain.CurrentDomain.DomainUnload += stop;
                AppDomain.CurrentDomain.ProcessExit += stop;
                _process = process;
            }
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
