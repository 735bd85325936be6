namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// Must implement callback and override methods for asynchronous BLE function.
    /// Only subclasses of this class can be passed into the BLE Manager.
    /// </summary>
    public class BelmeRixMgrCallback
    {
        /// <summary>
        /// Every handler is empty by default, so a subclass overrides only the results it needs.
        /// </summary>
        public virtual void OnSetDeviceIoCapabilities(CyStatus status)
        { }

        public virtual void OnGetDeviceIoCapabilities(BelmeRixDeviceIoCapabilities ioCapabilities, CyStatus status)
        { }

        /// <summary>
        /// RSSI is signed and given in dBm, so a weaker signal gives a more negative number.
        /// </summary>
        public virtual void OnGetRssi(sbyte rssi, CyStatus status)
        { }

        /// <summary>
        /// On failure, result may have no usable device. Check status first.
        /// </summary>
        public virtual void OnConnected(CyConnectResult result, CyStatus status)
        { }

        public virtual void OnCancelled(CyStatus status)
        { }

        /// <summary>
        /// Gives the address of the peer that was disconnected.
        /// </summary>
        public virtual void OnDisconnected(BelmeRixBdAddress deviceAddress, CyStatus status)
        { }

        /// <summary>
        /// Invoked when the RegisterPsm method is finished.
        /// </summary>
        /// <param name="psm">Contains the PSM value and assigned receive low watermark which will be used by L2CapMgr.</param>
        public virtual void OnRegisterPsm(CyRegisteredPsm psm, CyStatus status)
        { }

        /// <summary>
        /// Invoked when the UnregisterPsm method is finished.
        /// </summary>
        public virtual void OnUnregisterPsm(CyStatus status)
        { }

        /// <summary>
        /// Confirms that the channel map classification was applied.
        /// </summary>
        public virtual void OnSetHostChannelClassification(CyStatus status)
        { }

        public virtual void OnSetTxPower(CyStatus status)
        { }

        public virtual void OnGetTxPower(CyTxPowerInfo result, CyStatus status)
        { }

        public virtual void OnGetDefaultDataLength(CyDefaultDataLengthResult result, CyStatus status)
        { }

        public virtual void OnSetSuggestedDataLength(CyStatus status)
        { }

        /// <summary>
        /// Returns the time that matches a data-length octet count.
        /// </summary>
        public virtual void OnConvertDataLengthOctetToTime(CyConvertOctetToTimeResult result, CyStatus status)
        { }

        public virtual void OnSetResolvableAddressTimeout(CyStatus status)
        { }

        public virtual void OnSetAddressResolutionControl(CyStatus status)
        { }
    }
}
