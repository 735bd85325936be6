/*
 * Tracks the single selected transport target on top of the application's transport manager, which
 * it reaches through the transport plugin on every access. Selecting first releases the current
 * target, then acquires the new target's channel; the selection changes only when the channel call
 * succeeds. Every change raises TargetChanged with the new and old targets. A handler on the
 * transport manager's hardware-change event clears the selection once the selected target is no
 * longer found in any channel, and Dispose releases the selection and removes that handler.
 */
using System;
using System.Collections.Generic;

using RensaTor.Automation;

using RensaTor.Common.Base;
using RensaTor.Common.Hardware;

using RensaTor.Framework;
using RensaTor.HardwareMgr.Automation;

namespace RensaTor.HardwareMgr
{
    public class LanneRio : IDisposable
    {
        private readonly object m_lock = new object();

        private IBelmeRixTransportTarget m_selectedTarget;

        #region Constructors
        public LanneRio()
        {
            m_selectedTarget = null;

            // HardwareChanged forwards to the transport manager, so this handler is registered
            // there, and Dispose removes it again.
            this.HardwareChanged += this.LanneRio_HardwareChanged;
        }
        #endregion

        #region Hardware Manager Event handling
        private void LanneRio_HardwareChanged(object sender, System.EventArgs e)
        {
            if(null != m_selectedTarget)
            {
                bool targetStillPresent = false;
                foreach(IBelmeRixChannelMgr channelMgr in TransportMgr.ChannelManagers)
                {
                    foreach(IBelmeRixTransportChannel channel in channelMgr.Channels)
                    {
                        foreach(IBelmeRixTransportTarget target in channel.Targets)
                        {
                            // Matching uses Equals, not reference identity, so an equal target
                            // found after re-enumeration keeps the selection.
                            if(target.Equals(m_selectedTarget))
                            {
                                targetStillPresent = true;
                                // The break leaves only the innermost loop. The outer loops keep
                                // scanning, which cannot unset the flag.
                                break;
                            }
                        }
                    }
                }

                if(!targetStillPresent)
                {
                    // Clearing goes through the private setter so TargetChanged fires. No channel
                    // call is made on this path.
                    this.SelectedTarget = null;
                }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Resolved on each use, so it always follows whatever transport manager the plugin holds
        /// at that moment.
        /// </summary>
        private BelmeRixTransportMgr TransportMgr => BelmeRixTransportMgrPlugin.GetAppPlugin().TransportMgr;
        public IEnumerable<IBelmeRixChannelMgr> ChannelManagers => TransportMgr.ChannelManagers;

        public IBelmeRixTransportTarget SelectedTarget
        {
            get
            {
                return m_selectedTarget;
            }
            private set
            {
                // The != on the interface compares references, so assigning the current target
                // again raises no event.
                if(m_selectedTarget != value)
                {
                    // The args are built before the field is overwritten, so OldTarget holds the
                    // previous selection.
                    BelmeRixTargetChangedEventArgs evntArgs = new BelmeRixTargetChangedEventArgs(value, m_selectedTarget);

                    m_selectedTarget = value;

                    this.DoTargetChanged(evntArgs);
                }
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// There is no local storage: handlers attach directly to the transport manager and stay
        /// there until removed through this event.
        /// </summary>
        public event EventHandler HardwareChanged
        {
            add
            {
                TransportMgr.HardwareChanged += value;
            }
            remove
            {
                TransportMgr.HardwareChanged -= value;
            }
        }

        public event EventHandler<BelmeRixTargetChangedEventArgs> TargetChanged
        {
            add
            {
                // The lock keeps concurrent add and remove calls on the backing delegate from
                // interleaving.
                lock(m_lock)
                {
                    m_targetChanged += value;
                }
            }
            remove
            {
                lock(m_lock)
                {
                    m_targetChanged -= value;
                }
            }
        }
        #endregion

        #region Events
        private event EventHandler<BelmeRixTargetChangedEventArgs> m_targetChanged;
        #endregion

        #region Functions
        // Hardware Functions
        public void AddHardware(IBelmeRixChannelMgr hw)
        {
            TransportMgr.AddChannelMgr(hw);
        }
        public void RemoveHardware(IBelmeRixChannelMgr hw)
        {
            TransportMgr.RemoveChannelMgr(hw);
        }

        // Target Functions
        public void RegisterTargetProvider(IBelmeRixTargetProvider provider)
        {
            TransportMgr.RegisterTargetProvider(provider);
        }
        public void UnRegisterTargetProvider(IBelmeRixTargetProvider provider)
        {
            TransportMgr.UnRegisterTargetProvider(provider);
        }
        public IBelmeRixTransportTarget CreateTarget(IBelmeRixTargetInfo targetInfo, IBelmeRixTransportChannel channel)
        {
            return TransportMgr.CreateTarget(targetInfo, channel);
        }

        // Target Management
        public CyErr SelectTarget(IBelmeRixTransportTarget target)
        {
            // Release comes first, and a failed release is returned without trying the new target.
            // Example: selecting B while A is held calls A's UnAcquireChannel, then B's
            // AcquireChannel.
            CyErr err = this.ReleaseTarget();
            if(err.IsOk && null != target)
            {
                CyErr acquireChannelErr = target.Channel.AcquireChannel();
                if(acquireChannelErr.IsOk)
                {
                    this.SelectedTarget = target;
                }
                else
                {
                    // The channel's own error is replaced by a generic message. The previous
                    // target is already released at this point, so nothing stays selected.
                    err = new CyErr("Failed to acquire the selected target");
                }
            }

            return err;
        }

        public CyErr ReleaseTarget()
        {
            CyErr errRet = CyErr.Ok;
            // With nothing selected, this returns CyErr.Ok without calling any channel.
            if(null != this.SelectedTarget)
            {
                CyErr releaseChannelErr = this.SelectedTarget.Channel.UnAcquireChannel();
                if(releaseChannelErr.IsOk)
                {
                    this.SelectedTarget = null;
                }
                else
                {
                    // When unacquiring fails, the selection is kept and this message is returned.
                    errRet = new CyErr("Failed to release the current target");
                }                
            }

            return errRet;
        }

        public T GetCommunicator<T>(Version version)
        {
            return this.TransportMgr.GetCommunicator<T>(version);
        }

        /// <summary>
        /// The communicator for the latest protocol version.
        /// </summary>
        public T GetCommunicator<T>()
        {
            return this.GetCommunicator<T>(RensaTor.DongleCommunicator.SolviTraFactory.LATEST_PROTOCOL_VERSION);
        }
        #endregion

        #region Automation
        public IBelmeRixAutoSelectTargetMgr CreateAutomationProxy()
        {
            return new BelmeRixAutoHardwareMgr(this);
        }
        #endregion

        #region Event Raising Functions
        private void DoTargetChanged(BelmeRixTargetChangedEventArgs args)
        {
            // The event is only raised through CyBasic.RaiseEvent when at least one handler is
            // attached.
            if(null != this.m_targetChanged)
            {
                CyBasic.RaiseEvent(this.m_targetChanged, this, args);
            }
        }
        #endregion

        #region IDisposable Membery
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool wasUser)
        {
            // Only the Dispose() path releases the target and unhooks the hardware handler. The
            // finalizer passes false and does nothing.
            if(wasUser)
            {
                this.ReleaseTarget();

                this.HardwareChanged -= this.LanneRio_HardwareChanged;
            }
        }

        ~LanneRio()
        {
            this.Dispose(false);
        }
        #endregion
    }
}
