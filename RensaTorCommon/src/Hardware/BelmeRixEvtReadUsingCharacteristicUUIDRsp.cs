/*
 * Reads and writes an event payload made of a command op code word, a connection handle word, then
 * zero or more value records. Each record is an attribute handle word followed by a
 * BelmeRixData<ushort> value. The outer Create reads the two words, then calls the nested record
 * Create on the same data and shared index until one attempt fails, and keeps each record that
 * parsed. Running out of records does not fail the event. Each GetBytes writes fields in the order
 * its Create reads them, with the records placed after the two words.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    [BelmeRixDongleCmd("0607")]
    public class BelmeRixEvtReadUsingCharacteristicUUIDRsp : BelmeRixProtocolCmdBase
    {
        #region Private members          
        private BelmeRixWord m_commandOpCode;
        private BelmeRixWord m_connectionHandle;
        /// <summary>
        /// Create always sets this to a list, possibly empty. It is null only if the public
        /// constructor is given null.
        /// </summary>
        private List<BelmeRixCharacteristicValueInfo> m_values;
        #endregion


        #region Constructors
        public BelmeRixEvtReadUsingCharacteristicUUIDRsp(BelmeRixWord commandOpCode, BelmeRixWord connectionHandle, List<BelmeRixCharacteristicValueInfo> values) : base("EVT_READ_USING_CHARACTERISTIC_UUID_RESPONSE", "GATT")
        {
            m_commandOpCode = commandOpCode;
            m_connectionHandle = connectionHandle;
            m_values = values;
        }

        /// <summary>
        /// Lets Create start from an empty instance and fill the private fields through out
        /// arguments.
        /// </summary>
        private BelmeRixEvtReadUsingCharacteristicUUIDRsp() : base("EVT_READ_USING_CHARACTERISTIC_UUID_RESPONSE", "GATT") { }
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

        /// <summary>
        /// Returns the stored list itself, typed as IEnumerable.
        /// </summary>
        public IEnumerable<BelmeRixCharacteristicValueInfo> Values
        {
            get { return m_values; }
        }
        #endregion

        /// <summary>
        /// Parses from data at index and moves index forward as it reads. It returns true with obj
        /// set, or false with obj null. Only the two leading words must parse. Records are read
        /// until the first failure, and that failure only ends the list.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtReadUsingCharacteristicUUIDRsp obj)
        {
            bool retValue = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtReadUsingCharacteristicUUIDRsp();
                // A failed read returns at once with retValue false, and the finally block then
                // discards obj.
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

                BelmeRixEvtReadUsingCharacteristicUUIDRsp.BelmeRixCharacteristicValueInfo info = null;
                obj.m_values = new List<BelmeRixEvtReadUsingCharacteristicUUIDRsp.BelmeRixCharacteristicValueInfo>();
                // The update runs after each attempt. Because the record Create nulls info
                // whenever it returns false, readNext stays true only while records keep parsing.
                // Example: one record that parses, then a failed attempt, gives one value.
                for (bool readNext = true; readNext; readNext = ((info != null) && (retValue)))
                {
                    // index is not rolled back after a failed attempt, so any advance made by that
                    // attempt's successful handle read stays in index.
                    retValue = BelmeRixEvtReadUsingCharacteristicUUIDRsp.BelmeRixCharacteristicValueInfo.Create(data, ref index, out info);
                    if ((info != null))
                    {
                        if (retValue)
                        {
                            obj.m_values.Add(info);
                        }
                    }
                }
                // Set after the loop whatever the last attempt returned, since that failure just
                // marks the end of the values.
                retValue = true;
            }
            catch (Exception)
            {
                // Any exception becomes false, and the finally block nulls obj.
                retValue = false;
            }
            finally
            {
                // Also runs after early returns, so obj is null on every false result.
                if (!retValue)
                {
                    obj = null;
                }
            }
            return retValue;
        }

        /// <summary>
        /// Appends the op code, the connection handle, then each value record in list order.
        /// m_values must be non-null, as it is for every object Create returns.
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

            for(int index = 0; index < m_values.Count; ++index)
            {
                m_values[index].GetBytes(out tempBytes);
                ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref len, tempBytes.Length);
            }
        }

        /// <summary>
        /// One value record: an attribute handle word followed by a BelmeRixData&lt;ushort&gt;
        /// value.
        /// </summary>
        public class BelmeRixCharacteristicValueInfo : BelmeRixProtocolCmdBase
        {           
            #region Private members          
            private BelmeRixWord m_attributeHandle;
            private BelmeRixData<ushort> m_characteristicValue;
            #endregion

            #region Constructors
            public BelmeRixCharacteristicValueInfo(BelmeRixWord attributeHandle, BelmeRixData<ushort> characteristicValue)
            {
                m_attributeHandle = attributeHandle;
                m_characteristicValue = characteristicValue;
            }

            private BelmeRixCharacteristicValueInfo() { }
            #endregion

            #region Public members
            public BelmeRixWord AttributeHandle
            {
                get { return m_attributeHandle; }
            }

            public BelmeRixData<ushort> CharacteristicValue
            {
                get { return m_characteristicValue; }
            }
            #endregion

            /// <summary>
            /// Reads the attribute handle and then the value from data at index. A failure or
            /// exception in either read gives false with obj null, and the outer loop takes that as
            /// the end of the values.
            /// </summary>
            public static bool Create(byte[] data, ref int index, out BelmeRixEvtReadUsingCharacteristicUUIDRsp.BelmeRixCharacteristicValueInfo obj)
            {
                bool retValue = false;
                obj = null;
                try
                {
                    obj = new BelmeRixCharacteristicValueInfo();
                    retValue = BelmeRixWord.Create(data, ref index, out obj.m_attributeHandle);

                    if (!retValue)
                    {
                        return retValue;
                    }

                    // A record whose handle parsed but whose value failed is dropped as a whole.
                    retValue = BelmeRixData<ushort>.Create(data, ref index, out obj.m_characteristicValue);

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
                    // Runs after the early returns too, so a failed record is never handed back
                    // partly filled.
                    if (!retValue)
                    {
                        obj = null;
                    }
                }
                return retValue;
            }

            /// <summary>
            /// Writes the handle and then the value, in the same order Create reads them.
            /// </summary>
            public override void GetBytes(out byte[] bytes)
            {
                int len = 0;
                bytes = new byte[0];
                byte[] tempBytes = null;
                m_attributeHandle.GetBytes(out tempBytes);
                ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref len, tempBytes.Length);
                m_characteristicValue.GetBytes(out tempBytes);
                ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref len, tempBytes.Length);
            }
        }
    }
}
