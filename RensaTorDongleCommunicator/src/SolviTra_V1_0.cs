/*
 * Adapts the generic BelmeRix security and addressing commands of SolviTra to their V1_0 forms.
 * Each override turns the generic command info into a V1_0 command where the formats differ, wraps
 * it in a V1_0 request built on the inherited Channel with a completion lambda, and hands it to
 * QueueRequest; when sync is true it then waits on that same request. For commands that return
 * data, the lambda parses ParamsPayload into a V1_0 response, maps it onto the generic response
 * type and passes it, with the parse flag, to ResponseDataCallback.
 */
using System.Collections.Generic;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Every override follows the same order: build the request, queue it, then wait only if sync
    /// was asked for, so the request is already queued when the caller starts waiting.
    /// </summary>
    public class SolviTra_V1_0 : SolviTra
    {
        /// <summary>
        /// Both arguments go unchanged to the SolviTra base, and this class keeps no state of its
        /// own.
        /// </summary>
        public SolviTra_V1_0(BelmeRixRequestInfoMapper requestInfoMapper, bool globalHostRequestTimeoutEnabled) : base(requestInfoMapper, globalHostRequestTimeoutEnabled) { }

        public override void GetPeerBDAddress<Ttag>(object sender, BelmeRixCmdGetPeerBDAddr info, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerBDAddrRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // The generic command carries the device handle as a byte-sized value, and the V1_0
            // command takes it widened into a BelmeRixWord.
            var cmdInfo = new BelmeRixCmdGetPeerBDAddr_V1_0(new BelmeRixWord(info.DeviceHandle.Value));

            var request_V1_0 = new BelmeRixGetPeerBDAddrRequest_V1_0<Ttag>(cmdInfo, sender, this, Channel, (result, err) =>
            {
                // When the result holds no value, parsing is skipped and the result and error go
                // to Callback unchanged, so the payload is never read in that case.
                if (!result.IsValueValid)
                {
                    Callback(cb, result, err);
                    return;
                }

                var resp_V1_0 = new BelmeRixEvtGetPeerBDAddrRsp_V1_0();
                // Parsing starts at the first byte of ParamsPayload; offset is passed by ref and
                // is not read again after Create returns.
                int offset = 0;
                bool valid = BelmeRixEvtGetPeerBDAddrRsp_V1_0.Create(result.Value.Value.ParamsPayload, ref offset, ref resp_V1_0);

                // The V1.0 reply reports a connection handle; the generic reply a device handle.
                var resp = valid ? new BelmeRixEvtGetPeerBDAddrRsp(resp_V1_0.CommandOpCode, new BelmeRixByte(MelreLinBaseUtils.GetDeviceHandleFromConnectionHandle(resp_V1_0.ConnectionHandle.Value)), resp_V1_0.PeerBDAddr) : null;
                // valid tells the callback whether resp was fully parsed; resp is null when it was
                // not.
                ResponseDataCallback(cb, resp, result, err, valid);
            }, tagData, sync);

            this.QueueRequest(request_V1_0);

            // Asynchronous callers return as soon as the request is queued and get the outcome
            // only through the callback.
            if (sync)
                request_V1_0.WaitForCompletion();
        }

        public override void GetPeerDeviceHandle<Ttag>(object sender, BelmeRixCmdGetPeerDeviceHandle info, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceHandleRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // The generic command info is passed as is, because no V1_0 command type is built for
            // this request.
            var request_V1_0 = new BelmeRixGetPeerDeviceHandleRequest_V1_0<Ttag>(info, sender, this, Channel, (result, err) =>
            {
                if (!result.IsValueValid)
                {
                    Callback(cb, result, err);
                    return;
                }

                var resp_V1_0 = new BelmeRixEvtGetPeerDeviceHandleRsp_V1_0();
                int offset = 0;
                // The generic response below is built whether or not Create succeeded; valid
                // travels with it to ResponseDataCallback.
                bool valid = BelmeRixEvtGetPeerDeviceHandleRsp_V1_0.Create(result.Value.Value.ParamsPayload, ref offset, ref resp_V1_0);
                
                // As with the peer address reply, the reply's ConnectionHandle is converted
                // through GetDeviceHandleFromConnectionHandle and wrapped in a BelmeRixByte.
                var resp = new BelmeRixEvtGetPeerDeviceHandleRsp(resp_V1_0.CommandOpCode, new BelmeRixByte(MelreLinBaseUtils.GetDeviceHandleFromConnectionHandle(resp_V1_0.ConnectionHandle.Value)), resp_V1_0.PeerBDAddr);
                ResponseDataCallback(cb, resp, result, err, valid);
            }, tagData, sync);

            this.QueueRequest(request_V1_0);

            if (sync)
                request_V1_0.WaitForCompletion();
        }

        public override void GetLocalDeviceSecurity<Ttag>(object sender, BelmeRixCmdGetLocalDeviceSecurity info, BelmeRixCommandRequestCallback<BelmeRixEvtGetLocalDeviceSecurityRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // This request constructor takes sender before info, unlike most of the others in this
            // class.
            var request_V1_0 = new BelmeRixGetLocalDeviceSecurityRequest_V1_0<Ttag>(sender, info, this, Channel, (result, err) =>
            {
                if (!result.IsValueValid)
                {
                    Callback(cb, result, err);
                    return;
                }

                var resp_V1_0 = new BelmeRixEvtGetLocalDeviceSecurityRsp_V1_0();
                int offset = 0;
                bool valid = BelmeRixEvtGetLocalDeviceSecurityRsp_V1_0.Create(result.Value.Value.ParamsPayload, ref offset, ref resp_V1_0);

                // The generic response has one more field than the V1_0 reply supplies, and it is
                // filled with BelmeRixByte(0).
                var resp = new BelmeRixEvtGetLocalDeviceSecurityRsp(resp_V1_0.CommandOpCode, resp_V1_0.SecurityLevel, resp_V1_0.Bonding, resp_V1_0.EncryptionKeySize, resp_V1_0.AuthenticationResponse,new BelmeRixByte(0));
                ResponseDataCallback(cb, resp, result, err, valid);
            }, tagData, sync);

            this.QueueRequest(request_V1_0);

            if (sync)
                request_V1_0.WaitForCompletion();
        }

        public override void SetLocalDeviceSecurity<Ttag>(object sender, BelmeRixCmdSetLocalDeviceSecurity info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // The four security settings are copied one by one into the V1_0 command, in the same
            // order as in the generic command.
            var cmdInfo = new BelmeRixCmdSetLocalDeviceSecurity_V1_0(info.SecurityLevel, info.Bonding, info.EncryptionKeySize, info.AuthenticationResponse);

            var request_V1_0 = new BelmeRixSetLocalDeviceSecurityRequest_V1_0<Ttag>(cmdInfo, sender, this, Channel, (result, err) =>
            {
                // No reply payload is parsed, so the raw result and error are handed straight to
                // Callback.
                Callback(cb, result, err);
            }, tagData, sync);

            this.QueueRequest(request_V1_0);

            if (sync)
                request_V1_0.WaitForCompletion();
        }

        public override void GetPeerDeviceSecurity<Ttag>(object sender, BelmeRixCmdGetPeerDeviceSecurity info, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceSecurityRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // The device handle is widened into a BelmeRixWord, as in GetPeerBDAddress.
            var cmdInfo = new BelmeRixCmdGetPeerDeviceSecurity_V1_0(new BelmeRixWord(info.DeviceHandle.Value));
            var request_V1_0 = new BelmeRixGetPeerDeviceSecurityRequest_V1_0<Ttag>(cmdInfo, sender, this, Channel, (result, err) =>
            {
                if (!result.IsValueValid)
                {
                    Callback(cb, result, err);
                    return;
                }

                var resp_V1_0 = new BelmeRixEvtGetPeerDeviceSecurityRsp_V1_0();
                int offset = 0;
                bool valid = BelmeRixEvtGetPeerDeviceSecurityRsp_V1_0.Create(result.Value.Value.ParamsPayload, ref offset, ref resp_V1_0);

                // Here the device handle comes from the reply's ConnectionHandle, not from the
                // command that was sent, and the last generic field is set to 0.
                var resp = new BelmeRixEvtGetPeerDeviceSecurityRsp(resp_V1_0.CommandOpCode,new BelmeRixByte( MelreLinBaseUtils.GetDeviceHandleFromConnectionHandle(resp_V1_0.ConnectionHandle.Value)),resp_V1_0.SecurityLevel, resp_V1_0.Bonding, resp_V1_0.EncryptionKeySize, resp_V1_0.AuthenticationResponse,new BelmeRixByte(0));
                ResponseDataCallback(cb, resp, result, err, valid);
            }, tagData, sync);

            this.QueueRequest(request_V1_0);

            if (sync)
                request_V1_0.WaitForCompletion();
        }

        /// <summary>
        /// This method has no sync parameter, so it never waits and its request is built without a
        /// sync flag.
        /// </summary>
        public override void RegisterForPairingRequestReceivedNotification<Ttag>(object sender, BelmeRixCmdRegisterForPairingRequestNotification info, BelmeRixCommandRequestCallback<BelmeRixEvtPairingRequestReceivedNotificaion, Ttag> cb, Ttag tagData)
        {
            var request_V1_0 = new BelmeRixRegisterForPairingRequestNotificationRequest_V1_0<Ttag>(info, sender, this, Channel, (result, err) =>
            {
                if (!result.IsValueValid)
                {
                    Callback(cb, result, err);
                    return;
                }
                
                var resp_V1_0 = new BelmeRixEvtPairingRequestReceivedNotification_V1_0();
                int offset = 0;
                bool valid = BelmeRixEvtPairingRequestReceivedNotification_V1_0.Create(result.Value.Value.ParamsPayload, ref offset, ref resp_V1_0);

                // Unlike the other replies, ConnectionHandle is passed through unconverted, and
                // the final field is filled with BelmeRixByte(0).
                var resp = new BelmeRixEvtPairingRequestReceivedNotificaion(resp_V1_0.ConnectionHandle, resp_V1_0.SecurityLevel, resp_V1_0.Bonding, resp_V1_0.EncryptionKeySize, resp_V1_0.AuthenticationResponse, new BelmeRixByte(0));
                ResponseDataCallback(cb, resp, result, err, valid);
            }, tagData);

            this.QueueRequest(request_V1_0);
        }

        public override void GetBondedDevicesList<Ttag>(object sender, BelmeRixCmdGetBondedDevicesList info,BelmeRixCommandRequestCallback<BelmeRixEvtGetBondedDevicesListRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            var request_V1_0 = new BelmeRixGetBondedDevicesListRequest_V1_0<Ttag>(sender, info, this, Channel, (result, err) =>
            {
                if (!result.IsValueValid)
                {
                    Callback(cb, result, err);
                    return;
                }

                var resp_V1_0 = new BelmeRixEvtGetBondedDevicesListRsp_V1_0();
                int offset = 0;
                bool valid = BelmeRixEvtGetBondedDevicesListRsp_V1_0.Create(result.Value.Value.ParamsPayload, ref offset, ref resp_V1_0);

                // The V1_0 list entries are copied into a new generic list in the same order as
                // they were received.
                List<BelmeRixEvtGetBondedDevicesListRsp.BelmeRixBondedDeviceInfo> list = new List<BelmeRixEvtGetBondedDevicesListRsp.BelmeRixBondedDeviceInfo>();
                foreach (var t in resp_V1_0.BondedDevicesList)
                {
                    // Only PeerBDAddr is taken from each V1_0 entry; the second field of each
                    // generic entry is always BelmeRixByte(0).
                    list.Add(new BelmeRixEvtGetBondedDevicesListRsp.BelmeRixBondedDeviceInfo(t.PeerBDAddr, new BelmeRixByte(0)));
                }
                var resp = new BelmeRixEvtGetBondedDevicesListRsp(resp_V1_0.CommandOpCode, list);
                ResponseDataCallback(cb, resp, result, err, valid);
            }, tagData, sync);

            this.QueueRequest(request_V1_0);

            if (sync)
                request_V1_0.WaitForCompletion();
        }

        public override void GenerateBdAddr<Ttag>(object sender, BelmeRixCmdGenerateBdAddr info, BelmeRixCommandRequestCallback<BelmeRixEvtGenerateBdAddrRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // Only BdAddrType is carried over into the V1_0 command.
            var cmdInfo = new BelmeRixCmdGenerateBdAddr_V1_0(info.BdAddrType);

            var request_V1_0 = new BelmeRixGenerateBdAddrRequest_V1_0<Ttag>(cmdInfo, sender, this, Channel, (result, err) =>
            {
                if (!result.IsValueValid)
                {
                    Callback(cb, result, err);
                    return;
                }

                // This reply needs no V1_0 type: the payload is parsed straight into the generic
                // BelmeRixEvtGenerateBdAddrRsp and handed on without any mapping.
                var resp = new BelmeRixEvtGenerateBdAddrRsp();
                int offset = 0;
                bool valid = BelmeRixEvtGenerateBdAddrRsp.Create(result.Value.Value.ParamsPayload, ref offset, ref resp);
                ResponseDataCallback(cb, resp, result, err, valid);
            }, tagData, sync);

            this.QueueRequest(request_V1_0);

            if (sync)
                request_V1_0.WaitForCompletion();
        }

        public override void SetOOBData<Ttag>(object sender, BelmeRixCmdSetOOBData info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // OobFlag, OobKey and OobData are copied into the V1_0 command in that order.
            var cmdInfo = new BelmeRixCmdSetOOBData_V1_0(info.OobFlag,info.OobKey,info.OobData);

            var request_V1_0 = new BelmeRixSetOOBDataRequest_V1_0<Ttag>(cmdInfo, sender, this, Channel, (result, err) =>
            {
                // As with SetLocalDeviceSecurity, there is no response payload to parse, so the
                // result and error go straight to Callback.
                Callback(cb, result, err);
            }, tagData, sync);

            this.QueueRequest(request_V1_0);

            if (sync)
                request_V1_0.WaitForCompletion();
        }

        public override void GetPeerDeviceSecurityKeys<Ttag>(object sender, BelmeRixCmdGetPeerDeviceSecurityKeys info, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceSecurityKeysRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // The key flags sent are fixed at 119 whatever the caller asked for, and the device
            // handle is widened into a BelmeRixWord.
            var cmdInfo = new BelmeRixCmdGetPeerDeviceSecurityKeys_V1_0(new BelmeRixWord(info.DeviceHandle.Value), new BelmeRixByte(119));

            var request_V1_0 = new BelmeRixGetPeerDeviceSecurityKeysRequest_V1_0<Ttag>(cmdInfo, sender, this, Channel, (result, err) =>
            {
                if (!result.IsValueValid)
                {
                    Callback(cb, result, err);
                    return;
                }

                var resp_V1_0 = new BelmeRixEvtGetPeerDeviceSecurityKeysRsp_V1_0();
                int offset = 0;
                bool valid = BelmeRixEvtGetPeerDeviceSecurityKeysRsp_V1_0.Create(result.Value.Value.ParamsPayload, ref offset, ref resp_V1_0);

                // KeyFlags is taken from the command that was sent (cmdInfo), not from the reply,
                // so the response always reports the 119 that was requested. The device handle is
                // derived from the reply's ConnectionHandle.
                var resp = new BelmeRixEvtGetPeerDeviceSecurityKeysRsp(resp_V1_0.CommandOpCode,new BelmeRixByte( MelreLinBaseUtils.GetDeviceHandleFromConnectionHandle(resp_V1_0.ConnectionHandle.Value)), cmdInfo.KeyFlags, resp_V1_0.Ltk, resp_V1_0.MId, resp_V1_0.Irk, resp_V1_0.IdAddr, resp_V1_0.Csrk);
                ResponseDataCallback(cb, resp, result, err, valid);
            }, tagData, sync);

            // The lambda above captures cmdInfo, so that object is still read when the reply
            // arrives, after this method may already have returned.
            this.QueueRequest(request_V1_0);

            if (sync)
                request_V1_0.WaitForCompletion();
        }
    }
}
