/*
 * Sends DataWedge-style broadcasts to a started MainActivity and checks what reaches the app: the
 * static ScannedBarcodeData, the BarcodeScanned message and the data sent on
 * Action_SendScannedData. Counting each delivery lets the tests tell a scan that was stored and
 * announced from one that was only passed on.
 */
using System.Collections.Generic;
using tellaLor.Droid;
using tellaLor.Helpers;
using Xamarin.Forms;
using Xunit;

namespace tellaLor.Tests
{
    public class ScanTests
    {
        readonly List<string> sent = new List<string>();
        int announced;

        public ScanTests()
        {
            Host.Start();
            Constants.ScannedBarcodeData = null;
            MessagingCenter.Subscribe<string>(this, "BarcodeScanned", _ => announced++);
            MessagingCenter.Subscribe<string, string>(this, MessengingCenterStringHelper.Action_SendScannedData, (_, data) => sent.Add(data));
        }

        [Fact]
        public void ScanReachesTheApp()
        {
            Host.Scan("4006381333931");
            Assert.Equal("4006381333931", Constants.ScannedBarcodeData);
            Host.Scan("9780201379624");

            Assert.Equal("9780201379624", Constants.ScannedBarcodeData);
            Assert.Equal(2, announced);
            Assert.Equal(new[] { "4006381333931", "9780201379624" }, sent);
        }

        [Fact]
        public void OlderExtrasEmptyDataAndDisabledScanner()
        {
            Host.Scan("111", "com.motorolasolutions.emdk.datawedge");
            Host.Scan("");
            Constants.IsScannerEnabled = false;
            try
            {
                Host.Scan("222");
            }
            finally
            {
                Constants.IsScannerEnabled = true;
            }

            Assert.Equal("111", Constants.ScannedBarcodeData);
            Assert.Equal(1, announced);
            // Every scan is expected to be passed on, but only the one with the older extras
            // prefix is stored and announced; empty data and a disabled scanner leave
            // ScannedBarcodeData alone.
            Assert.Equal(new[] { "111", "", "222" }, sent);
        }

        [Fact]
        public void ScansStopAndComeBack()
        {
            MessagingCenter.Send("Hi", "DisableScanning");
            Host.Scan("1");
            Assert.Null(Constants.ScannedBarcodeData);
            MessagingCenter.Send("Hi", "EnableScanning");
            Host.Scan("2");
            Assert.Equal("2", Constants.ScannedBarcodeData);

            // While MainActivity is stopped scans must be ignored; after the restart they arrive
            // again.
            MainActivity.Instance.PerformStop();
            Host.Scan("3");
            Assert.Equal("2", Constants.ScannedBarcodeData);
            MainActivity.Instance.PerformRestart();
            Host.Scan("4");
            Assert.Equal("4", Constants.ScannedBarcodeData);

            // Stopping while scanning is already disabled must not finish the activity.
            MessagingCenter.Send("Hi", "DisableScanning");
            MainActivity.Instance.PerformStop();
            Assert.False(MainActivity.Instance.IsFinishing);
        }
    }
}
