/*
 * Holds one row of app settings. SQLite-net maps each public property to a column of the same
 * name. ApiHelper reads only RestUrl, from the first row; when the table is empty, First throws
 * and the sync answers false. Renaming a property renames its column, so values stored under the
 * old name are no longer read.
 */
using SQLite;

namespace tellaLor.Services.DataServices.Tables
{
    /// <summary>The app's settings: one row, seeded on first start.</summary>
    public class SettingsTable
    {
        /// <summary>
        /// SQLite-net leaves Sno out of inserts and then sets it to the new row's id, so any value
        /// set before Insert is ignored.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Sno { get; set; }
        public bool isSyncEnabled { get; set; }
        public int IsWCF { get; set; }
        public int DBMode { get; set; }
        /// <summary>
        /// ApiHelper appends "SyncLocation" to this value directly, so it must end with the path
        /// separator: a value ending in "api/" gives ".../api/SyncLocation". A null value leaves
        /// only the relative "SyncLocation". HttpClient without a base address rejects that, and
        /// the sync answers false.
        /// </summary>
        public string RestUrl { get; set; }
        public bool IsProduction { get; set; }
        public bool IsBypassDeliveryValidation { get; set; }
        public string sybeVanLength { get; set; }
        public string LookUpLevel { get; set; }
        public string TpCount { get; set; }
        public string LookUpRange { get; set; }
        public string ThresholdCount { get; set; }
        public string UpdatedDate { get; set; }
        public bool IsWithErp { get; set; }
        public bool Audio { get; set; }
        public bool Vibration { get; set; }
        public int VibrateLength { get; set; }
        public int SyncTimer { get; set; }
        public string IPAddress { get; set; }
        public string ReceiverPortNo { get; set; }
        public string SenderPortNo { get; set; }
        public string EndPointAddress { get; set; }
        public string ConnectionString { get; set; }
        public int ERPtype { get; set; }
        public string ToDate { get; set; }
        public bool LoadAccessories { get; set; }
        public bool ExcludePrimary { get; set; }
        public bool IsSyncTime { get; set; }
        public bool FinalQC { get; set; }
        public bool ConfirmedStock { get; set; }
        public bool ReceiveWithDelivery { get; set; }
        public string IOTsQueueLimit { get; set; }
        public bool IsAutoSecondary { get; set; }
        public bool IsAutoSync { get; set; }
        public string STOWith { get; set; }
        public string APIParamsMode { get; set; }
        public string APIPlatform { get; set; }
        public bool IsOfflinePO { get; set; }
        public int POLength { get; set; }
        public int IBDNumberLength { get; set; }
        public string ZebraPrinterIP { get; set; }
        public string ZebraPrinterPort { get; set; }
        public int ZebraPrinterDelay { get; set; }
        public string ZebraPrinterLanguage { get; set; }
        public int EANNumberLength { get; set; }
        public bool PinCertificate { get; set; }
        public int SourceBinLength { get; set; }
        public int MaterialCodeLength { get; set; }
        public int DelivaryNoLength { get; set; }
        public string NonQRGroupID { get; set; }
        public bool OnlineLookup { get; set; }
        public bool LoadTPs { get; set; }
        public bool EnableLogging { get; set; }
        public bool ChildsInRetry { get; set; }
        public bool IsGZip { get; set; }
        public int PhysInvSyncCount { get; set; }
        public bool EnableBatchValidation { get; set; }
    }
}
