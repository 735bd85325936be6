/*
 * Wraps one of three pairing events in one command type, so pairing code can switch on
 * PairingRequestType instead of on the event class. The event is kept as ResponsePacket, and
 * GetBytes serializes it unchanged, so the wrapper adds no bytes of its own.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// A request of a pairing procedure for the user: enter a passkey, show a passkey, or compare
    /// a number; made from the passkey entry, passkey display or numeric comparison event.
    /// </summary>
    public class BelmeRixPairingProcedureRequest : BelmeRixProtocolCmdBase
    {
        private readonly BelmeRixPairingRequestType m_pairingRequestType;
        private readonly BelmeRixProtocolCmdBase m_responsePacket;
        private readonly UInt32 m_passKey;

        /// <summary>
        /// A passkey entry carries no number because the user supplies it, so PassKey is 0 here.
        /// </summary>
        public BelmeRixPairingProcedureRequest(BelmeRixEvtPasskeyEntryRequest request)
            : this(BelmeRixPairingRequestType.BelmeRixPasskeyEntry, request, 0)
        {
        }

        public BelmeRixPairingProcedureRequest(BelmeRixEvtPasskeyDisplayRequest request)
            : this(BelmeRixPairingRequestType.BelmeRixPasskeyDisplay, request, request.DisplayData.Value)
        {
        }

        /// <summary>
        /// For display and numeric comparison, the number is copied out of the event as a uint at
        /// construction.
        /// </summary>
        public BelmeRixPairingProcedureRequest(BelmeRixEvtNumericComparisonRequest request)
            : this(BelmeRixPairingRequestType.BelmeRixNumericComparison, request, request.PassKey.Value)
        {
        }

        private BelmeRixPairingProcedureRequest(BelmeRixPairingRequestType type, BelmeRixProtocolCmdBase responsePacket, UInt32 passKey)
            : base("PAIRING_PROCEDURE_REQUEST", "GAP")
        {
            m_pairingRequestType = type;
            m_responsePacket = responsePacket;
            m_passKey = passKey;
        }

        public BelmeRixPairingRequestType PairingRequestType
        {
            get { return m_pairingRequestType; }
        }

        public BelmeRixProtocolCmdBase ResponsePacket
        {
            get { return m_responsePacket; }
        }

        public UInt32 PassKey
        {
            get { return m_passKey; }
        }

        public override void GetBytes(out byte[] bytes)
        {
            m_responsePacket.GetBytes(out bytes);
        }
    }
}
