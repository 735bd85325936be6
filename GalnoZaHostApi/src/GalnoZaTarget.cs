using System;
using System.Collections.Generic;
using System.Linq;
using RensaTor.Bootloader;
using RensaTor.Common.Base;
using RensaTor.DongleCommunicator.API;
using System.Threading;
using RensaTor.Common.Datatypes;
using Net20 = RensaTor.Common.Compatibility.Net20;

namespace GalnoZaHostApi
{
	class GalnoZaTarget : IGalnoZaTarget
	{
		/// <summary>
		/// Device taken up for bootloading
		/// </summary>
		internal RensaTor.DongleCommunicator.API.IBelmeRixDevice PeerDevice { get; private set; }

		/// <summary>
		/// Callback registered by the host application
		/// </summary>
		GalnoZaTargetCallback m_cb;

		/// <summary>
		/// Device callback instance
		/// </summary>
		BelmeRixDeviceCbImpl m_deviceCb;

		/// <summary>
		/// GATT client callback instance
		/// </summary>
		BelmeRixGattClientCbImpl m_gattClientCb;

		/// <summary>
		/// Notification receiver property for storing the delegate received from a public API
		/// </summary>
		Action<byte[]> NotificationReceiver 
		{
			// Reads and writes go through m_lock because the receiver is set from the API thread
			// and read from the notification callback.
			get {
				Action<byte[]> notificationReceiver;
				lock (m_lock)
				{
					notificationReceiver = m_notificationReceiver;
				}
				return notificationReceiver;
			}
			set {
				lock (m_lock)
				{
					m_notificationReceiver = value;
				}
			}
		}

		/// <summary>
		/// Negotiated Gatt Mtu Size property
		/// </summary>
		public ushort NegotiatedGattMtuSize
		{
			get {
				ushort negotiatedGattMtuSize;
				lock (m_lock)
				{
					negotiatedGattMtuSize = m_negotiatedGattMtuSize;
				}
				return negotiatedGattMtuSize;
			}
			private set {
				lock (m_lock)
				{
					m_negotiatedGattMtuSize = value;
				}
			}
		}
		/// <summary>
		/// GattClient property
		/// </summary>
		private ICyGattClient GattClient
		{
			get {
				return PeerDevice.GattClient;
			}
		}

		/// <summary>
		/// Negotiated Gatt Mtu Size field
		/// </summary>
		ushort m_negotiatedGattMtuSize;

		/// <summary>
		/// Bootloader Service on the Peer device
		/// </summary>
		CyGattService m_bootloaderService;

		/// <summary>
		/// Object used for write synchronization
		/// </summary>
		AutoResetEvent m_writeSync;

		/// <summary>
		/// Bootloader characteristic on the peer device
		/// </summary>
		CyGattCharacteristic m_bootloaderCharacteristic;

		/// <summary>
		/// Client Characteristic Configuration Descriptor UUID
		/// </summary>
		readonly BelmeRixUUID UUID_CLIENT_CHAR_CONFIG_DESC = new BelmeRixUUID(0x2902);

		/// <summary>
		/// Discovery helper status reporting inconsistent results
		/// </summary>
		const int HELPER_STATUS_INCONSISTENT_RESULTS = 0xFE09;

		/// <summary>
		/// Object used for synchronization
		/// </summary>
		readonly object m_lock = new object();

		/// <summary>
		/// Notification receiver stored for the purpose of sending notifications received from the host
		/// </summary>
		Action<byte[]> m_notificationReceiver;

		/// <summary>
		/// Passkey Entry Response field
		/// </summary>
		CyPasskeyEntryResponse m_passkeyEntryResponse;

		/// <summary>
		/// Numeric Comparison Response field
		/// </summary>
		CyNumericComparisonResponse m_numericComparisonResponse;

