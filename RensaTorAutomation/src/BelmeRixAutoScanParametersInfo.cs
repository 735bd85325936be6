/*
 * Bundles the type, timing, own address type, filter policy, discovery procedure, timeout and
 * duplicate filtering for a scan, fixed once constructed. No check ties the window to the interval
 * or bounds the timeout, so values are stored exactly as passed.
 */
using System;

namespace RensaTor.Automation
{
    [Serializable]
    public class BelmeRixAutoScanParametersInfo : MarshalByRefObject
    {
        public BelmeRixAutoScanType ScanType { get; private set; }
        public ushort ScanInterval { get; private set; }
        public ushort ScanWindow { get; private set; }
        public BelmeRixAutoOwnBdAddrType ScanOwnBdAddrType { get; private set; }
        public BelmeRixAutoScanInitiatorFilterPolicy ScanInitiatorFilterPolicy { get; private set; }
        public BelmeRixAutoDiscoveryType ScanProcedureType { get; private set; }
        public ushort ScanTimeout { get; private set; }
        public BelmeRixAutoScanDuplicateFilterPolicy ScanDuplicateFilterPolicy { get; private set; }
        /// <summary>
        /// scanFilterPolicy fills ScanInitiatorFilterPolicy and scanProcedureType fills
        /// ScanProcedureType, whose type is a discovery type; otherwise the arguments follow the
        /// property order.
        /// </summary>
        public BelmeRixAutoScanParametersInfo(BelmeRixAutoScanType scanType, ushort scanInterval, ushort scanWindow, BelmeRixAutoOwnBdAddrType scanOwnBdAddrType, BelmeRixAutoScanInitiatorFilterPolicy scanFilterPolicy, BelmeRixAutoDiscoveryType scanProcedureType, ushort scanTimeout, BelmeRixAutoScanDuplicateFilterPolicy scanDuplicateFilterPolicy)
        {
            this.ScanType = scanType;
            this.ScanInterval = scanInterval;
            this.ScanWindow = scanWindow;
            this.ScanOwnBdAddrType = scanOwnBdAddrType;
            this.ScanInitiatorFilterPolicy = scanFilterPolicy;
            this.ScanProcedureType = scanProcedureType;
            this.ScanTimeout = scanTimeout;
            this.ScanDuplicateFilterPolicy = scanDuplicateFilterPolicy;
        }
    }
}
