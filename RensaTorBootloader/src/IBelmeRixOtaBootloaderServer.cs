using System;
using RensaTor.Common.Base;
using RensaTor.Common.Compatibility.Net20;
using RensaTor.Common.Datatypes;

namespace RensaTor.Bootloader
{
    /// <summary>
    /// Represents Bootloader OTA Update server interface
    /// </summary>
    public interface IBelmeRixOtaBootloaderServer
    {
        /// <summary>
        /// Bluetooth Low-Energy physical connection state, if true physical connection is intact i.e. available
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// Bluetooth Low-Energy physical connection termination state, if true abort Bluetooth Low-Energy connection initiation process
        /// </summary>
        bool IsConnectionCancelInitiated { get; }

        /// <summary>
        /// Negotiated GATT MTU size
        /// </summary>
        ushort NegotiatedGattMtuSize { get; }

        /// <summary>
        /// Bootloader setup
        /// </summary>
        void Setup();

        /// <summary>
        /// Bootloader tear down
        /// </summary>
        void TearDown();

        /// <summary>
        /// Establish Bluetooth Low-Energy physical connection with the peer device
        /// </summary>
        /// <param name="peerDeviceAddress">Peer device Bluetooth device address</param>
        /// <returns>CY_ERR status code</returns>
        /// <remarks>This method must be asynchronous</remarks>
        CyErr EstablishConnection(BelmeRixBdAddr peerDeviceAddress);

        /// <summary>
        /// Cancel Bluetooth Low-Energy physical connection initiation process
        /// </summary>
        /// <returns>CY_ERR status code</returns>
        CyErr CancelConnection();

        /// <summary>
        /// Wait for connection cancellation complete state i.e. aborted
        /// </summary>
        /// <returns>true when complete else false</returns>
        bool WaitForConnectionCancellation();

        /// <summary>
        /// Register receiver for Bluetooth Low-Energy physical connection lost notification
        /// </summary>
        /// <param name="receiver">Represents connection lost notification callback</param>
        /// <returns>CY_ERR status code</returns>
        CyErr RegisterConnectionLostNotificationReceiver(RensaTor.Common.Compatibility.Net20.Action receiver);

        /// <summary>
        /// Terminate Bluetooth Low-Energy physical connection with the peer
        /// </summary>
        /// <param name="sync">flag to indicate synchronous/asynchronous process</param>
        /// <returns>CY_ERR status code</returns>
        CyErr TerminateConnection(bool sync);

        /// <summary>
        /// Exchange GATT Maximum Transfer Unit(MTU) size
        /// </summary>
        /// <param name="gattMtuToBeNegotiated">MTU size to be negotiated</param>
        /// <returns>CY_ERR status code</returns>
        CyErr ExchangeGattMtu(ushort gattMtuToBeNegotiated);

        /// <summary>
        /// Pair with the peer device
        /// </summary>
        /// <returns>CY_ERR status code</returns>
        CyErr Pair();

        /// <summary>
        /// Check for Bootloader service availability
        /// </summary>
        /// <param name="bootloaderServiceUUID">Bootloader service UUID</param>
        /// <returns>true if Bootloader service availble else false</returns>
        bool IsBootloaderServiceAvailable(BelmeRixUUID bootloaderServiceUUID);

        /// <summary>
        /// Discover Bootloader characteristic and its descriptors attributes
        /// </summary>
        /// <param name="bootloaderCharacteristicUUID">Bootloader characteristic UUID</param>
        /// <returns>CY_ERR status code</returns>
        CyErr DiscoverBootloaderCharacteristicAndDescriptors(BelmeRixUUID bootloaderCharacteristicUUID);

        /// <summary>
        /// Check for write without response procedure
        /// </summary>
        /// <returns>true if supported else false</returns>
        bool IsWriteWithoutResponseSupported();

        /// <summary>
        /// Enable Bootloader characteristic notification
        /// </summary>
        /// <returns>CY_ERR status code</returns>
        CyErr EnableBootloaderCharacteristicNotification();

        /// <summary>
        /// Register receiver for Bootloader characteristic notification
        /// </summary>
        /// <param name="notificationReceiver">Represents Bootloader notification callback</param>
        /// <returns>CY_ERR status code</returns>
        CyErr RegisterBootloaderCharacteristicNotificationReceiver(Action<byte[]> notificationReceiver);

        /// <summary>
        /// Send Bootloader command i.e. write Bootloader characteristic
        /// </summary>
        /// <param name="info">Represents Bootloader write characteristic info</param>
        /// <returns>CY_ERR status code</returns>
        CyErr WriteBootloaderCharacteristic(CyWriteBootloaderCharacteristicInfo info);
    }
}
