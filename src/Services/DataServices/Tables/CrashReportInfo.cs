/*
 * SQLite-net row that records a crash time, an IsSynced flag and an auto-incremented Id.
 */
using System;
using SQLite;

namespace tellaLor.Services.DataServices.Tables
{
    public class CrashReportInfo
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public DateTime CrashTimeStamp { get; set; }
        public bool IsSynced { get; set; }
    }
}
