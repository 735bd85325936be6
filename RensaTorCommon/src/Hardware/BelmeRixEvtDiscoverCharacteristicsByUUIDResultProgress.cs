/*
 * Reads and writes an event payload made of a command op code word, a connection handle word, then
 * a run of characteristic records. Each record holds a declaration handle word, a properties flag
 * byte and a value handle word. The outer Create reads the two words, then calls the nested record
 * Create on the same data and shared index until one attempt fails, and collects each record that
 * parsed. A payload with no records still succeeds with an empty list. Each GetBytes writes its
 * fields in the order the matching Create reads them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    [BelmeRixDongleCmd("0604")]
    public class BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress : BelmeRixProtocolCmdBase
    {
        #region Private members          
        private BelmeRixWord m_commandOpCode;
        private BelmeRixWord m_connectionHandle;
        /// <summary>
        /// Create always sets this to a list, possibly empty. Only the public constructor can leave
        /// it null.
        /// </summary>
        private List<BelmeRixCharacteristicsInfo> m_characteristics;
        #endregion


        #region Constructors
        public BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress(BelmeRixWord commandOpCode, BelmeRixWord connectionHandle, List<BelmeRixCharacteristicsInfo> characteristics) : base("EVT_DISCOVER_CHARACTERISTICS_BY_UUID_RESULT_PROGRESS", "GATT")
        {
            m_commandOpCode = commandOpCode;
            m_connectionHandle = connectionHandle;
            m_characteristics = characteristics;
        }

        /// <summary>
        /// Lets Create build an empty instance and fill the private fields through out arguments.
        /// </summary>
        private BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress() : base("EVT_DISCOVER_CHARACTERISTICS_BY_UUID_RESULT_PROGRESS", "GATT") { }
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
        public IEnumerable<BelmeRixCharacteristicsInfo> Characteristics
        {
            get { return m_characteristics; }
        }
        #endregion

        /// <summary>
        /// Parses from data at index and moves index forward past what it reads. It returns true
        /// with obj set, or false with obj null. Only the op code and connection handle are
        /// required. After them, records are read until one fails.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress obj)
        {
            bool retValue = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress();
                // If this read or the next one fails, the early return keeps retValue false, and
                // the finally block clears obj.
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

                BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress.BelmeRixCharacteristicsInfo info = null;
                obj.m_characteristics = new List<BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress.BelmeRixCharacteristicsInfo>();
                // readNext is computed after each attempt and stays true only while the last
                // record parsed, because the record Create nulls info whenever it returns false.
                // Example: three records that parse, then a failed fourth attempt, give a list of
                // three.
                for (bool readNext = true; readNext; readNext = ((info != null) && (retValue)))
                {
                    // index is shared by reference and not rolled back when a record fails, so any
                    // field reads that succeeded inside that attempt leave index moved forward.
                    retValue = BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress.BelmeRixCharacteristicsInfo.Create(data, ref index, out info);
                    if ((info != null))
                    {
                        if (retValue)
                        {
                            obj.m_characteristics.Add(info);
                        }
                    }
                }
                // The failed attempt that ended the loop marks the end of the records, so the
                // event is reported as a success here.
                retValue = true;
            }
            catch (Exception)
            {
                // Any exception becomes false, and the finally block nulls obj.
                retValue = false;
            }
            finally
            {
                // Runs after the early returns too, so obj is null whenever the result is false.
                if (!retValue)
                {
                    obj = null;
                }
            }
            return retValue;
        }

        /// <summary>
        /// Appends the op code, the connection handle, then each record in list order.
        /// m_characteristics must be non-null, which Create guarantees for the objects it returns.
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

            for(int index = 0; index < m_characteristics.Count; ++index)
            {
                m_characteristics[index].GetBytes(out tempBytes);
                ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref len, tempBytes.Length);
            }
        }

        /// <summary>
        /// Each record has three fields and no UUID, unlike the record type of the same name in the
        /// all-characteristics event. Its record ends at the value handle.
        /// </summary>
        public class BelmeRixCharacteristicsInfo : BelmeRixProtocolCmdBase
        {           
            #region Private members          
            private BelmeRixWord m_declarationHandle;
            private BelmeRixByte m_characteristicPropertiesFlag;
            private BelmeRixWord m_valueHandle;
            #endregion

            #region Constructors
            public BelmeRixCharacteristicsInfo(BelmeRixWord declarationHandle, BelmeRixByte characteristicPropertiesFlag, BelmeRixWord valueHandle)
            {
                m_declarationHandle = declarationHandle;
                m_characteristicPropertiesFlag = characteristicPropertiesFlag;
                m_valueHandle = valueHandle;
            }

            private BelmeRixCharacteristicsInfo() { }
            #endregion

            #region Public members
            public BelmeRixWord DeclarationHandle
            {
                get { return m_declarationHandle; }
            }

            public BelmeRixByte CharacteristicPropertiesFlag
            {
                get { return m_characteristicPropertiesFlag; }
            }

            public BelmeRixWord ValueHandle
            {
                get { return m_valueHandle; }
            }
            #endregion

            /// <summary>
            /// Reads the declaration handle, the properties flag and the value handle in that
            /// order, and stops at the first read that fails. Any failure or exception gives false
            /// with obj null, which the outer loop treats as the end of the records.
            /// </summary>
            public static bool Create(byte[] data, ref int index, out BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress.BelmeRixCharacteristicsInfo obj)
            {
                bool retValue = false;
                obj = null;
                try
                {
                    obj = new BelmeRixCharacteristicsInfo();
                    retValue = BelmeRixWord.Create(data, ref index, out obj.m_declarationHandle);

                    if (!retValue)
                    {
                        return retValue;
                    }

                    retValue = BelmeRixByte.Create(data, ref index, out obj.m_characteristicPropertiesFlag);

                    if (!retValue)
                    {
                        return retValue;
                    }

                    retValue = BelmeRixWord.Create(data, ref index, out obj.m_valueHandle);

                    if (!retValue)
                    {
                        return retValue;
                    }
                    // Reached only when all three reads succeeded.
                    retValue = true;
                }
                catch (Exception)
                {
                    retValue = false;
                }
                finally
                {
                    // Runs after the early returns as well, so a failed record is never returned
                    // partly filled.
                    if (!retValue)
                    {
                        obj = null;
                    }
                }
                return retValue;
            }

            /// <summary>
            /// Writes handle, flag and value handle in the same order Create reads them.
            /// </summary>
            public override void GetBytes(out byte[] bytes)
            {
                int len = 0;
                bytes = new byte[0];
                byte[] tempBytes = null;
                m_declarationHandle.GetBytes(out tempBytes);
                ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref len, tempBytes.Length);
                m_characteristicPropertiesFlag.GetBytes(out tempBytes);
                ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref len, tempBytes.Length);
                m_valueHandle.GetBytes(out tempBytes);
                ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref len, tempBytes.Length);
            }
        }
    }
}
