using System;
using System.Linq;
using System.Collections.Generic;

using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Common.Logging;
using RensaTor.HardwareMgr.Utils;

/*! \addtogroup group_target_ccgibledongle
 *
 *  @{
 */

/*! \defgroup dongle_communicator
 *  \ingroup group_target_dongle
 *
 *  @{
 */
namespace RensaTor.HardwareMgr.Targets.Dongle
{
    /// <summary>
    /// API wrapper for the CCG dongle BLE commands.
    /// </summary>
    public partial class SolviTra : ISolviTra, IBelmeRixTargetCommunicator
    {
        #region Ble Dongle Commands

        /// <summary>
        /// Fetches the security keys the dongle holds for the peer on this link. The request
        /// carries only the connection handle, with no parameter payload. The reply is parsed into
        /// a BelmeRixEvtGetPeerDeviceSecurityKeysRsp before it reaches the caller. The callback runs
        /// from the transport channel's reply path rather than from this method, so it may run
        /// after this method has returned.
        /// </summary>
        public void GetPeerDeviceSecurityKeys<Ttag>(int connection_handle, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceSecurityKeysRsp, Ttag> cb, Ttag tag_data)
        {
            // Unlike the discovery and read commands below, this packet is built from the request
            // type and connection handle alone, with no request.Payload.
            BelmeRixDonglePacket command_packet = BelmeRixDonglePacket.Create(BelmeRixDonglePacket.RequestType.CMD_GET_PEER_DEVICE_SEC_KEYS_REQ, connection_handle);

            // The outgoing bytes are logged before the request is handed to the transport channel.
            // The log therefore shows the command even if no reply ever arrives.
            CmdLogger.LogRawBytes(command_packet.Payload);

            // tag_data is handed to the channel and comes back as result.TagData. It lets the
            // caller match this reply to its own request without keeping state here.
            this.taret2dongle_transChannel.Request(command_packet, (result, err) =>
            {
                // IsValueValid separates a reply that carries a dongle packet from one that does
                // not. Only the first kind has a ParamsPayload to parse.
                if (result.IsValueValid)
                {
                    // Parsing always starts at the first byte of ParamsPayload. Create advances
                    // parseIndex by ref, so a fresh zero is needed for each reply.
                    int parseIndex = 0;
                    BelmeRixEvtGetPeerDeviceSecurityKeysRsp resultParsed;
                    // ParamsPayload holds only the parameter bytes of the reply packet. The index
                    // is therefore relative to that block and not to the whole packet.
                    bool parseSucceed = BelmeRixEvtGetPeerDeviceSecurityKeysRsp.Create(result.Value.Value.ParamsPayload, ref parseIndex, out resultParsed);
                    // The parsed object is logged before parseSucceed is checked, so the log entry
                    // comes before the callback in both branches.
                    this.CmdLogger.Log(resultParsed);
                    this.CmdLogger.LogRawBytes(result.Value.Value);

                    // A reply that arrived but could not be parsed does not reach the caller as
                    // data. It is reported as a format error instead, so the callback receives
                    // either a complete parsed value or an error.
                    if (parseSucceed)
                    {
                        // The parsed value is passed together with the original tag and request
                        // state. err is forwarded as it came from the channel.
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtGetPeerDeviceSecurityKeysRsp, Ttag>(resultParsed, result.TagData, result.RequestState), err);
                    }
                    else
                    {
                        this.CmdLogger.LogRawBytes(result.Value.Value);
                        // The shared helper in BelmeRixDongleTransportChannel builds the error result
                        // from the raw result. This gives every command the same invalid-format
                        // report.
                        BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtGetPeerDeviceSecurityKeysRsp, Ttag>(cb, result);
                    }
                } //Leave error result handling to the transport channel
                else
                {
                    // When no valid value came back, the callback still runs once. The result is
                    // built from err, so the caller is always answered, whether the request
                    // succeeded or not.
                    cb(new BelmeRixCommandIoResult<BelmeRixEvtGetPeerDeviceSecurityKeysRsp, Ttag>(err, result.TagData, result.RequestState), err);
                }

            }, tag_data);
        }

