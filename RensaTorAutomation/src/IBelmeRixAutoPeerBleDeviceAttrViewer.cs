/*
 * Views a peer's attributes. DiscoverAllAttributes returns primary services through an out
 * parameter, while DiscoveredAttributes lists attributes as a flat sequence. An attribute can be
 * described, read or written, and everything discovered can be saved as a CSV file, cleared, or
 * watched through a notification callback.
 */
using System.Collections.Generic;

namespace RensaTor.Automation
{
    public interface IBelmeRixAutoPeerBleDeviceAttrViewer
    {
        IEnumerable<IBelmeRixAutoBleAttr> DiscoveredAttributes { get; }
        BelmeRixAutoErr GetAttributeDescription(IBelmeRixAutoBleAttr attribute, out string description);
        BelmeRixAutoErr DiscoverAllAttributes(out IEnumerable<IBelmeRixAutoBlePrimaryService> primaryServices);
        BelmeRixAutoErr ClearAll();
        BelmeRixAutoErr RegisterCharacteristicValueNotificationCallback(BelmeRixAutoCharacteristicValueNotificationCallback callbackDelegate);
        BelmeRixAutoErr WriteAttributeValue(BelmeRixAutoAttributeWriteInfo info);
        BelmeRixAutoErr ReadAttributeValue(IBelmeRixAutoBleAttr attribute);
        BelmeRixAutoErr SaveDiscoveredAttrAsCSV(string canonicalFileName);
    }

}
