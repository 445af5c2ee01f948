using System.IO;
using System.Linq;
using Android.OS;

namespace tellaLor.Droid
{
    public static class RootUtil
    {
        static readonly string[] SuPaths =
        {
            "/system/app/Superuser.apk", "/system/bin/su", "/system/xbin/su", "/system/sd/xbin/su",
            "/system/bin/failsafe/su", "/data/local/su", "/data/local/bin/su", "/data/local/xbin/su", "/su/bin/su"
        };

        /// <summary>Rooted: built with test keys, or a su binary in one of the usual system folders.</summary>
        public static bool IsDeviceRooted()
        {
            return (Build.Tags != null && Build.Tags.Contains("test-keys")) || SuPaths.Any(File.Exists);
        }
    }
}
