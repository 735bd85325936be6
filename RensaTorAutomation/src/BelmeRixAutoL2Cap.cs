/*
 * Enum and parameter objects for LE credit-based L2CAP channels. There are requests to open a
 * channel, answer an incoming one, send credits, send data and disconnect, plus the objects passed
 * to the matching callbacks and a PSM registration. Each class assigns its private-set properties
 * once, in its constructor. Every class derives from MarshalByRefObject, so code in another
 * AppDomain reaches an instance through a proxy.
 */
using System;
using System.Text;

namespace RensaTor.Automation
{
    #region L2Cap Enums

    /// <summary>
    /// Backed by ushort, so every member fits a 16-bit field; casting a ushort outside the listed
    /// values still compiles and yields an unnamed value.
    /// </summary>
    public enum BelmeRixAutoL2CapCbfcResponseResult : ushort
    {
        RESULT_SUCCESSFUL = 0x0000,
        CONNECTION_PENDING = 0x0001,
        LE_PSM_NOT_SUPPORTED = 0x0002,
        CONNECTION_REFUSED_SECURITY_BLOCK = 0x0003,
        CONNECTION_REFUSED_NO_RESOURCE = 0x0004,
        RESULT_COMMAND_TIMEOUT = 0X2318,
        RESULT_INCORRECT_SDU_LENGTH = 0x2347,
        RESULT_NOT_ENOUGH_CREDITS = 0x2371,
        RESULT_CREDIT_OVERFLOW = 0x2373,
        RESULT_UNACCEPTABLE_CREDIT_VALUE = 0x2374,
        UNKNOWN = 0xFFFF,       	//to denote a response code other than any defined above
        /// <summary>
        /// These aliases share values with RESULT_SUCCESSFUL and UNKNOWN, so they compare equal to
        /// them, and ToString or Enum.GetName on such a value may return either name.
        /// </summary>
        Success = RESULT_SUCCESSFUL,
        UnknownError = UNKNOWN
    }

    #endregion

    #region L2Cap Parameter Classes

    [Serializable]
    public class BelmeRixAutoL2capCbfcEstablishConnectionInfo : MarshalByRefObject
    {
        public UInt16 RemotePSM { get; private set; }

        public UInt16 LocalPSM { get; private set; }

        public UInt16 MTU { get; private set; }

        public UInt16 MPS { get; private set; }

        public UInt16 InitialCredit { get; private set; }

        public bool AutoSendCreditsWhenLow { get; private set; }

        public UInt16 AutoSendCreditValue { get; private set; }

        /// <summary>
        /// The short form turns automatic credit sending off with a credit value of 1. For example,
        /// (0x0080, 0x0081, 512, 247, 10) equals the full constructor called with those five values
        /// plus false and 1.
        /// </summary>
        public BelmeRixAutoL2capCbfcEstablishConnectionInfo(UInt16 remotePSM, UInt16 localPSM,
            UInt16 mtu, UInt16 mps, UInt16 initialCredit)
            : this(remotePSM, localPSM, mtu, mps, initialCredit, false, 1)
        { }

        /// <summary>
        /// All values are stored as passed; nothing here checks MTU against MPS or that a credit
        /// count is non-zero.
        /// </summary>
        public BelmeRixAutoL2capCbfcEstablishConnectionInfo(UInt16 remotePSM, UInt16 localPSM,
            UInt16 mtu, UInt16 mps, UInt16 initialCredit, bool autoSendCreditsWhenLow, UInt16 autoSendCreditsValue)
        {
            this.RemotePSM = remotePSM;
            this.LocalPSM = localPSM;
            this.MTU = mtu;
            this.MPS = mps;
            this.InitialCredit = initialCredit;
            this.AutoSendCreditsWhenLow = autoSendCreditsWhenLow;
            this.AutoSendCreditValue = autoSendCreditsValue;
        }
    }

    [Serializable]
    public class BelmeRixAutoL2capCbfcConnectionResponseInfo : MarshalByRefObject
    {
        public BelmeRixAutoL2CapCbfcResponseResult ResponseCode { get; private set; }

        public UInt16 MTU { get; private set; }

