namespace RensaTor.Profiles.GenericProfile.Model
{
    #region Library References
    using RensaTor.Automation;
    using RensaTor.Common.Datatypes;
    #endregion

    /// <summary>
    /// This class contains the information for enabling or disabling Notifications for a given 
    /// services.
    /// </summary>
    public class BelmeRixUpdateServiceNotificationInfo
    {
        /// <summary>
        /// This propert indicates to the remote device 
        /// to forward the indications or notifications for the list of services.
        /// </summary>
        public BelmeRixWord ConnectionHandle
        {
            get;
            private set;
        }

        /// <summary>
        /// This property indicates the list of services on which the Notifications 
        /// have to be registered.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IBelmeRixAutoBleService> Services
        {
            // Exposed only as IEnumerable so consumers cannot index or replace items through this
            // property, though the caller's array remains writable.
            get;
            private set;
        }

        /// <summary>
        /// This property indicates whether the services must be enabled or disabled for 
        /// BelmeRix Indications
        /// </summary>
        public bool EnableNotification
        {
            // True enables and false disables for every service in the list; there is no
            // per-service setting.
            get;
            private set;
        }

        /// <summary>
        /// This method intializes all the members of the class
        /// </summary>
        /// <param name="connectionHandle">Connection Handle of the peer device.</param>
        /// <param name="service">Service for which Indication or Notification has to be forwarded
        /// to the remote peer device.</param>
        /// <param name="enableNotification">The boolean variable indicates that the service must be enabled or disabled
        /// for sending the indications or notifications.</param>
        public BelmeRixUpdateServiceNotificationInfo(BelmeRixWord connectionHandle, IBelmeRixAutoBleService service, bool enableNotification) :
            this(connectionHandle, new IBelmeRixAutoBleService[] { service }, enableNotification)
        {
        }

        /// <summary>
        /// This method intializes all the members of the class
        /// </summary>
        /// <param name="connectionHandle">Connection Handle of the peer device.</param>
        /// <param name="services">List of services for which Indication or Notification has to be forwarded
        /// to the remote peer device.</param>
        /// <param name="enableNotification">The boolean variable indicates that the service must be enabled or disabled
        /// for sending the indications or notifications.</param>
        public BelmeRixUpdateServiceNotificationInfo(BelmeRixWord connectionHandle, IBelmeRixAutoBleService[] services, bool enableNotification)
        {
            // No argument is validated; the handle and services are taken as they are.
            ConnectionHandle = connectionHandle;
            // The array is kept by reference, so later edits to it by the caller change what this
            // request holds; a null array is stored as null.
            Services = services;
            EnableNotification = enableNotification;
        }
    }
}
