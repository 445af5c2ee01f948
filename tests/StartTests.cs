/*
 * Checks a first start and a second start on the same folder: the settings row is seeded with
 * defaults only when none exists, a device whose Build.Tags include test-keys is refused on either
 * kind of device, and certificate pinning follows the stored PinCertificate flag. The pinning test
 * calls the installed validation callback directly with the shipped esealprod.crt, another
 * self-signed certificate and null.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Android.App;
using tellaLor.Droid;
using tellaLor.Droid.DependencyServices;
using tellaLor.Interfaces;
using tellaLor.Services.DataServices.Tables;
using Xamarin.Forms;
using Xunit;

namespace tellaLor.Tests
{
    public class StartTests
    {
        [Fact]
        public void ScannerStartSeedsTheSettingsOnceAndLoadsTheApp()
        {
            var folder = Host.Start();

            Assert.True(Assert.IsType<SplashActivity>(Launcher.Activities[0]).IsFinishing);
            Assert.False(Assert.IsType<MainActivity>(Host.Current).IsFinishing);
            Assert.IsType<App>(Xamarin.Forms.Application.Current);
            Assert.IsType<FileIOAndroid>(DependencyService.Get<IFileIO>());
            Assert.NotNull(ServicePointManager.ServerCertificateValidationCallback);
            using (var db = Host.Db(folder))
            {
                Assert.Empty(db.Table<UserTable>().ToList());
                Assert.Empty(db.Table<CrashReportInfo>().ToList());
                var settings = Assert.Single(db.Table<SettingsTable>().ToList());
                Assert.Equal(("https://service.example/scoapi/", "50", true), (settings.RestUrl, settings.TpCount, settings.PinCertificate));
                // Changing TpCount from the default 50 to 70 and starting again on the same folder
                // shows that seeding leaves an existing row as it is.
                settings.TpCount = "70";
                db.Update(settings);
            }

            Host.Start(folder: folder);

            using (var db = Host.Db(folder))
                Assert.Equal("70", Assert.Single(db.Table<SettingsTable>().ToList()).TpCount);
        }

        [Theory]
        [InlineData("Zebra Technologies")]
        [InlineData("Google")]
        public void RootedDeviceIsRefused(string manufacturer)
        {
            var output = new StringWriter();
            var console = Console.Out;
            // The toast is checked in console output, so Console.Out is redirected for the start
            // and put back in finally even if it throws.
            Console.SetOut(output);
            try
            {
                Host.Start(manufacturer, "release-keys test-keys");
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Contains("Toast: Not supported on Rooted Devices", output.ToString());
            Assert.All(Launcher.Activities, activity => Assert.True(activity.IsFinishing));
            Assert.Null(Xamarin.Forms.Application.Current);
        }

        [Fact]
        public void OnlyTheBundledCertificateIsAccepted()
        {
            var folder = Host.Start();
            var bundled = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Assets", "esealprod.crt"));
            // The start must copy the bundled file byte for byte into the data folder.
            Assert.Equal(bundled, File.ReadAllBytes(Path.Combine(folder, "esealprod.crt")));
            var validate = ServicePointManager.ServerCertificateValidationCallback;
            var now = DateTimeOffset.Now;
            using var other = new CertificateRequest("CN=esealprod placeholder", RSA.Create(2048), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
                .CreateSelfSigned(now, now.AddDays(1));

            // Each call passes SslPolicyErrors.None, so only the certificate decides: the bundled
            // one passes, the other and null fail.
            Assert.True(validate(null, X509CertificateLoader.LoadCertificate(bundled), null, SslPolicyErrors.None));
            Assert.False(validate(null, other, null, SslPolicyErrors.None));
            Assert.False(validate(null, null, null, SslPolicyErrors.None));
        }

        [Fact]
        public void NoPinningWhenTheStoredRowTurnsItOff()
        {
            var folder = Host.Start();
            using (var db = Host.Db(folder))
                db.Execute("UPDATE SettingsTable SET PinCertificate = ?", false);

            // The second start reads the changed row, so the callback is expected to be left null.
            Host.Start(folder: folder);

            Assert.Null(ServicePointManager.ServerCertificateValidationCallback);
        }
    }
}
