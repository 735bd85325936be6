/*
 * Represents one connected peer, identified by its Address and its ushort Handle, with GattClient
 * and L2CapMgr giving its GATT and L2CAP command sets. The other methods cover OOB data, pairing
 * with its passkey, numeric-comparison and key-press replies, data length and connection
 * parameters. IBelmeRixMgr.Disconnect takes an instance of this interface.
 */
namespace RensaTor.DongleCommunicator.API
{
    public interface IBelmeRixDevice
    {
        BelmeRixBdAddress Address { get; }
        ushort Handle { get; }
        ICyGattClient GattClient { get; }
        ICyL2CapMgr L2CapMgr { get; }
        /// <summary>
        /// Each call returns a ZalbeVoErr, while its results come back through the registered
        /// callback.
        /// </summary>
        ZalbeVoErr RegisterCallback(BelmeRixDeviceCallback cb);
        ZalbeVoErr SetOob(bool enable, CyOobData data);
        ZalbeVoErr Pair(CyPairSettings settings);
        ZalbeVoErr SendKeyPressNotification(CyKeyPressNotification notification);
        ZalbeVoErr SendPasskeyResponse(CyPasskeyEntryResponse response);
        ZalbeVoErr SendNumericComparisonResponse(CyNumericComparisonResponse response);
        ZalbeVoErr SetDataLength(CyDataLengthInfo info);
        ZalbeVoErr UpdateConnectionParameter(CyConnectionParameters settings);
        /// <summary>
        /// The response is a ushort enum in which ACCEPT is 0 and REJECT is 1.
        /// </summary>
        ZalbeVoErr SendConnectionParametersResponse(CyConnectionParametersResponse response);
    }
}
