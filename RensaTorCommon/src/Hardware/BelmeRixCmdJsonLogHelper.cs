/*
 * Turns selected protocol commands and events into one JSON record each and passes the text to an
 * injected writer. The constructor fills a table that maps each supported message type to a
 * handler. Log<T> finds the handler by the compile-time type T, creates a fresh shared builder
 * under a lock and seeds it with the type name and a timestamp. The handler then adds a nested
 * data object of decoded fields, and the built string goes to the writer. Handlers rely on that
 * shared builder, so they only work when reached through Log, and any exception raised while
 * logging is swallowed.
 */
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RensaTor.Common.Hardware
{
    public partial class BelmeRixCmdJsonLogHelper : IBelmeRixCommandLogger, IDisposable
    {
        /// <summary>
        /// The timestamp uses a day/month/two-digit-year order and separates milliseconds with a
        /// colon instead of a dot.
        /// </summary>
        const string LOG_TIME_STAMP_FORMAT = "dd/MM/yy HH:mm:ss:fff";
        /// <summary>
        /// Field names used in every emitted record; changing one changes the JSON that downstream
        /// readers see.
        /// </summary>
        const string CMD_EVT_TYPE_KEY = "Type";
        const string TIMESTAMP_KEY = "TimeStamp";
        const string DATA_KEY = "Data";
        const string CONNECTION_HANDLE_KEY = "ConnectionHandle";
        const string ATTRIBUTE_HANDLE_KEY = "AttributeHandle";
        const string ATTRIBUTE_VALUE_KEY = "AttributeValue";
        const string PEER_BD_ADDR_KEY = "PeerBDAddr";
        const string CONNECTION_INTERVAL_MIN_KEY = "ConnectionIntervalMin";
        const string CONNECTION_INTERVAL_MAX_KEY = "ConnectionIntervalMax";
        const string SLAVE_LATENCY_KEY = "SlaveLatency";
        const string SUPERVISION_TIMEOUT_KEY = "SupervisionTimeout";
        const string INITIATOR_FILTER_POLICY_KEY = "InitiatorFilterPolicy";
        const string LOCAL_BD_ADDR_TYPE_KEY = "LocalBDAddressType";
        const string CONNECTION_CE_LENGTH_MIN_KEY = "ConnectionCeLengthMin";
        const string CONNECTION_CE_LENGTH_MAX_KEY = "ConnectionCeLengthMax";
        const string CONNECTION_SCAN_INTERVAL_KEY = "ConnectionScanInterval";
        const string CONNECTION_SCAN_WINDOW_KEY = "ConnectionScanWindow";
        const string SCAN_TYPE_KEY = "ScanType";
        const string SCAN_INTERVAL_KEY = "ScanInterval";
        const string SCAN_WINDOW_KEY = "ScanWindow";
        const string SCAN_PROCEDURE_TYPE_KEY = "ScanProcedureType";
        const string SCAN_FILTER_POLICY_KEY = "ScanFilterPolicy";
        const string DUPLICATE_FILTER_POLICY = "DuplicateFilterPolicy";
        const string DISCOVERED_DEVICES_KEY = "DiscoveredDevices";
        const string ADV_EVENT_TYPE_KEY = "AdvEventType";
        const string BD_ADDR_KEY = "BDAddress";
        const string BD_ADDR_TYPE_KEY = "BDAddressType";
        const string ADV_DATA_KEY = "AdvData";
        const string RSSI_KEY = "RSSI";

        /// <summary>
        /// Receives each finished record as one string; LogWrite never passes it a null or empty
        /// string.
        /// </summary>
        public interface IJsonLogWriter
        {
            void Write(string json);
        }

        /// <summary>
        /// Handler table keyed by exact message type; derived types are not matched, because lookup
        /// uses typeof(T) as the key.
        /// </summary>
        Dictionary<Type, Action<BelmeRixProtocolCmdBase>> m_cmdJsonLogHandlers;
        IJsonLogWriter m_writer;

        /// <summary>
        /// Serialises whole records so that concurrent Log calls never interleave their fields in
        /// the one shared builder below.
        /// </summary>
        readonly object m_lock = new object();
        /// <summary>
        /// Replaced by a new builder on every Log call and written to by LogStart and
        /// LogAppendData; it is only meaningful while Log holds m_lock.
        /// </summary>
        BelmeRixJsonBuilder m_builder;

        /// <summary>
        /// The table must be filled before Log is called, which is why registration happens here.
        /// </summary>
        public BelmeRixCmdJsonLogHelper(IJsonLogWriter writer)
        {
            m_writer = writer;
            m_cmdJsonLogHandlers = new Dictionary<Type, Action<BelmeRixProtocolCmdBase>>();
            RegisterLogHandlers();
        }

        /// <summary>
        /// Dictionary.Add throws on a repeated key, so each type can appear here only once; Log
        /// silently ignores any type missing from this list.
        /// </summary>
        private void RegisterLogHandlers()
        {
            RegisterLogHandlerHelper<BelmeRixEvtCharacteristicValueNotification>(JsonLogEvtCharacteristicValueNotification);
            RegisterLogHandlerHelper<BelmeRixEvtCharacteristicValueIndication>(JsonLogEvtCharacteristicValueIndication);
            RegisterLogHandlerHelper<BelmeRixCmdEstablishConnection>(JsonLogCmdEstablishConnection);
            RegisterLogHandlerHelper<BelmeRixEvtGetConnectionParametersRsp>(JsonLogEvtGetConnectionParametersRsp);
            RegisterLogHandlerHelper<BelmeRixEvtGetScanParametersRsp>(JsonLogEvtGetScanParametersRsp);
            RegisterLogHandlerHelper<BelmeRixEvtScanProgressResult>(JsonLogEvtScanProgressResult);
            RegisterLogHandlerHelper<BelmeRixEvtEstablishConnectionRsp>(JsonLogEvtEstablishConnectionRsp);
            RegisterLogHandlerHelper<BelmeRixEvtConnectionTerminatedNotification>(JsonLogEvtConnectionTerminatedNotification);
        }

        /// <summary>
        /// T serves only as the lookup key, so the handler receives the base type and must downcast
        /// the object itself.
        /// </summary>
        private void RegisterLogHandlerHelper<T>(Action<BelmeRixProtocolCmdBase> handler)
        {
            m_cmdJsonLogHandlers.Add(typeof(T), handler);
        }

        /// <summary>
        /// Writes the connection and attribute handles, then copies the event's payload out through
        /// GetBytes and logs it as an array.
        /// </summary>
        private void JsonLogEvtCharacteristicValueNotification(BelmeRixProtocolCmdBase obj)
        {
            var evt = ConvertToType<BelmeRixEvtCharacteristicValueNotification>(obj);
            using (var dataObj = new BelmeRixJsonBuilder())
            {
                dataObj.AppendString(CONNECTION_HANDLE_KEY, evt.ConnectionHandle.Value);
                dataObj.AppendString(ATTRIBUTE_HANDLE_KEY, evt.CharacteristicValueHandle.Value);
                byte[] buffer;
                evt.GetBytes(out buffer);
                dataObj.AppendArray(ATTRIBUTE_VALUE_KEY, buffer);
                LogAppendData(dataObj);
            }
        }

        /// <summary>
        /// Emits the same keys as the notification handler, so both event kinds can be read with
        /// one record layout.
        /// </summary>
        private void JsonLogEvtCharacteristicValueIndication(BelmeRixProtocolCmdBase obj)
        {
            var evt = ConvertToType<BelmeRixEvtCharacteristicValueIndication>(obj);
            using (var dataObj = new BelmeRixJsonBuilder())
            {
                dataObj.AppendString(CONNECTION_HANDLE_KEY, evt.ConnectionHandle.Value);
                dataObj.AppendString(ATTRIBUTE_HANDLE_KEY, evt.CharacteristicValueHandle.Value);
                byte[] buffer;
                evt.GetBytes(out buffer);
                dataObj.AppendArray(ATTRIBUTE_VALUE_KEY, buffer);
                LogAppendData(dataObj);
            }
        }

        private void JsonLogCmdEstablishConnection(BelmeRixProtocolCmdBase obj)
        {
            var cmd = ConvertToType<BelmeRixCmdEstablishConnection>(obj);
            using (var dataObj = new BelmeRixJsonBuilder())
            {
                // BitConverter byte order follows the machine, which on little-endian hardware
                // puts the least significant address byte first in the colon-joined string.
                dataObj.AppendString(PEER_BD_ADDR_KEY, MelreLinUtils.GetRawDataBytesAsString(BitConverter.GetBytes(cmd.PeerBDAddr.BluetoothDeviceAddress), ':'));
                LogAppendData(dataObj);
            }

        }
        private void JsonLogCmdTerminateConnection(BelmeRixProtocolCmdBase obj)
        {
            var cmd = ConvertToType<BelmeRixCmdTerminateConnection>(obj);
            using (var dataObj = new BelmeRixJsonBuilder())
            {
                dataObj.AppendString(CONNECTION_HANDLE_KEY, cmd.ConnectionHandle.Value);
                LogAppendData(dataObj);
            }
        }

        /// <summary>
        /// Raw counts are multiplied by fixed factors before logging, so the JSON holds scaled
        /// numbers and not register values; for example a raw interval of 24 is logged as 24 * 1.25
        /// = 30, and a raw timeout of 100 as 1000.
        /// </summary>
        private void JsonLogEvtGetConnectionParametersRsp(BelmeRixProtocolCmdBase obj)
        {
            var evt = ConvertToType<BelmeRixEvtGetConnectionParametersRsp>(obj);
            using (var dataObj = new BelmeRixJsonBuilder())
            {
                dataObj.AppendString(CONNECTION_INTERVAL_MIN_KEY, evt.ConnectionIntervalMin.Value * 1.25);
                dataObj.AppendString(CONNECTION_INTERVAL_MAX_KEY, evt.ConnectionIntervalMax.Value * 1.25);
                dataObj.AppendString(SLAVE_LATENCY_KEY, evt.SlaveLatency.Value);
                dataObj.AppendString(SUPERVISION_TIMEOUT_KEY, evt.SupervisionTimeout.Value * 10.0);
                dataObj.AppendString(INITIATOR_FILTER_POLICY_KEY, evt.InitiatorFilterPolicy.Value);
                dataObj.AppendString(LOCAL_BD_ADDR_TYPE_KEY, MelreLinBaseUtils.ConvertValueToEnum<Automation.BelmeRixAutoBdAddrType, byte>(evt.LocalBDAddrType.Value).ToString());
                dataObj.AppendString(CONNECTION_CE_LENGTH_MIN_KEY, evt.MinimumCeLength.Value * 0.625);
                dataObj.AppendString(CONNECTION_CE_LENGTH_MAX_KEY, evt.MaximumCeLength.Value * 0.625);
                dataObj.AppendString(CONNECTION_SCAN_INTERVAL_KEY, evt.ConnectionScanInterval.Value * 0.625);
                dataObj.AppendString(CONNECTION_SCAN_WINDOW_KEY, evt.ConnectionScanWindow.Value * 0.625);
                LogAppendData(dataObj);
            }
        }
        /// <summary>
        /// Enum-backed bytes are logged by their enum names through ToString, while the scan filter
        /// policy stays a raw number; intervals and windows use the same 0.625 factor, so a raw
        /// value of 16 becomes 10.
        /// </summary>
        private void JsonLogEvtGetScanParametersRsp(BelmeRixProtocolCmdBase obj)
        {
            var evt = ConvertToType<BelmeRixEvtGetScanParametersRsp>(obj);
            using (var dataObj = new BelmeRixJsonBuilder())
            {
                dataObj.AppendString(SCAN_TYPE_KEY, MelreLinBaseUtils.ConvertValueToEnum<Automation.BelmeRixAutoScanType, byte>(evt.ScanType.Value).ToString());
                dataObj.AppendString(SCAN_INTERVAL_KEY, evt.ScanInterval.Value * 0.625);
                dataObj.AppendString(SCAN_WINDOW_KEY, evt.ScanWindow.Value * 0.625);
                dataObj.AppendString(LOCAL_BD_ADDR_TYPE_KEY, MelreLinBaseUtils.ConvertValueToEnum<Automation.BelmeRixAutoBdAddrType, byte>(evt.LocalBDAddrType.Value).ToString());
                dataObj.AppendString(SCAN_PROCEDURE_TYPE_KEY, MelreLinBaseUtils.ConvertValueToEnum<Automation.BelmeRixAutoDiscoveryType, byte>(evt.ScanProcedureType.Value).ToString());
                dataObj.AppendString(SCAN_FILTER_POLICY_KEY, evt.ScanFilterPolicy.Value);
                dataObj.AppendString(DUPLICATE_FILTER_POLICY, MelreLinBaseUtils.ConvertValueToEnum<Automation.BelmeRixAutoScanDuplicateFilterPolicy, byte>(evt.DuplicateFilterPolicy.Value).ToString());
                LogAppendData(dataObj);
            }
        }

        /// <summary>
        /// Builds a DiscoveredDevices array whose items are nested objects, one per scanned device,
        /// supplied by the callback passed to AppendArray.
        /// </summary>
        private void JsonLogEvtScanProgressResult(BelmeRixProtocolCmdBase obj)
        {
            var evt = ConvertToType<BelmeRixEvtScanProgressResult>(obj);
            // The copy lets the callback index devices by position and check Count; a null
            // ScanDevices makes the List constructor throw, and Log swallows that exception.
            List<BelmeRixEvtScanProgressResult.BelmeRixScanProgressInfo> scanDevicesList = new List<BelmeRixEvtScanProgressResult.BelmeRixScanProgressInfo>(evt.ScanDevices);
            using (var dataObj = new BelmeRixJsonBuilder())
            {
                dataObj.AppendArray(DISCOVERED_DEVICES_KEY, (int index, ref string jsonStr, ref bool isString) =>
                {
                    // False marks the item as a JSON object rather than a quoted string.
                    isString = false; //Add OBJECT item
                    if (index < scanDevicesList.Count)
                    {
                        jsonStr = string.Empty;
                        using (var deviceObj = new BelmeRixJsonBuilder())
                        {
                            deviceObj.AppendString(ADV_EVENT_TYPE_KEY, MelreLinUtils.GetEnumValueDescription<BelmeRixAdvEventType>(MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAdvEventType, byte>(scanDevicesList[index].AdvEventType.Value)));
                            deviceObj.AppendString(BD_ADDR_TYPE_KEY, scanDevicesList[index].PeerBDAddr.BluetoothDeviceAddressType.ToString());
                            deviceObj.AppendString(BD_ADDR_KEY, MelreLinUtils.GetRawDataBytesAsString(BitConverter.GetBytes(scanDevicesList[index].PeerBDAddr.BluetoothDeviceAddress), ':'));
                            deviceObj.AppendString(ADV_DATA_KEY, MelreLinUtils.GetRawDataBytesAsString(scanDevicesList[index].EventData.Data, ':'));
                            // The cast reinterprets the raw byte as signed, so a stored 200 is
                            // logged as -56.
                            deviceObj.AppendString(RSSI_KEY, (sbyte)scanDevicesList[index].Rssi.Value);
                            jsonStr = deviceObj.Build();
                        }
                        // Returning true hands back the device object built for this index.
                        return true;
                    }
                    // Returning false once the index passes the last device tells the builder
                    // there are no more items; an empty list therefore yields an empty array.
                    return false;
                });
                LogAppendData(dataObj);
            }
        }

        private void JsonLogEvtEstablishConnectionRsp(BelmeRixProtocolCmdBase obj)
        {
            var evt = ConvertToType<BelmeRixEvtEstablishConnectionRsp>(obj);
            using (var dataObj = new BelmeRixJsonBuilder())
            {
                dataObj.AppendString(CONNECTION_HANDLE_KEY, evt.ConnectionHandle.Value);
                LogAppendData(dataObj);
            }
        }

        private void JsonLogEvtConnectionTerminatedNotification(BelmeRixProtocolCmdBase obj)
        {
            var evt = ConvertToType<BelmeRixEvtConnectionTerminatedNotification>(obj);
            using (var dataObj = new BelmeRixJsonBuilder())
            {
                dataObj.AppendString(CONNECTION_HANDLE_KEY, evt.ConnectionHandle.Value);
                LogAppendData(dataObj);
            }
        }

        private string GetProtocolCommandType<T>()
        {
            // Simple type name without namespace, for example "BelmeRixEvtScanProgressResult".
            return typeof(T).Name;
        }

        /// <summary>
        /// Must run before the handler so that Type and TimeStamp are appended to the record ahead
        /// of Data; the time is the local clock when logging happens.
        /// </summary>
        private void LogStart(string commandType)
        {
            m_builder.AppendString(CMD_EVT_TYPE_KEY, commandType);
            m_builder.AppendString(TIMESTAMP_KEY, DateTime.Now.ToString(LOG_TIME_STAMP_FORMAT));
        }

        /// <summary>
        /// The command object as the type its handler was registered for.
        /// </summary>
        private static T ConvertToType<T>(BelmeRixProtocolCmdBase obj) where T : class
        {
            // The `as` cast yields null on a type mismatch; Log passes an object statically typed
            // T and looks up the handler by that same T, so the cast matches for any non-null
            // object.
            return obj as T;
        }

        private void LogAppendData(BelmeRixJsonBuilder objectBuilder)
        {
            // Nests the handler's builder under the single Data key; each handler calls this
            // exactly once, after its fields are complete.
            m_builder.AppendObject(DATA_KEY, objectBuilder);
        }

        private void LogWrite(string json)
        {
            // An empty build result is dropped, so the writer never receives an empty record.
            if(!string.IsNullOrEmpty(json))
            {
                m_writer.Write(json);
            }
        }

        /// <summary>
        /// Records are produced only when a handler is registered for T exactly; calling Log with
        /// the base type as T finds no handler and writes nothing.
        /// </summary>
        public void Log<T>(T cmdObject) where T:BelmeRixProtocolCmdBase
        {
            try
            {
                // A null object is ignored without touching the lock or the builder.
                if(cmdObject == null)
                {
                    return;
                }

                Action<BelmeRixProtocolCmdBase> logAction;
                // A missing key leaves logAction null, which skips logging; after Dispose the
                // table is null, so this lookup throws and the catch below absorbs it.
                m_cmdJsonLogHandlers.TryGetValue(typeof(T), out logAction);
                if (logAction != null)
                {
                    lock (m_lock)
                    {
                        string json = string.Empty;
                        // The builder is disposed when this block ends, but m_builder still refers
                        // to it, so it must not be used outside this block.
                        using (m_builder = new BelmeRixJsonBuilder())
                        {
                            LogStart(GetProtocolCommandType<T>());
                            logAction(cmdObject);
                            json = m_builder.Build();
                        }

                        // Writing while still holding the lock keeps records reaching the writer
                        // in the same order they were built.
                        LogWrite(json);
                    }
                }
            }
            catch(Exception)
            {
                // Consume exception silently
            }
        }

        public void LogRawBytes(BelmeRixDonglePacket packet)
        {
            
        }

        /// <summary>
        /// SuppressFinalize is called because the finalizer would otherwise run Dispose(false),
        /// which clears nothing anyway.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only an explicit Dispose drops the writer and the handler table; after that, Log
        /// produces no output.
        /// </summary>
        protected virtual void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                m_writer = null;
                m_cmdJsonLogHandlers.Clear();
                m_cmdJsonLogHandlers = null;
            }
        }

        /// <summary>
        /// Passes false so that finalization leaves managed references alone, since they may
        /// already have been collected.
        /// </summary>
        ~BelmeRixCmdJsonLogHelper()
        {
            Dispose(false);
        }
    }
}
