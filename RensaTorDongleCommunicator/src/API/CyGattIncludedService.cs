using System;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// Represents a GATT Included Service.
    /// </summary>
    public class CyGattIncludedService
    {
        #region Properties
        /// <summary>
        /// Gets the handle of the attribute holding the Service UUID
        /// </summary>
        public UInt16 IncludedHandle { get; private set; }

        /// <summary>
        /// Gets the included service.
        /// </summary>
        public CyGattService IncludedService { get; private set; }

        /// <summary>
        /// Gts the service that the current included service is a part of.
        /// </summary>
        public CyGattService Service { get; internal set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Service is left null until the entry is added to a parent through AddIncludedService.
        /// </summary>
        internal CyGattIncludedService(UInt16 includedHandle, CyGattService includedService)
        {
            IncludedHandle = includedHandle;
            IncludedService = includedService;
        }
        #endregion
    }
}
