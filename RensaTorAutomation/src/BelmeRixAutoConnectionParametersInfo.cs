/*
 * Bundles the interval, event length, latency, timeout, filter policy, address type and scan
 * settings used to start a connection, all fixed once constructed. No range or ordering check is
 * made, so a minimum larger than its maximum is stored exactly as passed.
 */
using System;

namespace RensaTor.Automation
{
    [Serializable]
    public class BelmeRixAutoConnectionParametersInfo : MarshalByRefObject
    {
        public ushort MinimumConnectionInterval { get; private set; }
        public ushort MaximumConnectionInterval { get; private set; }
        public ushort SlaveLatency { get; private set; }
        public ushort ConnectionSupervisionTimeout { get; private set; }
        public BelmeRixAutoConnectionInitiatorFilterPolicy ConnectionInitiatorFilterPolicy { get; private set; }
        public BelmeRixAutoOwnBdAddrType ConnectionInitiatorBdAddrType { get; private set; }
        public ushort MinimumCeLength { get; private set; }
        public ushort MaximumCeLength { get; private set; }
        public ushort ConnectionScanInterval { get; private set; }
        public ushort ConnectionScanWindow { get; private set; }
        /// <summary>
        /// The parameter order differs from the property order: both CE lengths come right after
        /// the intervals, before the filter policy, own address type, latency and timeout. Also,
        /// connectionOwnBdAddrType fills ConnectionInitiatorBdAddrType, so positional callers must
        /// follow this signature.
        /// </summary>
        public BelmeRixAutoConnectionParametersInfo(ushort minConnectionInterval, ushort maxConnectionInterval, ushort minCeLength, ushort maxCeLength, BelmeRixAutoConnectionInitiatorFilterPolicy connectionInitiatorFilterPolicy, BelmeRixAutoOwnBdAddrType connectionOwnBdAddrType, ushort slaveLatency, ushort connectionSuperVisionTimeout, ushort connectionScanInterval, ushort connectionScanWindow)
        {
            this.MinimumConnectionInterval = minConnectionInterval;
            this.MaximumConnectionInterval = maxConnectionInterval;
            this.MinimumCeLength = minCeLength;
            this.MaximumCeLength = maxCeLength;
            this.ConnectionInitiatorFilterPolicy = connectionInitiatorFilterPolicy;
            this.ConnectionInitiatorBdAddrType = connectionOwnBdAddrType;
            this.SlaveLatency = slaveLatency;
            this.ConnectionSupervisionTimeout = connectionSuperVisionTimeout;
            this.ConnectionScanInterval = connectionScanInterval;
            this.ConnectionScanWindow = connectionScanWindow;
        }
    }
}
