namespace GalnoZaHostApi
{
    using RensaTor.DongleCommunicator.API;

    /// <summary>
    /// Header file for interacting with a BLE device in its bootloader mode.
    /// </summary>
    public class GalnoZaHost
    {
        /// <summary>
        /// Create a bootloader session. This needs to be called once before
        /// any operations are carried out.
        /// </summary>
        /// <param name="bleMgr">Instance of IBelmeRixMgr from the USB Manager.</param>
        /// <param name="cb">Instance of the bootloader callback interface implemented by user.</param>
        /// <returns>Instance of a hardware session</returns>
        public static GalnoZaHostSession CreateBootloaderSession(IBelmeRixMgr bleMgr, GalnoZaCallback cb)
        {
            // Each call builds a separate session from the given manager and callback; nothing
            // here caches or reuses one, so callers should create it once and keep it.
            return new GalnoZaHostSession(bleMgr, cb);
        }
    }
}
