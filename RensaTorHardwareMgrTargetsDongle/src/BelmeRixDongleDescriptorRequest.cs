using System;
using System.Text;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    /// <summary>
    ///  Represents a READ_CHAR_DESC command and handles its response .
    /// </summary>
    public class BelmeRixReadCharacteristicDescriptorRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdReadCharacteristicDescriptor, Ttag>
    {
        private BelmeRixCmdReadCharacteristicDescriptor m_requestInfo;

        /// <summary>
        /// Constructor .
        /// </summary>
        /// <param name="info">information about the request</param>
        /// <param name="sender">information about the initiator of the request</param>
        /// <param name="channel">communication channel.</param>
        /// <param name="cb">callback for results </param>
        /// <param name="tagData">TAG data sent along with the actual request</param>
        public BelmeRixReadCharacteristicDescriptorRequest(BelmeRixCmdReadCharacteristicDescriptor info,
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
        public BelmeRixReadCharacteristicDescriptorRequest(BelmeRixCmdReadCharacteristicDescriptor info,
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
            // The payload size is cast to UInt16 for the length field. Sizes above 65535 wrap, for
            // example 65537 becomes 1.
            var cmdPkt = new BelmeRixDongleRequestPacket(this.m_requestOpCode, new BelmeRixWord((UInt16)data.Length), data);
            // The structured log entry is written before the send, so it exists even if the send
            // fails.
            CmdLogger.Log<BelmeRixCmdReadCharacteristicDescriptor>(m_requestInfo);
            CmdLogger.LogRawBytes(cmdPkt);
            (m_channel as IBelmeRixDongleChannel).SendData(cmdPkt);
            // The timeout is measured from after the send.
            StartTimer();
        }

        /// <summary>
        /// Checks if the response opcode matches the opcode relevant to this class
        /// </summary>
        /// <param name="response">actual response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            bool responseHandled = false;
            // A timed-out request returns before inspecting the packet and leaves its handled flag
            // untouched.
            if (IsRequestedTimedOut)
                return;
            var resultPkt = response.Value as BelmeRixDongleResponsePacket;
            // Status packets are checked first. A stop notification is checked only when no status
            // was consumed.
            responseHandled = TryNotifyStatus(resultPkt) || TryEvtGattStopNotification(resultPkt);

            // The opcode is checked only for packets not already taken as status or stop
            // notification.
            if (!responseHandled && IsRequestOpCodeMatch(resultPkt))
            {
                Type receivedDataType;
                TryGetTypeFromOpCode(resultPkt.OpCode, out receivedDataType);

                // Only a descriptor-read response reaches the callback. Other types with a
                // matching opcode stay unhandled.
                if (receivedDataType == typeof(BelmeRixEvtReadCharacteristicDescriptorRsp))
                {
                    // The caller's tag travels with the response so the callback can link it to
                    // its request.
                    var ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                    Callback(ioResult);
                    responseHandled = true;
                }
            }

            if (responseHandled)
            {
                response.ResponseHandled = true;

                // While more parts are expected, each handled part restarts the timeout.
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
    ///  Represents a READ_LONG_CHAR_DESC command and handles its response .
    /// </summary>
    public class BelmeRixReadLongCharacteristicDescriptorRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdReadLongCharacteristicDescriptor, Ttag>
    {
        private BelmeRixCmdReadLongCharacteristicDescriptor m_requestInfo;

        /// <summary>
        /// Constructor .
        /// </summary>
        /// <param name="info">information about the request</param>
        /// <param name="sender">information about the initiator of the request</param>
        /// <param name="channel">communication channel.</param>
        /// <param name="cb">callback for results </param>
        /// <param name="tagData">TAG data sent along with the actual request</param>
        public BelmeRixReadLongCharacteristicDescriptorRequest(BelmeRixCmdReadLongCharacteristicDescriptor info,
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
        public BelmeRixReadLongCharacteristicDescriptorRequest(BelmeRixCmdReadLongCharacteristicDescriptor info,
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
            // The UInt16 cast wraps payloads longer than 65535 bytes, for example 65545 becomes 9.
            var cmdPkt = new BelmeRixDongleRequestPacket(this.m_requestOpCode, new BelmeRixWord((UInt16)data.Length), data);
            CmdLogger.Log<BelmeRixCmdReadLongCharacteristicDescriptor>(m_requestInfo);
            CmdLogger.LogRawBytes(cmdPkt);
            (m_channel as IBelmeRixDongleChannel).SendData(cmdPkt);
            // The timer starts after the send returns.
            StartTimer();
        }

        /// <summary>
        /// Checks if the response opcode matches the opcode relevant to this class
        /// </summary>
        /// <param name="response">actual response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            bool responseHandled = false;
            // Once timed out, the request neither handles the packet nor tries to signal
            // completion.
            if (IsRequestedTimedOut)
                return;
            var resultPkt = response.Value as BelmeRixDongleResponsePacket;
            // A packet consumed as status is never also tested as a stop notification.
            responseHandled = TryNotifyStatus(resultPkt) || TryEvtGattStopNotification(resultPkt);

            if (!responseHandled && IsRequestOpCodeMatch(resultPkt))
            {
                Type receivedDataType;
                TryGetTypeFromOpCode(resultPkt.OpCode, out receivedDataType);

                // Only a long-descriptor-read response is delivered. Other types with a matching
                // opcode fall through unhandled.
                if (receivedDataType == typeof(BelmeRixEvtReadLongCharacteristicDescriptorRsp))
                {
                    var ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                    Callback(ioResult);
                    responseHandled = true;
                }
            }

            if (responseHandled)
            {
                response.ResponseHandled = true;

                // A long descriptor read may arrive in parts. Restarting on each handled part in
                // the MoreData state keeps the timeout per part.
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
    ///  Represents a WRITE_CHAR_DESC command and handles its response .
    /// </summary>
    public class BelmeRixWriteCharacteristicDescriptorRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdWriteCharacteristicDescriptor, Ttag>
    {
        private BelmeRixCmdWriteCharacteristicDescriptor m_requestInfo;

        /// <summary>
        /// Constructor .
        /// </summary>
        /// <param name="info">information about the request</param>
        /// <param name="sender">information about the initiator of the request</param>
        /// <param name="channel">communication channel.</param>
        /// <param name="cb">callback for results </param>
        /// <param name="tagData">TAG data sent along with the actual request</param>
        public BelmeRixWriteCharacteristicDescriptorRequest(BelmeRixCmdWriteCharacteristicDescriptor info,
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
        public BelmeRixWriteCharacteristicDescriptorRequest(BelmeRixCmdWriteCharacteristicDescriptor info,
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
            // The payload length is cast to UInt16 and wraps above 65535, for example 65538
            // becomes 2.
            var cmdPkt = new BelmeRixDongleRequestPacket(this.m_requestOpCode, new BelmeRixWord((UInt16)data.Length), data);
            CmdLogger.Log<BelmeRixCmdWriteCharacteristicDescriptor>(m_requestInfo);
            CmdLogger.LogRawBytes(cmdPkt);
            (m_channel as IBelmeRixDongleChannel).SendData(cmdPkt);
            // The timeout counts from after the send.
            StartTimer();
        }

        /// <summary>
        /// Handles status and stop notification responses for this request
        /// </summary>
        /// <param name="response">actual response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            bool responseHandled = false;
            // A timed-out request ignores the packet and skips completion signalling.
            if (IsRequestedTimedOut)
                return;
            var resultPkt = response.Value as BelmeRixDongleResponsePacket;
            // This request handles no data-reply opcode, only status and stop-notification
            // packets, with status checked first.
            responseHandled = TryNotifyStatus(resultPkt) || TryEvtGattStopNotification(resultPkt);

            if (responseHandled)
            {
                response.ResponseHandled = true;

                // The timeout is restarted only when more parts are expected.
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
    ///  Represents a WRITE_LONG_CHAR_DESC command and handles its response .
    /// </summary>
    public class BelmeRixWriteLongCharacteristicDescriptorRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdWriteLongCharacteristicDescriptor, Ttag>
    {
        private BelmeRixCmdWriteLongCharacteristicDescriptor m_requestInfo;

        /// <summary>
        /// Constructor .
        /// </summary>
        /// <param name="info">information about the request</param>
        /// <param name="sender">information about the initiator of the request</param>
        /// <param name="channel">communication channel.</param>
        /// <param name="cb">callback for results </param>
        /// <param name="tagData">TAG data sent along with the actual request</param>
        public BelmeRixWriteLongCharacteristicDescriptorRequest(BelmeRixCmdWriteLongCharacteristicDescriptor info,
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
        public BelmeRixWriteLongCharacteristicDescriptorRequest(BelmeRixCmdWriteLongCharacteristicDescriptor info,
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
            // The length field is the payload size cast to UInt16. Payloads longer than 65535
            // bytes wrap, for example 65636 becomes 100.
            var cmdPkt = new BelmeRixDongleRequestPacket(this.m_requestOpCode, new BelmeRixWord((UInt16)data.Length), data);
            CmdLogger.Log<BelmeRixCmdWriteLongCharacteristicDescriptor>(m_requestInfo);
            CmdLogger.LogRawBytes(cmdPkt);
            (m_channel as IBelmeRixDongleChannel).SendData(cmdPkt);
            // The timer starts after the send returns, so serializing and logging do not count
            // toward the timeout.
            StartTimer();
        }

        /// <summary>
        /// Handles status and stop notification responses for this request
        /// </summary>
        /// <param name="response">actual response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            bool responseHandled = false;
            // Packets that arrive after a timeout are ignored and not marked handled.
            if (IsRequestedTimedOut)
                return;
            var resultPkt = response.Value as BelmeRixDongleResponsePacket;
            // Status comes before stop notification, and the || keeps one packet from being
            // consumed as both.
            responseHandled = TryNotifyStatus(resultPkt) || TryEvtGattStopNotification(resultPkt);

            if (responseHandled)
            {
                response.ResponseHandled = true;

                // A long descriptor write in the MoreData state gets a fresh timeout for each
                // handled part.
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
