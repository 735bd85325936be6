/*
 * Reads and writes an event made of a command opcode word, a connection handle word, and then a
 * run of service entries, each entry being a start handle word followed by an end handle word.
 * Create reads the two header words in order, then calls the nested entry parser again and again
 * until it fails, so the list holds as many entries as can be read from the bytes that follow.
 * GetBytes does the reverse, writing the header and then each entry in list order. The public
 * constructor stores the list it is given, while Create builds its own.
 */
using System;
using System.Collections.Generic;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    
       /// <summary>
       /// The attribute ties this event class to the code given; no request timeout attribute is
       /// set here.
       /// </summary>
       [BelmeRixDongleCmd("0601")]
    public class BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress : BelmeRixProtocolCmdBase
    {
        public BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress(BelmeRixWord commandOpCode, BelmeRixWord connectionHandle, List<BelmeRixPrimaryServicesByUUIDInfo> primaryServices)
            : base("EVT_DISCOVER_PRIMARY_SERVICES_BY_UUID_RESULT_PROGRESS", "GATT")
        {
            m_commandOpCode = commandOpCode;
            m_connectionHandle = connectionHandle;
            // The list is stored as passed, not copied, and GetBytes reads its Count, so it must
            // not be null when the event is written.
            m_primaryServices = primaryServices;
        }

        /// <summary>
        ///  Creates a BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress from an array of bytes.
        /// </summary>
        /// <param name="data">The array of bytes.</param>
        /// <param name="index">The position within the array to start parsing the event. Updated to the end of the parsed object.</param>
        /// <param name="obj">The resulting BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress object.</param>
        /// <returns>A boolean indicating success or failure.</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress obj)
        {
            bool success = false;

            obj = null;

            try
            {
                // The object is built before parsing so its fields can be filled through out
                // arguments; the finally block discards it if parsing fails.
                obj = new BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress();

     	        success = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!success)
                    return success;
     	        success = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!success)
                    return success;
	
                // Entries are not prefixed by a count, so the loop below reads until an entry
                // cannot be read.
                BelmeRixPrimaryServicesByUUIDInfo valPrimaryServices = null;
                obj.m_primaryServices = new List<BelmeRixPrimaryServicesByUUIDInfo>();

                // Example: if two complete entries follow the header, two reads succeed and are
                // added, and the third fails and stops the loop. No entries after the header gives
                // an empty list, and a trailing partial entry also just ends the loop.
                while (true)
                {

            	    success = BelmeRixPrimaryServicesByUUIDInfo.Create(data, ref index, out valPrimaryServices);
                    if (valPrimaryServices != null)
                    {
                        if (success)
				            obj.m_primaryServices.Add(valPrimaryServices);
                    }

                    // The entry parser nulls its result whenever it returns false, so these two
                    // tests agree and either one ends the loop.
                    if (valPrimaryServices == null || !success)
                        break;
                }

                // The loop always ends on a failed entry read, so success is set back to true
                // here. Only a failed header word or an exception makes the whole parse fail.
                success = true;
            }
            catch (Exception e)
            {
                success = false;
            }
            finally
            {
                // The finally block also runs on the early returns above, so a caller never gets a
                // partly filled object together with false.
                if (!success)
                    obj = null;
            }

            return success;

        }

        /// <summary>
        /// This private constructor is for internal use only.
        /// </summary>
        private BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress()
            : base("EVT_DISCOVER_PRIMARY_SERVICES_BY_UUID_RESULT_PROGRESS", "GATT")
        {
        }

	    /// <summary>
        /// Gets the CommandOpCode value.
        /// </summary>
        /// <value>this is the CommandOpCode value</value>
	    public BelmeRixWord CommandOpCode
        {
            get {return m_commandOpCode;}		
        }
	    /// <summary>
        /// Gets the ConnectionHandle value.
        /// </summary>
        /// <value>this is the ConnectionHandle value</value>
	    public BelmeRixWord ConnectionHandle
        {
            get {return m_connectionHandle;}		
        }
	    /// <summary>
        /// Gets the PrimaryServices value.
	    /// This value should be interpreted as an array of entries.
        /// </summary>
        /// <value>this is an array of PrimaryServices values</value>
	    public IEnumerable<BelmeRixPrimaryServicesByUUIDInfo> PrimaryServices
        {
            get {return m_primaryServices;}		
        }
	
	    /// <summary>
	    /// Each entry has only two handle words and no UUID, so its length is set by how
	    /// BelmeRixWord encodes a word.
	    /// </summary>
	    public class BelmeRixPrimaryServicesByUUIDInfo : BelmeRixProtocolCmdBase
	    {
            public BelmeRixPrimaryServicesByUUIDInfo(BelmeRixWord startHandle, BelmeRixWord endHandle)
            {
                m_startHandle = startHandle;
                m_endHandle = endHandle;
            }

                /// <summary>
                /// This follows the same pattern as the outer Create. On false, obj is null, and
                /// the outer loop treats that as the end of the list.
                /// </summary>
                public static bool Create(byte[] data, ref int index, out BelmeRixPrimaryServicesByUUIDInfo obj)
                {
                    bool success = false;

                    obj = null;

                    try
                    {

                        obj = new BelmeRixPrimaryServicesByUUIDInfo();

                        success = BelmeRixWord.Create(data, ref index, out obj.m_startHandle);
                        if (!success)
                            return success; 
                        success = BelmeRixWord.Create(data, ref index, out obj.m_endHandle);
                        if (!success)
                            return success; 

                        success = true;

                    }
                    catch (Exception e)
                    {
                        success = false;
                    }
                    finally
                    {
                        if (!success)
                            obj = null;
                    }

                    return success;
                }

                /// <summary>
                /// This private constructor is for internal use only.
                /// </summary>
                private BelmeRixPrimaryServicesByUUIDInfo()
                {
                }

	    /// <summary>
        /// Gets the StartHandle value.
        /// </summary>
        /// <value>this is the StartHandle value</value>
		    public BelmeRixWord StartHandle
            {
                get {return m_startHandle;}		
            }
	    /// <summary>
        /// Gets the EndHandle value.
        /// </summary>
        /// <value>this is the EndHandle value</value>
		    public BelmeRixWord EndHandle
            {
                get {return m_endHandle;}		
            }


            /// <summary>
            /// The start handle is written before the end handle, the same order Create reads them,
            /// so parsed bytes rebuild the same sequence.
            /// </summary>
            public override void GetBytes(out byte[] bytes)
            {
                    
                            
                // The output starts empty, and startIndex is passed by ref to each
                // ArrayResizeAndCopy call so the next part is placed after the previous one.
                int startIndex = 0;
                bytes = new Byte[0];
                byte[] tempBytes = null;

                m_startHandle.GetBytes(out tempBytes);
                ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref startIndex, tempBytes.Length);
                m_endHandle.GetBytes(out tempBytes);
                ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref startIndex, tempBytes.Length);
            }

            private BelmeRixWord m_startHandle;
            private BelmeRixWord m_endHandle;
	    }

        /// <summary>
        /// The header words are written first, then each entry in list order. An empty list yields
        /// just the two header words.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {

            int startIndex = 0;
            bytes = new Byte[0];
            byte[] tempBytes = null;

            m_commandOpCode.GetBytes(out tempBytes);
            ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref startIndex, tempBytes.Length);
            m_connectionHandle.GetBytes(out tempBytes);
            ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref startIndex, tempBytes.Length);
            // Entries are written back to back with no count, matching how Create reads until
            // failure.
            for (int i = 0; i < m_primaryServices.Count; i++)
            {
                m_primaryServices[i].GetBytes(out tempBytes);
                ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref startIndex, tempBytes.Length);
            }
        }  

        private BelmeRixWord m_commandOpCode;
        private BelmeRixWord m_connectionHandle;
        private List<BelmeRixPrimaryServicesByUUIDInfo> m_primaryServices;
    }
}
