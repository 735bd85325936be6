namespace RensaTor.Profiles.GenericProfile.Model
{
    #region Library References
    using RensaTor.Common.Datatypes; 
    #endregion

    /// <summary>
    /// This class contains the connection handle to read all characteristics
    /// of a given peer device.
    /// </summary>
    public class BelmeRixReadAllCharacteristicsInfo
    {
        /// <summary>
        /// Returns the peer device connection handle that has to
        /// read all the characteristics. 
        /// </summary>
        public BelmeRixWord ConnectionHandle
        {
            // Unlike the discover-all request, the handle here is a BelmeRixWord rather than a raw
            // UInt16.
            get;
            private set;
        }

        /// <summary>
        /// This constructor initializes all the members of the class.
        /// </summary>
        /// <param name="connectionHandle">Connection handle of the peer device.</param>
        public BelmeRixReadAllCharacteristicsInfo(BelmeRixWord connectionHandle)
        {
            // Stored as given, with no check that the handle belongs to a live connection.
            ConnectionHandle = connectionHandle;
        }
    }
}
