/*
 * Exposes a registered L2CAP PSM and its receive low watermark to automation clients. The
 * registration record is held through a WeakReference. Each getter resolves it with
 * GetRegisteredPsmInfo inside SafeCallCustom before reading one value.
 */
using RensaTor.Automation;
using RensaTor.Framework.Automation;
using System;
using RensaTor.Profiles.GenericProfile.Model;

namespace RensaTor.Profiles.GenericProfile.Automation
{
    internal class BelmeRixAutoL2CapRegisteredPsm : BelmeRixAutoBase, IBelmeRixAutoL2CapPsm
    {
        /// <summary>
        /// Weak, so a proxy kept by a caller, such as the one RegisterPsm returns, does not keep
        /// the registration record alive.
        /// </summary>
        private WeakReference m_registeredPsm;

        public BelmeRixAutoL2CapRegisteredPsm(BelmeRixRegisteredPsmInfo registeredPsm)
        {
            m_registeredPsm = new WeakReference(registeredPsm);
        }

        private BelmeRixRegisteredPsmInfo GetRegisteredPsmInfo()
        {
            return Strong<BelmeRixRegisteredPsmInfo>(m_registeredPsm, "Attempt to access the profile info object after it has been disposed");
        }

        public ushort PSM 
        {
            get { return SafeCallCustom(() =>
                {
                    var registeredPsm = GetRegisteredPsmInfo();
                    return registeredPsm.PSM;
                });
            }
        }

        public ushort ReceiveLowWatermark
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    var registeredPsm = GetRegisteredPsmInfo();
                    return registeredPsm.ReceiveLowWatermark;
                });
            }
        }
        
    }
}
