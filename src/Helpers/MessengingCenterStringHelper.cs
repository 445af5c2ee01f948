/*
 * Message names for MessagingCenter; Program subscribes to Action_SendScannedData to print scans.
 */
namespace tellaLor.Helpers
{
    public static class MessengingCenterStringHelper
    {
        public const string FromMainActivity_01 = "FromMainActivity_01";
        public const string Action_SendScannedData = "Action_SendScannedData";
    }
}
