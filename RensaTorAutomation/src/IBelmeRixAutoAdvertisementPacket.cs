/*
 * Interfaces for advertisement data offered both as raw bytes and as formatted items; a scan
 * response packet has exactly the same shape.
 */
using System;
using System.Collections.Generic;

namespace RensaTor.Automation
{
    #region Advertisement Packet

    public interface IBelmeRixAutoAdvertisementPacket
    {
        IEnumerable<BelmeRixAutoFormattedAdvDataItem> FormattedPacket { get; }

        Byte[] RawPacket { get; }
    }

    public interface IBelmeRixAutoScanResponsePacket : IBelmeRixAutoAdvertisementPacket
    {
    }

    #endregion
}
