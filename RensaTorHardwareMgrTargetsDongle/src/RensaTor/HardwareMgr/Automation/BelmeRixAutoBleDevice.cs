/*
 * Base for automation proxies over a transport target. Subclasses supply the live target through
 * GetTarget. The shared members read that target's info and test which automation interface the
 * concrete proxy implements.
 */
using System.Collections.Generic;

using RensaTor.Automation;

using RensaTor.Common.Base;
using RensaTor.Common.Hardware;

using RensaTor.Framework.Automation;

namespace RensaTor.HardwareMgr.Automation
{
    public abstract class BelmeRixAutoBleDevice : BelmeRixAutoBase, IBelmeRixAutoBleDevice
    {
        protected BelmeRixAutoBleDevice()
            : base()
        { }

        public abstract IBelmeRixTransportTarget GetTarget();

        /// <summary>
        /// The info lookup goes through GetTarget on every read, inside the same SafeCallCustom
        /// wrapper the hardware-manager proxy uses for its reads.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> DeviceInfo => SafeCallCustom<IEnumerable<KeyValuePair<string, string>>>(() =>
        {
            return this.GetTarget().TargetInfo.TargetInfo;
        }); 

        /// <summary>
        /// Both pairs test the runtime type, so the As properties return null whenever the matching
        /// Is property is false.
        /// </summary>
        public bool IsAutoTarget => this is IBelmeRixAutoTarget;
        public IBelmeRixAutoTarget AsAutoTarget => this as IBelmeRixAutoTarget;

        public bool IsAutoUnsupportedTarget => this is IBelmeRixAutoUnsupportedTarget;
        public IBelmeRixAutoUnsupportedTarget AsAutoUnsupportedTarget => this as IBelmeRixAutoUnsupportedTarget;
    }
}
