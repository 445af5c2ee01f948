/*
 * Helpers shared by the tests: each start sets the device's Build fields and puts the app through
 * Launcher as a new process on a data folder, and the rest read that folder's SQLite database and
 * log, send DataWedge-style scan broadcasts or wait on a condition. The static constructor runs
 * once per run, before any start.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using SQLite;
using Xunit;

// The app keeps process-wide state, as on Android: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tellaLor.Tests
{
    /// <summary>Starts the app as the host does: a new process on a fresh data folder.</summary>
    static class Host
    {
        static Host()
        {
            // The stand-in servers' root is trusted in this run's own HOME; no post leaves the machine.
            Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory().FullName);
            // Every host that is not local goes to a proxy port with no listener, so such a
            // request fails at once on this machine.
            HttpClient.DefaultProxy = ProxyAt(ClosedPort());
        }

        public static string Start(string manufacturer = "Zebra Technologies", string tags = "release-keys", string folder = null)
        {
            folder ??= Directory.CreateTempSubdirectory().FullName;
            Build.Manufacturer = manufacturer;
            Build.Tags = tags;
            Launcher.Start(typeof(App).Assembly, folder);
            return folder;
        }

        public static Activity Current => Launcher.Activities[^1];

        public static SQLiteConnection Db(string folder) => new SQLiteConnection(Path.Combine(folder, "tellaLor.db3"));

        public static string Log(string folder) => File.ReadAllText(Path.Combine(folder, "logFile.txt"));

        public static void Scan(string data, string extras = "com.symbol.datawedge") =>
            Android.App.Application.Context.SendBroadcast(new Intent("com.dwexample.ACTION")
                .PutExtra(extras + ".source", "scanner")
                .PutExtra(extras + ".data_string", data)
                .PutExtra(extras + ".label_type", "LABEL-TYPE-EAN13"));

        public static WebProxy ProxyAt(int port) => new WebProxy("http://127.0.0.1:" + port, BypassOnLocal: true);

        /// <summary>
        /// Starting and stopping a listener on port 0 yields a port the system just handed out and
        /// that nothing listens on now.
        /// </summary>
        public static int ClosedPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            listener.Stop();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        public static void WaitFor(Func<bool> condition)
        {
            // Polls every 50 ms for up to 30 seconds, then fails the test with "timed out".
            var until = DateTime.Now.AddSeconds(30);
            while (!condition())
            {
                Assert.True(DateTime.Now < until, "timed out");
                Thread.Sleep(50);
            }
        }
    }
}
