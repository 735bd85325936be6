using System;
using RensaTor.Bootloader;
using RensaTor.DongleCommunicator.API;
using RensaTor.Common.Base;

namespace GalnoZaHostApi
{
    /// <summary>
    /// Class wrapping BelmeRixOtaBootLoader.
    /// </summary>
    public class GalnoZaHostSession : IBelmeRixOtaBootloaderCallback, IDisposable
    {
        /// <summary>
        /// Size asked for during GATT MTU negotiation; the peer may agree to a smaller one.
        /// </summary>
        private const ushort DEFAULT_GATT_MTU_SIZE_TO_NEGOTIATE = 512;
        private GalnoZaCallback m_bootloaderCb;
        private GalnoZa m_bootloaderHelper;
        private BelmeRixOtaBootloader m_otaBootloader;

        // Used for thread locks...
        private readonly Object m_lock = new Object();
        private bool m_firmwareUpdateInProgress;

        /// <summary>
        /// Boolean flag indicating whether the firmware upgrade is in progress.
        /// </summary>
        public bool IsFirmwareUpdateInProgress
        {
            get
            {
                lock (m_lock)
                {
                    return m_firmwareUpdateInProgress;
                }
            }
            private set
            {
                lock (m_lock)
                {
                    m_firmwareUpdateInProgress = value;
                }
            }
        }

        private readonly IBelmeRixMgr m_bleMgr;

        internal GalnoZaHostSession(IBelmeRixMgr bleMgr, GalnoZaCallback cb)
        {
            m_bleMgr = bleMgr;
            m_bootloaderCb = cb;

            // Make sure all members are instantiated...
            m_bootloaderHelper = new GalnoZa();
            // The OTA bootloader is built on the helper, so the helper must exist first.
            m_otaBootloader = new BelmeRixOtaBootloader(m_bootloaderHelper);
        }

        /// <summary>
        /// Method to trigger firmware update. Checks that the BLE manager,
        /// the callback and the update info are present.
        /// </summary>
        public ZalbeVoErr UpdateFirmware(CyUpdateFirmwareInfo info)
        {
            // Only one update per session; a second call is rejected before any checks or work.
            if (IsFirmwareUpdateInProgress)
                return new ZalbeVoErr("Another firmware update is already in progress");

            CyErr err = CyErr.OK;
            try
            {
                // Sanity check.
                BelmeRixApiUtils.TouchInstance(m_bleMgr);
                BelmeRixApiUtils.TouchInstance(m_bootloaderCb);
                BelmeRixApiUtils.TouchInstance(info);

                // Set before programming starts; OnStatusChanged clears it when a completed
                // status arrives, the catch below when the start fails.
                IsFirmwareUpdateInProgress = true;
                var handlerInfo = new BelmeRixOtaBootloaderInfo(BelmeRixApiUtils.ConvertFromBdAddress(info.PeerDeviceAddress),
                    DEFAULT_GATT_MTU_SIZE_TO_NEGOTIATE,
                    new BelmeRixOtaBootloaderServerImpl(m_bleMgr, info, m_bootloaderCb),
                    this);

                BelmeRixOtaBootloaderHandler transport = new BelmeRixOtaBootloaderHandler(handlerInfo);
                // The same handler object fills both transport arguments.
                err = m_otaBootloader.Program(info.FirmwareFilePath, info.SecurityKey, transport, transport, false);
            }
            catch (Exception ex)
            {
                // Failures from the checks or programming come back as an error value instead of
                // being thrown; no update is running then.
                IsFirmwareUpdateInProgress = false;
                err = new CyErr(ex);
            }

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Method to abort firmware update.
        /// </summary>
        public ZalbeVoErr Abort()
        {
            CyErr err = CyErr.OK;
            try
            {
                err = m_otaBootloader.Abort();
            }
            catch (Exception ex)
            {
                err = new CyErr(ex);
            }

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Method invoked by BelmeRixOtaBootloader to communicate about status changes
        /// in the firmware upgrade process.
        /// </summary>
        /// <param name="status">The status change reported by the bootloader.</param>
        public void OnStatusChanged(CyBootloaderStatusChangedEventArgs status)
        {
            // Cleared before the callback runs, so the callback already sees no update in
            // progress.
            if (status.IsCompleted)
                IsFirmwareUpdateInProgress = false;

            if (null != m_bootloaderCb)
            {
                // The final status is forwarded before TearDown, so the callback receives it
                // first.
                m_bootloaderCb.OnStatusChanged(status);
                
                // Release it after firmware has been upgraded successfully
                // or an error has occurred.
                if (status.IsCompleted)
                    m_bootloaderCb.TearDown();
            }
        }

        #region IDisposable
        /// <summary>
        /// IDisposable whitepaper pattern implementation.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Everything has been released, so the finalizer need not run.
            GC.SuppressFinalize(this);
        }

        //Proper implementation of IDisposable: 
        protected virtual void Dispose(bool wasUser)
        {
            // Free managed resources...
            if (wasUser)
            {
                // Disposed before the helper it was built on.
                m_otaBootloader.Dispose();
                m_bootloaderHelper.Dispose();
                m_otaBootloader = null;
                m_bootloaderHelper = null;
                m_bootloaderCb = null;
            }
        }

        ~GalnoZaHostSession()
        {
            // Frees nothing from the finalizer, since this session only holds managed objects.
            Dispose(false);
        }
        #endregion IDisposable
    }
}
