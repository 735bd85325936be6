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
            /// and hands it to cb through the aah instance.
            /// </summary>
            public void aai(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                int index;
                // The struct starts as default so it is definitely assigned before it is passed by
                // ref to Create.
                BelmeRixEvtGetResolvableAddrRsp event_1 = default(BelmeRixEvtGetResolvableAddrRsp);
                
                // Value is only read after IsValueValid is true. When there is no reply, the typed
                // callback still fires, through the plain Callback with the error, so the caller
                // is always answered on either path.
                if (result.IsValueValid)
                { // result is valid
                    index = 0;
                    // Create always starts reading at offset 0 of ParamsPayload, so index is reset
                    // here and not carried over from an earlier parse. Its bool result is not
                    // checked here; it goes on to ResponseDataCallback, which decides how to
                    // report a payload that did not decode.
                    bool payloadIsValid = BelmeRixEvtGetResolvableAddrRsp.Create(result.Value.Value.ParamsPayload, ref index, ref event_1);
                    // event_1 is passed even when payloadIsValid is false. In that case it holds
                    // whatever Create managed to fill in on top of the default value, so the
                    // receiver must look at the flag before using the fields.
                    aah.ResponseDataCallback<BelmeRixEvtGetResolvableAddrRsp, Ttag>(cb, event_1, result, err, payloadIsValid);
                    return;
                }
                // no result
                aah.Callback<BelmeRixEvtGetResolvableAddrRsp, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Adapter for a command whose reply carries no typed data. The raw result and error go to
        /// cb unchanged, with object as the result type.
        /// </summary>
        private sealed class SetResolvableAddressTimeoutResponseHandler<Ttag>
        {
            public SolviTra aaj;
            public BelmeRixCommandRequestCallback<object, Ttag> cb;

            /// <summary>
            /// No payload is parsed here. A valid reply and a failed one take the same path, and
            /// Callback is left to tell them apart.
            /// </summary>
            public void aak(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                aaj.Callback<object, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Same pass-through adapter as SetResolvableAddressTimeoutResponseHandler, for another
        /// acknowledgement-only command. It keeps its own closure fields, so each request holds its
        /// own communicator and callback.
        /// </summary>
        private sealed class AddressResolutionControlResponseHandler<Ttag>
        {
            public SolviTra aal;
            public BelmeRixCommandRequestCallback<object, Ttag> cb;

            public void aam(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                aal.Callback<object, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Pass-through adapter for an acknowledgement-only command. It does the same as
        /// SetResolvableAddressTimeoutResponseHandler.
        /// </summary>
        private sealed class SetIdentityAddressResponseHandler<Ttag>
        {
            public SolviTra aan;
            public BelmeRixCommandRequestCallback<object, Ttag> cb;

            public void aao(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                aan.Callback<object, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Pass-through adapter for an acknowledgement-only command. It does the same as
        /// SetResolvableAddressTimeoutResponseHandler.
        /// </summary>
        private sealed class GenerateLocalP256KeyResponseHandler<Ttag>
        {
            public SolviTra aap;
            public BelmeRixCommandRequestCallback<object, Ttag> cb;

            public void aaq(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                aap.Callback<object, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Pass-through adapter for an acknowledgement-only command. It does the same as
        /// SetResolvableAddressTimeoutResponseHandler.
        /// </summary>
        private sealed class SendSecureConnectionKeyPressResponseHandler<Ttag>
        {
            public SolviTra aar;
            public BelmeRixCommandRequestCallback<object, Ttag> cb;

            public void aas(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                aar.Callback<object, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Decodes the reply carrying generated secure-connection out-of-band data into
        /// BelmeRixEvtGenerateSecuredConnectionOobDataRsp.
        /// </summary>
        private sealed class GenerateSecureConnectionOobDataResponseHandler<Ttag>
        {
            public SolviTra aat;
            public BelmeRixCommandRequestCallback<BelmeRixEvtGenerateSecuredConnectionOobDataRsp, Ttag> cb;

            public void aau(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                int index;
                BelmeRixEvtGenerateSecuredConnectionOobDataRsp event_2 = default(BelmeRixEvtGenerateSecuredConnectionOobDataRsp);
                
                if (result.IsValueValid)
                { // result is valid
                    index = 0;
                    // Parsing starts at offset 0. The validity flag is forwarded rather than acted
                    // on, which is the same rule as in aai.
                    bool payloadIsValid = BelmeRixEvtGenerateSecuredConnectionOobDataRsp.Create(result.Value.Value.ParamsPayload, ref index, ref event_2);
                    aat.ResponseDataCallback<BelmeRixEvtGenerateSecuredConnectionOobDataRsp, Ttag>(cb, event_2, result, err, payloadIsValid);
                    return;
                }
                // no result
                aat.Callback<BelmeRixEvtGenerateSecuredConnectionOobDataRsp, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Decodes one progress reply of discovering all primary services. Each reply is decoded on
        /// its own, so no state is kept between calls.
        /// </summary>
        private sealed class DiscoverAllPrimaryServicesResponseHandler<Ttag>
        {
            public SolviTra aav;
            public BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllPrimaryServicesResultProgress, Ttag> cb;

            public void aaw(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                int index;
                BelmeRixEvtDiscoverAllPrimaryServicesResultProgress event_3 = default(BelmeRixEvtDiscoverAllPrimaryServicesResultProgress);
                
                if (result.IsValueValid)
                { // result is valid
                    index = 0;
                    // The decode starts again from offset 0 for every progress reply, since each
                    // reply is a separate payload.
                    bool payloadIsValid = BelmeRixEvtDiscoverAllPrimaryServicesResultProgress.Create(result.Value.Value.ParamsPayload, ref index, ref event_3);
                    aav.ResponseDataCallback<BelmeRixEvtDiscoverAllPrimaryServicesResultProgress, Ttag>(cb, event_3, result, err, payloadIsValid);
                    return;
                }
                // no result
                aav.Callback<BelmeRixEvtDiscoverAllPrimaryServicesResultProgress, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Decodes a progress reply of primary-service discovery filtered by UUID.
        /// </summary>
        private sealed class DiscoverPrimaryServicesByUUIDResponseHandler<Ttag>
        {
            public SolviTra aax;
            public BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress, Ttag> cb;

            public void aay(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                int index;
                BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress event_4 = default(BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress);
                
                if (result.IsValueValid)
                { // result is valid
                    index = 0;
                    bool payloadIsValid = BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress.Create(result.Value.Value.ParamsPayload, ref index, ref event_4);
                    aax.ResponseDataCallback<BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress, Ttag>(cb, event_4, result, err, payloadIsValid);
                    return;
                }
                // no result
                aax.Callback<BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Decodes a progress reply of included-service discovery.
        /// </summary>
        private sealed class FindIncludedServicesResponseHandler<Ttag>
        {
            public SolviTra aaz;
            public BelmeRixCommandRequestCallback<BelmeRixEvtFindIncludedServicesResultProgress, Ttag> cb;

            public void aba(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                int index;
                BelmeRixEvtFindIncludedServicesResultProgress event_5 = default(BelmeRixEvtFindIncludedServicesResultProgress);
                
                if (result.IsValueValid)
                { // result is valid
                    index = 0;
                    bool payloadIsValid = BelmeRixEvtFindIncludedServicesResultProgress.Create(result.Value.Value.ParamsPayload, ref index, ref event_5);
                    aaz.ResponseDataCallback<BelmeRixEvtFindIncludedServicesResultProgress, Ttag>(cb, event_5, result, err, payloadIsValid);
                    return;
                }
                // no result
                aaz.Callback<BelmeRixEvtFindIncludedServicesResultProgress, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Decodes a progress reply of discovering all characteristics.
        /// </summary>
        private sealed class DiscoverAllCharacteristicsResponseHandler<Ttag>
        {
            public SolviTra abb;
            public BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllCharacteristicsResultProgress, Ttag> cb;

            public void abc(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                int index;
                BelmeRixEvtDiscoverAllCharacteristicsResultProgress event_6 = default(BelmeRixEvtDiscoverAllCharacteristicsResultProgress);
                
                if (result.IsValueValid)
                { // result is valid
                    index = 0;
                    bool payloadIsValid = BelmeRixEvtDiscoverAllCharacteristicsResultProgress.Create(result.Value.Value.ParamsPayload, ref index, ref event_6);
                    abb.ResponseDataCallback<BelmeRixEvtDiscoverAllCharacteristicsResultProgress, Ttag>(cb, event_6, result, err, payloadIsValid);
                    return;
                }
                // no result
                abb.Callback<BelmeRixEvtDiscoverAllCharacteristicsResultProgress, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Decodes a progress reply of characteristic discovery filtered by UUID.
        /// </summary>
        private sealed class DiscoverCharacteristicsByUUIDResponseHandler<Ttag>
        {
            public SolviTra abd;
            public BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress, Ttag> cb;

            public void abe(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                int index;
                BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress event_7 = default(BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress);
                
                if (result.IsValueValid)
                { // result is valid
                    index = 0;
                    bool payloadIsValid = BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress.Create(result.Value.Value.ParamsPayload, ref index, ref event_7);
                    abd.ResponseDataCallback<BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress, Ttag>(cb, event_7, result, err, payloadIsValid);
                    return;
                }
                // no result
                abd.Callback<BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Decodes a progress reply of characteristic-descriptor discovery.
        /// </summary>
        private sealed class DiscoverAllCharacteristicDescriptorsResponseHandler<Ttag>
        {
            public SolviTra abf;
            public BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress, Ttag> cb;

            public void abg(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                int index;
                BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress event_8 = default(BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress);
                
                if (result.IsValueValid)
                { // result is valid
                    index = 0;
                    bool payloadIsValid = BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress.Create(result.Value.Value.ParamsPayload, ref index, ref event_8);
                    abf.ResponseDataCallback<BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress, Ttag>(cb, event_8, result, err, payloadIsValid);
                    return;
                }
                // no result
                abf.Callback<BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Decodes the reply to a characteristic value read into
        /// BelmeRixEvtReadCharacteristicValueRsp.
        /// </summary>
        private sealed class ReadCharacteristicValueResponseHandler<Ttag>
        {
            public SolviTra abh;
            public BelmeRixCommandRequestCallback<BelmeRixEvtReadCharacteristicValueRsp, Ttag> cb;

            public void abi(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                int index;
                BelmeRixEvtReadCharacteristicValueRsp event_9 = default(BelmeRixEvtReadCharacteristicValueRsp);
                
                if (result.IsValueValid)
                { // result is valid
                    index = 0;
                    // The value bytes come only from ParamsPayload. If that payload is shorter
                    // than Create expects, the result is a false flag passed to
                    // ResponseDataCallback, not an early return here.
                    bool payloadIsValid = BelmeRixEvtReadCharacteristicValueRsp.Create(result.Value.Value.ParamsPayload, ref index, ref event_9);
                    abh.ResponseDataCallback<BelmeRixEvtReadCharacteristicValueRsp, Ttag>(cb, event_9, result, err, payloadIsValid);
                    return;
                }
                // no result
                abh.Callback<BelmeRixEvtReadCharacteristicValueRsp, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Decodes the reply to a read by characteristic UUID.
        /// </summary>
        private sealed class ReadUsingCharacteristicUUIDResponseHandler<Ttag>
        {
            public SolviTra abj;
            public BelmeRixCommandRequestCallback<BelmeRixEvtReadUsingCharacteristicUUIDRsp, Ttag> cb;

            public void abk(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                int index;
                BelmeRixEvtReadUsingCharacteristicUUIDRsp event_10 = default(BelmeRixEvtReadUsingCharacteristicUUIDRsp);
                
                if (result.IsValueValid)
                { // result is valid
                    index = 0;
                    bool payloadIsValid = BelmeRixEvtReadUsingCharacteristicUUIDRsp.Create(result.Value.Value.ParamsPayload, ref index, ref event_10);
                    abj.ResponseDataCallback<BelmeRixEvtReadUsingCharacteristicUUIDRsp, Ttag>(cb, event_10, result, err, payloadIsValid);
                    return;
                }
                // no result
                abj.Callback<BelmeRixEvtReadUsingCharacteristicUUIDRsp, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Decodes the reply to a long characteristic value read.
        /// </summary>
        private sealed class ReadLongCharacteristicValueResponseHandler<Ttag>
        {
            public SolviTra abl;
            public BelmeRixCommandRequestCallback<BelmeRixEvtReadLongCharacteristicValueRsp, Ttag> cb;

            public void abm(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                int index;
                BelmeRixEvtReadLongCharacteristicValueRsp event_11 = default(BelmeRixEvtReadLongCharacteristicValueRsp);
                
                if (result.IsValueValid)
                { // result is valid
                    index = 0;
                    bool payloadIsValid = BelmeRixEvtReadLongCharacteristicValueRsp.Create(result.Value.Value.ParamsPayload, ref index, ref event_11);
                    abl.ResponseDataCallback<BelmeRixEvtReadLongCharacteristicValueRsp, Ttag>(cb, event_11, result, err, payloadIsValid);
                    return;
                }
                // no result
                abl.Callback<BelmeRixEvtReadLongCharacteristicValueRsp, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Decodes the reply to a read of several characteristic values at once.
        /// </summary>
        private sealed class ReadMultipleCharacteristicValuesResponseHandler<Ttag>
        {
            public SolviTra abn;
            public BelmeRixCommandRequestCallback<BelmeRixEvtReadMultipleCharacteristicsValueRsp, Ttag> cb;

            public void abo(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                int index;
                BelmeRixEvtReadMultipleCharacteristicsValueRsp event_12 = default(BelmeRixEvtReadMultipleCharacteristicsValueRsp);
                
                if (result.IsValueValid)
                { // result is valid
                    index = 0;
                    bool payloadIsValid = BelmeRixEvtReadMultipleCharacteristicsValueRsp.Create(result.Value.Value.ParamsPayload, ref index, ref event_12);
                    abn.ResponseDataCallback<BelmeRixEvtReadMultipleCharacteristicsValueRsp, Ttag>(cb, event_12, result, err, payloadIsValid);
                    return;
                }
                // no result
                abn.Callback<BelmeRixEvtReadMultipleCharacteristicsValueRsp, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Pass-through adapter for an acknowledgement-only command. It does the same as
        /// SetResolvableAddressTimeoutResponseHandler.
        /// </summary>
        private sealed class WriteCharacteristicValueWithoutResponseResponseHandler<Ttag>
        {
            public SolviTra abp;
            public BelmeRixCommandRequestCallback<object, Ttag> cb;

            public void abq(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                abp.Callback<object, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Pass-through adapter for an acknowledgement-only command. It does the same as
        /// SetResolvableAddressTimeoutResponseHandler.
        /// </summary>
        private sealed class SignedCharacteristicValueWriteWithoutResponseResponseHandler<Ttag>
        {
            public SolviTra abr;
            public BelmeRixCommandRequestCallback<object, Ttag> cb;

            public void abs(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                abr.Callback<object, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Pass-through adapter for an acknowledgement-only command. It does the same as
        /// SetResolvableAddressTimeoutResponseHandler.
        /// </summary>
        private sealed class WriteCharacteristicValueResponseHandler<Ttag>
        {
            public SolviTra abt;
            public BelmeRixCommandRequestCallback<object, Ttag> cb;

            public void abu(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                abt.Callback<object, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Pass-through adapter for an acknowledgement-only command. It does the same as
        /// SetResolvableAddressTimeoutResponseHandler.
        /// </summary>
        private sealed class WriteLongCharacteristicValueResponseHandler<Ttag>
        {
            public SolviTra abv;
            public BelmeRixCommandRequestCallback<object, Ttag> cb;

            public void abw(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                abv.Callback<object, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Pass-through adapter for an acknowledgement-only command. It does the same as
        /// SetResolvableAddressTimeoutResponseHandler.
        /// </summary>
        private sealed class ReliableCharacteristicValueWritesResponseHandler<Ttag>
        {
            public SolviTra abx;
            public BelmeRixCommandRequestCallback<object, Ttag> cb;

            public void aby(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                abx.Callback<object, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Pass-through adapter for an acknowledgement-only command. It does the same as
        /// SetResolvableAddressTimeoutResponseHandler.
        /// </summary>
        private sealed class ExecuteWriteResponseHandler<Ttag>
        {
            public SolviTra abz;
            public BelmeRixCommandRequestCallback<object, Ttag> cb;

            public void aca(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                abz.Callback<object, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Decodes the reply to a characteristic descriptor read.
        /// </summary>
        private sealed class ReadCharacteristicDescriptorResponseHandler<Ttag>
        {
            public SolviTra acb;
            public BelmeRixCommandRequestCallback<BelmeRixEvtReadCharacteristicDescriptorRsp, Ttag> cb;

            public void acc(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                int index;
                BelmeRixEvtReadCharacteristicDescriptorRsp event_13 = default(BelmeRixEvtReadCharacteristicDescriptorRsp);
                
                if (result.IsValueValid)
                { // result is valid
                    index = 0;
                    // The payload is parsed from offset 0, and the validity flag is forwarded to
                    // ResponseDataCallback as in the other decoding adapters.
                    bool payloadIsValid = BelmeRixEvtReadCharacteristicDescriptorRsp.Create(result.Value.Value.ParamsPayload, ref index, ref event_13);
                    acb.ResponseDataCallback<BelmeRixEvtReadCharacteristicDescriptorRsp, Ttag>(cb, event_13, result, err, payloadIsValid);
                    return;
                }
                // no result
                acb.Callback<BelmeRixEvtReadCharacteristicDescriptorRsp, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Decodes the reply to a long characteristic descriptor read.
        /// </summary>
        private sealed class ReadLongCharacteristicDescriptorResponseHandler<Ttag>
        {
            public SolviTra acd;
            public BelmeRixCommandRequestCallback<BelmeRixEvtReadLongCharacteristicDescriptorRsp, Ttag> cb;

            public void ace(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                int index;
                BelmeRixEvtReadLongCharacteristicDescriptorRsp event_14 = default(BelmeRixEvtReadLongCharacteristicDescriptorRsp);
                
                if (result.IsValueValid)
                { // result is valid
                    index = 0;
                    bool payloadIsValid = BelmeRixEvtReadLongCharacteristicDescriptorRsp.Create(result.Value.Value.ParamsPayload, ref index, ref event_14);
                    acd.ResponseDataCallback<BelmeRixEvtReadLongCharacteristicDescriptorRsp, Ttag>(cb, event_14, result, err, payloadIsValid);
                    return;
                }
                // no result
                acd.Callback<BelmeRixEvtReadLongCharacteristicDescriptorRsp, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Pass-through adapter for an acknowledgement-only command. It does the same as
        /// SetResolvableAddressTimeoutResponseHandler.
        /// </summary>
        private sealed class WriteCharacteristicDescriptorResponseHandler<Ttag>
        {
            public SolviTra acf;
            public BelmeRixCommandRequestCallback<object, Ttag> cb;

            public void acg(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                acf.Callback<object, Ttag>(cb, result, err);
            }
        }
        /// <summary>
        /// Pass-through adapter for an acknowledgement-only command. It does the same as
        /// SetResolvableAddressTimeoutResponseHandler.
        /// </summary>
        private sealed class WriteLongCharacteristicDescriptorResponseHandler<Ttag>
        {
            public SolviTra ach;
            public BelmeRixCommandRequestCallback<object, Ttag> cb;

            public void aci(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                ach.Callback<object, Ttag>(cb, result, err);
            }
        }
        private sealed partial class ExchangeGattMtuSizeResponseHandler<Ttag>
        {
            /// <summary>
            /// The communicator that will route the typed MTU exchange reply to cb. Both fields
            /// must be set before the handler runs.
            /// </summary>
            public SolviTra acj;
            public BelmeRixCommandRequestCallback<BelmeRixEvtExchangeGattMtuSizeRsp, Ttag> cb;
        }
    }
}
