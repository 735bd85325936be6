/*
 * Reads and writes an event payload made of a command op code word, a connection handle word, then
 * a run of characteristic records. Each record holds a declaration handle word, a properties flag
 * byte, a value handle word and a UUID, in that order. The outer Create reads the two words, then
 * calls the nested record Create on the same data and shared index until one attempt fails, and
 * keeps every record that parsed. The event succeeds even with no records. Both GetBytes methods
 * write fields in the order the matching Create reads them, so the outer one gives the two words
 * followed by the records.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    [BelmeRixDongleCmd("0603")]
    public class BelmeRixEvtDiscoverAllCharacteristicsResultProgress : BelmeRixProtocolCmdBase
    {
        #region Private members          
        private BelmeRixWord m_commandOpCode;
        private BelmeRixWord m_connectionHandle;
        /// <summary>
        /// Create always sets this to a list, possibly empty. It is null only if the public
        /// constructor receives null.
        /// </summary>
        private List<BelmeRixCharacteristicsInfo> m_characteristics;
        #endregion


        #region Constructors
        public BelmeRixEvtDiscoverAllCharacteristicsResultProgress(BelmeRixWord commandOpCode, BelmeRixWord connectionHandle, List<BelmeRixCharacteristicsInfo> characteristics) : base("EVT_DISCOVER_ALL_CHARACTERISTICS_RESULT_PROGRESS", "GATT")
        {
            m_commandOpCode = commandOpCode;
            m_connectionHandle = connectionHandle;
            m_characteristics = characteristics;
        }

        /// <summary>
        /// Used by Create so the private fields can be filled through out arguments.
        /// </summary>
        private BelmeRixEvtDiscoverAllCharacteristicsResultProgress() : base("EVT_DISCOVER_ALL_CHARACTERISTICS_RESULT_PROGRESS", "GATT") { }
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
        /// Hands out the stored list itself, typed as IEnumerable.
        /// </summary>
        public IEnumerable<BelmeRixCharacteristicsInfo> Characteristics
        {
            get { return m_characteristics; }
        }
        #endregion

        /// <summary>
        /// Parses from data at index, advancing index as it reads. It returns true with obj set, or
        /// false with obj null. It fails only if one of the two leading words fails or something
        /// throws. A failed record only ends the list.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtDiscoverAllCharacteristicsResultProgress obj)
        {
            bool retValue = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtDiscoverAllCharacteristicsResultProgress();
                // A failed read returns at once with retValue false, and the finally block then
                // nulls obj.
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

                BelmeRixEvtDiscoverAllCharacteristicsResultProgress.BelmeRixCharacteristicsInfo info = null;
                obj.m_characteristics = new List<BelmeRixEvtDiscoverAllCharacteristicsResultProgress.BelmeRixCharacteristicsInfo>();
                // After each attempt, readNext becomes true only if the last record parsed. The
                // record Create nulls info whenever it returns false, so the loop ends at the
                // first failed record. Example: if one record parses and the next attempt fails,
                // the list holds one entry.
                for (bool readNext = true; readNext; readNext = ((info != null) && (retValue)))
                {
                    // The shared index is not rolled back after a failed attempt, so any advance
                    // made by its successful field reads stays in index.
                    retValue = BelmeRixEvtDiscoverAllCharacteristicsResultProgress.BelmeRixCharacteristicsInfo.Create(data, ref index, out info);
                    if ((info != null))
                    {
                        if (retValue)
                        {
                            obj.m_characteristics.Add(info);
                        }
                    }
                }
                // Set whatever the final loop attempt returned, because that failure only marks
                // where the records end.
                retValue = true;
            }
            catch (Exception)
            {
                // An exception anywhere above becomes false, and the finally block then nulls obj.
                retValue = false;
            }
            finally
            {
                // Also runs after the early returns, so obj is null on every false result.
                if (!retValue)
                {
                    obj = null;
                }
            }
            return retValue;
        }

        /// <summary>
        /// Appends the op code, the connection handle and then each record's bytes in list order.
        /// This needs m_characteristics to be non-null, which holds for any instance Create
        /// returns.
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
        /// One characteristic record with four fields. The nested type of the same name inside the
        /// by-UUID event has no UUID, so the two are not interchangeable.
        /// </summary>
        public class BelmeRixCharacteristicsInfo : BelmeRixProtocolCmdBase
        {           
            #region Private members          
            private BelmeRixWord m_declarationHandle;
            private BelmeRixByte m_characteristicPropertiesFlag;
            private BelmeRixWord m_valueHandle;
            private BelmeRixUUID m_characteristicUUID;
            #endregion

            #region Constructors
            public BelmeRixCharacteristicsInfo(BelmeRixWord declarationHandle, BelmeRixByte characteristicPropertiesFlag, BelmeRixWord valueHandle, BelmeRixUUID characteristicUUID)
            {
                m_declarationHandle = declarationHandle;
                m_characteristicPropertiesFlag = characteristicPropertiesFlag;
                m_valueHandle = valueHandle;
                m_characteristicUUID = characteristicUUID;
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

            public BelmeRixUUID CharacteristicUUID
            {
                get { return m_characteristicUUID; }
            }
            #endregion

            /// <summary>
            /// Reads the four fields in order: declaration handle, properties flag, value handle,
            /// UUID. It stops at the first read that fails. It returns false with obj null on any
            /// failure or exception, and the outer loop takes that as the end of the records.
            /// </summary>
            public static bool Create(byte[] data, ref int index, out BelmeRixEvtDiscoverAllCharacteristicsResultProgress.BelmeRixCharacteristicsInfo obj)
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

                    // The properties flag is read as a BelmeRixByte, between the two handle words.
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

                    // The UUID comes last. A record whose UUID read fails is dropped as a whole,
                    // even though its first three fields parsed.
                    retValue = BelmeRixUUID.Create(data, ref index, out obj.m_characteristicUUID);

                    if (!retValue)
                    {
                        return retValue;
                    }
                    retValue = true;
                }
                catch (Exception)
                {
                    // An exception from any field read becomes false, so it reaches the outer loop
                    // as the end of the list, not as an error.
                    retValue = false;
                }
                finally
                {
                    // Runs on every exit, so a record that fails is never handed back half-filled.
                    if (!retValue)
                    {
                        obj = null;
                    }
                }
                return retValue;
            }

            /// <summary>
            /// Writes the four fields in the order Create reads them: handle, flag, value handle,
            /// UUID.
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
                m_characteristicUUID.GetBytes(out tempBytes);
                ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref len, tempBytes.Length);
            }
        }
    }
}
