/*
 * Internal interface, since it has no access modifier, that exposes three events for data-length
 * changes, connection-parameter changes and connection-parameter update requests.
 */
using System;

namespace RensaTor.DongleCommunicator.API
{
    interface IBelmeRixConnectionMgr
    {
        event EventHandler<BelmeRixDleSettingsChangedEvtArgs> DleSettingsChanged;
        event EventHandler<BelmeRixConnectionParamsChangedEvtArgs> ConnectionParamsChanged;
        event EventHandler<BelmeRixConnectionParamUpdtRequestEventArgs> ConnectionParamsUpdtRequest;
    }
}
