using System;
using System.Collections.Generic;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    
       /// <summary>
       /// Event with dongle code "0600"; the layout is a command opcode, a connection handle, then
       /// a run of service entries that fills the rest of the data.
       /// </summary>
       [BelmeRixDongleCmd("0600")]
    public class BelmeRixEvtDiscoverAllPrimaryServicesResultProgress : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// The list passed in is kept as the same reference, not copied, so later changes to it
        /// show up in PrimaryServices and in GetBytes.
        /// </summary>
        public BelmeRixEvtDiscoverAllPrimaryServicesResultProgress(BelmeRixWord commandOpCode, BelmeRixWord connectionHandle, List<BelmeRixPrimaryServicesInfo> primaryServices)
            : base("EVT_DISCOVER_ALL_PRIMARY_SERVICES_RESULT_PROGRESS", "GATT")
        {
            m_commandOpCode = commandOpCode;
            m_connectionHandle = connectionHandle;
            m_primaryServices = primaryServices;
        }

        /// <summary>
        ///  Creates a BelmeRixEvtDiscoverAllPrimaryServicesResultProgress from an array of bytes.
        /// </summary>
        /// <param name="data">The array of bytes.</param>
        /// <param name="index">The position within the array to start parsing the event. Updated to the end of the parsed object.</param>
        /// <param name="obj">The resulting BelmeRixEvtDiscoverAllPrimaryServicesResultProgress object.</param>
        /// <returns>A boolean indicating success or failure.</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtDiscoverAllPrimaryServicesResultProgress obj)
        {
            bool success = false;

            obj = null;

            try
            {
                obj = new BelmeRixEvtDiscoverAllPrimaryServicesResultProgress();

     	        success = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!success)
                    return success;
     	        success = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!success)
                    return success;
	
                BelmeRixPrimaryServicesInfo valPrimaryServices = null;
                // The list is always created, so a message with no entries after the handles gives
                // an empty list rather than null.
                obj.m_primaryServices = new List<BelmeRixPrimaryServicesInfo>();

                // There is no entry count in the data; entries are read until one fails to parse,
                // which normally means the data has run out.
                while (true)
                {

            	    success = BelmeRixPrimaryServicesInfo.Create(data, ref index, out valPrimaryServices);
                    if (valPrimaryServices != null)
                    {
                        if (success)
				            obj.m_primaryServices.Add(valPrimaryServices);
                    }

                    // An entry that fails is dropped and the loop ends there. Any trailing bytes
                    // shorter than a full entry are ignored, and index may stop part way into
                    // them.
                    if (valPrimaryServices == null || !success)
                        break;
                }

                // Reaching the end of the entries is the normal way out of the loop, so the event
                // counts as parsed even when the last entry attempt failed. Only the two header
                // words can make it fail.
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
        private BelmeRixEvtDiscoverAllPrimaryServicesResultProgress()
            : base("EVT_DISCOVER_ALL_PRIMARY_SERVICES_RESULT_PROGRESS", "GATT")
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
	    public IEnumerable<BelmeRixPrimaryServicesInfo> PrimaryServices
        {
            get {return m_primaryServices;}		
        }
	
	    /// <summary>
	    /// A single entry: start handle, end handle, then the service UUID, whose encoded length is
	    /// set by BelmeRixUUID.
	    /// </summary>
	    public class BelmeRixPrimaryServicesInfo : BelmeRixProtocolCmdBase
	    {
            /// <summary>
            /// This constructor does not call a base constructor with a name, unlike the outer
            /// message classes.
            /// </summary>
            public BelmeRixPrimaryServicesInfo(BelmeRixWord startHandle, BelmeRixWord endHandle, BelmeRixUUID serviceUUID)
            {
                m_startHandle = startHandle;
                m_endHandle = endHandle;
                m_serviceUUID = serviceUUID;
            }

                public static bool Create(byte[] data, ref int index, out BelmeRixPrimaryServicesInfo obj)
                {
                    bool success = false;

                    obj = null;

                    try
                    {

                        obj = new BelmeRixPrimaryServicesInfo();

                        success = BelmeRixWord.Create(data, ref index, out obj.m_startHandle);
                        if (!success)
                            return success; 
                        success = BelmeRixWord.Create(data, ref index, out obj.m_endHandle);
                        if (!success)
                            return success; 
                        // The UUID is read last; if it fails, the entry is rejected even though
                        // both handles were read.
                        success = BelmeRixUUID.Create(data, ref index, out obj.m_serviceUUID);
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
                private BelmeRixPrimaryServicesInfo()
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
        /// Gets the ServiceUUID value.
        /// </summary>
        /// <value>this is the ServiceUUID value</value>
		    public BelmeRixUUID ServiceUUID
            {
                get {return m_serviceUUID;}		
            }


            public override void GetBytes(out byte[] bytes)
            {
                    
                            
                int startIndex = 0;
                bytes = new Byte[0];
                byte[] tempBytes = null;

                m_startHandle.GetBytes(out tempBytes);
                ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref startIndex, tempBytes.Length);
                m_endHandle.GetBytes(out tempBytes);
                ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref startIndex, tempBytes.Length);
                m_serviceUUID.GetBytes(out tempBytes);
                ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref startIndex, tempBytes.Length);
            }

            private BelmeRixWord m_startHandle;
            private BelmeRixWord m_endHandle;
            private BelmeRixUUID m_serviceUUID;
	    }

        /// <summary>
        /// Writes the header words, then each entry in list order with no count or separator, which
        /// matches how Create reads until the data ends.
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
            for (int i = 0; i < m_primaryServices.Count; i++)
            {
                m_primaryServices[i].GetBytes(out tempBytes);
                ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref startIndex, tempBytes.Length);
            }
        }  

        private BelmeRixWord m_commandOpCode;
        private BelmeRixWord m_connectionHandle;
        private List<BelmeRixPrimaryServicesInfo> m_primaryServices;
    }
}
