using RensaTor.Automation;
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Profiles.GenericProfile.Model;
using System;
using System.Collections.Generic;
using System.Threading;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// Refreshes the bond list and white list on a pool thread, then fetches keys for bonded
    /// devices and raises UpdateCompleted.
    /// </summary>
    class BelmeRixDeviceListUpdater
    {
        protected BelmeRixMasterDeviceList m_deviceList = null;

        /// <summary>
        /// Guards both the event's handler list and the in-progress flag.
        /// </summary>
        private readonly object m_lock = new object();

        /// <summary>
        /// This event is raised when the update has been completed.
        /// If the update has not been run, this event will not be raised.
        /// </summary>
        private event EventHandler m_updateCompleted;
        public event EventHandler UpdateCompleted
        {
            add
            {
                lock (m_lock)
                {
                    m_updateCompleted += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_updateCompleted -= value;
                }
            }
        }

        private bool m_inProgress = false;
        /// <summary>
        /// Read and written under m_lock so the pool thread and callers see a consistent flag.
        /// </summary>
        public bool InProgress { 
            get
            {
                bool result;
                lock(m_lock)
                {
                    result = m_inProgress;
                }
                return result;
            }
            private set
            {
                lock (m_lock)
                {
                    m_inProgress = value;
                }
            }
        }

        /// <summary>
        /// Subclasses turn this off to skip fetching security keys.
        /// </summary>
        protected virtual bool IsGetPeerDeviceSecurityKeySupported
        {
            get { return true; }
        }

        public BelmeRixDeviceListUpdater(BelmeRixMasterDeviceList deviceList)
        {
            m_deviceList = deviceList;
        }

        /// <summary>
        /// Run the updater in a separate thread.  Raise UpdateCompleted event at the end.
        /// ただし、処理が進行中だった場合は更新処理をスキップし、falseを返す。
        /// その場合、UpdateCompletedイベントは起きない。
        /// </summary>
        /// <returns>
        /// 更新処理を開始した場合はtrue、
        /// さもなくば（処理が進行中だったので更新を行わなかった場合）はfalse
        /// </returns>
        public bool Run()
        {
            bool result = false;

            // DeviceListUpdater runs as a fire-and-forget task to get the bond list, whitelist and security keys.
            // No need to wait to send obtain-bonded-devices-hash as we are sure that it won't fail due to 
            // the outcome of the operation (as there isn't any).

            if (!InProgress)
            {
                InProgress = true;
                ThreadPool.QueueUserWorkItem(delegate(object o)
                {
                    try
                    {
                        try
                        {
                            RunHelper();
                        }
                        catch (Exception x)
                        {
                            // Exceptions are swallowed so that InProgress is always cleared and
                            // the event still fires.
                            x.GetType();
                        }
                    }
                    finally
                    {
                        // Cleared before the event is raised, so a handler that calls Run can
                        // start a new update.
                        InProgress = false;
                    }
                    // Raise events regardless of RunHelper exception raised or not, to notify the start of 
                    // GUI application.
                    CyBasic.RaiseEvent(m_updateCompleted, this, EventArgs.Empty);
                });
                result = true;
            }
            return result;
        }

        /// <summary>
        /// The bond list must be refreshed before GetBondedDevices reads MasterDeviceListItems.
        /// </summary>
        protected virtual void RunHelper()
        {
            // update Bond and Whitelist
            m_deviceList.RefreshBondList(true);
            m_deviceList.RefreshWhitelist(true);

            List<IBelmeRixAutoMasterDeviceListItem> bondList = GetBondedDevices();

            // get security keys
            if (IsGetPeerDeviceSecurityKeySupported && bondList.Count > 0)
            {
                GetSecurityKeys(bondList);
            }
        }

        private List<IBelmeRixAutoMasterDeviceListItem> GetBondedDevices()
        {
            List<IBelmeRixAutoMasterDeviceListItem> bondList = new List<IBelmeRixAutoMasterDeviceListItem>();
            foreach (IBelmeRixAutoMasterDeviceListItem item in m_deviceList.MasterDeviceListItems)
            {
                // DeviceList is a flag set, so an item can also belong to other lists and still
                // count as bonded.
                if ((item.DeviceList & BelmeRixAutoDeviceListType.BondedDevices) == BelmeRixAutoDeviceListType.BondedDevices)
                {
                    bondList.Add(item);
                }
            }

            return bondList;
        }

        private void GetSecurityKeys(List<IBelmeRixAutoMasterDeviceListItem> bondList)
        {
            // Sends one key request per bonded device, using its device handle.
            foreach (IBelmeRixAutoMasterDeviceListItem item in bondList)
            {
                m_deviceList.GetPeerDeviceSecurityKeys(new global::RensaTor.Common.Hardware.BelmeRixCmdGetPeerDeviceSecurityKeys(
                    new global::RensaTor.Common.Datatypes.BelmeRixByte(item.DeviceHandle)), true);
            }
        }
    }
}
