using System;
using System.Collections.Generic;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// Represents a GATT Service.
    /// </summary>
    public class CyGattService
    {
        #region Properties
        /// <summary>
        /// Gets a value indicating whether this service is primary or not.
        /// </summary>
        public Boolean IsPrimaryService { get; private set; }

        /// <summary>
        /// Gets the UUID for this service.
        /// </summary>
        public CyUUID UUID { get; internal set; }

        /// <summary>
        /// Gets the Start Handle for this service.
        /// </summary>
        public UInt16 StartHandle { get; private set; }

        /// <summary>
        /// Gets the End Handle for this service.
        /// </summary>
        public UInt16 EndHandle { get; private set; }

        /// <summary>
        /// A read only collection of GATT characteristics that this service contains.
        /// </summary>
        public List<CyGattCharacteristic> Characteristics { get; private set; }

        /// <summary>
        /// A read only collection of GATT services that this service contains.
        /// </summary>
        public List<CyGattIncludedService> IncludedServices { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Child lists start empty and are filled by the Add methods while discovery runs.
        /// </summary>
        internal CyGattService(CyUUID uuid, UInt16 startHandle, UInt16 endHandle, Boolean isPrimaryService)
        {
            UUID = uuid;
            StartHandle = startHandle;
            EndHandle = endHandle;
            IsPrimaryService = isPrimaryService;

            Characteristics = new List<CyGattCharacteristic>();
            IncludedServices = new List<CyGattIncludedService>();
        }

        /// <summary>
        /// Also sets the back reference so the included service knows its parent; null entries are
        /// skipped.
        /// </summary>
        internal void AddIncludedService(CyGattIncludedService includedService)
        {
            if (null != includedService)
            {
                IncludedServices.Add(includedService);
                includedService.Service = this;
            }
        }

        /// <summary>
        /// Unlike AddIncludedService, this does not set the characteristic's Service back
        /// reference.
        /// </summary>
        internal void AddCharacteristic(CyGattCharacteristic characteristic)
        {
            if (null != characteristic)
            {
                Characteristics.Add(characteristic);
            }
        }
        #endregion
    }
}