        public UInt16 MPS { get; private set; }

        public UInt16 InitialCredit { get; private set; }

        public bool AutoSendCreditsWhenLow { get; private set; }

        public UInt16 AutoSendCreditValue { get; private set; }

        /// <summary>
        /// Like the establish request, the short form defaults to no automatic credits and a credit
        /// value of 1.
        /// </summary>
        public BelmeRixAutoL2capCbfcConnectionResponseInfo(BelmeRixAutoL2CapCbfcResponseResult responseCode,
            UInt16 mtu, UInt16 mps, UInt16 initialCredit)
            : this(responseCode, mtu, mps, initialCredit, false, 1)
        { }

        /// <summary>
        /// ResponseCode is stored as given, so an unnamed value cast from ushort is kept as is
        /// rather than mapped to UNKNOWN.
        /// </summary>
        public BelmeRixAutoL2capCbfcConnectionResponseInfo(BelmeRixAutoL2CapCbfcResponseResult responseCode,
            UInt16 mtu, UInt16 mps, UInt16 initialCredit, bool autoSendCreditsWhenLow, UInt16 autoSendCreditsValue)
        {
            this.ResponseCode = responseCode;
            this.MTU = mtu;
            this.MPS = mps;
            this.InitialCredit = initialCredit;
            this.AutoSendCreditsWhenLow = autoSendCreditsWhenLow;
            this.AutoSendCreditValue = autoSendCreditsValue;
        }
    }

    [Serializable]
    public class BelmeRixAutoL2capCbfcSendFlowControlCreditInfo : MarshalByRefObject
    {
        public IBelmeRixAutoConnectedPeerL2CapCbfc L2CapConnection { get; private set; }

        public UInt16 Credits { get; private set; }

        /// <summary>
        /// Credits is a UInt16, so one request can carry at most 65535.
        /// </summary>
        public BelmeRixAutoL2capCbfcSendFlowControlCreditInfo(IBelmeRixAutoConnectedPeerL2CapCbfc l2capConnection, UInt16 credits)
        {
            this.L2CapConnection = l2capConnection;
            this.Credits = credits;
        }
    }

    [Serializable]
    public class BelmeRixAutoL2capCbfcSendDataInfo : MarshalByRefObject
    {
        public IBelmeRixAutoConnectedPeerL2CapCbfc L2CapConnection { get; private set; }

        public byte[] Data { get; private set; }

        /// <summary>
        /// With no bytes, Data is an empty array; an explicit null stays null; any array passed in
        /// is kept by reference, not copied.
        /// </summary>
        public BelmeRixAutoL2capCbfcSendDataInfo(IBelmeRixAutoConnectedPeerL2CapCbfc l2capConnection, params byte[] data)
        {
            this.L2CapConnection = l2capConnection;
            this.Data = data;
        }

        /// <summary>
        /// Encodes the text before chaining: "AB" with Encoding.ASCII becomes {0x41, 0x42}. A null
        /// encoding throws NullReferenceException, and a null string throws ArgumentNullException
        /// from GetBytes.
        /// </summary>
        public BelmeRixAutoL2capCbfcSendDataInfo(IBelmeRixAutoConnectedPeerL2CapCbfc l2capConnection, string stringData, Encoding dataEncoding)
            : this(l2capConnection, dataEncoding.GetBytes(stringData)) { }
    }

    [Serializable]
    public class BelmeRixAutoL2capCbfcSendDisconnectInfo : MarshalByRefObject
    {
        public IBelmeRixAutoConnectedPeerL2CapCbfc L2CapConnection { get; private set; }

        public BelmeRixAutoL2capCbfcSendDisconnectInfo(IBelmeRixAutoConnectedPeerL2CapCbfc l2capConnection)
        {
            this.L2CapConnection = l2capConnection;
        }
    }

    #endregion

    #region L2Cap CallBacks Parameter Classes
    /// <summary>
    /// Passed to BelmeRixAutoL2CapCbfcConnectionIndicationCb, whose return value answers it; the
    /// channel is named only by LocalCID, because no connection object is included.
    /// </summary>
    [Serializable]
    public class BelmeRixAutoL2CapCbfcConnectionIndicationInfo : MarshalByRefObject
    {
        public UInt16 LocalCID { get; private set; }

