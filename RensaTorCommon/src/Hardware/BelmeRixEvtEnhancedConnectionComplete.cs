/*
 * Reads and writes the dongle event tagged 069B, which carries a status byte, a connection handle,
 * a role byte, three device addresses and three timing words. Create reads the fields one after
 * another from data, each starting where the previous read left index. It returns false with a
 * null object if any read fails or throws. GetBytes concatenates the fields in the same order, so
 * the two methods must change together.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// A connection was made, with the resolvable private addresses used.
    /// 
    /// Value : 0x069B
    /// </summary>
    [BelmeRixDongleCmd("069B")]
    public class BelmeRixEvtEnhancedConnectionComplete : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// The fields are listed in wire order, and Create and GetBytes both walk them in this
        /// sequence.
        /// </summary>
        private BelmeRixByte m_status;
        private BelmeRixWord m_connectionHandle;
        private BelmeRixByte m_role;
        private BelmeRixBdAddr m_peerBdAddr;
        private BelmeRixBdAddr m_localResolvablePvtAddress;
        private BelmeRixBdAddr m_peerResolvablePvtAddress;
        private BelmeRixWord m_connectionInterval;
        private BelmeRixWord m_slaveLatency;
        private BelmeRixWord m_supervisionTimeout;

        /// <summary>
        /// Builds an event from values already in hand, for example to produce bytes through
        /// GetBytes. Nothing is checked here.
        /// </summary>
        public BelmeRixEvtEnhancedConnectionComplete(BelmeRixByte status, BelmeRixWord connectionHandle, BelmeRixByte role, BelmeRixBdAddr peerBdAddr, BelmeRixBdAddr localResolvablePvtAddress, BelmeRixBdAddr peerResolvablePvtAddress, BelmeRixWord connectionInterval, BelmeRixWord slaveLatency, BelmeRixWord supervisionTimeout)
            : base("EVT_ENHANCED_CONNECTION_COMPLETE", "GAP")
        {
            m_status = status;
            m_connectionHandle = connectionHandle;
            m_role = role;
            m_peerBdAddr = peerBdAddr;
            m_localResolvablePvtAddress = localResolvablePvtAddress;
            m_peerResolvablePvtAddress = peerResolvablePvtAddress;
            m_connectionInterval = connectionInterval;
            m_slaveLatency = slaveLatency;
            m_supervisionTimeout = supervisionTimeout;
        }

        /// <summary>
        /// Private, so only Create in this class can make the empty instance it then fills through
        /// out arguments.
        /// </summary>
        private BelmeRixEvtEnhancedConnectionComplete()
            : base("EVT_ENHANCED_CONNECTION_COMPLETE", "GAP")
        {
        }

        public BelmeRixByte Status
        {
            get { return m_status; }
        }

        public BelmeRixWord ConnectionHandle
        {
            get { return m_connectionHandle; }
        }

        public BelmeRixByte Role
        {
            get { return m_role; }
        }

        public BelmeRixBdAddr PeerBdAddr
        {
            get { return m_peerBdAddr; }
        }

        public BelmeRixBdAddr LocalResolvablePvtAddress
        {
            get { return m_localResolvablePvtAddress; }
        }

        public BelmeRixBdAddr PeerResolvablePvtAddress
        {
            get { return m_peerResolvablePvtAddress; }
        }

        public BelmeRixWord ConnectionInterval
        {
            get { return m_connectionInterval; }
        }

        public BelmeRixWord SlaveLatency
        {
            get { return m_slaveLatency; }
        }

        public BelmeRixWord SupervisionTimeout
        {
            get { return m_supervisionTimeout; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtEnhancedConnectionComplete obj)
        {
            bool result = false;
            obj = null;
            try
            {
                // Each read starts where the previous one left index: status, handle and role,
                // then three addresses, then the interval, latency and timeout words.
                obj = new BelmeRixEvtEnhancedConnectionComplete();
                result = BelmeRixByte.Create(data, ref index, out obj.m_status);
                if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_role);
                if (!result) return result;
                // The three addresses come back to back, so the peer address, the local resolvable
                // address and the peer resolvable address are told apart only by position.
                result = BelmeRixBdAddr.Create(data, ref index, out obj.m_peerBdAddr);
                if (!result) return result;
                result = BelmeRixBdAddr.Create(data, ref index, out obj.m_localResolvablePvtAddress);
                if (!result) return result;
                result = BelmeRixBdAddr.Create(data, ref index, out obj.m_peerResolvablePvtAddress);
                if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_connectionInterval);
                if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_slaveLatency);
                if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_supervisionTimeout);
                // Every field is required. A failing read at any step returns false here, and the
                // finally block then sets obj to null.
                if (!result) return result;
                result = true;
            }
            catch (Exception)
            {
                // An exception from any reader becomes a false return rather than reaching the
                // caller.
                result = false;
            }
            finally
            {
                if (!result)
                {
                    obj = null;
                }
            }
            return result;
        }

        /// <summary>
        /// Writes the nine fields in the order Create reads them. Parsing these bytes again gives
        /// the same values, provided each field type writes back what it reads.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];
            byte[] temp = null;
            m_status.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_connectionHandle.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_role.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_peerBdAddr.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_localResolvablePvtAddress.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_peerResolvablePvtAddress.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_connectionInterval.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_slaveLatency.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_supervisionTimeout.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
