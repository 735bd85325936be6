/* .............................P INCLUDES..................................P */
#region "namespaces"


using RensaTor.DongleCommunicator;

using RensaTor.Common.Base;
using RensaTor.Common.Hardware;

using System;
using System.Threading;
using System.Collections.Generic;
using System.Linq;

#endregion
/* .............................P NAMESPACE.................................P */
namespace RensaTor.DongleCommunicator
{
    #region MAIN CLASS

    /// <summary>PSoC Ble Dongle Communicator </summary>
    /// <remarks>Class to handle responsees recieved from device.</remarks>
    public partial class SolviTra : ISolviTra, IBelmeRixDongleRequestManager, IBelmeRixDongleResponseManager, IDisposable
    {
        #region Private Data memeber
        /// <summary>
        /// Instance of channel
        /// </summary>
        private IBelmeRixDongleChannel m_channel;

        /// <summary>
        /// SolviTraClient
        /// </summary>
        private ISolviTraClient m_client;

        /// <summary>
        /// object lock
        /// </summary>
        private readonly Object m_lock = new Object();

        /// <summary>
        /// Dongle reader
        /// </summary>
        private BelmeRixDongleIoAsyncMgr m_ioMgr;

        /// <summary>
        /// Flag indicating whether the instance is disposed.
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// Event raised when a response is received by the dongle.
        /// </summary>
        private event EventHandler<BelmeRixDongleChannelResponseReceivedEventArgs> m_responseReceived;

        /// <summary>
        /// packet builder used to parse data from the dongle
        /// </summary>
        private readonly BelmeRixDongleResponsePacketBuilder m_responsepacketBuilder;

        /// <summary>
        /// Thread
        /// </summary>
        private readonly Thread m_donglePacketBuilderThread;

        /// <summary>
        /// Serial port read Queue to be accessed by donglePacket builder thread.
        /// </summary>
        private BelmeRixSyncQueue<byte> m_readQueue;

        /// <summary>
        /// Manual reset event variable used for waiting thread on read queue.
        /// </summary>
        private ManualResetEvent m_sync;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the channel used to communicate with the dongle.
        /// </summary>
        public IBelmeRixDongleChannel Channel
        {
            get
            {
                // The channel is read under the lock so that a thread calling a request method
                // sees the latest value set by another thread.
                lock (m_lock)
                {
                    return m_channel;
                }
            }
        }

        /// <summary>
        /// Gets whether the current thread is the dongle packet builder thread.
        /// </summary>
        private bool IsOnReaderThread
        {
            // Comparing against the packet builder thread lets callers find out whether they run
            // on the reader thread, for example to avoid blocking the only thread that can deliver
            // the response they would wait for.
            get { return Thread.CurrentThread == m_donglePacketBuilderThread; }
        }

