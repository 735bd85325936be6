/*
 * Wraps a BelmeRixEvtMiscNotification for handlers; the internal constructor lets only code in
 * this assembly create instances.
 */
using RensaTor.Common.Hardware;

namespace RensaTor.Profiles.GenericProfile
{
    public class BelmeRixMiscNotificationEventArgs : System.EventArgs
    {
        public BelmeRixEvtMiscNotification MiscNotification { get; private set; }

        internal BelmeRixMiscNotificationEventArgs (BelmeRixEvtMiscNotification miscNotification)
        {
            MiscNotification = miscNotification;
        }
    }
}
