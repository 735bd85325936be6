using System;
using System.Linq;
using System.Text;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    /// <summary>
    ///  Represents a READ_LONG_CHAR command and handles its response .
    /// </summary>
    public class BelmeRixReadLongCharacteristicValueRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdReadLongCharacteristicValue, Ttag>
    {
        private BelmeRixCmdReadLongCharacteristicValue m_requestInfo;

        /// <summary>
        /// Constructor .
        /// </summary>
        /// <param name="info">information about the request</param>
        /// <param name="sender">information about the initiator of the request</param>
        /// <param name="channel">communication channel.</param>
        /// <param name="cb">callback for results </param>
        /// <param name="tagData">TAG data sent along with the actual request</param>
        public BelmeRixReadLongCharacteristicValueRequest(BelmeRixCmdReadLongCharacteristicValue info,
                                                       object sender,
                                                       IBelmeRixTransportChannel channel,
                                                       BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                                       Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {

        }

        /// <summary>
        /// Constructor .
        /// </summary>
        /// <param name="info">information about the request</param>
        /// <param name="sender">information about the initiator of the request</param>
        /// <param name="channel">communication channel.</param>
        /// <param name="cb">callback for results</param>
        /// <param name="tagData">TAG data sent along with the actual request</param>
        /// <param name="sync">synchronous/ asynchronous mode</param>
        public BelmeRixReadLongCharacteristicValueRequest(BelmeRixCmdReadLongCharacteristicValue info,
                                                       object sender,
                                                       IBelmeRixTransportChannel channel,
                                                       BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                                       Ttag tagData,
                                                       bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        /// <summary>
        /// Serializes the information into bytes and sends the request .
        /// </summary>
        public override void Execute()
        {
            Byte[] data;
            m_requestInfo.GetBytes(out data);
            // The payload length is cast to UInt16 without a check, so a serialized command longer
            // than 65535 bytes wraps around; for example, 65536 bytes gives a length field of 0
            // and 65537 gives 1.
            var cmdPkt = new BelmeRixDongleRequestPacket(this.m_requestOpCode, new BelmeRixWord((UInt16)data.Length), data);
            // The command is logged before it is sent, so the log holds the request even if
            // SendData throws.
            CmdLogger.Log<BelmeRixCmdReadLongCharacteristicValue>(m_requestInfo);
            CmdLogger.LogRawBytes(cmdPkt);
            (m_channel as IBelmeRixDongleChannel).SendData(cmdPkt);
            // The timer starts only after SendData returns, so the timeout is measured from the
            // send, not from when the packet was built.
            StartTimer();
        }

        /// <summary>
        /// Checks if the response opcode matches the opcode relevant to this class
        /// </summary>
        /// <param name="response">actual response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            bool responseHandled = false;
            // A request that has timed out returns at once. It neither marks the response handled
            // nor signals completion, so the response stays unclaimed for any other listener.
            if (IsRequestedTimedOut)
                return;
            var resultPkt = response.Value as BelmeRixDongleResponsePacket;
            // Because || short-circuits, the stop-notification check runs only when the packet was
            // not a status for this request.
            responseHandled = TryNotifyStatus(resultPkt) || TryEvtGattStopNotification(resultPkt);

            // Status and stop packets never reach the opcode check, so one packet can never be
            // reported both as a status and as a data reply.
            if (!responseHandled && IsRequestOpCodeMatch(resultPkt))
            {
                Type receivedDataType;
                // The return value is ignored; only the type written to the out parameter is
                // compared below.
                TryGetTypeFromOpCode(resultPkt.OpCode, out receivedDataType);

                // Only a read-long response passes this test. Any other type with a matching
                // opcode is left unhandled and does not reach the callback.
                if (receivedDataType == typeof(BelmeRixEvtReadLongCharacteristicValueRsp))
                {
                    // The callback gets the whole response together with the caller's tag, not
                    // just the decoded packet.
                    var ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                    Callback(ioResult);
                    responseHandled = true;
                }
            }

            if (responseHandled)
            {
                // The flag is set only after the callback has run, so the callback sees the
                // response before it is marked handled.
                response.ResponseHandled = true;

                // In the MoreData state another part of a multi-part reply is expected. Restarting
                // here measures the timeout from the last part received, so a long reply does not
                // time out while its parts are still arriving.
                if (State == BelmeRixCommandRequestState.MoreData)
                    RestartTimer();
            }

            //Mark Complete if the response handled indicates completion
            TrySignalCompletion();
        }

        /// <summary>
        /// Dispose resources
        /// </summary>
        public override void Dispose()
        {
            // Dispose(true) releases managed resources. SuppressFinalize then stops the finalizer
            // from running cleanup a second time.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    ///  Represents a READ_MULTI_CHAR command and handles its response .
    /// </summary>
    public class BelmeRixReadMultipleCharacteristicValuesRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdReadMultipleCharacteristicValues, Ttag>
    {
        private BelmeRixCmdReadMultipleCharacteristicValues m_requestInfo;

        /// <summary>
        /// Constructor .
        /// </summary>
        /// <param name="info">information about the request</param>
        /// <param name="sender">information about the initiator of the request</param>
        /// <param name="channel">communication channel.</param>
        /// <param name="cb">callback for results </param>
        /// <param name="tagData">TAG data sent along with the actual request</param>
        public BelmeRixReadMultipleCharacteristicValuesRequest(BelmeRixCmdReadMultipleCharacteristicValues info,
                                                            object sender,
                                                            IBelmeRixTransportChannel channel,
                                                            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                                            Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {

        }

        /// <summary>
        /// Constructor .
        /// </summary>
        /// <param name="info">information about the request</param>
        /// <param name="sender">information about the initiator of the request</param>
        /// <param name="channel">communication channel.</param>
        /// <param name="cb">callback for results</param>
        /// <param name="tagData">TAG data sent along with the actual request</param>
        /// <param name="sync">synchronous/ asynchronous mode</param>
        public BelmeRixReadMultipleCharacteristicValuesRequest(BelmeRixCmdReadMultipleCharacteristicValues info,
                                                            object sender,
                                                            IBelmeRixTransportChannel channel,
                                                            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                                            Ttag tagData,
                                                            bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        /// <summary>
        /// Serializes the information into bytes and sends the request .
        /// </summary>
        public override void Execute()
        {
            Byte[] data;
            m_requestInfo.GetBytes(out data);
            // The length field is the UInt16 cast of the payload size. Sizes above 65535 wrap, for
            // example 70000 becomes 4464.
            var cmdPkt = new BelmeRixDongleRequestPacket(this.m_requestOpCode, new BelmeRixWord((UInt16)data.Length), data);
            // Logging comes before the send, so a failed send still leaves a logged command.
            CmdLogger.Log<BelmeRixCmdReadMultipleCharacteristicValues>(m_requestInfo);
            CmdLogger.LogRawBytes(cmdPkt);
            (m_channel as IBelmeRixDongleChannel).SendData(cmdPkt);
            // The timeout window opens after the packet has been handed to the channel.
            StartTimer();
        }

        /// <summary>
        /// Checks if the response opcode matches the opcode relevant to this class
        /// </summary>
        /// <param name="response">actual response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            bool responseHandled = false;
            // Once timed out, the request ignores every later packet and skips completion
            // signalling as well.
            if (IsRequestedTimedOut)
                return;
            var resultPkt = response.Value as BelmeRixDongleResponsePacket;
            // Status packets take priority. A stop notification is checked only if no status was
            // consumed.
            responseHandled = TryNotifyStatus(resultPkt) || TryEvtGattStopNotification(resultPkt);

            if (!responseHandled && IsRequestOpCodeMatch(resultPkt))
            {
                Type receivedDataType;
                TryGetTypeFromOpCode(resultPkt.OpCode, out receivedDataType);

                // This request completes data delivery only for a read-multiple response. Other
                // response types with a matching opcode fall through unhandled.
                if (receivedDataType == typeof(BelmeRixEvtReadMultipleCharacteristicsValueRsp))
                {
                    var ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                    Callback(ioResult);
                    responseHandled = true;
                }
            }

            if (responseHandled)
            {
                // Only responses this request consumed are flagged. An unmatched response keeps
                // its flag unchanged.
                response.ResponseHandled = true;

                // A multi-part reply restarts the timer on each handled part, so the timeout
                // limits the gap between parts rather than the total time.
                if (State == BelmeRixCommandRequestState.MoreData)
                    RestartTimer();
            }

            //Mark Complete if the response handled indicates completion
            TrySignalCompletion();
        }

        /// <summary>
        /// Dispose resources
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Represents a WRITE_CHAR_REQ command and handles its response .
    /// </summary>
    public class BelmeRixWriteCharacteristicValueWithoutResponseRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdWriteCharacteristicValueWithoutResponse, Ttag>
    {
        private BelmeRixCmdWriteCharacteristicValueWithoutResponse m_requestInfo;

        /// <summary>
        /// Constructor .
        /// </summary>
        /// <param name="info">information about the request</param>
        /// <param name="sender">information about the initiator of the request</param>
        /// <param name="channel">communication channel.</param>
        /// <param name="cb">callback for results </param>
        /// <param name="tagData">TAG data sent along with the actual request</param>
        public BelmeRixWriteCharacteristicValueWithoutResponseRequest(BelmeRixCmdWriteCharacteristicValueWithoutResponse info,
                                                                   object sender,
                                                                   IBelmeRixTransportChannel channel,
                                                                   BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                                                   Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {

        }

        /// <summary>
        /// Constructor .
        /// </summary>
        /// <param name="info">information about the request</param>
        /// <param name="sender">information about the initiator of the request</param>
        /// <param name="channel">communication channel.</param>
        /// <param name="cb">callback for results</param>
        /// <param name="tagData">TAG data sent along with the actual request</param>
        /// <param name="sync">synchronous/ asynchronous mode</param>
        public BelmeRixWriteCharacteristicValueWithoutResponseRequest(BelmeRixCmdWriteCharacteristicValueWithoutResponse info,
                                                                   object sender,
                                                                   IBelmeRixTransportChannel channel,
                                                                   BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                                                   Ttag tagData,
                                                                   bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        /// <summary>
        /// Serializes the information into bytes and sends the request .
        /// </summary>
        public override void Execute()
        {
            Byte[] data;
            m_requestInfo.GetBytes(out data);
            // The UInt16 cast limits the length field to 0 to 65535. Longer payloads wrap, for
            // example 65540 becomes 4.
            var cmdPkt = new BelmeRixDongleRequestPacket(this.m_requestOpCode, new BelmeRixWord((UInt16)data.Length), data);
            CmdLogger.Log<BelmeRixCmdWriteCharacteristicValueWithoutResponse>(m_requestInfo);
            CmdLogger.LogRawBytes(cmdPkt);
            (m_channel as IBelmeRixDongleChannel).SendData(cmdPkt);
            // The timer starts even though no data reply comes back. The request ends through a
            // status, a stop notification or the timeout.
            StartTimer();
        }

        /// <summary>
        /// There is no response returned from Dongle for this command . Request is handled either by writing to dongle or stop notification is 
        /// received . So the response handled is set to true.
        /// </summary>
        /// <param name="response"></param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            bool responseHandled = false;
            if (IsRequestedTimedOut)
                return;
            // The packet is not matched against a response opcode here. Only status and
            // stop-notification packets are handled for this command.
            var resultPkt = response.Value as BelmeRixDongleResponsePacket;
            // The || means a packet consumed as status is never also tested as a stop
            // notification.
            responseHandled = TryNotifyStatus(resultPkt) || TryEvtGattStopNotification(resultPkt);

            // Only status and stop packets can set this, since this command has no data-reply
            // branch and never calls the callback with a data reply.
            if (responseHandled)
            {
                response.ResponseHandled = true;

                // A MoreData state after a status restarts the timeout window instead of letting
                // the original one run out.
                if (State == BelmeRixCommandRequestState.MoreData)
                    RestartTimer();
            }

            //Mark Complete if the response handled indicates completion
            TrySignalCompletion();
        }

        /// <summary>
        /// Dispose resources
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Represents a WRITE_CHAR_REQ command and handles its response .
    /// </summary>
    public class BelmeRixWriteCharacteristicValueRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdWriteCharacteristicValue, Ttag>
    {
        private BelmeRixCmdWriteCharacteristicValue m_requestInfo;

        /// <summary>
        /// Constructor .
        /// </summary>
        /// <param name="info">information about the request</param>
        /// <param name="sender">information about the initiator of the request</param>
        /// <param name="channel">communication channel.</param>
        /// <param name="cb">callback for results </param>
        /// <param name="tagData">TAG data sent along with the actual request</param>
        public BelmeRixWriteCharacteristicValueRequest(BelmeRixCmdWriteCharacteristicValue info,
                                                    object sender,
                                                    IBelmeRixTransportChannel channel,
                                                    BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                                    Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {

        }

        /// <summary>
        /// Constructor .
        /// </summary>
        /// <param name="info">information about the request</param>
        /// <param name="sender">information about the initiator of the request</param>
        /// <param name="channel">communication channel.</param>
        /// <param name="cb">callback for results</param>
        /// <param name="tagData">TAG data sent along with the actual request</param>
        /// <param name="sync">synchronous/ asynchronous mode</param>
        public BelmeRixWriteCharacteristicValueRequest(BelmeRixCmdWriteCharacteristicValue info,
                                                    object sender,
                                                    IBelmeRixTransportChannel channel,
                                                    BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                                    Ttag tagData,
                                                    bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        /// <summary>
        /// Serializes the information into bytes and sends the request .
        /// </summary>
        public override void Execute()
        {
            Byte[] data;
            m_requestInfo.GetBytes(out data);
            // The length field is the payload size cast to UInt16. Sizes over 65535 wrap, for
            // example 65536 becomes 0.
            var cmdPkt = new BelmeRixDongleRequestPacket(this.m_requestOpCode, new BelmeRixWord((UInt16)data.Length), data);
            CmdLogger.Log<BelmeRixCmdWriteCharacteristicValue>(m_requestInfo);
            CmdLogger.LogRawBytes(cmdPkt);
            (m_channel as IBelmeRixDongleChannel).SendData(cmdPkt);
            // The timeout counts from after SendData returns.
            StartTimer();
        }

        /// <summary>
        /// Handles status and stop notification responses for this request
        /// </summary>
        /// <param name="response">actual response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            bool responseHandled = false;
            // After a timeout the packet is ignored entirely, including any completion check.
            if (IsRequestedTimedOut)
                return;
            var resultPkt = response.Value as BelmeRixDongleResponsePacket;
            // Only status and stop-notification packets are recognised. A write data reply with
            // its own opcode would not be handled here.
            responseHandled = TryNotifyStatus(resultPkt) || TryEvtGattStopNotification(resultPkt);

            if (responseHandled)
            {
                // The flag is set only for packets consumed as status or stop notification.
                response.ResponseHandled = true;

                // The timer is restarted only while more parts are expected, so each part gets a
                // fresh timeout window.
                if (State == BelmeRixCommandRequestState.MoreData)
                    RestartTimer();
            }

            //Mark Complete if the response handled indicates completion
            TrySignalCompletion();
        }

        /// <summary>
        /// Dispose resources
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Represents a WRITE_LONG_CHAR command and handles its response .
    /// </summary>
    public class BelmeRixWriteLongCharacteristicValueRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdWriteLongCharacteristicValue, Ttag>
    {
        private BelmeRixCmdWriteLongCharacteristicValue m_requestInfo;

        /// <summary>
        /// Constructor .
        /// </summary>
        /// <param name="info">information about the request</param>
        /// <param name="sender">information about the initiator of the request</param>
        /// <param name="channel">communication channel.</param>
        /// <param name="cb">callback for results </param>
        /// <param name="tagData">TAG data sent along with the actual request</param>
        public BelmeRixWriteLongCharacteristicValueRequest(BelmeRixCmdWriteLongCharacteristicValue info,
                                                        object sender,
                                                        IBelmeRixTransportChannel channel,
                                                        BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                                        Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {

        }

        /// <summary>
        /// Constructor .
        /// </summary>
        /// <param name="info">information about the request</param>
        /// <param name="sender">information about the initiator of the request</param>
        /// <param name="channel">communication channel.</param>
        /// <param name="cb">callback for results</param>
        /// <param name="tagData">TAG data sent along with the actual request</param>
        /// <param name="sync">synchronous/ asynchronous mode</param>
        public BelmeRixWriteLongCharacteristicValueRequest(BelmeRixCmdWriteLongCharacteristicValue info,
                                                        object sender,
                                                        IBelmeRixTransportChannel channel,
                                                        BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                                        Ttag tagData,
                                                        bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        /// <summary>
        /// Serializes the information into bytes and sends the request .
        /// </summary>
        public override void Execute()
        {
            Byte[] data;
            m_requestInfo.GetBytes(out data);
            // The UInt16 length field wraps for payloads above 65535 bytes, for example 65600
            // becomes 64.
            var cmdPkt = new BelmeRixDongleRequestPacket(this.m_requestOpCode, new BelmeRixWord((UInt16)data.Length), data);
            CmdLogger.Log<BelmeRixCmdWriteLongCharacteristicValue>(m_requestInfo);
            // Raw bytes are logged after the structured log and before the send, so both entries
            // exist even if the send throws.
            CmdLogger.LogRawBytes(cmdPkt);
            (m_channel as IBelmeRixDongleChannel).SendData(cmdPkt);
            // The timer starts after the send, so time spent serializing and logging does not
            // count toward the timeout.
            StartTimer();
        }

        /// <summary>
        /// Handles status and stop notification responses for this request
        /// </summary>
        /// <param name="response">actual response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            bool responseHandled = false;
            // A timed-out request returns without touching the response, leaving it to any other
            // listener.
            if (IsRequestedTimedOut)
                return;
            var resultPkt = response.Value as BelmeRixDongleResponsePacket;
            // The status check comes first, and the stop-notification check runs only if the
            // status check did not consume the packet.
            responseHandled = TryNotifyStatus(resultPkt) || TryEvtGattStopNotification(resultPkt);

            if (responseHandled)
            {
                response.ResponseHandled = true;

                // For a long write that reports progress in parts, each handled part in the
                // MoreData state restarts the timeout.
                if (State == BelmeRixCommandRequestState.MoreData)
                    RestartTimer();
            }

            //Mark Complete if the response handled indicates completion
            TrySignalCompletion();
        }

        /// <summary>
        /// Dispose resources
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Represents a WRITE_RELIABLE_CHAR command and handles its response .
    /// </summary>
    public class BelmeRixReliableCharacteristicValueWritesRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdReliableCharacteristicValueWrites, Ttag>
    {
        private BelmeRixCmdReliableCharacteristicValueWrites m_requestInfo;

        /// <summary>
        /// Constructor .
        /// </summary>
        /// <param name="info">information about the request</param>
        /// <param name="sender">information about the initiator of the request</param>
        /// <param name="channel">communication channel.</param>
        /// <param name="cb">callback for results </param>
        /// <param name="tagData">TAG data sent along with the actual request</param>
        public BelmeRixReliableCharacteristicValueWritesRequest(BelmeRixCmdReliableCharacteristicValueWrites info,
                                                             object sender,
                                                             IBelmeRixTransportChannel channel,
                                                             BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                                             Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {

        }

        /// <summary>
        /// Constructor .
        /// </summary>
        /// <param name="info">information about the request</param>
        /// <param name="sender">information about the initiator of the request</param>
        /// <param name="channel">communication channel.</param>
        /// <param name="cb">callback for results</param>
        /// <param name="tagData">TAG data sent along with the actual request</param>
        /// <param name="sync">synchronous/ asynchronous mode</param>
        public BelmeRixReliableCharacteristicValueWritesRequest(BelmeRixCmdReliableCharacteristicValueWrites info,
                                                             object sender,
                                                             IBelmeRixTransportChannel channel,
                                                             BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                                             Ttag tagData,
                                                             bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        /// <summary>
        /// Serializes the information into bytes and sends the request .
        /// </summary>
        public override void Execute()
        {
            Byte[] data;
            m_requestInfo.GetBytes(out data);
            // The length field is a UInt16 cast of the payload size. Anything above 65535 bytes
            // wraps, for example 66000 becomes 464.
            var cmdPkt = new BelmeRixDongleRequestPacket(this.m_requestOpCode, new BelmeRixWord((UInt16)data.Length), data);
            CmdLogger.Log<BelmeRixCmdReliableCharacteristicValueWrites>(m_requestInfo);
            CmdLogger.LogRawBytes(cmdPkt);
            (m_channel as IBelmeRixDongleChannel).SendData(cmdPkt);
            // The timeout starts once the send has returned.
            StartTimer();
        }

        /// <summary>
        /// Handles status and stop notification responses for this request
        /// </summary>
        /// <param name="response">actual response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            bool responseHandled = false;
            // After a timeout, later packets are ignored without being marked handled or
            // signalling completion.
            if (IsRequestedTimedOut)
                return;
            var resultPkt = response.Value as BelmeRixDongleResponsePacket;
            // Short-circuit evaluation: a packet taken as status is not also checked as a stop
            // notification.
            responseHandled = TryNotifyStatus(resultPkt) || TryEvtGattStopNotification(resultPkt);

            if (responseHandled)
            {
                response.ResponseHandled = true;

                // Restarting only in the MoreData state keeps a reply in several parts from
                // running out the original timeout.
                if (State == BelmeRixCommandRequestState.MoreData)
                    RestartTimer();
            }

            //Mark Complete if the response handled indicates completion
            TrySignalCompletion();
        }

        /// <summary>
        /// Dispose resources
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
