/*
 * Builds or parses the GAP command CMD_SET_SCAN_PARAMETERS, whose payload is eight values: five
 * BelmeRixByte and three BelmeRixWord. The public constructor takes them all, and read-only
 * properties expose them. Create reads them in declaration order from a buffer, advancing a
 * caller-held index. GetBytes writes them back in the same order, so the field sequence is the
 * byte layout on both paths.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    [BelmeRixDongleCmd("FE8B")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdSetScanParameters : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// Wire order: procedure type, scan type, interval, window, local address type, filter
        /// policy, timeout, duplicate filter policy.
        /// </summary>
        BelmeRixByte m_scanProcedureType;
        BelmeRixByte m_scanType;
        BelmeRixWord m_scanInterval;
        BelmeRixWord m_scanWindow;
        BelmeRixByte m_localBDAddrType;
        BelmeRixByte m_scanFilterPolicy;
        BelmeRixWord m_scanTimeout;
        BelmeRixByte m_duplicateFilterPolicy;

        /// <summary>
        /// Arguments are stored as given. Nothing here checks a range or compares the window with
        /// the interval.
        /// </summary>
        public BelmeRixCmdSetScanParameters(BelmeRixByte scanProcedureType, BelmeRixByte scanType, BelmeRixWord scanInterval, BelmeRixWord scanWindow, BelmeRixByte localBDAddrType, BelmeRixByte scanFilterPolicy, BelmeRixWord scanTimeout, BelmeRixByte duplicateFilterPolicy) : base("CMD_SET_SCAN_PARAMETERS", "GAP")
        {
            m_scanProcedureType = scanProcedureType;
            m_scanType = scanType;
            m_scanInterval = scanInterval;
            m_scanWindow = scanWindow;
            m_localBDAddrType = localBDAddrType;
            m_scanFilterPolicy = scanFilterPolicy;
            m_scanTimeout = scanTimeout;
            m_duplicateFilterPolicy = duplicateFilterPolicy;
        }

        /// <summary>
        /// Only Create uses this; it then fills every field through out arguments.
        /// </summary>
        private BelmeRixCmdSetScanParameters() : base("CMD_SET_SCAN_PARAMETERS", "GAP")
        {
        }

        /// <summary>
        /// Get-only accessors, so the parameters are fixed after construction or parsing.
        /// </summary>
        public BelmeRixByte ScanProcedureType
        {
            get { return m_scanProcedureType; }
        }

        public BelmeRixByte ScanType
        {
            get { return m_scanType; }
        }

        public BelmeRixWord ScanInterval
        {
            get { return m_scanInterval; }
        }
        
        public BelmeRixWord ScanWindow
        {
            get { return m_scanWindow; }
        }

        public BelmeRixByte LocalBDAddrType
        {
            get { return m_localBDAddrType; }
        }

        public BelmeRixByte ScanFilterPolicy
        {
            get { return m_scanFilterPolicy; }
        }
        
        public BelmeRixWord ScanTimeout
        {
            get { return m_scanTimeout; }
        }

        public BelmeRixByte DuplicateFilterPolicy
        {
            get { return m_duplicateFilterPolicy; }
        }

        public static bool Create(byte[] data, ref int index, out BelmeRixCmdSetScanParameters obj)
        {
            bool retVal = false;
			obj = null;
			try
			{
                obj = new BelmeRixCmdSetScanParameters();
                // Reads proceed field by field, each starting at the index the previous read left.
                retVal = BelmeRixByte.Create(data, ref index, out obj.m_scanProcedureType);
                // Any failed read returns immediately. Finally then sets obj to null, and index
                // keeps whatever advance the earlier reads made.
                if (!retVal)
                    return retVal;

                retVal = BelmeRixByte.Create(data, ref index, out obj.m_scanType);
                if (!retVal)
                    return retVal;

                // The interval and window are word-sized reads, unlike the byte reads on either
                // side of them.
                retVal = BelmeRixWord.Create(data, ref index, out obj.m_scanInterval);
                if (!retVal)
                    return retVal;

                retVal = BelmeRixWord.Create(data, ref index, out obj.m_scanWindow);
                if (!retVal)
                    return retVal;

                retVal = BelmeRixByte.Create(data, ref index, out obj.m_localBDAddrType);
                if (!retVal)
                    return retVal;

                retVal = BelmeRixByte.Create(data, ref index, out obj.m_scanFilterPolicy);
                if (!retVal)
                    return retVal;

                retVal = BelmeRixWord.Create(data, ref index, out obj.m_scanTimeout);
                if (!retVal)
                    return retVal;

                retVal = BelmeRixByte.Create(data, ref index, out obj.m_duplicateFilterPolicy);
                if (!retVal)
                    return retVal;

                // Set only after all eight fields have been read.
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
        /// Output order has to match Create exactly. Reordering here alone would shift every later
        /// field for a reader using Create.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            // Begins with an empty array at index 0. Each field's bytes are passed with their full
            // length and the shared running index.
            int index = 0;
            bytes = new byte[] { };
            byte[] data = null;

            m_scanProcedureType.GetBytes(out data);
            ArrayResizeAndCopy(data, 0, ref bytes, ref index, data.Length);

            m_scanType.GetBytes(out data);
            ArrayResizeAndCopy(data, 0, ref bytes, ref index, data.Length);

            m_scanInterval.GetBytes(out data);
            ArrayResizeAndCopy(data, 0, ref bytes, ref index, data.Length);

            m_scanWindow.GetBytes(out data);
            ArrayResizeAndCopy(data, 0, ref bytes, ref index, data.Length);

            m_localBDAddrType.GetBytes(out data);
            ArrayResizeAndCopy(data, 0, ref bytes, ref index, data.Length);

            m_scanFilterPolicy.GetBytes(out data);
            ArrayResizeAndCopy(data, 0, ref bytes, ref index, data.Length);

            m_scanTimeout.GetBytes(out data);
            ArrayResizeAndCopy(data, 0, ref bytes, ref index, data.Length);

            // The final byte field. Every field's GetBytes is called, so all eight must be set.
            m_duplicateFilterPolicy.GetBytes(out data);
            ArrayResizeAndCopy(data, 0, ref bytes, ref index, data.Length);
        }
    }
}
