/*
 * Automation-facing wrapper over a LanneRio hardware manager. It holds the manager only weakly and
 * resolves it through GetHardwareMgr on each call, so the proxy does not keep the manager alive.
 * Reads walk channel managers, channels and targets, and wrap each target in a fresh automation
 * proxy. Commands forward to the manager's SelectTarget and ReleaseTarget and turn the returned
 * CyErr into a BelmeRixAutoErr.
 */
using System;
using System.Collections.Generic;

using RensaTor.Automation;

using RensaTor.Framework.Automation;

namespace RensaTor.HardwareMgr.Automation
{
    public class BelmeRixAutoHardwareMgr : BelmeRixAutoBase, IBelmeRixAutoSelectTargetMgr
    {
        private readonly WeakReference m_hardwareMgr;

        public BelmeRixAutoHardwareMgr(LanneRio hardwareMgr)
        {
            m_hardwareMgr = new WeakReference(hardwareMgr);
        }

        private LanneRio GetHardwareMgr()
        {
            // Strong is given the message used when the weak reference no longer yields the
            // manager.
            return this.Strong<LanneRio>(m_hardwareMgr, "Attempt to access hardware manager after it has been disposed");
        }

        public IEnumerable<IBelmeRixAutoTarget> Targets
        {
            get
            {
                // A new list is built on every read. Targets whose proxy is not an
                // IBelmeRixAutoTarget are left out.
                List<IBelmeRixAutoTarget> _targets = new List<IBelmeRixAutoTarget>();
                return this.SafeCallCustom<IEnumerable<IBelmeRixAutoTarget>>(() =>
                {
                    LanneRio _hardwareMgr = this.GetHardwareMgr();
                    foreach(var channelMgr in _hardwareMgr.ChannelManagers)
                    {
                        foreach(var channel in channelMgr.Channels)
                        {
                            foreach(var target in channel.Targets)
                            {
                                // Each target builds its own proxy here. Only proxies reporting
                                // IsAutoTarget are kept, so unsupported targets do not appear in
                                // the list.
                                IBelmeRixAutoBleDevice autoTarget = target.CreateAutomationProxy();
                                if(autoTarget.IsAutoTarget)
                                {
                                    _targets.Add(autoTarget.AsAutoTarget);
                                }
                            }
                        }
                    }

                    return _targets;
                });
            }
        }

        public IBelmeRixAutoTarget SelectedTarget => this.SafeCallCustom<IBelmeRixAutoTarget>(() =>
        {
            LanneRio _hardwareMgr = this.GetHardwareMgr();
            // A new proxy is built on every read, so two reads give different proxy objects for
            // the same selected target.
            return _hardwareMgr.SelectedTarget.CreateAutomationProxy().AsAutoTarget;
        });

        public BelmeRixAutoErr SelectTarget(IBelmeRixAutoTarget target)
        {
            return this.SafeCall(() =>
            {
                LanneRio _hardwareMgr = this.GetHardwareMgr();
                RensaTor.Common.Hardware.IBelmeRixTransportTarget transportTarget = null;
                if(null != target)
                {
                    // The proxy is cast back to BelmeRixAutoTarget to reach the underlying
                    // transport target. A null argument stays null, and LanneRio.SelectTarget then
                    // only releases the current target.
                    transportTarget = (target as BelmeRixAutoTarget).GetTarget();
                }

                RensaTor.Common.Base.CyErr err = _hardwareMgr.SelectTarget(transportTarget);

                // The error id, stack trace, wrapped exception and message are copied field by
                // field into the automation error.
                return BelmeRixAutoErr.CreateFromCyErr(err.ErrorId, err.StackTrace, err.WrappedException, err.Message);
            });
        }

        public BelmeRixAutoErr ReleaseTarget()
        {
            return this.SafeCall(() =>
            {
                LanneRio _hardwareMgr = this.GetHardwareMgr();
                RensaTor.Common.Base.CyErr err = _hardwareMgr.ReleaseTarget();

                return BelmeRixAutoErr.CreateFromCyErr(err.ErrorId, err.StackTrace, err.WrappedException, err.Message);
            });
        }

        public BelmeRixAutoErr Refresh()
        {
            // Unlike the other members, this runs through SafeCallAutomationThread. It asks each
            // channel manager to re-enumerate its channels and returns OK whatever the enumeration
            // finds.
            return this.SafeCallAutomationThread(() =>
            {
                LanneRio _hardwareMgr = this.GetHardwareMgr();
                foreach(var channelMgr in _hardwareMgr.ChannelManagers)
                {
                    channelMgr.EnumerateChannels();
                }

                return BelmeRixAutoErr.OK;                
            });
        }
    }
}
