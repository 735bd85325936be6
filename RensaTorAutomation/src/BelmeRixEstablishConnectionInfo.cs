/*
 * Wraps the peer BLE device to connect to, as a MarshalByRefObject reached through a proxy from
 * other domains.
 */
using System;

namespace RensaTor.Automation
{
    [Serializable]
    public class BelmeRixEstablishConnectionInfo : MarshalByRefObject
    {
        public IBelmeRixAutoPeerBleDevice PeerBleDevice { get; private set; }

        public BelmeRixEstablishConnectionInfo(IBelmeRixAutoPeerBleDevice device)
        {
            this.PeerBleDevice = device;
        }
    }
}
