/*
 * Passes a BelmeRixEvtDataLengthChangedNotification to event handlers unchanged, and the private
 * setter means only the constructor assigns it.
 */
using RensaTor.Common.Hardware;

namespace RensaTor.Profiles.GenericProfile
{
    public class BelmeRixConnectionDleSettingsChangedEventArgs : System.EventArgs
    {
        public BelmeRixEvtDataLengthChangedNotification Settings { get; private set; }

        public BelmeRixConnectionDleSettingsChangedEventArgs(BelmeRixEvtDataLengthChangedNotification settings)
        {
            Settings = settings;
        }
    }
}
