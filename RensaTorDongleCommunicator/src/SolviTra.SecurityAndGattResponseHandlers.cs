/*
 * Turns command replies from the dongle into typed results for SolviTra's callers, with one small
 * handler class per command, each generic over the caller's tag type Ttag. A handler holds the
 * SolviTra instance in Owner and the caller's callback in cb. Both must be assigned before
 * OnResponse runs, because OnResponse calls through Owner. Handlers for commands that return data
 * check result.IsValueValid, parse ParamsPayload from offset 0 with the response type's static
 * Create, and hand the decoded value and Create's success flag to Owner.ResponseDataCallback. When
 * the result carries no value, they fall back to Owner.Callback with only result and err. Handlers
 * for acknowledgement-only commands skip decoding and forward result and err straight to
 * Owner.Callback, typed as object.
 */
using System;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Common.Hardware.DongleCommunicator.Interfaces;

namespace RensaTor.DongleCommunicator
{
    public partial class SolviTra : ISolviTra, IBelmeRixDongleRequestManager, IBelmeRixDongleResponseManager, IDisposable
    {
        private sealed partial class GetLocalResolvableAddressResponseHandler<Ttag>
        {
            /// <summary>
            /// Decodes the reply to the resolvable-address lookup into BelmeRixEvtGetResolvableAddrRsp
            /// and hands it to cb through the Owner instance.
            /// </summary>
            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                // Read offset into ParamsPayload; it is only assigned on the valid-value path,
                // just before Create is called.
                int index;
                // Starts as the default value because it is passed by ref to Create, and C#
                // requires a ref argument to be definitely assigned before the call; any field
                // Create leaves alone keeps this default.
                BelmeRixEvtGetResolvableAddrRsp response = default(BelmeRixEvtGetResolvableAddrRsp);
                
                // IsValueValid gates the only access to result.Value.Value in this method; when it
                // is false, the payload is not touched at all.
                if (result.IsValueValid)
                { // result is valid
                    // Decoding starts at the first byte of ParamsPayload; passing index by ref
                    // lets Create change it during parsing.
                    index = 0;
                    // Create reports whether the payload decoded and also fills response through
                    // the ref parameter, so one call yields both values the callback needs.
                    bool payloadIsValid = BelmeRixEvtGetResolvableAddrRsp.Create(result.Value.Value.ParamsPayload, ref index, ref response);
                    // response is passed even when payloadIsValid is false. In that case it holds
                    // whatever Create managed to fill in on top of the default value, so the
                    // receiver must look at the flag before using the fields.
                    Owner.ResponseDataCallback<BelmeRixEvtGetResolvableAddrRsp, Ttag>(cb, response, result, err, payloadIsValid);
                    // Returning here stops the valid-value path from falling through to
                    // Owner.Callback below, which would hand the same request to the owner a
                    // second time without the decoded data.
                    return;
                }
                // no result
                Owner.Callback<BelmeRixEvtGetResolvableAddrRsp, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Completes an acknowledgement-only command: the reply is not decoded, so the callback is
        /// typed on object and only receives the outcome. The other pass-through handlers in this
        /// class are built the same way.
        /// </summary>
        private sealed class SetResolvableAddressTimeoutResponseHandler<Ttag>
        {
            /// <summary>
            /// The SolviTra instance whose Callback method finishes the request; if it is still
            /// null when OnResponse runs, the call through it throws a NullReferenceException.
            /// </summary>
            public SolviTra Owner;
            /// <summary>
            /// The caller's completion callback, stored per handler instance and passed unchanged
            /// to Owner.Callback; it shares the Ttag type argument with the result.
            /// </summary>
            public BelmeRixCommandRequestCallback<object, Ttag> cb;

