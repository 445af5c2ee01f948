/*
 * Starts the app as on a non-Zebra device and checks PhoneActivity: the Forms app loads, scan
 * broadcasts change nothing, and a crash is only logged, with no database and no crash screen. The
 * theories run the image-pick result and the video page's orientation on both kinds of device.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using tellaLor.Droid;
using tellaLor.Helpers;
using tellaLor.Views.AppOverView;
using Xunit;

namespace tellaLor.Tests
{
    public class PhoneTests
    {
        [Fact]
        public void PhoneStartLoadsTheAppWithoutTheScannerAndOnlyLogsCrashes()
        {
            var folder = Host.Start("Google");
            var phone = Assert.IsType<PhoneActivity>(Host.Current);
            Assert.IsType<App>(Xamarin.Forms.Application.Current);
            // Clearing the static first means a non-null value after the scan could only come from
            // that broadcast.
            Constants.ScannedBarcodeData = null;
            Host.Scan("4006381333931");
            Assert.Null(Constants.ScannedBarcodeData);

            phone.RunOnUiThread(() => throw new InvalidOperationException());

            Assert.Contains("\tPhoneActivity\t", Host.Log(folder));
            Assert.False(File.Exists(Path.Combine(folder, "tellaLor.db3")));
            Assert.Same(phone, Launcher.Activities.Single(activity => !activity.IsFinishing));
        }

        [Theory]
        [InlineData("Zebra Technologies")]
        [InlineData("Google")]
        public void PickedImageCompletesThePick(string manufacturer)
        {
            Host.Start(manufacturer);
            // dynamic reaches PickImageTaskCompletionSource on whichever activity the manufacturer
            // started, MainActivity or PhoneActivity.
            dynamic activity = Host.Current;
            var picked = new TaskCompletionSource<string>();
            var cancelled = new TaskCompletionSource<string>();

            activity.PickImageTaskCompletionSource = picked;
            // Request code 1000 with Ok should complete the current source with the intent's data;
            // Canceled with no intent should complete it with null.
            Host.Current.DispatchActivityResult(1000, Result.Ok, new Intent("android.intent.action.PICK") { DataString = "content://media/external/images/1" });
            activity.PickImageTaskCompletionSource = cancelled;
            Host.Current.DispatchActivityResult(1000, Result.Canceled, null);

            Assert.Equal("content://media/external/images/1", picked.Task.Result);
            Assert.Null(cancelled.Task.Result);
        }

        [Theory]
        [InlineData("Zebra Technologies")]
        [InlineData("Google")]
        public void VideoPageShowsInLandscape(string manufacturer)
        {
            Host.Start(manufacturer);
            var page = new VideoDetailView();

            page.SendAppearing();
            Assert.Equal(ScreenOrientation.Landscape, Host.Current.RequestedOrientation);
            page.SendDisappearing();
            Assert.Equal(ScreenOrientation.Portrait, Host.Current.RequestedOrientation);
        }
    }
}
