using System;
using System.Management;
using RensaTor.Common.Base;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    /// <summary>
    /// Reports devices that arrive or leave, through two WMI event watchers (one for each query).
    /// Where WMI is not implemented it builds no watcher and reports nothing, so channels then
    /// change only when they are enumerated.
    /// </summary>
    public class BelmeRixWmiPnpNotificationProvider : IDisposable
    {
        private ManagementEventWatcher m_arrivalWatcher;
        private ManagementEventWatcher m_removalWatcher;

        public event EventHandler<EventArgs> OnDeviceAttached;
        public event EventHandler<EventArgs> OnDeviceRemoved;

        /// <summary>
        /// Starts watching at once. Throws when WMI refuses the queries (for example without the
        /// privilege to watch).
        /// </summary>
        public BelmeRixWmiPnpNotificationProvider(string arrivalQuery, string removalQuery)
        {
            // Never build a watcher where WMI is not implemented: its constructor throws, and the
            // half-built object then throws again from its finalizer, which ends the process.
            if (BelmeRixWinDevice.IsWmiImplemented)
            {
                m_arrivalWatcher = StartWatcher(arrivalQuery, Arrival_EventArrived);
                m_removalWatcher = StartWatcher(removalQuery, Removal_EventArrived);
            }
        }

        private static ManagementEventWatcher StartWatcher(string query, EventArrivedEventHandler handler)
        {
            ManagementEventWatcher watcher = new ManagementEventWatcher(new WqlEventQuery(query));
            watcher.EventArrived += handler;
            watcher.Start();
            return watcher;
        }

        private void Arrival_EventArrived(object sender, EventArrivedEventArgs e)
        {
            CyBasic.RaiseEvent(OnDeviceAttached, this, EventArgs.Empty);
        }

        private void Removal_EventArrived(object sender, EventArrivedEventArgs e)
        {
            CyBasic.RaiseEvent(OnDeviceRemoved, this, EventArgs.Empty);
        }

        private static void StopWatcher(ManagementEventWatcher watcher, EventArrivedEventHandler handler)
        {
            if (watcher != null)
            {
                watcher.EventArrived -= handler;
                watcher.Stop();
                watcher.Dispose();
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            StopWatcher(m_arrivalWatcher, Arrival_EventArrived);
            StopWatcher(m_removalWatcher, Removal_EventArrived);
            m_arrivalWatcher = null;
            m_removalWatcher = null;
        }

        #endregion
    }
}
