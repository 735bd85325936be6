/*
 * Accumulates scan records in a list. The parameterless constructor starts with an empty list, and
 * a supplied list is used directly, not copied. AddScanRecord appends records and skips null.
 */
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using System.Collections.Generic;

namespace RensaTor.DongleCommunicator.API
{
    public class CyScanResult
    {
        #region properties
        public List<CyScanRecord> ScanRecords { get; private set; }
        #endregion properties

        #region constructors
        internal CyScanResult() :
            this(null)
        { }

        internal CyScanResult(List<CyScanRecord> scanRecords)
        {
            // A null list is replaced with a new one, so AddScanRecord can always append without
            // its own null check.
            ScanRecords = scanRecords ?? new List<CyScanRecord>();
        }
        #endregion constructors

        #region methods
        internal void AddScanRecord(CyScanRecord record)
        {
            // Ignore null records
            if (record == null)
                return;

            ScanRecords.Add(record);
        }
        #endregion methods
    }
}
