namespace RensaTor.Profiles.GenericProfile.Model
{
    #region Library References
    /// <summary>
    /// Contains the connection handle of the peer device.
    /// </summary>
    using System;
    #endregion

    /// <summary>
    /// This class represents the parameter for DiscoverAllAttributes method
    /// of BelmeRixGattSrv
    /// </summary>
    public class BelmeRixDiscoverAllAttributesInfo
    {
        #region Public Properties

        /// <summary>
        /// This property indicates the connection handle of the peer device for 
        /// which the attributes are to be discovered.
        /// </summary>
        public UInt16 ConnectionHandle
        {
            // Read-only after construction, so one instance always targets the same peer.
            get;
            private set;
        }
        #endregion public Properties

        #region Constructor

        /// <summary>
        /// This constructor initializes the paramters.
        /// </summary>
        /// <param name="connectionHandle">Connection handle of peer device.</param>
        public BelmeRixDiscoverAllAttributesInfo(UInt16 connectionHandle)
        {
            // The handle is stored without checking; any 16-bit value from 0 to 65535 is accepted.
            ConnectionHandle = connectionHandle;
        }
        #endregion  Construtor
    }
}
