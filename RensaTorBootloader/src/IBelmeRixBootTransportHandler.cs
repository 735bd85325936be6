using RensaTor.Common.Base;

namespace RensaTor.Bootloader
{
    /// <summary>
    /// BLE bootloader transport handler interface.
    /// </summary>
    public interface IBelmeRixBootTransportHandler
    {
        /// <summary>
        /// Maximum packet size used to transfer within a single GATT Write.
        /// </summary>
        int MaxTransferSize { get; }

        #region Connection management
        /// <summary>
        /// Connect to the transport.
        /// </summary>
        /// <returns>Returns status code.</returns>
        CyErr ChannelConnect();

        /// <summary>
        /// Disconnect from the transport.
        /// </summary>
        /// <returns>Returns status code.</returns>
        CyErr ChannelDisconnect();
        #endregion Connection management

        #region Register Access
        /// <summary>
        /// Read data from device.
        /// </summary>
        /// <param name="addr">Address of memory to read.</param>
        /// <param name="size">Number of bytes to read.</param>
        /// <param name="result">Returned byte data.</param>
        /// <returns>Returns status code.</returns>
        CyErr ReadData(int addr, int size, ref byte[] result);

        /// <summary>
        /// Write data to device.
        /// </summary>
        /// <param name="addr">Firmware/bootloader address to write.</param>
        /// <param name="data">Data bytes to write.</param>
        /// <returns>Returns status code.</returns>
        CyErr WriteData(int addr, byte[] data);
        #endregion Register Access
    }
}