            /// <summary>
            /// Invoked with the finished command's result and error code; any payload in the reply
            /// is not inspected here.
            /// </summary>
            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                // Forwards result and err unchanged; with object as the data type, there is no
                // decoded value to pass.
                Owner.Callback<object, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Same pass-through adapter as SetResolvableAddressTimeoutResponseHandler, for another
        /// acknowledgement-only command. It keeps its own closure fields, so each request holds its
        /// own communicator and callback.
        /// </summary>
        private sealed class AddressResolutionControlResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<object, Ttag> cb;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                // There is no branch on IsValueValid here, so a reply without a value reaches the
                // callback by the same route as one with a value.
                Owner.Callback<object, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Pass-through adapter for an acknowledgement-only command. It does the same as
        /// SetResolvableAddressTimeoutResponseHandler.
        /// </summary>
        private sealed class SetIdentityAddressResponseHandler<Ttag>
        {
            /// <summary>
            /// Owner and cb are plain public fields and the class declares no constructor, so
            /// whoever creates the handler must fill both in before it receives a reply.
            /// </summary>
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<object, Ttag> cb;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                Owner.Callback<object, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Pass-through adapter for an acknowledgement-only command. It does the same as
        /// SetResolvableAddressTimeoutResponseHandler.
        /// </summary>
        private sealed class GenerateLocalP256KeyResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<object, Ttag> cb;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                // Nothing from the reply payload is decoded here, so the callback only learns the
                // command's outcome through result and err.
                Owner.Callback<object, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Pass-through adapter for an acknowledgement-only command. It does the same as
        /// SetResolvableAddressTimeoutResponseHandler.
        /// </summary>
        private sealed class SendSecureConnectionKeyPressResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<object, Ttag> cb;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                Owner.Callback<object, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Decodes the reply carrying generated secure-connection out-of-band data into
        /// BelmeRixEvtGenerateSecuredConnectionOobDataRsp.
        /// </summary>
        private sealed class GenerateSecureConnectionOobDataResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<BelmeRixEvtGenerateSecuredConnectionOobDataRsp, Ttag> cb;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                // Local to each call, so a value left from one reply never carries into the next.
                int index;
                BelmeRixEvtGenerateSecuredConnectionOobDataRsp response = default(BelmeRixEvtGenerateSecuredConnectionOobDataRsp);
                
                if (result.IsValueValid)
                { // result is valid
                    index = 0;
                    // Parsing starts at offset 0. The validity flag is forwarded rather than acted
                    // on, which is the same rule as in GetLocalResolvableAddressResponseHandler.
                    bool payloadIsValid = BelmeRixEvtGenerateSecuredConnectionOobDataRsp.Create(result.Value.Value.ParamsPayload, ref index, ref response);
                    Owner.ResponseDataCallback<BelmeRixEvtGenerateSecuredConnectionOobDataRsp, Ttag>(cb, response, result, err, payloadIsValid);
                    return;
                }
                // no result
                Owner.Callback<BelmeRixEvtGenerateSecuredConnectionOobDataRsp, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Decodes a reply to the discovery of all primary services into
        /// BelmeRixEvtDiscoverAllPrimaryServicesResultProgress, following the same gate, parse and
        /// forward sequence as the other decoding handlers in this class.
        /// </summary>
        private sealed class DiscoverAllPrimaryServicesResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllPrimaryServicesResultProgress, Ttag> cb;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                int index;
                BelmeRixEvtDiscoverAllPrimaryServicesResultProgress response = default(BelmeRixEvtDiscoverAllPrimaryServicesResultProgress);
                
                if (result.IsValueValid)
                { // result is valid
                    index = 0;
                    // Create gets offset 0 on every call, so each reply passed to this handler is
                    // decoded from its own start; index carries nothing between calls.
                    bool payloadIsValid = BelmeRixEvtDiscoverAllPrimaryServicesResultProgress.Create(result.Value.Value.ParamsPayload, ref index, ref response);
                    Owner.ResponseDataCallback<BelmeRixEvtDiscoverAllPrimaryServicesResultProgress, Ttag>(cb, response, result, err, payloadIsValid);
                    return;
                }
                // no result
                Owner.Callback<BelmeRixEvtDiscoverAllPrimaryServicesResultProgress, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Decodes replies to primary service discovery by UUID into
        /// BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress; the control flow matches
        /// DiscoverAllPrimaryServicesResponseHandler, and only the response type differs.
        /// </summary>
        private sealed class DiscoverPrimaryServicesByUUIDResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress, Ttag> cb;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                int index;
                BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress response = default(BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress);
                
