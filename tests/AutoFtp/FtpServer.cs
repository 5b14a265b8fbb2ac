using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Tests.AutoFtp
{
    // A vsftpd (Debian's package) on 127.0.0.1 and a free port, anonymous login, with the
    // writable folder /pub. Started once for the test class, stopped when it is done.
    public sealed class FtpServer : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "autoftp-" + Guid.NewGuid().ToString("N"));
        private readonly Process _vsftpd;

        public int Port { get; }

        public FtpServer()
        {
            Folder("/pub");
            Directory.CreateDirectory(Path.Combine(_dir, "empty"));
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            File.WriteAllText(Path.Combine(_dir, "vsftpd.conf"), string.Join("\n",
                "listen=YES", "listen_ipv6=NO", "listen_address=127.0.0.1", "listen_port=" + Port, "background=NO",
                "anonymous_enable=YES", "local_enable=NO", "write_enable=YES", "anon_upload_enable=YES",
                "anon_mkdir_write_enable=YES", "anon_other_write_enable=YES", "anon_world_readable_only=NO", "anon_umask=022",
                "anon_root=" + Path.Combine(_dir, "root"), "secure_chroot_dir=" + Path.Combine(_dir, "empty"),
                "seccomp_sandbox=NO", "isolate=NO", "isolate_network=NO") + "\n");
            _vsftpd = Process.Start(new ProcessStartInfo("/usr/sbin/vsftpd", Path.Combine(_dir, "vsftpd.conf")) { UseShellExecute = false });

            for (int i = 0; i < 50; i++)
            {
                try { using (new TcpClient("127.0.0.1", Port)) return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            throw new InvalidOperationException("vsftpd did not start");
        }

        // Where a remote path lies on disk.
        public string OnDisk(string remotePath) => Path.Combine(_dir, "root") + remotePath;

        // A folder on the server, created writable for the anonymous login; returns its path on disk.
        public string Folder(string remotePath)
        {
            string path = OnDisk(remotePath);
            Directory.CreateDirectory(path);
            Process.Start("chmod", "777 " + path).WaitForExit();
            return path;
        }

        public void Dispose()
        {
            _vsftpd.Kill();
            _vsftpd.WaitForExit();
            Directory.Delete(_dir, true);
        }
    }
}
