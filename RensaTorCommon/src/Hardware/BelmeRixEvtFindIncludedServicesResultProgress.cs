using System;
using System.Collections.Generic;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    
       /// <summary>
       /// Event with dongle code "0602"; it lists the included services as a run of entries after
       /// the opcode and connection handle words.
       /// </summary>
       [BelmeRixDongleCmd("0602")]
    public class BelmeRixEvtFindIncludedServicesResultProgress : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// The name passed to the base class is spelled "INDLUDED"; it is used as it stands in both
        /// constructors, so any change has to be made in both.
        /// </summary>
        public BelmeRixEvtFindIncludedServicesResultProgress(BelmeRixWord commandOpCode, BelmeRixWord connectionHandle, List<BelmeRixIncludedServicesInfo> includedServices)
            : base("EVT_FIND_INDLUDED_SERVICES_RESULT_PROGRESS", "GATT")
        {
            m_commandOpCode = commandOpCode;
            m_connectionHandle = connectionHandle;
            m_includedServices = includedServices;
        }

        /// <summary>
        ///  Creates a BelmeRixEvtFindIncludedServicesResultProgress from an array of bytes.
        /// </summary>
        /// <param name="data">The array of bytes.</param>
        /// <param name="index">The position within the array to start parsing the event. Updated to the end of the parsed object.</param>
        /// <param name="obj">The resulting BelmeRixEvtFindIncludedServicesResultProgress object.</param>
        /// <returns>A boolean indicating success or failure.</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtFindIncludedServicesResultProgress obj)
        {
            bool success = false;

            obj = null;

            try
            {
                obj = new BelmeRixEvtFindIncludedServicesResultProgress();

     	        success = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!success)
                    return success;
     	        success = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!success)
                    return success;
	
                BelmeRixIncludedServicesInfo valIncludedServices = null;
                // Always a new list, which stays empty if no complete entry follows the header.
                obj.m_includedServices = new List<BelmeRixIncludedServicesInfo>();

                // The entries come with no count; the loop keeps reading until an entry fails to
                // parse.
                while (true)
                {

            	    // An entry that fails is not added, and index may already have moved past the
            	    // fields that did parse.
            	    success = BelmeRixIncludedServicesInfo.Create(data, ref index, out valIncludedServices);
                    if (valIncludedServices != null)
                    {
                        if (success)
				            obj.m_includedServices.Add(valIncludedServices);
                    }

                    // The loop stops on the first entry that fails, and that failure is not passed
                    // on as a failure of the whole event.
                    if (valIncludedServices == null || !success)
                        break;
                }

                // Once the header words have been read, the event always counts as parsed, however
                // many entries followed.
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
        private BelmeRixEvtFindIncludedServicesResultProgress()
            : base("EVT_FIND_INDLUDED_SERVICES_RESULT_PROGRESS", "GATT")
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
        /// Gets the IncludedServices value.
	    /// This value should be interpreted as an array of entries.
        /// </summary>
        /// <value>this is an array of IncludedServices values</value>
	    public IEnumerable<BelmeRixIncludedServicesInfo> IncludedServices
        {
            get {return m_includedServices;}		
        }
	
	    /// <summary>
	    /// A single entry: included handle, start handle, end handle, then the service UUID.
	    /// </summary>
	    public class BelmeRixIncludedServicesInfo : BelmeRixProtocolCmdBase
	    {
            /// <summary>
            /// Parameter order matches the field order on the wire.
            /// </summary>
            public BelmeRixIncludedServicesInfo(BelmeRixWord includedHandle, BelmeRixWord startHandle, BelmeRixWord endHandle, BelmeRixUUID serviceUUID)
            {
                m_includedHandle = includedHandle;
                m_startHandle = startHandle;
                m_endHandle = endHandle;
                m_serviceUUID = serviceUUID;
            }

                public static bool Create(byte[] data, ref int index, out BelmeRixIncludedServicesInfo obj)
                {
                    bool success = false;

                    obj = null;

                    try
                    {

                        obj = new BelmeRixIncludedServicesInfo();

                        // The included handle comes first, ahead of the start and end handles of
                        // the service; this order must match GetBytes.
                        success = BelmeRixWord.Create(data, ref index, out obj.m_includedHandle);
                        if (!success)
                            return success; 
                        success = BelmeRixWord.Create(data, ref index, out obj.m_startHandle);
                        if (!success)
                            return success; 
                        success = BelmeRixWord.Create(data, ref index, out obj.m_endHandle);
                        if (!success)
                            return success; 
                        // The UUID is last and its length depends on BelmeRixUUID; if it fails, the
                        // whole entry is rejected.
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
                private BelmeRixIncludedServicesInfo()
                {
                }

	    /// <summary>
        /// Gets the IncludedHandle value.
        /// </summary>
        /// <value>this is the IncludedHandle value</value>
		    public BelmeRixWord IncludedHandle
            {
                get {return m_includedHandle;}		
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


            /// <summary>
            /// Encodes the four fields in the same order Create reads them.
            /// </summary>
            public override void GetBytes(out byte[] bytes)
            {
                    
                            
                int startIndex = 0;
                bytes = new Byte[0];
                byte[] tempBytes = null;

                m_includedHandle.GetBytes(out tempBytes);
                ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref startIndex, tempBytes.Length);
                m_startHandle.GetBytes(out tempBytes);
                ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref startIndex, tempBytes.Length);
                m_endHandle.GetBytes(out tempBytes);
                ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref startIndex, tempBytes.Length);
                m_serviceUUID.GetBytes(out tempBytes);
                ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref startIndex, tempBytes.Length);
            }

            private BelmeRixWord m_includedHandle;
            private BelmeRixWord m_startHandle;
            private BelmeRixWord m_endHandle;
            private BelmeRixUUID m_serviceUUID;
	    }

        /// <summary>
        /// Writes the header words, then every entry in list order with no count or separators.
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
            for (int i = 0; i < m_includedServices.Count; i++)
            {
                m_includedServices[i].GetBytes(out tempBytes);
                ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref startIndex, tempBytes.Length);
            }
        }  

        private BelmeRixWord m_commandOpCode;
        private BelmeRixWord m_connectionHandle;
        private List<BelmeRixIncludedServicesInfo> m_includedServices;
    }
}
