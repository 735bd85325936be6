/*
 * Holds four UInt16 connection parameters, the minimum and maximum interval, slave latency and
 * supervision timeout, each set once through the constructor.
 */
using System;

namespace RensaTor.Automation
{
    [Serializable]
    public class BelmeRixAutoUpdateConnectionParamsInfo : MarshalByRefObject
    {
        public UInt16 ConnectionIntervalMin { get; private set; }

        public UInt16 ConnectionIntervalMax { get; private set; }

        public UInt16 SlaveLatency { get; private set; }

        public UInt16 SupervisionTimeout { get; private set; }

        /// <summary>
        /// Values are stored as passed; nothing here checks that the minimum is at most the
        /// maximum.
        /// </summary>
        public BelmeRixAutoUpdateConnectionParamsInfo(UInt16 connectionIntervalMin, UInt16 connectionIntervalMax, 
            UInt16 slaveLatency, UInt16 supervisionTimeout)
        {
            this.ConnectionIntervalMin = connectionIntervalMin;
            this.ConnectionIntervalMax = connectionIntervalMax;
            this.SlaveLatency = slaveLatency;
            this.SupervisionTimeout = supervisionTimeout;
        }
    }
}
