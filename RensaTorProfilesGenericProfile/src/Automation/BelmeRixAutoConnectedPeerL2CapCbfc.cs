/*
 * Presents an L2CAP credit-based channel to automation clients as a set of read-only numbers. The
 * channel is held only weakly. Each getter resolves it through GetConnection inside SafeCallCustom
 * and reads a single value, either from the channel's ChannelInfo or from the channel itself.
 * GetConnection hands Strong the AccessDisposedL2CAPConnection resource message for the case where
 * the channel is no longer available.
 */
using System;
using RensaTor.Automation;
using RensaTor.Framework.Automation;
using RensaTor.Profiles.GenericProfile.Model;

namespace RensaTor.Profiles.GenericProfile.Automation
{
    public class BelmeRixAutoConnectedPeerL2CapCbfc : BelmeRixAutoBase, IBelmeRixAutoConnectedPeerL2CapCbfc
    {
        /// <summary>
        /// Weak, so this proxy does not keep the channel alive after its owner lets it go.
        /// </summary>
        private WeakReference m_connection;

        private BelmeRixL2CapChannel GetConnection()
        {
            return Strong<BelmeRixL2CapChannel>(m_connection, CyneRenResource.AccessDisposedL2CAPConnection);
        }

        public BelmeRixAutoConnectedPeerL2CapCbfc(BelmeRixL2CapChannel channel)
        {
            m_connection = new WeakReference(channel);
        }

        public ushort LocalCID
        {
            get
            {
                return SafeCallCustom(() =>
                    {
                        // GetConnection cannot yield null here: a dead channel is reported by
                        // Strong instead.
                        var channel = GetConnection();
                        return channel.ChannelInfo.ChannelID;
                    });
            }
        }

        public ushort RemotePSM
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    var channel = GetConnection();
                    // Only the PSM comes from the remote side; the MTU and MPS getters below
                    // return the local values.
                    return channel.ChannelInfo.RemotePSM;
                });
            }
        }

        public ushort MTU
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    var channel = GetConnection();
                    // MTU maps to LocalMtu; no remote MTU is exposed by this proxy.
                    return channel.ChannelInfo.LocalMtu;
                });
            }
        }

        public ushort MPS
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    var channel = GetConnection();
                    return channel.ChannelInfo.LocalMps;
                });
            }
        }

        public ushort Credit
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    var channel = GetConnection();
                    // Read from the channel's AvailableCredit rather than from ChannelInfo, so
                    // each read asks the channel anew.
                    return channel.AvailableCredit;
                });
            }
        }
        
    }
}
