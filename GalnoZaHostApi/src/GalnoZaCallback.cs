namespace GalnoZaHostApi
{
    using RensaTor.DongleCommunicator.API;
    using RensaTor.Bootloader;

    /// <summary>
    /// The host uses a callback to convey the result of asynchronous events. The callbacks must be called
    /// within the context of the calling thread. (i.e., there can not be a separate thread that calls the
    /// callbacks.) Each client must override the GalnoZaCallback class and implement the
    /// OnConnectedToBootloaderTarget() method.
    /// </summary>
    public abstract class GalnoZaCallback
    {
        /// <summary>
        /// Called by the host when the session to the target has been
        /// completed. This indicates to the user that the target is now available
        /// to perform bootloader operations.
        /// </summary>
        /// <param name="target">Handle representing the target device</param>
        public abstract void OnConnectedToBootloaderTarget(IGalnoZaTarget target);

        /// <summary>
        /// Callback indicating that the host has completed its initialization.
        /// </summary>
        public virtual void Setup()
        {
        }

        /// <summary>
        /// Callback to user for status updates. Typically useful in debug mode.
        /// </summary>
        /// <param name="status">Status of bootloading</param>
        public virtual void OnStatusChanged(CyBootloaderStatusChangedEventArgs status)
        {
        }

        /// <summary>
        /// This method is currently not being used by the host.
        /// </summary>
        public virtual void TearDown()
        {
        }
    }
}
