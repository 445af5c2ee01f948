using Android.App;
using Android.Provider;
using tellaLor.Interfaces;

namespace tellaLor.Droid.DependencyServices
{
    public class DeviceInfoService_Droid : IDevice
    {
        /// <summary>The device's Android id, the same for this app on this device across starts.</summary>
        public string GetIdentifier()
        {
            return Settings.Secure.GetString(Application.Context.ContentResolver, Settings.Secure.AndroidId);
        }
    }
}
