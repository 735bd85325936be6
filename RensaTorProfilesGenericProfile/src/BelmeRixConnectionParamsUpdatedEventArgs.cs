/*
 * Bundles three updated connection parameters as raw ushort values for event handlers, with no
 * scaling or range check, so handlers see exactly what the raiser passed.
 */
namespace RensaTor.Profiles.GenericProfile
{
    public class BelmeRixConnectionParamsUpdatedEventArgs : System.EventArgs
    {
        public ushort ConnectionInterval { get; private set; }

        public ushort ConnectionLatency { get; private set; }

        public ushort SupervisionTimeout { get; private set; }

        /// <summary>
        /// Arguments run interval, latency, then timeout; all three are ushort, so a call that
        /// swaps them still compiles.
        /// </summary>
        public BelmeRixConnectionParamsUpdatedEventArgs(ushort connectionInterval, ushort connectionLatency,
                                                     ushort supervisionTimeout)
        {
            ConnectionInterval = connectionInterval;
            ConnectionLatency = connectionLatency;
            SupervisionTimeout = supervisionTimeout;
        }
    }
}