        /// <summary>
        /// Gets or sets whether the instance is disposed.
        /// </summary>
        private bool IsDisposed
        {
            get
            {
                // Disposal state is shared between caller threads and the reader thread, so every
                // read and write goes through the same lock.
                lock (m_lock)
                {
                    return m_disposed;
                }
            }
            set
            {
                lock (m_lock)
                {
                    m_disposed = value;
                }
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SolviTra"/> class.
        /// </summary>
        /// <param name="requestInfoMapper">Instance to find the request data.</param>
        /// <param name="globalHostRequestTimeoutEnabled">true: Allow to enable the global host connection parameters; false: not.</param>
        public SolviTra(BelmeRixRequestInfoMapper requestInfoMapper, bool globalHostRequestTimeoutEnabled)
        {
            m_channel = null;
            // The I/O manager gets this instance twice, once as request manager and once as
            // response manager, so it must exist before any request is queued.
            m_ioMgr = new BelmeRixDongleIoAsyncMgr(this, this);
            m_disposed = false;
            // The timeout flag is stored before any request can exist, so every request built
            // later sees the same setting.
            GlobalHostRequestTimeoutEnabled = globalHostRequestTimeoutEnabled;
            RequestInfoMapper = requestInfoMapper;
            // The event starts unsignalled so the packet builder thread blocks until data is
            // placed in the read queue.
            m_sync = new ManualResetEvent(false);
            // The packet builder pulls its bytes through TryReadNBytes, so parsing runs at the
            // pace of data arriving in the read queue.
            m_responsepacketBuilder = new BelmeRixDongleResponsePacketBuilder(TryReadNBytes);
            m_donglePacketBuilderThread = new Thread(DonglePacketBuilder);
            // Invariant culture keeps any number or text formatting done while parsing the same on
            // every machine.
            m_donglePacketBuilderThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            m_donglePacketBuilderThread.Name = "Dongle Packet Builder Thread";
            // A background thread does not keep the process alive, so the application can exit
            // even if the reader loop never returns.
            m_donglePacketBuilderThread.IsBackground = true; //Ensure that is thread never stays alive.
            // The thread starts last, after the queue event and packet builder it uses are
            // assigned, so it never sees them unset.
            m_donglePacketBuilderThread.Start();
        }

        #endregion

        #region IBelmeRixDongle Members

        #region GenericAccess

        /// <summary>
        /// Get the device ID.
        /// </summary>
        /// <typeparam name="Ttag"></typeparam>
        /// <param name="sender">Sender object.</param>
        /// <param name="info">Data needs to be checked, or the contents of the response.</param>
        /// <param name="cb"> Invoked when events occur.</param>
        /// <param name="tagData">Data to be associated with.</param>
        /// <param name="sync">Flag to define the synchronous or the asynchronous mode.</param>
        public void GetDeviceID<Ttag>(object sender, BelmeRixCmdGetDeviceId info, BelmeRixCommandRequestCallback<BelmeRixEvtGetDeviceIdRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // Every request reads Channel at construction, so a request built before a channel is
            // set holds null and keeps it even if a channel is attached later.
            var getDeviceIdRequest = new BelmeRixGetDeviceIdRequest<Ttag>(sender, info, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                // Without a valid value, for example on failure or cancellation, only the result
                // and error are passed on.
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtGetDeviceIdRsp dat;
                    bool parse_res = BelmeRixEvtGetDeviceIdRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            // The request is queued before the wait so that the wait can never start on a request
            // that is not yet in the queue.
            this.QueueRequest(getDeviceIdRequest);
            // A synchronous call blocks until the request completes, so calling this with sync set
            // to true from the packet builder thread can wait on a response that only that thread
            // can parse.
            if (sync) getDeviceIdRequest.WaitForCompletion();
        }

        /// <summary>
        /// Get supported tool vesrison.
        /// </summary>
        /// <typeparam name="TTag"></typeparam>
        /// <param name="sender">Sender objedct.</param>
        /// <param name="info">Data needs to be checked, or the contents of the response.</param>
        /// <param name="cb"> Invoked when events occur.</param>
        /// <param name="tagData">Data to be associated with.</param>
        /// <param name="sync">Flag to define the synchronous or the asynchronous mode.</param>
        public void GetSupportedToolVersions<Ttag>(object sender, BelmeRixCmdGetSupportedToolVersion info, BelmeRixCommandRequestCallback<BelmeRixEvtGetSupportedToolVersionRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            var getSupportedToolVersionRequest = new BelmeRixGetSupportedToolVersionsRequest<Ttag>(sender, info, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtGetSupportedToolVersionRsp dat;
                    bool parse_res = BelmeRixEvtGetSupportedToolVersionRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(getSupportedToolVersionRequest);
            if (sync) getSupportedToolVersionRequest.WaitForCompletion();

        }

        /// <summary>
        ///  Get the hardaware version.
        /// </summary>
        /// <typeparam name="Ttag"></typeparam>
        /// <param name="sender">Sender objedct.</param>
        /// <param name="info">Data needs to be checked, or the contents of the response.</param>
        /// <param name="cb"> Invoked when events occur.</param>
        /// <param name="tagData"> Data be associated with.</param>
        /// <param name="sync">Flag to define the synchronous or the asynchronous mode.</param>
        public void GetHardwareVersion<Ttag>(object sender, BelmeRixCmdGetHardwareVersion info, BelmeRixCommandRequestCallback<BelmeRixEvtGetHardwareVersionRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            var getHardwareVersionRequest = new BelmeRixGetHardwareVersionRequest<Ttag>(sender, info, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtGetHardwareVersionRsp dat;
                    bool parse_res = BelmeRixEvtGetHardwareVersionRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(getHardwareVersionRequest);
            if (sync) getHardwareVersionRequest.WaitForCompletion();

        }

        /// <summary>
        /// Get the firmware version
        /// </summary>
        /// <typeparam name="Ttag"></typeparam>
        /// <param name="sender">Sender object.</param>
        /// <param name="info">data needs to checked, or the contents of the response.</param>
        /// <param name="cb"> invoked when events occur.</param>
        /// <param name="tagData"> Data to be associated.</param>
        /// <param name="sync"> Flag to define the synchronous or the asynchronous mode.</param>
        public void GetFirmwareVersion<Ttag>(object sender, BelmeRixCmdGetFirmwareVersion info, BelmeRixCommandRequestCallback<BelmeRixEvtGetFirmwareVersionRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            var getFirmwareVersionRequest = new BelmeRixGetFirmwareVersionRequest<Ttag>(sender, info, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtGetFirmwareVersionRsp dat;
                    bool parse_res = BelmeRixEvtGetFirmwareVersionRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(getFirmwareVersionRequest);
            if (sync) getFirmwareVersionRequest.WaitForCompletion();
        }

        /// <summary>
        /// Get supporte gap roles
        /// </summary>
        /// <typeparam name="Ttag"></typeparam>
        /// <param name="sender">Sender objedct.</param>
        /// <param name="info">Data needs to be checked, or the contents of the response.</param>
        /// <param name="cb">Invoked when events occur.</param>
        /// <param name="tagData">Data to be associated with.</param>
        /// <param name="sync">Flag to define the synchronous or the asynchronous mode.</param>
        public void GetSupportedGapRoles<Ttag>(object sender, BelmeRixCmdGetSupportedGapRoles info, BelmeRixCommandRequestCallback<BelmeRixEvtGetSupportedGapRolesRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            var getSupportedGapRolesRequest = new BelmeRixGetSupportedGapRolesRequest<Ttag>(sender, info, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtGetSupportedGapRolesRsp dat;
                    bool parse_res = BelmeRixEvtGetSupportedGapRolesRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(getSupportedGapRolesRequest);
            if (sync) getSupportedGapRolesRequest.WaitForCompletion();
        }

        /// <summary>
        /// Get current gap role.
        /// </summary>
        /// <typeparam name="Ttag"></typeparam>
        /// <param name="sender">Sender objedct.</param>
        /// <param name="info">Data needs to be checked, or the contents of the response.</param>
        /// <param name="cb">Invoked when events occur.</param>
        /// <param name="tagData">Data to be associated with.</param>
        /// <param name="sync">Flag to define the synchronous or the asynchronous mode.</param>
        public void GetCurrentGapRole<Ttag>(object sender, BelmeRixCmdGetCurrentGapRole info, BelmeRixCommandRequestCallback<BelmeRixEvtGetCurrentGapRoleRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            var getCurrentGapRoleRequest = new BelmeRixGetCurrentGapRoleRequest<Ttag>(sender, info, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtGetCurrentGapRoleRsp dat;
                    bool parse_res = BelmeRixEvtGetCurrentGapRoleRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(getCurrentGapRoleRequest);
            if (sync) getCurrentGapRoleRequest.WaitForCompletion();
        }

        /// <summary>
        /// Get supported gatt roles.
        /// </summary>
        /// <typeparam name="Ttag"></typeparam>
        /// <param name="sender">Sender object.</param>
        /// <param name="info">Data needs to be checked, or the contents of the response.</param>
        /// <param name="cb">Invoked when events occur.</param>
        /// <param name="tagData">Data to be associated with.</param>
        /// <param name="sync">Flag to define the synchronous or the asynchronous mode.</param>
        public void GetSupportedGattRoles<Ttag>(object sender, BelmeRixCmdGetSupportedGattRoles info, BelmeRixCommandRequestCallback<BelmeRixEvtGetSupportedGattRolesRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            var getSupportedGattRolesRequest = new BelmeRixGetSupportedGattRolesRequest<Ttag>(sender, info, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtGetSupportedGattRolesRsp dat;
                    bool parse_res = BelmeRixEvtGetSupportedGattRolesRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(getSupportedGattRolesRequest);
            if (sync) getSupportedGattRolesRequest.WaitForCompletion();
        }

        /// <summary>
        /// Get the current gatt role.
        /// </summary>
        /// <typeparam name="Ttag"></typeparam>
        /// <param name="sender">Sender objedct.</param>
        /// <param name="info">Data needs to be checked, or the contents of the response.</param>
        /// <param name="cb">Invoked when events occur.</param>
        /// <param name="tagData">Data to be associated with.</param>
        /// <param name="sync">Flag to define the synchronous or the asynchronous mode.</param>
        public void GetCurrentGattRole<Ttag>(object sender, BelmeRixCmdGetCurrentGattRole info, BelmeRixCommandRequestCallback<BelmeRixEvtGetCurrentGattRoleRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            var getCurrentGattRoleRequest = new BelmeRixGetCurrentGattRoleRequest<Ttag>(sender, info, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtGetCurrentGattRoleRsp dat;
                    bool parse_res = BelmeRixEvtGetCurrentGattRoleRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(getCurrentGattRoleRequest);
            if (sync) getCurrentGattRoleRequest.WaitForCompletion();
        }

        #endregion

        #region GenericAttribute

        /// <summary>
        /// Get the device description.
        /// </summary>
        /// <typeparam name="Ttag"></typeparam>
        /// <param name="sender">Sender objedct.</param>
        /// <param name="info">Data needs to be checked, or the contents of the response.</param>
        /// <param name="cb">Invoked when events occur.</param>
        /// <param name="tagData">Data to be associated with.</param>
        /// <param name="sync">Flag to define the synchronous or the asynchronous mode.</param>
        public void GetDeviceDescription<Ttag>(object sender, BelmeRixCmdGetDeviceDescription info, BelmeRixCommandRequestCallback<BelmeRixEvtGetDeviceDescriptionRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            var getDeviceDescriptionRequest = new BelmeRixGetDeviceDescriptionRequest<Ttag>(sender, info, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtGetDeviceDescriptionRsp dat;
                    bool parse_res = BelmeRixEvtGetDeviceDescriptionRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(getDeviceDescriptionRequest);
            if (sync) getDeviceDescriptionRequest.WaitForCompletion();
        }

        #endregion

        #region Dongle

        #region Non-Operational
        /// <summary>
        /// Initialize BLE Stack Connection.
        /// </summary>
        /// <typeparam name="Ttag"></typeparam>
        /// <param name="sender">Sender object.</param>
        /// <param name="info">Data needs to be checked, or the contents of the response.</param>
        /// <param name="cb">Invoked when events occurs.</param>
        /// <param name="tagData">Data to be associated with.</param>
        /// <param name="sync">Flag to define the syncronous or the asyncronous mode.</param>
        public void InitializeBleStack<Ttag>(object sender, BelmeRixCmdInitBleStack info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, Boolean sync)
        {
            var initBleStackRequest = new BelmeRixInitBleStackRequest<Ttag>(sender, info, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                // Initializing the stack returns no data, so the callback always gets null
                // whatever the device sent.
                this.Callback(cb, result, err);
            }, tagData, sync);
            this.QueueRequest(initBleStackRequest);
            if (sync) initBleStackRequest.WaitForCompletion();
        }

        /// <summary>
        /// Get the ble stack version.
        /// </summary>
        /// <typeparam name="Ttag"></typeparam>
        /// <param name="sender">Sender object</param>
        /// <param name="info">Data needs to be checked, or the contents of the response.</param>
        /// <param name="cb">Invoked when events occur.</param>
        /// <param name="tagData">Data to be associated with.</param>
        /// <param name="sync">Flag to define the syncronous or the asyncronous mode.</param>
        public void GetBleStackVersion<Ttag>(object sender, BelmeRixCmdGetBleStackVersion info, BelmeRixCommandRequestCallback<BelmeRixEvtGetBleStackVersionRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            var getBleStackVersionRequest = new BelmeRixGetBleStackVersionRequest<Ttag>(sender, info, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtGetBleStackVersionRsp dat;
                    bool parse_res = BelmeRixEvtGetBleStackVersionRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(getBleStackVersionRequest);
            if (sync) getBleStackVersionRequest.WaitForCompletion();
        }

        /// <summary>
        /// Get the rssi value.
        /// </summary>
        /// <typeparam name="Ttag"></typeparam>
        /// <param name="sender">Sender objedct.</param>
        /// <param name="info">Data needs to be checked, or the contents of the response.</param>
        /// <param name="cb">Invoked when events occur.</param>
        /// <param name="tagData">Data to be associated with.</param>
        /// <param name="sync">Flag to define the syncronous or the asyncronous mode.</param>
        public void GetRssi<Ttag>(object sender, BelmeRixCmdGetRssi info, BelmeRixCommandRequestCallback<BelmeRixEvtGetRssiRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            var getRssiRequest = new BelmeRixGetRssiRequest<Ttag>(sender, info, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtGetRssiRsp dat;
                    bool parse_res = BelmeRixEvtGetRssiRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(getRssiRequest);
            if (sync) getRssiRequest.WaitForCompletion();
        }

        /// <summary>
        /// Get the TxPower.
        /// </summary>
        /// <typeparam name="Ttag"></typeparam>
        /// <param name="sender">Sender objedct.</param>
        /// <param name="info">Data needs to be checked, or the contents of the response.</param>
        /// <param name="cb">Invoked when events occur.</param>
        /// <param name="tagData">Data to be associated with.</param>
        /// <param name="sync">Flag to define the syncronous or the asyncronous mode.</param>
        public void GetTxPower<Ttag>(object sender, BelmeRixCmdGetTxPower info, BelmeRixCommandRequestCallback<BelmeRixEvtGetTxPowerRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            var getTxPowerRequest = new BelmeRixGetTxPowerRequest<Ttag>(sender, info, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtGetTxPowerRsp dat;
                    bool parse_res = BelmeRixEvtGetTxPowerRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(getTxPowerRequest);
            if (sync) getTxPowerRequest.WaitForCompletion();
        }

        /// <summary>
        /// Set the Tx power in dbm.
        /// </summary>
        /// <typeparam name="Ttag"></typeparam>
        /// <param name="sender">Sender objedct.</param>
        /// <param name="info">Data needs to be checked, or the contents of the response.</param>
        /// <param name="cb">Invoked when events occur.</param>
        /// <param name="tagData">Data to be associated with.</param>
        /// <param name="sync">Flag to define the syncronous or the asyncronous mode.</param>
        public void SetTxPower<Ttag>(object sender, BelmeRixCmdSetTxPower info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // This constructor and the other setters below take info before sender, the reverse of
            // the getters, so the argument order must follow each request type.
            var setTxPowerRequest = new BelmeRixSetTxPowerRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                // Set commands report only their state; the response payload is dropped and the
                // callback always gets null.
                this.Callback(cb, result, err);
            }, tagData, sync);
            this.QueueRequest(setTxPowerRequest);
            if (sync) setTxPowerRequest.WaitForCompletion();
        }

        //<summary>
        // Sets the host channel classification at a run-time.
        //</summary>
        public void SetHostChannelClassification<Ttag>(object sender, BelmeRixCmdSetHostChannelClassification info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // This setter is asynchronous unless sync is true; in that case the caller blocks
            // until the dongle answers or the request ends.
            var setHostChannelClassificationRequest = new BelmeRixSetHostChannelClassificationRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                this.Callback(cb, result, err);
            }, tagData, sync);

            this.QueueRequest(setHostChannelClassificationRequest);
            if (sync) setHostChannelClassificationRequest.WaitForCompletion();
        }

        #endregion

        #region Operational

        /// <summary>
        /// Cancels the pending API request synchronously.
        /// </summary>
        /// <typeparam name="Ttag"></typeparam>
        /// <param name="sender">Sender objedct.</param>
        /// <param name="info">Data needs to be checked, or the contents of the response.</param>
        /// <param name="cb">Data returned in the response message.</param>
        /// <param name="tagData">Data to be associated with.</param>
        public void CancelPendingRequestSync<Ttag>(object sender, BelmeRixCancelRequestInfo info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData)
        {
            // The cancel request is always synchronous: unlike the other requests it is built
            // without a sync flag, and this method decides afterwards whether to wait.
            var cancelPendingRequest = new BelmeRixCancelPendingRequestSync<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                this.Callback(cb, result, err);
            }, tagData);

            this.QueueRequest(cancelPendingRequest);
            // A request the queue holds (COMPLETING) or is running is waited on, so nothing the
            // caller queues next is cleared by it; any other state means it will not run, so it is
            // disposed at once and the caller returns without waiting.
            if (cancelPendingRequest.State != BelmeRixCommandRequestState.COMPLETING
                && cancelPendingRequest.State != BelmeRixCommandRequestState.Executing)
            {
                cancelPendingRequest.Dispose();
            }
            else
            {
                // Waiting here blocks the caller until the cancel request finishes, which is what
                // makes this method synchronous even though it takes no sync flag.
                cancelPendingRequest.WaitForCompletion();
            }
        }

        #endregion

        #region SecurityManager
        /// <summary>
        /// Setting device outputs and inputs capabilities
        /// </summary>
        /// <typeparam name="Ttag"></typeparam>
        /// <param name="sender">Sender object.</param>
        /// <param name="info">Data needs to be checked, or the contents of the response.</param>
        /// <param name="cb">Invoked when events occurs.</param>
        /// <param name="tagData">Data to be associated with.</param>
        /// <param name="sync">Flag to define the synchronous or the asynchronous mode.</param>
        public void SetDeviceIoCapabilities<Ttag>(object sender, BelmeRixCmdSetDeviceIoCapabilities info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, Boolean sync)
        {
            var setDeviceIoCapabilitiesRequest = new BelmeRixSetDeviceIoCapabilitiesRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                this.Callback(cb, result, err);
            }, tagData, sync);
            this.QueueRequest(setDeviceIoCapabilitiesRequest);
            if (sync)
            {
                setDeviceIoCapabilitiesRequest.WaitForCompletion();
            }
        }

        /// <summary>
        /// Getting the device outputs and inputs capabilities
        /// </summary>
        /// <typeparam name="Ttag"></typeparam>
        /// <param name="sender">Sender objedct.</param>
        /// <param name="info">Data needs to be checked, or the contents of the response.</param>
        /// <param name="cb">Invoked when events occur.</param>
        /// <param name="tagData">Data to be associated with.</param>
        /// <param name="sync">Flag to define the synchronous or the asynchronous mode.</param>
        public void GetDeviceIoCapabilities<Ttag>(object sender, BelmeRixCmdGetDeviceIoCapabilities info, BelmeRixCommandRequestCallback<BelmeRixEvtGetDeviceIoCapabilitiesRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            var getDeviceIoCapabilitiesRequest = new BelmeRixGetDeviceIoCapabilitiesRequest<Ttag>(sender, info, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtGetDeviceIoCapabilitiesRsp dat;
                    bool parse_res = BelmeRixEvtGetDeviceIoCapabilitiesRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(getDeviceIoCapabilitiesRequest);
            if (sync) getDeviceIoCapabilitiesRequest.WaitForCompletion();
        }

        #endregion

        #region Utility

        #region Non Opearational

        /// <summary>
        /// Get the local BD Address.
        /// </summary>
        /// <typeparam name="Ttag"></typeparam>
        /// <param name="info">Data needs to be checked, or the contents of the response.</param>
        /// <param name="sender">Sender objedct.</param>
        /// <param name="cb">Invoked when events occur.</param>
        /// <param name="tagData">Data to be associated with.</param>
        /// <param name="sync">Flag to define the syncronous or the asyncronous mode.</param>
        public void GetLocalBDAddress<Ttag>(BelmeRixCmdGetLocalBDAddr info, object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetLocalBDAddrRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // The public signature puts info before sender, unlike the other getters, and the
            // request constructor takes them in the same order.
            var getLocalBdAddrRequest = new BelmeRixGetLocalBdAddrRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtGetLocalBDAddrRsp dat;
                    bool parse_res = BelmeRixEvtGetLocalBDAddrRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(getLocalBdAddrRequest);
            if (sync) getLocalBdAddrRequest.WaitForCompletion();
        }

        /// <summary>
        /// Set the local BD Address.
        /// </summary>
        /// <typeparam name="Ttag"></typeparam>
        /// <param name="sender">Sender object.</param>
        /// <param name="info">Data needs to be checked, or the contents of the response.</param>
        /// <param name="cb">Invoked when events occur.</param>
        /// <param name="tagData">Data to be associated with.</param>
        /// <param name="sync">Flag to define the syncronous or the asyncronous mode.</param>
        public void SetLocalBDAddress<Ttag>(object sender, BelmeRixCmdSetLocalBDAddr info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, Boolean sync)
        {
            var setLocalBdAddrRequest = new BelmeRixSetLocalBDAddrRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                this.Callback(cb, result, err);
            }, tagData, sync);
            this.QueueRequest(setLocalBdAddrRequest);
            if (sync) setLocalBdAddrRequest.WaitForCompletion();
        }

        #endregion

        #region Operational

        /// <summary>
        /// Get the peer BD Address.
        /// The BD Address is retrieved from GAP module and the request is sent to the 
        /// underlying hardware which internally queries the BLE stack.
        /// For operational modes, run-time GAP staus is needed. 
        /// </summary>
        /// <typeparam name="Ttag"></typeparam>
        /// <param name="info">Data needs to be checked, or the contents of the response.</param>
        /// <param name="sender">Sender objedct.</param>
        /// <param name="cb">Invoked when events occur.</param>
        /// <param name="tagData">Data to be associated with.</param>
        /// <param name="sync">Flag to define the syncronous or the asyncronous mode.</param>
        public virtual void GetPeerBDAddress<Ttag>(object sender, BelmeRixCmdGetPeerBDAddr info, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerBDAddrRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            // Peer requests run as virtual methods so a derived communicator can override them,
            // for example to check GAP state before queuing.
            var getPeerBdAddrRequest = new BelmeRixGetPeerBDAddrRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtGetPeerBDAddrRsp dat;
                    bool parse_res = BelmeRixEvtGetPeerBDAddrRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(getPeerBdAddrRequest);
            if (sync) getPeerBdAddrRequest.WaitForCompletion();
        }

        /// <summary>
        /// Get the peer device handle.
        /// For operational modes, run-time GAP staus is needed. 
        /// </summary>
        /// <typeparam name="Ttag"></typeparam>
        /// <param name="info">Data needs to be checked, or the contents of the response.</param>
        /// <param name="sender">Sender objedct.</param>
        /// <param name="cb">Invoked when events occur.</param>
        /// <param name="tagData">Data to be associated with.</param>
        /// <param name="sync">Flag to define the syncronous or the asyncronous mode.</param>
        public virtual void GetPeerDeviceHandle<Ttag>(object sender, BelmeRixCmdGetPeerDeviceHandle info, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceHandleRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            var getPeerDeviceHandleRequest = new BelmeRixGetPeerDeviceHandleRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtGetPeerDeviceHandleRsp dat;
                    bool parse_res = BelmeRixEvtGetPeerDeviceHandleRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(getPeerDeviceHandleRequest);
            if (sync) getPeerDeviceHandleRequest.WaitForCompletion();
        }

        /// <summary>
        /// Get the connection parameters.
        /// </summary>
        /// <typeparam name="Ttag"></typeparam>
        /// <param name="sender">Sender objedct.</param>
        /// <param name="info">Data needs to be checked, or the contents of the response.</param>
        /// <param name="cb">Invoked when events occur.</param>
        /// <param name="tagData">Data to be associated with.</param>
        /// <param name="sync">Flag to define the syncronous or the asyncronous mode.</param>
        public void GetConnectionParameters<Ttag>(object sender, BelmeRixCmdGetConnectionParameters info, BelmeRixCommandRequestCallback<BelmeRixEvtGetConnectionParametersRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            var getConnectionParametersRequest = new BelmeRixGetConnectionParametersRequest<Ttag>(sender, info, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtGetConnectionParametersRsp dat;
                    bool parse_res = BelmeRixEvtGetConnectionParametersRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(getConnectionParametersRequest);
            if (sync)
            {
                getConnectionParametersRequest.WaitForCompletion();
            }
        }

        /// <summary>
        /// Setting the connection parameters.
        /// </summary>
        /// <typeparam name="Ttag"></typeparam>
        /// <param name="sender">Sender objedct.</param>
        /// <param name="info">Data needs to be checked, or the contents of the response.</param>
        /// <param name="cb">Invoked when events occur.</param>
        /// <param name="tagData">Data to be associated with.</param>
        /// <param name="sync">Flag to define the syncronous or the asyncronous mode.</param>
        public void SetConnectionParameters<Ttag>(object sender, BelmeRixCmdSetConnectionParameters info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, Boolean sync)
        {
            var setConnectionParametersRequest = new BelmeRixSetConnectionParametersRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                this.Callback(cb, result, err);
            }, tagData, sync);
            this.QueueRequest(setConnectionParametersRequest);
            if (sync)
            {
                setConnectionParametersRequest.WaitForCompletion();
            }
        }

        /// <summary>
        /// Getting the scan parameters.
        /// For operational modes, run-time GAP staus is needed. 
        /// </summary>
        /// <typeparam name="Ttag"></typeparam>
        /// <param name="sender">Sender objedct.</param>
        /// <param name="info">Data needs to be checked, or the contents of the response.</param>
        /// <param name="cb">Invoked when events occur.</param>
        /// <param name="tagData">Data to be associated with.</param>
        /// <param name="sync">Flag to define the syncronous or the asyncronous mode.</param>
        public void GetScanParameters<Ttag>(object sender, BelmeRixCmdGetScanParameters info, BelmeRixCommandRequestCallback<BelmeRixEvtGetScanParametersRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            var getScanParametersRequest = new BelmeRixGetScanParametersRequest<Ttag>(sender, info, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtGetScanParametersRsp dat;
                    bool parse_res = BelmeRixEvtGetScanParametersRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(getScanParametersRequest);
            if (sync) getScanParametersRequest.WaitForCompletion();
        }

        /// <summary>
        /// Setting the scan parameters.
        /// </summary>
        /// <typeparam name="Ttag"></typeparam>
        /// <param name="sender">Sender object.</param>
        /// <param name="info">Data needs to be checked, or the contents of the response.</param>
        /// <param name="cb">Invoked when events occur.</param>
        /// <param name="tagData">Data to be associated with.</param>
        /// <param name="sync">Flag to define the syncronous or the asyncronous mode.</param>
        public void SetScanParameters<Ttag>(object sender, BelmeRixCmdSetScanParameters info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, Boolean sync)
        {
            var setScanParametersRequest = new BelmeRixSetScanParametersRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                this.Callback(cb, result, err);
            }, tagData, sync);
            this.QueueRequest(setScanParametersRequest);
            if (sync) setScanParametersRequest.WaitForCompletion();
        }

        /// <summary>
        /// Get the security setting for local device.
        /// For operational modes, run-time GAP staus is needed. 
        /// </summary>
        /// <typeparam name="Ttag"></typeparam>
        /// <param name="sender">Sender objedct.</param>
        /// <param name="info">Data needs to be checked, or the contents of the response.</param>
        /// <param name="cb">Invoked when events occur.</param>
        /// <param name="tagData">Data to be associated with.</param>
        /// <param name="sync">Flag to define the syncronous or the asyncronous mode.</param>
        public virtual void GetLocalDeviceSecurity<Ttag>(object sender, BelmeRixCmdGetLocalDeviceSecurity info, BelmeRixCommandRequestCallback<BelmeRixEvtGetLocalDeviceSecurityRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            var getLocalDeviceSecurityRequest = new BelmeRixGetLocalDeviceSecurityRequest<Ttag>(sender, info, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtGetLocalDeviceSecurityRsp dat;
                    bool parse_res = BelmeRixEvtGetLocalDeviceSecurityRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(getLocalDeviceSecurityRequest);
            if (sync) getLocalDeviceSecurityRequest.WaitForCompletion();
        }

        /// <summary>
        /// Setting the local device security.
        /// </summary>
        /// <typeparam name="Ttag"></typeparam>
        /// <param name="sender">Sender objedct.</param>
        /// <param name="info">Data needs to be checked, or the contents of the response.</param>
        /// <param name="cb">Invoked when events occur.</param>
        /// <param name="tagData">Data to be associated with.</param>
        /// <param name="sync">Flag to define the syncronous or the asyncronous mode.</param>
        public virtual void SetLocalDeviceSecurity<Ttag>(object sender, BelmeRixCmdSetLocalDeviceSecurity info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, Boolean sync)
        {

            var setLocalDeviceSecurityRequest = new BelmeRixSetLocalDeviceSecurityRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                this.Callback(cb, result, err);
            }, tagData, sync);
            this.QueueRequest(setLocalDeviceSecurityRequest);
            if (sync) setLocalDeviceSecurityRequest.WaitForCompletion();
        }

        /// <summary>
        /// Get the peer device security.
        /// For operational modes, run-time GAP staus is needed. 
        /// </summary>
        /// <typeparam name="Ttag"></typeparam>
        /// <param name="sender">Sender objedct.</param>
        /// <param name="info">Data needs to be checked, or the contents of the response.</param>
        /// <param name="cb">Invoked when events occur.</param>
        /// <param name="tagData">Data to be associated with.</param>
        /// <param name="sync">Flag to define the syncronous or the asyncronous mode.</param>
        public virtual void GetPeerDeviceSecurity<Ttag>(object sender, BelmeRixCmdGetPeerDeviceSecurity info, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceSecurityRsp, Ttag> cb, Ttag tagData, Boolean sync)
        {
            var getPeerDeviceSecurityRequest = new BelmeRixGetPeerDeviceSecurityRequest<Ttag>(info, sender, this, this.Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtGetPeerDeviceSecurityRsp dat;
                    bool parse_res = BelmeRixEvtGetPeerDeviceSecurityRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);
            this.QueueRequest(getPeerDeviceSecurityRequest);
            if (sync) getPeerDeviceSecurityRequest.WaitForCompletion();
        }

        #endregion

        #endregion

        #endregion

        #endregion
    }
    #endregion
}
