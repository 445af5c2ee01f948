namespace tellaLor.Helpers
{
    public static class Constants
    {
        /// <summary>Whether scans reach the app's pages; on from the start, when the scan receiver is registered.</summary>
        public static bool IsScannerEnabled { get; set; } = true;

        /// <summary>The last barcode scanned, announced by "BarcodeScanned".</summary>
        public static string ScannedBarcodeData { get; set; }
    }
}
