/*
 * Carries the device object produced by a connection; only this assembly can create it.
 */
namespace RensaTor.DongleCommunicator.API
{
    public class CyConnectResult
    {
        public IBelmeRixDevice Device { get; private set; }

        internal CyConnectResult(IBelmeRixDevice device)
        {
            Device = device;
        }
    }
}
