using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// SetLocalBDAddrRequest class.
    /// Encapsulates all information required for managing a Set Local device Dongle BDAddr command. 
    /// What is unique is the Ttag. This is a generic payload that client code can use to provide specific information.
    /// </summary>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixCommandRequestCallback"/>
    public class BelmeRixSetLocalBDAddrRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdSetLocalBDAddr, Ttag>
    {
        /// <summary>
        /// Payload for setting the address, held until Execute sends it.
        /// </summary>
        BelmeRixCmdSetLocalBDAddr m_requestInfo;

        public BelmeRixSetLocalBDAddrRequest
            (
              BelmeRixCmdSetLocalBDAddr info,
              object sender,
              IBelmeRixDongleRequestManager requestMgr,
              IBelmeRixTransportChannel channel,
              BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
              Ttag tagData,
              bool sync
            )
            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            // The base takes no payload, so it is kept here.
            m_requestInfo = info;
        }

        public override void Execute()
        {
            // Packet building and sending are left to the base class.
            ExecuteHelper(m_requestInfo);
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // A reply that arrives after the timeout is discarded.
            if (IsRequestedTimedOut)
            {
                // This request has timedout.
                return;
            }

            // The untyped overload is used because a set command expects only a status reply, not
            // a data event.
            HandleResponse(response);
        }
    }
}
