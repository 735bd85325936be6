
/*
 * Lists the GATT client requests offered on a connected peer: discovery of primary services,
 * included services, characteristics and descriptors; reads and writes of characteristic values
 * and descriptors; and a connection parameter update. Every request except
 * DiscoverAllPrimaryServices takes its own info struct. No request returns data through an out
 * parameter; each gives back only a BelmeRixAutoErr status.
 */
namespace RensaTor.Automation
{
    /// <summary>
    /// Commands sent over the selected connection. Each call returns a BelmeRixAutoErr instead of
    /// throwing, so callers must check the result.
    /// </summary>
    public interface IBelmeRixAutoBleGattClientCommandInterface
    {
        //GATT Client Discovery
        BelmeRixAutoErr DiscoverAllPrimaryServices();
        BelmeRixAutoErr DiscoverPrimaryServicesByUUID(BelmeRixAutoDiscoverPrimaryServicesByUUIDInfo info);
        BelmeRixAutoErr FindIncludedServices(BelmeRixAutoFindIncludedServiceInfo info);
        BelmeRixAutoErr DiscoverAllSeviceCharacteristics(BelmeRixAutoDiscoverAllServiceCharacteristicInfo info);
        BelmeRixAutoErr DiscoverServiceCharacteristicsByUUID(BelmeRixAutoDiscoverCharacteristicsByUUIDInfo info);
        BelmeRixAutoErr DiscoverAllCharacteristicDescriptors(BelmeRixAutoDiscoverAllCharacteristicDescriptorsInfo info);
        //GATT Client Services
        BelmeRixAutoErr ReadCharacteristicValue(BelmeRixAutoReadCharacteristicValueInfo info);
        BelmeRixAutoErr ReadUsingCharacteristicUUID(BelmeRixAutoReadUsingCharacteristicUUIDInfo info);
        BelmeRixAutoErr ReadLongCharacteristicValues(BelmeRixAutoReadLongCharacteristicValueInfo info);
        BelmeRixAutoErr ReadMultipleCharacteristicValues(BelmeRixAutoReadMultipleCharacteristicValuesInfo info);
        /// <summary>
        /// The write requests cover five kinds: without response, plain, long, signed without
        /// response and reliable, each with a matching info struct.
        /// </summary>
        BelmeRixAutoErr CharacteristicValueWriteWithoutResponse(BelmeRixAutoCharacteristicValueWriteWithoutResponseInfo info);
        BelmeRixAutoErr WriteCharacteristicValue(BelmeRixAutoWriteCharacteristicValueInfo info);
        BelmeRixAutoErr WriteLongCharacteristicValue(BelmeRixAutoWriteLongCharacteristicValueInfo info);
        BelmeRixAutoErr SignedCharacteristicValueWriteWithoutResponse(BelmeRixAutoSignedCharacteristicValueWriteWithoutResponseInfo info);
        BelmeRixAutoErr ReliableCharacteristicValueWrites(BelmeRixAutoReliableCharacteristicValueWritesInfo info);
        BelmeRixAutoErr ReadCharacteristicDescriptor(BelmeRixAutoReadCharacteristicDescriptorInfo info);
        BelmeRixAutoErr ReadLongCharacteristicDescriptor(BelmeRixAutoReadLongCharacteristicDescriptorInfo info);
        BelmeRixAutoErr WriteCharacteristicDescriptor(BelmeRixAutoWriteCharacteristicDescriptorInfo info);
        BelmeRixAutoErr WriteLongCharacteristicDescriptor(BelmeRixAutoWriteLongCharacteristicDescriptorInfo info);
        /// <summary>
        /// The info type here, BelmeRixAutoUpdateConnectionParamsInfo, is separate from the
        /// BelmeRixAutoConnectionParametersInfo that the GAP settings use.
        /// </summary>
        BelmeRixAutoErr UpdateConnectionParameters(BelmeRixAutoUpdateConnectionParamsInfo info);
    }
}
