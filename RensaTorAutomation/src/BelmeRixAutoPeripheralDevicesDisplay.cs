/*
 * Groups the tools available on a connected peer: an attribute viewer, a GATT client command
 * interface and an L2CAP CBFC channel manager. They hang off the generic display, which is read
 * from IBelmeRixAutoConnectedPeerDeviceDisplay after its Is check. The display info interface
 * carries only a name and a description.
 */
using System;

namespace RensaTor.Automation
{
    public interface IBelmeRixAutoConnectedPeerDeviceDisplayInfo
    {
        string Name { get; }
        string Description { get; }
    }

    public interface IBelmeRixAutoConnectedPeerDeviceGenericDisplay
    {
        IBelmeRixAutoPeerBleDeviceAttrViewer AttributeViewer { get; }
        IBelmeRixAutoBleGattClientCommandInterface CommandInterface { get; }
        IBelmeRixAutoPeerL2capCbfc L2capCbfc { get; }
    }

    /// <summary>
    /// Check IsIBelmeRixAutoConnectedPeerDeviceGenericDisplay before using the As accessor.
    /// </summary>
    public interface IBelmeRixAutoConnectedPeerDeviceDisplay
    {
        Boolean IsIBelmeRixAutoConnectedPeerDeviceGenericDisplay { get; }
        IBelmeRixAutoConnectedPeerDeviceGenericDisplay AsIBelmeRixAutoConnectedPeerDeviceGenericDisplay { get; }

    }
}
