/*
 * Proxy for unsupported dongle targets. It holds the target weakly and returns it as a plain
 * transport target, so base-class info reads work as for supported targets.
 * IsAutoUnsupportedTarget is true for it.
 */
using RensaTor.Common.Hardware;

using RensaTor.Automation;

namespace RensaTor.HardwareMgr.Automation
{
    internal class BelmeRixAutoUnsupportedTarget: BelmeRixAutoBleDevice, IBelmeRixAutoUnsupportedTarget
    {
        private readonly System.WeakReference m_target;

        public BelmeRixAutoUnsupportedTarget(IBelmeRixUnsupportedDongleTarget target)
        {
            m_target = new System.WeakReference(target);
        }

        public override IBelmeRixTransportTarget GetTarget()
        {
            return this.Strong<IBelmeRixUnsupportedDongleTarget>(this.m_target, "Attempt to access the target after it has been disposed");
        }
    }
}
