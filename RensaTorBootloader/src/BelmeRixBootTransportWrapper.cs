using System;
using System.Linq;
using RensaTor.Common.Base;

namespace RensaTor.Bootloader
{
    /// <summary>
    ///   Performs any operation related to the bootloader BLE operations.
    /// </summary>
    public class BelmeRixBootTransportWrapper
    {
        #region Constants
        /// <summary>
        ///   Return code for successful bootloader operation.
        /// </summary>
        public const Int32 ERR_SUCCESS = 0;
        /// <summary>
        ///   Return code for opening bootloader connection.
        /// </summary>
        public const Int32 ERR_OPEN = 1;
        /// <summary>
        ///   Return code for closing bootloader connection.
        /// </summary>
        public const Int32 ERR_CLOSE = 2;
        /// <summary>
        ///   Return code for reading bootloader connection.
        /// </summary>
        public const Int32 ERR_READ = 3;
        /// <summary>
        ///   Return code for writing bootloader connection.
        /// </summary>
        public const Int32 ERR_WRITE = 4;
        #endregion

        #region Member Variables
        /// <summary>
        ///   This is a reference to bootloader transport (<see cref="IBelmeRixBootTransportHandler"/>).
        /// </summary>
        private IBelmeRixBootTransportHandler m_transport;
        #endregion

        #region Constructors
        /// <summary>
        ///   Creates a wrapper around the given bootloader transport.
        /// </summary>
        public BelmeRixBootTransportWrapper(IBelmeRixBootTransportHandler transport)
        {
            // No null check is made; a null transport fails only on the first callback.
            this.m_transport = transport;
        }
        #endregion

        #region Methods
        #region Public
        /// <summary>
        ///   Gets the maximum transfer size.
        /// </summary>
        public UInt32 MaxTransferSize
        {
            // The cast is unchecked, so a negative size from the transport would wrap to a very
            // large unsigned value.
            get
            {
                return (UInt32)this.m_transport.MaxTransferSize;
            }
        }
        /// <summary>
        ///   Opens connection to the device.
        /// </summary>
        public Int32 OpenConnection()
        {
            // The native library calls this callback; the return value must be one of the codes
            // GetCommErrorMessage understands, not a CyErr.
            CyErr err = this.m_transport.ChannelConnect();
            if (!err.IsOk)
            {
                return ERR_OPEN;
            }
            return ERR_SUCCESS;
        }
        /// <summary>
        ///   Closes the device connection.
        /// </summary>
        public Int32 CloseConnection()
        {
            // Any CyErr failure is reduced to ERR_CLOSE, so the transport's own error detail is
            // lost at this boundary.
            CyErr err = this.m_transport.ChannelDisconnect();
            if (!err.IsOk)
            {
                return ERR_CLOSE;
            }
            return ERR_SUCCESS;
        }
        /// <summary>
        ///   Read data from the device.
        /// </summary>
        /// <param name="buffer">Bytes read.</param>
        /// <param name="size">The size of bytes to read.</param>
        public Int32 ReadData(IntPtr buffer, Int32 size)
        {
	        // Sized to the request so that a transport filling in place has room; the transport
	        // may also replace the array through ref.
	        byte[] data = new byte[size];

            // Index 0 selects the bootloader service, as the inline note marks.
            CyErr err = this.m_transport.ReadData(/*BOOTLOADER_SERVICE_INDEX*/0, size, ref data);
            if (err.IsOk)
            {
                // The copy is clamped to the smaller of the two lengths, so a longer reply cannot
                // overrun the native buffer. A shorter reply leaves the remaining native bytes
                // untouched, yet the method still reports success.
                System.Runtime.InteropServices.Marshal.Copy(data, 0, buffer, Math.Min(size, data.Length));
            }

            // On failure nothing is copied, so the native buffer keeps its prior contents.
            if (!err.IsOk)
            {
                return ERR_READ;
            }

	        return ERR_SUCCESS;
        }
        /// <summary>
        ///   Write data to the device.
        /// </summary>
        /// <param name="buffer">Bytes written.</param>
        /// <param name="size">The size of bytes to write.</param>
        public Int32 WriteData(IntPtr buffer, Int32 size)
        {
	        // The native buffer is copied into managed memory first, because the pointer is valid
	        // only for the duration of this callback.
	        byte[] data = new byte[size];

            System.Runtime.InteropServices.Marshal.Copy(buffer, data, 0, size);
            // Index 0 selects the bootloader service, the same as in ReadData.
            CyErr err = this.m_transport.WriteData(/*BOOTLOADER_SERVICE_INDEX*/0, data);
            if (!err.IsOk)
            {
                return ERR_WRITE;
            }
	        return ERR_SUCCESS;
        }
        #endregion
        #region Private
        #endregion
        #endregion
    }
}
