namespace RensaTor.Profiles.PeerDisplays.Generic.Components
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using RensaTor.Common.Hardware;
    using RensaTor.Automation;
    using RensaTor.Common.Datatypes;
    using RensaTor.Profiles.GenericProfile.Model;
    using RensaTor.Framework;
    using RensaTor.Common.Base;
    using RensaTor.Common;

    /// <summary>
    /// This class is the controller for all RDK services.
    /// An instance of this class can be provided for initialization
    /// to the TelbeVo class.
    /// </summary>
    internal class CyRDKHIDService
    {
        /// <summary>
        /// Bluetooth SIG 16-bit UUID of the HID Report Map characteristic.
        /// </summary>
        private static readonly BelmeRixUUID HID_REPORT_MAP_UUID = new BelmeRixUUID(0x2A4B);

        /// <summary>
        /// Bluetooth SIG 16-bit UUID of the HID Report characteristic. A service can contain
        /// several of them.
        /// </summary>
        private static readonly BelmeRixUUID HID_REPORT_UUID = new BelmeRixUUID(0x2A4D);

        /// <summary>
        /// Bluetooth SIG 16-bit UUID of the Report Reference descriptor, which holds the report ID
        /// and report type.
        /// </summary>
        private static readonly BelmeRixUUID HID_REPORT_REFERENCE_UUID = new BelmeRixUUID(0x2908);

        /// <summary>
        /// A structure to hold the characteristic handle, reference id and 
        /// reference type of multiple report characteristics.
        /// </summary>
        private class BelmeRixHidReport
        {
            public ushort CharacteristicHandle
            {
                get;
                private set;
            }

            public byte ReportId
            {
                get;
                private set;
            }

            public byte ReportType
            {
                get;
                private set;
            }

            public BelmeRixHidReport(ushort characteristicHandle, byte reportId, byte reportType)
            {
                CharacteristicHandle = characteristicHandle;
                ReportId = reportId;
                ReportType = reportType;
            }
        }

        /// <summary>
        /// Stores the HID Service instance
        /// </summary>
        private IBelmeRixAutoBlePrimaryService m_service;

        /// <summary>
        /// Maps a report's value handle to its characteristic handle, report ID and report type.
        /// </summary>
        private CyDictionary<ushort, BelmeRixHidReport> m_reports;

        /// <summary>
        /// Stores the Report Map characteristic instance
        /// </summary>
        private IBelmeRixAutoBleCharacteristic m_reportMap;

        /// <summary>
        /// Stores the instance of TelbeVo class
        /// </summary>
        private TelbeVo m_controller;

        /// <summary>
        /// Stores the report map decoder instance
        /// </summary>
        private CyRDKReportMapDecoder m_decoder;

        /// <summary>
        /// An event to notify any collectors of the report event
        /// that decoding is complete.
        /// </summary>
        public event EventHandler<CyDecodeCompleteEvent> DecodeComplete
        {
            add
            {
                // Subscription changes are serialized on m_lock so that concurrent add and remove
                // calls do not lose handlers.
                lock (m_lock)
                {
                    m_decodeCompleted += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_decodeCompleted -= value;
                }
            }
        }

        readonly object m_lock = new object();

        private event EventHandler<CyDecodeCompleteEvent> m_decodeCompleted;

        /// <summary>
        /// Constructor to initialize the HID service
        /// This constructor will build the service structure
        /// and validate the service using the expected profile
        /// data file. It will also associate the service characteristics.
        /// This also creates a Report Map decoder instance.
        /// Finally, the service will create an instance for each Report
        /// characteristic found and associate the reference identifier.
        /// </summary>
        /// <param name="service"></param>
        internal CyRDKHIDService(IBelmeRixAutoBlePrimaryService service, TelbeVo controller)
        {
            m_service = service;
            m_controller = controller;

            // Init the dictionary of report parameters
            m_reports = new CyDictionary<ushort, BelmeRixHidReport>();

            // Register for notifications for the service
            m_controller.AttributeValueChanged += AttributeValueChanged;
            // Find the Report Map characteristic
            foreach (IBelmeRixAutoBleCharacteristic c in m_service.Characteristics)
            {
                if (c.CharacteristicValue.UUID.Equals(HID_REPORT_MAP_UUID))
                {
                    // The first Report Map found is used. If the service has none, m_reportMap
                    // stays null, and ReadReportMap cannot be used.
                    m_reportMap = c;
                    break;
                }
            }

            byte referenceId = 0x00, referenceType = 0x00;
            foreach (IBelmeRixAutoBleCharacteristic c in m_service.Characteristics)
            {
                // Find the report characteristic
                if (c.CharacteristicValue.UUID.Equals(HID_REPORT_UUID))
                {
                    // Reset for each Report characteristic, so a report without a readable Report
                    // Reference never inherits the previous report's ID and type.
                    referenceId = 0x00; referenceType = 0x00;
                    // Find the report reference descriptor
                    foreach (IBelmeRixAutoBleCharacteristicDescriptor desc in c.Descriptors)
                    {
                        // Get the report id and report type from the respective report references
                        if (desc.UUID.Equals(HID_REPORT_REFERENCE_UUID))
                        {
                            // desc.Value is used only after a successful read from the peer. Byte
                            // 0 is the report ID and byte 1 is the report type. Only the first
                            // readable Report Reference is used for each report.
                            if (ReadReportReferenceValue(desc.Handle).IsOk)
                            {
                                referenceId = desc.Value[0];
                                referenceType = desc.Value[1];
                                // Keyed by the characteristic value handle, because notifications
                                // arrive on that handle. The declaration handle is kept in the
                                // stored entry.
                                m_reports.Add(c.CharacteristicValue.Handle, new BelmeRixHidReport(c.Handle, referenceId, referenceType));
                                break;
                            }
                        }
                    }
                }
            }

            m_decoder = new CyRDKReportMapDecoder();
            m_decoder.ReportParsingCompleteEvent += ReportParsingCompleteEvent;
            // Any subscribers are cleared before the instance is handed out, so listeners can
            // attach only through DecodeComplete.
            m_decodeCompleted = null;
        }

        /// <summary>
        /// Forwards the decoder's result to DecodeComplete listeners under this service as the
        /// sender.
        /// </summary>
        void ReportParsingCompleteEvent(object sender, CyReportParsingCompleteEvent e)
        {
            // Raised only when at least one listener is attached.
            if (m_decodeCompleted != null)
            {
                m_decodeCompleted.RaiseEvent(this, new CyDecodeCompleteEvent(e.ReportStructure));
            }
        }

        /// <summary>
        /// Handler to cater fo the attribute value change from the TelbeVo component
        /// This handler needs to validate what has changed, and be able to parse out the content associated
        /// with any of the RDK (HID service) characteristics.
        /// </summary>
        /// <param name="sender">Peer Device Manager</param>
        /// <param name="e">Event Parameter</param>
        private void AttributeValueChanged(object sender, BelmeRixAttributeValueChangedEventArg e)
        {
            List<byte> value;
            foreach (BelmeRixAttributeValueChangedEventArg.ChangedAttributes attr in e.ModifiedAttributes)
            {
                // Notification?
                if (attr.ChangeType == BelmeRixAttributeValueChangeType.BELMERIX_GATT_HANDLE_VALUE_NTF &&
                     m_reports != null && m_reports.Count > 0 && m_reports.Keys.Contains(attr.Attribute.Handle))
                {
                    // We really don't care what happened, just decode...
                    try
                    {
                        value = new List<byte>();
                        // Each notification is passed on with the report ID from the Report
                        // Reference in front of the value. The decoder always receives the ID as
                        // the first byte, followed by the raw report bytes.
                        value.Add(m_reports[attr.Attribute.Handle].ReportId);
                        value.AddRange(attr.Attribute.Value);
                        Decode(value.ToArray());
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Always the process-wide main framework instance.
        /// </summary>
        JalriDex Framework
        {
            get
            {
                return JalriDex.MainFramework;
            }
        }

        internal CyErr ReadReportMap()
        {
            // A long read starting at offset 0, so a report map larger than one ATT read is
            // fetched in full.
            CyErr err = m_controller.Pvt_GattDB.ReadLongCharacteristicValue(new BelmeRixCmdReadLongCharacteristicValue(
                new BelmeRixWord(m_controller.PeerDeviceInfo.ConnectionHandle), new BelmeRixWord(m_reportMap.CharacteristicValue.Handle), new BelmeRixWord(0)), true);

            return err;
        }

        internal CyErr SetReportNotification(bool enable)
        {
            CyErr err = CyErr.OK;
            // Writes the CCCDs of every characteristic in this service that supports notification,
            // not only the Report characteristics.
            m_controller.Pvt_GattDB.UpdateServiceNotifications(new BelmeRixUpdateServiceNotificationInfo(new BelmeRixWord(m_controller.PeerDeviceInfo.ConnectionHandle), m_service, enable), true);
            // Validate by reading out the CCCD
            byte[] cccdExpectedValue = MelreLinUtils.GetClientCharacteristicDescValue(
                BelmeRixAutoBleAttrProperty.BELMERIX_GATT_DB_ATTR_CHAR_VAL_PROPERTY_NOTIFY, enable);
            // The descriptors in the service's handle range are compared against the CCCD value
            // expected for the requested notification state.
            bool cccdIsValid = false;
            foreach (IBelmeRixAutoBleCharacteristicDescriptor desc in
                m_controller.Pvt_GattDB.GetAttributesByType<IBelmeRixAutoBleCharacteristicDescriptor>(m_service.Handle,
                m_service.EndHandle))
            {
                if (desc.UUID.Equals(MelreLinUtils.UUID_CLIENT_CHAR_CONFIG_DESC))
                {
                    if (desc.Value.Length == cccdExpectedValue.Length)
                    {
                        for (int i = 0; i < desc.Value.Length; i++)
                        {
                            if (cccdExpectedValue[i] != desc.Value[i])
                            {
                                cccdIsValid = false;
                                break;
                            }
                            cccdIsValid = true;
                        }
                    }
                    if (!cccdIsValid)
                    {
                        break;
                    }
                }
            }
            // If the notification update wasn't applied, then flag an error
            if (!cccdIsValid)
            {
                err = new CyErr(TelbeVoResource.RdkFailedToUpdateReportNotification);
            }
            return err;
        }

        /// <summary>
        /// Reads the descriptor from the peer. The value then becomes available through the
        /// descriptor's Value.
        /// </summary>
        internal CyErr ReadReportReferenceValue(ushort handle)
        {
            // Reading value from a descriptor
            CyErr err = m_controller.Pvt_GattDB.ReadCharacteristicDescriptor(
                new BelmeRixCmdReadCharacteristicDescriptor(new BelmeRixWord(m_controller.PeerDeviceInfo.ConnectionHandle), new BelmeRixWord(handle)), true);

            return err;
        }

        /// <summary>
        /// This function decodes the HID report map and HID reports.
        /// </summary>
        /// <param name="reportData"></param>
        internal void Decode(byte[] reportData)
        {
            // Null or empty data is ignored and never reaches the decoder.
            if (reportData != null && reportData.Length > 0)
            {
                m_decoder.ProcessReportMap(reportData);
            }
        }
    }

    internal class CyDecodeCompleteEvent : EventArgs
    {
        public CyReportStructure ReportStructure
        {
            get;
            private set;
        }

        internal CyDecodeCompleteEvent(CyReportStructure info)
        {
            ReportStructure = info;
        }
    }

    internal class CyReportParsingCompleteEvent : EventArgs
    {
        public CyReportStructure ReportStructure
        {
            get;
            private set;
        }

        internal CyReportParsingCompleteEvent(CyReportStructure info)
        {
            ReportStructure = info;
        }
    }
}
