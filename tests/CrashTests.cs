/*
 * Checks how the app handles an unhandled exception and the crash reports it keeps. A crash on the
 * UI thread or on a Java thread must be written to logFile.txt in the data folder and stored as an
 * unsynced CrashReportInfo row; the UI case must also open CrashHandlerActivity. Resuming
 * MainActivity later must upload unsynced reports with the log and database, and mark them synced
 * only when the upload succeeds. RecordingServer plays the REST API directly and, through
 * HttpClient.DefaultProxy, the crash-report server.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.App;
using Android.Provider;
using Android.Widget;
using StandIns;
using tellaLor.Droid;
using tellaLor.Helpers;
using tellaLor.Services.DataServices.Tables;
using Xunit;

namespace tellaLor.Tests
{
    public class CrashTests
    {
        /// <summary>
        /// Host.Start runs in the field initializer, so every test begins in a new process on its
        /// own fresh folder.
        /// </summary>
        readonly string folder = Host.Start();

        [Fact]
        public void UiCrashIsLoggedStoredAndOpensTheCrashScreen()
        {
            var main = MainActivity.Instance;
            var crash = new InvalidOperationException("boom");
            crash.Data["order"] = "42";

            // The throw escapes the UI-thread action; the asserts below expect one FATALCRASH
            // entry carrying the HResult and each Data pair.
            main.RunOnUiThread(() => throw crash);

            var log = Host.Log(folder);
            Assert.Single(Regex.Matches(log, "FATALCRASH"));
            Assert.Contains("HResult:" + crash.HResult, log);
            Assert.Contains("order: 42", log);
            using (var db = Host.Db(folder))
                Assert.False(Assert.Single(db.Table<CrashReportInfo>().ToList()).IsSynced);
            Assert.Single(Launcher.Activities.OfType<CrashHandlerActivity>());
            Assert.True(main.IsFinishing);
        }

        [Fact]
        public void RestartOnTheCrashScreenStartsTheAppAgain()
        {
            MainActivity.Instance.RunOnUiThread(() => throw new InvalidOperationException());
            var screen = Assert.IsType<CrashHandlerActivity>(Host.Current);

            screen.FindViewById<Button>(Resource.Id.restart).PerformClick();

            Assert.True(screen.IsFinishing);
            // [^2] is the second-to-last activity: restart is expected to go through
            // SplashActivity, which then starts the new MainActivity at the end of the list.
            Assert.IsType<SplashActivity>(Launcher.Activities[^2]);
            Assert.False(Assert.IsType<MainActivity>(Host.Current).IsFinishing);
            // The new MainActivity tries to send the stored report; it fails, as nothing listens.
            Host.WaitFor(() => Host.Log(folder).Contains("Sending Mail"));
        }

        [Fact]
        public void OtherThreadCrashIsLoggedAndPostsTheLocation()
        {
            using var api = new RecordingServer();
            // Pointing the stored RestUrl at the recording server lets the test see the location
            // post made after the crash.
            using (var db = Host.Db(folder))
                db.Execute("UPDATE SettingsTable SET RestUrl = ?", $"http://127.0.0.1:{api.Port}/scoapi/");

            new Java.Lang.Thread(() => throw new Java.Lang.Throwable("boom")).Start();

            Host.WaitFor(() => !api.Requests.IsEmpty);
            Assert.Contains("Fatal Crash caught on android thread", Host.Log(folder));
            var post = Assert.Single(api.Requests);
            Assert.Equal(("POST", "/scoapi/SyncLocation"), (post.Method, post.Path));
        }

        [Fact]
        public async Task LocationSyncAnswersFalseWhenTheServerIsDown()
        {
            using (var db = Host.Db(folder))
                db.Execute("UPDATE SettingsTable SET RestUrl = ?", $"http://127.0.0.1:{Host.ClosedPort()}/");

            Assert.False(await new ApiHelper().SyncLocationToServer("52.1", "4.3"));
        }

        [Fact]
        public void UnsentCrashReportsAreUploadedOnResume()
        {
            using var server = new RecordingServer();
            Settings.Secure.Values[Settings.Secure.AndroidId] = "device-7";
            File.WriteAllText(Path.Combine(folder, "logFile.txt"), "the log");
            using (var db = Host.Db(folder))
            {
                db.Insert(new CrashReportInfo { CrashTimeStamp = new DateTime(2026, 3, 4, 5, 6, 7) });
                db.Insert(new UserTable { UserName = "anna", location_name = "Depot" });
            }
            // Two rounds: the first report goes out with user and location from UserTable, the
            // second after UserTable is emptied, to check the fallback subject text.
            Through(server, () =>
            {
                ResumeUntilSent();
                using (var db = Host.Db(folder))
                {
                    db.Insert(new CrashReportInfo { CrashTimeStamp = new DateTime(2026, 3, 5) });
                    db.DeleteAll<UserTable>();
                }
                ResumeUntilSent();
            });

            var posts = server.Requests.ToArray();
            Assert.Equal(2, posts.Length);
            // A host is only recorded for tunnelled requests, so a non-null host shows the post
            // went through the proxy as CONNECT.
            Assert.All(posts, post => Assert.Equal(("POST", "crashreports.example", "/sendmail"), (post.Method, post.Host, post.Path)));
            Assert.Matches("name=\"?file\"?;.*\r\n[^-]*\r\nthe log", posts[0].Body);
            Assert.Matches("name=\"?dbfile\"?;.*\r\n[^-]*\r\nSQLite format 3", posts[0].Body);
            // The subject carries the crash day as day-month-year, then location, user name and
            // device id.
            Assert.Matches("name=\"?Subject\"?\r\n[^-]*\r\nCrash Logs for 04-03-2026 Depot anna device-7\r\n", posts[0].Body);
            Assert.Contains("Crash Logs for 05-03-2026 <NO user, location info> device-7", posts[1].Body);
        }

        /// <summary>
        /// Swaps the process-wide default proxy and restores it even if run throws, so later tests
        /// keep the closed-port proxy Host set.
        /// </summary>
        static void Through(RecordingServer server, Action run)
        {
            var proxy = HttpClient.DefaultProxy;
            HttpClient.DefaultProxy = Host.ProxyAt(server.Port);
            try
            {
                run();
            }
            finally
            {
                HttpClient.DefaultProxy = proxy;
            }
        }

        /// <summary>
        /// Returns only once every stored report is marked synced, so the next step starts after
        /// this upload round has finished.
        /// </summary>
        void ResumeUntilSent()
        {
            Resume();
            Host.WaitFor(() =>
            {
                using var db = Host.Db(folder);
                return db.Table<CrashReportInfo>().ToList().All(report => report.IsSynced);
            });
        }

        [Fact]
        public void FailedUploadKeepsTheReportsUnsentAndLogsTheError()
        {
            using (var db = Host.Db(folder))
                db.Insert(new CrashReportInfo { CrashTimeStamp = DateTime.Now });

            Resume();
            // The first round uses Host's proxy at a closed port, so sending fails and must be
            // logged.
            Host.WaitFor(() => File.Exists(Path.Combine(folder, "logFile.txt")) && Host.Log(folder).Contains("E:Sending Mail"));

            using var server = new RecordingServer { Status = 500 };
            Through(server, () =>
            {
                Resume();
                Host.WaitFor(() => !server.Requests.IsEmpty);
            });
            // A 500 answer must count as a failure too: a second error line, and the single report
            // stays unsynced.
            Host.WaitFor(() => Regex.Matches(Host.Log(folder), "E:Sending Mail").Count == 2);
            using (var db = Host.Db(folder))
                Assert.False(db.Table<CrashReportInfo>().Single().IsSynced);
        }

        static void Resume()
        {
            // Stop then Restart takes MainActivity back to the foreground; the tests rely on this
            // to start the upload.
            MainActivity.Instance.PerformStop();
            MainActivity.Instance.PerformRestart();
        }
    }
}