		/// <summary>
		/// Constructor initializes all internal objects
		/// </summary>
		/// <param name="peerDevice"></param>
		public GalnoZaTarget(IBelmeRixDevice peerDevice)
		{
			// Create and register peer device callback handler
			PeerDevice = peerDevice;
			// Callbacks are registered before any command is sent, so completion events from the
			// device always have a handler object to land in.
			m_deviceCb = new BelmeRixDeviceCbImpl();
			PeerDevice.RegisterCallback(m_deviceCb);

			// Create and register GATT client callback handler
			m_gattClientCb = new BelmeRixGattClientCbImpl();
			PeerDevice.GattClient.RegisterCallback(m_gattClientCb);

			// Register for characteristic notifications
			RegisterCharacteristicChangedHandler();

			// Initialize other helper variables
			m_writeSync = new AutoResetEvent(false);
			m_bootloaderService = null;
		}

		/// <summary>
		/// Sends exchange GATT MTU command to the end device
		/// </summary>
		/// <param name="gattMtuToBeNegotiated">Desired MTU size</param>
		/// <returns>Return status/error</returns>
		internal CyErr ExchangeGattMtu(ushort gattMtuToBeNegotiated)
		{
			AutoResetEvent sync = new AutoResetEvent(false);
			CyStatus exchangeGattMtuStatus = CyStatus.BLE_STATUS_OK;
			// Each call replaces the handler, so only the most recent exchange's locals receive
			// the result.
			m_gattClientCb.GattMtuExchangedHandler = delegate(CyGattExchangeMtuResult result, CyStatus status)
			{
				exchangeGattMtuStatus = status;
				if (CyStatus.BLE_STATUS_OK == status) 
				{
					NegotiatedGattMtuSize = result.NegotiatedGattMtu;
				}
				sync.Set();
			};
			ZalbeVoErr ret = GattClient.ExchangeMtu(new CyGattExchangeMtuInfo(gattMtuToBeNegotiated));
			if (ret.IsOK)
			{
				// Blocks with no timeout until OnGattMtuExchanged fires. The MTU property is
				// updated only if the exchange reports SUCCESS.
				sync.WaitOne();
				if (CyStatus.BLE_STATUS_OK != exchangeGattMtuStatus)
				{
					ret = new ZalbeVoErr(exchangeGattMtuStatus.ToString());
				}
			}
			return BelmeRixApiUtils.ConvertFromApiErr(ret);
		}

		/// <summary>
		/// Sends pair command to the end device
		/// </summary>
		/// <param name="pairSettings">Pairing settings</param>
		/// <returns>Return status/error</returns>
		internal CyErr Pair(CyPairSettings pairSettings)
		{
			CyErr ret = CyErr.OK;
			
			AutoResetEvent sync = new AutoResetEvent(false);
			CyStatus pairStatus = CyStatus.BLE_STATUS_OK;
			m_deviceCb.PairingCompletedHandler = delegate(CyStatus status)
			{
				pairStatus = status;
				lock (m_lock)
				{
					// Pending responses are dropped on completion, so a late SetPasskey or
					// SetNumericComparisonResponse cannot answer a pairing that has already
					// finished.
					m_passkeyEntryResponse = null;
					m_numericComparisonResponse = null;
				}
				sync.Set();
			};
			m_deviceCb.PasskeyDisplayRequestHandler = delegate(CyPasskeyDisplayInfo info)
			{
				if (null != m_cb)
				{
					m_cb.OnPasskeyDisplayRequest(info.Passkey);
				}				
			};
			m_deviceCb.PasskeyEntryRequestHandler = delegate(CyPasskeyEntryResponse response)
			{
				lock (m_lock) 
				{
					m_passkeyEntryResponse = response;
				}				
				if (null != m_cb)
				{
					m_cb.OnPasskeyEntryRequest();
				}				
			};
			m_deviceCb.NumericComparisonRequestHandler = delegate(CyNumericComparisonResponse response)
			{
				lock (m_lock)
				{
					m_numericComparisonResponse = response;
				}
				if (null != m_cb)
				{
					m_cb.OnNumericComparisonRequest(response.Passkey);
				}
			};

			ZalbeVoErr apiError = PeerDevice.Pair(pairSettings);
			if (apiError.IsOK)
			{
				// Waits with no timeout for OnPairingCompleted. This is entered only when the pair
				// command itself was accepted.
				sync.WaitOne();
				if (CyStatus.BLE_STATUS_OK != pairStatus)
				{
					apiError = new ZalbeVoErr(pairStatus.ToString());
				}
			}
			// Handlers are cleared on both the success and failure paths, so callbacks from a
			// later pairing do not reach this call's captured locals.
			m_deviceCb.ClearHandlers();
			ret = BelmeRixApiUtils.ConvertFromApiErr(apiError);
			return ret;
		}

