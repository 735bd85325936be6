/*
 * Each method here turns a caller's command object (bond list, resolvable address, P256 key, OOB
 * data, GATT discovery, read, write and MTU, L2CAP PSM) into a request bound to this communicator
 * and its Channel, puts it on the queue with QueueRequest, and blocks in WaitForCompletion only
 * when sync is true. Every request carries a completion lambda that receives a raw
 * BelmeRixResponseData result and an error. Commands with no reply data forward both straight to
 * Callback. Commands with a reply parse ParamsPayload from offset 0 into a typed event and give it
 * to ResponseDataCallback with the parse flag, falling back to Callback when the result holds no
 * valid value.
 */
using System;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Dongle communicator, implements ISolviTra and IBelmeRixDongleRequestManager, IBelmeRixDongleResponseManager
    /// </summary>
    public partial class SolviTra : ISolviTra, IBelmeRixDongleRequestManager, IBelmeRixDongleResponseManager, IDisposable
    {
        ///<summary>Request clear bonding list.</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void ClearBondList<Ttag>(object sender, BelmeRixCmdClearBondList info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // This command returns no payload, so the lambda passes on only the result and the
            // error; the caller sees only that it finished.
            var request = new BelmeRixClearBondListRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) => this.Callback(cb, result, err), tagData, sync);
            // QueueRequest hands the request, with its lambda and tagData, to the shared queue.
            // With sync false the method returns here and the outcome reaches the caller only
            // through cb, since no method in this class returns a value.
            this.QueueRequest(request);
            // The wait comes after QueueRequest so the request is already queued when this thread
            // blocks. Reversing the two steps would leave the thread waiting on a request that has
            // not been queued. The same sync flag is also passed to the request constructor above.
            if (sync) request.WaitForCompletion();
        }

        ///<summary>Retrieve resolvable address of peer Device</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void GetPeerResolvableAddress<Ttag>(object sender, BelmeRixCmdGetPeerResolvableAddress info, BelmeRixCommandRequestCallback<BelmeRixEvtGetResolvableAddrRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // The request class reports completion in terms of raw BelmeRixResponseData, but cb
            // expects BelmeRixEvtGetResolvableAddrRsp. This lambda bridges the two types by
            // parsing the payload before anything reaches the caller.
            var request = new BelmeRixGetPeerResolvableAddressRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                // Parsing is gated on IsValueValid because only a result carrying a value has a
                // ParamsPayload to read. The else branch keeps result.Value.Value from being
                // touched when there is none.
                if (result.IsValueValid)
                {
                    // The offset starts at 0 so the event is read from the first byte of
                    // ParamsPayload. Create takes it by ref and may advance it past the bytes it
                    // consumes, but nothing reads the advanced value afterwards.
                    int offset = 0;
                    BelmeRixEvtGetResolvableAddrRsp dat;
                    // parse_res is the only sign of a short or malformed payload. Because dat is
                    // an out parameter it is always assigned, so it is forwarded even when Create
                    // returns false.
                    bool parse_res = BelmeRixEvtGetResolvableAddrRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    // The parsed event, the raw result, the error and the parse flag all go to
                    // ResponseDataCallback together. This lets the caller's cb see the typed data
                    // alongside the transport status.
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    // When no valid value is present, no parse happens and cb is reached through
                    // Callback. This is the same routine the payload-free commands in this class
                    // use.
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            // Queued only after the lambda is built, so the parse-or-forward logic above travels
            // with the request.
            this.QueueRequest(request);
            // With sync true, the caller's thread stays here until WaitForCompletion returns.
            if (sync) request.WaitForCompletion();
        }

        ///<summary>Retrieve resolvable address of local Device</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void GetLocalResolvableAddress<Ttag>(object sender, BelmeRixCmdGetLocalResolvableAddress info, BelmeRixCommandRequestCallback<BelmeRixEvtGetResolvableAddrRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // This has the same shape and the same response type, BelmeRixEvtGetResolvableAddrRsp,
            // as the peer lookup above. Only the request class and the info type differ, so a
            // change to the response parsing belongs in both places.
            var request = new BelmeRixGetLocalResolvableAddressRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                // The same validity gate applies: a result without a valid value skips straight to
                // Callback below.
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtGetResolvableAddrRsp dat;
                    // The parsing uses the shared BelmeRixEvtGetResolvableAddrRsp.Create, again
                    // starting at offset 0 in ParamsPayload.
                    bool parse_res = BelmeRixEvtGetResolvableAddrRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    // The parse outcome travels with dat, so a failed parse still reaches cb
                    // through ResponseDataCallback rather than being dropped here.
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    // The fallback for a result with no valid value.
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(request);
            if (sync) request.WaitForCompletion();
        }

        ///<summary>Set the resolvable address timeout at stack level</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void SetResolvableAddressTimeout<Ttag>(object sender, BelmeRixCmdSetResolvableAddressTimeout info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // This is a payload-free command: cb is typed on object, and the lambda forwards only
            // the result and error through Callback, with no parsing step.
            var request = new BelmeRixSetResolvableAddressTimeoutRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) => this.Callback(cb, result, err), tagData, sync);
            this.QueueRequest(request);
            // Blocks only in sync mode, after the request has been queued.
            if (sync) request.WaitForCompletion();
        }

        ///<summary>Enable / disable host based resolution of resolvable addresses</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void AddressResolutionControl<Ttag>(object sender, BelmeRixCmdAddressResolutionControl info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // The enable or disable choice is carried entirely in the info object. The completion
            // path is the plain Callback forward used by every object-typed command here.
            var request = new BelmeRixAddressResolutionControlRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) => this.Callback(cb, result, err), tagData, sync);
            this.QueueRequest(request);
            // The sync wait follows the queueing, as in every method of this class.
            if (sync) request.WaitForCompletion();
        }

        ///<summary>Manually setting RPA identity information of peer Device</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void SetIdentityAddress<Ttag>(object sender, BelmeRixCmdSetIdentitiyAddress info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // The peer identity details are carried in the info object; on completion the caller
            // receives the result only.
            var request = new BelmeRixSetIdentityAddressRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) => this.Callback(cb, result, err), tagData, sync);
            // Queued after construction; the info object passed to the constructor is the only
            // input besides sender, channel and tag.
            this.QueueRequest(request);
            if (sync) request.WaitForCompletion();
        }

        ///<summary>Generate a local P256 public key and use LMP OOB Request Random command to exchange random numbers</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void GenerateLocalP256Key<Ttag>(object sender, BelmeRixCmdGenerateLocalP256PublicKey info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Key generation reports no typed data to the caller: cb is object-typed, so the
            // lambda just forwards result and error to Callback.
            var request = new BelmeRixGenerateLocalP256KeyRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) => this.Callback(cb, result, err), tagData, sync);
            this.QueueRequest(request);
            // In sync mode this call returns only after WaitForCompletion does.
            if (sync) request.WaitForCompletion();
        }

        ///<summary>Send a secure connection key press notification</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void SendSecureConnectionKeyPress<Ttag>(object sender, BelmeRixCmdSendSecuredConnectionKeyPress info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Another object-typed command: no payload is parsed, and Callback receives the result
            // and error unchanged.
            var request = new BelmeRixSendSecureConnectionKeyPressRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) => this.Callback(cb, result, err), tagData, sync);
            this.QueueRequest(request);
            // The same queue-then-wait order as the other commands.
            if (sync) request.WaitForCompletion();
        }

        ///<summary>Generate OOB data</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void GenerateSecureConnectionOobData<Ttag>(object sender, BelmeRixCmdGenerateSecuredConnectionOobData info, BelmeRixCommandRequestCallback<BelmeRixEvtGenerateSecuredConnectionOobDataRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // This is the only command in the security group whose reply other than the resolvable
            // address is parsed: the payload becomes a
            // BelmeRixEvtGenerateSecuredConnectionOobDataRsp for cb.
            var request = new BelmeRixGenerateSecureConnectionOobDataRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                // The OOB event is parsed only when the result carries a valid value.
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtGenerateSecuredConnectionOobDataRsp dat;
                    // The event is read from offset 0 of ParamsPayload, and its success is
                    // captured in parse_res rather than thrown.
                    bool parse_res = BelmeRixEvtGenerateSecuredConnectionOobDataRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    // The OOB event, the raw result, the error and the parse flag go to
                    // ResponseDataCallback together.
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    // When no valid value is present, the OOB request completes through Callback
                    // without any parsing.
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(request);
            if (sync) request.WaitForCompletion();
        }

        ///<summary>This command initiates the discovery of all the primary services present in a GATT server.</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void DiscoverAllPrimaryServices<Ttag>(object sender, BelmeRixCmdDiscoverAllPrimaryServices info, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllPrimaryServicesResultProgress, Ttag> cb, Ttag tagData, bool sync)
        {
            // The callback type here is a ResultProgress event, not a final response. The lambda
            // parses each valid completion result into
            // BelmeRixEvtDiscoverAllPrimaryServicesResultProgress.
            var request = new BelmeRixDiscoverAllPrimaryServicesRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                // The same validity gate as the address lookups guards the progress parse.
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtDiscoverAllPrimaryServicesResultProgress dat;
                    // The offset is reset to 0 inside the lambda, so each invocation parses its
                    // own payload from the start.
                    bool parse_res = BelmeRixEvtDiscoverAllPrimaryServicesResultProgress.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    // Progress data is delivered through ResponseDataCallback with the same four
                    // companions as the other parsed replies.
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            // Discovery is queued like any other command, and the sync flag decides whether this
            // thread blocks.
            this.QueueRequest(request);
            if (sync) request.WaitForCompletion();
        }

        ///<summary>This command initiates the discovery of all the primary services specified by UUID in a GATT server.</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void DiscoverPrimaryServicesByUUID<Ttag>(object sender, BelmeRixCmdDiscoverPrimaryServicesByUUID info, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress, Ttag> cb, Ttag tagData, bool sync)
        {
            // Discovery by UUID takes its UUID from info and parses into its own progress event
            // type, BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress.
            var request = new BelmeRixDiscoverPrimaryServicesByUUIDRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress dat;
                    // The parse starts at offset 0 of ParamsPayload, and parse_res tells cb
                    // whether the UUID discovery progress event was read successfully.
                    bool parse_res = BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    // A result without a valid value reaches cb through Callback, with no progress
                    // event parsed.
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(request);
            if (sync) request.WaitForCompletion();
        }

        ///<summary>This command initiates discovery of the included services within the specified service range.</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void FindIncludedServices<Ttag>(object sender, BelmeRixCmdFindIncludedServices info, BelmeRixCommandRequestCallback<BelmeRixEvtFindIncludedServicesResultProgress, Ttag> cb, Ttag tagData, bool sync)
        {
            // The service range to search is carried in info. Completions are parsed into
            // BelmeRixEvtFindIncludedServicesResultProgress before reaching cb.
            var request = new BelmeRixFindIncludedServicesRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtFindIncludedServicesResultProgress dat;
                    // The offset is local to this invocation and starts at 0. Create may advance
                    // it, but the new value is discarded.
                    bool parse_res = BelmeRixEvtFindIncludedServicesResultProgress.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(request);
            if (sync) request.WaitForCompletion();
        }

        ///<summary>This command initiates the discovery of all the characteristics.</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void DiscoverAllCharacteristics<Ttag>(object sender, BelmeRixCmdDiscoverAllCharacteristics info, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllCharacteristicsResultProgress, Ttag> cb, Ttag tagData, bool sync)
        {
            // Characteristic discovery follows the same parse-or-forward pattern, with
            // BelmeRixEvtDiscoverAllCharacteristicsResultProgress as the parsed type.
            var request = new BelmeRixDiscoverAllCharacteristicsRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtDiscoverAllCharacteristicsResultProgress dat;
                    // A false parse_res does not stop delivery: dat is still handed on together
                    // with the flag.
                    bool parse_res = BelmeRixEvtDiscoverAllCharacteristicsResultProgress.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(request);
            if (sync) request.WaitForCompletion();
        }

        ///<summary>This command initiates the discovery of all the characteristics with specified UUID</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void DiscoverCharacteristicsByUUID<Ttag>(object sender, BelmeRixCmdDiscoverCharacteristicsByUUID info, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress, Ttag> cb, Ttag tagData, bool sync)
        {
            // The UUID variant of characteristic discovery has its own progress type, so changes
            // here do not affect DiscoverAllCharacteristics.
            var request = new BelmeRixDiscoverCharacteristicsByUUIDRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress dat;
                    // The parse starts at offset 0; the flag is forwarded with dat.
                    bool parse_res = BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(request);
            if (sync) request.WaitForCompletion();
        }

        ///<summary>This command initiates the discovery of all the characteristic descriptors of a characteristic</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void DiscoverAllCharacteristicDescriptors<Ttag>(object sender, BelmeRixCmdDiscoverAllCharacteristicDescriptors info, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress, Ttag> cb, Ttag tagData, bool sync)
        {
            // Descriptor discovery parses into
            // BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress. Which characteristic
            // is searched is set in info.
            var request = new BelmeRixDiscoverAllCharacteristicDescriptorsRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress dat;
                    bool parse_res = BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    // The parsed descriptor progress event goes to cb via ResponseDataCallback.
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            // Queued before any wait.
            this.QueueRequest(request);
            if (sync) request.WaitForCompletion();
        }

        ///<summary>This command will initiate the read characteristic procedure at the GATT server.</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void ReadCharacteristicValue<Ttag>(object sender, BelmeRixCmdReadCharacteristicValue info, BelmeRixCommandRequestCallback<BelmeRixEvtReadCharacteristicValueRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // The parsed read response is handed to the caller; a short or malformed payload is
            // reported through the parse flag handed to ResponseDataCallback.
            var request = new BelmeRixReadCharacteristicValueRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                // A read value is parsed only from a valid result. Otherwise cb hears of the
                // outcome through Callback with no value.
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtReadCharacteristicValueRsp dat;
                    // BelmeRixEvtReadCharacteristicValueRsp.Create consumes ParamsPayload from
                    // offset 0.
                    bool parse_res = BelmeRixEvtReadCharacteristicValueRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(request);
            if (sync) request.WaitForCompletion();
        }

        ///<summary>This command will initiate the read using characteristic UUID procedure at the GATT server.</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void ReadUsingCharacteristicUUID<Ttag>(object sender, BelmeRixCmdReadUsingCharacteristicUUID info, BelmeRixCommandRequestCallback<BelmeRixEvtReadUsingCharacteristicUUIDRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // A read by UUID yields a BelmeRixEvtReadUsingCharacteristicUUIDRsp, a different type
            // from the handle-based read above.
            var request = new BelmeRixReadUsingCharacteristicUUIDRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtReadUsingCharacteristicUUIDRsp dat;
                    // The parse outcome is kept in parse_res, not thrown, so the lambda always
                    // reaches one of the two callback routines.
                    bool parse_res = BelmeRixEvtReadUsingCharacteristicUUIDRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(request);
            if (sync) request.WaitForCompletion();
        }

        ///<summary>This command will initiate the read characteristic procedure at the GATT server. This command is to be used when the length of the characteristic value is greater than what can be sent in a single ATT transaction.</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void ReadLongCharacteristicValue<Ttag>(object sender, BelmeRixCmdReadLongCharacteristicValue info, BelmeRixCommandRequestCallback<BelmeRixEvtReadLongCharacteristicValueRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // This request carries its own response type,
            // BelmeRixEvtReadLongCharacteristicValueRsp. The parsing is the same offset-0 Create
            // call as the plain read.
            var request = new BelmeRixReadLongCharacteristicValueRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtReadLongCharacteristicValueRsp dat;
                    // ParamsPayload is read from its start into the long-read event.
                    bool parse_res = BelmeRixEvtReadLongCharacteristicValueRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(request);
            if (sync) request.WaitForCompletion();
        }

        ///<summary>This command initiates the read multiple characteristic procedure at the GATT server.</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void ReadMultipleCharacteristicValues<Ttag>(object sender, BelmeRixCmdReadMultipleCharacteristicValues info, BelmeRixCommandRequestCallback<BelmeRixEvtReadMultipleCharacteristicsValueRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // A multiple read parses into BelmeRixEvtReadMultipleCharacteristicsValueRsp. The set
            // of characteristics to read is carried in info.
            var request = new BelmeRixReadMultipleCharacteristicValuesRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtReadMultipleCharacteristicsValueRsp dat;
                    // A single Create call handles the whole multiple-read payload from offset 0.
                    bool parse_res = BelmeRixEvtReadMultipleCharacteristicsValueRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(request);
            if (sync) request.WaitForCompletion();
        }

        ///<summary>This command will initiate the write without response characteristic procedure to the GATT server.</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void WriteCharacteristicValueWithoutResponse<Ttag>(object sender, BelmeRixCmdWriteCharacteristicValueWithoutResponse info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // A write without response gives cb only the result and error, since the callback is
            // object-typed and nothing is parsed.
            var request = new BelmeRixWriteCharacteristicValueWithoutResponseRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) => this.Callback(cb, result, err), tagData, sync);
            this.QueueRequest(request);
            // In sync mode the caller still waits for completion of this request, even though no
            // reply data is delivered.
            if (sync) request.WaitForCompletion();
        }

        ///<summary>This command will initiate the signed write characteristic procedure without response to the GATT server.</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void SignedCharacteristicValueWriteWithoutResponse<Ttag>(object sender, BelmeRixCmdSignedCharacteristicValueWriteWithoutResponse info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // The signed write reports no payload; the callback receives the result only on
            // completion.
            var request = new BelmeRixSignedCharacteristicValueWriteWithoutResponseRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) => this.Callback(cb, result, err), tagData, sync);
            this.QueueRequest(request);
            if (sync) request.WaitForCompletion();
        }

        ///<summary>This command will initiate the write characteristic procedure to the GATT server.</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void WriteCharacteristicValue<Ttag>(object sender, BelmeRixCmdWriteCharacteristicValue info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // A plain write is also payload-free at this layer: Callback receives the raw result
            // and error.
            var request = new BelmeRixWriteCharacteristicValueRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) => this.Callback(cb, result, err), tagData, sync);
            this.QueueRequest(request);
            if (sync) request.WaitForCompletion();
        }

        ///<summary>This command will initiate the write long characteristic procedure to the GATT server.</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void WriteLongCharacteristicValue<Ttag>(object sender, BelmeRixCmdWriteLongCharacteristicValue info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // A long write uses the same Callback-only completion as the plain write, with its own
            // request class.
            var request = new BelmeRixWriteLongCharacteristicValueRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) => this.Callback(cb, result, err), tagData, sync);
            this.QueueRequest(request);
            if (sync) request.WaitForCompletion();
        }

        ///<summary>This command will initiate the reliable writes procedure to the GATT server.</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void ReliableCharacteristicValueWrites<Ttag>(object sender, BelmeRixCmdReliableCharacteristicValueWrites info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // The writes to send reliably are carried in info, and completion goes through
            // Callback only.
            var request = new BelmeRixReliableCharacteristicValueWritesRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) => this.Callback(cb, result, err), tagData, sync);
            this.QueueRequest(request);
            if (sync) request.WaitForCompletion();
        }

        ///<summary>This command will initiate the execute write procedure at the GATT server.</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void ExecuteWrite<Ttag>(object sender, BelmeRixCmdExecuteWrite info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // The execute step is its own queued request, separate from
            // ReliableCharacteristicValueWrites. Any order between the two rests with the caller,
            // since nothing here links them.
            var request = new BelmeRixExecuteWriteRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) => this.Callback(cb, result, err), tagData, sync);
            this.QueueRequest(request);
            if (sync) request.WaitForCompletion();
        }

        ///<summary>This command will initiate the read characteristic descriptor procedure at the GATT server.</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void ReadCharacteristicDescriptor<Ttag>(object sender, BelmeRixCmdReadCharacteristicDescriptor info, BelmeRixCommandRequestCallback<BelmeRixEvtReadCharacteristicDescriptorRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // A descriptor read parses into BelmeRixEvtReadCharacteristicDescriptorRsp only when
            // the result holds a valid value.
            var request = new BelmeRixReadCharacteristicDescriptorRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtReadCharacteristicDescriptorRsp dat;
                    // The parse starts at offset 0 and its success is passed along in parse_res.
                    bool parse_res = BelmeRixEvtReadCharacteristicDescriptorRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(request);
            if (sync) request.WaitForCompletion();
        }

        ///<summary>This command will initiate the read long characteristic descriptor procedure at the GATT server.</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void ReadLongCharacteristicDescriptor<Ttag>(object sender, BelmeRixCmdReadLongCharacteristicDescriptor info, BelmeRixCommandRequestCallback<BelmeRixEvtReadLongCharacteristicDescriptorRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // A long descriptor read has its own response type, parsed exactly like the short
            // descriptor read.
            var request = new BelmeRixReadLongCharacteristicDescriptorRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtReadLongCharacteristicDescriptorRsp dat;
                    // Create reads from offset 0 into the long-descriptor event, and the outcome
                    // flag is forwarded.
                    bool parse_res = BelmeRixEvtReadLongCharacteristicDescriptorRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(request);
            if (sync) request.WaitForCompletion();
        }

        ///<summary>This command will initiate the write characteristic descriptor procedure to the GATT server.</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void WriteCharacteristicDescriptor<Ttag>(object sender, BelmeRixCmdWriteCharacteristicDescriptor info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Descriptor writes return no typed data. Callback receives the result and error
            // directly.
            var request = new BelmeRixWriteCharacteristicDescriptorRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) => this.Callback(cb, result, err), tagData, sync);
            this.QueueRequest(request);
            if (sync) request.WaitForCompletion();
        }

        ///<summary>This command will initiate the write long characteristic descriptor procedure to the GATT server.</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void WriteLongCharacteristicDescriptor<Ttag>(object sender, BelmeRixCmdWriteLongCharacteristicDescriptor info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // The long descriptor write completes the same way as the short one, through Callback.
            var request = new BelmeRixWriteLongCharacteristicDescriptorRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) => this.Callback(cb, result, err), tagData, sync);
            this.QueueRequest(request);
            if (sync) request.WaitForCompletion();
        }

        ///<summary>This command will initiate the exchange MTU size procedure.</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void ExchangeGattMtuSize<Ttag>(object sender, BelmeRixCmdExchangeGattMtuSize info, BelmeRixCommandRequestCallback<BelmeRixEvtExchangeGattMtuSizeRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // The MTU exchange is the one GATT configuration command here with a parsed reply,
            // BelmeRixEvtExchangeGattMtuSizeRsp.
            var request = new BelmeRixExchangeGattMtuSizeRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtExchangeGattMtuSizeRsp dat;
                    // The MTU response is parsed from offset 0 of ParamsPayload; parse_res goes
                    // with it to ResponseDataCallback.
                    bool parse_res = BelmeRixEvtExchangeGattMtuSizeRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    // Without a valid value, cb receives no MTU event, only the result and error
                    // through Callback.
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(request);
            if (sync) request.WaitForCompletion();
        }

        ///<summary>This command will stop the attribute read/write requests.</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void GattStop<Ttag>(object sender, BelmeRixCmdGattStop info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // The stop request is queued like any other command, so it sits in the same queue as
            // the reads and writes submitted through this class. Completion goes through Callback.
            var request = new BelmeRixGattStopRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) => this.Callback(cb, result, err), tagData, sync);
            this.QueueRequest(request);
            if (sync) request.WaitForCompletion();
        }

        ///<summary>Request register L2cap Protocol/Service Multiplexer</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void L2CapRegisterPSM<Ttag>(object sender, BelmeRixCmdRegisterPsm info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // PSM registration reports completion only: cb is object-typed and receives the result
            // and error through Callback.
            var request = new BelmeRixRegisterPsmRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) => this.Callback(cb, result, err), tagData, sync);
            this.QueueRequest(request);
            if (sync) request.WaitForCompletion();
        }

        ///<summary>Request unregister L2Cap Protocol/Service Multiplexer</summary>
        ///<typeparam name="Ttag">Tag type.</typeparam>
        public void L2CapUnregisterPSM<Ttag>(object sender, BelmeRixCmdUnregisterPsm info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Unregistration reports completion only, with the result only.
            var request = new BelmeRixUnregisterPsmRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) => this.Callback(cb, result, err), tagData, sync);
            this.QueueRequest(request);
            // The wait happens only when sync is true, and only after the unregister request has
            // been queued.
            if (sync) request.WaitForCompletion();
        }
    }
}