                if (result.IsValueValid)
                { // result is valid
                    index = 0;
                    bool payloadIsValid = BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress.Create(result.Value.Value.ParamsPayload, ref index, ref response);
                    // result and err travel with the decoded value, so the receiver still has the
                    // raw reply and the error code when payloadIsValid is false.
                    Owner.ResponseDataCallback<BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress, Ttag>(cb, response, result, err, payloadIsValid);
                    return;
                }
                // no result
                Owner.Callback<BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Decodes the reply to an included-services search into
        /// BelmeRixEvtFindIncludedServicesResultProgress.
        /// </summary>
        private sealed class FindIncludedServicesResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<BelmeRixEvtFindIncludedServicesResultProgress, Ttag> cb;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                int index;
                // A fresh default value is built for each reply, so no fields from an earlier
                // reply can appear in this one.
                BelmeRixEvtFindIncludedServicesResultProgress response = default(BelmeRixEvtFindIncludedServicesResultProgress);
                
                if (result.IsValueValid)
                { // result is valid
                    index = 0;
                    bool payloadIsValid = BelmeRixEvtFindIncludedServicesResultProgress.Create(result.Value.Value.ParamsPayload, ref index, ref response);
                    Owner.ResponseDataCallback<BelmeRixEvtFindIncludedServicesResultProgress, Ttag>(cb, response, result, err, payloadIsValid);
                    return;
                }
                // no result
                Owner.Callback<BelmeRixEvtFindIncludedServicesResultProgress, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Decodes replies to the discovery of all characteristics into
        /// BelmeRixEvtDiscoverAllCharacteristicsResultProgress.
        /// </summary>
        private sealed class DiscoverAllCharacteristicsResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllCharacteristicsResultProgress, Ttag> cb;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                int index;
                BelmeRixEvtDiscoverAllCharacteristicsResultProgress response = default(BelmeRixEvtDiscoverAllCharacteristicsResultProgress);
                
                if (result.IsValueValid)
                { // result is valid
                    index = 0;
                    bool payloadIsValid = BelmeRixEvtDiscoverAllCharacteristicsResultProgress.Create(result.Value.Value.ParamsPayload, ref index, ref response);
                    Owner.ResponseDataCallback<BelmeRixEvtDiscoverAllCharacteristicsResultProgress, Ttag>(cb, response, result, err, payloadIsValid);
                    return;
                }
                // no result
                Owner.Callback<BelmeRixEvtDiscoverAllCharacteristicsResultProgress, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Decodes replies to characteristic discovery by UUID into
        /// BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress.
        /// </summary>
        private sealed class DiscoverCharacteristicsByUUIDResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress, Ttag> cb;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                int index;
                BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress response = default(BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress);
                
                if (result.IsValueValid)
                { // result is valid
                    index = 0;
                    bool payloadIsValid = BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress.Create(result.Value.Value.ParamsPayload, ref index, ref response);
                    Owner.ResponseDataCallback<BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress, Ttag>(cb, response, result, err, payloadIsValid);
                    return;
                }
                // no result
                Owner.Callback<BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Decodes replies to descriptor discovery into
        /// BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress.
        /// </summary>
        private sealed class DiscoverAllCharacteristicDescriptorsResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress, Ttag> cb;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                int index;
                BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress response = default(BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress);
                
                if (result.IsValueValid)
                { // result is valid
                    index = 0;
                    // This handler does no length or content check of its own before Create;
                    // whether the bytes fit the type is judged only by Create's return value.
                    bool payloadIsValid = BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress.Create(result.Value.Value.ParamsPayload, ref index, ref response);
                    Owner.ResponseDataCallback<BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress, Ttag>(cb, response, result, err, payloadIsValid);
                    return;
                }
                // no result
                Owner.Callback<BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Decodes the reply to a characteristic value read into
        /// BelmeRixEvtReadCharacteristicValueRsp.
        /// </summary>
        private sealed class ReadCharacteristicValueResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<BelmeRixEvtReadCharacteristicValueRsp, Ttag> cb;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                int index;
                BelmeRixEvtReadCharacteristicValueRsp response = default(BelmeRixEvtReadCharacteristicValueRsp);
                