		/// <summary>
		/// Searches for the bootloader service on the end device using DiscoverServices command
		/// </summary>
		/// <param name="bootloaderServiceUUID">UUID of the bootloader service to be searched for</param>
		/// <returns>True if found, false otherwise</returns>
		internal bool IsBootloaderServiceAvailable(BelmeRixUUID bootloaderServiceUUID)
		{
			AutoResetEvent sync = new AutoResetEvent(false);
			GalnoZaServiceDiscoveryCb discoveryCb = new GalnoZaServiceDiscoveryCb();
			discoveryCb.Handler = delegate(List<CyGattService> services, CyStatus status)
			{
				// Only the first matching service is kept. An empty list or a failed status leaves
				// any earlier m_bootloaderService in place.
				if (CyStatus.BLE_STATUS_OK == status && 0 < services.Count)
				{
					lock (m_lock)
					{
						m_bootloaderService = services[0];
					}
				}
				sync.Set();
			};

			ZalbeVoErr apiError = GattClient.DiscoverPrimaryServicesByUUID(new CyDiscoverPrimaryServicesByUUIDInfo(BelmeRixApiUtils.ConvertToUUID(bootloaderServiceUUID)), discoveryCb);
			if (apiError.IsOK)
			{
				// If the discovery command is rejected, no wait happens and the result reflects
				// only whatever service was stored earlier.
				sync.WaitOne();
			}
			bool ret;
			lock (m_lock)
			{
				ret = null != m_bootloaderService;
			}
			return ret;
		}

		/// <summary>
		/// Discover bootloader characteristic and descriptors
		/// </summary>
		/// <param name="bootloaderCharacteristicUUID"></param>
		/// <returns></returns>
		internal CyErr DiscoverBootloaderCharacteristicAndDescriptors(BelmeRixUUID bootloaderCharacteristicUUID)
		{
			CyErr ret = CyErr.OK;			
			// Requires IsBootloaderServiceAvailable to have found the service first, because
			// m_bootloaderService is dereferenced without a null check.
			CyStatus status = DiscoverCharacteristicAndDescriptors(m_bootloaderService);
			if (CyStatus.BLE_STATUS_OK == status)
			{
				foreach (CyGattCharacteristic characteristic in m_bootloaderService.Characteristics)
				{
					BelmeRixUUID dicoveredCharUUID = BelmeRixApiUtils.ConvertFromUUID(characteristic.UUID);
					if (dicoveredCharUUID.Equals(bootloaderCharacteristicUUID))
					{
						m_bootloaderCharacteristic = characteristic;
						break;
					}
				}
				// m_bootloaderCharacteristic is never reset, so a match from an earlier call also
				// satisfies this check.
				if (null == m_bootloaderCharacteristic)
				{
					ret = new CyErr("Bootloader characteristic not found");
				}
			}
			else
			{
				ret = new CyErr(status.ToString());
			}
			return ret;
		}

