/*
 * Exposes L2CAP CBFC channels on a connected peer. A registered PSM carries a receive low
 * watermark. Each open channel is keyed by its local CID and reports its remote PSM, MTU, MPS and
 * current Credit. Channels are opened, closed, written to and given credits through info structs.
 * Incoming connections, data, disconnects and RX and TX credit indications each arrive through
 * their own registered callback.
 */
using System;
using System.Collections.Generic;

namespace RensaTor.Automation
{
    public interface IBelmeRixAutoL2CapPsm
    {
        UInt16 PSM { get; }
        UInt16 ReceiveLowWatermark { get; }
    }

    public interface IBelmeRixAutoConnectedPeerL2CapCbfc
    {
        UInt16 LocalCID { get; }
        UInt16 RemotePSM { get; }
        UInt16 MTU { get; }
        UInt16 MPS { get; }
        UInt16 Credit { get; }
    }

    public interface IBelmeRixAutoPeerL2capCbfc
    {
        IEnumerable<IBelmeRixAutoConnectedPeerL2CapCbfc> L2CapCbfcConnections { get; }
        Int32 L2CapCbfcConnectionsCount { get; }
        /// <summary>
        /// Finds an open channel by the LocalCID it reports; the channel comes back through
        /// l2capConnection, alongside a BelmeRixAutoErr status.
        /// </summary>
        BelmeRixAutoErr GetConnectedPeerL2CapCbfc(UInt16 localCID,
            out IBelmeRixAutoConnectedPeerL2CapCbfc l2capConnection);
        BelmeRixAutoErr EstablishConnection(BelmeRixAutoL2capCbfcEstablishConnectionInfo info,
            out IBelmeRixAutoConnectedPeerL2CapCbfc l2capConnection);
        BelmeRixAutoErr TerminateConnection(BelmeRixAutoL2capCbfcSendDisconnectInfo info);
        BelmeRixAutoErr SendData(BelmeRixAutoL2capCbfcSendDataInfo info);
        BelmeRixAutoErr SendFlowControlCredits(BelmeRixAutoL2capCbfcSendFlowControlCreditInfo info);
        BelmeRixAutoErr RegisterConnectionIndicationCallback(BelmeRixAutoL2CapCbfcConnectionIndicationCb cb);
        BelmeRixAutoErr RegisterDataReceivedCallback(BelmeRixAutoL2CapCbfcDataReceivedCb cb);
        BelmeRixAutoErr RegisterConnectionTerminateIndicationCallback(BelmeRixAutoL2CapCbfcDisconnectIndicationCb cb);
        BelmeRixAutoErr RegisterRxCreditIndicationCallback(BelmeRixAutoL2CapCbfcRxCreditIndicationCb cb);
        BelmeRixAutoErr RegisterTxCreditIndicationCallback(BelmeRixAutoL2CapCbfcTxCreditIndicationCb cb);
    }

}
