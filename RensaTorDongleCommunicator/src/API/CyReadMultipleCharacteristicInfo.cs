/*
 * Collects the attribute handles for a read-multiple request, either from characteristics or from
 * raw handles. A null argument becomes an empty array.
 */
using System.Collections.Generic;

namespace RensaTor.DongleCommunicator.API
{
    public class CyReadMultipleCharacteristicInfo
    {
        public ushort[] Handles { get; private set; }

        #region constructors
        public CyReadMultipleCharacteristicInfo(params CyGattCharacteristic[] characteristics)
        {
            if (characteristics == null)
            {
                Handles = new ushort[0];
                return;
            }

            List<ushort> handlesList = new List<ushort>();
            // Handles are copied in argument order, and a null element throws
            // NullReferenceException here.
            foreach (CyGattCharacteristic characteristic in characteristics)
            {
                handlesList.Add(characteristic.Handle);
            }

            Handles = handlesList.ToArray();
        }

        public CyReadMultipleCharacteristicInfo(params ushort[] handles)
        {
            if (handles == null)
            {
                Handles = new ushort[0];
                return;
            }

            // Raw handles keep the caller's array, unlike the characteristic overload, which
            // builds a new one.
            Handles = handles;
        }
        #endregion constructors
    }
}