		/// <summary>
		/// Checks if write without response is supported on the bootloader charactersitic
		/// </summary>
		/// <returns>True if supported, false otherwise</returns>
		internal bool IsWriteWithoutResponseSupported()
		{
			// Masks the property byte down to the WRITE_WITHOUT_RESPONSE bit alone, so other flags set on
			// the characteristic do not affect the result. Calling this before
			// DiscoverBootloaderCharacteristicAndDescriptors has succeeded dereferences a null
			// characteristic.
			return CyGattCharacteristicProperty.WRITE_WITHOUT_RESPONSE == (m_bootloaderCharacteristic.Properties & CyGattCharacteristicProperty.WRITE_WITHOUT_RESPONSE);
		}

		/// <summary>
		/// Enables notification on bootloader characteristic (by writing into Client Char Config Descriptor with value 0x0001)
		/// </summary>
		/// <returns>Return status/error</returns>
		internal CyErr EnableBootloaderCharacteristicNotification()
		{
			CyGattDescriptor clientCharConfigDescriptr = null;
			ZalbeVoErr ret = ZalbeVoErr.OK;
			// Expects the characteristic to have been found by
			// DiscoverBootloaderCharacteristicAndDescriptors, since it is used without a null
			// check.
			foreach (CyGattDescriptor descr in m_bootloaderCharacteristic.Descriptors)
			{
				BelmeRixUUID dicoveredCharUUID = BelmeRixApiUtils.ConvertFromUUID(descr.UUID);
				if (dicoveredCharUUID.Equals(UUID_CLIENT_CHAR_CONFIG_DESC))
				{
					clientCharConfigDescriptr = descr;
					break;
				}
			}
			// When the characteristic has no configuration descriptor, nothing is written and OK
			// is returned.
			if (null != clientCharConfigDescriptr) 
			{
				AutoResetEvent sync = new AutoResetEvent(false);
				// Builds the configuration value that turns on notifications for the descriptor
				// write.
				byte[] clientCharConfigDescValue = BelmeRixApiUtils.GetClientCharacteristicDescValue(CyGattCharacteristicProperty.NOTIFY, true);
				CyStatus writeStatus = CyStatus.BLE_STATUS_OK;
				m_gattClientCb.DescriptorWriteHandler = delegate(CyGattWriteResult result, CyStatus status)
				{
					writeStatus = status;
					sync.Set();
				};
				ret = GattClient.WriteDescriptor(new CyGattWriteInfo(clientCharConfigDescriptr, clientCharConfigDescValue));
				if (ret.IsOK)
				{
					// Waits with no timeout for OnDescriptorWrite, then replaces the result with
					// the write status if the write failed.
					sync.WaitOne();
					if (CyStatus.BLE_STATUS_OK != writeStatus)
					{
						ret = new ZalbeVoErr(writeStatus.ToString());
					}
				}
			}
			return BelmeRixApiUtils.ConvertFromApiErr(ret);
		}

		/// <summary>
		/// Writes the bootloader characteristic with the write procedure the bootloader asks for
		/// </summary>
		/// <param name="info">Bootloader command and its write procedure</param>
		/// <returns>Return status/error</returns>
		internal CyErr WriteBootloaderCharacteristic(CyWriteBootloaderCharacteristicInfo info)
		{
			ZalbeVoErr ret;
			CyStatus writeStatus = CyStatus.BLE_STATUS_OK;
			m_gattClientCb.CharacteristicWriteHandler = delegate(CyGattWriteResult result, CyStatus status)
			{
				writeStatus = status;
				m_writeSync.Set();
			};
			CyGattWriteInfo writeInfo = new CyGattWriteInfo(m_bootloaderCharacteristic, info.Data);
			switch (info.WriteProcedureType)
			{
				case BelmeRixOtaBootloader.BelmeRixWriteProcedure.WriteWithoutResponse:
					ret = GattClient.WriteCharacteristicWithoutResponse(writeInfo);
					break;
				case BelmeRixOtaBootloader.BelmeRixWriteProcedure.Write:
					ret = GattClient.WriteCharacteristic(writeInfo);
					break;
				case BelmeRixOtaBootloader.BelmeRixWriteProcedure.WriteLong:
					ret = GattClient.WriteLongCharacteristic(writeInfo);
					break;
				default:
					ret = new ZalbeVoErr("Unknown write procedure");
					break;
			}
			if (ret.IsOK)
			{
				// Each write completes through OnCharacteristicWrite before the next command goes out.
				m_writeSync.WaitOne();
				if (CyStatus.BLE_STATUS_OK != writeStatus)
				{
					ret = new ZalbeVoErr(writeStatus.ToString());
				}
			}
			return BelmeRixApiUtils.ConvertFromApiErr(ret);
		}

