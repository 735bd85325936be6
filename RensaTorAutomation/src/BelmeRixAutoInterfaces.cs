/*
 * Callback signatures and BLE attribute contracts for the automation API. Delegates returning void
 * only deliver an info object. The status message, target selection, L2CAP connection indication,
 * pairing key request and pairing request delegates instead return a value that answers the event.
 * A characteristic is itself an attribute; it adds an end handle, its value attribute and its
 * descriptors, which all share the same attribute shape.
 */
using System;
using System.Collections.Generic;


namespace RensaTor.Automation
{
    public delegate void BelmeRixAutoBdAddrGeneratedCallback(IBelmeRixAutoBDAddr bdAddr);

    public delegate void BelmeRixAutoCharacteristicValueNotificationCallback(BelmeRixAutoCharacteristicValueNotificationInfo info);

    public delegate BelmeRixAutoStsMsgResponse BelmeRixAutoStsMsgHandler(BelmeRixAutoStsMsgInfo info);

    /// <summary>
    /// The handler receives the target manager and returns the target it picks from it.
    /// </summary>
    public delegate IBelmeRixAutoTarget BelmeRixAutoSelectTargetHandler(IBelmeRixAutoSelectTargetMgr targetMgr);

    public delegate BelmeRixAutoL2capCbfcConnectionResponseInfo BelmeRixAutoL2CapCbfcConnectionIndicationCb(BelmeRixAutoL2CapCbfcConnectionIndicationInfo info);

    public delegate void BelmeRixAutoL2CapCbfcDataReceivedCb(BelmeRixAutoL2CapCbfcDataReceivedInfo info);
    public delegate void BelmeRixAutoL2CapCbfcTxCreditIndicationCb(BelmeRixAutoL2CapCbfcTxCreditIndicationInfo info);
    public delegate void BelmeRixAutoL2CapCbfcRxCreditIndicationCb(BelmeRixAutoL2CapCbfcRxCreditIndicationInfo info);
    public delegate void BelmeRixAutoL2CapCbfcDisconnectIndicationCb(BelmeRixAutoL2CapCbfcDisconnectIndicationInfo info);

    public delegate void BelmeRixAutoPairingKeyDisplayCallback(BelmeRixAutoPairingKeyInfo info);
    public delegate BelmeRixAutoPairingKeyInfo BelmeRixAutoPairingKeyRequestCallback(IBelmeRixAutoConnectedBleDevice peerBleDevice);

    public delegate bool BelmeRixAutoPairingRequestReceived(IBelmeRixAutoConnectedBleDevice peerBleDevice);

    public delegate void BelmeRixAutoPairingCompleteCallback(BelmeRixAutoPairingCompleteStatusInfo status);

    public interface IBelmeRixAutoBleAttr
    {
        IBelmeRixAutoUUID UUID { get; }

        UInt16 Handle { get; }

        byte[] Value { get; }

        BelmeRixAutoBleAttrProperty Property { get; }
    }

    public interface IBelmeRixAutoBleCharacteristic : IBelmeRixAutoBleAttr
    {
        UInt16 EndHandle { get; }

        IBelmeRixAutoBleCharacteristicValue CharacteristicValue { get; }

        /// <summary>
        /// Exposed as IEnumerable, so callers of this interface can enumerate descriptors but
        /// cannot add to or index them.
        /// </summary>
        IEnumerable<IBelmeRixAutoBleCharacteristicDescriptor> Descriptors { get; }
    }

    public interface IBelmeRixAutoBleCharacteristicValue : IBelmeRixAutoBleAttr
    {
    }

    public interface IBelmeRixAutoBleCharacteristicDescriptor : IBelmeRixAutoBleAttr
    {
    }
}
