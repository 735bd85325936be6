/*
 * Wraps the dongle's device-address commands behind an API that returns at once with an error code
 * and reports each outcome later through one registered callback object. The commands read the
 * local device address, generate an address of a given type, set the local and identity addresses,
 * and fetch the peer or local resolvable address for a peer identity address. Each public method
 * builds its command inside BelmeRixApiUtils.SafeCall, hands it to the base class's Communicator
 * with a completion delegate, and returns SafeCall's CyErr converted to ZalbeVoErr. The completion
 * delegates share only the lock-guarded callback reference, so a callback must be registered
 * before a command completes for that completion to be reported. Dispose clears the reference.
 */
using System;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// Turns each command's completion into one call on the registered CyDeviceAddressMgrCallback.
    /// A completion that arrives while no callback is set is dropped.
    /// </summary>
    internal class BelmeRixDeviceAddressMgr : ZalbeVoBase, IBelmeRixDeviceAddressMgr
    {

        /// <summary>
        /// Private lock object that serialises every read and write of m_cb through the Callback
        /// property.
        /// </summary>
        readonly object m_lock = new object();
        /// <summary>
        /// The registered callback. While it is null, completions are ignored rather than queued.
        /// </summary>
        private CyDeviceAddressMgrCallback m_cb = null;


        /// <summary>
        /// Guarded by m_lock because the property is written from the caller's thread and read from
        /// dongle response callbacks running on another thread. Each read takes the lock
        /// separately, so each handler reads it once into a local and uses that copy.
        /// </summary>
        private CyDeviceAddressMgrCallback Callback
        {
            get
            {
                lock (m_lock)
                {
                    return m_cb;
                }
            }
            set
            {
                lock (m_lock)
                {
                    m_cb = value;
                }
            }
        }

        /// <summary>
        /// The communicator goes to ZalbeVoBase, and every method here reaches it through the
        /// Communicator member.
        /// </summary>
        internal BelmeRixDeviceAddressMgr(ISolviTra communicator)
            : base(communicator)
        {
        }


        /// <summary>
        /// Replaces any earlier registration. Passing null turns off reporting for commands still
        /// in flight as well as later ones, because each completion reads Callback only when it
        /// runs.
        /// </summary>
        public ZalbeVoErr RegisterDeviceAddressMgrCallback(CyDeviceAddressMgrCallback cb)
        {
            CyErr result = BelmeRixApiUtils.SafeCall(new Action(delegate()
            {
                Callback = cb;
            }));

            return BelmeRixApiUtils.ConvertToApiError(result);
        }


        /// <summary>
        /// Sends the address type as a single byte. On an error the callback gets a null address.
        /// On success it gets the address built from the response's LocalBDAddr.
        /// </summary>
        public ZalbeVoErr GetBdAddress(BelmeRixBdAddressType addressType)
        {
            CyErr result = BelmeRixApiUtils.SafeCall(new Action(delegate()
            {
                // Captured by the completion delegate so that the value recorded on one invocation
                // is still there on the invocation that has IsRequestCompleted set.
                BelmeRixEvtGetLocalBDAddrRsp response = null;

                Communicator.GetLocalBDAddress<object>(new BelmeRixCmdGetLocalBDAddr(new BelmeRixByte((byte)addressType)),
                                                       this,
                                                       new BelmeRixCommandRequestCallback<BelmeRixEvtGetLocalBDAddrRsp, object>(delegate(BelmeRixCommandIoResult<BelmeRixEvtGetLocalBDAddrRsp, object> result, CyErr _err)
                                                       {
                                                           // The response is kept only when there is no error
                                                           // and the result holds a valid value. Otherwise it
                                                           // stays null.
                                                           if (_err.IsOK && result.IsValueValid)
                                                           {
                                                               response = result.Value;
                                                           }

                                                           CyDeviceAddressMgrCallback callback = Callback;
                                                           // The delegate can run while the request is not yet
                                                           // complete. Those runs only record the value, and
                                                           // the callback fires once completion is flagged.
                                                           if (result.IsRequestCompleted && (callback != null))
                                                           {
                                                               CyStatus status = BelmeRixApiUtils.GetStatus(_err);

                                                               // A failed request is reported with a null address
                                                               // and the status mapped from _err, and the response
                                                               // is not touched.
                                                               if (_err.IsNotOK)
                                                               {
                                                                   callback.OnGetBdAddress(null, status);
                                                                   return;
                                                               }

                                                               BelmeRixBdAddress address = BelmeRixBdAddress.Create(response.LocalBDAddr);
                                                               callback.OnGetBdAddress(address, status);
                                                           }
                                                       }), null, false);
            }));


            return BelmeRixApiUtils.ConvertToApiError(result);
        }


        /// <summary>
        /// The requested address type and info.IRK both go into the command, and the generated
        /// address comes back through OnBdAddressGenerated.
        /// </summary>
        public ZalbeVoErr GenerateBdAddressOfType(CyGenerateBdAddressInfo info)
        {
            CyErr result = BelmeRixApiUtils.SafeCall(new Action(delegate()
            {
                // Stays null unless a run of the delegate sees no error and a valid value. It is
                // then the address built from GeneratedBdAddr.
                BelmeRixBdAddress generatedAddress = null;

                BelmeRixCmdGenerateBdAddr cmd = new BelmeRixCmdGenerateBdAddr(new BelmeRixByte((byte)info.AddressType), new BelmeRixData<byte>(info.IRK));

                Communicator.GenerateBdAddr<object>(this,
                                                    cmd,
                                                    new BelmeRixCommandRequestCallback<BelmeRixEvtGenerateBdAddrRsp, object>(delegate(BelmeRixCommandIoResult<BelmeRixEvtGenerateBdAddrRsp, object> result, CyErr _err)
                                                    {
                                                        // Same capture rule as GetBdAddress: the value is
                                                        // only taken when _err is OK and the value is valid.
                                                        if (_err.IsOK && result.IsValueValid)
                                                        {
                                                            generatedAddress = BelmeRixBdAddress.Create(result.Value.GeneratedBdAddr);
                                                        }

                                                        CyDeviceAddressMgrCallback callback = Callback;
                                                        if (result.IsRequestCompleted && (callback != null))
                                                        {
                                                            CyStatus status = BelmeRixApiUtils.GetStatus(_err);

                                                            // On failure the callback receives a null result
                                                            // object, not a result wrapping a null address.
                                                            if (_err.IsNotOK)
                                                            {
                                                                callback.OnBdAddressGenerated(null, status);
                                                                return;
                                                            }

                                                            // Pairs the generated address with info.AddressType
                                                            // from the request, because the response's address
                                                            // type is not read here.
                                                            callback.OnBdAddressGenerated(new CyGenerateBdAddressResult(generatedAddress, info.AddressType), status);
                                                        }
                                                    }), null, false
                                                    );
            }));

            return BelmeRixApiUtils.ConvertToApiError(result);
        }




        /// <summary>
        /// A null or unusable address is expected to fail inside SafeCall, before any command is
        /// sent, and shows up only in the returned ZalbeVoErr. In that case no callback fires.
        /// </summary>
        public ZalbeVoErr SetBdAddress(BelmeRixBdAddress address)
        {
            CyErr result = BelmeRixApiUtils.SafeCall(new Action(delegate()
            {
                BelmeRixApiUtils.TouchInstance(address);

                // The command carries the address converted by ConvertFromBdAddress, and the
                // callback later receives only a status, because the response type is object.
                BelmeRixCmdSetLocalBDAddr cmd = new BelmeRixCmdSetLocalBDAddr(BelmeRixApiUtils.ConvertFromBdAddress(address));
                Communicator.SetLocalBDAddress<object>(this,
                                                       cmd,
                                                       new BelmeRixCommandRequestCallback<object, object>(delegate(BelmeRixCommandIoResult<object, object> result, CyErr _err)
                                                       {
                                                           // Read once into a local so that the null check and
                                                           // the call use the same reference even if another
                                                           // thread re-registers in between.
                                                           CyDeviceAddressMgrCallback callback = Callback;
                                                           if (result.IsRequestCompleted && (callback != null))
                                                           {
                                                               CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                                                               callback.OnSetBdAddress(status);
                                                           }
                                                       }), null, false);
            }));
            return BelmeRixApiUtils.ConvertToApiError(result);
        }




        /// <summary>
        /// Follows the same flow as SetBdAddress, but uses the identity-address command and reports
        /// through OnSetIdAddress with status only.
        /// </summary>
        public ZalbeVoErr SetIdAddress(BelmeRixBdAddress address)
        {
            CyErr result = BelmeRixApiUtils.SafeCall(new Action(delegate()
            {
                // TouchInstance runs before the command is built, so a null address makes SafeCall
                // fail without anything being sent.
                BelmeRixApiUtils.TouchInstance(address);

                BelmeRixCmdSetIdentitiyAddress cmd = new BelmeRixCmdSetIdentitiyAddress(BelmeRixApiUtils.ConvertFromBdAddress(address));

                Communicator.SetIdentityAddress<object>(this,
                                                        cmd,
                                                        new BelmeRixCommandRequestCallback<object, object>(delegate(BelmeRixCommandIoResult<object, object> result, CyErr _err)
                                                        {
                                                            CyDeviceAddressMgrCallback callback = Callback;
                                                            if (result.IsRequestCompleted && (callback != null))
                                                            {
                                                                CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                                                                callback.OnSetIdAddress(status);
                                                            }
                                                        }), null, false);
            }));
            return BelmeRixApiUtils.ConvertToApiError(result);
        }




        /// <summary>
        /// Asks the dongle for the resolvable address it holds for a peer, keyed by that peer's
        /// identity address.
        /// </summary>
        public ZalbeVoErr GetPeerResolvableAddress(BelmeRixBdAddress peerIdAddr)
        {
            CyErr result = BelmeRixApiUtils.SafeCall(new Action(delegate()
            {
                BelmeRixApiUtils.TouchInstance(peerIdAddr);

                // The result object is built inside the completion delegate and read when the
                // request is complete.
                CyResolvableAddressResult peerAddr = null;

                BelmeRixCmdGetPeerResolvableAddress cmd = new BelmeRixCmdGetPeerResolvableAddress(BelmeRixApiUtils.ConvertFromBdAddress(peerIdAddr));

                Communicator.GetPeerResolvableAddress<object>(this,
                                                              cmd,
                                                              new BelmeRixCommandRequestCallback<BelmeRixEvtGetResolvableAddrRsp, object>(delegate(BelmeRixCommandIoResult<BelmeRixEvtGetResolvableAddrRsp, object> result, CyErr _err)
                                                              {
                                                                  if (_err.IsOK && result.IsValueValid)
                                                                  {
                                                                      // The result pairs the caller's peerIdAddr with the
                                                                      // returned ResolvableAddr, so the callback can match
                                                                      // the answer to its request without tracking it
                                                                      // separately.
                                                                      peerAddr = new CyResolvableAddressResult(peerIdAddr, BelmeRixBdAddress.Create(result.Value.ResolvableAddr));
                                                                  }

                                                                  CyDeviceAddressMgrCallback callback = Callback;
                                                                  if (result.IsRequestCompleted && (callback != null))
                                                                  {
                                                                      CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                                                                      // Errors are reported with a null result and the
                                                                      // mapped status. On success peerAddr is passed even
                                                                      // though it was set only when the value was valid.
                                                                      if (_err.IsNotOK)
                                                                      {
                                                                          callback.OnGetPeerResolvableAddress(null, status);
                                                                          return;
                                                                      }

                                                                      callback.OnGetPeerResolvableAddress(peerAddr, status);
                                                                  }
                                                              }), null, false);
            }));
            return BelmeRixApiUtils.ConvertToApiError(result);
        }



        /// <summary>
        /// Despite the local resolvable address being requested, the key is still a peer identity
        /// address. It is converted and sent in the same way as in GetPeerResolvableAddress.
        /// </summary>
        public ZalbeVoErr GetLocalResolvableAddress(BelmeRixBdAddress peerIdAddr)
        {
            CyErr result = BelmeRixApiUtils.SafeCall(new Action(delegate()
            {
                BelmeRixApiUtils.TouchInstance(peerIdAddr);

                CyResolvableAddressResult localAddr = null;

                BelmeRixCmdGetLocalResolvableAddress cmd = new BelmeRixCmdGetLocalResolvableAddress(BelmeRixApiUtils.ConvertFromBdAddress(peerIdAddr));

                Communicator.GetLocalResolvableAddress<object>(this,
                                                               cmd,
                                                               new BelmeRixCommandRequestCallback<BelmeRixEvtGetResolvableAddrRsp, object>(delegate(BelmeRixCommandIoResult<BelmeRixEvtGetResolvableAddrRsp, object> result, CyErr _err)
                                                               {
                                                                   if (_err.IsOK && result.IsValueValid)
                                                                   {
                                                                       // Pairs the caller's peer identity address with the
                                                                       // local resolvable address that the dongle returned.
                                                                       localAddr = new CyResolvableAddressResult(peerIdAddr, BelmeRixBdAddress.Create(result.Value.ResolvableAddr));
                                                                   }

                                                                   CyDeviceAddressMgrCallback callback = Callback;
                                                                   if (result.IsRequestCompleted && (callback != null))
                                                                   {
                                                                       CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                                                                       // Mirrors the peer variant: a failure gives a null
                                                                       // result, and success delivers localAddr with its
                                                                       // status.
                                                                       if (_err.IsNotOK)
                                                                       {
                                                                           callback.OnGetLocalResolvableAddress(null, status);
                                                                           return;
                                                                       }

                                                                       callback.OnGetLocalResolvableAddress(localAddr, status);
                                                                   }
                                                               }), null, false);
            }));
            return BelmeRixApiUtils.ConvertToApiError(result);
        }





        /// <summary>
        /// The callback reference is cleared only on an explicit Dispose. Any command that
        /// completes afterwards finds no callback and reports nothing. The base disposal runs
        /// afterwards in both paths.
        /// </summary>
        protected override void Dispose(bool wasUser)
        {
            if (wasUser)
            { //wasUser determines if user called this Dispose method or Finalize
				Callback = null;
			}
            base.Dispose(wasUser);
        }

    }
}
