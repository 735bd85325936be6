/*
 * Reads a long characteristic descriptor and tracks how one GATT status should be read. Execute
 * sends the stored command through ExecuteHelper. ResponseReceived drops replies after a timeout
 * and passes the others to HandleResponse typed with the read-long response event; when that call
 * reports the reply handled, it may clear m_isInvalidOffsetError. IsGattError consults that flag
 * for the invalid-offset status, so whether that status counts as a GATT error depends on which
 * replies came before.
 */
using RensaTor.Automation;

using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixReadLongCharacteristicDescriptorRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdReadLongCharacteristicDescriptor, Ttag>
    {
        // To avoid casting always
        BelmeRixCmdReadLongCharacteristicDescriptor m_requestInfo;
        /// <summary>
        /// This flag decides whether BELMERIX_GATT_ERR_INVALID_OFFSET counts as a GATT error. It
        /// stays true until a read-long response has been handled.
        /// </summary>
        bool m_isInvalidOffsetError;

        //-------------------------------------------------------------------
        public BelmeRixReadLongCharacteristicDescriptorRequest(BelmeRixCmdReadLongCharacteristicDescriptor info, object sender,
                                      IBelmeRixDongleRequestManager requestMgr, IBelmeRixTransportChannel channel,
                                      BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
                                      : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
            // It starts true, so an invalid-offset status seen before any read-long response is
            // still reported as a GATT error.
            m_isInvalidOffsetError = true;
        }

        //-------------------------------------------------------------------
        public override void Execute()
        {
            ExecuteHelper(m_requestInfo);
        }

        //-------------------------------------------------------------------
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            if (IsRequestedTimedOut == true)
            {
                return;
            }

            bool responseIsHandled =
                HandleResponse<BelmeRixEvtReadLongCharacteristicDescriptorRsp>(response);

            if (responseIsHandled == true)
            {
                // This runs only after HandleResponse returns true, so the flag changes for checks
                // made later and not for checks made during this HandleResponse call.
                CheckAndUpdateInvalidOffsetInterpretation(response);
            }
        }

        //-------------------------------------------------------------------
        protected override bool CheckHandled(BelmeRixDongleResponsePacket packet)
        {
            return (TryNotifyStatus(packet) || TryEvtGattStopNotification(packet));
        }

        //-------------------------------------------------------------------
        protected override bool IsGattError(BelmeRixAutoRequestStatus status)
        {
            bool isGattError = base.IsGattError(status);
            // The override only narrows the base answer. A status the base does not treat as a
            // GATT error stays that way, and only the invalid-offset status is replaced by the
            // flag.
            if (isGattError == true && status == BelmeRixAutoRequestStatus.BELMERIX_GATT_ERR_INVALID_OFFSET)
            {
                // Example: the base reports INVALID_OFFSET as a GATT error. Before any read-long
                // response the flag is true and the result stays true; after one, the flag is
                // false and the status no longer counts as an error.
                isGattError = m_isInvalidOffsetError;
            }

            return isGattError;
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// If read long char response is received, that means Read Characteristic Descriptor error code
        /// has to be interpreted as an GATT error code
        /// </summary>
        void CheckAndUpdateInvalidOffsetInterpretation(BelmeRixResponseData response)
        {
            if (IsResponseOfType<BelmeRixEvtReadLongCharacteristicDescriptorRsp>(response) == true)
            {
                // Nothing in this class sets the flag back to true, so once cleared it stays false
                // for the rest of this request.
                m_isInvalidOffsetError = false;
            }
        }
    }
}
