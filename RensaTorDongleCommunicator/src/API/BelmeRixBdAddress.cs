using RensaTor.Common.Datatypes;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// 48-bit device address specification
    /// </summary>
    public class BelmeRixBdAddress
    {
        #region constants
        /// <summary>
        /// Address Mask 48bit
        /// </summary>
        private const ulong ADDR_MASK = 0x0000FFFFFFFFFFFF;

        /// <summary>
        /// Maximum address value that can be represented in this class 
        /// -- 48-bit maximum.
        /// </summary>
        public const ulong MAX_ADDRESS = ADDR_MASK;

        /// <summary>
        /// Minimum address value that can be represented in this class 
        /// -- 48-bit minimum.
        /// </summary>
        public const ulong MIN_ADDRESS = 0;
        #endregion constants

        #region properties
        /// <summary>
        /// Address type
        /// </summary>
        public BelmeRixBdAddressType AddressType { get; private set; }

        /// <summary>
        /// 48-bit address
        /// </summary>
        public ulong Address { get; private set; }
        #endregion properties

        #region constructors
        /// <summary>
        /// The address is not masked to 48 bits, so values above MAX_ADDRESS are kept unchanged.
        /// </summary>
        public BelmeRixBdAddress(ulong address, BelmeRixBdAddressType addressType)
        {
            Address = address;
            AddressType = addressType;
        }
        #endregion constructors

        #region methods
        /// <summary>
        /// Two addresses are equal only when both the value and the type match, so the same value
        /// as public and as random counts as two addresses.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool isEqual = false;
            BelmeRixBdAddress item = obj as BelmeRixBdAddress;
            if (item != null)
            {
                isEqual = Address == item.Address && AddressType == item.AddressType;
            }

            return isEqual;
        }

        public override int GetHashCode()
        {
            // The hash uses only the value, which stays consistent with Equals because equal
            // objects share a value.
            return Address.GetHashCode();
        }
        #endregion methods

        #region internals
        /// <summary>
        /// Converts the automation address type. It returns null for null input.
        /// </summary>
        internal static BelmeRixBdAddress Create(BelmeRixBdAddr bdAddr)
        {
            // Return null if the input was null
            BelmeRixBdAddress address = null;
            // ReferenceEquals skips any overloaded == on the source type.
            if (!ReferenceEquals(bdAddr, null))
            {
                // Any type not listed below falls back to PUBLIC_ADDRESS.
                BelmeRixBdAddressType type = BelmeRixBdAddressType.PUBLIC_ADDRESS;
                switch (bdAddr.BluetoothDeviceAddressType)
                {
                    case RensaTor.Automation.BelmeRixAutoBdAddrType.BD_PUBLIC_ADDRESS:
                        type = BelmeRixBdAddressType.PUBLIC_ADDRESS;
                        break;

                    case RensaTor.Automation.BelmeRixAutoBdAddrType.BD_PUBLIC_ID_ADDRESS:
                        type = BelmeRixBdAddressType.PUBLIC_ID_ADDRESS;
                        break;

                    case RensaTor.Automation.BelmeRixAutoBdAddrType.BD_RANDOM_ADDRESS:
                        type = BelmeRixBdAddressType.RANDOM_ADDRESS;
                        break;

                    case RensaTor.Automation.BelmeRixAutoBdAddrType.BD_RANDOM_STATIC_ID_ADDRESS:
                        type = BelmeRixBdAddressType.RANDOM_STATIC_ID_ADDRESS;
                        break;
                }

                // Create the new Ble BD Address
                address = new BelmeRixBdAddress(bdAddr.BluetoothDeviceAddress, type);
            }

            // Return the newly produced BleBdAddress
            return address;
        }
        #endregion internals
    }
}
