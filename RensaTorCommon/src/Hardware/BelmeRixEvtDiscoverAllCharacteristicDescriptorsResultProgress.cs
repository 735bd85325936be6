/*
 * Reads and writes an event payload made of a command op code word, a connection handle word, then
 * zero or more descriptor records, each a declaration handle word followed by a UUID. The outer
 * Create reads the two words. It then calls the nested record Create again and again on the same
 * data and the same shared index, and collects each record that parses. It stops at the first
 * record that does not parse. Each type's GetBytes writes its fields back in the order its Create
 * reads them, and the outer one appends every record's bytes after the two words.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    [BelmeRixDongleCmd("0605")]
    public class BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress : BelmeRixProtocolCmdBase
    {
        #region Private members          
        private BelmeRixWord m_commandOpCode;
        private BelmeRixWord m_connectionHandle;
        /// <summary>
        /// Create always sets this to a list, possibly empty, before it succeeds. It is null only
        /// when the public constructor is given a null list.
        /// </summary>
        private List<BelmeRixCharacteristicDescriptorInfo> m_descriptors;
        #endregion


        #region Constructors
        public BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress(BelmeRixWord commandOpCode, BelmeRixWord connectionHandle, List<BelmeRixCharacteristicDescriptorInfo> descriptors) : base("EVT_DISCOVER_ALL_CHARACTERISTIC_DESCRIPTORS_RESULT_PROGRESS", "GATT")
        {
            m_commandOpCode = commandOpCode;
            m_connectionHandle = connectionHandle;
            m_descriptors = descriptors;
        }

        /// <summary>
        /// Only Create calls this constructor. Create then fills the private fields directly
        /// through out arguments.
        /// </summary>
        private BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress() : base("EVT_DISCOVER_ALL_CHARACTERISTIC_DESCRIPTORS_RESULT_PROGRESS", "GATT") { }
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
        /// Returns the stored list itself, typed as IEnumerable, so later changes to a list passed
        /// into the public constructor show through here.
        /// </summary>
        public IEnumerable<BelmeRixCharacteristicDescriptorInfo> Descriptors
        {
            get { return m_descriptors; }
        }
        #endregion

        /// <summary>
        /// Parses from data starting at index and moves index forward past what it reads. It
        /// returns true with obj set, or false with obj null. Only the two leading words are
        /// required. The record list ends at the first record that fails, and that does not fail
        /// the event, so a payload that stops right after the connection handle still succeeds with
        /// an empty list.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress obj)
        {
            bool retValue = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress();
                // Each field read can fail. An early return leaves retValue false, and the finally
                // block then throws away the half-filled obj.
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

                BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress.BelmeRixCharacteristicDescriptorInfo info = null;
                obj.m_descriptors = new List<BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress.BelmeRixCharacteristicDescriptorInfo>();
                // The update expression runs after each attempt and keeps readNext true only while
                // the last record parsed. The record Create nulls its output whenever it returns
                // false, so info and retValue change together. Example: if two whole records parse
                // and the third attempt fails, say at the end of data, there are two Add calls and
                // then the loop ends.
                for (bool readNext = true; readNext; readNext = ((info != null) && (retValue)))
                {
                    // index is passed by reference and is not restored when a record fails. Any
                    // advance made by the field reads that succeeded inside the failed attempt
                    // stays in index.
                    retValue = BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress.BelmeRixCharacteristicDescriptorInfo.Create(data, ref index, out info);
                    if ((info != null))
                    {
                        if (retValue)
                        {
                            obj.m_descriptors.Add(info);
                        }
                    }
                }
                // Reached once the loop ends, whatever the last attempt returned. The false from
                // the failed record only marks the end of the list, so it must not fail the event.
                retValue = true;
            }
            catch (Exception)
            {
                // Any exception thrown while parsing becomes a false result, and the finally block
                // then nulls obj.
                retValue = false;
            }
            finally
            {
                // Runs on the early returns as well, so a false result never comes with a partly
                // parsed object.
                if (!retValue)
                {
                    obj = null;
                }
            }
            return retValue;
        }

        /// <summary>
        /// Writes the op code, then the connection handle, then each record in list order, which
        /// matches the order Create reads them. m_descriptors must not be null.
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

            for(int index = 0; index < m_descriptors.Count; ++index)
            {
                m_descriptors[index].GetBytes(out tempBytes);
                ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref len, tempBytes.Length);
            }
        }

        /// <summary>
        /// One descriptor record: a declaration handle word, then a UUID. It uses the base type's
        /// parameterless constructor, unlike the outer event, which passes a name and a group to
        /// its base.
        /// </summary>
        public class BelmeRixCharacteristicDescriptorInfo : BelmeRixProtocolCmdBase
        {           
            #region Private members          
            private BelmeRixWord m_declarationHandle;
            private BelmeRixUUID m_descriptorUUID;
            #endregion

            #region Constructors
            public BelmeRixCharacteristicDescriptorInfo(BelmeRixWord declarationHandle, BelmeRixUUID descriptorUUID)
            {
                m_declarationHandle = declarationHandle;
                m_descriptorUUID = descriptorUUID;
            }

            private BelmeRixCharacteristicDescriptorInfo() { }
            #endregion

            #region Public members
            public BelmeRixWord DeclarationHandle
            {
                get { return m_declarationHandle; }
            }

            public BelmeRixUUID DescriptorUUID
            {
                get { return m_descriptorUUID; }
            }
            #endregion

            /// <summary>
            /// Reads the handle and then the UUID from data at index. It returns false with obj
            /// null when either read fails or throws, and the outer loop takes that as the end of
            /// the record list.
            /// </summary>
            public static bool Create(byte[] data, ref int index, out BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress.BelmeRixCharacteristicDescriptorInfo obj)
            {
                bool retValue = false;
                obj = null;
                try
                {
                    obj = new BelmeRixCharacteristicDescriptorInfo();
                    retValue = BelmeRixWord.Create(data, ref index, out obj.m_declarationHandle);

                    if (!retValue)
                    {
                        return retValue;
                    }

                    retValue = BelmeRixUUID.Create(data, ref index, out obj.m_descriptorUUID);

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
                    if (!retValue)
                    {
                        obj = null;
                    }
                }
                return retValue;
            }

            /// <summary>
            /// Writes the handle bytes and then the UUID bytes, in the same order Create reads
            /// them.
            /// </summary>
            public override void GetBytes(out byte[] bytes)
            {
                int len = 0;
                bytes = new byte[0];
                byte[] tempBytes = null;
                m_declarationHandle.GetBytes(out tempBytes);
                ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref len, tempBytes.Length);
                m_descriptorUUID.GetBytes(out tempBytes);
                ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref len, tempBytes.Length);
            }
        }
    }
}
