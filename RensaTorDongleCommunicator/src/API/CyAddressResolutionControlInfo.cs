namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// Stores information to be used while enabling or disabling address resolution.
    /// </summary>
    public class CyAddressResolutionControlInfo
    {
        /// <summary>
        /// Gets whether to enable the address resolution or not.
        /// </summary>
        public bool Enable { get; private set; }

        /// <summary>
        /// Initializes a new instance of the CyAddressResolutionControlInfo class.
        /// </summary>
        /// <param name="enable">True to enable the address resolution, False to disable the address resolution.</param>
        public CyAddressResolutionControlInfo(bool enable)
        {
            // True enables address resolution. False disables it.
            Enable = enable;
        }
    }
}
