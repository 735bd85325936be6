/*
 * Sends the get-current-GAP-role command to the dongle and routes the reply back to the caller.
 * Execute serializes a new command, wraps it in a request packet under m_requestOpCode, sends it
 * and starts the timer. ResponseReceived offers each reply to TryNotifyStatus first. If that does
 * not take it, the reply goes to the callback only when both its opcode and its mapped response
 * type match. A handled reply is flagged before TrySignalCompletion runs.
 */
namespace RensaTor.HardwareMgr.Targets.Dongle
{
    using System;
    using System.Text;
    using RensaTor.Common.Datatypes;
    using RensaTor.Common.Hardware;

    public class BelmeRixGetCurrentGapRoleRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetCurrentGapRole, Ttag>
    {
        #region Constructors

        public BelmeRixGetCurrentGapRoleRequest(object sender, IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : base(sender, channel, cb, tagData)
        { }

        /// <summary>
        /// The sync flag is handed to the base unchanged; the four-argument constructor leaves it
        /// to the base default.
        /// </summary>
        public BelmeRixGetCurrentGapRoleRequest(object sender, IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, Boolean sync)
            : base(sender, channel, cb, tagData, sync)
        { }

        #endregion

        #region Overrided methods

        public override void Execute()
        {
            BelmeRixCmdGetCurrentGapRole cmd = new BelmeRixCmdGetCurrentGapRole();

            Byte[] data;
            cmd.GetBytes(out data);

            // The length word holds the payload byte count as 16 bits, so a 3-byte payload gives a
            // word of 3; larger counts keep only the low 16 bits.
            BelmeRixDongleRequestPacket packet = new 
                BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((UInt16)data.Length), data);

            CmdLogger.Log(cmd);
            CmdLogger.LogRawBytes(packet);

            ((m_channel as IBelmeRixDongleChannel)).SendData(packet);
            // The timer starts only after SendData returns, so the timeout is counted from the
            // send. m_channel must implement IBelmeRixDongleChannel, or the as-cast gives null and
            // the send throws.
            StartTimer();
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // A reply that arrives after the timeout is dropped here, without being marked handled
            // and without a completion attempt.
            if (IsRequestedTimedOut)
            {
                return;
            }
        
            BelmeRixDongleResponsePacket packet = ((BelmeRixCommandResult<BelmeRixDonglePacket>)response).Value as BelmeRixDongleResponsePacket;

            // Have to check whether this has to handled by subscribed features at 1st hand. 
            // This check should be the first one.
            Boolean isNotifyStatusHndldByFeatureStack = TryNotifyStatus(packet);
            if (!isNotifyStatusHndldByFeatureStack)
            {
                if (IsRequestOpCodeMatch(packet))
                {
                    Type rspType;
                    TryGetTypeFromOpCode(packet.OpCode, out rspType);
                    // The lookup's return value is ignored; only the exact
                    // BelmeRixEvtGetCurrentGapRoleRsp type reaches the callback.
                    if (rspType == typeof(BelmeRixEvtGetCurrentGapRoleRsp))
                    {
                        BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> responseCb = 
                            new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                        Callback(responseCb);
                        // Reusing the flag sends a callback-handled reply down the same marking
                        // and timer path as a status notification.
                        isNotifyStatusHndldByFeatureStack = true;
                    }
                }
            }

            if (isNotifyStatusHndldByFeatureStack)
            {
                response.ResponseHandled = true;
                if (base.State == BelmeRixCommandRequestState.ResponsePending)
                {
                    // Possibly a long response is under progress, so restart timer
                    RestartTimer();
                }
            }

            // Runs for every reply that was not dropped by the timeout check, whether handled or
            // not.
            TrySignalCompletion();
        }
        
        /// <summary>
        /// Dispose the request object
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion
    }
}
