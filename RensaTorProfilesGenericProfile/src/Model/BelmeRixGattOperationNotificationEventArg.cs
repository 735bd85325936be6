namespace RensaTor.Profiles.GenericProfile.Model
{
    #region Library References
    using System;
    #endregion
    /// <summary>
    /// This class contains the completion reason for various GATT operations.
    /// eg: Discover all handles, discover all services, read all services and 
    /// read all descriptors.
    /// </summary>
    public class BelmeRixGattOperationNotificationEventArg : EventArgs
    {
        /// <summary>
        /// This property gives the reason for completion of GATT operation.
        /// </summary>
        public BelmeRixGattOperationStatus Status
        {
            get;
            private set;
        }

        /// <summary>
        /// This constructor initializes all members of the class.
        /// </summary>
        /// <param name="status">Status of GATT operation that has completed.</param>
        public BelmeRixGattOperationNotificationEventArg(BelmeRixGattOperationStatus status)
        {
            // Set once here; handlers see the status only and cannot change it.
            Status = status;
        }
    }
}
