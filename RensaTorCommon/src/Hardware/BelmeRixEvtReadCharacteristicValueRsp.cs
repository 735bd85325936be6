/*
 * Reads and writes an event payload of exactly three parts in fixed order: a command op code word,
 * a connection handle word and one BelmeRixData<ushort> value. Unlike the list-carrying events,
 * there is no loop, and a failure on any of the three reads fails the whole Create and leaves obj
 * null. GetBytes writes the same three parts in the order Create reads them.
 */
using System;
using System.Text;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    [BelmeRixDongleCmd("0606")]
    public class BelmeRixEvtReadCharacteristicValueRsp : BelmeRixProtocolCmdBase
    {
        #region Private members          
        private BelmeRixWord m_commandOpCode;
        private BelmeRixWord m_connectionHandle;
        private BelmeRixData<ushort> m_value;
        #endregion


        #region Constructors
        public BelmeRixEvtReadCharacteristicValueRsp(BelmeRixWord commandOpCode, BelmeRixWord connectionHandle, BelmeRixData<ushort> value) : base("EVT_READ_CHARACTERISTIC_VALUE_RESPONSE", "GATT")
        {
            m_commandOpCode = commandOpCode;
            m_connectionHandle = connectionHandle;
            m_value = value;
        }

        /// <summary>
        /// Used only by Create, which fills the fields through out arguments.
        /// </summary>
        private BelmeRixEvtReadCharacteristicValueRsp() : base("EVT_READ_CHARACTERISTIC_VALUE_RESPONSE", "GATT") { }
        #endregion


        #region Public members

        public BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
        }

        public BelmeRixWord ConnectionHandle
        {
            get { return m_connectionHandle; }
        }

        public BelmeRixData<ushort> Value
        {
            get { return m_value; }
        }
        #endregion

        /// <summary>
        /// Parses the three parts from data at index and moves index forward. It returns true with
        /// obj set, or false with obj null if any read fails or throws.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtReadCharacteristicValueRsp obj)
        {
            bool retValue = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtReadCharacteristicValueRsp();
                retValue = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);

                if (!retValue)
                {
                    return retValue;
                }

                retValue = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);

                if (!retValue)
                {
                    return retValue;
                }

                // Unlike a trailing record in the list events, a failure here fails the whole
                // event.
                retValue = BelmeRixData<ushort>.Create(data, ref index, out obj.m_value);

                if (!retValue)
                {
                    return retValue;
                }
                retValue = true;
            }
            catch (Exception)
            {
                retValue = false;
            }
            finally
            {
                // Covers the early returns too, so a false result never carries a partly filled
                // object.
                if (!retValue)
                {
                    obj = null;
                }
            }
            return retValue;
        }

        /// <summary>
        /// Appends the op code, the connection handle and the value. m_value must be non-null,
        /// which holds for objects Create returns.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int len = 0;
            bytes = new byte[0];
            byte[] tempBytes = null;
            m_commandOpCode.GetBytes(out tempBytes);
            ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref len, tempBytes.Length);
            m_connectionHandle.GetBytes(out tempBytes);
            ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref len, tempBytes.Length);
            m_value.GetBytes(out tempBytes);
            ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref len, tempBytes.Length);
        }
    }
}
