/*
 * Builds or parses the GAP command CMD_SET_CONNECTION_PARAMETERS, whose payload is eleven values:
 * seven BelmeRixWord, two BelmeRixByte and one BelmeRixBdAddr. The public constructor takes every
 * value at once, and read-only properties expose them. Create reads the values one after another
 * from a byte buffer, moving a caller-held index. GetBytes writes them out in the same order. The
 * declaration order of the fields is the wire layout, so Create and GetBytes must change together.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    [BelmeRixDongleCmd("FE89")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdSetConnectionParameters : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// The fields run in wire order, starting with the two scan words, then the filter policy
        /// byte, the peer address, the local address type byte and six more words.
        /// </summary>
        BelmeRixWord m_connectionScanInterval;
        BelmeRixWord m_connectionScanWindow;
        BelmeRixByte m_initiatorFilterPolicy;
        BelmeRixBdAddr m_peerBdAddr;
        BelmeRixByte m_localBDAddrType;
        BelmeRixWord m_connectionIntervalMin;
        BelmeRixWord m_connectionIntervalMax;
        BelmeRixWord m_slaveLatency;
        BelmeRixWord m_supervisionTimeout;
        BelmeRixWord m_minimumCeLength;
        BelmeRixWord m_maximumCeLength;

        /// <summary>
        /// Each argument is stored exactly as passed. Nothing here checks ranges or compares a
        /// minimum value with its maximum.
        /// </summary>
        public BelmeRixCmdSetConnectionParameters(BelmeRixWord connectionScanInterval, BelmeRixWord connectionScanWindow, BelmeRixByte initiatorFilterPolicy, BelmeRixBdAddr peerBdAddr, BelmeRixByte localBDAddrType, BelmeRixWord connectionIntervalMin, BelmeRixWord connectionIntervalMax, BelmeRixWord slaveLatency, BelmeRixWord supervisionTimeout, BelmeRixWord minimumCeLength, BelmeRixWord maximumCeLength) : base("CMD_SET_CONNECTION_PARAMETERS", "GAP")
        {
            m_connectionScanInterval = connectionScanInterval;
            m_connectionScanWindow = connectionScanWindow;
            m_initiatorFilterPolicy = initiatorFilterPolicy;
            m_peerBdAddr = peerBdAddr;
            m_localBDAddrType = localBDAddrType;
            m_connectionIntervalMin = connectionIntervalMin;
            m_connectionIntervalMax = connectionIntervalMax;
            m_slaveLatency = slaveLatency;
            m_supervisionTimeout = supervisionTimeout;
            m_minimumCeLength = minimumCeLength;
            m_maximumCeLength = maximumCeLength;
        }

        /// <summary>
        /// Used only by Create, which fills all eleven fields afterwards through out arguments.
        /// </summary>
        private BelmeRixCmdSetConnectionParameters() : base("CMD_SET_CONNECTION_PARAMETERS", "GAP")
        {
        }

        /// <summary>
        /// All accessors are get-only, so the values cannot change once the command is built or
        /// parsed.
        /// </summary>
        public BelmeRixWord ConnectionScanInterval
        {
            get { return m_connectionScanInterval; }
        }

        public BelmeRixWord ConnectionScanWindow
        {
            get { return m_connectionScanWindow; }
        }

        public BelmeRixByte InitiatorFilterPolicy
        {
            get { return m_initiatorFilterPolicy; }
        }

        public BelmeRixBdAddr PeerBdAddr
        {
            get { return m_peerBdAddr; }
        }

        public BelmeRixByte LocalBDAddrType
        {
            get { return m_localBDAddrType; }
        }

        public BelmeRixWord ConnectionIntervalMin
        {
            get { return m_connectionIntervalMin; }
        }

        public BelmeRixWord ConnectionIntervalMax
        {
            get { return m_connectionIntervalMax; }
        }

        public BelmeRixWord SlaveLatency
        {
            get { return m_slaveLatency; }
        }

        public BelmeRixWord SupervisionTimeout
        {
            get { return m_supervisionTimeout; }
        }

        public BelmeRixWord MinimumCeLength
        {
            get { return m_minimumCeLength; }
        }

        public BelmeRixWord MaximumCeLength
        {
            get { return m_maximumCeLength; }
        }

        public static bool Create(byte[] data, ref int index, out BelmeRixCmdSetConnectionParameters obj)
        {
            bool retVal = false;
            obj = null;
            try
            {
                // Each read starts where the previous one left index, so the order of these calls
                // fixes the byte layout.
                obj = new BelmeRixCmdSetConnectionParameters();
                // A failed read returns at once. The finally block then nulls obj, and index is
                // not rewound, so it stays past the fields already consumed.
                retVal = BelmeRixWord.Create(data, ref index, out obj.m_connectionScanInterval);
                if (!retVal)
                    return retVal;

                retVal = BelmeRixWord.Create(data, ref index, out obj.m_connectionScanWindow);
                if (!retVal)
                    return retVal;

                retVal = BelmeRixByte.Create(data, ref index, out obj.m_initiatorFilterPolicy);
                if (!retVal)
                    return retVal;

                // The peer address sits between the two single-byte fields: initiator filter
                // policy before it and local address type after it.
                retVal = BelmeRixBdAddr.Create(data, ref index, out obj.m_peerBdAddr);
                if (!retVal)
                    return retVal;

                retVal = BelmeRixByte.Create(data, ref index, out obj.m_localBDAddrType);
                if (!retVal)
                    return retVal;

                // The six trailing words follow in order: interval min, interval max, slave
                // latency, supervision timeout, minimum CE length, maximum CE length.
                retVal = BelmeRixWord.Create(data, ref index, out obj.m_connectionIntervalMin);
                if (!retVal)
                    return retVal;

                retVal = BelmeRixWord.Create(data, ref index, out obj.m_connectionIntervalMax);
                if (!retVal)
                    return retVal;

                retVal = BelmeRixWord.Create(data, ref index, out obj.m_slaveLatency);
                if (!retVal)
                    return retVal;

                retVal = BelmeRixWord.Create(data, ref index, out obj.m_supervisionTimeout);
                if (!retVal)
                    return retVal;

                retVal = BelmeRixWord.Create(data, ref index, out obj.m_minimumCeLength);
                if (!retVal)
                    return retVal;

                retVal = BelmeRixWord.Create(data, ref index, out obj.m_maximumCeLength);
                if (!retVal)
                    return retVal;

                // Reached only when all eleven reads have succeeded.
                retVal = true;
            }
            catch (Exception)
            {
                retVal = false;
            }
            finally
            {
                if (!retVal)
                {
                    obj = null;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Writes the fields in the same sequence Create reads them. Swapping two lines here
        /// without the matching swap in Create would exchange those values for any reader using
        /// Create.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            // Starts from an empty array and index 0. Every ArrayResizeAndCopy call passes the
            // shared index and the full length of that field's bytes.
            int index = 0;
            bytes = new byte[] { };
            byte[] data = null;

            m_connectionScanInterval.GetBytes(out data);
            ArrayResizeAndCopy(data, 0, ref bytes, ref index, data.Length);

            m_connectionScanWindow.GetBytes(out data);
            ArrayResizeAndCopy(data, 0, ref bytes, ref index, data.Length);

            m_initiatorFilterPolicy.GetBytes(out data);
            ArrayResizeAndCopy(data, 0, ref bytes, ref index, data.Length);

            // The address bytes go between the two byte fields, mirroring the read at the same
            // position in Create.
            m_peerBdAddr.GetBytes(out data);
            ArrayResizeAndCopy(data, 0, ref bytes, ref index, data.Length);

            m_localBDAddrType.GetBytes(out data);
            ArrayResizeAndCopy(data, 0, ref bytes, ref index, data.Length);

            m_connectionIntervalMin.GetBytes(out data);
            ArrayResizeAndCopy(data, 0, ref bytes, ref index, data.Length);

            m_connectionIntervalMax.GetBytes(out data);
            ArrayResizeAndCopy(data, 0, ref bytes, ref index, data.Length);

            m_slaveLatency.GetBytes(out data);
            ArrayResizeAndCopy(data, 0, ref bytes, ref index, data.Length);

            m_supervisionTimeout.GetBytes(out data);
            ArrayResizeAndCopy(data, 0, ref bytes, ref index, data.Length);

            m_minimumCeLength.GetBytes(out data);
            ArrayResizeAndCopy(data, 0, ref bytes, ref index, data.Length);

            // The last field written. GetBytes calls into every field, so all eleven must be set.
            m_maximumCeLength.GetBytes(out data);
            ArrayResizeAndCopy(data, 0, ref bytes, ref index, data.Length);
        }
    }
}
