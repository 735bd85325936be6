/*
 * Exposes one received advertising payload in two forms, as raw bytes and as a sequence of parsed
 * data items, together with its event type and an item count.
 */
using System.Collections.Generic;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// Only getters are declared, so callers cannot change the data through this interface.
    /// </summary>
    public interface IBelmeRixAdvertisementData
    {
        //-------------------------------------------------------------
        BelmeRixData<byte> RawAdvertisementData { get; }

        //-------------------------------------------------------------
        BelmeRixAdvEventType AdvEventType { get; }

        //-------------------------------------------------------------
        IEnumerable<IBelmeRixAdvertisementDataItem> AdvertisementDataItems { get; }

        //-------------------------------------------------------------
        int AdvertisementDataItemsCount { get; }
    }

}
