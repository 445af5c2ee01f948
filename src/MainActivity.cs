/*
 * Hosts the shared Forms app on Android. It opens the local SQLite database, seeds a default
 * settings row on first run, optionally pins the server certificate for TLS, hooks crash logging
 * on both the managed and Java sides, and then loads App unless the device is rooted. Barcode
 * scans arrive as broadcasts on one receiver instance. Its registration is toggled by the
 * lifecycle callbacks and by the "EnableScanning" and "DisableScanning" messages, and all of them
 * share isReceiverRegistered. Each scan is posted to the UI thread and republished through
 * MessagingCenter. A managed crash is written to logFile.txt and stored as a CrashReportInfo row,
 * and OnResume starts MailingService while any row has IsSynced false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using tellaLor.Droid.DependencyServices;
using tellaLor.Helpers;
using tellaLor.Interfaces;
using tellaLor.Services.DataServices.Tables;
using Java.Lang;
using Plugin.CurrentActivity;
using Plugin.Permissions;
using SQLite;
using ZXing.Net.Mobile.Forms.Android;
using ApiHelper = tellaLor.Helpers.ApiHelper;
using Thread = Java.Lang.Thread;
using Xamarin.Forms;
using Button = Android.Widget.Button;
using Application = Android.App.Application;
using tellaLor.Views.AppOverView;
using System.Threading;
using AndroidX.AppCompat.App;
using Permission = Android.Content.PM.Permission;
using Android.Graphics;

namespace tellaLor.Droid
{
    [Activity(Label = "sybeVan", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, Icon = "@drawable/LOGO", Theme = "@style/MainTheme")]

    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        /// <summary>
        /// Static handle set in OnCreate together with Instance and Current, so all three refer to
        /// the most recently created activity.
        /// </summary>
        public static MainActivity MainActivityInstance;
        /// <summary>
        /// One receiver object reused for every register and unregister call; Android identifies a
        /// registration by the receiver instance, so unregistering needs this same object.
        /// </summary>
        DataWedgeBroadcastReceiver DataWedgeScannedBarcodeReceiver;
        /// <summary>
        /// True while the receiver is registered; every RegisterReceiver and UnregisterReceiver
        /// call in this class checks it first.
        /// </summary>
        bool isReceiverRegistered;
        /// <summary>
        /// Request code that OnActivityResult matches to route a picker result into
        /// PickImageTaskCompletionSource.
        /// </summary>
        public static readonly int PickImageId = 1000;
        Sqlite_android sqlite;
        /// <summary>
        /// Connection to tellaLor.db3 shared by OnCreate, OnResume and the managed crash handler;
        /// the latter two reopen it if it is null.
        /// </summary>
        SQLiteConnection cn;

        /// <summary>
        /// Used by DataWedgeBroadcastReceiver to reach DisplayResult, so scans can only be handled
        /// after OnCreate has assigned it.
        /// </summary>
        public static MainActivity Instance
        {
            get; private set;
        }

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            MainActivityInstance = this;
            Instance = this;
            sqlite = new Sqlite_android();
            cn = sqlite.GetAsyncConnection("tellaLor.db3");
            // sqlite-net CreateTable creates a missing table and leaves an existing one in place,
            // so these calls are repeated on every start.
            cn.CreateTable<SettingsTable>();
            cn.CreateTable<UserTable>();
            cn.CreateTable<CrashReportInfo>();
            // Loads the pinned certificate before the validation callback below is installed, so
            // the first handshake normally finds PinnedCertificate set.
            MakePinnedCertificateReady();

            var SettingsList = new List<SettingsTable>(cn.Table<SettingsTable>().ToList());
            // An empty table means first run. One default row with Sno 1 is inserted and the list
            // is re-read, so the check below sees it at SettingsList[0].
            if (SettingsList.Count == 0)
            {
                var settingsTableInitialiser = new SettingsTable()
                {
                    isSyncEnabled = true,
                    IsWCF = 0,
                    DBMode = 0,
                    Sno = 1,
                    RestUrl = "https://service.example/scoapi/",
                    IsProduction = false,
                    IsBypassDeliveryValidation = true,
                    sybeVanLength = "16",
                    LookUpLevel = "0,1",
                    TpCount = "50",
                    LookUpRange = "10000",
                    ThresholdCount = "10",
                    UpdatedDate = "08-08-2019 00:00:00",
                    IsWithErp = true,
                    Audio = true,
                    Vibration = true,
                    VibrateLength = 120,
                    SyncTimer = 1,
                    IPAddress = "10.175.24.156",
                    ReceiverPortNo = "2000",
                    SenderPortNo = "2000",
                    EndPointAddress = "http://192.168.0.6:4321/PrintService",
                    ConnectionString = "Data Source=192.168.0.6,1433;Initial Catalog=TestLocalDb;User ID=sa;Password=<password>",
                    ERPtype = 0,
                    ToDate = "08-08-2099 00:00:00",
                    LoadAccessories = false,
                    ExcludePrimary = false,
                    IsSyncTime = true,
                    FinalQC = false,
                    ConfirmedStock = false,
                    ReceiveWithDelivery = false,
                    IOTsQueueLimit = "1000",
                    IsAutoSecondary = false,
                    IsAutoSync = false,
                    STOWith = "DELIVERYDETAILS",  //DELIVERYDETAILS or TRANSFERORDER,
                    APIParamsMode = "QUERYSTRING", //QUERYSTRING,STRINGCONTENT,FORMCONTENT
                    APIPlatform = "PHP", //PHP or .NET
                    IsOfflinePO = false,
                    POLength = 10,
                    IBDNumberLength = 9,
                    ZebraPrinterIP = "10.175.24.252",
                    ZebraPrinterPort = "9100",
                    ZebraPrinterDelay = 200,
                    ZebraPrinterLanguage = "ZPL",
                    EANNumberLength = 13,
                    PinCertificate = true,
                    SourceBinLength = 10,
                    MaterialCodeLength = 8,
                    DelivaryNoLength=10,
                    NonQRGroupID = "0",
                    OnlineLookup = true,
                    LoadTPs= false,
                    EnableLogging = true,
                    ChildsInRetry = false ,
                    IsGZip= false,
                    PhysInvSyncCount=5,
                    EnableBatchValidation=false
                };
                cn.Insert(settingsTableInitialiser);
                SettingsList = new List<SettingsTable>(cn.Table<SettingsTable>().ToList());

            }

            // Pinning depends on the first settings row. When it is on, TLS 1.2 is forced and
            // every ServicePointManager-based HTTPS request in the process goes through
            // ValidateServerCertificate. When it is off, nothing is set here.
            if (SettingsList.Count > 0 && SettingsList[0].PinCertificate == true)
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
            }
            // The same receiver instance is registered here, in OnResume and by "EnableScanning", and
            // unregistered in OnStop and by "DisableScanning"; isReceiverRegistered keeps each from
            // repeating.
            DataWedgeScannedBarcodeReceiver = new DataWedgeBroadcastReceiver();
            IntentFilter filter = new IntentFilter();
            // This action must match the one OnReceive checks, or broadcasts reach the receiver
            // but are ignored.
            filter.AddAction("com.dwexample.ACTION");
            filter.AddCategory(Intent.CategoryDefault);
            RegisterReceiver(DataWedgeScannedBarcodeReceiver, filter);
            isReceiverRegistered = true;

            //for unhandled exceptions in monoandroid

            AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironment_UnhandledExceptionRaiser;

            //for unhandled exceptions in other threads
            var exceptionHndlr = new DefaultExceptionHandler(this);
            // DefaultExceptionHandler reads the current default handler in its constructor, so it
            // must be created before this assignment replaces it; it later chains to that earlier
            // handler.
            Java.Lang.Thread.DefaultUncaughtExceptionHandler = exceptionHndlr;

            //For Locking Next Page in LandScape Mode

            MessagingCenter.Subscribe<VideoDetailView>(this, "allowLandScape", (sender) => { this.RequestedOrientation = ScreenOrientation.Landscape;});
            MessagingCenter.Subscribe<VideoDetailView>(this, "preventLandScape", (sender) => { this.RequestedOrientation = ScreenOrientation.Portrait; });

            Current = this;
            // Both layout resources must be set before base.OnCreate, which reads them while
            // building the Forms activity.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(bundle);

            Xamarin.Essentials.Platform.Init(this, bundle);
            FileIOAndroid.Init(this);
            DependencyService.Register<IFileIO, FileIOAndroid>();
            DependencyService.Register<IDevice, DeviceInfoService_Droid>();
            DependencyService.Register<IOrientationChange_Droid, OrientationChange_Droids>();
            DependencyService.Register<ITextToSpeech, TextToSpeechImplementation>();

            // Forms flags must be set before Forms.Init in the branch below.
            Xamarin.Forms.Forms.SetFlags(new string[] { "UseLegacyRenderers" });
            Xamarin.Essentials.Platform.Init(this, bundle);
            FFImageLoading.Forms.Platform.CachedImageRenderer.Init(enableFastRenderer: true);

            Rg.Plugins.Popup.Popup.Init(this);
            // On a rooted device App is never loaded. A toast is shown, and FinishAffinity closes
            // this activity and those below it in the task.
            if (!RootUtil.IsDeviceRooted())
            {
                Xamarin.Forms.Forms.Init(this, bundle);
                CarouselView.FormsPlugin.Android.CarouselViewRenderer.Init();
                LoadApplication(new App());
            }
            else
            {
                Toast.MakeText(this.ApplicationContext, "Not supported on Rooted Devices", ToastLength.Long).Show();
                this.FinishAffinity();
            }
            // This activity is the subscriber, so OnDestroy removes these subscriptions with it.
            MessagingCenter.Subscribe<string>(this, "DisableScanning", sender => {
                if (isReceiverRegistered)
                {
                    UnregisterReceiver(DataWedgeScannedBarcodeReceiver);
                    isReceiverRegistered = false;
                }
            });
            MessagingCenter.Subscribe<string>(this, "EnableScanning", sender => {
                IntentFilter filter2 = new IntentFilter();
                // Re-enabling listens for the scan action again, the one OnReceive handles.
                filter2.AddAction("com.dwexample.ACTION");
                filter2.AddCategory(Intent.CategoryDefault);
                if (!isReceiverRegistered)
                {
                    RegisterReceiver(DataWedgeScannedBarcodeReceiver, filter2);
                    isReceiverRegistered = true;
                }
            });
        }
        /// <summary>
        /// Copies the bundled certificate asset into the personal folder once, then loads that file
        /// into PinnedCertificate. It runs from OnCreate, OnStart, OnResume and, when needed,
        /// ValidateServerCertificate, so the certificate is rebuilt from the file each time. Any
        /// exception is caught and leaves PinnedCertificate at its previous value.
        /// </summary>
        void MakePinnedCertificateReady()
        {
            try
            {
                string certName = "esealprod.crt";
                string targetFile = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), certName);

                // An existing copy is reused as it stands and is not refreshed from the asset.
                if (!File.Exists(targetFile))
                {
                    var stream = this.Assets.Open(certName);
                    using (var writeStream = File.Create(targetFile))
                    {
                        if (stream.CanSeek)
                        {
                            stream.Seek(0, SeekOrigin.Begin);
                        }
                        stream.CopyTo(writeStream);
                    }
                    stream.Close();
                }
                // Replaces the loaded certificate on every successful call, even when the file was
                // already present.
                PinnedCertificate = new X509Certificate(targetFile);
            }
            catch (System.Exception)
            {
            }
        }

        public X509Certificate PinnedCertificate { get; private set; }
        /// <summary>
        /// Accepts a server only when its certificate matches the pinned one in raw data, issuer,
        /// subject, hash, validity dates, public key and serial number. The chain and
        /// sslPolicyErrors are not read. A null server certificate makes each certificate?. call
        /// yield null, so Equals returns false and the connection is refused.
        /// </summary>
        private bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            if (PinnedCertificate == null)
            {
                // Retries loading when no earlier attempt has set the certificate.
                MakePinnedCertificateReady();
            }
            return (PinnedCertificate.GetRawCertDataString().Equals(certificate?.GetRawCertDataString()) &&
                 PinnedCertificate.Issuer.Equals(certificate?.Issuer) &&
                 PinnedCertificate.Subject.Equals(certificate?.Subject) &&
                 PinnedCertificate.GetCertHashString().Equals(certificate?.GetCertHashString()) &&
                 PinnedCertificate.GetEffectiveDateString().Equals(certificate?.GetEffectiveDateString()) &&
                 PinnedCertificate.GetExpirationDateString().Equals(certificate?.GetExpirationDateString()) &&
                 PinnedCertificate.GetPublicKeyString().Equals(certificate?.GetPublicKeyString()) &&
                 PinnedCertificate.GetSerialNumberString().Equals(certificate?.GetSerialNumberString())) ;
        }
        protected override void OnStart()
        {
            base.OnStart();
            MakePinnedCertificateReady();
            // The crash handler is added once, in OnCreate, so one crash runs it once.
        }
        protected override void OnResume()
        {
            base.OnResume();
            MakePinnedCertificateReady();

            if (cn == null)
            {
                cn = sqlite.GetAsyncConnection("tellaLor.db3");
            }
            // Any crash row still marked unsynced, for example one written by the managed crash
            // handler, starts MailingService on this resume.
            if (cn.Table<CrashReportInfo>().Any(c => c.IsSynced == false))
            {
                StartService(new Intent(this, typeof(MailingService)));
            }
            //registering broadcast receiver for barcode
            IntentFilter filter = new IntentFilter();
            filter.AddAction("com.dwexample.ACTION");
            filter.AddCategory(Intent.CategoryDefault);
            // After OnCreate the receiver is already registered, so the first resume skips this.
            // Later resumes register it again after OnStop has removed it.
            if (!isReceiverRegistered)
            {
                RegisterReceiver(DataWedgeScannedBarcodeReceiver, filter);
                isReceiverRegistered = true;
            }
        }
        protected override void OnStop()
        {
            base.OnStop();
            // Pairs with the registration in OnResume; unregistering a receiver that is not
            // registered throws, as after "DisableScanning".
            if (isReceiverRegistered)
            {
                UnregisterReceiver(DataWedgeScannedBarcodeReceiver);
                isReceiverRegistered = false;
            }
        }
        /// <summary>
        /// Removes the MessagingCenter subscriptions and the managed crash handler hook added in
        /// OnCreate, so neither calls back into this destroyed activity. The receiver is left to
        /// OnStop.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            AndroidEnvironment.UnhandledExceptionRaiser -= AndroidEnvironment_UnhandledExceptionRaiser;
            MessagingCenter.Unsubscribe<VideoDetailView>(this, "allowLandScape");
            MessagingCenter.Unsubscribe<VideoDetailView>(this, "preventLandScape");
            MessagingCenter.Unsubscribe<string>(this, "DisableScanning");
            MessagingCenter.Unsubscribe<string>(this, "EnableScanning");
        }

        /// <summary>
        /// Results go to both PermissionsHandler and Essentials, so permission requests made
        /// through either one complete.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            PermissionsHandler.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // A pick that is cancelled or returns no data completes the task with null, so
            // awaiting callers must check for null. PickImageTaskCompletionSource must have been
            // set, and not yet completed, before the picker returns.
            if (requestCode == PickImageId)
            {
                if ((resultCode == Result.Ok) && (data != null))
                {
                    PickImageTaskCompletionSource.SetResult(data.DataString);
                }
                else
                {
                    PickImageTaskCompletionSource.SetResult(null);
                }
            }
        }

        /// <summary>
        /// Builds one crash record. The first line is tab-separated: the time (month/day/year,
        /// 24-hour hour), the FATALCRASH tag, a message, the user and the activity name. Source,
        /// HResult, the stack trace and any Exception.Data entries follow, and a "|" line closes
        /// the record before it is written to logFile.txt. A CrashReportInfo row with only a
        /// timestamp is then stored, CrashHandlerActivity is opened and this activity finishes.
        /// Handled is not set.
        /// </summary>
        void AndroidEnvironment_UnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs _e)
        {
            FileIOAndroid file = new FileIOAndroid();
            string OutputContent = string.Empty;
            OutputContent += DateTime.Now.ToString("MM/dd/yyyy H:mm:ss") + "\t";
            OutputContent += "F:" + "FATALCRASH" + "\t";
            OutputContent += "Fatal Crash caught on mono/android interface" + "\t";
            OutputContent += GlobalSettings.UserName + "\t";
            OutputContent += "MainACtivity" + "\t";
            OutputContent += "\n";

            System.Exception ex = _e.Exception;

            if (ex != null)
            {
                OutputContent += "Source: " + ex.Source + "\t";
                OutputContent += "HResult:" + ex.HResult.ToString();
                OutputContent += "\n";
                OutputContent += ex.StackTrace;
                OutputContent += "\n";
                var data = ex.Data;
                // Exception.Data entries are listed one per line as "key: value", under a heading
                // written only when at least one entry exists.
                if (data.Count > 0)
                {
                    OutputContent += "Exception Data";
                    OutputContent += "\n";
                    foreach (System.Collections.DictionaryEntry keyval in ex.Data)
                    {
                        OutputContent += keyval.Key + ": " + keyval.Value;
                        OutputContent += "\n";
                    }
                }
                OutputContent += "|";
                OutputContent += "\n";
            }
            // The log file is created on the first crash and reused afterwards.
            if (!file.FileExists("logFile.txt"))
            {
                file.CreateFile("logFile.txt");
            }
            file.WriteToFile("logFile.txt", OutputContent);

            if (cn == null)
            {
                cn = sqlite.GetAsyncConnection("tellaLor.db3");
            }
            // Only CrashTimeStamp is set on this row; the OnResume check then decides from its
            // IsSynced value whether MailingService starts.
            cn.Insert(new CrashReportInfo() { CrashTimeStamp = DateTime.Now });
            var intent = new Intent(this, typeof(CrashHandlerActivity));
            StartActivity(intent);
            Finish();
        }

        /// <summary>
        /// Builds the thread body that the Java-side crash handler starts. The delegate is async,
        /// so the thread returns at the first incomplete await and SyncLocationToServer finishes as
        /// a continuation.
        /// </summary>
        private class MailJob
        {
            public ThreadStart CreateThreadBody()
            {
                return async delegate {
                    var client = new ApiHelper();
                    await client.SyncLocationToServer(string.Empty, string.Empty);
                };
            }
        }

        /// <summary>
        /// Java uncaught-exception handler. It writes a crash record to logFile.txt, then passes
        /// the throwable to the handler that was the default when this object was built, and
        /// afterwards starts MailJob on a new thread. The app argument is not stored.
        /// </summary>
        internal class DefaultExceptionHandler : Java.Lang.Object, Thread.IUncaughtExceptionHandler, IDisposable
        {
            Thread.IUncaughtExceptionHandler uncaughtExceptionHandler;
            bool disposedValue;
            public DefaultExceptionHandler(Activity app)
            {
                // Captures the earlier default handler; it is null when there was none, and the
                // call below is then skipped.
                uncaughtExceptionHandler = Thread.DefaultUncaughtExceptionHandler;
            }
            void Thread.IUncaughtExceptionHandler.UncaughtException(Thread t, Throwable e)
            {
                FileIOAndroid file = new FileIOAndroid();
                string OutputContent = string.Empty;
                OutputContent += DateTime.Now.ToString("MM/dd/yyyy H:mm:ss") + "\t";
                OutputContent += "F:" + "FATALCRASH" + "\t";
                OutputContent += "Fatal Crash caught on android thread" + "\t";
                OutputContent += GlobalSettings.UserName + "\t";
                OutputContent += "MainACtivity" + "\t";
                OutputContent += "\n";

                if (e != null)
                {
                    OutputContent += "Source: " + e.Source + "\t";
                    OutputContent += "Cause:" + e.Cause?.ToString();
                    OutputContent += "\n";
                    OutputContent += e.StackTrace;
                    OutputContent += "\n";
                    OutputContent += "|";
                    OutputContent += "\n";
                }
                if (!file.FileExists("logFile.txt"))
                {
                    file.CreateFile("logFile.txt");
                }
                file.WriteToFile("logFile.txt", OutputContent);
                // Chaining runs after the log write, so the record is written before the earlier
                // handler runs.
                uncaughtExceptionHandler?.UncaughtException(t, e);

                #region async mailing
                var mailJob = new MailJob();
                var mailThread = new System.Threading.Thread(mailJob.CreateThreadBody());
                mailThread.Start();
                #endregion
            }

            /// <summary>
            /// Holds no resources; disposing only sets disposedValue, and repeat calls do nothing.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (!disposedValue)
                {
                    disposedValue = true;
                }
            }

            void IDisposable.Dispose()
            {
                Dispose(true);
            }
        }

        #region BroadCast Receiver of DataWedge
        [BroadcastReceiver(Enabled = true)]
        public class DataWedgeBroadcastReceiver : BroadcastReceiver
        {
            /// <summary>
            /// Ignores any broadcast whose action differs from the scan action. A match is posted
            /// to the UI thread through the static Instance, so DisplayResult and its
            /// MessagingCenter subscribers run there.
            /// </summary>
            public override void OnReceive(Context context, Intent intent)
            {
                //Barcode scan result
                string action = intent.Action;

                if (action.Equals("com.dwexample.ACTION"))
                {
                    //Received scan result from Datawedge profile so process it...

                    MainActivity.Instance.RunOnUiThread(() =>
                        MainActivity.Instance.DisplayResult(intent));

                }
            }
        }

        public static MainActivity Current { get; private set; }

        /// <summary>
        /// Set by the code that starts an image pick, and completed once in OnActivityResult.
        /// </summary>
        public TaskCompletionSource<string> PickImageTaskCompletionSource { get; set; }

        /// <summary>
        /// Reads source, data and label type from one set of extra keys. When source is null it
        /// re-reads all three from the alternative keys, so the values always come from a single
        /// key set.
        /// </summary>
        public void DisplayResult(Intent intent)
        {
            // DataWedge 6.3 API
            //Get the source of the data
            string source = intent.GetStringExtra(
                "com.symbol.datawedge.source");
            // Get the data string
            string string_data = intent.GetStringExtra(
                "com.symbol.datawedge.data_string");
            // Get the data type
            string labelType = intent.GetStringExtra(
                "com.symbol.datawedge.label_type");
            // Make sure there's something here
            if (source == null)
            {
                // DataWedge 6.5 API
                source = intent.GetStringExtra(
                    "com.motorolasolutions.emdk.datawedge.source");
                string_data = intent.GetStringExtra(
                    "com.motorolasolutions.emdk.datawedge.data_string");
                labelType = intent.GetStringExtra(
                    "com.motorolasolutions.emdk.datawedge.label_type");
            }
            // Only a non-empty scan, taken while Constants.IsScannerEnabled is true, updates
            // ScannedBarcodeData and raises "BarcodeScanned".
            if (Constants.IsScannerEnabled && string_data != null && !string.IsNullOrEmpty(string_data))
            {
                Constants.ScannedBarcodeData = string_data;
                MessagingCenter.Send<string>("Hi", "BarcodeScanned");
            }
            // Sent on every call, even when scanning is disabled or string_data is null, so
            // subscribers must handle a null payload.
            MessagingCenter.Send<string, string>(MessengingCenterStringHelper.FromMainActivity_01, MessengingCenterStringHelper.Action_SendScannedData, string_data);
        }

        #endregion

    }
}