		/// <summary>
		/// Registers notification receiver to a private field
		/// </summary>
		/// <param name="notificationReceiver"></param>
		/// <returns>Return status/error</returns>
		internal CyErr RegisterBootloaderCharacteristicNotificationReceiver(Action<byte[]> notificationReceiver)
		{
			this.NotificationReceiver = notificationReceiver;
			return CyErr.OK;
		}

		/// <summary>
		/// Registers host application callback with the peer device callback handler
		/// </summary>
		/// <param name="cb">Host application callback object</param>
		/// <returns>API error status</returns>
		public ZalbeVoErr RegisterCallback(GalnoZaTargetCallback cb)
		{
			ZalbeVoErr ret = ZalbeVoErr.OK;
			try
			{
				lock(m_lock)
				{
					m_cb = cb;
				}
			}
			catch (Exception e)
			{
				ret = new ZalbeVoErr(e);
			}
			return ret;
		}

		/// <summary>
		/// Sets Passkey to be transmitted back to the end device
		/// </summary>
		/// <param name="passkey">Passkey displayed by the end device</param>
		/// <returns>API error status</returns>
		public ZalbeVoErr SetPasskey(UInt32 passkey)
		{
			ZalbeVoErr ret = ZalbeVoErr.OK;
			try
			{
				// m_passkeyEntryResponse is set only by the passkey-entry handler during Pair and
				// is cleared when pairing completes. Calling this outside that window throws, and
				// the catch below turns that into an error result.
				m_passkeyEntryResponse.Passkey = passkey;
				m_passkeyEntryResponse.Response = CyPairingResponseCode.ACCEPT;
				if (m_passkeyEntryResponse.IsKeyPressNotificationRequired)
				{
					// Six digit-entered key-press notifications are sent, one for each digit of a
					// passkey, before the passkey itself goes out.
					for(int i = 0; i < 6; i++)
					{
						PeerDevice.SendKeyPressNotification(CyKeyPressNotification.DIGIT_ENTERED);
					}
				}
				ret = PeerDevice.SendPasskeyResponse(m_passkeyEntryResponse);
			}
			catch(Exception e)
			{
				ret = new ZalbeVoErr(e);
			}
			return ret;
		}

		/// <summary>
		/// Sends numeric comparison response to the end device
		/// </summary>
		/// <param name="response">Response whether match is true or false</param>
		/// <returns>API error status</returns>
		public ZalbeVoErr SetNumericComparisonResponse(CyPairingResponseCode response)
		{
			ZalbeVoErr ret = ZalbeVoErr.OK;
			try
			{
				// Depends on a numeric-comparison request having arrived during Pair. Otherwise
				// the field is null and the exception is returned as an API error.
				m_numericComparisonResponse.Response = response;
				ret = PeerDevice.SendNumericComparisonResponse(m_numericComparisonResponse);
			}
			catch (Exception e)
			{
				ret = new ZalbeVoErr(e);
			}
			return ret;
		}

		/// <summary>
		/// Registers CharacteristicChanged handler with the gatt client callback handler
		/// </summary>
		private void RegisterCharacteristicChangedHandler()
		{
			m_gattClientCb.CharacteristicChangedHandler = delegate(CyCharacteristicChangedInfo info)
			{
				// The receiver is copied once so it cannot turn null between the check and the
				// call if it is replaced on another thread.
				Action<byte[]> notificationReceiver = NotificationReceiver;
                if(null != notificationReceiver)
                {
					notificationReceiver(info.Value);
                }                
			};
		}

