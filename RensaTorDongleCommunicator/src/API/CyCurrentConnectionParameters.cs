using System;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// This class provides the current connection parameters.
    /// </summary>
    public class CyCurrentConnectionParameters
    {
        /// <summary>
        /// Gets the connection interval which is the average distance in time between
        /// the start of subsequent data and empty PDU exchanges.
        /// </summary>
        /// <value>
        /// Connection Interval = Value * 1.25 ms
        /// Value Range : 7.5 ms to 4.0 s in steps of 1.25 ms.
        /// </value>
        public UInt16 ConnectionInterval { get; private set; }

        /// <summary>
        /// Gets the slave latency.
        /// </summary>
        /// <value>
        /// Value Range : 0x0000 to 0x01F3.
        /// </value>
        public UInt16 SlaveLatency { get; private set; }

        /// <summary>
        /// Gets the supervision timeout.
        /// </summary>
        /// <value>
        /// Range : 0x000A to 0x0c80 (100ms to 32 secs).
        /// </value>
        public UInt16 SupervisionTimeout { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <code>CyCurrentConnectionParameters</code> class.
        /// </summary>
        /// <param name="connectionInterval">connection interval.</param>
        /// <param name="slaveLatency">Slave latency.</param>
        /// <param name="supervisionTimeout">Supervision timeout.</param>
        internal CyCurrentConnectionParameters(UInt16 connectionInterval, UInt16 slaveLatency, UInt16 supervisionTimeout)
        {
            // Raw units of 1.25 ms; for example 24 means 24 * 1.25 = 30 ms.
            ConnectionInterval = connectionInterval;
            SlaveLatency = slaveLatency;
            // Raw units of 10 ms; for example 400 means 4 s. No range check is done here.
            SupervisionTimeout = supervisionTimeout;
        }
    } // class CyCurrentConnectionParameters
}
