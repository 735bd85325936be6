/*
 * Static helpers convert statuses, errors, UUIDs and Bluetooth device addresses between the
 * CyStatus/CyErr/CyUUID/BelmeRixBdAddress types and the
 * BelmeRixAutoRequestStatus/ZalbeVoErr/BelmeRixUUID/BelmeRixBdAddr types, in both directions. The
 * converters keep no state. Null input gives null, and an OK error gives the other side's OK
 * value. Status codes are matched by their numeric value through MelreLinBaseUtils. SafeCall turns
 * a thrown exception into a CyErr, so callers check an error value instead of catching.
 */
using System;
using RensaTor.Automation;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;

namespace RensaTor.DongleCommunicator.API
{
    internal static class BelmeRixApiUtils
    {
        internal static CyStatus GetStatus(CyErr err)
        {
            BelmeRixAutoRequestStatus status;

            // Fallback when no request status can be pulled out of err, so an error without a code
            // is reported as BLE_ERROR_MAX.
            CyStatus result = CyStatus.BLE_ERROR_MAX;

            if(MelreLinBaseUtils.TryGetErrorCodeFromError(err, out status))
            {
                result = ConvertRequestStatusToApiStatus(status);
            }

            return result;
        }

        /// <summary>
        /// Only 2-byte and 16-byte arrays are accepted; any other length, including empty, returns
        /// null. A 2-byte array is read by BitConverter in the machine's byte order, so {0x0D,
        /// 0x18} becomes 0x180D on a little-endian host. A 16-byte array goes to CyUUID unchanged.
        /// </summary>
        internal static CyUUID GetUUID(byte[] uuidInBytes)
        {
            CyUUID result = null;

            if(uuidInBytes != null)
            {
                if(uuidInBytes.Length == 2)
                {
                    result = new CyUUID(BitConverter.ToUInt16(uuidInBytes, 0));
                }
                else if(uuidInBytes.Length == 16)
                {
                    result = new CyUUID(uuidInBytes);
                }
            }

            return result;
        }

        /// <summary>
        /// Uses the 16-bit form whenever the source reports it valid and the 128-bit form
        /// otherwise; null in gives null out. ConvertToUUID applies the same rule in the other
        /// direction.
        /// </summary>
        internal static BelmeRixUUID ConvertFromUUID(CyUUID uuid)
        {
            BelmeRixUUID result = null;

            if(uuid != null)
            {
                if(uuid.IsUUID16Valid)
                {
                    result = new BelmeRixUUID(uuid.UUID16);
                }
                else
                {
                    result = new BelmeRixUUID(uuid.UUID128);
                }
            }

            return result;
        }

        internal static CyUUID ConvertToUUID(BelmeRixUUID uuid)
        {
            CyUUID result = null;

            if(uuid != null)
            {
                if(uuid.IsUUID16Valid)
                {
                    result = new CyUUID(uuid.UUID16);
                }
                else
                {
                    result = new CyUUID(uuid.UUID128);
                }
            }

            return result;
        }

        internal static BelmeRixBdAddr ConvertFromBdAddress(BelmeRixBdAddress bdAddress)
        {
            BelmeRixBdAddr result = null;

            if(bdAddress != null)
            {
                // Starts at the enum's zero value, so an address type not matched below is passed
                // on as that zero value rather than rejected.
                BelmeRixAutoBdAddrType addrType = 0;

                switch(bdAddress.AddressType)
                {
                    case BelmeRixBdAddressType.PUBLIC_ADDRESS:
                        {
                            addrType = BelmeRixAutoBdAddrType.BELMERIX_BD_ADDR_TYPE_PUBLIC;
                            break;
                        }
                    case BelmeRixBdAddressType.PUBLIC_ID_ADDRESS:
                        {
                            addrType = BelmeRixAutoBdAddrType.BELMERIX_BD_ADDR_TYPE_PUBLIC_ID;
                            break;
                        }
                    case BelmeRixBdAddressType.RANDOM_ADDRESS:
                        {
                            addrType = BelmeRixAutoBdAddrType.BELMERIX_BD_ADDR_TYPE_RANDOM;
                            break;
                        }
                    case BelmeRixBdAddressType.RANDOM_STATIC_ID_ADDRESS:
                        {
                            addrType = BelmeRixAutoBdAddrType.BELMERIX_BD_ADDR_TYPE_RANDOM_STATIC_ID;
                            break;
                        }
                }

                result = new BelmeRixBdAddr(addrType, bdAddress.Address);
            }

            return result;
        }

