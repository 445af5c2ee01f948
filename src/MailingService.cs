/*
 * Uploads the app's log file and SQLite database as a multipart POST each time the service is
 * started, along with a subject line built from the first unsynced crash record. Once the server
 * replies with success, every crash record that was unsynced is flagged as synced. Each start
 * command queues one message on a handler bound to a background handler thread, so the upload runs
 * off the main thread. The thread's looper is created in OnCreate and quit in OnDestroy. Failures
 * are only logged, and a failed upload leaves the records unsynced for a later start.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using tellaLor.Droid.DependencyServices;
using tellaLor.Helpers;
using tellaLor.Helpers.Logger;
using tellaLor.Interfaces;
using tellaLor.Services.DataServices.Tables;
using SQLite;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Forms;

namespace tellaLor.Droid
{
    [Service]
    public class MailingService : Service
    {
        static readonly string THREAD_NAME = "mailer thread";
        /// <summary>
        /// Looper of the background thread, kept so OnDestroy can quit it and end that thread.
        /// </summary>
        Looper serviceLooper;
        /// <summary>
        /// Handler whose messages run on the background thread; OnStartCommand posts one message to
        /// it per start.
        /// </summary>
        ServiceHandler serviceHandler;

        public override void OnCreate()
        {
            base.OnCreate();
            // start a handler thread that runs in the background with a "low priority"
            HandlerThread thread = new HandlerThread(THREAD_NAME, (int)ThreadPriority.Background);

            thread.Start();

            // gets the background looper that was started with the handler thread above
            serviceLooper = thread.Looper;

            // creates a handler that's linked to the background looper
            // any code that then puts items onto that handler's message queue will be
            // run in the background looper's thread
            serviceHandler = new ServiceHandler(serviceLooper);
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // this method is called every time some code calls StartService;
            // an empty message is put on the handler so the work runs on the background looper
            serviceHandler.SendMessage(new Message());

            // asks the OS to restart the service if it has to kill it
            // in a low memory situation
            return StartCommandResult.Sticky;
        }

        public override Android.OS.IBinder OnBind(Intent intent)
        {
            // Returning null means the service can only be started, not bound to.
            return null;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Quitting the looper ends the handler thread, and messages still queued are
            // discarded.
            serviceLooper.Quit();
        }

        void DispatchNotificationThatServiceIsRunning()
        {

        }

        sealed class ServiceHandler : Handler
        {
            BaseLogger logger;
            public ServiceHandler(Looper looper) : base(looper)
            {
                logger = new BaseLogger(typeof(MailingService));
            }

            public async override void HandleMessage(Message msg)
            {
                base.HandleMessage(msg);
                try
                {
                    IFileIO logFileHelper = DependencyService.Get<IFileIO>();
                    // Either stream may be null, in which case that part is left out of the form;
                    // both are disposed when this block ends, whether or not anything was posted.
                    using (Stream logFileStream = logFileHelper.GetFileStream("logFile.txt"))
                    using (Stream dbFileStream = logFileHelper.GetFileStream("tellaLor.db3"))
                    {
                        using HttpClient httpClient = new HttpClient();
                        // TimeSpan(0, 30, 0) is 0 hours, 30 minutes, 0 seconds, so a request is
                        // cancelled after thirty minutes.
                        httpClient.Timeout = new TimeSpan(0, 30, 0);
                        httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type", "multipart/form-data; boundary=--------------------------863649995433638613760874");
                        using MultipartFormDataContent httpContent = new MultipartFormDataContent();
                        if (logFileStream != null)
                        {
                            HttpContent content = new StreamContent(logFileStream);
                            content.Headers.ContentDisposition =
                                new ContentDispositionHeaderValue("form-data")
                                {
                                    Name = "file",
                                    FileName = "file"
                                };
                            httpContent.Add(content);
                        }
                        if (dbFileStream != null)
                        {
                            HttpContent dbContent = new StreamContent(dbFileStream);
                            dbContent.Headers.ContentDisposition =
                                new ContentDispositionHeaderValue("form-data")
                                {
                                    Name = "dbfile",
                                    FileName = "dbfile",
                                };
                            httpContent.Add(dbContent);
                        }

                        SQLiteConnection conn = new Sqlite_android().GetAsyncConnection("tellaLor.db3");
                        // Only records not yet flagged IsSynced are read; with none, nothing is
                        // posted.
                        var crashInfoList = conn.Table<CrashReportInfo>().Where(c => !c.IsSynced).ToList();

                        if (crashInfoList.Count > 0)
                        {
                            CrashReportInfo crashInfo = crashInfoList[0];
                            // The first user row supplies location and name for the subject, or is
                            // null when the table is empty.
                            var user = conn.Table<UserTable>().FirstOrDefault();
                            string subject = GetMailSubject(crashInfo, user);
                            httpContent.Add(new StringContent(subject), "Subject");

                            try
                            {
                                HttpResponseMessage response = await httpClient.PostAsync("https://crashreports.example/sendmail", httpContent);
                                // Records are marked as sent only once the server has answered
                                // with a success status.
                                response.EnsureSuccessStatusCode();
                                // The list was read before the post, so records added during the
                                // upload are not in it and stay unsynced for the next run; each
                                // record is written back on its own.
                                foreach (var item in crashInfoList)
                                {
                                    item.IsSynced = true;
                                    conn.Update(item);
                                }

                            }
                            catch (Exception ex)
                            {
                                throw ex;
                            }
                        }
                        conn = null;
                        crashInfoList = null;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure lands here, including a failed post rethrown by the inner catch,
                    // and is only logged, so the service stays alive for later starts.
                    logger.Error("Sending Mail", ex.Message, ex);
                }
            }

            /// <summary>
            /// Appends pieces in a fixed order, each followed by a space: the prefix, the formatted
            /// crash time, the location and user name, then the device identifier. For example, it
            /// gives "Crash Logs for &lt;time&gt; Depot clerk1 &lt;id&gt;"; without a user row, the
            /// placeholder text replaces location and name.
            /// </summary>
            string GetMailSubject(CrashReportInfo lastCrashInfo, UserTable userTable)
            {
                string subject = "Crash Logs for ";
                subject += lastCrashInfo.CrashTimeStamp.ToSybevanDateFormat(false) + " ";
                if (userTable != null)
                {
                    subject += userTable.location_name + " ";
                    subject += userTable.UserName + " ";
                }
                else
                {
                    subject += "<NO user, location info> ";
                }
                subject += new DeviceInfoService_Droid().GetIdentifier();
                return subject;
            }
        }
    }
}
