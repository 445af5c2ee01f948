/*
 * Shows an error screen built from a layout resource, whose restart button closes it and
 * relaunches the splash activity as the root of a fresh task.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace tellaLor.Droid
{
    [Activity(Label = "sybeVan Crash Handler")]
    public class CrashHandlerActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Window.RequestFeature(WindowFeatures.NoTitle);
            // Put the view from the layout resource we created earlier.
            SetContentView(Resource.Layout.ExceptionHandler);
            Button restart = FindViewById<Button>(Resource.Id.restart);
            restart.Click += Restart_Click;
        }

        void Restart_Click(object sender, EventArgs e)
        {
            this.Finish();
            var ui = new Intent(this, typeof(SplashActivity));
            // NewTask with ClearTask removes every activity already in the task before the splash
            // screen starts, so Back cannot return to the screens open before.
            ui.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            this.StartActivity(ui);
        }
    }
}
