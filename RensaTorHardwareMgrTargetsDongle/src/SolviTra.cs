using System;
using RensaTor.Common.Hardware;
using CyUtils.Logger;
using RensaTor.Common.Hardware.Dongle;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    /// <summary>
    /// Dongle communicator
    /// </summary>
    public class SolviTra : ISolviTra, IBelmeRixTargetCommunicator
    {
        #region Private Variables

        /// <summary>
        /// Target for which communicator is being instantiated
        /// </summary>
        private IBelmeRixDongleTarget m_target;

        /// <summary>
        /// Object to get exclusive access to this communicator
        /// </summary>
        private readonly object m_lock = new object();

        #endregion

        #region Public Variables
        /// <summary>
        /// Channel associated with communicator
        /// </summary>
        public IBelmeRixDongleChannel Channel
        {
            get
            {
                // The 'as' cast gives null when the target's channel is not a dongle channel.
                // Every request method then passes or dereferences that null. m_target must be
                // non-null before this is read, or it throws NullReferenceException.
                return m_target.Channel as IBelmeRixDongleChannel;
            }
        }

        /// <summary>
        /// Dongle channel manager associated with communicator
        /// </summary>
        public BelmeRixDongleChannelMgr ChannelMgr
        {
            get
            {
                // This reads Channel first, so it needs a dongle channel. The cast gives null when
                // the manager is not a BelmeRixDongleChannelMgr, and QueueRequest then throws
                // NullReferenceException.
                return Channel.ChannelMgr as BelmeRixDongleChannelMgr;
            }
        }

        /// <summary>
        /// Return the command logger associated with the application
        /// </summary>
        private BelmeRixCmdLogHelper CmdLogger
        {
            get
            {
                // The logger is fetched from the application plugin on every read, so nothing is
                // cached in this communicator.
                return BelmeRixDongleTransportPlugin.GetAppPlugin().CmdLogger;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public SolviTra()
        {
            // No target is set here. Channel and ChannelMgr dereference m_target, so every request
            // method needs it assigned first.
            m_target = null;
        }

        /// <summary>
        /// Function to initialize the connected Bluetooth device stack. This function must be called after target is detected and connected.
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void InitializeBleStack<Ttag>(object sender, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, Boolean sync)
        {
            (Channel as BelmeRixDongleTransportChannel).InitializeBleStack<Ttag>(sender, cb, tagData, sync);
        }

        /// <summary>
        /// Function to reset Bluetooth device stack. The response received on the channel might loose synchronization and may allow 
        /// RensaTor SW to have few retries on request and received responses. RensaTor will recover on the current request.
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void ResetBleStack<Ttag>(object sender, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, Boolean sync)
        {
            (Channel as BelmeRixDongleTransportChannel).ResetBleStack<Ttag>(sender, cb, tagData, sync);
        }

        /// <summary>
        /// API to read the stack version information from dongle. Read by command CMD_GET_BLE_STACK_VERSION
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="info">BelmeRixCmdGetBleStackVersion information</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void GetBleStackVersion<Ttag>(object sender, BelmeRixCmdGetBleStackVersion info, BelmeRixCommandRequestCallback<BelmeRixEvtGetBleStackVersionRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // The wrapper adapts the untyped response into the typed callback. The 'as' cast
            // yields null when the payload is of another type, and cb is still invoked with that
            // null and the status. The info argument is not passed to this request.
            BelmeRixGetBleStackVersionRequest<Ttag> req = new BelmeRixGetBleStackVersionRequest<Ttag>(sender, Channel, (cbData, status, tag) =>
            {
                // A null callback is allowed. The request is still queued and can still be waited
                // on.
                if (cb != null)
                {
                    cb(cbData as BelmeRixEvtGetBleStackVersionRsp, status, tag);
                }
            }, tagData, sync);

            // The request must be queued before any wait. Waiting first would leave nothing to
            // complete it and would block the caller indefinitely.
            ChannelMgr.QueueRequest(req);

            // The sync flag is both stored in the request and acted on here. With false the method
            // returns at once, and completion is reported only through cb.
            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to read the received signal strength from dongle. Read by command CMD_GET_RSSI
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="info">BelmeRixCmdGet Rssi information</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void GetRssi<Ttag>(object sender, BelmeRixCmdGetRssi info, BelmeRixCommandRequestCallback<BelmeRixEvtGetRssiRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // As in the other typed reads, a payload of the wrong type reaches cb as null. The
            // info argument is not passed to this request.
            BelmeRixGetRssiRequest<Ttag> req = new BelmeRixGetRssiRequest<Ttag>(sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    cb(cbData as BelmeRixEvtGetRssiRsp, status, tag);
                }
            }, tagData, sync);

            // Queue first, then block if sync. Reversing the order would wait on a request that
            // nobody is processing.
            ChannelMgr.QueueRequest(req);

            // With sync false the caller gets no result here, only the later callback.
            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to cancel the pending requests. Request is canceled by sending command CMD_CANCEL_LAST_PENDING_REQ.
        /// Response for this command will have individual responses of just pending commands canceled in BelmeRixAsyncRequest.cs
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data.
        /// This function always blocks until the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="info">BelmeRixCancelRequestInfo information</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        public void CancelPendingRequestSync<Ttag>(object sender, BelmeRixCancelRequestInfo info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData)
        {
            // This is the only request built without a sync argument. Whether it blocks is decided
            // below by the request's state, not by the caller.
            BelmeRixCancelPendingRequestSync<Ttag> req = new BelmeRixCancelPendingRequestSync<Ttag>(info, sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    // The payload is passed on uncast, because this request's callback takes
                    // Object.
                    cb(cbData, status, tag);
                }
            }, tagData);

            ChannelMgr.QueueRequest(req);

            // The state is checked straight after queuing. A request already marked CANCELED is
            // disposed here and the method returns without waiting, so the caller is not blocked
            // on a request that will never complete.
            if (req.State == BelmeRixCommandRequestState.CANCELED)
            {
                req.Dispose();
                return;
            }

            // Every other outcome blocks until the request completes. This method has no sync
            // flag, so the caller is always held here.
            req.WaitForCompletion();
        }

        /// <summary>
        /// API to set the input and output capabilities of connected Bluetooth device.  Cmd set device IO capabilities are sent through this function
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="info">BelmeRixCmdSetDeviceIoCapabilities information</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void SetDeviceIoCapabilities<Ttag>(object sender, BelmeRixCmdSetDeviceIoCapabilities info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // The info object travels with the request. Its fields are read when the request is
            // processed, not here.
            BelmeRixSetDeviceIoCapabilitiesRequest<Ttag> req = new BelmeRixSetDeviceIoCapabilitiesRequest<Ttag>(info, sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    // The payload goes through uncast, since this callback is typed Object.
                    cb(cbData, status, tag);
                }
            }, tagData, sync);

            // Queuing order decides the order in which the dongle sees the commands.
            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                // This blocks the calling thread until the request completes. Calling it with sync
                // true from the thread that processes the queue would stop that thread waiting on
                // itself.
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to get the input and output capabilities of connected Bluetooth device. Read by command CMD_GET_DEVICE_IO_CAPABILITIES
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void GetDeviceIoCapabilities<Ttag>(object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetDeviceIoCapabilitiesRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // A response that is not BelmeRixEvtGetDeviceIoCapabilitiesRsp reaches cb as null
            // alongside the status.
            BelmeRixGetDeviceIoCapabilitiesRequest<Ttag> req = new BelmeRixGetDeviceIoCapabilitiesRequest<Ttag>(sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    cb(cbData as BelmeRixEvtGetDeviceIoCapabilitiesRsp, status, tag);
                }
            }, tagData, sync);

            // The request goes to the shared channel manager, so it runs after anything already
            // queued.
            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to get the unique bluetooth device address of connected Bluetooth device.
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="info">BelmeRixCmdGetLocalBDAddr information</param>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void GetLocalBDAddress<Ttag>(BelmeRixCmdGetLocalBDAddr info, object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetLocalBDAddrRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            (Channel as BelmeRixDongleTransportChannel).GetLocalBDAddress<Ttag>(info, sender, cb, tagData, sync);
        }

        /// <summary>
        /// API to set the unique Bluetooth device address of connected Bluetooth device.
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="info">BelmeRixCmdSetLocalBDAddr information</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void SetLocalBDAddress<Ttag>(object sender, BelmeRixCmdSetLocalBDAddr info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // The new address goes in info. The callback gets an untyped payload.
            BelmeRixSetLocalBDAddrRequest<Ttag> req = new BelmeRixSetLocalBDAddrRequest<Ttag>(info, sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    cb(cbData, status, tag);
                }
            }, tagData, sync);

            // Any wait below starts only after the request is in the queue.
            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to get the unique Bluetooth device address of remotely connected peer Bluetooth device.
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="info">BelmeRixCmdGetPeerBDAddr information</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void GetPeerBDAddress<Ttag>(object sender, BelmeRixCmdGetPeerBDAddr info, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerBDAddrRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // info carries the peer to query. A payload of another type reaches cb as null.
            BelmeRixGetPeerBDAddrRequest<Ttag> req = new BelmeRixGetPeerBDAddrRequest<Ttag>(info, sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    cb(cbData as BelmeRixEvtGetPeerBDAddrRsp, status, tag);
                }
            }, tagData, sync);

            // This is queued behind any earlier requests on the same manager.
            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to get the connection handle(peripheral,collector) of remotely connected peer Bluetooth device.
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="info">BelmeRixCmdGetPeerDeviceHandle information</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void GetPeerDeviceHandle<Ttag>(object sender, BelmeRixCmdGetPeerDeviceHandle info, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceHandleRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // As with the other peer queries, a payload of the wrong type is delivered to cb as
            // null.
            BelmeRixGetPeerDeviceHandleRequest<Ttag> req = new BelmeRixGetPeerDeviceHandleRequest<Ttag>(info, sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    cb(cbData as BelmeRixEvtGetPeerDeviceHandleRsp, status, tag);
                }
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to get Bluetooth device name of connected Bluetooth device.
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void GetLocalDeviceName<Ttag>(object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetLocalDeviceNameRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // No input object is needed. A mismatched payload reaches cb as null.
            BelmeRixGetLocalDeviceNameRequest<Ttag> req = new BelmeRixGetLocalDeviceNameRequest<Ttag>(sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    cb(cbData as BelmeRixEvtGetLocalDeviceNameRsp, status, tag);
                }
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to set Bluetooth device name of connected Bluetooth device.
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="info">BelmeRixCmdSetLocalDeviceName information</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void SetLocalDeviceName<Ttag>(object sender, BelmeRixCmdSetLocalDeviceName info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // The name is carried in info, and the callback receives the payload uncast.
            BelmeRixSetLocalDeviceNameRequest<Ttag> req = new BelmeRixSetLocalDeviceNameRequest<Ttag>(info, sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    cb(cbData, status, tag);
                }
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to get the connection parameters and security status of gap connection on Bluetooth device.
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void GetConnectionParameters<Ttag>(object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetConnectionParametersRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // A payload that is not BelmeRixEvtGetConnectionParametersRsp reaches cb as null.
            BelmeRixGetConnectionParametersRequest<Ttag> req = new BelmeRixGetConnectionParametersRequest<Ttag>(sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    cb(cbData as BelmeRixEvtGetConnectionParametersRsp, status, tag);
                }
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to set the default connection parameters and security status of gap connection on Bluetooth device.
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="info">BelmeRixCmdSetConnectionParameters information</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void SetConnectionParameters<Ttag>(object sender, BelmeRixCmdSetConnectionParameters info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // The parameters in info are sent as they are. Nothing is checked here.
            BelmeRixSetConnectionParametersRequest<Ttag> req = new BelmeRixSetConnectionParametersRequest<Ttag>(info, sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    cb(cbData, status, tag);
                }
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to get the scan parameters and security status of gap connection on Bluetooth device.
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void GetScanParameters<Ttag>(object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetScanParametersRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // A mismatched payload reaches cb as null together with the status.
            BelmeRixGetScanParametersRequest<Ttag> req = new BelmeRixGetScanParametersRequest<Ttag>(sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    cb(cbData as BelmeRixEvtGetScanParametersRsp, status, tag);
                }
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to set the scan parameters and security status of gap connection on Bluetooth device.
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="info"> BelmeRixCmdSetScanParameters information</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void SetScanParameters<Ttag>(object sender, BelmeRixCmdSetScanParameters info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // The parameters in info are sent as they are. Nothing is checked here.
            BelmeRixSetScanParametersRequest<Ttag> req = new BelmeRixSetScanParametersRequest<Ttag>(info, sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    cb(cbData, status, tag);
                }
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to get local device security of dongle. Read by command CMD_GET_LOCAL_DEVICE_SECURITY
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param> 
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void GetLocalDeviceSecurity<Ttag>(object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetLocalDeviceSecurityRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // A payload that is not BelmeRixEvtGetLocalDeviceSecurityRsp reaches cb as null.
            BelmeRixGetLocalDeviceSecurityRequest<Ttag> req = new BelmeRixGetLocalDeviceSecurityRequest<Ttag>(sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    cb(cbData as BelmeRixEvtGetLocalDeviceSecurityRsp, status, tag);
                }
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to set local device security of connected Bluetooth device read by command CMD_SET_LOCAL_DEVICE_SECURITY
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="info">BelmeRixCmdSetLocalDeviceSecurity type, the input parameters to the request</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void SetLocalDeviceSecurity<Ttag>(object sender, BelmeRixCmdSetLocalDeviceSecurity info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // The settings go in info, and the callback receives the payload uncast.
            BelmeRixSetLocalDeviceSecurityRequest<Ttag> req = new BelmeRixSetLocalDeviceSecurityRequest<Ttag>(info, sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    cb(cbData, status, tag);
                }
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to get peer device security of a device connected to dongle. Read by command CMD_GET_PEER_DEVICE_SECURITY
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="info">BelmeRixCmdGetPeerDeviceSecurity type, the input parameters to the request</param>        
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>               
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void GetPeerDeviceSecurity<Ttag>(object sender, BelmeRixCmdGetPeerDeviceSecurity info, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceSecurityRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // info selects the peer. A payload of another type reaches cb as null.
            BelmeRixGetPeerDeviceSecurityRequest<Ttag> req = new BelmeRixGetPeerDeviceSecurityRequest<Ttag>(info, sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    cb(cbData as BelmeRixEvtGetPeerDeviceSecurityRsp, status, tag);
                }
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to get the list of bonded device list of dongle. Read by command CMD_GET_BONDED_DEVICE_LIST
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void GetBondedDevicesList<Ttag>(object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetBondedDevicesListRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // A mismatched payload reaches cb as null.
            BelmeRixGetBondedDevicesListRequest<Ttag> req = new BelmeRixGetBondedDevicesListRequest<Ttag>(sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    cb(cbData as BelmeRixEvtGetBondedDevicesListRsp, status, tag);
                }
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to get the list of whitelist of the dongle. Read by command CMD_GET_WHITE_LIST
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void GetWhiteList<Ttag>(object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetWhiteListRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // A mismatched payload reaches cb as null.
            BelmeRixGetWhiteListRequest<Ttag> req = new BelmeRixGetWhiteListRequest<Ttag>(sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    cb(cbData as BelmeRixEvtGetWhiteListRsp, status, tag);
                }
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to add device to white list of the dongle. Done by command CMD_ADD_DEVICE_TO_WHITE_LIST
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="info"> BelmeRixCmdAddDeviceToWhiteList information</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void AddDeviceToWhiteList<Ttag>(object sender, BelmeRixCmdAddDeviceToWhiteList info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // The device to add travels in info. Nothing is checked here for duplicates or for a
            // full list.
            BelmeRixAddDeviceToWhiteListRequest<Ttag> req = new BelmeRixAddDeviceToWhiteListRequest<Ttag>(info, sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    cb(cbData, status, tag);
                }
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to remove device from the white list of the dongle. Done by command CMD_REMOVE_DEVICE_FROM_WHITE_LIST
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="info">BelmeRixCmdRemoveDeviceFromWhiteList information</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void RemoveDeviceFromWhiteList<Ttag>(object sender, BelmeRixCmdRemoveDeviceFromWhiteList info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // The device to remove travels in info. Nothing is checked here for whether it is
            // present.
            BelmeRixRemoveDeviceFromWhiteListRequest<Ttag> req = new BelmeRixRemoveDeviceFromWhiteListRequest<Ttag>(info, sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    cb(cbData, status, tag);
                }
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to clear white list of the dongle. Done by command CMD_CLEAR_WHITE_LIST
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void ClearWhiteList<Ttag>(object sender, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // This request takes no input. The callback receives the payload uncast.
            BelmeRixClearWhiteListRequest<Ttag> req = new BelmeRixClearWhiteListRequest<Ttag>(sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    cb(cbData, status, tag);
                }
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to start scan. Done by command CMD_START_GAP_SCAN
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void StartScan<Ttag>(object sender, BelmeRixCommandRequestCallback<BelmeRixEvtScanProgressResult, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // The callback is typed for scan progress results. Any other payload reaches it as
            // null.
            BelmeRixStartScanRequest<Ttag> req = new BelmeRixStartScanRequest<Ttag>(sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    cb(cbData as BelmeRixEvtScanProgressResult, status, tag);
                }
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to stop scan. Done by command CMD_STOP_GAP_SCAN
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void StopScan<Ttag>(object sender, BelmeRixCommandRequestCallback<BelmeRixEvtScanStoppedNotification, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // The callback is typed for the scan-stopped notification. Any other payload reaches
            // it as null.
            BelmeRixStopScanRequest<Ttag> req = new BelmeRixStopScanRequest<Ttag>(sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    cb(cbData as BelmeRixEvtScanStoppedNotification, status, tag);
                }
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to get advertisement data received by scan request. Done by command CMD_GET_ADVERTISEMENT_DATA
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="info"> BelmeRixCmdGetAdvertisementData information</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void GetAdvertisementData<Ttag>(object sender, BelmeRixCmdGetAdvertisementData info, BelmeRixCommandRequestCallback<BelmeRixEvtGetAdvertisementDataRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // info selects which advertisement data to return. A mismatched payload reaches cb as
            // null.
            BelmeRixGetAdvertisementDataRequest<Ttag> req = new BelmeRixGetAdvertisementDataRequest<Ttag>(info, sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    cb(cbData as BelmeRixEvtGetAdvertisementDataRsp, status, tag);
                }
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to get the scan response data received by scan request. Done by command CMD_GET_SCAN_RESPONSE_DATA
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="info">BelmeRixCmdGetScanResponseData information</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void GetScanResponseData<Ttag>(object sender, BelmeRixCmdGetScanResponseData info, BelmeRixCommandRequestCallback<BelmeRixEvtGetScanResponseDataRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // info selects which scan response data to return. A mismatched payload reaches cb as
            // null.
            BelmeRixGetScanResponseDataRequest<Ttag> req = new BelmeRixGetScanResponseDataRequest<Ttag>(info, sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    cb(cbData as BelmeRixEvtGetScanResponseDataRsp, status, tag);
                }
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to establish gap connection. Done by command CMD_ESTABLISH_GAP_CONNECTION
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="info">BELMERIX_CMD_ESTABLISH_GAP_CONNECTION information</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void EstablishConnection<Ttag>(object sender, BelmeRixCmdEstablishConnection info, BelmeRixCommandRequestCallback<BelmeRixEvtEstablishConnectionRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // A payload that is not BelmeRixEvtEstablishConnectionRsp reaches cb as null.
            BelmeRixEstablishConnectionRequest<Ttag> req = new BelmeRixEstablishConnectionRequest<Ttag>(info, sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    cb(cbData as BelmeRixEvtEstablishConnectionRsp, status, tag);
                }
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to terminate gap connection. Done by command CMD_TERMINATE_CONNECTION
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="info">BelmeRixCmdTerminateConnection type data information</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void TerminateConnection<Ttag>(object sender, BelmeRixCmdTerminateConnection info, BelmeRixCommandRequestCallback<BelmeRixEvtConnectionTerminatedNotification, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // The callback is typed for the connection-terminated notification. Any other payload
            // reaches it as null.
            BelmeRixTerminateConnectionRequest<Ttag> req = new BelmeRixTerminateConnectionRequest<Ttag>(info, sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    cb(cbData as BelmeRixEvtConnectionTerminatedNotification, status, tag);
                }
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to start pairing process with connected peripheral. Done by command CMD_INITIATE_PAIRING_REQUEST
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="info">BELMERIX_CMD_INITIATE_PAIRING_REQUEST type data information</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the callbacks registered for Response and pairing event. Can be passed null if the callbacks are null</param>
        /// <param name="passkeyEntryCb"> Callback to invoke once event BELMERIX_EVT_PASSKEY_ENTRY_REQUEST is received. An optional value. Pass null if not needed</param>
        /// <param name="passkeyDisplayCb"> Callback to invoke once event BELMERIX_EVT_PASSKEY_DISPLAY_REQUEST is received. An optional value. Pass null if not needed</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void InitiatePairingRequest<Ttag>(object sender, BelmeRixCmdInitiatePairingRequest info, BelmeRixCommandRequestCallback<Object, Ttag> cb,
            BelmeRixCommandRequestCallback<BelmeRixEvtPasskeyEntryRequest, Ttag> passkeyEntryCb, BelmeRixCommandRequestCallback<BelmeRixEvtPasskeyDisplayRequest, Ttag> passkeyDisplayCb,
            Ttag tagData, Boolean sync)
        {
            // Passkey entry and passkey display requests raised during pairing go to their own
            // callbacks; everything else goes to cb.
            BelmeRixInitiatePairingRequest<Ttag> req = new BelmeRixInitiatePairingRequest<Ttag>(info, sender, Channel, (cbData, status, tag) =>
            {
                if (cbData is BelmeRixEvtPasskeyEntryRequest)
                {
                    if (passkeyEntryCb != null)
                    {
                        passkeyEntryCb(cbData as BelmeRixEvtPasskeyEntryRequest, status, tagData);
                    }
                }
                else if (cbData is BelmeRixEvtPasskeyDisplayRequest)
                {
                    if (passkeyDisplayCb != null)
                    {
                        passkeyDisplayCb(cbData as BelmeRixEvtPasskeyDisplayRequest, status, tagData);
                    }
                }
                else if (cb != null)
                {
                    // This passes the tagData captured by this method, not the tag value the
                    // request reports. A caller sees the tag it supplied even if the request hands
                    // back a different one.
                    cb(cbData, status, tagData);
                }
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to terminate pairing session. Done by command CMD_TERMINATE_PAIRING_REQUEST
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="info">BelmeRixCmdTerminatePairingRequest type data information</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void TerminatePairingRequest<Ttag>(object sender, BelmeRixCmdTerminatePairingRequest info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // The callback receives the payload uncast.
            BelmeRixTerminatePairingRequest<Ttag> req = new BelmeRixTerminatePairingRequest<Ttag>(info, sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    cb(cbData, status, tag);
                }
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to Send tagData.passkey response for passkey request received. Done by command CMD_PAIRING_PASSKEY_RESPONSE
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="info">BelmeRixCmdPairingPasskeyResponse information</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void PairingPasskeyResponse<Ttag>(object sender, BelmeRixCmdPairingPasskeyResponse info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // The passkey is carried in info. The callback receives the payload uncast.
            BelmeRixPairingPasskeyResponse<Ttag> req = new BelmeRixPairingPasskeyResponse<Ttag>(info, sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    cb(cbData, status, tag);
                }
            }, tagData, sync);

            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        /// <summary>
        /// API to update connection parameters for master. Done by command CMD_UPDATE_CONNECTION_PARAMETERS
        /// There are two ways the sender can request this command. One is passing the tag data and callback function. This function gets called 
        /// once this request is processed. The other way is to simply pass null value for the callback and tag data, and optionally just a true 
        /// flag for sync. The sender can wait on the sender object to complete to know when the request is processed.
        /// </summary>
        /// <param name="sender">Class object which initiates this request and receives notifications from this request</param>
        /// <param name="info">BelmeRixCmdUpdateConnectionParameters information</param>
        /// <param name="cb">Callback to invoke once this request is processed. A null can also be passed</param>
        /// <param name="tagData">Tag data which is returned in the registered callback function. If no callback is passed, this value should be null</param>
        /// <param name="sync">A true value will block the calling function until this request is processed</param>
        public void UpdateConnectionParameters<Ttag>(object sender, BelmeRixCmdUpdateConnectionParameters info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // The new parameters are carried in info, and the callback receives the payload
            // uncast.
            BelmeRixUpdateConnectionParametersRequest<Ttag> req = new BelmeRixUpdateConnectionParametersRequest<Ttag>(info, sender, Channel, (cbData, status, tag) =>
            {
                if (cb != null)
                {
                    cb(cbData, status, tag);
                }
            }, tagData, sync);

            // Queue first, then block if sync, as in every request method here.
            ChannelMgr.QueueRequest(req);

            if (sync == true)
            {
                req.WaitForCompletion();
            }
        }

        #endregion
    }
}