        /// <summary>
        /// 
        /// This function performs discovery of all the primary services in the 
        /// GATT database of the peer device. It sends the 0x2800 attribute type 
        /// in the Read By Group Type Request commands to the peer device. 
        /// @n@n
        /// On receiving a usable primary service in the Read By Group Type Response, 
        /// the BelmeRix_ApplCallback function is called with 
        /// BELMERIX_EVT_GATTC_DISC_SERVICE event and the event 
        /// parameter would be a pointer to the primary service UUID. 
        /// @n
        /// On receiving an Error Response with Attribute Not Found error, an GATTC 
        /// complete event BELMERIX_EVT_GATTC_READ_BY_GROUP_TYPE_RSP is generated.
        /// @n
        /// This function should be later called with the handle to the next 
        /// service in the  GATT database at which the discovery procedure has 
        /// to start again. This is done until the procedure is stopped in 
        /// the GATTP complete event with Error Response or response timeout.
        /// @n@n
        /// Requests the peer device’s GATT server with all primary service 
        /// declarations.The GATTC Discovery procedure is in progress when the 
        /// following events are generated. 
        /// @n
        /// 1. GATTC: BELMERIX_EVT_GATTC_DISC_SERVICE 
        /// @n
        /// 2. GATTC: BELMERIX_EVT_GATTC_READ_BY_GROUP_TYPE_RSP or BELMERIX_EVT_GATTP_ERROR_RSP
        /// </summary>
        /// <param name="connection_handle">
        /// Handle of the specific link to the peer device
        /// </param>
        /// <param name="start_handle">
        /// Service handle in the GATT database at which the Discovery procedure 
        /// has to start the search.First time function is 
        /// called with start_handle as 0x0001. 
        /// </param>
        /// <param name="end_handle">
        /// The service in the GATT database at which the discovery procedure 
        /// has to stop the search. Range: 0x0001 to 0xFFFF
        /// </param>
        /// <return>
        /// nil.
        /// </return>
        public void DiscoverAllPrimaryServices<Ttag>(int connection_handle, int start_handle, int end_handle, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllPrimaryServicesResultProgress, Ttag> cb, Ttag tag_data)
        {
            // The range request packs start_handle and end_handle into the parameter bytes sent to
            // the dongle. No range check happens in this method, so any limits on the handles are
            // left to the request type or to the peer.
            BelmeRixGattDiscoveryRangeRequest request = new BelmeRixGattDiscoveryRangeRequest(start_handle, end_handle);
            // The command id selects all-primary-service discovery. The same range payload type is
            // also used for included-service, characteristic and descriptor discovery, and only
            // this id tells them apart.
            BelmeRixDonglePacket packet = BelmeRixDonglePacket.Create(BelmeRixDonglePacket.RequestType.CMD_DISC_ALL_PRIM_SERVICES_REQ, connection_handle, request.Payload);

            // The full packet is logged, not just request.Payload, so the log shows the command id
            // and connection handle as well.
            CmdLogger.LogRawBytes(packet.Payload);

            // The reply type is a progress result. Each call yields one response for the range
            // that was sent. To cover the rest of the database, the caller issues a new call with
            // a later start_handle.
            this.taret2dongle_transChannel.Request(packet, (result, err) =>
            {
                // This check picks between parsing the reply and forwarding the channel's error.
                if (result.IsValueValid)
                {
                    // Each reply is parsed from offset zero of its own ParamsPayload.
                    int parseIndex = 0;
                    BelmeRixEvtDiscoverAllPrimaryServicesResultProgress resultParsed;
                    bool parseSucceed = BelmeRixEvtDiscoverAllPrimaryServicesResultProgress.Create(result.Value.Value.ParamsPayload, ref parseIndex, out resultParsed);
                    
                    // In this method the parsed value and raw bytes are logged only when parsing
                    // succeeds. On failure, only the raw bytes are logged. The other discovery
                    // methods log the parsed object first, whatever the outcome.
                    if (parseSucceed)
                    {
                        // Logged ahead of the callback so that the log order follows the event
                        // order.
                        this.CmdLogger.Log(resultParsed);
                        this.CmdLogger.LogRawBytes(result.Value.Value);
                        // On success the caller gets the parsed progress result, plus the tag and
                        // request state that were sent with the request.
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtDiscoverAllPrimaryServicesResultProgress, Ttag>(resultParsed, result.TagData, result.RequestState), err);
                    }
                    else
                    {
                        // The raw bytes are kept in the log for the failed parse, because no
                        // parsed object is logged on this path.
                        this.CmdLogger.LogRawBytes(result.Value.Value);
                        // A reply that cannot be parsed is reported as an invalid-format error,
                        // not passed on as a partial result.
                        BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtDiscoverAllPrimaryServicesResultProgress, Ttag>(cb, result);
                    }
                } //Leave error result handling to the transport channel
                else
                {
                    // The callback is built from err when the channel produced no valid value.
                    cb(new BelmeRixCommandIoResult<BelmeRixEvtDiscoverAllPrimaryServicesResultProgress, Ttag>(err, result.TagData, result.RequestState), err);
                }

            }, tag_data);
        }

        /// <summary>
        /// 
        /// This function performs discovery of all the primary services with 
        /// a particular 16-bit/128-bit UUID in the GATT database of the peer device.
        /// @n@n
        /// It sends the 0x2800 attribute type along with the UUID in the Find 
        /// By Type Value Request commands to the peer device.
        /// @n@n
        /// On receiving a usable primary service in the Find By Type Value Response, 
        /// the BelmeRix_ApplCallback function is called with 
        /// BELMERIX_EVT_GATTC_DISC_SERVICE event and the event 
        /// parameter would be a pointer to the primary service UUID.  
        /// @n
        /// If step 2 does not generate any usable service, 
        /// an GATTC complete event BELMERIX_EVT_GATTC_FIND_BY_TYPE_VALUE_RSP is generated.
        /// This function should be later called with the handle to the next 
        /// service in the Services GATT DataBase at which the discovery 
        /// procedure has to start again. This is done until the procedure 
        /// is stopped in the GATTP complete event.
        /// @n@n
        /// Requests the peer device’s GATT server with peer service declarations 
        /// with a particular UUID.The GATTC Discovery procedure is 
        /// in progress when the following events are generated. 
        /// @n
        /// 1. GATTC: BELMERIX_EVT_GATTC_DISC_SERVICE 
        /// @n
        /// 2. GATTC: BELMERIX_EVT_GATTC_FIND_BY_TYPE_VALUE_RSP
        /// 
        /// </summary>
        /// <param name="connection_handle">
        /// Handle of the specific link to the peer device
        /// </param>
        /// <param name="start_handle">
        /// Service start handle in the GATT database of peer device corresponding 
        /// to the start  handle received in BELMERIX_EVT_GATTC_DISC_SERVICE.
        /// </param>
        /// <param name="end_handle">
        /// The Service end handle in the GATT database of peer device corresponding 
        /// to the start_handle received in BELMERIX_EVT_GATTC_DISC_SERVICE.
        /// Range:0x0001 to 0xFFFF
        /// </param>
        /// <param name="uuid">
        /// Each service of primary type having a 16-bit/128-bit UUID.de.
        /// </param>
        public void DiscoverPrimaryServicesByUUID<Ttag>(int connection_handle, int start_handle, int end_handle, byte[] uuid, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress, Ttag> cb, Ttag tag_data)
        {
            // The by-UUID range request adds the UUID bytes after the handle range. The UUID is
            // passed as given, so its length, whether 16-bit or 128-bit, comes from the caller's
            // array.
            BelmeRixGattDiscoveryRangeRequestByUUID request = new BelmeRixGattDiscoveryRangeRequestByUUID(start_handle, end_handle, uuid);
            // Same transport path as full primary-service discovery. Only the command id and the
            // UUID in the payload differ.
            BelmeRixDonglePacket packet = BelmeRixDonglePacket.Create(BelmeRixDonglePacket.RequestType.CMD_DISC_PRIM_SERVICES_BY_UUID_REQ, connection_handle, request.Payload);

            // The outgoing packet is logged before sending, including the UUID bytes.
            CmdLogger.LogRawBytes(packet.Payload);

            // As with the other commands, the reply and the tag come back through the channel's
            // callback and not through a return value.
            this.taret2dongle_transChannel.Request(packet, (result, err) =>
            {
                if (result.IsValueValid)
                {
                    // Parsing of this reply also starts at offset zero.
                    int parseIndex = 0;
                    BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress resultParsed;
                    bool parseSucceed = BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress.Create(result.Value.Value.ParamsPayload, ref parseIndex, out resultParsed);
                    // The parsed object is logged before the success check. When parsing fails,
                    // this entry may hold an incomplete value, so the raw bytes logged next are
                    // the reliable record.
                    this.CmdLogger.Log(resultParsed);
                    this.CmdLogger.LogRawBytes(result.Value.Value);

                    // Only a fully parsed reply is handed to the caller as data.
                    if (parseSucceed)
                    {
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress, Ttag>(resultParsed, result.TagData, result.RequestState), err);
                    }
                    else
                    {
                        // When the format is invalid, the caller gets the shared error result from
                        // the transport channel.
                        BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress, Ttag>(cb, result);
                    }
                } //Leave error result handling to the transport channel
                else
                {
                    // This is the error path for a reply with no valid value. err is passed both
                    // inside the result and as the second argument.
                    cb(new BelmeRixCommandIoResult<BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress, Ttag>(err, result.TagData, result.RequestState), err);
                }

            }, tag_data);
        }

        /// <summary>
        /// 
        /// Sends a Find Included Services Request command to the peer device to 
        /// find the included services for a service. 
        /// @n
        /// This function is used when handle range is odd.
        /// @n@n
        /// The BelmeRix_ApplCallback() will be called to provide the GATT event parameter
        /// @n@n
        /// First GATT event parameter will be a pointer to the BelmeRix_IncludedService_t 
        /// structure which will contain the Included Service.
        /// The included header files are Include service UUID, start and end handle. 
        /// @n
        /// Last GATT Event parameter will be 1word if the host has already completed 
        /// Discover included  service by UUID procedure initiated for peer device, 
        /// but the attribute is not found in the  GATT database OR 2word if the GATT 
        /// database has an included service but with a different
        /// assigned UUID or attribute is out of the client requested handle range
        /// @n
        /// Dongle to Host  event has been generated for this event. 
        /// @n
        /// BELMERIX_EVT_GATTC_FIND_INCL_SVC_RSP is complete event that is handled in the
        /// XYZPROFILE AppCallback
        /// 
        /// </summary>
        /// <param name="connection_handle">
        /// Handle of the specific link to the peer device
        /// </param>
        /// <param name="start_handle">
        /// First requested handle number, ranges from 0x0001 to 0xFFFF
        /// </param>
        /// <param name="end_handle">
        /// Last requested handle number, ranges from 0x0001 to 0xFFFF
        /// </param>
        public void FindIncludedServices<Ttag>(int connection_handle, int start_handle, int end_handle, BelmeRixCommandRequestCallback<BelmeRixEvtFindIncludedServicesResultProgress, Ttag> cb, Ttag tag_data)
        {
            // Included-service search uses the same plain handle-range payload as full service
            // discovery. The command id is what makes it a Find Included Services request.
            BelmeRixGattDiscoveryRangeRequest request = new BelmeRixGattDiscoveryRangeRequest(start_handle, end_handle);
            // The request goes out on the given connection handle. Replies are matched to the
            // request by the channel, not by anything in this method.
            BelmeRixDonglePacket packet = BelmeRixDonglePacket.Create(BelmeRixDonglePacket.RequestType.CMD_FIND_INCL_SERVICES_REQ, connection_handle, request.Payload);

            // The packet is logged before it leaves, so a request with no reply still shows up in
            // the log.
            CmdLogger.LogRawBytes(packet.Payload);

            // The reply is parsed as a progress result for the included services found in this
            // range.
            this.taret2dongle_transChannel.Request(packet, (result, err) =>
            {
                if (result.IsValueValid)
                {
                    // A fresh offset is used for each reply.
                    int parseIndex = 0;
                    BelmeRixEvtFindIncludedServicesResultProgress resultParsed;
                    bool parseSucceed = BelmeRixEvtFindIncludedServicesResultProgress.Create(result.Value.Value.ParamsPayload, ref parseIndex, out resultParsed);
                    // Logging happens before the success check, so both outcomes leave a parsed
                    // entry and a raw-bytes entry.
                    this.CmdLogger.Log(resultParsed);
                    this.CmdLogger.LogRawBytes(result.Value.Value);

                    // The callback receives parsed data only when the whole payload was parsed.
                    if (parseSucceed)
                    {
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtFindIncludedServicesResultProgress, Ttag>(resultParsed, result.TagData, result.RequestState), err);
                    }
                    else
                    {
                        // A format error is raised through the shared helper and carries the
                        // original tag.
                        BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtFindIncludedServicesResultProgress, Ttag>(cb, result);
                    }
                } //Leave error result handling to the transport channel
                else
                {
                    // The channel error is forwarded unchanged to the caller.
                    cb(new BelmeRixCommandIoResult<BelmeRixEvtFindIncludedServicesResultProgress, Ttag>(err, result.TagData, result.RequestState), err);
                }

            }, tag_data);
        }

        /// <summary>
        /// 
        /// This is a continuous process of discovery of all characteristics. 
        /// This function performs discovery of all the characteristics within 
        /// a specified handle range and is usually called after a primary service  
        /// or included service  has been sucessfully discovered.
        /// @n@n
        /// This is done by sending a Read By Type Request to the peer device with 
        /// 0x2803 attribute type. The procedure ends at the characteristic 
        /// corresponding to the End Group Handle. If there are more characteristics 
        /// after the end of the service, then the client has to initiate a new
        /// characteristic  discovery procedure with appropriate start and end 
        /// handle values. 
        /// @n@n
        /// When the Read By Type Response containing a list of characteristic 
        /// definitions is received, the BelmeRix_ApplCallback function is called with 
        /// BELMERIX_EVT_GATTC_DISC_CHAR_DECL event along with its characteristic declaration. 
        /// If the characteristics were found, then the procedure returns 
        /// BELMERIX_EVT_GATTC_READ_BY_TYPE_RSP event. 
        /// @n@n
        /// If there were no characteristics returned in the response to the discovery 
        /// procedure, even when handle range is not completed, an 
        /// BELMERIX_EVT_GATTC_ERROR_RSP event is generated with Error Code as 
        /// BELMERIX_GATT_ERR_ATTRIBUTE_NOT_FOUND.
        /// @n@n
        /// BelmeRix_ApplCallback() function with BELMERIX_EVT_GATTC_ERROR_RSP or 
        /// BELMERIX_EVT_GATTC_READ_BY_TYPE_RSP events. 
        /// @n
        /// Send GATT Discover characteristics by UUID request to dongle for a 
        /// specified service handle range or discover all characteristics 
        /// procedure initiated by upper layer(Host).
        /// 
        /// Dongle to Host  event has been generated for this event.
        /// 
        /// @n
        /// BELMERIX_EVT_GATTC_DISC_CHAR is complete event that is handled in the 
        /// XYZPROFILE AppCallback
        /// 
        /// </summary>
        /// <param name="connection_handle">
        /// Handle of the specific link to the peer device.
        /// </param>
        /// <param name="start_handle">
        /// The first characteristic handle in the service handle range.
        /// </param>
        /// <param name="end_handle">
        /// The la characteristic handle in the service handle range.
        /// </param>
        /// <remarks>
        /// Dongle to Host  event has been generated for this event. 
        /// @n@n
        /// BELMERIX_EVT_GATTC_DISC_CHAR is complete event that is handled in the XYZPROFILE AppCallback
        /// @n@n
        /// Each characteristic has characteristic_properties, characteristic_value 
        /// attribute which is contained in BelmeRix_CharInfo structure. 
        /// And
        ///  characteristic Descriptor has uuid and length. 
        /// </remarks>
        public void DiscoverAllCharacteristics<Ttag>(int connection_handle, int start_handle, int end_handle, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllCharacteristicsResultProgress, Ttag> cb, Ttag tag_data)
        {
            // Characteristic discovery is usually run within a service's handle range, for example
            // start_handle 0x0010 and end_handle 0x001F for a service that ends at 0x001F.
            // Characteristics outside that range need a new call.
            BelmeRixGattDiscoveryRangeRequest request = new BelmeRixGattDiscoveryRangeRequest(start_handle, end_handle);
            // The command id selects discovery of all characteristics. The payload is the same
            // range type used for service discovery.
            BelmeRixDonglePacket packet = BelmeRixDonglePacket.Create(BelmeRixDonglePacket.RequestType.CMD_DISC_ALL_CHAR_REQ, connection_handle, request.Payload);

            // The packet is logged before it is sent, so the range that was asked for is on
            // record.
            CmdLogger.LogRawBytes(packet.Payload);

            // Each reply is one progress result. Further calls with a later range continue the
            // search.
            this.taret2dongle_transChannel.Request(packet, (result, err) =>
            {
                if (result.IsValueValid)
                {
                    // Parsing starts at the beginning of ParamsPayload for every reply.
                    int parseIndex = 0;
                    BelmeRixEvtDiscoverAllCharacteristicsResultProgress resultParsed;
                    bool parseSucceed = BelmeRixEvtDiscoverAllCharacteristicsResultProgress.Create(result.Value.Value.ParamsPayload, ref parseIndex, out resultParsed);
                    // Both the parsed object and the raw bytes are logged before the outcome is
                    // decided.
                    this.CmdLogger.Log(resultParsed);
                    this.CmdLogger.LogRawBytes(result.Value.Value);

                    // Only a successful parse reaches the caller as a result value.
                    if (parseSucceed)
                    {
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtDiscoverAllCharacteristicsResultProgress, Ttag>(resultParsed, result.TagData, result.RequestState), err);
                    }
                    else
                    {
                        // A reply whose parameters cannot be parsed becomes an invalid-format
                        // error.
                        BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtDiscoverAllCharacteristicsResultProgress, Ttag>(cb, result);
                    }
                } //Leave error result handling to the transport channel
                else
                {
                    // Without a valid value, the caller receives the error from the channel.
                    cb(new BelmeRixCommandIoResult<BelmeRixEvtDiscoverAllCharacteristicsResultProgress, Ttag>(err, result.TagData, result.RequestState), err);
                }

            }, tag_data);
        }

        /// <summary>
        /// 
        /// Initiates discover characteristics procedure for a specific service 
        /// handle range.
        /// @n@n
        /// The BelmeRix_ApplCallback() function is called with the event 
        /// BELMERIX_EVT_GATTC_DISC_SKIPPED_SERVICE if the service defines 
        /// 128-bit or 16-bit vendor specific UUID and Include Service.
        /// @n
        /// On receiving a usable characteristic in the Read By Type Response, 
        /// the BelmeRix_ApplCallback() function is called with BELMERIX_EVT_GATTC_DISC_CHAR_DECL 
        /// event along with the characteristic declaration.
        /// @n@n
        /// If there were no characteristics returned in the response to the discovery 
        /// procedure, even when the handle range is not completed, the 
        /// BELMERIX_EVT_GATTC_ERROR_RSP event is generated with Error Code 
        /// as BELMERIX_GATT_ERR_ATTRIBUTE_NOT_FOUND.
        /// @n@n
        /// If the characteristics were found, the BELMERIX_EVT_GATTC_READ_BY_TYPE_RSP 
        /// will be returned. This function should be called again with a new 
        /// handle range, until the last characteristics declaration was found, 
        /// 'Attribute not found' was returned in the response or a response timeout
        /// happened.The first GATT event parameter will be a pointer to BELMERIX_GATT_ID_T 
        /// structure with requested discovery 16-bit or 128-bit UUID. 
        /// The second event parameter will be a pointer to BELMERIX_UUID_T structure 
        /// which holds discovered UUID.
        /// 
        /// @n
        /// Send GATT Discover characteristics by UUID request to dongle for a specified
        /// service handle range or discover all characteristics procedure initiated 
        /// by upper layer(Host).
        /// 
        /// code
        /// Dongle to Host  event has been generated for this event. 
        /// @n@n
        /// BELMERIX_EVT_GATTC_DISC_CHAR is complete event that is handled in the XYZPROFILE 
        /// AppCallback
        /// endcode
        /// 
        /// </summary>
        /// <param name="connection_handle">
        /// Handle of the specific link to the peer device.
        /// </param>
        /// <param name="uuid">
        /// The 16-bit or 128-bit UUID to find.
        /// </param>
        /// <param name="start_handle">
        /// First requested characteristic handle.
        /// </param>
        /// <param name="end_handle">
        /// Last requested characteristic handle.
        /// </param>
        /// <remarks>
        /// This function performs discovery of all the characteristics with a 
        /// specified 16-bit UUID within a specified handle range.
        /// 
        /// Dongle to Host  event has been generated for this event. 
        /// @n@n
        /// BELMERIX_EVT_GATTC_DISC_CHAR is complete event that is handled in the XYZPROFILE 
        /// AppCallback
        /// 
        /// The BelmeRix_ApplCallback() function is called with the event 
        /// BELMERIX_EVT_GATTC_DISC_SKIPPED_SERVICE if the service defines 128-bit 
        /// or 16-bit vendor specific UUID and Include Service.
        /// </remarks>
        public void DiscoverCharacteristicsByUUID<Ttag>(int connection_handle, byte[] uuid, int start_handle, int end_handle, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress, Ttag> cb, Ttag tag_data)
        {
            // Note the parameter order. The UUID comes before the handles in this signature, but
            // the request type is built as start, end, uuid.
            BelmeRixGattDiscoveryRangeRequestByUUID request = new BelmeRixGattDiscoveryRangeRequestByUUID(start_handle, end_handle, uuid);
            // The command id selects characteristic discovery by UUID within the given range.
            BelmeRixDonglePacket packet = BelmeRixDonglePacket.Create(BelmeRixDonglePacket.RequestType.CMD_DISC_CHAR_BY_UUID_REQ, connection_handle, request.Payload);

            // The packet is logged before sending, including the UUID bytes.
            CmdLogger.LogRawBytes(packet.Payload);

            // The reply is parsed into a by-UUID progress result.
            this.taret2dongle_transChannel.Request(packet, (result, err) =>
            {
                if (result.IsValueValid)
                {
                    // Parsing starts at offset zero.
                    int parseIndex = 0;
                    BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress resultParsed;
                    bool parseSucceed = BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress.Create(result.Value.Value.ParamsPayload, ref parseIndex, out resultParsed);
                    // The parsed object is logged before the success check.
                    this.CmdLogger.Log(resultParsed);
                    this.CmdLogger.LogRawBytes(result.Value.Value);

                    // The caller receives data only when parsing succeeds.
                    if (parseSucceed)
                    {
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress, Ttag>(resultParsed, result.TagData, result.RequestState), err);
                    }
                    else
                    {
                        // A parse failure is reported through the shared format-error helper.
                        BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress, Ttag>(cb, result);
                    }
                } //Leave error result handling to the transport channel
                else
                {
                    // The channel error is forwarded when no valid value arrived.
                    cb(new BelmeRixCommandIoResult<BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress, Ttag>(err, result.TagData, result.RequestState), err);
                }

            }, tag_data);
        }

        /// <summary>
        /// 
        /// This function performs discovery of all the characteristic descriptors 
        /// within a specified handle range and is usually called after a characteristic  
        /// has been sucessfully discovered.
        /// @n@n
        /// On receiving a Find Information Response with 0x2800, 0x2801 attribute type, 
        /// the characteristic Declaration/Discovery is stopped. After this the 
        /// BelmeRix_ApplCallback function is called with 
        /// BELMERIX_EVT_GATTC_DISC_CHAR_DESCR event along with the discovered characteristic 
        /// descriptors information.
        /// @n@n
        /// On receiving a usable characteristic descriptor in the Find Info Response, 
        /// the BelmeRix_ApplCallback function is called with 
        /// BELMERIX_EVT_GATTC_DISC_CHAR_DESCR event along with the discovered characteristic 
        /// descriptors information. 
        /// @n
        /// Dongle to Host  event has been generated for this event. 
        /// @n@n
        /// BELMERIX_EVT_GATTC_DISC_DESCR is complete event that is handled in the XYZPROFILE 
        /// AppCallback
        /// 
        /// </summary>
        /// <param name="connection_handle">
        /// Handle of the specific link to the peer device
        /// </param>
        /// <param name="start_handle">
        /// First requested characteristic handle.
        /// </param>
        /// <param name="end_handle">
        /// Last requested characteristic handle.
        /// </param>
        public void DiscoverAllCharacteristicDescriptors<Ttag>(int connection_handle, int start_handle, int end_handle, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress, Ttag> cb, Ttag tag_data)
        {
            // Descriptor discovery uses the same range payload. It is usually run over the handles
            // between a characteristic and the next declaration.
            BelmeRixGattDiscoveryRangeRequest request = new BelmeRixGattDiscoveryRangeRequest(start_handle, end_handle);
            // The command id selects discovery of all characteristic descriptors.
            BelmeRixDonglePacket packet = BelmeRixDonglePacket.Create(BelmeRixDonglePacket.RequestType.CMD_DISC_ALL_CHAR_DESCR_REQ, connection_handle, request.Payload);

            // The outgoing packet is logged before it is sent.
            CmdLogger.LogRawBytes(packet.Payload);

            // Each reply is one progress result for the descriptors found.
            this.taret2dongle_transChannel.Request(packet, (result, err) =>
            {
                if (result.IsValueValid)
                {
                    // A new parse offset is used for each reply.
                    int parseIndex = 0;
                    BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress resultParsed;
                    bool parseSucceed = BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress.Create(result.Value.Value.ParamsPayload, ref parseIndex, out resultParsed);
                    // Logging happens before the success check.
                    this.CmdLogger.Log(resultParsed);
                    this.CmdLogger.LogRawBytes(result.Value.Value);

                    // Only a fully parsed reply reaches the caller as data.
                    if (parseSucceed)
                    {
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress, Ttag>(resultParsed, result.TagData, result.RequestState), err);
                    }
                    else
                    {
                        // An unparsable reply is reported as a format error.
                        BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress, Ttag>(cb, result);
                    }
                } //Leave error result handling to the transport channel
                else
                {
                    // The channel error goes to the caller when there is no valid value.
                    cb(new BelmeRixCommandIoResult<BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress, Ttag>(err, result.TagData, result.RequestState), err);
                }

            }, tag_data);
        }

        /// <summary>
        /// 
        /// Reads characteristic value from the peer device's GATT server. 
        /// @n@n
        /// The GattClient sends the Read Request to the GattServer with the 
        /// charHandl which is the attribute handle of characteristic to be read.
        /// @n@n
        /// On receiving the Read Response contains the characteristic value, 
        /// BelmeRix_ApplCallback() is called with BELMERIX_EVT_GATTC_READ_RSP event. 
        /// @n@n
        /// The GATT Client sends the Error Response with Attribute Not Found error 
        /// if the handle  supplied in the read request contains an attribute that 
        /// cannot  be read. 
        /// @n
        /// BelmeRix_ApplCallback() is called with BELMERIX_EVT_GATTC_ERROR_RSP event in 
        /// this case.
        /// @n@n
        /// Send GATT Read characteristic request to dongle for a specified 
        /// handle. Dongle to Host  event has been generated for this event. 
        /// @n
        /// BELMERIX_EVT_GATTC_READ_RSP is complete event that is handled in the XYZPROFILE 
        /// AppCallback
        /// 
        /// @n
        /// For the received characteristic value.
        /// 
        /// </summary>
        /// <param name="connection_handle">
        /// Handle of the specific link to the peer device
        /// </param>
        /// <param name="char_handle">
        /// Attribute handle of the characteristic value to be fetched
        /// </param>
        public void ReadCharacteristicValue<Ttag>(int connection_handle, int char_handle, BelmeRixCommandRequestCallback<BelmeRixEvtReadCharacteristicValueRsp, Ttag> cb, Ttag tag_data)
        {
            // The read request carries only the characteristic's attribute handle. The connection
            // is chosen by the packet, not by the request.
            BelmeRixParamsReadCharacteristicValueReq request = new BelmeRixParamsReadCharacteristicValueReq(char_handle);
            // The command id selects a single characteristic value read.
            BelmeRixDonglePacket packet = BelmeRixDonglePacket.Create(BelmeRixDonglePacket.RequestType.CMD_READ_CHAR_VALUE_REQ, connection_handle, request.Payload);

            // The packet is logged before sending.
            CmdLogger.LogRawBytes(packet.Payload);

            // The reply is parsed into the characteristic value response.
            this.taret2dongle_transChannel.Request(packet, (result, err) =>
            {
                if (result.IsValueValid)
                {
                    // Parsing starts at offset zero.
                    int parseIndex = 0;
                    BelmeRixEvtReadCharacteristicValueRsp resultParsed;
                    bool parseSucceed = BelmeRixEvtReadCharacteristicValueRsp.Create(result.Value.Value.ParamsPayload, ref parseIndex, out resultParsed);
                    // The parsed value and raw bytes are logged before the outcome is checked.
                    this.CmdLogger.Log(resultParsed);
                    this.CmdLogger.LogRawBytes(result.Value.Value);

                    // The value reaches the caller only when parsing succeeds.
                    if (parseSucceed)
                    {
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtReadCharacteristicValueRsp, Ttag>(resultParsed, result.TagData, result.RequestState), err);
                    }
                    else
                    {
                        // A reply that cannot be parsed becomes a format error.
                        BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtReadCharacteristicValueRsp, Ttag>(cb, result);
                    }
                } //Leave error result handling to the transport channel
                else
                {
                    // The channel error is forwarded when no valid value was returned.
                    cb(new BelmeRixCommandIoResult<BelmeRixEvtReadCharacteristicValueRsp, Ttag>(err, result.TagData, result.RequestState), err);
                }

            }, tag_data);
        }

        /// <summary>
        /// 
        /// Reads the characteristic value of a service that is uniquely identified 
        /// by its characteristic UUID.
        /// @n@n
        /// The server finds a given uuid occurring in an attribute value, and for 
        /// each such attribute  the result contains a unique Attribute Handle value, 
        /// and the value of the attribute. 
        /// @n@n
        /// The function call also specifies the range of attribute handles within which 
        /// this operation is valid. If this range does not contain a characteristic 
        /// value attribute having the given UUID then a Error Response is returned 
        /// with BELMERIX_GATT_ERR_ATTRIBUTE_NOT_FOUND.
        /// @n@n
        /// This function performs the discovery in such a way that the user can
        /// get the characteristic value directly without using separate GATT calls.
        /// @n@n
        /// When the response is received, 
        /// the BelmeRix_ApplCallback() function is called with either 
        /// BELMERIX_EVT_GATTC_READ_BY_TYPE_RSP or BELMERIX_EVT_GATTC_ERROR_RSP event
        /// @n
        /// Send GATT read by type request to dongle
        /// 
        /// BelmeRixParamsReadUsingCharUUID::start_handle And BelmeRixParamsReadUsingCharUUID::end_handle
        /// 
        /// @n@n
        /// For the range within which this operation is valid.
        /// @n@n
        /// Send GATT read using charater UUID request to dongle.
        /// 
        /// Dongle to Host  event has been generated for this event.
        /// 
        /// BELMERIX_EVT_GATTC_READ_RSP is complete event that is handled in the 
        /// XYZPROFILE AppCallback
        /// 
        /// @n
        /// For the received characteristic value.
        /// 
        /// </summary>
        public void ReadUsingCharUUID<Ttag>(int connection_handle, byte[] uuid, int start_handle, int end_handle, BelmeRixCommandRequestCallback<BelmeRixEvtReadUsingCharacteristicUUIDRsp, Ttag> cb, Ttag tag_data)
        {
            // The parameters are passed as start, end, uuid, which differs from the uuid, start,
            // end order of this method's signature.
            BelmeRixParamsReadUsingCharUUID request = new BelmeRixParamsReadUsingCharUUID(start_handle, end_handle, uuid);
            // The command id selects reading a value by characteristic UUID within the handle
            // range.
            BelmeRixDonglePacket packet = BelmeRixDonglePacket.Create(BelmeRixDonglePacket.RequestType.CMD_READ_UNG_CHAR_UUID_REQ, connection_handle, request.Payload);

            // The packet is logged before sending.
            CmdLogger.LogRawBytes(packet.Payload);

            // The reply is parsed as a read-by-UUID response.
            this.taret2dongle_transChannel.Request(packet, (result, err) =>
            {
                if (result.IsValueValid)
                {
                    // Parsing starts at offset zero.
                    int parseIndex = 0;
                    BelmeRixEvtReadUsingCharacteristicUUIDRsp resultParsed;
                    bool parseSucceed = BelmeRixEvtReadUsingCharacteristicUUIDRsp.Create(result.Value.Value.ParamsPayload, ref parseIndex, out resultParsed);
                    // Logging happens before the success check.
                    this.CmdLogger.Log(resultParsed);
                    this.CmdLogger.LogRawBytes(result.Value.Value);

                    // Only a complete parse is passed on as data.
                    if (parseSucceed)
                    {
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtReadUsingCharacteristicUUIDRsp, Ttag>(resultParsed, result.TagData, result.RequestState), err);
                    }
                    else
                    {
                        // A parse failure is reported as a format error.
                        BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtReadUsingCharacteristicUUIDRsp, Ttag>(cb, result);
                    }
                } //Leave error result handling to the transport channel
                else
                {
                    // The channel error is forwarded.
                    cb(new BelmeRixCommandIoResult<BelmeRixEvtReadUsingCharacteristicUUIDRsp, Ttag>(err, result.TagData, result.RequestState), err);
                }

            }, tag_data);
        }

        /// <summary>
        /// 
        /// Reads characteristic value from the GATT Server whose value can be 
        /// longer than the attributes MTU. 
        /// @n
        /// This function performs the Read by sending BelmeRixParamReadLongChar request PDU 
        /// to GATT Server along with complete attribute handle that is identified
        /// by charValueHandle in BelmeRixParamReadLongChar structure.
        /// @n@n
        /// This function gets the attributes value.
        /// @n@n
        /// If GATTC gets the Read Response PDU with complete value of the attribute.
        /// BelmeRix_ApplCallback() is called with BELMERIX_EVT_GATTC_READ_RSP event.
        /// @n@n
        /// If GATTC sends the Error Response PDU with invalid offset for an attribute 
        /// value, then GATTC callback event with BELMERIX_EVT_GATTC_ERROR_RSP is generated
        /// 
        /// Send GATT read long characteristic value request to dongle. 
        /// Dongle to Host  event has been generated for this event. 
        /// @n@n
        /// BELMERIX_EVT_GATTC_READ_RSP is complete event that is handled in the XYZPROFILE 
        /// AppCallback
        /// 
        /// @n
        /// For the received characteristic value
        /// 
        /// </summary>
        /// <param name="connection_handle">
        /// Handle of the specific link to the peer device
        /// </param>
        /// <param name="char_handle">
        /// Attribute handle of characteristic value to be fetched
        /// </param>
        public void ReadLongCharacteristics<Ttag>(int connection_handle, int char_handle, BelmeRixCommandRequestCallback<BelmeRixEvtReadLongCharacteristicValueRsp, Ttag> cb, Ttag tag_data)
        {
            // The long read is sent as one command with only the value handle. Any splitting of
            // the read into pieces is not done by this method.
            BelmeRixParamsReadLongCharacteristics request = new BelmeRixParamsReadLongCharacteristics(char_handle);
            // The command id selects the long characteristic value read.
            BelmeRixDonglePacket packet = BelmeRixDonglePacket.Create(BelmeRixDonglePacket.RequestType.CMD_READ_LONG_CHAR_VALUE_REQ, connection_handle, request.Payload);

            // The packet is logged before sending.
            CmdLogger.LogRawBytes(packet.Payload);

            // The reply is parsed as a long-read response.
            this.taret2dongle_transChannel.Request(packet, (result, err) =>
            {
                if (result.IsValueValid)
                {
                    // Parsing starts at offset zero.
                    int parseIndex = 0;
                    BelmeRixEvtReadLongCharacteristicValueRsp resultParsed;
                    bool parseSucceed = BelmeRixEvtReadLongCharacteristicValueRsp.Create(result.Value.Value.ParamsPayload, ref parseIndex, out resultParsed);
                    // Logging happens before the success check.
                    this.CmdLogger.Log(resultParsed);
                    this.CmdLogger.LogRawBytes(result.Value.Value);

                    // The value is delivered only when parsing succeeds.
                    if (parseSucceed)
                    {
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtReadLongCharacteristicValueRsp, Ttag>(resultParsed, result.TagData, result.RequestState), err);
                    }
                    else
                    {
                        // A parse failure is reported as a format error.
                        BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtReadLongCharacteristicValueRsp, Ttag>(cb, result);
                    }
                } //Leave error result handling to the transport channel
                else
                {
                    // The channel error is forwarded.
                    cb(new BelmeRixCommandIoResult<BelmeRixEvtReadLongCharacteristicValueRsp, Ttag>(err, result.TagData, result.RequestState), err);
                }

            }, tag_data);
        }

        /// <summary>
        /// 
        /// Reads two or more values of a set of characteristics, of known handles 
        /// from the GATT Server.  
        /// @n
        /// This function sends a Read Multiple characteristic request to the GATT 
        /// Server.
        /// @n@n
        /// On receiving the response,BELMERIX_EVT_GATTC_READ_MULTI_RSP is generated. 
        /// The received response carries the values of attributes in the Set Of Handles 
        /// supplied in the Request. 
        /// @n@n
        /// When more than one handles have to be read, then that can be conveyed to 
        /// the Server using this request
        /// @n@n
        /// The Gatt client sends the Error Response with Attribute Not Found error 
        /// if the handle supplied in the read request contains an attribute that cannot be read. 
        /// @n@n
        /// The callback BelmeRix_ApplCallback() will be called with BELMERIX_EVT_GATTC_ERROR_RSP 
        /// event in this case.
        /// @n
        /// Send GATT read multiple ,characteristic request to dongle. 
        /// @n
        /// Dongle to Host  event has been generated for this event. 
        /// @n
        /// BELMERIX_EVT_GATTC_READ_RSP is complete event that is handled in the XYZPROFILE 
        /// AppCallback
        /// 
        /// @n@n
        /// For the received response.
        /// 
        /// </summary>
        /// <param name="connection_handle">
        /// Handle of the specific link to the peer device.
        /// </param>
        /// <param name="rawHandles">
        /// Attribute handle for the fetching data in the Handle set 
        /// </param>
        public void ReadMultipleCharacteristics<Ttag>(int connection_handle, int[] rawHandles, BelmeRixCommandRequestCallback<BelmeRixEvtReadMultipleCharacteristicsValueRsp, Ttag> cb, Ttag tag_data)
        {
            // The whole handle array goes into a single request. How many handles are allowed, and
            // what happens with an empty array, depends on the request type.
            BelmeRixParamsReadMultipleCharacteristicsValueReqManyHandles request = new BelmeRixParamsReadMultipleCharacteristicsValueReqManyHandles(rawHandles);
            // The command id selects the Read Multiple request.
            BelmeRixDonglePacket packet = BelmeRixDonglePacket.Create(BelmeRixDonglePacket.RequestType.CMD_READ_MULTI_CHAR_VALUE_REQ, connection_handle, request.Payload);

            // The packet is logged with every requested handle.
            CmdLogger.LogRawBytes(packet.Payload);

            // The reply is parsed into a single response for the whole set of handles.
            this.taret2dongle_transChannel.Request(packet, (result, err) =>
            {
                if (result.IsValueValid)
                {
                    // Parsing starts at offset zero.
                    int parseIndex = 0;
                    BelmeRixEvtReadMultipleCharacteristicsValueRsp resultParsed;
                    bool parseSucceed = BelmeRixEvtReadMultipleCharacteristicsValueRsp.Create(result.Value.Value.ParamsPayload, ref parseIndex, out resultParsed);
                    // Logging happens before the success check.
                    this.CmdLogger.Log(resultParsed);
                    this.CmdLogger.LogRawBytes(result.Value.Value);

                    // The combined value is delivered only when parsing succeeds.
                    if (parseSucceed)
                    {
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtReadMultipleCharacteristicsValueRsp, Ttag>(resultParsed, result.TagData, result.RequestState), err);
                    }
                    else
                    {
                        // A parse failure is reported as a format error.
                        BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtReadMultipleCharacteristicsValueRsp, Ttag>(cb, result);
                    }
                } //Leave error result handling to the transport channel
                else
                {
                    // The channel error is forwarded.
                    cb(new BelmeRixCommandIoResult<BelmeRixEvtReadMultipleCharacteristicsValueRsp, Ttag>(err, result.TagData, result.RequestState), err);
                }

            }, tag_data);
        }

        /// <summary>
        /// 
        /// Writes the characteristic value of a service that is not longer than 
        /// (ATT_MTU-3) octets
        /// 
        /// Writes the value of a characteristic, identified by a Attribute Handle Value, 
        /// in the peer device's GATT database.
        /// @n@n
        /// Performs a GATT operation as specified by writeType characteristic operation.
        /// @n@n
        /// GATT defines a maximum writable varying from 512 for ATT_MTU 
        /// of 23 byte size, etc. 
        /// @n@n
        /// Any attributes longer than (ATT_MTU-3) octets in size can 
        /// be written using the procedures defined in Characteristic Value Write 
        /// Queue. 
        /// @n@n
        /// If the client tries to write a value longer than the writable maximum 
        /// size, the server will respond with an ATT Error Response 
        /// (BELMERIX_CY_GATT_ERR_INVALID_ATT_VAL_LEN).
        /// @n@n
        /// The server responds with Write Response or Error Response depending on writeType.
        /// @n@n
        /// If the client sends the Write Request to a server with a value A for the request, 
        /// then the server will respond with either Write Response or Error Response 
        /// with value A being written, leading to an ATOMIC Write Process on the server, 
        /// as in, the Write Process on the server is either fully performed or not performed at all.
        /// @n@n
        /// BelmeRix_ApplCallback() is called with BELMERIX_EVT_GATTC_WRITE_RSP if charWriteType 
        /// is BELMERIX_GATT_WRITE_REQ else with BELMERIX_EVT_GATTC_ERROR_RSP if writeType is 
        /// BELMERIX_GATT_WRITE_CMD.
        /// @n
        /// Send characteristic value write request to dongle.
        /// @n@n
        /// Fills the BelmeRix_GattcWriteReqParam_t structure with the specified write 
        /// handle and value to be written.
        /// @n
        /// A write request is sent to GATT layer  by hci vender specific ioctl command 
        /// with the value of eIoctlIndex as BELMERIX_HCI_VENDOR_GATTC_WRITE_CHAR_VALUE_REQ and 
        /// parameter argument as the BelmeRix_GattcWriteReqParam_t structure.
        /// 
        /// Dongle to Host  event has been generated for this event.
        /// @n@n
        /// BELMERIX_EVT_GATTC_WRITE_REQ is complete event that is handled in the XYZPROFILE 
        /// AppCallback
        /// 
        /// </summary>
        /// <param name="connection_handle">
        /// Handle of the specific link to the peer device
        /// </param>
        /// <param name="char_handle">
        /// The characteristic handle to write.
        /// </param>
        /// <param name="char_value">
        /// The new characteristic value to be written of size (ATT_MTU-3) octets.
        /// Any attributes longer than (ATT_MTU-3) octets in size will be truncated.
        /// </param>
        /// <param name="char_value_length">
        /// The length of Characteristic Value to be written.
        /// </param>
        /// <param name="write_type">
        /// The characteristic operation used to write a characteristic.
        /// </param>
        public void WriteCharacteristicValue<Ttag>(int connection_handle, int char_handle, byte[] char_value, byte char_value_length, byte write_type, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tag_data)
        {
            // write_type is cast from byte to the request's WriteType enum without a range check
            // here. char_value_length is a byte, so at most 255 bytes can be described by it.
            BelmeRixParamsWriteCharacteristicValueReq request = new BelmeRixParamsWriteCharacteristicValueReq(char_handle, char_value, char_value_length, (BelmeRixParamsWriteCharacteristicValueReq.WriteType)write_type);
            // The command id selects a characteristic value write.
            BelmeRixDonglePacket packet = BelmeRixDonglePacket.Create(BelmeRixDonglePacket.RequestType.CMD_WRITE_CHAR_VALUE_REQ, connection_handle, request.Payload);

            // The packet is logged before sending, value bytes included.
            CmdLogger.LogRawBytes(packet.Payload);

            // No reply payload is parsed for writes. The result type is object, and only the
            // outcome reaches the caller.
            this.taret2dongle_transChannel.Request(packet, (result, err) =>
            {
                // The result is always built from err, whether or not the dongle reply carried a
                // value. The callback therefore signals only success or error.
                cb(new BelmeRixCommandIoResult<object, Ttag>(err, result.TagData, result.RequestState), err);
            }, tag_data);
        }

        /// <summary>
        /// 
        /// Requests the value of a characteristic and enables the GATT client to get 
        /// the value of the characteristic using the signed write operation
        /// 
        /// Performs Signed Write Without Response GATT procedure.
        /// @n@n
        /// The value of the characteristic is identified by the Attribute Handle Value.
        /// @n@n
        /// The GATT 'write long characteristic value ' is else defined to write a 
        /// long characteristic  with authentication signature.
        /// @n@n
        /// The function bleGattcWriteSignedChar fills BelmeRix_SignedWriteCmdParam_t 
        /// structure with char_handle, char_val and csrk values. 
        /// @n@n
        /// char_handle is attribute handle of the long characteristic to be written. 
        /// @n
        /// char_val is However, some lower layer  protocols such as BR/EDR do not 
        /// provide integrity of PDUs being exchanged. 
        /// @n@n
        /// Hence, at an L2CAP channel level, no additional 
        /// integrity checks are performed beyond those provided by the underlying 
        /// BR/EDR channel. 
        /// @n@n
        /// In such configurations, an optional authentication signature within higher layer
        /// protocols is appropriate and, for this reason, is supported by L2CAP.
        /// @n@n
        /// The Authentication Signature is the last portion of the data sent from a 
        /// Client to a Server in a PDU, and contains the 12-octet (96 bit) 
        /// 'Authentication Signature' used by LE Data Signing.
        /// @n@n
        /// The following structure specifies the format used for a write command when 
        /// Authentication Signature is included.
        /// @n
        /// value of the characteristic to be long written with authentication signature.
        /// @n
        /// value of all Attribute Data, concatenated in order of attribute handle.
        /// @n@n
        /// typedef struct _csrk_info_   
        /// {
        ///     BELMERIX_GAP_BONDED_DEV_EXCH_INFO_T bondingInfo;
        ///     /**<14 byte unique EDIV and random number key information..*/
        ///     
        ///     int signature_counter;   
        ///     /**<4 byte signature counter  with a maximum value of 0xFFFFFFF .. @endif */ 
        /// 
        ///     UINT8 local_csrk_val[BELMERIX_CSRK_SIZE] ; 
        ///     /**<It is 128 bits of keying material random number generated by the device.  */
        /// 
        ///     BOOLEAN isIRK_CSRK_Exchanged;
        /// 
        ///     UINT8 remote_csrk_val[BELMERIX_CSRK_SIZE] ;
        /// } csrk_info;
        /// @n
        /// a sequence of 12 octets computed.
        /// 
        /// csrk is key from local device to complete signed write operation
        /// 
        /// Send GATT signed characteristic request to dongle
        /// 
        /// Dongle to Host  event has been generated for this event.
        /// 
        /// BELMERIX_EVT_GATTC_WRITE_REQ is complete event that is handled in
        /// the XYZPROFILE AppCallback
        /// 
        /// </summary>
        /// <param name="connection_handle">
        /// Handle of the specific link to the peer device
        /// </param>
        /// <param name="char_handle">
        /// The characteristic handle to write.
        /// </param>
        /// <param name="char_value">
        /// The new characteristic long value to be written.
        /// </param>
        /// <param name="csrk">
        /// Key from the local device used to sign the write.
        /// </param>
        public void WriteSignedCharacteristicValue<Ttag>(int connection_handle, int char_handle, byte[] char_value, byte char_value_length, byte[] csrk, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tag_data)
        {
            // The csrk bytes go into the request alongside the value. Because they are part of
            // request.Payload, they also appear in the raw-bytes log below.
            BelmeRixParamsWriteSignedCharacteristicValueReq request = new BelmeRixParamsWriteSignedCharacteristicValueReq(char_handle, char_value, char_value_length, csrk);
            // The command id selects the signed write command.
            BelmeRixDonglePacket packet = BelmeRixDonglePacket.Create(BelmeRixDonglePacket.RequestType.CMD_SIGN_WRITE_CHAR_CMD, connection_handle, request.Payload);

            // The whole packet is logged, including the key bytes.
            CmdLogger.LogRawBytes(packet.Payload);

            // As with the other writes, no reply data is parsed.
            this.taret2dongle_transChannel.Request(packet, (result, err) =>
            {
                // The callback gets an object result built from err only.
                cb(new BelmeRixCommandIoResult<object, Ttag>(err, result.TagData, result.RequestState), err);
            }, tag_data);
        }

        /// <summary>
        /// 
        /// Characteristic Value Write Queue cannot be done. 
        /// @n@n
        /// The length of the characteristic values needs to be known by the client. 
        /// @n@n
        /// Writes a long Characteristic Value to the device.
        /// @n
        /// The value of the characteristic is identified by the Attribute Handle Value.
        /// @n@n
        /// The host writes to the server using either the Write Request, 
        /// GATT Write command or the Signed Write Command. 
        /// @n@n
        /// The Write_Long procedure is used to perform a write to a long 
        /// attribute that cannot be performed in one operation.
        /// @n@n
        /// This would happen when the attribute value is longer than (ATT_MTU-3) and 
        /// therefore
        /// the previous functions Write_Characteristic_Value 
        /// @n@n
        /// This process is done as follows:
        /// @n@n
        /// 1.  GATT Prepare Write Request including the entire characteristic value, or 
        /// up to the maximum attribute offset allowed by the server. The 
        /// offset is set to 0 to write bytes specified in the value.
        /// @n@n
        /// 2.  GATT Prepare Write Response with received offset if the written bytes is 
        /// offset 0 for the value length. The written bytes length is known 
        /// from the prepare write response to perform successive prepare 
        /// requests to fill up the required characteristic size.
        /// @n@n
        /// Each attribute has an offset to the begining of the characteristic value. 
        /// To start with offset = 0 performs prepare write ,if valid the peer device 
        /// which is server will send response with the offset byte received from request;
        /// if success the same is done subsequently to write the entire value of the required size.
        /// If any write fails in between or completely writing of required size fails 
        /// then Execute Write procedure aborts all the prepare writes.
        /// If all the prepare writes succeeds the client sends Execute Write Request to 
        /// server setting a Flag to write or cancel.
        /// @n@n
        /// ATT Execute Write Request: This will cause the value queued for writing previously
        ///  by performing the Profile_GATT_WriteChar call to be written into the characteristic 
        /// value
        /// @n@n
        /// 3.  If the peer device is an unpaired bonded device, the attribute permissions
        /// has to be changed using l  function given below, otherwise it 
        /// falls to BELMERIX_GATT_ERR_WRITE_NOT_PERMITTED error response.
        /// This is to be done before the Prepare Write Request procedure. 
        /// @code
        /// void BelmeRix_UnPairedBondedDev_AttValue_WritePermission(BelmeRix_UnBonDevPermission_t UnBondedDevPermission)
        /// {
        ///     UnBonDevPermission.char_handle;
        ///     
        ///     CyAppHand2GattValue(UnBonDevPermission.char_handle , &attValue);
        ///     
        ///     UnBonDevPermission.char_properties  = CyAppHand2GattProp(UnBonDevPermission.char_handle );
        ///     
        ///     attValue.handleValuePair.permission |= BELMERIX_GATT_ATTR_HANDLE_PERM_WRITE_REQ;
        ///     
        ///     CyAppHand2GattValue(UnBonDevPermission.char_handle, &attValue);
        /// } 
        /// @endcode
        /// @n@n
        /// Send GATT Long Write request to dongle
        /// 
        /// If (cmd.ioctl.gattc_write_signed_char.ioctl_req.isLongAttrChar == 1 && 
        /// cmd.ioctl.gattc_write_signed_char.ioctl_req.signed_char.gatt_write_cmd.idleTimeCount==0) 
        /// @code
        /// requesting_len = char_val_signed_length;
        /// if(requesting_len > (appAttMTU - prepareWriteHeaderSize))
        /// {
        /// requesting_len = appAttMTU - prepareWriteHeaderSize;
        /// }
        /// tx_data.param_len = requesting_len + prepareWriteHeaderSize;
        /// tx_data.param_len = char_val_signed_length + BELMERIX_PREP_WRITE_PARAM_SIZE;
        /// attOffset = reqParam->gattClient.gatt_write_signed_char.gatt_write_cmd.
        /// handleValuePair.offset;
        /// @endcode
        /// 
        /// If Write Long characteristics is successful the GattClient will send a
        /// Execute  Write request with BELMERIX_WRITE_FLAG as BELMERIX_WRITE_ENABLE to its 
        /// peer.  Dongle to Host  event has been generated for this event. 
        /// @n@n
        /// BELMERIX_EVT_GATTC_WRITE_REQ is complete event that is handled 
        /// in the XYZPROFILE AppCallback
        /// 
        /// </summary>
        /// <param name="connection_handle">
        /// Handle of the specific link to the peer device
        /// </param>
        /// <param name="char_handle">
        /// The characteristic handle to write.
        /// </param>
        /// <param name="char_value">
        /// The new characteristic long value to be written.
        /// </param>
        /// <param name="char_value_length">
        /// The length of Characteristic Value to be written.
        /// </param>
        public void WriteLongCharacteristicValue<Ttag>(int connection_handle, int char_handle, byte[] char_value, byte char_value_length, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tag_data)
        {
            // The whole value and its byte-sized length are sent in one request. The prepare and
            // execute steps described above are not performed in this method.
            BelmeRixParamsWriteLongCharacteristicValues request = new BelmeRixParamsWriteLongCharacteristicValues(char_handle, char_value, char_value_length);
            // The command id selects the long characteristic write.
            BelmeRixDonglePacket packet = BelmeRixDonglePacket.Create(BelmeRixDonglePacket.RequestType.CMD_WRITE_LONG_CHAR_VALUE_REQ, connection_handle, request.Payload);

            // The packet is logged before sending.
            CmdLogger.LogRawBytes(packet.Payload);

            // Only the outcome is reported back to the caller.
            this.taret2dongle_transChannel.Request(packet, (result, err) =>
            {
                // The result is built from err, with no parsed value.
                cb(new BelmeRixCommandIoResult<object, Ttag>(err, result.TagData, result.RequestState), err);
            }, tag_data);
        }

        /// <summary>
        /// 
        /// Requests for descriptor information of the remote device at the given 
        /// handle to perform a read request 
        /// @n@n
        /// bleGattcReadCharacteristicDescrRsp is called after a Read Response(successful) 
        /// to a Read Request given by the upper layer which in turn sends 
        /// BELMERIX_EVT_GATTC_DESCR_READ as a complete event.
        /// @n@n
        /// char_descr_handle is handle of descrptor
        /// 
        /// Send GATT read characteristic request to dongle.
        /// 
        /// BELMERIX_EVT_GATTC_DESCR_READ is complete event that is handled in the XYZPROFILE 
        /// AppCallback
        /// 
        /// </summary>
        /// <param name="connection_handle">
        /// Handle of the specific link to the peer device.
        /// </param>
        /// <param name="char_descr_handle">
        /// The Attribute handle of characteristic descriptor to read.
        /// </param>
        public void ReadCharacteristicDescriptors<Ttag>(int connection_handle, int char_descr_handle, BelmeRixCommandRequestCallback<BelmeRixEvtReadCharacteristicDescriptorRsp, Ttag> cb, Ttag tag_data)
        {
            // The request carries only the descriptor handle.
            BelmeRixParamsReadCharacteristicDescriptors request = new BelmeRixParamsReadCharacteristicDescriptors(char_descr_handle);
            // The command id selects a characteristic descriptor read.
            BelmeRixDonglePacket packet = BelmeRixDonglePacket.Create(BelmeRixDonglePacket.RequestType.CMD_READ_CHAR_DESCR_REQ, connection_handle, request.Payload);

            // The packet is logged before sending.
            CmdLogger.LogRawBytes(packet.Payload);

            // The reply is parsed into a descriptor read response.
            this.taret2dongle_transChannel.Request(packet, (result, err) =>
            {
                if (result.IsValueValid)
                {
                    // Parsing starts at offset zero.
                    int parseIndex = 0;
                    BelmeRixEvtReadCharacteristicDescriptorRsp resultParsed;
                    bool parseSucceed = BelmeRixEvtReadCharacteristicDescriptorRsp.Create(result.Value.Value.ParamsPayload, ref parseIndex, out resultParsed);
                    // Logging happens before the success check.
                    this.CmdLogger.Log(resultParsed);
                    this.CmdLogger.LogRawBytes(result.Value.Value);

                    // The descriptor value is delivered only when parsing succeeds.
                    if (parseSucceed)
                    {
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtReadCharacteristicDescriptorRsp, Ttag>(resultParsed, result.TagData, result.RequestState), err);
                    }
                    else
                    {
                        // A parse failure is reported as a format error.
                        BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtReadCharacteristicDescriptorRsp, Ttag>(cb, result);
                    }
                } //Leave error result handling to the transport channel
                else
                {
                    // The channel error is forwarded.
                    cb(new BelmeRixCommandIoResult<BelmeRixEvtReadCharacteristicDescriptorRsp, Ttag>(err, result.TagData, result.RequestState), err);
                }

            }, tag_data);
        }

        /// <summary>
        /// 
        /// Requests descriptor information of the remote device at the given 
        /// handle to perform a write request
        /// @n@n
        /// BelmeRixParamsWriteCharacteristicDescriptors containing charDescrHandle, 
        /// charDescrValue, charDescrValueLength.
        /// @n@n
        /// charDescrHandle is A handle of characteristic descriptor to be written.
        /// @n@n
        /// charDescrValue is pointer to write characteristic descriptor value
        /// @n@n
        /// charDescrValueLength is length of the descriptor to be written
        /// 
        /// Send GATT write characteristic request for a specific handle to the Dongle
        /// 
        /// BELMERIX_EVT_GATTC_DESCR_WRITTEN is complete event that is handled in the 
        /// XYZPROFILE AppCallback
        /// 
        /// </summary>
        /// <param name="connection_handle">
        /// Handle of the specific link to the peer device.
        /// </param>
        /// <param name="char_descr_handle">
        /// Ahandle of characteristic descriptor to be written.
        /// </param>
        /// <param name="char_descr_value">
        /// pointer to write characteristic descriptor value.
        /// </param>
        /// <param name="char_descr_value_length">
        /// length of the descriptor to be written.
        /// </param>
        public void WriteCharacteristicDescriptors<Ttag>(int connection_handle, int char_descr_handle, byte[] char_descr_value, int char_descr_value_length, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tag_data)
        {
            // Unlike the value writes, the descriptor length here is an int, not a byte, so this
            // method itself does not cap it at 255.
            BelmeRixParamsWriteCharacteristicDescriptorsValueReq request = new BelmeRixParamsWriteCharacteristicDescriptorsValueReq(char_descr_handle, char_descr_value, char_descr_value_length);
            // The command id selects a characteristic descriptor write.
            BelmeRixDonglePacket packet = BelmeRixDonglePacket.Create(BelmeRixDonglePacket.RequestType.CMD_WRITE_CHAR_DESCR_REQ, connection_handle, request.Payload);

            // The packet is logged before sending.
            CmdLogger.LogRawBytes(packet.Payload);

            // No reply payload is parsed for this write.
            this.taret2dongle_transChannel.Request(packet, (result, err) =>
            {
                // The callback receives an object result built from err only.
                cb(new BelmeRixCommandIoResult<object, Ttag>(err, result.TagData, result.RequestState), err);
            }, tag_data);
        }

        #endregion
    }
}
