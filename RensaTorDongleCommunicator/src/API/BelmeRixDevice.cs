/*
 * Represents one connected peer through its connection handle: each public call wraps a
 * communicator request in SafeCall, returns only whether the request could be issued, and later
 * reports the device's status through the registered callback. Pairing runs as a chain: Pair
 * queues a thread-pool item that first sets local security with a blocking request and then starts
 * pairing with two result streams. Procedure requests from the second stream go to another pool
 * item, which may raise a passkey or comparison prompt and set the waiting flag. The response
 * methods act on that flag and clear it, and so does pairing completion. The callback and the flag
 * are shared across these threads under one lock, and Dispose clears the callback before it
 * unsubscribes and cancels this device's requests.
 */
using System.Threading;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Common.Compatibility.Net20;
using RensaTor.Automation;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// One connected peer, identified by its connection handle. Connection-manager events are
    /// filtered to this handle before they are passed to the registered callback.
    /// </summary>
    internal class BelmeRixDevice : ZalbeVoBase, IBelmeRixDevice
    {
        #region Fields

        /// <summary>
        /// Sent as the last field of the local-security command in SetSecurityParameters. It is the
        /// same fixed byte on every pairing, whatever the caller's settings are.
        /// </summary>
        private const byte BELMERIX_DISABLE_SC_ONLY_MODE = 0x00;
        /// <summary>
        /// This flag is ORed into the security level to form a mode byte. See
        /// IsSecureConnectionPairing.
        /// </summary>
        private const byte CY_CSFS_SEC_MODE_1 = 0x10;

        /// <summary>
        /// Created in the constructor with this device as its owner and the shared communicator.
        /// Dispose disposes it, and the GattClient property returns this same instance each time.
        /// </summary>
        private BelmeRixGattClient m_gattClient;
        /// <summary>
        /// Created and disposed together with the GATT client. The L2CapMgr property exposes it.
        /// </summary>
        private BelmeRixL2capMgr m_l2capMgr;
        /// <summary>
        /// Read and written only through DeviceCallback, so every access takes m_lock. A null value
        /// means completion results and events are dropped without error.
        /// </summary>
        private BelmeRixDeviceCallback m_cb;
        /// <summary>
        /// The events on this manager are not limited to this device, so each handler compares the
        /// event's connection handle with Handle before it raises anything.
        /// </summary>
        private IBelmeRixConnectionMgr m_connectionMgr;
        /// <summary>
        /// Set when a passkey-entry or numeric-comparison prompt has been raised. It is cleared
        /// once a response is sent or pairing completes. While it is false, response calls are
        /// dropped.
        /// </summary>
        private bool m_waitingForResponse;
        /// <summary>
        /// One lock guards both the callback and the waiting flag. Both are read and written from
        /// thread-pool threads and from communicator callbacks.
        /// </summary>
        private readonly object m_lock = new object();

        #endregion

        #region Properties

        /// <summary>
        /// The lock only makes each get and set atomic. Callers that check for null and then invoke
        /// read the property twice, so the callback can change between the two reads.
        /// </summary>
        private BelmeRixDeviceCallback DeviceCallback
        {
            get
            {
                // Copied under the lock so the value returned is one consistent read. Callers that
                // keep this copy in a local and test it are not affected by a later set.
                BelmeRixDeviceCallback result;

                lock(m_lock)
                {
                    result = m_cb;
                }
                    
                return result;
            }
			// Also used by Dispose to set null, which stops any handler that reads the property
			// afterwards.
			set
            {
                lock(m_lock)
                {
                    m_cb = value;
                }
            }
        }

        /// <summary>
        /// Uses the same lock as DeviceCallback. Each get and each set is atomic on its own, but a
        /// test followed by a clear is two separate locked steps.
        /// </summary>
        private bool WaitingForResponse
        {
            get
            {
                bool result;

                lock(m_lock)
                {
                    result = m_waitingForResponse;
                }

                return result;
            }
            set
            {
                lock(m_lock)
                {
                    m_waitingForResponse = value;
                }
            }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Address and Handle are assigned first because the pairing registration below builds its
        /// command from Handle. The same communicator goes to the base class and to both child
        /// objects, so all their requests travel through one channel.
        /// </summary>
        internal BelmeRixDevice(BelmeRixBdAddress peerDeviceAddr, ushort connectionHandle, IBelmeRixConnectionMgr connectionMgr, ISolviTra communicator)
                : base(communicator)
        {
            Address = peerDeviceAddr;
            Handle = connectionHandle;
            m_connectionMgr = connectionMgr;
            m_gattClient = new BelmeRixGattClient(this, communicator);
            m_l2capMgr = new BelmeRixL2capMgr(this, communicator);
            // Registers for peer-initiated pairing requests as soon as the device exists, so a
            // request that arrives before RegisterCallback is set is simply dropped.
            RegisterForPairRequestFromPeerDevice();

            // These subscriptions are removed in Dispose. If they were not, the connection manager
            // would keep this device alive and keep calling it.
            m_connectionMgr.ConnectionParamsChanged += m_connectionMgr_ConnectionParamsChanged;
            m_connectionMgr.ConnectionParamsUpdtRequest += m_connectionMgr_ConnectionParamsUpdtRequest;
            m_connectionMgr.DleSettingsChanged += m_connectionMgr_DleSettingsChanged;
        }

        #endregion

        #region IBelmeRixDevce members

        /// <summary>
        /// Set once in the constructor and never changed, since the setter is private.
        /// </summary>
        public BelmeRixBdAddress Address { get; private set; }

        /// <summary>
        /// The connection handle put into every command this device sends and compared against
        /// every connection-manager event.
        /// </summary>
        public ushort Handle { get; private set; }

        public ICyGattClient GattClient
        {
            get { return m_gattClient; }
        }

        public ICyL2CapMgr L2CapMgr
        {
            get { return m_l2capMgr; }
        }

        /// <summary>
        /// Replaces any earlier callback. Passing null clears it, and the device then drops
        /// completion results and events until a new callback is registered.
        /// </summary>
        public ZalbeVoErr RegisterCallback(BelmeRixDeviceCallback cb)
        {
            CyErr result = BelmeRixApiUtils.SafeCall(() =>
                                                        {
                                                            DeviceCallback = cb;
                                                        }
                                                 );

            // A SafeCall that caught nothing gives OK here. Otherwise the caught exception's id,
            // message and stack trace carry over into the API error.
            return BelmeRixApiUtils.ConvertToApiError(result);
        }


        /// <summary>
        /// The result arrives asynchronously through OnSetOob. The value returned here only reports
        /// whether the request could be queued. info must be non-null; a null value throws, and the
        /// throw is returned as an error.
        /// </summary>
        public ZalbeVoErr SetOob(bool enable, CyOobData info)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(() =>
                                                        {
                                                            // The enable flag goes into the command as a single
                                                            // byte, 0x01 for true and 0x00 for false.
                                                            byte enableOob = enable ? (byte)0x01 : (byte)0x00;

                                                            // The command carries the handle, the flag byte, the
                                                            // key and the data in that order. Progress results
                                                            // are passed over, and only a completed request
                                                            // reaches OnSetOob.
                                                            Communicator.SetOOBData<object>(this,
                                                                                    new BelmeRixCmdSetOOBData(new BelmeRixWord(Handle),
                                                                                                           new BelmeRixByte(enableOob),
                                                                                                           new BelmeRixData<byte>(info.OobKey),
                                                                                                           new BelmeRixData<byte>(info.OobData)
                                                                                    ),
                                                                                    (result, _err) =>
                                                                                    {
                                                                                        if (result.IsRequestCompleted && DeviceCallback != null)
                                                                                        {
                                                                                            // An error that holds no request status turns into
                                                                                            // BLE_ERROR_MAX, so OnSetOob always gets a status
                                                                                            // value.
                                                                                            CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                                                                                            DeviceCallback.OnSetOob(status);
                                                                                        }
                                                                                    },
                                                                                    null,
                                                                                    false
                                                            );
                                                        }
                                                 );
            // Reports only whether the request was issued. A device-side failure shows up later as
            // the status passed to OnSetOob.
            return BelmeRixApiUtils.ConvertToApiError(err);
        }


        /// <summary>
        /// Pairing runs on a thread-pool thread, because setting security parameters is a blocking
        /// request. The call returns at once, and the outcome is reported through
        /// OnPairingCompleted.
        /// </summary>
        public ZalbeVoErr Pair(CyPairSettings settings)
        {
            // An anonymous delegate is used here, and this outer SafeCall covers only the null
            // check and the queuing of the work item, not the pairing itself.
            CyErr err = BelmeRixApiUtils.SafeCall(delegate()
                                                        {
                                                            // Checks settings for null before queuing the work,
                                                            // so a null fails this call instead of failing
                                                            // silently on the worker thread.
                                                            BelmeRixApiUtils.TouchInstance(settings);

                                                            // Everything inside this work item runs on a pool
                                                            // thread after Pair has returned. Errors from here
                                                            // on are reported only through OnPairingCompleted,
                                                            // never through Pair's return value.
                                                            WaitCallback pairingThread = new WaitCallback((o) => 
                                                                                                          {
                                                                                                                    // Local security must be applied before pairing
                                                                                                                    // starts, because the device negotiates from these
                                                                                                                    // settings. If it fails, pairing is reported as
                                                                                                                    // completed with that error and the pairing request
                                                                                                                    // is never sent.
                                                                                                                    CyErr setSecResult = SetSecurityParameters(settings);
                                                                                                                    if(setSecResult.IsNotOk)
                                                                                                                    {
                                                                                                                        InvokePairingCallback(setSecResult);
                                                                                                                        return;
                                                                                                                    }
                                                                

                                                                                                                    // Captured by both callbacks. It is filled in when
                                                                                                                    // negotiated parameters arrive, and the
                                                                                                                    // passkey-request handler reads it later to decide
                                                                                                                    // whether key-press notifications are needed.
                                                                                                                    CyPairSettings negotiatedSettings = null;

                                                                                                                    // The first callback handles the request result and
                                                                                                                    // negotiated settings. The second handles passkey,
                                                                                                                    // display and comparison procedure requests that
                                                                                                                    // arrive during pairing.
                                                                                                                    Communicator.InitiatePairingRequest<object>(this,
                                                                                                                                                new BelmeRixCmdInitiatePairingRequest(new BelmeRixWord(Handle)),
                                                                                                                                                (result, _err) =>
                                                                                                                                                {
                                                                                                                                                    // Negotiated settings are taken only from a
                                                                                                                                                    // successful result that holds a value. If none
                                                                                                                                                    // arrives, negotiatedSettings stays null and later
                                                                                                                                                    // passkey handling treats key-press notifications as
                                                                                                                                                    // not required.
                                                                                                                                                    if (_err.IsOK && result.IsValueValid)
                                                                                                                                                    {
                                                                                                                                                        negotiatedSettings = HandleNegotiatedPairSettings(result.Value);
                                                                                                                                                    }

                                                                                                                                                    // Completion is reported whether or not an error
                                                                                                                                                    // occurred. InvokePairingCallback also clears any
                                                                                                                                                    // prompt that is still outstanding.
                                                                                                                                                    if (result.IsRequestCompleted)
                                                                                                                                                    {
                                                                                                                                                        InvokePairingCallback(_err);
                                                                                                                                                    }
                                                                                                                                                },
                                                                                                                                                (result, _err) =>
                                                                                                                                                {
                                                                                                                                                    if(_err.IsOK && result.IsValueValid)
                                                                                                                                                    {
                                                                                                                                                        // User prompts are raised on a separate thread so
                                                                                                                                                        // the communicator's callback thread is not blocked
                                                                                                                                                        // while the user answers.
                                                                                                                                                        ThreadPool.QueueUserWorkItem((dummy) =>
                                                                                                                                                                                    {
                                                                                                                                                                                        // The lambda captures the variable, not its value,
                                                                                                                                                                                        // so it reads negotiatedSettings when the work item
                                                                                                                                                                                        // runs. A value assigned by the first stream before
                                                                                                                                                                                        // then is seen here.
                                                                                                                                                                                        HandlePairingProcedureRequest(result.Value, negotiatedSettings);
                                                                                                                                                                                    }
                                                                                                                                                                                    );
                                                                
                                                                                                                                                    }

                                                                                                                                                    // A failure in the procedure-request stream ends
                                                                                                                                                    // pairing with that error.
                                                                                                                                                    if(_err.IsNotOK)
                                                                                                                                                    {
                                                                                                                                                        InvokePairingCallback(_err);
                                                                                                                                                    }
                                                                                                                                                },
                                                                                                                                                null,
                                                                                                                                                false
                                                                                                                    );
                                                                                                          }
                                                                                         );
                                                            
                                                            // Queues the work and returns at once. Only a null
                                                            // settings value or a failure to queue makes Pair
                                                            // itself return an error.
                                                            ThreadPool.QueueUserWorkItem(pairingThread);
                                                        }
                                                 );

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        public ZalbeVoErr SendKeyPressNotification(CyKeyPressNotification notification)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(() =>
                                                        {
                                                            // The notification enum value is cast to one byte
                                                            // for the command. Only a completed request reaches
                                                            // OnSendKeyPressNotification.
                                                            Communicator.SendSecureConnectionKeyPress<object>(
                                                                this,
                                                                new BelmeRixCmdSendSecuredConnectionKeyPress(new BelmeRixWord(Handle), new BelmeRixByte((byte)notification)),
                                                                (result, _err) =>
                                                                {
                                                                    if (result.IsRequestCompleted && DeviceCallback != null)
                                                                    {
                                                                        // The same fallback applies: an error without a
                                                                        // request status becomes BLE_ERROR_MAX.
                                                                        CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                                                                        DeviceCallback.OnSendKeyPressNotification(status);
                                                                    }
                                                                },
                                                                null,
                                                                false
                                                            );
                                                        }
                                                  );

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// The response is sent only while a prompt is outstanding. Otherwise it is dropped, and
        /// the call still returns OK.
        /// </summary>
        public ZalbeVoErr SendPasskeyResponse(CyPasskeyEntryResponse response)
        {
            CyErr result = BelmeRixApiUtils.SafeCall(() =>
                                                        {
                                                            // With no prompt raised, or after an earlier
                                                            // response or pairing completion has cleared the
                                                            // flag, nothing is sent and OK is still returned.
                                                            if(WaitingForResponse)
                                                            {
                                                                // The send comes before the flag is cleared. If the
                                                                // send throws, the flag stays set and the error is
                                                                // returned, so the caller can answer the same prompt
                                                                // again.
                                                                SendPasskeyEntryResponse(response);

                                                                WaitingForResponse = false;
                                                            }
                                                        }
                                                 );

            return BelmeRixApiUtils.ConvertToApiError(result);
        }

        public ZalbeVoErr SendNumericComparisonResponse(CyNumericComparisonResponse response)
        {
            CyErr result = BelmeRixApiUtils.SafeCall(() =>
                                                        {
                                                            // The same prompt flag serves both kinds of prompt,
                                                            // so this call also accepts a prompt that was raised
                                                            // as a passkey entry.
                                                            if(WaitingForResponse)
                                                            {
                                                                // A numeric comparison answer is sent through the
                                                                // same passkey-response command. Its passkey and
                                                                // yes/no response are copied into a passkey
                                                                // response.
                                                                SendPasskeyEntryResponse(new CyPasskeyEntryResponse(false)
                                                                                                {
                                                                                                    Passkey = response.Passkey,
                                                                                                    Response = response.Response
                                                                                                }
                                                                );

                                                                // Cleared only after the send has been issued
                                                                // without throwing, as in SendPasskeyResponse.
                                                                WaitingForResponse = false;
                                                            }
                                                         }
                                                  );

            return BelmeRixApiUtils.ConvertToApiError(result);
        }

        public ZalbeVoErr SetDataLength(CyDataLengthInfo info)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(() =>
                                                        {
                                                            // The max TX time is not taken from the caller. It
                                                            // is derived from MaxTxOctets, so the octets and the
                                                            // time always stay consistent.
                                                            Communicator.SetConnectionDataLength<object>(this,
                                                                                                 new BelmeRixCmdSetConnectionDataLength(new BelmeRixWord(Handle), 
                                                                                                                                     new BelmeRixWord(info.MaxTxOctets), 
                                                                                                                                     new BelmeRixWord(BelmeRixApiUtils.ConvertOctetToTime(info.MaxTxOctets))
                                                                                                 ),
                                                                                                 (result, _err) =>
                                                                                                 {
                                                                                                     if (result.IsRequestCompleted && DeviceCallback != null)
                                                                                                     {
                                                                                                         CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                                                                                                         DeviceCallback.OnSetDataLength(status);
                                                                                                     }
                                                                                                 },
                                                                                                 null,
                                                                                                 false
                                                            );
                                                        }
                                                 );

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        public ZalbeVoErr UpdateConnectionParameter(CyConnectionParameters settings)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(() =>
                                                        {
                                                            // The four caller values are sent as 16-bit words in
                                                            // the order minimum interval, maximum interval,
                                                            // slave latency and supervision timeout. This method
                                                            // does not check their ranges, so the device judges
                                                            // them and the outcome arrives as the
                                                            // OnUpdateConnectionParameter status.
                                                            Communicator.UpdateConnectionParameters<object>(
                                                                this,
                                                                new BelmeRixCmdUpdateConnectionParameters(new BelmeRixWord(Handle),
                                                                                                       new BelmeRixWord(settings.ConnectionIntervalMinimum),
                                                                                                       new BelmeRixWord(settings.ConnectionIntervalMaximum),
                                                                                                       new BelmeRixWord(settings.SlaveLatency),
                                                                                                       new BelmeRixWord(settings.SupervisionTimeout)
                                                                ),
                                                                (result, _err) =>
                                                                {
                                                                    if (result.IsRequestCompleted && DeviceCallback != null)
                                                                    {
                                                                        CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                                                                        DeviceCallback.OnUpdateConnectionParameter(status);
                                                                    }
                                                                },
                                                                null,
                                                                false
                                                           );
                                                        }
                                                 );

            return BelmeRixApiUtils.ConvertToApiError(err);
        }

        /// <summary>
        /// Answers a peer request that reached the user through
        /// OnUpdateConnectionParameterRequestReceived. No completion callback is registered for it,
        /// so the returned error only covers issuing the command.
        /// </summary>
        public ZalbeVoErr SendConnectionParametersResponse(CyConnectionParametersResponse response)
        {
            CyErr result = BelmeRixApiUtils.SafeCall(() =>
                                                        {
                                                            SendConnectionParameterUpdateResponse(response);
                                                        }
                                                 );

            return BelmeRixApiUtils.ConvertToApiError(result);

        }

        #endregion

        /// <summary>
        /// Blocks until the set-security request completes, because the last argument asks for a
        /// synchronous call. err takes the device's result only once the request has completed.
        /// Otherwise the SafeCall result stands.
        /// </summary>
        private CyErr SetSecurityParameters(CyPairSettings settings)
        {
            // Written by the completion callback and read after the call returns. The call is made
            // synchronously, so the callback has run by then if the request completed.
            bool completed = false;
            // Read only when completed is true, so this default value is never what the method
            // returns.
            CyErr deviceErr = default(CyErr);
            CyErr err = BelmeRixApiUtils.SafeCall(delegate()
                                                    {
                                                        // The fields are the security level, the bonding
                                                        // flag, the key size, a fixed byte of 1, the pairing
                                                        // properties and the SC-only byte, each narrowed to
                                                        // one byte. A null settings value throws at the
                                                        // first field and is returned as an error.
                                                        Communicator.SetLocalDeviceSecurity<object>(this,
                                                                                            new BelmeRixCmdSetLocalDeviceSecurity(new BelmeRixByte((byte)settings.SecurityLevel),
                                                                                                                               new BelmeRixByte(settings.Bonding ? CyPairSettings.BONDING_ENABLED : CyPairSettings.BONDING_DISABLED),
                                                                                                                               new BelmeRixByte(settings.EncryptionKeySize),
                                                                                                                               new BelmeRixByte((byte) 1),
                                                                                                                               new BelmeRixByte((byte) (settings.PairingProperties)),
                                                                                                                               new BelmeRixByte(BELMERIX_DISABLE_SC_ONLY_MODE)
                                                                                            ),
                                                                                            (result, _err) =>
                                                                                            {
                                                                                                // Progress results are ignored. Only the completed
                                                                                                // result decides the device's verdict.
                                                                                                if(result.IsRequestCompleted)
                                                                                                {
                                                                                                    deviceErr = _err;
                                                                                                    completed = true;
                                                                                                }
                                                                                            },
                                                                                            null,
                                                                                            true
                                                        );
                                                    }
                                             );

            // Three outcomes are possible. A caught exception keeps err as that exception's error,
            // a completed request replaces OK with the device's error, and a call that returns
            // without completion leaves OK.
            if (err.IsOK && completed)
            {
                err = deviceErr;
            }

            return err;
        }

        /// <summary>
        /// Called only from the constructor and without SafeCall, so an exception from the
        /// registration propagates out of the constructor.
        /// </summary>
        private void RegisterForPairRequestFromPeerDevice()
        {
            // Only a result callback is given and no completion check is made. Every valid result
            // is treated as a new peer pairing request for this handle.
            Communicator.RegisterForPairingRequestReceivedNotification<object>(this,
                                                                       new BelmeRixCmdRegisterForPairingRequestNotification(new BelmeRixWord(Handle)),
                                                                       (result, _err) =>
                                                                       {
                                                                           // The null check happens here, but the callback is
                                                                           // read again on the worker thread and checked there,
                                                                           // since it may be cleared in between.
                                                                           if (_err.IsOK && result.IsValueValid && DeviceCallback != null)
                                                                           {
                                                                               // Work goes to a pool thread so the communicator's
                                                                               // callback thread is not held while the user handles
                                                                               // the request.
                                                                               ThreadPool.QueueUserWorkItem((o) =>
                                                                                                            {
                                                                                                                BelmeRixDeviceCallback cb = DeviceCallback;
                                                                                                                if (cb != null)
                                                                                                                cb.OnPairRequestReceived(
                                                                                                                new CyPairSettings(MelreLinBaseUtils.ConvertValueToEnum<CySecurityLevel, byte>(result.Value.SecurityLevel.Value),
                                                                                                                                    IsBondingEnabled(result.Value.Bonding.Value),
                                                                                                                                    result.Value.EncryptionKeySize.Value,
                                                                                                                                    MelreLinBaseUtils.ConvertValueToEnum<CyPairingProperties, byte>(result.Value.PairingProperties.Value)
                                                                                                                                  )
                                                                                                                                                            );
                                                                                                            }
                                                                                                            );
                                                                           }
                                                                       },
                                                                       null
                                      );
        }

        /// <summary>
        /// Used for peer-initiated requests. HandleNegotiatedPairSettings makes the same comparison
        /// inline, so both paths read the bonding byte the same way.
        /// </summary>
        private bool IsBondingEnabled(byte bonding)
        {
            // Only exactly 0x01 counts as bonding enabled. Any other value reads as false.
            return bonding == CyPairSettings.BONDING_ENABLED ? true : false;
        }

        /// <summary>
        /// The response enum is sent as a 16-bit word. Both callbacks are null, so neither progress
        /// nor completion of this command is reported to anyone.
        /// </summary>
        private void SendConnectionParameterUpdateResponse(CyConnectionParametersResponse response)
        {
            Communicator.UpdateConnectionParametersResponse<object>(this,
                                                            new BelmeRixCmdUpdateConnectionParametersRsp(new BelmeRixWord(Handle), new BelmeRixWord((ushort)response)),
                                                            null,
                                                            null,
                                                            false);
        }

        /// <summary>
        /// Builds the public settings from what the device negotiated and reports them to the
        /// callback. The same object is returned so later passkey handling can use it.
        /// </summary>
        private CyPairSettings HandleNegotiatedPairSettings(BelmeRixEvtNegotiatedPairingParameters response)
        {
            // Each raw byte from the device is turned into the public enum through
            // ConvertValueToEnum.
            CySecurityLevel negSecurityLevel = MelreLinBaseUtils.ConvertValueToEnum<CySecurityLevel, byte>(response.SecurityLevel.Value);
            CyPairingProperties negPairingProperties = MelreLinBaseUtils.ConvertValueToEnum<CyPairingProperties, byte>(response.PairingProperties.Value);

            // The bonding byte counts as enabled only when it equals BONDING_ENABLED, as in
            // IsBondingEnabled.
            CyPairSettings negSettings = new CyPairSettings(negSecurityLevel, response.Bonding.Value == CyPairSettings.BONDING_ENABLED ? true : false, response.EncryptionKeySize.Value, negPairingProperties);

            // Runs on the communicator's callback thread, before any procedure request can use the
            // returned settings.
            if (DeviceCallback != null)
            {
                DeviceCallback.OnPairingSettingsNegotiated(negSettings);
            }

            // Pair stores the returned object in its captured variable, and
            // HandlePairingProcedureRequest later reads it from there.
            return negSettings;
        }

        /// <summary>
        /// Runs on a pool thread queued by Pair's second result stream. negotiatedSettings may be
        /// null if no negotiated parameters had arrived when the work item ran.
        /// </summary>
        private void HandlePairingProcedureRequest(BelmeRixPairingProcedureRequest request, CyPairSettings negotiatedSettings)
        {
            switch (request.PairingRequestType)
            {
                // Passkey entry on this side. Key-press notifications are requested only for
                // secure-connection pairing with the key-press option negotiated.
                case BelmeRixPairingRequestType.BelmeRixPasskeyEntry: //device is an input device the other end is probably a device with display. This device needs to enter the pairing code, if it enables SC only mode, then it needs to send SendKeyPress Notification first
                    {
                        // A null negotiatedSettings gives false here, so the passkey prompt then
                        // asks for no key-press notifications.
                        bool keyPressNotificationRequired = IsKeyPressNotificationRequired(negotiatedSettings);
                        HandlePasskeyEntryRequest(keyPressNotificationRequired);
                        break;
                    }
                case BelmeRixPairingRequestType.BelmeRixPasskeyDisplay: //this device has display capability, show the encrypted passkey
                    {
                        // Display needs no answer from the user, so the waiting flag is not set
                        // and any later response call is dropped.
                        HandlePasskeyDisplayRequest(request);
                        break;
                    }
                case BelmeRixPairingRequestType.BelmeRixNumericComparison: //The other end is a device is a display and this device needs to render both passkeys and perform comparison, then respond with yes or no
                    {
                       // Sets the waiting flag so the user's yes or no can be sent through
                       // SendNumericComparisonResponse.
                       HandleNumericComparisonRequest(request);
                       break;
                    }
                // Any other request type is ignored. No prompt is raised and WaitingForResponse
                // stays unchanged.
                default:
                    break;
            }
        }

        /// <summary>
        /// Combines the security level with the mode-1 flag and compares the result with 0x13. A
        /// null settings value means negotiation results never arrived, so it counts as not
        /// secure-connection.
        /// </summary>
        private bool IsSecureConnectionPairing(CyPairSettings settings)
        {
            bool result = false;

            if (settings != null)
            {
                // The mode-1 flag is ORed into the level byte. A level of 0x03 gives 0x13 and
                // counts as secure connection, while 0x02 gives 0x12 and does not.
                byte secMode = (byte)((byte)settings.SecurityLevel | CY_CSFS_SEC_MODE_1);
                // A level that already has the 0x10 bit, such as 0x13, also gives 0x13, because
                // ORing the flag again changes nothing.
                result = (secMode == 0x13) ? true : false;
            }

            return result;
        }

        private bool IsKeyPressNotificationRequired(CyPairSettings settings)
        {
            // The && short-circuits, so a null settings value returns false before
            // PairingProperties is read. Both a secure-connection level and the KeyPressOption bit
            // are needed for true.
            return IsSecureConnectionPairing(settings) && ((byte)(settings.PairingProperties & CyPairingProperties.KeyPressOption) == (byte)(CyPairingProperties.KeyPressOption));
        }

        private void HandlePasskeyDisplayRequest(BelmeRixPairingProcedureRequest request)
        {
            // Read once into a local so the null test and the call use the same value.
            BelmeRixDeviceCallback cb = DeviceCallback;
            if (cb != null)
            {
                cb.OnPasskeyDisplayRequest(new CyPasskeyDisplayInfo(request.PassKey));
            }
        }

        private void HandlePasskeyEntryRequest(bool keypressNotification)
        {
            // The response object carries the key-press flag to the user. The user fills it in and
            // passes it back through SendPasskeyResponse.
            CyPasskeyEntryResponse response = new CyPasskeyEntryResponse(keypressNotification);

            // The flag is set before the callback runs. A response sent from inside the callback
            // is then accepted and not dropped.
            WaitingForResponse = true;

            BelmeRixDeviceCallback cb = DeviceCallback;
            if (cb != null)
            {
                cb.OnPasskeyEntryRequest(response);
            }
        }

        private void HandleNumericComparisonRequest(BelmeRixPairingProcedureRequest request)
        {
            // The device's passkey is passed in so the user can compare it before answering.
            CyNumericComparisonResponse response = new CyNumericComparisonResponse(request.PassKey);

            // Set before the callback for the same reason as in HandlePasskeyEntryRequest.
            WaitingForResponse = true;

            BelmeRixDeviceCallback cb = DeviceCallback;
            if (cb != null)
            {
                cb.OnNumericComparisonRequest(response);
            }
        }

        /// <summary>
        /// The completion result is ignored. No callback reports whether the passkey response
        /// reached the device.
        /// </summary>
        private void SendPasskeyEntryResponse(CyPasskeyEntryResponse response)
        {
            // The passkey is sent as a 32-bit value and the response as one byte. The empty
            // callback discards every result.
            Communicator.PairingPasskeyResponse<object>(this,
                                                new BelmeRixCmdPairingPasskeyResponse(new BelmeRixWord(Handle), new BelmeRixDword(response.Passkey), new BelmeRixByte((byte)response.Response)),
                                                (result, _err) =>
                                                {

                                                },
                                                null,
                                                false
             );
        }

        /// <summary>
        /// Clears any outstanding prompt, so a late passkey response after pairing ends is dropped.
        /// </summary>
        private void InvokePairingCallback(CyErr err)
        {
            // Cleared before the callback runs, so a response sent from inside OnPairingCompleted
            // is dropped.
            WaitingForResponse = false;

            BelmeRixDeviceCallback cb = DeviceCallback;
            if(cb != null)
            {
                // Uses the same fallback as the other completions, so a local failure such as an
                // exception in SetSecurityParameters is reported as BLE_ERROR_MAX.
                CyStatus status = BelmeRixApiUtils.GetStatus(err);
                cb.OnPairingCompleted(status);
            }
        }
        #region Event Handlers

        private void m_connectionMgr_DleSettingsChanged(object sender, BelmeRixDleSettingsChangedEvtArgs e)
        {
            // Events for other connections come through the same manager, so a handle mismatch
            // returns without raising anything.
            if (e != null && e.Settings.ConnectionHandle.Value == Handle)
            {
                if (DeviceCallback != null)
                {
                    // The arguments go in the order max TX octets, max TX time, max RX octets, max
                    // RX time.
                    DeviceCallback.OnDataLengthChanged(new CyCurrentDataLength(e.Settings.ConnectionMaxTxOctets.Value,
                                                                               e.Settings.ConnectionMaxTxTime.Value,
                                                                               e.Settings.ConnectionMaxRxOctets.Value,
                                                                               e.Settings.ConnectionMaxRxTime.Value
                                                                 )
                    );
                }
            }
        }

        private void m_connectionMgr_ConnectionParamsUpdtRequest(object sender, BelmeRixConnectionParamUpdtRequestEventArgs e)
        {
            // Only requests for this connection are passed on. The user answers them through
            // SendConnectionParametersResponse.
            if (e != null && e.ConnectionHandle == Handle)
            {
                if (DeviceCallback != null)
                {
                    // The values keep the same order that UpdateConnectionParameter sends: minimum
                    // interval, maximum interval, latency, supervision timeout.
                    DeviceCallback.OnUpdateConnectionParameterRequestReceived(new CyConnectionParameters(e.ConnectionIntervalMin, e.ConnectionIntervalMax, e.ConnectionLatency, e.SupervisionTimeout));
                }
            }
        }

        private void m_connectionMgr_ConnectionParamsChanged(object sender, BelmeRixConnectionParamsChangedEvtArgs e)
        {
            // Filtered by handle like the other connection-manager events.
            if (e != null && e.ConnectionHandle == Handle)
            {
                if (DeviceCallback != null)
                {
                    // Reports the interval now in effect, unlike a request, which carries a
                    // minimum and a maximum.
                    DeviceCallback.OnConnectionParameterChanged(new CyCurrentConnectionParameters(e.ConnectionInterval, e.ConnectionLatency, e.SupervisionTimeout));
                }
            }
        }

        #endregion

        /// <summary>
        /// The callback is cleared first so no further notifications reach the user during
        /// teardown. Then the event handlers are removed and child objects are disposed, before the
        /// base class cancels this device's pending requests.
        /// </summary>
        protected override void Dispose(bool wasUser)
        {
            // On a finalizer pass nothing is done here and only the base method runs, which skips
            // the communicator.
            if(wasUser)
            {
                DeviceCallback = null;

                // Removes the same three handlers the constructor added. After this, the manager
                // no longer refers to this device.
                m_connectionMgr.DleSettingsChanged -= m_connectionMgr_DleSettingsChanged;
                m_connectionMgr.ConnectionParamsUpdtRequest -= m_connectionMgr_ConnectionParamsUpdtRequest;
                m_connectionMgr.ConnectionParamsChanged -= m_connectionMgr_ConnectionParamsChanged;

                m_gattClient.Dispose();
                m_l2capMgr.Dispose();
            }



            // The base class cancels only requests whose Sender is this device, and only while a
            // session is active.
            base.Dispose(wasUser);
        }
    }
}
