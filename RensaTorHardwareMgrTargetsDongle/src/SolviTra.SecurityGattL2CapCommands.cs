/*
 * Exposes GAP, SMP, L2CAP and GATT operations on the dongle as generic calls that can run
 * asynchronously or block, and every method follows one pattern. A method wraps the caller's
 * command info, the sender, this.Channel, a completion lambda, the caller's tag and the sync flag
 * into a request object. It queues that request on ChannelMgr and, when sync is true, blocks in
 * WaitForCompletion. Status-only commands cast e.Status to BelmeRixErrorCode and pass it on as the
 * result. Data commands wrap e.BufData in an HciDataPkt, parse it with ct.CreateEventData and cast
 * the result to the method's event type. Each callback receives the outer sender rather than the
 * lambda's s argument, and the tag comes back through t.
 */
using RensaTor.Common.Managers;
using RensaTor.Common.Hardware;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public partial class SolviTra : ISolviTra, IBelmeRixTargetCommunicator
    {
        #region GAP Commands

        /// <summary>
        /// tagData is not captured by the lambda. It is handed to the request and returns as t, so
        /// the callback sees whatever tag the request passes back on completion.
        /// </summary>
        public void CancelConnection<Ttag>(object sender, BelmeRixCmdCancelConnection info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // sync goes into the request as well as into the check below, so the request is built
            // knowing whether a thread will block on it.
            BelmeRixCancelConnectionRequest<Ttag> req = new BelmeRixCancelConnectionRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                // Status-only commands report through the same callback shape as data commands.
                // The raw status is cast to BelmeRixErrorCode and passed as the object argument, so
                // callers must unbox it as that enum. The abort flag is not forwarded, so an
                // aborted request reaches the caller only through its status.
                cb(sender, (BelmeRixErrorCode)e.Status, t);
            }, tagData, sync);

            // The request must be queued before the wait below, or WaitForCompletion would wait on
            // a request that was never given to the channel manager.
            ChannelMgr.QueueRequest(req);

            // req is a local and is not returned, so with sync false the method returns at once
            // and the caller has no handle to wait on later; the outcome arrives only through cb.
            if (sync)
                req.WaitForCompletion();
        }

        /// <summary>
        /// Unlike the status-only commands, cb here is typed for a parsed response event, so the
        /// caller gets the generated address data rather than a bare status.
        /// </summary>
        public void GenerateBdAddr<Ttag>(object sender, BelmeRixCmdGenerateBdAddr info, BelmeRixCommandRequestCallback<BelmeRixEvtGenerateBdAddrRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            BelmeRixGenerateBdAddrRequest<Ttag> req = new BelmeRixGenerateBdAddrRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                // The cast is explicit. If CreateEventData returns an object of another type, it
                // throws InvalidCastException inside the completion lambda and cb is never
                // reached. If it returns null, cb receives null.
                BelmeRixEvtGenerateBdAddrRsp rspData = (BelmeRixEvtGenerateBdAddrRsp)ct.CreateEventData(new HciDataPkt(e.BufData));
                // e.Status is not forwarded on this path, so any error must be read from the
                // fields of rspData.
                cb(sender, rspData, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        /// <summary>
        /// Uses the same status-only shape as CancelConnection. The OOB data travels outbound in
        /// info, and nothing comes back except the status value.
        /// </summary>
        public void SetOOBData<Ttag>(object sender, BelmeRixCmdSetOOBData info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            BelmeRixSetOOBDataRequest<Ttag> req = new BelmeRixSetOOBDataRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                // Success and failure differ only in the enum value given to cb, and e.BufData is
                // never read for this command.
                cb(sender, (BelmeRixErrorCode)e.Status, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        #endregion

        #region SMP Commands

        /// <summary>
        /// Key material comes back inside BelmeRixEvtGenerateKeysRsp. With sync true, the thread
        /// stays in WaitForCompletion after queuing until the request reports completion.
        /// </summary>
        public void GenerateAuthenticationKeys<Ttag>(object sender, BelmeRixCmdGenerateKeys info, BelmeRixCommandRequestCallback<BelmeRixEvtGenerateKeysRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            BelmeRixGenerateAuthenticationKeysRequest<Ttag> req = new BelmeRixGenerateAuthenticationKeysRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                // A fresh HciDataPkt is built around e.BufData on each completion. The result
                // depends entirely on ct.CreateEventData producing the key-generation response
                // type for these bytes.
                BelmeRixEvtGenerateKeysRsp rspData = (BelmeRixEvtGenerateKeysRsp)ct.CreateEventData(new HciDataPkt(e.BufData));
                cb(sender, rspData, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        /// <summary>
        /// The keys go out in info and only a status comes back, so a caller that needs to confirm
        /// the keys took effect can check the BelmeRixErrorCode in cb.
        /// </summary>
        public void SetAuthenticationKeys<Ttag>(object sender, BelmeRixCmdSetAuthenticationKeys info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            BelmeRixSetAuthenticationKeysRequest<Ttag> req = new BelmeRixSetAuthenticationKeysRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                // The raw status is converted by an enum cast. A value with no named
                // BelmeRixErrorCode member still passes through unchanged as a numeric enum value.
                cb(sender, (BelmeRixErrorCode)e.Status, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        #endregion

        #region L2Cap

        /// <summary>
        /// The parameters being answered come entirely from info. The completion reports only
        /// whether sending that answer succeeded.
        /// </summary>
        public void UpdateConnectionParametersResponse<Ttag>(object sender, BelmeRixCmdUpdateConnectionParametersRsp info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            BelmeRixUpdateConnectionParametersResponse<Ttag> req = new BelmeRixUpdateConnectionParametersResponse<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                // This method is grouped with the L2Cap region but shares the status-only
                // completion used by the GATT write commands.
                cb(sender, (BelmeRixErrorCode)e.Status, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        #endregion

        #region GATT

        /// <summary>
        /// The peer keys are delivered as a parsed event object. With sync false, they exist only
        /// inside cb and are not kept anywhere on this class.
        /// </summary>
        public void GetPeerDeviceSecurityKeys<Ttag>(object sender, BelmeRixCmdGetPeerDeviceSecurityKeys info, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceSecurityKeysRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            BelmeRixGetPeerDeviceSecurityKeysRequest<Ttag> req = new BelmeRixGetPeerDeviceSecurityKeysRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                // The parsed key event is handed straight to cb without any check of e.Status.
                BelmeRixEvtGetPeerDeviceSecurityKeysRsp rspData = (BelmeRixEvtGetPeerDeviceSecurityKeysRsp)ct.CreateEventData(new HciDataPkt(e.BufData));
                cb(sender, rspData, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        /// <summary>
        /// cb is typed for a ResultProgress event. Each run of the lambda parses and forwards one
        /// event, and nothing here accumulates results, so collecting the discovered services is
        /// the caller's job.
        /// </summary>
        public void DiscoverAllPrimaryServices<Ttag>(object sender, BelmeRixCmdDiscoverAllPrimaryServices info, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllPrimaryServicesResultProgress, Ttag> cb, Ttag tagData, bool sync)
        {
            BelmeRixDiscoverAllPrimaryServicesRequest<Ttag> req = new BelmeRixDiscoverAllPrimaryServicesRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                // bAbort is ignored here as in every lambda, so an aborted request still reaches
                // the parse step with whatever bytes e.BufData holds.
                BelmeRixEvtDiscoverAllPrimaryServicesResultProgress rspData = (BelmeRixEvtDiscoverAllPrimaryServicesResultProgress)ct.CreateEventData(new HciDataPkt(e.BufData));
                cb(sender, rspData, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        /// <summary>
        /// Matches DiscoverAllPrimaryServices step for step; only the command type in info and the
        /// progress event type differ.
        /// </summary>
        public void DiscoverPrimaryServicesByUUID<Ttag>(object sender, BelmeRixCmdDiscoverPrimaryServicesByUUID info, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress, Ttag> cb, Ttag tagData, bool sync)
        {
            BelmeRixDiscoverPrimaryServicesByUUIDRequest<Ttag> req = new BelmeRixDiscoverPrimaryServicesByUUIDRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                // The UUID filter is sent in info, and this lambda does not check that the
                // returned services match it.
                BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress rspData = (BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress)ct.CreateEventData(new HciDataPkt(e.BufData));
                cb(sender, rspData, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        /// <summary>
        /// The included-service search scope comes from info. Results reach cb one parsed progress
        /// event at a time.
        /// </summary>
        public void FindIncludedServices<Ttag>(object sender, BelmeRixCmdFindIncludedServices info, BelmeRixCommandRequestCallback<BelmeRixEvtFindIncludedServicesResultProgress, Ttag> cb, Ttag tagData, bool sync)
        {
            BelmeRixFindIncludedServicesRequest<Ttag> req = new BelmeRixFindIncludedServicesRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                // If CreateEventData maps these bytes to a different event class, the cast throws
                // and the caller's callback is skipped for that completion.
                BelmeRixEvtFindIncludedServicesResultProgress rspData = (BelmeRixEvtFindIncludedServicesResultProgress)ct.CreateEventData(new HciDataPkt(e.BufData));
                cb(sender, rspData, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        /// <summary>
        /// Characteristic discovery follows the same progress-event pattern. Any range or service
        /// handle the search uses is carried only by info.
        /// </summary>
        public void DiscoverAllCharacteristics<Ttag>(object sender, BelmeRixCmdDiscoverAllCharacteristics info, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllCharacteristicsResultProgress, Ttag> cb, Ttag tagData, bool sync)
        {
            BelmeRixDiscoverAllCharacteristicsRequest<Ttag> req = new BelmeRixDiscoverAllCharacteristicsRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                // sender here is the method argument captured by the closure, so cb sees the
                // original caller even though the lambda also receives s.
                BelmeRixEvtDiscoverAllCharacteristicsResultProgress rspData = (BelmeRixEvtDiscoverAllCharacteristicsResultProgress)ct.CreateEventData(new HciDataPkt(e.BufData));
                cb(sender, rspData, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        /// <summary>
        /// Same shape as DiscoverAllCharacteristics, with the UUID to match supplied through info.
        /// </summary>
        public void DiscoverCharacteristicsByUUID<Ttag>(object sender, BelmeRixCmdDiscoverCharacteristicsByUUID info, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress, Ttag> cb, Ttag tagData, bool sync)
        {
            BelmeRixDiscoverCharacteristicsByUUIDRequest<Ttag> req = new BelmeRixDiscoverCharacteristicsByUUIDRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                // The parsed event is forwarded as is, and no filtering by UUID happens on this
                // side.
                BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress rspData = (BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress)ct.CreateEventData(new HciDataPkt(e.BufData));
                cb(sender, rspData, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        /// <summary>
        /// Descriptor discovery reports through its own progress event type. A caller must handle
        /// one cb call per completion the request delivers.
        /// </summary>
        public void DiscoverAllCharacteristicDescriptors<Ttag>(object sender, BelmeRixCmdDiscoverAllCharacteristicDescriptors info, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress, Ttag> cb, Ttag tagData, bool sync)
        {
            BelmeRixDiscoverAllCharacteristicDescriptorsRequest<Ttag> req = new BelmeRixDiscoverAllCharacteristicDescriptorsRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                // The HciDataPkt wraps the raw completion buffer as is, and no length or header is
                // checked before the parse.
                BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress rspData = (BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress)ct.CreateEventData(new HciDataPkt(e.BufData));
                cb(sender, rspData, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        /// <summary>
        /// A single read returns its value inside a parsed response event rather than through the
        /// status path, so read failures show up only in that event.
        /// </summary>
        public void ReadCharacteristicValue<Ttag>(object sender, BelmeRixCmdReadCharacteristicValue info, BelmeRixCommandRequestCallback<BelmeRixEvtReadCharacteristicValueRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            BelmeRixReadCharacteristicValueRequest<Ttag> req = new BelmeRixReadCharacteristicValueRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                // rspData is cast, not type-tested, so a mismatched event type ends this
                // completion with an exception instead of a null result.
                BelmeRixEvtReadCharacteristicValueRsp rspData = (BelmeRixEvtReadCharacteristicValueRsp)ct.CreateEventData(new HciDataPkt(e.BufData));
                cb(sender, rspData, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        /// <summary>
        /// Read by UUID uses its own response event type, separate from ReadCharacteristicValue, so
        /// callers need a callback typed for BelmeRixEvtReadUsingCharacteristicUUIDRsp.
        /// </summary>
        public void ReadUsingCharacteristicUUID<Ttag>(object sender, BelmeRixCmdReadUsingCharacteristicUUID info, BelmeRixCommandRequestCallback<BelmeRixEvtReadUsingCharacteristicUUIDRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            BelmeRixReadUsingCharacteristicUUIDRequest<Ttag> req = new BelmeRixReadUsingCharacteristicUUIDRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                BelmeRixEvtReadUsingCharacteristicUUIDRsp rspData = (BelmeRixEvtReadUsingCharacteristicUUIDRsp)ct.CreateEventData(new HciDataPkt(e.BufData));
                cb(sender, rspData, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        /// <summary>
        /// A long read returns through one response event type. Assembling a value that arrives
        /// across several completions is left to the caller and the request class.
        /// </summary>
        public void ReadLongCharacteristicValue<Ttag>(object sender, BelmeRixCmdReadLongCharacteristicValue info, BelmeRixCommandRequestCallback<BelmeRixEvtReadLongCharacteristicValueRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            BelmeRixReadLongCharacteristicValueRequest<Ttag> req = new BelmeRixReadLongCharacteristicValueRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                BelmeRixEvtReadLongCharacteristicValueRsp rspData = (BelmeRixEvtReadLongCharacteristicValueRsp)ct.CreateEventData(new HciDataPkt(e.BufData));
                cb(sender, rspData, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        /// <summary>
        /// The handles to read are listed in info. The callback type carries the plural event name
        /// BelmeRixEvtReadMultipleCharacteristicsValueRsp, which differs from the method name.
        /// </summary>
        public void ReadMultipleCharacteristicValues<Ttag>(object sender, BelmeRixCmdReadMultipleCharacteristicValues info, BelmeRixCommandRequestCallback<BelmeRixEvtReadMultipleCharacteristicsValueRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            BelmeRixReadMultipleCharacteristicValuesRequest<Ttag> req = new BelmeRixReadMultipleCharacteristicValuesRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                BelmeRixEvtReadMultipleCharacteristicsValueRsp rspData = (BelmeRixEvtReadMultipleCharacteristicsValueRsp)ct.CreateEventData(new HciDataPkt(e.BufData));
                cb(sender, rspData, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        /// <summary>
        /// Even a write without response is queued and completes through the request, so cb still
        /// receives a status and sync still blocks.
        /// </summary>
        public void WriteCharacteristicValueWithoutResponse<Ttag>(object sender, BelmeRixCmdWriteCharacteristicValueWithoutResponse info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            BelmeRixWriteCharacteristicValueWithoutResponseRequest<Ttag> req = new BelmeRixWriteCharacteristicValueWithoutResponseRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                // The status is the only feedback, and no data from e.BufData is examined for this
                // write.
                cb(sender, (BelmeRixErrorCode)e.Status, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        /// <summary>
        /// Status-only write. The value and handle come from info, and cb learns the outcome only
        /// as a BelmeRixErrorCode.
        /// </summary>
        public void WriteCharacteristicValue<Ttag>(object sender, BelmeRixCmdWriteCharacteristicValue info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            BelmeRixWriteCharacteristicValueRequest<Ttag> req = new BelmeRixWriteCharacteristicValueRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                cb(sender, (BelmeRixErrorCode)e.Status, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        /// <summary>
        /// Writes a long value through a single request. With sync true, the caller blocks until
        /// the request reports completion rather than per fragment.
        /// </summary>
        public void WriteLongCharacteristicValue<Ttag>(object sender, BelmeRixCmdWriteLongCharacteristicValue info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            BelmeRixWriteLongCharacteristicValueRequest<Ttag> req = new BelmeRixWriteLongCharacteristicValueRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                cb(sender, (BelmeRixErrorCode)e.Status, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

		/// <summary>
		/// Reliable writes complete with a status only, so any values echoed back in the completion
		/// buffer are not passed to the caller.
		/// </summary>
		public void ReliableCharacteristicValueWrites<Ttag>(object sender, BelmeRixCmdReliableCharacteristicValueWrites info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
		{
			BelmeRixReliableCharacteristicValueWritesRequest<Ttag> req = new BelmeRixReliableCharacteristicValueWritesRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
			{
				// This cast and forward is identical to the other write commands, so all
				// write-style callbacks can share one handler that unboxes BelmeRixErrorCode.
				cb(sender, (BelmeRixErrorCode)e.Status, t);
			}, tagData, sync);

			ChannelMgr.QueueRequest(req);

			if (sync)
				req.WaitForCompletion();
		}

        /// <summary>
        /// A descriptor read returns a parsed event, the same pattern as ReadCharacteristicValue
        /// but with a descriptor-specific response type.
        /// </summary>
        public void ReadCharacteristicDescriptor<Ttag>(object sender, BelmeRixCmdReadCharacteristicDescriptor info, BelmeRixCommandRequestCallback<BelmeRixEvtReadCharacteristicDescriptorRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            BelmeRixReadCharacteristicDescriptorRequest<Ttag> req = new BelmeRixReadCharacteristicDescriptorRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                BelmeRixEvtReadCharacteristicDescriptorRsp rspData = (BelmeRixEvtReadCharacteristicDescriptorRsp)ct.CreateEventData(new HciDataPkt(e.BufData));
                cb(sender, rspData, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        /// <summary>
        /// The long descriptor read mirrors ReadLongCharacteristicValue, with a descriptor-specific
        /// command and response type.
        /// </summary>
        public void ReadLongCharacteristicDescriptor<Ttag>(object sender, BelmeRixCmdReadLongCharacteristicDescriptor info, BelmeRixCommandRequestCallback<BelmeRixEvtReadLongCharacteristicDescriptorRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            BelmeRixReadLongCharacteristicDescriptorRequest<Ttag> req = new BelmeRixReadLongCharacteristicDescriptorRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                BelmeRixEvtReadLongCharacteristicDescriptorRsp rspData = (BelmeRixEvtReadLongCharacteristicDescriptorRsp)ct.CreateEventData(new HciDataPkt(e.BufData));
                cb(sender, rspData, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        /// <summary>
        /// A descriptor write reports only a status. The descriptor handle and value are taken from
        /// info.
        /// </summary>
        public void WriteCharacteristicDescriptor<Ttag>(object sender, BelmeRixCmdWriteCharacteristicDescriptor info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            BelmeRixWriteCharacteristicDescriptorRequest<Ttag> req = new BelmeRixWriteCharacteristicDescriptorRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                cb(sender, (BelmeRixErrorCode)e.Status, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        /// <summary>
        /// Long descriptor writes follow WriteLongCharacteristicValue and report a single status
        /// per request.
        /// </summary>
        public void WriteLongCharacteristicDescriptor<Ttag>(object sender, BelmeRixCmdWriteLongCharacteristicDescriptor info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            BelmeRixWriteLongCharacteristicDescriptorRequest<Ttag> req = new BelmeRixWriteLongCharacteristicDescriptorRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                cb(sender, (BelmeRixErrorCode)e.Status, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        /// <summary>
        /// The MTU exchange returns a parsed response event. The negotiated size is read from
        /// rspData and is not stored on this class.
        /// </summary>
        public void ExchangeGattMtuSize<Ttag>(object sender, BelmeRixCmdExchangeGattMtuSize info, BelmeRixCommandRequestCallback<BelmeRixEvtExchangeGattMtuSizeRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            BelmeRixExchangeGattMtuSizeRequest<Ttag> req = new BelmeRixExchangeGattMtuSizeRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                // Parsing happens before cb runs, so a caller using sync true can rely on cb
                // having the typed response only if the request invokes its completion before
                // WaitForCompletion returns.
                BelmeRixEvtExchangeGattMtuSizeRsp rspData = (BelmeRixEvtExchangeGattMtuSizeRsp)ct.CreateEventData(new HciDataPkt(e.BufData));
                cb(sender, rspData, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        /// <summary>
        /// Stopping GATT is status-only, and the completion reports nothing beyond the
        /// BelmeRixErrorCode.
        /// </summary>
        public void GattStop<Ttag>(object sender, BelmeRixCmdGattStop info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            BelmeRixGattStopRequest<Ttag> req = new BelmeRixGattStopRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                cb(sender, (BelmeRixErrorCode)e.Status, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        #endregion

        #region L2Cap

        /* Function called in L2CAP mode to register a new PSM. */
        public void L2CapRegisterPSM<Ttag>(object sender, BelmeRixCmdRegisterPsm info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // PSM registration is queued like every other command, and the PSM value itself comes
            // from info.
            BelmeRixRegisterPsmRequest<Ttag> req = new BelmeRixRegisterPsmRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                cb(sender, (BelmeRixErrorCode)e.Status, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        /* Function called in L2CAP mode to unregister a previously registered PSM. */
        public void L2CapUnregisterPSM<Ttag>(object sender, BelmeRixCmdUnregisterPsm info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // The PSM to remove comes from info, and only the resulting status reaches cb.
            BelmeRixUnregisterPsmRequest<Ttag> req = new BelmeRixUnregisterPsmRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                cb(sender, (BelmeRixErrorCode)e.Status, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        /// <summary>
        /// This is the one L2CAP command here that returns data: the confirmation event is parsed
        /// from the completion buffer and given to cb.
        /// </summary>
        public void L2CapCbfcEstablishConnection<Ttag>(object sender, BelmeRixCmdCbfcEstablishConnection info, BelmeRixCommandRequestCallback<BelmeRixEvtCbfcConnectionConfirmation, Ttag> cb, Ttag tagData, bool sync)
        {
            BelmeRixCbfcEstablishConnectionRequest<Ttag> req = new BelmeRixCbfcEstablishConnectionRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                // e.Status is dropped on this path, so a refused connection can only be told apart
                // from an accepted one by the contents of the confirmation event.
                BelmeRixEvtCbfcConnectionConfirmation rspData = (BelmeRixEvtCbfcConnectionConfirmation)ct.CreateEventData(new HciDataPkt(e.BufData));
                cb(sender, rspData, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        /* The function sends L2CAP Connection Response to the peer device. */
        public void L2CapCbfcSendConnectionResponse<Ttag>(object sender, BelmeRixCmdCbfcSendConnectionResponse info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // The connection response sent to the peer is built entirely from info. The completion
            // reports only whether it was sent.
            BelmeRixCbfcSendConnectionResponseRequest<Ttag> req = new BelmeRixCbfcSendConnectionResponseRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                cb(sender, (BelmeRixErrorCode)e.Status, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        /* Function called in L2CAP mode to send L2CAP flow control credits. */
        public void L2CapCbfcSendFlowControlCredit<Ttag>(object sender, BelmeRixCmdCbfcSendFlowControlCredit info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // The credit count is carried in info, and the completion returns a status alone, with
            // nothing read from e.BufData.
            BelmeRixCbfcSendFlowControlCreditRequest<Ttag> req = new BelmeRixCbfcSendFlowControlCreditRequest<Ttag>(info, sender, this.Channel, (ct, s, e, bAbort, t) =>
            {
                cb(sender, (BelmeRixErrorCode)e.Status, t);
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync)
                req.WaitForCompletion();
        }

        #endregion
    }
}