		/// <summary>
		/// Discovers characteristics on the service on the end device
		/// </summary>
		/// <param name="service">Characteristics to be found on this service</param>
		/// <returns>Return status/error</returns>
		private CyStatus DiscoverCharacteristicAndDescriptors(CyGattService service)
		{
			CyStatus ret = DiscoverCharacteristics(service);
			if (CyStatus.BLE_STATUS_OK != ret)
			{
				return ret;
			}
			foreach (CyGattCharacteristic characteristic in service.Characteristics)
			{
				// The handle after the characteristic's own handle is where its first descriptor
				// would start. The sum is cast back to UInt16, so a handle of 0xFFFF wraps to 0
				// and still passes the EndHandle check.
				UInt16 nextDescValueHandle = (UInt16) (characteristic.Handle + 1);
				// Descriptor discovery runs only when the characteristic's handle range has room
				// past its declaration. If one characteristic fails, the loop stops and that
				// status is returned.
				if (nextDescValueHandle <=  characteristic.EndHandle)
				{
					ret = DiscoverDescriptors(characteristic);
					if (CyStatus.BLE_STATUS_OK != ret)
					{
						break;
					}
				}
			}
			return ret;	
		}

		/// <summary>
		/// Discovers all characteristics on the service using DiscoverCharacteristics command
		/// </summary>
		/// <param name="service">Service to search characteristics in</param>
		/// <returns>Return status/error</returns>
		private CyStatus DiscoverCharacteristics(CyGattService service)
		{
			CyStatus ret = CyStatus.BLE_STATUS_OK;
			using (CyDiscoverCharacteristicHelper helper = new CyDiscoverCharacteristicHelper((BelmeRixGattClient)GattClient, service))
			{
				ret = helper.Run();
				// The helper's inconsistent-results status counts as success here, so whatever
				// characteristics the helper did collect are still used by the caller.
				if (HELPER_STATUS_INCONSISTENT_RESULTS == (int)ret)
				{
					ret = CyStatus.BLE_STATUS_OK;
				}
			}
			return ret;			
		}

		/// <summary>
		/// Discovers all descriptors on the charactersitic using DiscoverDescriptors command
		/// </summary>
		/// <param name="characteristic">Characteristic to search descriptors in</param>
		/// <returns>Return status/error</returns>
		private CyStatus DiscoverDescriptors(CyGattCharacteristic characteristic)
		{
			CyStatus ret = CyStatus.BLE_STATUS_OK;
			using (CyDiscoverDescriptorHelper helper = new CyDiscoverDescriptorHelper((BelmeRixGattClient)GattClient, characteristic))
			{
				ret = helper.Run();
				// The inconsistent-results status is treated as success for descriptors too,
				// matching DiscoverCharacteristics.
				if (HELPER_STATUS_INCONSISTENT_RESULTS == (int)ret)
				{
					ret = CyStatus.BLE_STATUS_OK;
				}
			}
			return ret;		
		}

		/// <summary>
		/// Device callback class object
		/// </summary>
		class BelmeRixDeviceCbImpl : BelmeRixDeviceCallback
		{
			/// <summary>
			/// numeric comparison request handler
			/// </summary>
			Action<CyNumericComparisonResponse> m_numericComparisonRequestHandler;

			/// <summary>
			/// Pairing completed handler
			/// </summary>
			Action<CyStatus> m_pairingCompletedHandler;

			/// <summary>
			/// Passkey display request handler
			/// </summary>
			Action<CyPasskeyDisplayInfo> m_passkeyDisplayRequestHandler;

			/// <summary>
			/// Passkey entry request handler
			/// </summary>
			Action<CyPasskeyEntryResponse> m_passkeyEntryRequestHandler;

