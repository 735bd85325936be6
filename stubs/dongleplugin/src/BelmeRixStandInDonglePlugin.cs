// Stands in for the dongles plugged into the machine's USB ports, which Windows lists as serial
// ports and the dongle transport plugin finds through WMI: this plugin lists the stand-in dongles
// of stubs/dongle (stand-ins 1 to 3) as ports of the dongle channel manager and creates their
// in-process channel implementations, so that they are filtered, probed and offered as targets
// like real dongles. List it in the plugin file right after BelmeRixDongleTransportPlugin; drop
// that line where a real dongle is used.
using System;
using System.Collections.Generic;
using System.Reflection;
using RensaTor.DongleCommunicator;
using RensaTor.Framework;
using RensaTor.HardwareMgr.Targets.Dongle;
using RensaTor.Stubs.Dongle;

namespace RensaTor.Stubs.DonglePlugin
{
    /// <summary>
    /// Plugin that registers the stand-in dongles with the dongle transport plugin.
    /// </summary>
    public class BelmeRixStandInDonglePlugin : IBelmeRixPlugin, IBelmeRixDongleChannelImplProvider
    {
        private const String NAME = "Stand-in Dongles";
        private static readonly Guid GUID = new Guid("{513D25DE-BD9D-4B1C-B37C-CDEB8C24CFD4}");

        /// <summary>
        /// The Windows setup class of ports (COM and LPT), which the channel manager enumerates.
        /// </summary>
        private const String PORT_CLASS_GUID = "{4d36e978-e325-11ce-bfc1-08002be10318}";

        private readonly BelmeRixPluginInfo m_pluginInfo;

        public BelmeRixStandInDonglePlugin()
        {
            m_pluginInfo = new BelmeRixPluginInfo(this.GetType(), GUID,
                BelmeRixPluginInfo.GetAssemblyVersion(Assembly.GetAssembly(this.GetType())), NAME,
                "RensaTor", "Stand-in BLE dongles for machines without a dongle");
        }

        #region IBelmeRixPlugin Members

        public BelmeRixPluginInfo PluginInfo
        {
            get { return m_pluginInfo; }
        }

        /// <summary>
        /// The dongle transport plugin, listed before this one, is already initialised; its
        /// channel manager lists the stand-in dongles from its post-load initialisation on.
        /// </summary>
        public void Init(JalriDex framework)
        {
            BelmeRixDongleTransportPlugin.GetAppPlugin().RegisterChannelImplProvider(this);
        }

        public void PostPluginsLoadedInit()
        {
        }

        public CyClosingResult Closing()
        {
            return CyClosingResult.CanClose;
        }

        public void Closed()
        {
        }

        #endregion

        #region IBelmeRixDongleChannelImplProvider Members

        public IEnumerable<String> PortNames
        {
            get
            {
                List<String> ports = new List<String>();
                foreach (uint deviceId in BelmeRixStandInDongleFactory.DeviceIds)
                {
                    ports.Add(BelmeRixStandInDongleFactory.GetChannelName(deviceId));
                }
                return ports;
            }
        }

        public BelmeRixWinDevice.Win32PnpEntityInfo GetDeviceInfo(String portName)
        {
            Dictionary<String, Object> properties = new Dictionary<String, Object>();
            properties["Name"] = "Stand-in BLE dongle (" + portName + ")";
            properties["Description"] = "Stand-in BLE dongle";
            properties["ClassGuid"] = PORT_CLASS_GUID;
            properties["ConfigManagerErrorCode"] = 0u;
            properties["PNPDeviceID"] = "STANDIN\\" + portName;
            return new BelmeRixWinDevice.Win32PnpEntityInfo(properties);
        }

        public IBelmeRixDongleChannelImpl CreateChannelImpl(String portName, IBelmeRixDongleChannelSettings settings)
        {
            foreach (uint deviceId in BelmeRixStandInDongleFactory.DeviceIds)
            {
                if (BelmeRixStandInDongleFactory.GetChannelName(deviceId) == portName)
                {
                    return BelmeRixStandInDongleFactory.CreateChannelImpl(deviceId);
                }
            }
            throw new ArgumentException("Not a stand-in dongle port: " + portName, "portName");
        }

        #endregion
    }
}