        internal static BelmeRixBdAddress ConvertToBdAddress(BelmeRixBdAddr bdAddr)
        {
            BelmeRixBdAddress result = null;

            if(bdAddr != null)
            {
                // Default for unmatched types: an address type outside the four cases below is
                // reported as PUBLIC_ADDRESS.
                BelmeRixBdAddressType bddAddrType = BelmeRixBdAddressType.PUBLIC_ADDRESS;

                switch(bdAddr.BluetoothDeviceAddressType)
                {
                    case BelmeRixAutoBdAddrType.BELMERIX_BD_ADDR_TYPE_PUBLIC:
                        {
                            bddAddrType = BelmeRixBdAddressType.PUBLIC_ADDRESS;
                            break;
                        }
                    case BelmeRixAutoBdAddrType.BELMERIX_BD_ADDR_TYPE_PUBLIC_ID:
                        {
                            bddAddrType = BelmeRixBdAddressType.PUBLIC_ID_ADDRESS;
                            break;
                        }
                    case BelmeRixAutoBdAddrType.BELMERIX_BD_ADDR_TYPE_RANDOM:
                        {
                            bddAddrType = BelmeRixBdAddressType.RANDOM_ADDRESS;
                            break;
                        }
                    case BelmeRixAutoBdAddrType.BELMERIX_BD_ADDR_TYPE_RANDOM_STATIC_ID:
                        {
                            bddAddrType = BelmeRixBdAddressType.RANDOM_STATIC_ID_ADDRESS;
                            break;
                        }
                }

                result = new BelmeRixBdAddress(bdAddr.BluetoothDeviceAddress, bddAddrType);
            }

            return result;
        }

        internal static ushort ConvertOctetToTime(ushort octets)
        {
            return MelreLinBaseUtils.ConvertOctetToTime(octets);
        }

        /// <summary>
        /// An OK error maps to ZalbeVoErr.OK. Any other error is copied field by field, so the id,
        /// stack trace, wrapped exception and message all carry over.
        /// </summary>
        internal static ZalbeVoErr ConvertToApiError(CyErr err)
        {
            ZalbeVoErr result = ZalbeVoErr.OK;

            if(err.IsNotOK)
            {
                result = ZalbeVoErr.pvt_MakeErr(err.ErrorId, err.StackTrace, err.WrappedException, err.Message);
            }
            
            return result;
        }

        /// <summary>
        /// Inverse of ConvertToApiError: an OK input yields CyErr.OK, and any other error is
        /// rebuilt from the same id, stack trace, wrapped exception and message.
        /// </summary>
        internal static CyErr ConvertFromApiErr(ZalbeVoErr apiErr)
        {
            CyErr result = CyErr.OK;

            if(apiErr.IsNotOK)
            {
                result = CyErr.pvt_MakeErr(apiErr.ErrorId, apiErr.StackTrace, apiErr.WrappedException, apiErr.Message);
            }

            return result;
        }

        /// <summary>
        /// Runs the delegate and catches every Exception, wrapping it in a CyErr, so no exception
        /// leaves this method. A null delegate also lands in the catch, because invoking it throws
        /// NullReferenceException inside the try.
        /// </summary>
        internal static CyErr SafeCall(Action delegateMethod)
        {
            CyErr result = CyErr.OK;

            try
            {
                delegateMethod();
            }
            catch(Exception ex)
            {
                result = new CyErr(ex);
            }

            return result;
        }

        internal static CyStatus ConvertRequestStatusToApiStatus(BelmeRixAutoRequestStatus errorCode)
        {
            // The status is converted by its ushort value, so a code keeps its meaning only while
            // both enums give it the same number.
            return MelreLinBaseUtils.ConvertValueToEnum<CyStatus, ushort>((ushort)errorCode);
        }

        internal static void TouchInstance(object o)
        {
            // The result is discarded; the only effect is the virtual Equals call on the instance,
            // and a null argument throws NullReferenceException.
            o.Equals(o);
        }

        /// <summary>
        /// Builds the two-byte Bluetooth Client Characteristic Configuration value. Bit 0 (0x0001)
        /// turns on notifications and bit 1 (0x0002) turns on indications, each set only if the
        /// property includes it. For example, Notify|Indicate with enable true gives 0x0003,
        /// written as {0x03, 0x00} on a little-endian host. With enable false the result is always
        /// {0x00, 0x00}.
        /// </summary>
        internal static byte[] GetClientCharacteristicDescValue(CyGattCharacteristicProperty property, bool enable)
        {
            ushort val = 0;

            if(enable)
            {
                if((property & CyGattCharacteristicProperty.Notify) == CyGattCharacteristicProperty.Notify)
                {
                    val = (ushort)(val | 0x0001);
                }

                if((property & CyGattCharacteristicProperty.Indicate) == CyGattCharacteristicProperty.Indicate)
                {
                    val = (ushort)(val | 0x0002);
                }
            }

            return BitConverter.GetBytes(val);
        }
    }
}
