using System;
using RensaTor.Automation;
using RensaTor.Common.Base;
using RensaTor.Common.Compatibility.Net20;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator.API
{
	/// <summary>
	/// A Security Manager Implementation corresponding to the IBelmeRixSecurityMgr interface.
	/// This object sends messages to the Dongle to make use of all the Security Operations
	/// it performs and converts the parameters returned in those operations to events
	/// that are communicated to the CySecurityMgrCallback-derived object registered with it.
	/// </summary>
	internal class BelmeRixSecurityMgr : ZalbeVoBase, IBelmeRixSecurityMgr
	{
		/// <summary>
		/// Guards only the m_cb reference. The callback itself is always invoked outside this lock,
		/// so a handler may re-register or clear the callback without deadlocking.
		/// </summary>
		private readonly object m_lock = new object();
		private CySecurityMgrCallback m_cb;

		/// <summary>
		/// Hidden Constructor for the BelmeRixSecurityMgr class.
		/// Needs the Communicator reference to which all the dongle communications
		/// will be delegated.
		/// </summary>
		/// <param name="communicator"></param>
		internal BelmeRixSecurityMgr(ISolviTra communicator)
			: base(communicator)
		{
			// Starts with no callback. Results of commands that complete before a callback is
			// registered are dropped, because every completion handler checks for null first.
			Callback = null;
		}

		/// <summary>
		/// This property represents the Registered Callback for this class.
		/// Since the callback is also accessed from different threads other than
		/// the registering one, this method is wrapped up in a lock.
		/// </summary>
		private CySecurityMgrCallback Callback
		{
			get
			{
				CySecurityMgrCallback ret;
				// Reads and writes of the reference go through the lock, so a callback set on one
				// thread is seen by the dongle's completion threads.
				lock(m_lock)
				{
					ret = m_cb;
				}
				return ret;
			}
			set
			{
				lock(m_lock)
				{
					m_cb = value;
				}
			}
		}

		#region Public Methods

		/// <summary>
		/// Registers a client supplied object deriving from CySecurityMgrCallback
		/// so that the various events can be posted to this registered callback class.
		/// </summary>
		/// <param name="cb">
		/// The callback class to be registered for event-posts in reply to the
		/// commands sent from this class.
		/// </param>
		/// <returns>
		/// An ApiError representing the errors during the operation of this call.
		/// </returns>
		public ZalbeVoErr RegisterSecurityMgrCallback(CySecurityMgrCallback cb)
		{
			// A later registration replaces the earlier one. Passing null stops all further result
			// notifications.
			CyErr err = BelmeRixApiUtils.SafeCall(() => Callback = cb);
			return BelmeRixApiUtils.ConvertToApiError(err);
		}

		/// <summary>
		/// Request the Local Device Keys from the Dongle.
		/// </summary>
		/// <returns>An ApiError representing the errors during the operation of this call</returns>
		public ZalbeVoErr GetAuthenticationKeys()
		{
			// The returned error covers only issuing the command. The keys arrive later through
			// OnGetAuthenticationKeys on the registered callback.
			CyErr err = BelmeRixApiUtils.SafeCall(() =>
			                                   Communicator.GetLocalDeviceSecurityKeys(
			                                   	this,
			                                   	new BelmeRixCmdGetLocalDeviceSecurityKeys(),
			                                   	delegate(BelmeRixCommandIoResult<BelmeRixEvtGetLocalDeviceSecurityKeysRsp, object>
			                                   	         	result, CyErr _err)
			                                   	{
			                                   		BelmeRixEvtGetLocalDeviceSecurityKeysRsp response = null;
			                                   		// response stays null unless the call succeeded and
			                                   		// the result carries a valid value.
			                                   		if (_err.IsOK && result.IsValueValid) response = result.Value;
			                                   		// Notifications are raised only once the request has
			                                   		// completed. With no callback registered, the result
			                                   		// is discarded.
			                                   		CySecurityMgrCallback callback = Callback;
			                                   		if (result.IsRequestCompleted && callback != null)
			                                   		{
			                                   			CyStatus status = BelmeRixApiUtils.GetStatus(_err);
			                                   			// On failure the callback still fires, with null
			                                   			// keys and the status mapped from the error.
			                                   			if (_err.IsNotOK)
			                                   			{
			                                   				callback.OnGetAuthenticationKeys(null, status);
			                                   			}
			                                   			else
			                                   			{
			                                   				// The key flag byte from the dongle is mapped to
			                                   				// CyAuthenticationKeyFlags. The key buffers are
			                                   				// passed on as returned.
			                                   				callback.OnGetAuthenticationKeys(
			                                   					new CyAuthenticationKeys(
			                                   						MelreLinBaseUtils.ConvertValueToEnum
			                                   							<CyAuthenticationKeyFlags, byte>(response.KeyFlags.Value),
			                                   						response.Ltk.Data, response.MId.Data,
			                                   						response.Irk.Data, response.Csrk.Data), status);
			                                   			}
			                                   		}
			                                   	}, null, false));

			return BelmeRixApiUtils.ConvertToApiError(err);
		}

		/// <summary>
		/// Requests the Authentication Keys of the Peer Device from the Dongle.
		/// </summary>
		/// <param name="info">
		/// The CyGetPeerDeviceAuthenticationKeyInfo containing information about
		/// which Peer Device to query.
		/// </param>
		/// <returns>An ApiError representing the errors during the operation of this call</returns>
		public ZalbeVoErr GetPeerDeviceAuthenticationKeys(CyGetPeerDeviceAuthenticationKeyInfo info)
		{
			// info is dereferenced while the command is built, and only DeviceHandle is sent, as a
			// single byte.
			CyErr err = BelmeRixApiUtils.SafeCall(() =>
			                                   Communicator.GetPeerDeviceSecurityKeys(
			                                   	this,
			                                   	new BelmeRixCmdGetPeerDeviceSecurityKeys(
			                                   		new BelmeRixByte(info.DeviceHandle)),
			                                   	delegate(BelmeRixCommandIoResult<BelmeRixEvtGetPeerDeviceSecurityKeysRsp, object>
			                                   	         	result, CyErr _err)
			                                   	{
			                                   		BelmeRixEvtGetPeerDeviceSecurityKeysRsp response = null;
			                                   		if (_err.IsOK && result.IsValueValid) response = result.Value;
			                                   		CySecurityMgrCallback callback = Callback;
			                                   		if (result.IsRequestCompleted && callback != null)
			                                   		{
			                                   			CyStatus status = BelmeRixApiUtils.GetStatus(_err);
			                                   			if (_err.IsNotOK)
			                                   			{
			                                   				callback.OnGetPeerDeviceAuthenticationKeys(null, status);
			                                   			}
			                                   			else
			                                   			{
			                                   				// The device handle reported back is taken from the
			                                   				// dongle's response, not from info.
			                                   				callback.OnGetPeerDeviceAuthenticationKeys(
			                                   					new CyGetPeerDeviceAuthenticationKeyResult(
			                                   						response.DeviceHandle.Value,
			                                   						new CyAuthenticationKeys(
			                                   							MelreLinBaseUtils.ConvertValueToEnum<CyAuthenticationKeyFlags, byte>
			                                   								(response.KeyFlags.Value), response.Ltk.Data,
			                                   							response.MId.Data, response.Irk.Data,
			                                   							response.Csrk.Data)), status);
			                                   			}
			                                   		}
			                                   	}, null, false));

			return BelmeRixApiUtils.ConvertToApiError(err);
		}

		/// <summary>
		/// Generates OOB Data for Secure Connections.
		/// </summary>
		/// <param name="info">
		/// The CyGenerateSecureConnectionOobDataInfo containing the data to
		/// generate the Secured Connection's OOB data.
		/// </param>
		/// <returns>An ApiError representing the errors during the operation of this call</returns>
		public ZalbeVoErr GenerateSecureConnectionOobData(CyGenerateSecureConnectionOobDataInfo info)
		{
			// info.Rand is the only input sent; the dongle generates both the OOB key and the OOB
			// data from it.
			CyErr err = BelmeRixApiUtils.SafeCall(() =>
			                                   Communicator.GenerateSecureConnectionOobData(
			                                   	this,
			                                   	new BelmeRixCmdGenerateSecuredConnectionOobData(new BelmeRixData<byte>(info.Rand)),
			                                   	delegate(
			                                   	BelmeRixCommandIoResult<BelmeRixEvtGenerateSecuredConnectionOobDataRsp, object> result,
			                                   	CyErr _err)
			                                   	{
			                                   		BelmeRixEvtGenerateSecuredConnectionOobDataRsp response = null;
			                                   		if (_err.IsOK && result.IsValueValid) response = result.Value;
			                                   		CySecurityMgrCallback callback = Callback;
			                                   		if (result.IsRequestCompleted && callback != null)
			                                   		{
			                                   			CyStatus status = BelmeRixApiUtils.GetStatus(_err);
			                                   			if (_err.IsNotOK)
			                                   			{
			                                   				callback.OnGenerateSecureConnectionOobData(null, status);
			                                   			}
			                                   			else
			                                   			{
			                                   				// The result pairs the OOB key with the OOB data, in
			                                   				// the order the response holds them.
			                                   				callback.OnGenerateSecureConnectionOobData(
			                                   					new CySecureConnectionOobDataResult(
			                                   						response.OobKey.Data, response.OobData.Data), status);
			                                   			}
			                                   		}
			                                   	}, null, false));

			return BelmeRixApiUtils.ConvertToApiError(err);
		}

		/// <summary>
		/// Generates a new set of local keys for the Dongle. The key types are specified in the parameters
		/// distributeKeys field. The result is communicated to the callback through the registered callback method.
		/// </summary>
		/// <param name="distributeKeys">
		/// A CyAuthenticationKeyFlags key indicating the Keys that that has to be distributed.
		/// </param>
		/// <returns>An ApiResult representing the errors during the operation of this call</returns>
		public ZalbeVoErr GenerateAuthenticationKeys(CyAuthenticationKeyFlags distributeKeys)
		{
			// The flags are cast to byte, so only flag bits within the low eight reach the dongle.
			CyErr err = BelmeRixApiUtils.SafeCall(() =>
			                                   Communicator.GenerateAuthenticationKeys(
			                                   	this, new BelmeRixCmdGenerateKeys(new BelmeRixByte((byte) distributeKeys)),
			                                   	delegate(BelmeRixCommandIoResult<BelmeRixEvtGenerateKeysRsp, object> result, CyErr _err)
			                                   	{
			                                   		BelmeRixEvtGenerateKeysRsp response = null;
			                                   		if (_err.IsOK && result.IsValueValid) response = result.Value;
			                                   		CySecurityMgrCallback callback = Callback;
			                                   		if (result.IsRequestCompleted && callback != null)
			                                   		{
			                                   			CyStatus status = BelmeRixApiUtils.GetStatus(_err);
			                                   			if (_err.IsNotOK)
			                                   			{
			                                   				callback.OnGenerateAuthenticationKeys(null, status);
			                                   			}
			                                   			else
			                                   			{
			                                   				// The flags reported come from the distributeKeys
			                                   				// argument, not from the response.
			                                   				// GetAuthenticationKeys instead reads them back from
			                                   				// the dongle.
			                                   				callback.OnGenerateAuthenticationKeys(
			                                   					new CyAuthenticationKeys(distributeKeys, response.Ltk.Data,
			                                   					                         response.MId.Data, response.Irk.Data,
			                                   					                         response.Csrk.Data), status);
			                                   			}
			                                   		}
			                                   	}, null, false));

			return BelmeRixApiUtils.ConvertToApiError(err);
		}

		/// <summary>
		/// Sets The New Local Keys.
		/// </summary>
		/// <param name="keys">
		/// A valid CyAuthenticationKeys Object containing the new Local Keys that will be used
		/// during later transactions.
		/// </param>
		/// <returns>An ApiError representing the errors during the operation of this call</returns>
		public ZalbeVoErr SetAuthenticationKeys(CyAuthenticationKeys keys)
		{
			// keys is dereferenced for every field. The address slot is always sent as a public
			// address of 0, since CyAuthenticationKeys carries no address.
			CyErr err = BelmeRixApiUtils.SafeCall(() =>
			                                   Communicator.SetAuthenticationKeys(
			                                   	this,
			                                   	new BelmeRixCmdSetAuthenticationKeys(new BelmeRixByte((byte) keys.KeyFlags),
			                                   	                                  new BelmeRixData<byte>(keys.LTK),
			                                   	                                  new BelmeRixData<byte>(keys.MasterIDKeys),
			                                   	                                  new BelmeRixData<byte>(keys.IRK),
			                                   	                                  new BelmeRixBdAddr(
			                                   	                                  	BelmeRixAutoBdAddrType.PUBLIC, 0ul),
			                                   	                                  new BelmeRixData<byte>(keys.CSRK)),
			                                   	delegate(BelmeRixCommandIoResult<object, object> result, CyErr _err)
			                                   	{
			                                   		// This command returns no payload, so the callback
			                                   		// receives only the status, on success and on
			                                   		// failure alike.
			                                   		CySecurityMgrCallback callback = Callback;
			                                   		if (result.IsRequestCompleted && callback != null)
			                                   		{
			                                   			CyStatus status = BelmeRixApiUtils.GetStatus(_err);
			                                   			callback.OnSetAuthenticationKeys(status);
			                                   		}
			                                   	}, null, false));

			return BelmeRixApiUtils.ConvertToApiError(err);
		}

		/// <summary>
		/// Resolves the Public Address to a Resolvable Private Address.
		/// </summary>
		/// <param name="info">
		/// The CyResolvePeerDeviceAddressInfo containing the information
		/// about the PeerDeviceAddress to the Address that has to be Resolved.
		/// </param>
		/// <returns>An ApiError representing the errors during the operation of this call</returns>
		public ZalbeVoErr ResolvePeerDeviceAddress(CyResolvePeerDeviceInfo info)
		{
			// The caller's address is converted to the dongle's address format before it is sent.
			CyErr err = BelmeRixApiUtils.SafeCall(() =>
			                                   Communicator.ResolveAndSetPeerDeviceBdAddr(this,
			                                                                              new BelmeRixCmdResolveAndSetPeerBdAddr(
			                                                                              	BelmeRixApiUtils.
			                                                                              		ConvertFromBdAddress(
			                                                                              			info.PeerDeviceAddress)),
			                                                                              delegate(
			                                                                              BelmeRixCommandIoResult
			                                                                              	<BelmeRixEvtResolveAndSetPeerBdAddrRsp
			                                                                              	, object> result, CyErr _err)
			                                                                              {
			                                                                              	BelmeRixEvtResolveAndSetPeerBdAddrRsp
			                                                                              		response = null;
			                                                                              	if (_err.IsOK && result.IsValueValid)
			                                                                              		response = result.Value;
			                                                                              	CySecurityMgrCallback callback = Callback;
			                                                                              	if (result.IsRequestCompleted && callback != null)
			                                                                              	{
			                                                                              		CyStatus status =
			                                                                              			BelmeRixApiUtils.GetStatus(_err);
			                                                                              		// On failure the result is reported as NOT_RESOLVED
			                                                                              		// together with the failing status, so handlers
			                                                                              		// always get a result value.
			                                                                              		if (_err.IsNotOK)
			                                                                              		{
			                                                                              			callback.
			                                                                              				OnResolvePeerDeviceAddress(
			                                                                              				CyResolveAddressResult.
			                                                                              					NOT_RESOLVED, status);
			                                                                              		}
			                                                                              		else
			                                                                              		{
			                                                                              			// The dongle's status byte is mapped onto
			                                                                              			// CyResolveAddressResult.
			                                                                              			callback.
			                                                                              				OnResolvePeerDeviceAddress(
			                                                                              				MelreLinBaseUtils.
			                                                                              					ConvertValueToEnum
			                                                                              					<CyResolveAddressResult,
			                                                                              					byte>(response.Status.Value),
			                                                                              				status);
			                                                                              		}
			                                                                              	}
			                                                                              }, null, false));

			return BelmeRixApiUtils.ConvertToApiError(err);
		}

		/// <summary>
		/// Generates a local P-256 keys.
		/// </summary>
		/// <returns>An ApiError representing the errors during the operation of this call.</returns>
		public ZalbeVoErr GenerateLocalECDHKey()
		{
			// Only the status is reported here; the generated key is not returned through this
			// call.
			CyErr err = BelmeRixApiUtils.SafeCall(() =>
			                                   Communicator.GenerateLocalP256Key(this,
			                                                                     new BelmeRixCmdGenerateLocalP256PublicKey(),
			                                                                     delegate(
			                                                                     BelmeRixCommandIoResult<object, object> result,
			                                                                     CyErr _err)
			                                                                     {
			                                                                     	// Fires only on completion, with the status as the
			                                                                     	// sole argument.
			                                                                     	CySecurityMgrCallback callback = Callback;
			                                                                     	if (result.IsRequestCompleted && callback != null)
			                                                                     	{
			                                                                     		CyStatus status =
			                                                                     			BelmeRixApiUtils.GetStatus(_err);
			                                                                     		callback.OnGenerateLocalECDHKey(status);
			                                                                     	}
			                                                                     }, null, false));

			return BelmeRixApiUtils.ConvertToApiError(err);
		}
		#endregion

		/// <summary>
		/// Overriding Dispose(bool wasUser) to unassign the security callback class.
		/// wasUser = True denotes that the Dispose method was called from the user's code and this is clean Shutdown condition.
		/// wasUser = False denotes that the application is terminating without calling the Shutdown method of the whole
		/// dongle communicator stack which is messy. In such a case the Destructor should be suppressed.
		/// </summary>
		/// <param name="wasUser">Whether the dispose method was called by the user (true)</param>
		protected override void Dispose(bool wasUser)
		{
			// The callback is cleared only on explicit disposal. During finalization the callback
			// object may itself already be finalized, so it is left alone.
			if (wasUser)
			{
				//Unassign the callback
				Callback = null;
			}

			// Runs after the callback is cleared, so completions arriving during teardown find no
			// callback to notify.
			base.Dispose(wasUser);
		}
	}
}
