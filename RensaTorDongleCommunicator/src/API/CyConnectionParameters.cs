using System;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// This class provides the connection parameters.
    /// </summary>
    public class CyConnectionParameters
    {
        /// <summary>
        /// Gets the minimum value of the connection interval.
        /// </summary>
        /// <value>
        /// Connection Interval Minimum = Minimum Value * 1.25 ms
        /// Time Range: 7.5 ms to 4 secs
        /// Minimum Value Range: 0x0006 to 0x0c80.
        /// </value>
        public ushort ConnectionIntervalMinimum { get; private set; }

        /// <summary>
        /// Gets the maximum connection interval.
        /// </summary>
        /// <value>
        /// Connectioni Interval Maximum = Maximum Value * 1.25 ms
        /// Time Range : 7.5 ms to 4 secs
        /// Maximum Value Range : 0x0006 to 0x0c80.
        /// </value>
        public ushort ConnectionIntervalMaximum { get; private set; }

        /// <summary>
        /// Gets the slave latency.
        /// </summary>
        /// <value>
        /// Number of LL Connection events that can be skipped by slave.
        /// Value Range : 0x0000 to 0x01f3.
        /// </value>
        public ushort SlaveLatency { get; private set; }

        /// <summary>
        /// Gets the supervision timeout.
        /// </summary>
        /// <value>
        /// Range : 0x000A to 0x0c80 (100ms to 32 secs).
        /// </value>
        public ushort SupervisionTimeout { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <code>CyConnectionParameters</code> class.
        /// </summary>
        /// <param name="connectionIntervalMin">Minimum connection interval.</param>
        /// <param name="connectionIntervalMax">Maximum connection interval.</param>
        /// <param name="slaveLatency">Slave latency.</param>
        /// <param name="supervisionTimeout">Supervision timeout.</param>
        public CyConnectionParameters(UInt16 connectionIntervalMin, UInt16 connectionIntervalMax,
                                        UInt16 slaveLatency, UInt16 supervisionTimeout)
        {
            // Values are stored in 1.25 ms units, not milliseconds: 0x0006 is 6 * 1.25 = 7.5 ms
            // and 0x0c80 is 3200 * 1.25 = 4000 ms.
            ConnectionIntervalMinimum = connectionIntervalMin;
            ConnectionIntervalMaximum = connectionIntervalMax;
            // Counts skipped connection events; 0x01f3 is 499 events at most.
            SlaveLatency = slaveLatency;
            // Stored in 10 ms units: 0x000A is 10 * 10 = 100 ms and 0x0c80 is 3200 * 10 = 32 s.
            SupervisionTimeout = supervisionTimeout;
        }
    } // class CyConnectionParameters
}
