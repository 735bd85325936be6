using System;
using RensaTor.DongleCommunicator;
using RensaTor.Common.Hardware;
using RensaTor.HardwareMgr.Automation;
using RensaTor.Automation;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    /// <summary>
    /// A usable dongle target. It carries the channel it was created with, unlike
    /// BelmeRixUnsupportedDongleTarget, whose Channel is null.
    /// </summary>
    public class BelmeRixDongleTarget : IBelmeRixDongleTarget
    {
        #region Constants

        private const String DISPLAY_NAME_FORMAT = "{0} ({1})";

        #endregion

        #region Fields

        private readonly IBelmeRixTransportChannel m_channel;
        private readonly IBelmeRixTargetInfo m_targetInfo;
        private readonly String m_description;
        private readonly String m_portName;

        #endregion

        #region Properties

        /// <summary>
        /// Null when the target info does not implement IBelmeRixDongleTargetInfo.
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

        /// <summary>
        /// This constructor will invoke the other constructor. The description value
        /// for this constructor will be an empty string.
        /// </summary>
        /// <param name="targetInfo"></param>
        /// <param name="channel"></param>
        /// <param name="portName"></param>
        public BelmeRixDongleTarget(IBelmeRixTargetInfo targetInfo, IBelmeRixTransportChannel channel, string portName)
            : this(targetInfo, channel, portName, string.Empty) { }

        /// <summary>
        /// Constructs a new instance of this class.
        /// </summary>
        /// <param name="targetInfo"></param>
        /// <param name="channel"></param>
        /// <param name="portName"></param>
        public BelmeRixDongleTarget(IBelmeRixTargetInfo targetInfo, IBelmeRixTransportChannel channel, string portName, String description)
        {
            m_portName = portName;
            m_targetInfo = targetInfo;
            m_channel = channel;
            m_description = description;
        }

        #endregion

        #region IBelmeRixTransportTarget Members

        public string DisplayName
        {
            get
            {
                // Precondition: the target info must be an IBelmeRixDongleTargetInfo, because there
                // is no fallback name here. For example, product "Dongle" on port "COM3" gives
                // "Dongle (COM3)".
                return String.Format(DISPLAY_NAME_FORMAT, DongleTargetInfo.ProductString, m_portName);
            }
        }

        public string Description
        {
            get
            {
                return m_description;
            }
        }

        public IBelmeRixTransportChannel Channel
        {
            get
            {
                return m_channel;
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
        /// Each call returns a new proxy wrapping this target.
        /// </summary>
        public IBelmeRixAutoBleDevice CreateAutomationProxy()
        {
            return new BelmeRixAutoTarget(this);
        }

        #endregion

        #region IDispose Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Nothing is released: the channel and target info are not disposed by this class.
        /// </summary>
        protected virtual void Dispose(bool wasUser)
        {
        }

        ~BelmeRixDongleTarget()
        {
            Dispose(false);
        }

        #endregion
    }
}
