/*
 * Per-device GATT client commands, reached through IBelmeRixDevice.GattClient. Discovery calls and
 * the included-service search take their own callback on each call, while reads and writes take
 * only an info object. RegisterCallback sets a CyGattClientCallback for the client as a whole, and
 * every method returns a ZalbeVoErr.
 */
namespace RensaTor.DongleCommunicator.API
{
    public interface ICyGattClient
    {
        // GATT Client
        ZalbeVoErr RegisterCallback(CyGattClientCallback cb);
        ZalbeVoErr ExchangeMtu(CyGattExchangeMtuInfo info);
        /// <summary>
        /// Unlike DiscoverPrimaryServices, this method takes no callback for the call.
        /// </summary>
        ZalbeVoErr DiscoverAllServices();
        ZalbeVoErr DiscoverPrimaryServices(CyDiscoverPrimaryServiceCallback cb);
        ZalbeVoErr DiscoverPrimaryServicesByUUID(CyDiscoverPrimaryServicesByUUIDInfo info, CyDiscoverPrimaryServiceCallback cb);
        ZalbeVoErr FindIncludedServices(CyFindIncludedServicesInfo info, CyFindIncludedServicesCallback cb);
        ZalbeVoErr DiscoverCharacteristics(CyDiscoverCharacteristicsInfo info, CyDiscoverCharacteristicsCallback cb);
        ZalbeVoErr DiscoverCharacteristicsByUUID(CyDiscoverCharacteristicsByUUIDInfo info, CyDiscoverCharacteristicsCallback cb);
        ZalbeVoErr DiscoverDescriptors(CyDiscoverDescriptorsInfo info, CyDiscoverDescriptorsCallback cb);
        /// <summary>
        /// CyGattReadInfo is shared by the plain and long reads of both characteristics and
        /// descriptors, so the method called, not the info, chooses the read procedure.
        /// </summary>
        ZalbeVoErr ReadCharacteristic(CyGattReadInfo info);
        ZalbeVoErr ReadCharacteristicByUUID(CyReadCharacteristicByUUIDInfo info);
        ZalbeVoErr ReadLongCharacteristic(CyGattReadInfo info);
        ZalbeVoErr ReadMultipleCharacteristic(CyReadMultipleCharacteristicInfo info);
        /// <summary>
        /// CyGattWriteInfo is shared by the six write methods here, so the method called, not the
        /// info, chooses the write procedure.
        /// </summary>
        ZalbeVoErr WriteCharacteristicWithoutResponse(CyGattWriteInfo info);
        ZalbeVoErr WriteCharacteristic(CyGattWriteInfo info);
        ZalbeVoErr WriteLongCharacteristic(CyGattWriteInfo info);
        ZalbeVoErr ReliableWrite(CyReliableWriteInfo info);
        ZalbeVoErr SendWriteBufferFullResponse(CyWriteBufferFullResponse response);
        /// <summary>
        /// Matches the AUTHENTICATED_SIGNED_WRITES bit (0x40) of CyGattCharacteristicProperty.
        /// </summary>
        ZalbeVoErr SignedCharacteristicWriteWithoutResponse(CyGattWriteInfo info);
        ZalbeVoErr ReadDescriptor(CyGattReadInfo info);
        ZalbeVoErr ReadLongDescriptor(CyGattReadInfo info);
        ZalbeVoErr WriteDescriptor(CyGattWriteInfo info);
        ZalbeVoErr WriteLongDescriptor(CyGattWriteInfo info);
        ZalbeVoErr GattStop();
    }
}
