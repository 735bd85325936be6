namespace RensaTor.Profiles.GenericProfile.Model
{
    #region Library References
    using RensaTor.Common.Datatypes; 
    #endregion

    /// <summary>
    /// This class contains the information related to read all descriptors from the 
    /// remote GATT Server.
    /// </summary>
    public class BelmeRixReadAllDescriptorsInfo
    {
        /// <summary>
        /// Returns the peer device connection handle that has to 
        /// read all the descriptors.
        /// </summary>
        public BelmeRixWord ConnectionHandle
        {
            // Read-only after construction, like the characteristics request.
            get;
            private set;
        }

        /// <summary>
        /// This constructor initializes all members of the class.
        /// </summary>
        /// <param name="connectionHandle">Connection handle of the peer device.</param>
        public BelmeRixReadAllDescriptorsInfo(BelmeRixWord connectionHandle)
        {
            // Stored as given, with no check that the handle belongs to a live connection.
            ConnectionHandle = connectionHandle;
        }
    }
}
