using System;
using Android.App;
using Android.Content;
using Android.OS;

namespace tellaLor.Droid
{
    [Activity(Label = "sybeVan", MainLauncher = true, Icon = "@drawable/LOGO", Theme = "@style/MainTheme")]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // DataWedge, and so the scanner, is on Zebra devices only; any other device gets the phone app.
            var next = Build.Manufacturer.Contains("Zebra", StringComparison.OrdinalIgnoreCase) ? typeof(MainActivity) : typeof(PhoneActivity);
            StartActivity(new Intent(this, next));
            Finish();
        }
    }
}
