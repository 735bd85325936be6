/*
 * Holds the small data types around L2CAP channels: a registered PSM with its receive low
 * watermark and display names, the event arguments that BelmeRixL2CapChannel raises, and optional
 * settings for automatic credit grants. Which event properties are filled depends on the
 * constructor used, and several enum names are aliases sharing another member's value.
 */
namespace RensaTor.Profiles.GenericProfile.Model
{
    using RensaTor.Automation;
    using RensaTor.Common.Base;
    using RensaTor.DongleCommunicator;
    using RensaTor.Profiles.GenericProfile.Automation;
    using System;

    public class BelmeRixRegisteredPsmInfo
    {
        #region Public Properties

        public ushort PSM { get; private set; }
        public ushort ReceiveLowWatermark { get; private set; }
        public string DisplayFullName { get; private set; }
        public string DisplayShortName { get; private set; }

        #endregion

        #region Constructors

        public BelmeRixRegisteredPsmInfo(ushort psm, ushort receiveLowWatermark)
        {
            PSM = psm;
            ReceiveLowWatermark = receiveLowWatermark;
            // The full name formats PSM and watermark through a resource string; the short name is
            // the PSM in decimal.
            DisplayFullName = string.Format(CyneRenResource.RegisteredPsmDisplayNameFormat, PSM, ReceiveLowWatermark);
            DisplayShortName = PSM.ToString();
        }

        #endregion

        #region Public Methods

        public IBelmeRixAutoL2CapPsm CreateAutomationProxy()
        {
            return new BelmeRixAutoL2CapRegisteredPsm(this);
        }

        #endregion
    }

    public class BelmeRixL2CapEvent : EventArgs
    {
        #region Public Enum

        /// <summary>
        /// Aliases equal their target, so CHANNEL_CONNECTED and CHANNEL_ADDED compare equal and one
        /// switch cannot list both. FILE_IO_ASSIGNED is fixed at 100 and FILE_IO_FINISHED follows
        /// as 101, apart from the channel events.
        /// </summary>
        public enum EventType
        {
            CHANNEL_ADDED,
            CHANNEL_ADD_REJECTED,
            CHANNEL_REMOVED,
            DATA_RECEIVED,
            RECEIVED_DATA_BUFFER_CLEARED,
            CREDIT_RECEIVED,
            DATA_TRANSMISSION_CANCELLED,
            DATA_TRANSMISSION_COMPLETED,
            DATA_TRANSMISSION_PROGRESS,
            CREDIT_REQUEST_RECEIVED,
            CREDIT_STATUS_RECEIVED,
            CREDIT_REQUEST_SUCCESSFUL,
            ERROR_DURING_DATA_TRANSMISSION,
            ERROR,
            CHANNEL_CONNECTED = CHANNEL_ADDED,
            CHANNEL_DISCONNECTED = CHANNEL_REMOVED,
            DATA_CREDIT_RECEIVED = CREDIT_RECEIVED,
            CREDIT_SENT = CREDIT_REQUEST_SUCCESSFUL,
            LOW_CREDIT_WARNING = CREDIT_STATUS_RECEIVED,
            FILE_IO_ABORTED = DATA_TRANSMISSION_CANCELLED,
            FILE_IO_COMPLETED = DATA_TRANSMISSION_COMPLETED,
            FILE_IO_PROGRESS = DATA_TRANSMISSION_PROGRESS,
            FILE_IO_ASSIGNED = 100,
            FILE_IO_FINISHED
        }

        #endregion

        #region Public Properties

        public EventType Event { get; private set; }

        public IBelmeRixL2CapChannel Channel { get; private set; }

        public byte[] DataReceived { get; private set; }

        public ushort CreditReceived { get; private set; }

        /// <summary>
        /// Holds the object argument: BelmeRixL2CapChannel puts the indicated credit here for
        /// CREDIT_REQUEST_RECEIVED and the percentage for DATA_TRANSMISSION_PROGRESS.
        /// </summary>
        public object EventData { get; private set; }

        /// <summary>
        /// CyErr.OK unless built through the constructor taking a CyErr.
        /// </summary>
        public CyErr Error { get; private set; }

        #endregion

        #region Constructors

        public BelmeRixL2CapEvent(IBelmeRixL2CapChannel channel, EventType eventType)
            : this(channel, eventType, null, 0, null, CyErr.OK)
        { }

        public BelmeRixL2CapEvent(IBelmeRixL2CapChannel channel, EventType eventType, object eventData)
            : this(channel, eventType, null, 0, eventData, CyErr.OK)
        { }

        /// <summary>
        /// Fixes the type to DATA_RECEIVED and leaves Error OK.
        /// </summary>
        public BelmeRixL2CapEvent(IBelmeRixL2CapChannel channel, byte[] dataReceived)
            : this(channel, EventType.DATA_RECEIVED, dataReceived, 0, null, CyErr.OK)
        { }

        /// <summary>
        /// Fixes the type to CREDIT_RECEIVED and fills CreditReceived instead of EventData.
        /// </summary>
        public BelmeRixL2CapEvent(IBelmeRixL2CapChannel channel, ushort creditReceived)
            : this(channel, EventType.CREDIT_RECEIVED, null, creditReceived, null, CyErr.OK)
        { }

        public BelmeRixL2CapEvent(IBelmeRixL2CapChannel channel, EventType eventType, CyErr err)
            : this(channel, eventType, null, 0, null, err)
        { }

        /// <summary>
        /// Every public constructor funnels here, leaving unused fields null or 0.
        /// </summary>
        private BelmeRixL2CapEvent(IBelmeRixL2CapChannel channel, EventType eventType, byte[] dataReceived, ushort creditReceived, object eventData, CyErr err)
        {
            Channel = channel;
            Event = eventType;
            DataReceived = dataReceived;
            CreditReceived = creditReceived;
            EventData = eventData;
            Error = err;
        }

        #endregion
    }

    /// <summary>
    /// Passing null to the channel gives auto-send off with a value of 1, while a
    /// default-constructed instance gives off and 0.
    /// </summary>
    public class BelmeRixL2CapChannelExtraInfo
    {
        #region Public Properties

        public bool AutoSendCreditWhenLow { get; set; }

        public ushort AutoSendCreditValue { get; set; }

        #endregion

        #region Constructors

        public BelmeRixL2CapChannelExtraInfo()
        {
        }

        #endregion
    }
}
