/*
 * Forwards whitelist, bonded-list and resolving-list requests from the host to the dongle, and
 * routes each reply to the host's registered CyDeviceListCallback. Every public method wraps its
 * work in BelmeRixApiUtils.SafeCall, builds one command object, hands it to the matching
 * Communicator method along with a response delegate, and converts the synchronous CyErr into a
 * ZalbeVoErr. Results reach the host only through those response delegates. Query requests collect
 * items from valid responses into a list owned by that one request and report it when the request
 * completes; add, remove and clear requests forward only a status. The only shared state is the
 * locked callback reference, which RegisterDeviceListCallback sets and explicit Dispose clears. A
 * callback registered any time before a request completes receives that request's result.
 */
using System;
using System.Collections.Generic;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// Manages the dongle's whitelist, bonded-device list and resolving list. It uses the same
    /// request/callback pattern as the address manager: each method returns whether queuing
    /// succeeded, and results arrive on CyDeviceListCallback.
    /// </summary>
    class BelmeRixDeviceList : ZalbeVoBase, IBelmeRixDeviceList
    {
        /// <summary>
        /// Taken only inside the Callback property, so the lock is held just for the read or write
        /// of the reference and never while a host callback method runs.
        /// </summary>
        readonly object m_lock = new object();
        /// <summary>
        /// Null means no host listener is registered; every response handler checks for null and
        /// discards its result in that case.
        /// </summary>
        private CyDeviceListCallback m_cb = null;

        /// <summary>
        /// Locked because it is read from response threads while the host may replace it at any
        /// time.
        /// </summary>
        private CyDeviceListCallback Callback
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
        /// Issues no commands to the dongle; it only hands the communicator to ZalbeVoBase and
        /// starts with no callback registered.
        /// </summary>
        public BelmeRixDeviceList(ISolviTra communicator) : base(communicator)
        {
            this.Callback = null;
        }

        /// <summary>
        /// Replaces any earlier registration, so only the latest callback receives results. Passing
        /// null unregisters, and requests that complete afterwards are dropped. The returned error
        /// reflects only whether the assignment threw, not anything about the dongle.
        /// </summary>
        public ZalbeVoErr RegisterDeviceListCallback(CyDeviceListCallback cb)
        {
            CyErr result = BelmeRixApiUtils.SafeCall(new Action(delegate()
            {
                Callback = cb;
            }));

            return BelmeRixApiUtils.ConvertToApiError(result);
        }


        /// <summary>
        /// The device reported on success is built from the caller's address, not from anything the
        /// dongle echoes back.
        /// </summary>
        public ZalbeVoErr AddDeviceToWhitelist(BelmeRixBdAddress address)
        {
            CyErr result = BelmeRixApiUtils.SafeCall(new Action(delegate()
            {
                // Checks the address before the command is built, so a bad address fails the
                // synchronous call and no command is queued.
                BelmeRixApiUtils.TouchInstance(address);

                // The address is converted into the command's form, while the original address
                // object stays captured by the handler below and is used for the reported entry.
                BelmeRixCmdAddDeviceToWhiteList cmd = new BelmeRixCmdAddDeviceToWhiteList(BelmeRixApiUtils.ConvertFromBdAddress(address));

                Communicator.AddDeviceToWhiteList<object>(this, cmd,
                                                          new BelmeRixCommandRequestCallback<object, object>(delegate(BelmeRixCommandIoResult<object, object> result, CyErr _err)
                                                          {
                                                              // Intermediate invocations of the handler are
                                                              // ignored; only the completing one reaches the host,
                                                              // and a completed request with no registered
                                                              // callback is discarded.
                                                              if (result.IsRequestCompleted && (Callback != null))
                                                              {
                                                                  CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                                                                  // On failure the host receives a null device
                                                                  // together with the status, so it must check the
                                                                  // status before using the device argument.
                                                                  if (_err.IsNotOK)
                                                                  {
                                                                      Callback.OnAddDeviceToWhitelist(null, status);
                                                                      return;
                                                                  }

                                                                  // Created only after the dongle confirms success, so
                                                                  // the host never receives a whitelist entry that was
                                                                  // rejected.
                                                                  Callback.OnAddDeviceToWhitelist(new CyWhitelistDevice(address), status);
                                                              }
                                                          }), null, false);
            }));
            // Reports only whether the command could be built and queued; whether the dongle
            // accepted the address arrives later through OnAddDeviceToWhitelist.
            return BelmeRixApiUtils.ConvertToApiError(result);
        }


        /// <summary>
        /// Only device.DeviceAddress is sent. A null device fails inside SafeCall and is reported
        /// through the return value, with no callback.
        /// </summary>
        public ZalbeVoErr RemoveDeviceFromWhitelist(CyWhitelistDevice device)
        {
            CyErr result = BelmeRixApiUtils.SafeCall(new Action(delegate()
            {
                BelmeRixCmdRemoveDeviceFromWhiteList cmd = new BelmeRixCmdRemoveDeviceFromWhiteList(BelmeRixApiUtils.ConvertFromBdAddress(device.DeviceAddress));

                Communicator.RemoveDeviceFromWhiteList<object>(this, cmd,
                                                               new BelmeRixCommandRequestCallback<object, object>(delegate(BelmeRixCommandIoResult<object, object> result, CyErr _err)
                                                               {
                                                                   // The remove command returns no payload, so success
                                                                   // and failure both arrive as a status only, through
                                                                   // the same callback method.
                                                                   if (result.IsRequestCompleted && (Callback != null))
                                                                   {
                                                                       CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                                                                       Callback.OnRemoveDeviceFromWhitelist(status);
                                                                   }
                                                               }), null, false);
            }));
            return BelmeRixApiUtils.ConvertToApiError(result);
        }


        public ZalbeVoErr ClearWhitelist()
        {
            CyErr result = BelmeRixApiUtils.SafeCall(new Action(delegate()
            {
                // The clear command carries no arguments, so there is no input to check before it
                // is queued.
                BelmeRixCmdClearWhiteList cmd = new BelmeRixCmdClearWhiteList();

                Communicator.ClearWhiteList<object>(this, cmd,
                                                    new BelmeRixCommandRequestCallback<object, object>(delegate(BelmeRixCommandIoResult<object, object> result, CyErr _err)
                                                    {
                                                        // Only a status is forwarded; the host is not told
                                                        // which entries were removed.
                                                        if (result.IsRequestCompleted && (Callback != null))
                                                        {
                                                            CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                                                            Callback.OnClearWhitelist(status);
                                                        }
                                                    }), null, false);
            }));
            return BelmeRixApiUtils.ConvertToApiError(result);
        }


        /// <summary>
        /// The list is filled from every valid response the handler receives and delivered once, on
        /// completion. An empty dongle list yields an empty, non-null list with an OK status.
        /// </summary>
        public ZalbeVoErr GetWhitelistDevices()
        {
            CyErr result = BelmeRixApiUtils.SafeCall(new Action(delegate()
            {
                // Created once per request and captured, so items from all valid responses for
                // this request accumulate in one list.
                var whitelist = new List<CyWhitelistDevice>();

                // The request carries no arguments; the whitelist contents come back in
                // BelmeRixEvtGetWhiteListRsp responses.
                BelmeRixCmdGetWhiteList cmd = new BelmeRixCmdGetWhiteList();

                Communicator.GetWhiteList<object>(this, cmd,
                                                  new BelmeRixCommandRequestCallback<BelmeRixEvtGetWhiteListRsp, object>(delegate(BelmeRixCommandIoResult<BelmeRixEvtGetWhiteListRsp, object> result, CyErr _err)
                                                  {
                                                      if (_err.IsOK && result.IsValueValid)
                                                      {
                                                          // Appends rather than replaces. If the handler
                                                          // receives two valid responses carrying 2 and 3
                                                          // entries, the host gets one list of 5.
                                                          foreach (BelmeRixEvtGetWhiteListRsp.BelmeRixWhiteListInfo item in result.Value.WhiteList)
                                                          {
                                                              // The address bytes of each response item are
                                                              // converted with BelmeRixBdAddress.Create, the same
                                                              // conversion used for dongle replies in the address
                                                              // manager.
                                                              whitelist.Add(new CyWhitelistDevice(BelmeRixBdAddress.Create(item.PeerBDAddr)));
                                                          }
                                                      }

                                                      // Runs on every invocation, after any items from
                                                      // that same invocation have been appended. A final
                                                      // response that carries both data and completion is
                                                      // therefore included in the reported list.
                                                      if (result.IsRequestCompleted && (Callback != null))
                                                      {
                                                          CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                                                          if (_err.IsNotOK)
                                                          {
                                                              // On failure null is sent, not the partially filled
                                                              // list, so the host can tell failure apart from an
                                                              // empty list.
                                                              Callback.OnGetWhitelistDevices(null, status);
                                                              return;
                                                          }

                                                          // The list passed here is the one created for this
                                                          // request, and each call to GetWhitelistDevices
                                                          // creates its own, so separate requests never share
                                                          // entries.
                                                          Callback.OnGetWhitelistDevices(whitelist, status);
                                                      }
                                                  }), null, false);
            }));
            return BelmeRixApiUtils.ConvertToApiError(result);
        }


        /// <summary>
        /// Each entry keeps the dongle's device handle alongside the address, because the handle
        /// identifies the bond in later commands.
        /// </summary>
        public ZalbeVoErr GetBondListDevices()
        {
            CyErr result = BelmeRixApiUtils.SafeCall(new Action(delegate()
            {
                // A fresh list is created per request, so two bond-list requests in flight at once
                // do not mix their entries.
                var bondList = new List<CyBondListDevice>();

                BelmeRixCmdGetBondedDevicesList cmd = new BelmeRixCmdGetBondedDevicesList();
                Communicator.GetBondedDevicesList<object>(this, cmd,
                                                          new BelmeRixCommandRequestCallback<BelmeRixEvtGetBondedDevicesListRsp, object>(delegate(BelmeRixCommandIoResult<BelmeRixEvtGetBondedDevicesListRsp, object> result, CyErr _err)
                                                          {
                                                              if (_err.IsOK && result.IsValueValid)
                                                              {
                                                                  foreach (BelmeRixEvtGetBondedDevicesListRsp.BelmeRixBondedDeviceInfo item in result.Value.BondedDevicesList)
                                                                  {
                                                                      // DeviceHandle is unwrapped with .Value so the host
                                                                      // gets the plain handle, paired with the converted
                                                                      // peer address of the same item.
                                                                      bondList.Add(new CyBondListDevice(BelmeRixBdAddress.Create(item.PeerBDAddr), item.DeviceHandle.Value));
                                                                  }
                                                              }

                                                              // As in GetWhitelistDevices, items from the
                                                              // completing invocation are already in bondList when
                                                              // this check runs.
                                                              if (result.IsRequestCompleted && (Callback != null))
                                                              {
                                                                  CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                                                                  if (_err.IsNotOK)
                                                                  {
                                                                      // Failure sends null rather than the partially built
                                                                      // list, so an empty list always means success.
                                                                      Callback.OnGetBondListDevices(null, status);
                                                                      return;
                                                                  }

                                                                  Callback.OnGetBondListDevices(bondList, status);
                                                              }
                                                          }), null, false);
            }));
            return BelmeRixApiUtils.ConvertToApiError(result);
        }

        #region Resolving list
        /// <summary>
        /// The IRKs and peer identity address are sent exactly as supplied. On success the host
        /// gets a resolving-list entry rebuilt from those same inputs rather than from a dongle
        /// reply.
        /// </summary>
        public ZalbeVoErr AddDeviceToResolvingList(CyAddToResolvingListInfo info)
        {
            CyErr result = BelmeRixApiUtils.SafeCall(new Action(delegate()
            {
                // PeerIRK is passed before LocalIRK, matching the command constructor's argument
                // order. A null info throws on the first property read here, so no command is
                // queued and the error comes back through the return value.
                BelmeRixCmdAddDeviceToResolvingList cmd = new BelmeRixCmdAddDeviceToResolvingList(new BelmeRixData<byte>(info.PeerIRK),
                                                                                            new BelmeRixData<byte>(info.LocalIRK),
                                                                                            BelmeRixApiUtils.ConvertFromBdAddress(info.PeerIdAddress));

                Communicator.AddDeviceToResolvingList<object>(this, cmd, new BelmeRixCommandRequestCallback<object, object>(delegate(BelmeRixCommandIoResult<object, object> result, CyErr _err)
                {
                    // As in the whitelist methods, only the completing invocation reaches the
                    // host, and only while a callback is registered.
                    if (result.IsRequestCompleted && (Callback != null))
                    {
                        CyStatus status = BelmeRixApiUtils.GetStatus(_err);

                        if (_err.IsNotOK)
                        {
                            Callback.OnAddDeviceToResolvingList(null, status);
                            return;
                        }
                        // info's properties are read again here, at completion, not when the
                        // command was built. The closure keeps the same info object alive until
                        // then.
                        Callback.OnAddDeviceToResolvingList(new CyResolvingListDevice(info.PeerIdAddress, info.PeerIRK, info.LocalIRK), status);
                    }
                }), null, false);
            }));
            return BelmeRixApiUtils.ConvertToApiError(result);
        }

        /// <summary>
        /// The dongle removes the entry by peer identity address alone; the IRKs stored in device
        /// are not sent.
        /// </summary>
        public ZalbeVoErr RemoveDeviceFromResolvingList(CyResolvingListDevice device)
        {
            CyErr result = BelmeRixApiUtils.SafeCall(new Action(delegate()
            {
                // A null device throws on the property read, inside SafeCall, before any command
                // is queued.
                BelmeRixCmdRemoveDeviceFromResolvingList cmd = new BelmeRixCmdRemoveDeviceFromResolvingList(BelmeRixApiUtils.ConvertFromBdAddress(device.PeerIdAddress));

                Communicator.RemoveDeviceFromResolvingList<object>(this, cmd, new BelmeRixCommandRequestCallback<object, object>(delegate(BelmeRixCommandIoResult<object, object> result, CyErr _err)
                {
                    if (result.IsRequestCompleted && (Callback != null))
                    {
                        CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                        // No entry is passed back, unlike OnAddDeviceToResolvingList, because this
                        // command's response type is object and carries no data.
                        Callback.OnRemoveDeviceFromResolvingList(status);
                    }
                }), null, false);
            }));
            return BelmeRixApiUtils.ConvertToApiError(result);
        }

        public ZalbeVoErr ClearResolvingList()
        {
            CyErr result = BelmeRixApiUtils.SafeCall(new Action(delegate()
            {
                // The clear command carries no arguments and needs no input check.
                BelmeRixCmdClearResolvingList cmd = new BelmeRixCmdClearResolvingList();

                Communicator.ClearResolvingList<object>(this, cmd, new BelmeRixCommandRequestCallback<object, object>(delegate(BelmeRixCommandIoResult<object, object> result, CyErr _err)
                {
                    if (result.IsRequestCompleted && (Callback != null))
                    {
                        CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                        Callback.OnClearResolvingList(status);
                    }
                }), null, false);
            }));
            return BelmeRixApiUtils.ConvertToApiError(result);
        }

        /// <summary>
        /// Each item carries the peer and local IRK bytes from the response, so the returned
        /// entries match the shape that AddDeviceToResolvingList reports.
        /// </summary>
        public ZalbeVoErr GetResolvingListDevices()
        {
            CyErr result = BelmeRixApiUtils.SafeCall(new Action(delegate()
            {
                var resolvingList = new List<CyResolvingListDevice>();

                // The request carries no arguments; entries arrive in
                // BelmeRixEvtGetResolvingListRsp responses.
                BelmeRixCmdGetResolvingList cmd = new BelmeRixCmdGetResolvingList();

                Communicator.GetResolvingList<object>(this, cmd, new BelmeRixCommandRequestCallback<BelmeRixEvtGetResolvingListRsp, object>(delegate(BelmeRixCommandIoResult<BelmeRixEvtGetResolvingListRsp, object> result, CyErr _err)
                {
                    if (_err.IsOK && result.IsValueValid)
                    {
                        // Items are appended in the order they arrive, so entries from several
                        // valid responses accumulate in arrival order in the one list for this
                        // request.
                        foreach (BelmeRixEvtGetResolvingListRsp.BelmeRixResolvingListItemInfo item in result.Value.Items)
                        {
                            // Each entry receives the Data of the PeerIrk and LocalIrk wrappers,
                            // in that order, plus the converted peer identity address.
                            resolvingList.Add(new CyResolvingListDevice(BelmeRixBdAddress.Create(item.PeerIdAddr), item.PeerIrk.Data, item.LocalIrk.Data));
                        }
                    }

                    // Items from the completing invocation have already been appended above, so
                    // they are part of what is reported.
                    if (result.IsRequestCompleted && (Callback != null))
                    {
                        CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                        if (_err.IsNotOK)
                        {
                            // A failure reports null rather than any items gathered before the
                            // error.
                            Callback.OnGetResolvingListDevices(null, status);
                            return;
                        }

                        // Delivered once, on the completing invocation, with every item gathered
                        // for this request.
                        Callback.OnGetResolvingListDevices(resolvingList, status);
                    }
                }), null, false);
            }));
            return BelmeRixApiUtils.ConvertToApiError(result);
        }
        #endregion

        /// <summary>
        /// Drops the host callback on explicit disposal so that pending list operations finishing
        /// later are not delivered.
        /// </summary>
        protected override void Dispose(bool wasUser)
        {
            if (wasUser)
            { //wasUser determines if user called this Dispose method or Finalize
				// The write goes through the locked property, so any handler that reads Callback
				// after this point sees null and drops its result.
				Callback = null;
			}
            // Base disposal runs on both the explicit and the finalizer paths, after the callback
            // has been cleared on the explicit path.
            base.Dispose(wasUser);
        }
    }
}
