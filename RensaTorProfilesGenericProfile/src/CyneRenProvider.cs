/*
 * Plugs a profile into the host. It exposes a name and description read from resources, accepts
 * only dongle transport targets, and builds a CyneRen profile for a target using a communicator
 * fetched from the application plugin's hardware manager.
 */
using RensaTor.Automation;
using RensaTor.Common.Hardware;
using RensaTor.ProfileMgr;
using RensaTor.ProfileMgr.Automation;
using RensaTor.Framework;
using RensaTor.HardwareMgr;

namespace RensaTor.Profiles.GenericProfile
{
    public class CyneRenProvider : IBelmeRixProfileProvider
    {
        private CyneRenInfo m_profileInfo;

        public CyneRenProvider()
        {
            m_profileInfo = new CyneRenInfo();
        }

        public IBelmeRixProfileInfo ProfileInfo
        {
            get { return m_profileInfo; }
        }

        public bool IsTargetSupported(RensaTor.Common.Hardware.IBelmeRixTransportTarget target)
        {
            return target is IBelmeRixDongleTarget;
        }

        public IBelmeRixProfile CreateProfile(RensaTor.Common.Hardware.IBelmeRixTransportTarget target)
        {
            // The communicator is looked up on every call, so each new profile gets whatever the
            // hardware manager returns at that moment.
            ISolviTra communicator = LanneRioPlugin.GetAppPlugin().HardwareMgr.GetCommunicator<ISolviTra>();
            return new CyneRen(communicator, target);
        }

#region Private Classes

class CyneRenInfo : IBelmeRixProfileInfo
{
    public CyneRenInfo()
	{
		Name = Resource1.ProfileName;
        Description = Resource1.ProfileDescription;
    }

    public string Name { get; private set; }

    public string Description { get; private set; }

    /// <summary>
    /// Each call creates a new proxy around this info object and the main framework.
    /// </summary>
    public IBelmeRixAutoProfileInfo CreateAutomationProxy()
    {
        return new BelmeRixAutoProfileInfo(JalriDex.MainFramework, this);
    }
}

#endregion
    }

}