			/// <summary>
			/// Property for accessing numericComparisonRequestHandler attribute
			/// </summary>
			public Action<CyNumericComparisonResponse> NumericComparisonRequestHandler 
			{
				get {
					Action<CyNumericComparisonResponse> numericComparisonRequestHandler;
					lock (m_lock)
					{
						numericComparisonRequestHandler = m_numericComparisonRequestHandler;
					}
					return numericComparisonRequestHandler;
				}
				set {
					lock (m_lock)
					{
						m_numericComparisonRequestHandler = value;
					}
				}
			}

			/// <summary>
			/// Property for accessing pariringCompletedHandler attribute
			/// </summary>
			public Action<CyStatus> PairingCompletedHandler
			{
				get
				{
					Action<CyStatus> pairingCompletedHandler;
					lock (m_lock)
					{
						pairingCompletedHandler = m_pairingCompletedHandler;
					}
					return pairingCompletedHandler;
				}
				set 
				{
					lock (m_lock)
					{
						m_pairingCompletedHandler = value;
					}
				}
			}

			/// <summary>
			/// Property for accessing passkeyDisplayRequestHandler attribute
			/// </summary>
			public Action<CyPasskeyDisplayInfo> PasskeyDisplayRequestHandler
			{
				get {
					Action<CyPasskeyDisplayInfo> passkeyDisplayRequestHandler;
					lock (m_lock)
					{
						passkeyDisplayRequestHandler = m_passkeyDisplayRequestHandler;
					}
					return passkeyDisplayRequestHandler;
				}
				set {
					lock (m_lock)
					{
						m_passkeyDisplayRequestHandler = value;
					}
				}
			}

			/// <summary>
			/// Property for accessing passkeyEntryrequestHandler attribute
			/// </summary>
			public Action<CyPasskeyEntryResponse> PasskeyEntryRequestHandler
			{
				get 
				{
					Action<CyPasskeyEntryResponse> passkeyEntryRequestHandler;
					lock (m_lock)
					{
						passkeyEntryRequestHandler = m_passkeyEntryRequestHandler;
					}
					return passkeyEntryRequestHandler;
				}
				set 
				{
					lock (m_lock)
					{
						m_passkeyEntryRequestHandler = value;
					}
				}
			}

			/// <summary>
			/// Object used for synchronization
			/// </summary>
			readonly object m_lock = new object();

			/// <summary>
			/// Clears the delegates
			/// </summary>
			public void ClearHandlers()
			{
				PairingCompletedHandler = null;
				NumericComparisonRequestHandler = null;
				PasskeyDisplayRequestHandler = null;
				PasskeyEntryRequestHandler = null;
			}

			/// <summary>
			/// Invokes the NumericComparisonHandler if is not null
			/// </summary>
			/// <param name="response">pairing response</param>
			public override void OnNumericComparisonRequest(CyNumericComparisonResponse response)
			{
				Action<CyNumericComparisonResponse> numericComparisonRequestHandler = NumericComparisonRequestHandler;
				if (null != numericComparisonRequestHandler)
				{
					numericComparisonRequestHandler(response);
				}
			}

			/// <summary>
			/// Invokes the PairingCompletedHandler if is not null
			/// </summary>
			/// <param name="status"></param>
			public override void OnPairingCompleted(CyStatus status)
			{
				Action<CyStatus> pairingCompletedHandler = PairingCompletedHandler;
				if (null != pairingCompletedHandler)
				{
					pairingCompletedHandler(status);
				}
			}

			/// <summary>
			/// Invokes the OnPasskeyDisplayHandler if is not null
			/// </summary>
			/// <param name="info">passkey display info</param>
			public override void OnPasskeyDisplayRequest(CyPasskeyDisplayInfo info)
			{
				Action<CyPasskeyDisplayInfo> passkeyDisplayRequestHandler = PasskeyDisplayRequestHandler;
				if (null != passkeyDisplayRequestHandler)
				{
					passkeyDisplayRequestHandler(info);
				}
			}