        public UInt16 LocalPSM { get; private set; }

        public UInt16 MTU { get; private set; }

        public UInt16 MPS { get; private set; }

        public UInt16 InitialCredit { get; private set; }

        public BelmeRixAutoL2CapCbfcConnectionIndicationInfo(UInt16 localCID, UInt16 localPSM, UInt16 mtu, UInt16 mps, UInt16 initialCredit)
        {
            this.LocalCID = localCID;
            this.LocalPSM = localPSM;
            this.MTU = mtu;
            this.MPS = mps;
            this.InitialCredit = initialCredit;
        }
    }

    /// <summary>
    /// Like the connection indication, this names the channel by LocalCID alone.
    /// </summary>
    [Serializable]
    public class BelmeRixAutoL2CapCbfcDisconnectIndicationInfo : MarshalByRefObject
    {
        public UInt16 LocalCID { get; private set; }

        public BelmeRixAutoL2CapCbfcDisconnectIndicationInfo(UInt16 localCID)
        {
            this.LocalCID = localCID;
        }
    }

    [Serializable]
    public class BelmeRixAutoL2CapCbfcDataReceivedInfo : MarshalByRefObject
    {
        public IBelmeRixAutoConnectedPeerL2CapCbfc L2CapConnection { get; private set; }

        public BelmeRixAutoL2CapCbfcResponseResult ResultCode { get; private set; }

        public byte[] ReceivedData { get; private set; }

        /// <summary>
        /// ResultCode travels with the bytes; ReceivedData is stored as passed, and an explicit
        /// null argument leaves it null.
        /// </summary>
        public BelmeRixAutoL2CapCbfcDataReceivedInfo(IBelmeRixAutoConnectedPeerL2CapCbfc l2capConnection, BelmeRixAutoL2CapCbfcResponseResult resultCode, params byte[] receivedData)
        {
            this.L2CapConnection = l2capConnection;
            this.ResultCode = resultCode;
            this.ReceivedData = receivedData;
        }
    }

    [Serializable]
    public class BelmeRixAutoL2CapCbfcRxCreditIndicationInfo : MarshalByRefObject
    {
        public IBelmeRixAutoConnectedPeerL2CapCbfc L2CapConnection { get; private set; }

        public UInt16 Credits { get; private set; }

        public BelmeRixAutoL2CapCbfcRxCreditIndicationInfo(IBelmeRixAutoConnectedPeerL2CapCbfc l2capConnection, UInt16 credits)
        {
            this.L2CapConnection = l2capConnection;
            this.Credits = credits;
        }
    }

    /// <summary>
    /// Unlike the receive-side credit indication, this transmit-side one also carries a ResultCode
    /// alongside the credit count.
    /// </summary>
    [Serializable]
    public class BelmeRixAutoL2CapCbfcTxCreditIndicationInfo : MarshalByRefObject
    {
        public IBelmeRixAutoConnectedPeerL2CapCbfc L2CapConnection { get; private set; }

        public UInt16 Credits { get; private set; }

        public BelmeRixAutoL2CapCbfcResponseResult ResultCode { get; private set; }

        public BelmeRixAutoL2CapCbfcTxCreditIndicationInfo(IBelmeRixAutoConnectedPeerL2CapCbfc l2capConnection, BelmeRixAutoL2CapCbfcResponseResult resultCode, UInt16 credits)
        {
            this.L2CapConnection = l2capConnection;
            this.ResultCode = resultCode;
            this.Credits = credits;
        }
    }

    #endregion

    [Serializable]
    public class BelmeRixAutoL2CapRegisterPsmInfo : MarshalByRefObject
    {
        public UInt16 PSM { get; private set; }

        public UInt16 ReceiveLowWatermark { get; private set; }

        public BelmeRixAutoL2CapRegisterPsmInfo(UInt16 psm, UInt16 receiveLowWatermark)
        {
            this.PSM = psm;
            this.ReceiveLowWatermark = receiveLowWatermark;
        }
    }
}
