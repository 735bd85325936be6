namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// The root API object. Commands return a ZalbeVoErr right away, while their results arrive
    /// through callbacks.
    /// </summary>
    public interface IBelmeRixMgr
    {
        IBelmeRixDeviceList DeviceList { get; }
        IBelmeRixSecurityMgr SecurityMgr { get; }
        IBelmeRixDeviceAddressMgr DeviceAddressMgr { get; }
        ZalbeVoErr RegisterBleMgrCallback(BelmeRixMgrCallback cb);
        /// <summary>
        /// The callback passed here gets the scan results, separately from RegisterBleMgrCallback.
        /// </summary>
        ZalbeVoErr StartScan(BelmeRixScanSettings settings, CyScanCallback cb);
        ZalbeVoErr StopScan();
        ZalbeVoErr Connect(CyConnectInfo info);
        /// <summary>
        /// Takes the address because no IBelmeRixDevice exists until the connection is made.
        /// </summary>
        ZalbeVoErr CancelConnection(BelmeRixBdAddress deviceAddress);
        ZalbeVoErr Disconnect(IBelmeRixDevice device);
        ZalbeVoErr GetDeviceIoCapabilities();
        ZalbeVoErr SetDeviceIoCapabilities(BelmeRixDeviceIoCapabilities ioCapability);

        /// <summary>
        /// Registers an L2CAP PSM so that peers can open channels to it.
        /// </summary>
        ZalbeVoErr RegisterPsm(CyRegisterPsmInfo info);
        ZalbeVoErr UnregisterPsm(CyRegisteredPsm psm);

        /* RSSI and TxPower  */
        ZalbeVoErr GetRSSI();
        ZalbeVoErr SetTxPower(CyTxPowerInfo info);
        /// <summary>
        /// The power is read separately for the advertising and connection channel groups.
        /// </summary>
        ZalbeVoErr GetTxPower(CyChannelGroup channel);
        ZalbeVoErr SetHostChannelClassification(CyChannelClassificationInfo info);

        /* Data length extension */
        ZalbeVoErr GetDefaultDataLength();
        ZalbeVoErr SetSuggestedDataLength(CySetSuggestedDataLengthInfo info);
        /// <summary>
        /// Converts a data length in octets into a transmit time.
        /// </summary>
        ZalbeVoErr ConvertDataLengthOctetToTime(CyConvertOctetToTimeInfo info);

        /* Set address resolution */
        ZalbeVoErr SetResolvableAddressTimeout(CyResolvableAddressTimeoutInfo info);
        ZalbeVoErr SetAddressResolutionControl(CyAddressResolutionControlInfo info);
    }
}
