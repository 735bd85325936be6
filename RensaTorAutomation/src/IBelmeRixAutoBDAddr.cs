/*
 * Pairs a read-only 64-bit device address with its address type.
 */
namespace RensaTor.Automation
{
    public interface IBelmeRixAutoBDAddr
    {
        BelmeRixAutoBdAddrType BluetoothDeviceAddressType { get;  }
        ulong BluetoothDeviceAddress { get;  }
    }
}
