/*
 * Describes a peer's attribute tree: a service has an end handle and characteristics, a primary
 * service adds included services, and each included service points to the service it includes.
 */
using System.Collections.Generic;

namespace RensaTor.Automation
{
    public interface IBelmeRixAutoBleService : IBelmeRixAutoBleAttr
    {
        ushort EndHandle { get; }
        IEnumerable<IBelmeRixAutoBleCharacteristic> Characteristics { get; }
    }

    public interface IBelmeRixAutoBlePrimaryService : IBelmeRixAutoBleService,
            IBelmeRixAutoBleAttr
    {
        IEnumerable<IBelmeRixAutoBleIncludedService> IncludedServices
        {
            get;
        }
    }

    public interface IBelmeRixAutoBleIncludedService : IBelmeRixAutoBleAttr
    {
        IBelmeRixAutoBleService Service { get; }
    }
}
