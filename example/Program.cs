// The host's part: the device and its user. It gives the app a data folder (a fresh one, or --data DIR),
// sets the device (a Zebra scanner; --phone, --rooted), launches the app as the launcher does, then
// plays DataWedge for each further argument, and prints what the app answers.
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using tellaLor.Helpers;
using Xamarin.Forms;

var rest = args.ToList();
var phone = rest.Remove("--phone");
var rooted = rest.Remove("--rooted");
var dataFolder = Directory.CreateTempSubdirectory("tellaLor-").FullName;
var at = rest.IndexOf("--data");
if (at >= 0)
{
    dataFolder = Directory.CreateDirectory(rest[at + 1]).FullName;
    rest.RemoveRange(at, 2);
}

Build.Manufacturer = phone ? "Google" : "Zebra Technologies";
Build.Tags = rooted ? "test-keys" : "release-keys";
Settings.Secure.Values[Settings.Secure.AndroidId] = "example-device";
Console.WriteLine("Data folder: " + dataFolder);
Launcher.Start(typeof(tellaLor.App).Assembly, dataFolder);
foreach (var activity in Launcher.Activities)
    Console.WriteLine(activity.GetType().Name + (activity.IsFinishing ? ": finished" : ": running"));
Console.WriteLine("Forms app loaded: " + (Xamarin.Forms.Application.Current != null));

MessagingCenter.Subscribe<string, string>("host", MessengingCenterStringHelper.Action_SendScannedData,
    (sender, data) => Console.WriteLine("Scanned: " + data));
foreach (var barcode in rest)
{
    Android.App.Application.Context.SendBroadcast(new Intent("com.dwexample.ACTION")
        .PutExtra("com.symbol.datawedge.source", "scanner")
        .PutExtra("com.symbol.datawedge.data_string", barcode)
        .PutExtra("com.symbol.datawedge.label_type", "LABEL-TYPE-EAN13"));
}
