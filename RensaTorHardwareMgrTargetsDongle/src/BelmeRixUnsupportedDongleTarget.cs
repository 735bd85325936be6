/*
 * Represents a dongle found on a port that cannot be used. It keeps the target info, port name and
 * description but reports a null Channel, and its automation proxy is the unsupported-target
 * variant. When the target info carries no dongle product string, the display name falls back to a
 * resource string.
 */
using System;
using RensaTor.Common.Hardware;
using RensaTor.DongleCommunicator;
using RensaTor.HardwareMgr.Automation;
using RensaTor.Automation;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    class BelmeRixUnsupportedDongleTarget : IBelmeRixUnsupportedDongleTarget
    {
        #region Constants

        /// <summary>
        /// Product name, then port. For example, "Dongle" on "COM5" gives "Dongle (COM5)".
        /// </summary>
        private const String DISPLAY_NAME_FORMAT = "{0} ({1})";

        #endregion

        #region Fields

        private readonly String m_portName;
        private readonly String m_description;
        private readonly IBelmeRixTargetInfo m_targetInfo;

        #endregion

        #region Properties

        /// <summary>
        /// Null when the target info is null or is not an IBelmeRixDongleTargetInfo; DisplayName
        /// checks for this case.
        /// </summary>
        private IBelmeRixDongleTargetInfo DongleTargetInfo
        {
            get
            {
                return m_targetInfo as IBelmeRixDongleTargetInfo;
            }
        }

        #endregion

        #region Ctor

        public BelmeRixUnsupportedDongleTarget(IBelmeRixTargetInfo targetInfo, String portName, String description)
        {
            m_targetInfo = targetInfo;
            m_portName = portName;
            m_description = description;
        }

        #endregion

        #region IBelmeRixTransportTarget Members

        public string DisplayName
        {
            get
            {
                // Unlike BelmeRixDongleTarget, a missing dongle info here yields the
                // unsupported-target resource name, so the display name can always be formatted.
                String productStr = (DongleTargetInfo != null) ? DongleTargetInfo.ProductString : LanneRioResource.UnsupportedDongleTargetName;

                return String.Format(DISPLAY_NAME_FORMAT, productStr, m_portName);
            }
        }

        public string Description
        {
            get
            {
                return m_description;
            }
        }

        /// <summary>
        /// Unsupported devices (can not tell anything from them) can not connect
        /// to the system so we return an invalid value here to indicate
        /// that.
        /// </summary>
        public IBelmeRixTransportChannel Channel
        {
            get
            {
                return null; // A null channel indicates an unsupported target
            }
        }

        public IBelmeRixTargetInfo TargetInfo
        {
            get
            {
                return m_targetInfo;
            }
        }

        /// <summary>
        /// Only this target type exposes the port name; BelmeRixDongleTarget uses its port name
        /// solely for the display name.
        /// </summary>
        public String PortName
        {
            get
            {
                return m_portName;
            }
        }

        public IBelmeRixAutoBleDevice CreateAutomationProxy()
        {
            return new BelmeRixAutoUnsupportedTarget(this);
        }

        #endregion

        #region IDispose Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Nothing to release, because this target holds no channel.
        /// </summary>
        protected virtual void Dispose(bool wasUser)
        {
        }

        ~BelmeRixUnsupportedDongleTarget()
        {
            Dispose(false);
        }

        #endregion
    }
}