                if (result.IsValueValid)
                { // result is valid
                    index = 0;
                    bool payloadIsValid = BelmeRixEvtReadCharacteristicValueRsp.Create(result.Value.Value.ParamsPayload, ref index, ref response);
                    Owner.ResponseDataCallback<BelmeRixEvtReadCharacteristicValueRsp, Ttag>(cb, response, result, err, payloadIsValid);
                    return;
                }
                // no result
                Owner.Callback<BelmeRixEvtReadCharacteristicValueRsp, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Decodes the reply to a read by characteristic UUID into
        /// BelmeRixEvtReadUsingCharacteristicUUIDRsp.
        /// </summary>
        private sealed class ReadUsingCharacteristicUUIDResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<BelmeRixEvtReadUsingCharacteristicUUIDRsp, Ttag> cb;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                int index;
                BelmeRixEvtReadUsingCharacteristicUUIDRsp response = default(BelmeRixEvtReadUsingCharacteristicUUIDRsp);
                
                if (result.IsValueValid)
                { // result is valid
                    index = 0;
                    bool payloadIsValid = BelmeRixEvtReadUsingCharacteristicUUIDRsp.Create(result.Value.Value.ParamsPayload, ref index, ref response);
                    Owner.ResponseDataCallback<BelmeRixEvtReadUsingCharacteristicUUIDRsp, Ttag>(cb, response, result, err, payloadIsValid);
                    return;
                }
                // no result
                Owner.Callback<BelmeRixEvtReadUsingCharacteristicUUIDRsp, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Decodes the reply to a long characteristic read into
        /// BelmeRixEvtReadLongCharacteristicValueRsp; each reply given to OnResponse is parsed on
        /// its own from offset 0.
        /// </summary>
        private sealed class ReadLongCharacteristicValueResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<BelmeRixEvtReadLongCharacteristicValueRsp, Ttag> cb;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                int index;
                BelmeRixEvtReadLongCharacteristicValueRsp response = default(BelmeRixEvtReadLongCharacteristicValueRsp);
                
                if (result.IsValueValid)
                { // result is valid
                    index = 0;
                    bool payloadIsValid = BelmeRixEvtReadLongCharacteristicValueRsp.Create(result.Value.Value.ParamsPayload, ref index, ref response);
                    Owner.ResponseDataCallback<BelmeRixEvtReadLongCharacteristicValueRsp, Ttag>(cb, response, result, err, payloadIsValid);
                    return;
                }
                // no result
                Owner.Callback<BelmeRixEvtReadLongCharacteristicValueRsp, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Decodes the reply to a read of several characteristic values into
        /// BelmeRixEvtReadMultipleCharacteristicsValueRsp.
        /// </summary>
        private sealed class ReadMultipleCharacteristicValuesResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<BelmeRixEvtReadMultipleCharacteristicsValueRsp, Ttag> cb;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                int index;
                BelmeRixEvtReadMultipleCharacteristicsValueRsp response = default(BelmeRixEvtReadMultipleCharacteristicsValueRsp);
                
