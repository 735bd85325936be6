/*
 * Automation proxy for a supported transport target. It keeps the target only through a weak
 * reference and hands it back through GetTarget, which the base class uses to read device info.
 */
using RensaTor.Automation;

using RensaTor.Common.Hardware;

using RensaTor.Framework.Automation;

namespace RensaTor.HardwareMgr.Automation
{
    public class BelmeRixAutoTarget : BelmeRixAutoBleDevice, IBelmeRixAutoTarget
    {
        private readonly System.WeakReference m_target;

        public BelmeRixAutoTarget(IBelmeRixTransportTarget target)
            : base()
        {
            m_target = new System.WeakReference(target);
        }

        public override IBelmeRixTransportTarget GetTarget()
        {
            return this.Strong<IBelmeRixTransportTarget>(this.m_target, "Attempt to access the target after it has been disposed");
        }
    }
}
