using System;

using RensaTor.Common.Base;
using RensaTor.Automation;

namespace RensaTor.Common.Datatypes
{
    /// <summary>
    /// Bluetooth data type. The address of a BLE device (Bluetooth device address or Bluetooth device address). 
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Address = {BluetoothDeviceAddress}, Type = {BluetoothDeviceAddressType}")]
    public class BelmeRixBdAddr : BelmeRixBaseDataType<IBelmeRixAutoBDAddr>, IBelmeRixAutoBDAddr
    {
        #region Constants
        //Maximum valid address.
        private const UInt64 ADDR_MASK = 0x0000FFFFFFFFFFFF;
        /// <summary>
        /// Maximum valid Bluetooth device address. Smaller and equal are valid addresses.
        /// </summary>
        public const UInt64 MAX_VALUE = 281474976710655UL;//(0xFFFFFFFFFFFFUL); // 2^48-1
        /// <summary>
        /// Minimum valid Bluetooth device address. Equal and larger are valid addresses.
        /// </summary>
        public const UInt64 MIN_VALUE = 0UL;//(0x0000000000000UL);
        private const int TYPE_LENGTH_IN_BYTES = 1;
        private const int ADDR_LENGTH_IN_BYTES = 6;
        /// <summary>
        /// Wire form is the 6 address bytes followed by 1 type byte.
        /// </summary>
        private const int TOTAL_LENGTH_IN_BYTES = 7;

        #endregion

        // Fields
        private BelmeRixAutoBdAddrType m_type;
        /// <summary>
        /// Only the low 48 bits are used; the constructor taking a number rejects anything above
        /// ADDR_MASK.
        /// </summary>
        private UInt64 m_addr;

        /// <summary>
        /// The all-zero public address, for an address not known yet.
        /// </summary>
        public static readonly BelmeRixBdAddr BD_ADDR_ZERO = new BelmeRixBdAddr(BelmeRixAutoBdAddrType.PUBLIC_ADDRESS, 0);


        /// <summary>
        /// Constructor for BelmeRixBdAddr with parameters type and address
        /// </summary>
        /// <param name="type">Address type</param>
        /// <param name="address">Address</param>
        public BelmeRixBdAddr(BelmeRixAutoBdAddrType type, UInt64 address)
        {
            m_type = type;
            // The type is assigned before the check, but the exception stops the object from being
            // used.
            if (address > ADDR_MASK)
            {
                throw new BelmeRixInvalidBdAddrException();
            }
            m_addr = address;
        }

        /// <summary>
        /// Copy constructor for BelmeRixBdAddr.
        /// </summary>
        /// <param name="addr">address object to be copied</param>
        public BelmeRixBdAddr(IBelmeRixAutoBDAddr addr)
        {
            // Copies without the 48-bit range check applied by the other constructor.
            m_type = addr.BluetoothDeviceAddressType;
            m_addr = addr.BluetoothDeviceAddress;
        }

        /// <summary>
        /// Private constructor.
        /// </summary>
        private BelmeRixBdAddr()
        {
        }

        #region Create from binary
        /// <summary>
        /// Static create for fields of type BelmeRixBdAddr.
        /// </summary>
        /// <param name="data">Byte array containing data.</param>
        /// <param name="index">Index in byte array to read data from.</param>
        /// <param name="obj">BelmeRixBdAddr object created.</param>
        /// <returns>Successful parse returns: true</returns>
        public new static bool Create(byte[] data, ref int index, out BelmeRixBdAddr obj)
        {
            bool success = false;
            obj = null;
            try
            {
                // All 7 bytes must be present before anything is read, so a short buffer leaves
                // index unchanged.
                if (IsValidRange(data.Length, index, BelmeRixBdAddr.TOTAL_LENGTH_IN_BYTES))
                {
                    obj = new BelmeRixBdAddr();
                    //Assignment of the Address from a byte array (UInt is 6 bytes but leaves extra 2 bytes)
                    byte[] buffer = BitConverter.GetBytes((UInt64)0);
                    System.Array.Copy(data, index, buffer, 0, BelmeRixBdAddr.ADDR_LENGTH_IN_BYTES);
                    obj.m_addr = BitConverter.ToUInt64(buffer, 0);
                    index += BelmeRixBdAddr.ADDR_LENGTH_IN_BYTES;
                    //Assignemnt of the Address Type
                    obj.m_type = (BelmeRixAutoBdAddrType)Enum.Parse(typeof(BelmeRixAutoBdAddrType), Enum.GetName(typeof(BelmeRixAutoBdAddrType), data[index++]));
                    success = true;
                }
            }
            catch (Exception )
            {
                success = false;
            }
            finally
            {
                if (!success)
                {
                    obj = null;
                }
            }

            return success;
        }
        #endregion

        #region IBelmeRixCmdParam Members
        /// <exclude />
        ///

        /// <summary>
        /// Converts this model to an array of bytes containing the address byte values in little Endian byte order, followed by the address type.
        /// </summary>
        /// <param name="bytes">When the method returns, it is set to an array of bytes containing the address byte values in little Endian byte order, followed by the address type. 7 bytes long.</param>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[TOTAL_LENGTH_IN_BYTES];

            // Only the low 6 bytes of the address are written; the upper 2 are dropped.
            System.Array.Copy(BitConverter.GetBytes(m_addr), 0, bytes, index, ADDR_LENGTH_IN_BYTES);
            index += ADDR_LENGTH_IN_BYTES;
            // The type is written as its underlying value truncated to one byte.
            bytes[index] = (byte)m_type;
        }
        #endregion

        #region IBelmeRixBaseDataType<IBelmeRixAutoBDAddr> methods

        /// <summary>
        /// Returns value stored in the object.
        /// </summary>
        public override IBelmeRixAutoBDAddr Value
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Method to set the Bluetooth device address
        /// </summary>
        /// <param name="newValue">value to be set</param>
        /// <returns>Successful call: true</returns>
        public override bool SetValue(IBelmeRixAutoBDAddr newValue)
        {
            // A null value is rejected and leaves the address unchanged.
            if(newValue == null)
            {
                return false;
            }
            m_type = newValue.BluetoothDeviceAddressType;
            m_addr = newValue.BluetoothDeviceAddress;
            return true;
        }
        #endregion

        #region Members overriden from object
        /// <summary>
        /// See object.Equals()
        /// </summary>
        public override bool Equals(Object obj)
        {
            bool retVal = false;
            var bda = obj as BelmeRixBdAddr;
            if (bda != null)
            {
                // Two addresses match only when both the type and the 48-bit value match.
                retVal = BluetoothDeviceAddressType == bda.BluetoothDeviceAddressType &&
                    BluetoothDeviceAddress == bda.BluetoothDeviceAddress;
            }
            return retVal;
        }
        
        /// <summary>
        /// See object.GetHashCode()
        /// </summary>
        public override int GetHashCode()
        {
            // The hash is taken from the base type, not from the type and address compared in
            // Equals.
            return base.GetHashCode();
        }
        #endregion

        #region IBelmeRixAutoBDAddr Members

        /// <summary>
        /// Bluetooth device address type.
        /// </summary>
        public BelmeRixAutoBdAddrType BluetoothDeviceAddressType
        {
            get { return m_type; }
        }

        /// <summary>
        /// Bluetooth device address.
        /// </summary>
        public UInt64 BluetoothDeviceAddress
        {
            get { return m_addr; }
        }

        #endregion
    }
}
