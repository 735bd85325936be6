/*
 * Tells handlers which discovered device had its connection request rejected, keeping that device
 * object read-only.
 */
namespace RensaTor.Profiles.GenericProfile
{
    public class BelmeRixConnectionRequestRejectedEventArgs : System.EventArgs
    {
        public IBelmeRixDiscoveredDevice Device { get; private set; }

        public BelmeRixConnectionRequestRejectedEventArgs(IBelmeRixDiscoveredDevice device)
        {
            Device = device;
        }
    }
}
