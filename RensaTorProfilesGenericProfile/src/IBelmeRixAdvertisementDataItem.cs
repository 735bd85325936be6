/*
 * Describes one entry of an advertisement payload: its length and type bytes, its data bytes, a
 * formatted tree form of the data, and an integer start index.
 */
using System.Collections.Generic;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// All members are getters, so an item is read-only through this interface.
    /// </summary>
    public interface IBelmeRixAdvertisementDataItem
    {
        //-------------------------------------------------------------
        byte Length { get; }

        //-------------------------------------------------------------
        byte DataItemType { get; }

        //-------------------------------------------------------------
        IEnumerable<byte> Data { get; }

        //-------------------------------------------------------------
        CyFormattedAdvDataItemTree FormattedData { get; }

        //-------------------------------------------------------------
        int StartIndex { get; }
    }

}