                if (result.IsValueValid)
                { // result is valid
                    index = 0;
                    bool payloadIsValid = BelmeRixEvtReadMultipleCharacteristicsValueRsp.Create(result.Value.Value.ParamsPayload, ref index, ref response);
                    Owner.ResponseDataCallback<BelmeRixEvtReadMultipleCharacteristicsValueRsp, Ttag>(cb, response, result, err, payloadIsValid);
                    return;
                }
                // no result
                Owner.Callback<BelmeRixEvtReadMultipleCharacteristicsValueRsp, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Pass-through adapter for an acknowledgement-only command. It does the same as
        /// SetResolvableAddressTimeoutResponseHandler.
        /// </summary>
        private sealed class WriteCharacteristicValueWithoutResponseResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<object, Ttag> cb;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                Owner.Callback<object, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Pass-through adapter for an acknowledgement-only command. It does the same as
        /// SetResolvableAddressTimeoutResponseHandler.
        /// </summary>
        private sealed class SignedCharacteristicValueWriteWithoutResponseResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<object, Ttag> cb;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                // Only the outcome in result and err reaches cb; no data is decoded for this
                // command.
                Owner.Callback<object, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Pass-through adapter for an acknowledgement-only command. It does the same as
        /// SetResolvableAddressTimeoutResponseHandler.
        /// </summary>
        private sealed class WriteCharacteristicValueResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<object, Ttag> cb;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                Owner.Callback<object, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Pass-through adapter for an acknowledgement-only command. It does the same as
        /// SetResolvableAddressTimeoutResponseHandler.
        /// </summary>
        private sealed class WriteLongCharacteristicValueResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<object, Ttag> cb;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                Owner.Callback<object, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Pass-through adapter for an acknowledgement-only command. It does the same as
        /// SetResolvableAddressTimeoutResponseHandler.
        /// </summary>
        private sealed class ReliableCharacteristicValueWritesResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<object, Ttag> cb;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                // Same single forwarding call as the other acknowledgement handlers; result is
                // passed on whether or not IsValueValid is true.
                Owner.Callback<object, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Pass-through adapter for an acknowledgement-only command. It does the same as
        /// SetResolvableAddressTimeoutResponseHandler.
        /// </summary>
        private sealed class ExecuteWriteResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<object, Ttag> cb;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                Owner.Callback<object, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Decodes the reply to a descriptor read into BelmeRixEvtReadCharacteristicDescriptorRsp.
        /// </summary>
        private sealed class ReadCharacteristicDescriptorResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<BelmeRixEvtReadCharacteristicDescriptorRsp, Ttag> cb;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                int index;
                BelmeRixEvtReadCharacteristicDescriptorRsp response = default(BelmeRixEvtReadCharacteristicDescriptorRsp);
                
                if (result.IsValueValid)
                { // result is valid
                    index = 0;
                    bool payloadIsValid = BelmeRixEvtReadCharacteristicDescriptorRsp.Create(result.Value.Value.ParamsPayload, ref index, ref response);
                    Owner.ResponseDataCallback<BelmeRixEvtReadCharacteristicDescriptorRsp, Ttag>(cb, response, result, err, payloadIsValid);
                    return;
                }
                // no result
                Owner.Callback<BelmeRixEvtReadCharacteristicDescriptorRsp, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Decodes the reply to a long descriptor read into
        /// BelmeRixEvtReadLongCharacteristicDescriptorRsp.
        /// </summary>
        private sealed class ReadLongCharacteristicDescriptorResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<BelmeRixEvtReadLongCharacteristicDescriptorRsp, Ttag> cb;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                int index;
                BelmeRixEvtReadLongCharacteristicDescriptorRsp response = default(BelmeRixEvtReadLongCharacteristicDescriptorRsp);
                
                if (result.IsValueValid)
                { // result is valid
                    index = 0;
                    bool payloadIsValid = BelmeRixEvtReadLongCharacteristicDescriptorRsp.Create(result.Value.Value.ParamsPayload, ref index, ref response);
                    Owner.ResponseDataCallback<BelmeRixEvtReadLongCharacteristicDescriptorRsp, Ttag>(cb, response, result, err, payloadIsValid);
                    return;
                }
                // no result
                Owner.Callback<BelmeRixEvtReadLongCharacteristicDescriptorRsp, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Pass-through adapter for an acknowledgement-only command. It does the same as
        /// SetResolvableAddressTimeoutResponseHandler.
        /// </summary>
        private sealed class WriteCharacteristicDescriptorResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<object, Ttag> cb;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                // Acknowledgement only: the callback is typed on object, so it gets the status of
                // the descriptor write and no decoded data.
                Owner.Callback<object, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Pass-through adapter for an acknowledgement-only command. It does the same as
        /// SetResolvableAddressTimeoutResponseHandler.
        /// </summary>
        private sealed class WriteLongCharacteristicDescriptorResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<object, Ttag> cb;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                Owner.Callback<object, Ttag>(cb, result, err);
            }
        }
        private sealed partial class ExchangeGattMtuSizeResponseHandler<Ttag>
        {
            /// <summary>
            /// Holds the owning SolviTra instance, as in the other handlers.
            /// </summary>
            public SolviTra Owner;
            /// <summary>
            /// Callback typed for the decoded MTU exchange reply,
            /// BelmeRixEvtExchangeGattMtuSizeRsp, with the caller's tag type Ttag.
            /// </summary>
            public BelmeRixCommandRequestCallback<BelmeRixEvtExchangeGattMtuSizeRsp, Ttag> cb;
        }
    }
}
