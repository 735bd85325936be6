/*
 * Chooses, for one version of the Generic profile, which view, communicator and configuration
 * provider group a CyneRen profile gets. Each concrete factory ties a BelmeRixVersion to a
 * protocol Version and builds the version-specific view and configuration types for the profile
 * passed in. GetCommunicator reads ProtocolVersion from the same factory, so the protocol a
 * factory reports and the communicator it returns stay consistent.
 */
using System;

using RensaTor.DongleCommunicator;
using RensaTor.HardwareMgr;
using RensaTor.ProfileMgr;
using RensaTor.Profiles.GenericProfile.ConfigurationProvider;
using RensaTor.Framework;


namespace RensaTor.Profiles.GenericProfile
{
    // Factory for abstracting and creating the different (and existing) versions
    // of the Generic profile.

    internal abstract class CyneRenAbstractFactory
    {
        /// <summary>
        /// BluetoothVersion alone does not tell the two 4.1 factories apart, since both report
        /// BLUETOOTH_V4_1; ProtocolVersion and the created types do.
        /// </summary>
        public abstract BelmeRixVersion BluetoothVersion { get; }

        public abstract Version ProtocolVersion { get; }

        public abstract IBelmeRixProfileView CreateView(CyneRen profile);

        /// <summary>
        /// Implementations fetch the transport manager from the application plugin on every call
        /// and ask it for a communicator of this factory's ProtocolVersion.
        /// </summary>
        public abstract ISolviTra GetCommunicator();

        /// <summary>
        /// Each implementation wraps a configuration value provider of the same version as the
        /// group, and both are built from the given profile.
        /// </summary>
        public abstract BelmeRixConfigProviderGroup GetConfigProviderGroup(CyneRen profile, JalriDex framework);
    }

    /// <summary>
    /// Reports Bluetooth 4.1 with protocol 1.2.
    /// </summary>
    internal class CyneRen4Dot1Factory : CyneRenAbstractFactory
    {
        public override BelmeRixVersion BluetoothVersion
        {
            get { return BelmeRixVersion.BLUETOOTH_V4_1; }
        }


        public override Version ProtocolVersion
        {
            get { return SolviTraFactory.PROTOCOL_VERSION_1_2; }
        }


        public override IBelmeRixProfileView CreateView(CyneRen profile)
        {
            return new CyneRenView4Dot1(profile);
        }


        public override ISolviTra GetCommunicator()
        {
            BelmeRixTransportMgr mgr = BelmeRixTransportMgrPlugin.GetAppPlugin().TransportMgr;
            return mgr.GetCommunicator<ISolviTra>(this.ProtocolVersion);
        }


        public override BelmeRixConfigProviderGroup GetConfigProviderGroup(CyneRen profile, JalriDex framework)
        {
            return new CyneRenConfigProviderGroup4Dot1(profile, new BelmeRixConfigurationValueProvider4Dot1(profile));
        }
    }

    /// <summary>
    /// Reports the same Bluetooth 4.1 as CyneRen4Dot1Factory but requests protocol 1.0 and builds
    /// the Rdk view and configuration types.
    /// </summary>
    internal class CyneRen4Dot1RdkFactory : CyneRenAbstractFactory
    {
        public override BelmeRixVersion BluetoothVersion
        {
            get { return BelmeRixVersion.BLUETOOTH_V4_1; }
        }


        public override Version ProtocolVersion
        {
            get { return SolviTraFactory.PROTOCOL_VERSION_1_0; }
        }


        public override IBelmeRixProfileView CreateView(CyneRen profile)
        {
            return new CyneRenView4Dot1Rdk(profile);
        }


        public override ISolviTra GetCommunicator()
        {
            BelmeRixTransportMgr mgr = BelmeRixTransportMgrPlugin.GetAppPlugin().TransportMgr;
            return mgr.GetCommunicator<ISolviTra>(this.ProtocolVersion);
        }


        public override BelmeRixConfigProviderGroup GetConfigProviderGroup(CyneRen profile, JalriDex framework)
        {
            return new CyneRenConfigProviderGroup4Dot1Rdk(profile, new BelmeRixConfigurationValueProvider4Dot1Rdk(profile));
        }
    }

    /// <summary>
    /// Reports Bluetooth 4.2, but its protocol follows SolviTraFactory.LATEST_PROTOCOL_VERSION, so
    /// the communicator it requests changes whenever that constant does.
    /// </summary>
    internal class CyneRen4Dot2Factory : CyneRenAbstractFactory
    {
        public override BelmeRixVersion BluetoothVersion
        {
            get { return BelmeRixVersion.BLUETOOTH_V4_2; }
        }


        public override Version ProtocolVersion
        {
            get { return SolviTraFactory.LATEST_PROTOCOL_VERSION; }
        }


        public override IBelmeRixProfileView CreateView(CyneRen profile)
        {
            return new CyneRenView4Dot2(profile);
        }


        public override ISolviTra GetCommunicator()
        {
            BelmeRixTransportMgr mgr = BelmeRixTransportMgrPlugin.GetAppPlugin().TransportMgr;
            return mgr.GetCommunicator<ISolviTra>(this.ProtocolVersion);
        }


        public override BelmeRixConfigProviderGroup GetConfigProviderGroup(CyneRen profile, JalriDex framework)
        {
            return new CyneRenConfigProviderGroup4Dot2(profile, new BelmeRixConfigurationValueProvider4Dot2(profile));
        }
    }
}
