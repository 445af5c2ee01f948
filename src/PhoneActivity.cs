/*
 * A second Forms host activity. It hooks managed crash logging and the VideoDetailView landscape
 * toggle, registers the file, orientation and speech services, and loads App unless the device is
 * rooted. Unlike MainActivity, it opens no database, installs no certificate check and registers
 * no barcode receiver. Its crash handler only writes logFile.txt. Permission results also reach
 * PermissionsImplementation, and PermissionsHandler runs on a separate Java thread.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using tellaLor.Droid.DependencyServices;
using tellaLor.Interfaces;
using Plugin.CurrentActivity;
using Plugin.Permissions;
using static Android.Views.View;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms.Android;
using tellaLor.Views.AppOverView;

namespace tellaLor.Droid
{
    [Activity(Icon = "@drawable/ClientImage",ScreenOrientation = ScreenOrientation.Portrait, Label = "PhoneActivity", Theme = "@style/MainTheme", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]

    public class PhoneActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        /// <summary>
        /// Same value as MainActivity.PickImageId. Request codes are matched per activity, so the
        /// two do not collide.
        /// </summary>
        public static readonly int PickImageId = 1000;

        /// <summary>
        /// Set in OnCreate, so it refers to the most recently created PhoneActivity.
        /// </summary>
        public static PhoneActivity Current { get; private set; }

        public TaskCompletionSource<string> PickImageTaskCompletionSource { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            //for unhandled exceptions in monoandroid
            AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironment_UnhandledExceptionRaiser;
            //For Locking Next Page in LandScape Mode
            MessagingCenter.Subscribe<VideoDetailView>(this, "allowLandScape", (sender) => { RequestedOrientation = ScreenOrientation.Landscape; });
            MessagingCenter.Subscribe<VideoDetailView>(this, "preventLandScape", (sender) => { RequestedOrientation = ScreenOrientation.Portrait; });
            Current = this;
            // Layout resources must be set before base.OnCreate reads them.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;
            base.OnCreate(bundle);
            Forms.SetFlags(new string[] { "UseLegacyRenderers" });
            FileIOAndroid.Init(this);
            DependencyService.Register<IFileIO, FileIOAndroid>();
            DependencyService.Register<IOrientationChange_Droid, OrientationChange_Droids>();
            DependencyService.Register<ITextToSpeech, TextToSpeechImplementation>();
            Xamarin.Essentials.Platform.Init(this, bundle);
            // Lets plugins that need the foreground activity find this one.
            CrossCurrentActivity.Current.Init(this, bundle);
            FFImageLoading.Forms.Platform.CachedImageRenderer.Init(enableFastRenderer: true);

            // Popup and Forms are initialised only on a non-rooted device. A rooted device gets a
            // toast, and FinishAffinity closes this task's activities.
            if (!RootUtil.IsDeviceRooted())
            {

                Rg.Plugins.Popup.Popup.Init(this);
                Forms.Init(this, bundle);
                LoadApplication(new App());
            }
            else
            {
                Toast.MakeText(this.ApplicationContext, "Not supported on Rooted Devices", ToastLength.Long).Show();
                FinishAffinity();
            }
        }

        /// <summary>
        /// Writes the same record format as MainActivity's managed handler, tagged PhoneActivity.
        /// It writes the log only: no database row, no crash activity, no Finish, and Handled is
        /// not set.
        /// </summary>
        void AndroidEnvironment_UnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs _e)
        {
            FileIOAndroid file = new FileIOAndroid();
            string OutputContent = string.Empty;
            OutputContent += DateTime.Now.ToString("MM/dd/yyyy H:mm:ss") + "\t";
            OutputContent += "F:" + "FATALCRASH" + "\t";
            OutputContent += "Fatal Crash caught on android thread" + "\t";
            OutputContent += GlobalSettings.UserName + "\t";
            OutputContent += "PhoneActivity" + "\t";
            OutputContent += "\n";

            var ex = _e.Exception;

            if (ex != null)
            {
                OutputContent += "Source: " + ex.Source + "\t";
                OutputContent += "HResult:" + ex.HResult.ToString();
                OutputContent += "\n";
                OutputContent += ex.StackTrace;
                OutputContent += "\n";
                var data = ex.Data;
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
            if (!file.FileExists("logFile.txt"))
            {
                file.CreateFile("logFile.txt");
            }
            file.WriteToFile("logFile.txt", OutputContent);
        }
        /// <summary>
        /// PermissionsImplementation and Essentials are notified on the calling thread.
        /// PermissionsHandler runs on a new Java thread, so its work may finish after this method
        /// returns and off the UI thread.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            var t = new Java.Lang.Thread(() =>
            {
                PermissionsHandler.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            });
            t.Start();

            //Essentials
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // A cancel or missing data completes the pending task with null. The task source must
            // be set and not yet completed before the picker returns.
            if (requestCode == PickImageId)
            {
                if ((resultCode == Result.Ok) && (data != null))
                {
                    // Set the filename as the completion of the Task
                    PickImageTaskCompletionSource.SetResult(data.DataString);
                }
                else
                {
                    PickImageTaskCompletionSource.SetResult(null);
                }
            }
        }

        /// <summary>
        /// OnStart, OnResume and OnStop only call the base class; this activity has no receiver or
        /// certificate to manage.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
        }
        protected override void OnResume()
        {
            base.OnResume();
        }
        protected override void OnStop()
        {
            base.OnStop();
        }
        /// <summary>
        /// Removes the crash hook and landscape subscriptions added in OnCreate, so they no longer
        /// target this activity.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            AndroidEnvironment.UnhandledExceptionRaiser -= AndroidEnvironment_UnhandledExceptionRaiser;
            MessagingCenter.Unsubscribe<VideoDetailView>(this, "allowLandScape");
            MessagingCenter.Unsubscribe<VideoDetailView>(this, "preventLandScape");
        }
    }

}