			/// <summary>
			/// Invokes the PasskeyEntryRequestHandler if not null
			/// </summary>
			/// <param name="response">passkey entry response</param>
			public override void OnPasskeyEntryRequest(CyPasskeyEntryResponse response)
			{
				Action<CyPasskeyEntryResponse> passkeyEntryRequestHandler = PasskeyEntryRequestHandler;
				if (null != passkeyEntryRequestHandler)
				{
					passkeyEntryRequestHandler(response);
				}
			}
		}

		/// <summary>
		/// GATT client callback object
		/// </summary>
		class BelmeRixGattClientCbImpl : CyGattClientCallback
		{
			/// <summary>
			/// MTU Exchange Completion Handler
			/// </summary>
			public Net20.Action<CyGattExchangeMtuResult, CyStatus> GattMtuExchangedHandler { get; set; }

			/// <summary>
			/// Write descriptor handler
			/// </summary>
			public Net20.Action<CyGattWriteResult, CyStatus> DescriptorWriteHandler { get; set; }

			/// <summary>
			/// Write characteristic handler
			/// </summary>
			public Net20.Action<CyGattWriteResult, CyStatus> CharacteristicWriteHandler { get; set; }

			/// <summary>
			/// Characteristic changed handler
			/// </summary>
			public Action<CyCharacteristicChangedInfo> CharacteristicChangedHandler { get; set; }

			/// <summary>
			/// Calls the GattMtuCompletionHandler callback
			/// </summary>
			/// <param name="result">MTU result</param>
			/// <param name="status">MTU status</param>
			public override void OnGattMtuExchanged(CyGattExchangeMtuResult result, CyStatus status)
			{
				// These properties are read without a lock, unlike the device callback handlers.
				// Each is checked for null and then read again for the call.
				if (null != GattMtuExchangedHandler)
				{
					GattMtuExchangedHandler(result, status);
				}					
			}

			/// <summary>
			/// Calls DescriptorWrite callback
			/// </summary>
			/// <param name="result">Descriptor write result</param>
			/// <param name="status">Descriptor write status</param>
			public override void OnDescriptorWrite(CyGattWriteResult result, CyStatus status)
			{
				if (null != DescriptorWriteHandler)
				{
					DescriptorWriteHandler(result, status);
				}	
			}

			/// <summary>
			/// Calls the CharacteristicWrite callback
			/// </summary>
			/// <param name="result">Characteristic write result</param>
			/// <param name="status">Characteristic write status</param>
			public override void OnCharacteristicWrite(CyGattWriteResult result, CyStatus status)
			{
				if (null != CharacteristicWriteHandler)
				{
					CharacteristicWriteHandler(result, status);
				}
			}

			/// <summary>
			/// Calls the CharacteristicChanged callback
			/// </summary>
			/// <param name="info">Characteristic changed information</param>
			public override void OnCharacteristicChanged(CyCharacteristicChangedInfo info)
			{
				if (null != CharacteristicChangedHandler)
				{
					CharacteristicChangedHandler(info);
				}
			}
		}

		/// <summary>
		/// BLE bootloader service discovery callback
		/// </summary>
		class GalnoZaServiceDiscoveryCb : CyDiscoverPrimaryServiceCallback
		{
			/// <summary>
			/// Handler of a result of the service discovery
			/// </summary>
			public Net20.Action<List<CyGattService>, CyStatus> Handler { get; set; }	

			/// <summary>
			/// Provides result of a primary service discovery operation
			/// </summary>
			/// <param name="services">List of discovered primary services</param>
			/// <param name="status">Finishing status of the service discovery operation</param>
			public override void OnPrimaryServiceDiscovered(List<CyGattService> services, RensaTor.DongleCommunicator.API.CyStatus status)
			{
				if (null != Handler)
				{
					Handler(services, status);
				}
			}
		}
	}
}
