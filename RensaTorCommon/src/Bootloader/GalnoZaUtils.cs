using System;
using System.Runtime.InteropServices;

using RensaTor.Common.Base;
using RensaTor.Common.Compatibility.Net20;

namespace RensaTor.Common.Bootloader
{
    /// <summary>
    /// Adapts an IBelmeRixBootTransportHandler to the four callbacks the native library takes, turning
    /// each CyErr into a small integer. These integers come back inside library results under
    /// CYRET_ERR_COMM_MASK, and GetCommErrorMessage decodes them with the same constants, so the
    /// two must change together.
    /// </summary>
    public class BelmeRixBootTransportWrapper
    {
        public const int ERR_SUCCESS = 0;
        public const int ERR_OPEN    = 1;
        public const int ERR_CLOSE   = 2;
        public const int ERR_READ    = 3;
        public const int ERR_WRITE   = 4;

        IBelmeRixBootTransportHandler m_transport;

        public BelmeRixBootTransportWrapper(IBelmeRixBootTransportHandler transport)
        {
            m_transport = transport;
        }

        public UInt32 MaxTransferSize
        {
            get { return (UInt32)m_transport.MaxTransferSize; }
        }

        public int OpenConnection()
        {
            CyErr err = m_transport.ChannelConnect();
            if (!err.IsOk) return ERR_OPEN;
            return ERR_SUCCESS;
        }

        public int CloseConnection()
        {
            CyErr err = m_transport.ChannelDisconnect();
            if (!err.IsOk) return ERR_CLOSE;
            return ERR_SUCCESS;
        }

        /// <summary>
        /// Fills the native buffer from the transport. The handler gets the array by ref and may
        /// hand back a different one, so the copy is capped at min(size, returned length). It never
        /// writes past the native buffer or reads past the array. With size 64 and a 20-byte reply,
        /// only 20 bytes are written and the rest of the buffer keeps its old contents.
        /// </summary>
        public int ReadData(IntPtr buffer, int size)
        {
            Byte[] ary = new Byte[size];
            CyErr err = m_transport.ReadData(0, size, ref ary);
            if (err.IsOk)
            {
                Marshal.Copy(ary, 0, buffer, Math.Min(size, ary.Length));
            }
            if (!err.IsOk) return ERR_READ;
            return ERR_SUCCESS;
        }

        public int WriteData(IntPtr buffer, int size)
        {
            // Copies exactly size bytes out of native memory first, because the transport takes a
            // managed array.
            Byte[] data = new Byte[size];
            Marshal.Copy(buffer, data, 0, size);
            CyErr err = m_transport.WriteData(0, data);
            if (!err.IsOk) return ERR_WRITE;
            return ERR_SUCCESS;
        }
    }

    /// <summary>
    /// P/Invoke surface of the native bootloader library, plus translation of its result codes into
    /// resource strings.
    /// </summary>
    public class GalnoZaUtils
    {
        const string BOOTLOADER_UTILS = @"galnozautils.dll";
        public const string BOOTLOADABLE_FIRMWARE_IMAGE_EXTN = ".cyacd";

        #region Function Delegates

        /// <summary>
        /// Callbacks are declared Cdecl. The native side must call them with the same convention,
        /// or the stack is unbalanced on 32-bit x86.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int OpenConnection();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int CloseConnection();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int ReadData(IntPtr buffer, int size);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int WriteData(IntPtr buffer, int size);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void CyBtldr_ProgressUpdate(byte arrayID, ushort rowNum);

        #endregion

        #region Utility Methods

        [DllImport(BOOTLOADER_UTILS)]
        public extern static int CyBtldr_Program(String file, ref CyBtldr_CommunicationsData comm, CyBtldr_ProgressUpdate update);

        [DllImport(BOOTLOADER_UTILS)]
        public extern static int CyBtldr_Erase(String file, ref CyBtldr_CommunicationsData comm, CyBtldr_ProgressUpdate update);

        [DllImport(BOOTLOADER_UTILS)]
        public extern static int CyBtldr_Verify(String file, ref CyBtldr_CommunicationsData comm, CyBtldr_ProgressUpdate update);

        [DllImport(BOOTLOADER_UTILS)]
        public extern static int CyBtldr_Abort();

        #endregion

        #region Comm Structure Definitions

        /// <summary>
        /// Passed by ref to every native entry point. Field order is the layout the native side
        /// reads, so fields must not be reordered or inserted. The delegates are marshaled as
        /// function pointers, which stay callable only while the managed delegates are reachable.
        /// </summary>
        public struct CyBtldr_CommunicationsData
        {
            public OpenConnection OpenConnection;
            public CloseConnection CloseConnection;
            public ReadData ReadData;
            public WriteData WriteData;
            public UInt32 MaxTransferSize;
        }

        #endregion

        #region Return Code Definitions

        /* Main return/error codes */
        public enum ReturnCodes
        {
            CYRET_SUCCESS       = 0x00, /* Success                         */
            CYRET_ERR_FILE      = 0x01, /* Failed to open specified file   */
            CYRET_ERR_EOF       = 0x02, /* End of file                     */
            CYRET_ERR_LENGTH    = 0x03, /* Amount of data available is outside the expected range */
            CYRET_ERR_DATA      = 0x04, /* Data is not of the proper form  */
            CYRET_ERR_CMD       = 0x05, /* Command is not recognized       */
            CYRET_ERR_DEVICE    = 0x06, /* The expected device does not match the detected device */
            CYRET_ERR_VERSION   = 0x07, /* The bootloader version detected is not supported */
            CYRET_ERR_CHECKSUM  = 0x08, /* The checksum does not match the expected value */
            CYRET_ERR_ARRAY     = 0x09, /* The flash array is not valid    */
            CYRET_ERR_ROW       = 0x0A, /* The flash row is not valid      */
            CYRET_ERR_BTLDR     = 0x0B, /* The bootloader is not ready to process data*/
            CYRET_ERR_ACTIVE    = 0x0C, /* The application is currently marked as active */
            CYRET_ERR_UNKNOWN   = 0x0F, /* An unknown error occured        */
            CYRET_ABORT         = 0xFF, /* The operation was aborted       */
            /// <summary>
            /// The two mask entries are flag bits, not codes. A result may be a mask ORed with a
            /// transport or status code, e.g. 0x2004 or 0x4002.
            /// </summary>
            CYRET_ERR_COMM_MASK = 0x2000, /* Communications Error Mask bits  */
            CYRET_ERR_BTLDR_MASK= 0x4000, /* Bootloader Error mask bits      */
        }

        /* Extended error codes */
        public enum StatusCodes
        {
            SUCCESS         = 0x00, /* Success                         */
            ERR_KEY         = 0x01, /* Device security key does not match expected value */
            ERR_VERIFY      = 0x02, /* Verification of flash failed    */
            ERR_LENGTH      = 0x03, /* Amount of data available is outside the expected range */
            ERR_DATA        = 0x04, /* Data is not of the proper form  */
            ERR_CMD         = 0x05, /* Command is not recognized       */
            ERR_DEVICE      = 0x06, /* The expected device does not match the detected device */
            ERR_VERSION     = 0x07, /* The bootloader version detected is not supported */
            ERR_CHECKSUM    = 0x08, /* The checksum does not match the expected value */
            ERR_ARRAY       = 0x09, /* The flash array is not valid    */
            ERR_ROW         = 0x0A, /* The flash row is not valid      */
            ERR_PROTECT     = 0x0B, /* The requested row is protected and cannot be programmed */
            ERR_APP         = 0x0C, /* The application is not valid and cannot be executed */
            ERR_ACTIVE      = 0x0D, /* The application is currently marked as active */
            ERR_UNKNOWN     = 0x0F  /* An unknown error occured        */
        }

        /// <summary>
        /// Maps a library result to text. Exact matches use fixed strings. Anything else, including
        /// CYRET_ERR_UNKNOWN itself, is split by mask bits.
        /// </summary>
        public static string GetErrorMessage(int error)
        {
            string message = string.Empty;

            switch ((ReturnCodes)error)
            {
                case ReturnCodes.CYRET_SUCCESS:
                    message = GalnoZaResources.CYRET_SUCCESS;
                    break;

                case ReturnCodes.CYRET_ERR_FILE:
                    message = GalnoZaResources.CYRET_ERR_FILE;
                    break;

                case ReturnCodes.CYRET_ERR_EOF:
                    message = GalnoZaResources.CYRET_ERR_EOF;
                    break;

                case ReturnCodes.CYRET_ERR_LENGTH:
                    message = GalnoZaResources.CYRET_ERR_LENGTH;
                    break;

                case ReturnCodes.CYRET_ERR_DATA:
                    message = GalnoZaResources.CYRET_ERR_DATA;
                    break;

                case ReturnCodes.CYRET_ERR_CMD:
                    message = GalnoZaResources.CYRET_ERR_CMD;
                    break;

                case ReturnCodes.CYRET_ERR_DEVICE:
                    message = GalnoZaResources.CYRET_ERR_DEVICE;
                    break;

                case ReturnCodes.CYRET_ERR_VERSION:
                    message = GalnoZaResources.CYRET_ERR_VERSION;
                    break;

                case ReturnCodes.CYRET_ERR_CHECKSUM:
                    message = GalnoZaResources.CYRET_ERR_CHECKSUM;
                    break;

                case ReturnCodes.CYRET_ERR_ARRAY:
                    message = GalnoZaResources.CYRET_ERR_ARRAY;
                    break;

                case ReturnCodes.CYRET_ERR_ROW:
                    message = GalnoZaResources.CYRET_ERR_ROW;
                    break;

                case ReturnCodes.CYRET_ERR_BTLDR:
                    message = GalnoZaResources.CYRET_ERR_BTLDR;
                    break;

                case ReturnCodes.CYRET_ERR_ACTIVE:
                    message = GalnoZaResources.CYRET_ERR_ACTIVE;
                    break;

                case ReturnCodes.CYRET_ABORT:
                    message = GalnoZaResources.CYRET_ABORT;
                    break;

                case ReturnCodes.CYRET_ERR_UNKNOWN:
                default:
                    // The comm mask is tested first, so a code with both bits set is decoded as a
                    // comm error. For 0x6002, XOR with 0x2000 leaves 0x4002, which matches no
                    // transport constant and prints as unknown. XOR clears only the mask bit
                    // because the & test proved it set: 0x2004 ^ 0x2000 = 4, ERR_WRITE.
                    if (((int)error & (int)ReturnCodes.CYRET_ERR_COMM_MASK) == (int)ReturnCodes.CYRET_ERR_COMM_MASK)
                    {
                        string cmlMsg = GetCommErrorMessage((int)error ^ (int)ReturnCodes.CYRET_ERR_COMM_MASK);
                        message = string.Format(GalnoZaResources.CYRET_ERR_COMM_MASK, cmlMsg);
                    }
                    else if (((int)error & (int)ReturnCodes.CYRET_ERR_BTLDR_MASK) == (int)ReturnCodes.CYRET_ERR_BTLDR_MASK)
                    {
                        // 0x4002 ^ 0x4000 = 2, which is ERR_VERIFY.
                        string stsMsg = GetStatusErrorMessage((int)error ^ (int)ReturnCodes.CYRET_ERR_BTLDR_MASK);
                        message = string.Format(GalnoZaResources.CYRET_ERR_BTLDR_MASK, stsMsg);
                    }
                    else
                    {
                        // The raw value is formatted in decimal here, so 0x0F shows as 15, while
                        // GetStatusErrorMessage prints hex.
                        message = string.Format(GalnoZaResources.CYRET_ERR_UNKNOWN, error);
                    }
                    break;
            }

            return message;
        }

        /// <summary>
        /// Input is a BelmeRixBootTransportWrapper error with the comm mask already removed.
        /// </summary>
        private static string GetCommErrorMessage(int errorCode)
        {
            string message = string.Empty;

            switch (errorCode)
            {
                case BelmeRixBootTransportWrapper.ERR_SUCCESS:
                    message = GalnoZaResources.CYRET_SUCCESS;
                    break;
                case BelmeRixBootTransportWrapper.ERR_OPEN:
                    message = GalnoZaResources.COMM_ERR_OPEN;
                    break;
                case BelmeRixBootTransportWrapper.ERR_CLOSE:
                    message = GalnoZaResources.COMM_ERR_CLOSE;
                    break;
                case BelmeRixBootTransportWrapper.ERR_READ:
                    message = GalnoZaResources.COMM_ERR_READ;
                    break;
                case BelmeRixBootTransportWrapper.ERR_WRITE:
                    message = GalnoZaResources.COMM_ERR_WRITE;
                    break;
                default:
                    message = string.Format(GalnoZaResources.CYRET_ERR_UNKNOWN, errorCode);
                    break;
            }

            return message;
        }

        /// <summary>
        /// Input is a device status code with the bootloader mask removed. Its numbering differs
        /// from ReturnCodes: 0x0B is ERR_PROTECT here but CYRET_ERR_BTLDR there, and ERR_ACTIVE is
        /// 0x0D instead of 0x0C, so the two enums cannot share a switch.
        /// </summary>
        private static string GetStatusErrorMessage(int statusCode)
        {
            string message = string.Empty;

            switch ((StatusCodes)statusCode)
            {
                case StatusCodes.SUCCESS:
                    message = GalnoZaResources.CYRET_SUCCESS;
                    break;

                case StatusCodes.ERR_KEY:
                    message = GalnoZaResources.CYRET_ERR_KEY;
                    break;

                case StatusCodes.ERR_VERIFY:
                    message = GalnoZaResources.CYRET_ERR_VERIFY;
                    break;

                case StatusCodes.ERR_LENGTH:
                    message = GalnoZaResources.ERROR_PACKET_LENGTH;
                    break;

                case StatusCodes.ERR_DATA:
                    message = GalnoZaResources.ERROR_PACKET_DATA;
                    break;

                case StatusCodes.ERR_CMD:
                    message = GalnoZaResources.ERROR_COMMAND;
                    break;

                case StatusCodes.ERR_DEVICE:
                    message = GalnoZaResources.CYRET_ERR_DEVICE;
                    break;

                case StatusCodes.ERR_VERSION:
                    message = GalnoZaResources.CYRET_ERR_VERSION;
                    break;

                case StatusCodes.ERR_CHECKSUM:
                    message = GalnoZaResources.ERROR_FLASH_CHECKSUM;
                    break;

                case StatusCodes.ERR_ARRAY:
                    message = GalnoZaResources.CYRET_ERR_ARRAY;
                    break;

                case StatusCodes.ERR_ROW:
                    message = GalnoZaResources.CYRET_ERR_ROW;
                    break;

                case StatusCodes.ERR_PROTECT:
                    message = GalnoZaResources.CYRET_ERR_PROTECT;
                    break;

                case StatusCodes.ERR_APP:
                    message = GalnoZaResources.CYRET_ERR_APP;
                    break;

                case StatusCodes.ERR_ACTIVE:
                    message = GalnoZaResources.CYRET_ERR_ACTIVE;
                    break;

                case StatusCodes.ERR_UNKNOWN:
                default:
                    // Unknown status is shown in hex with a 0x prefix. For example, 0x4010 gives
                    // status 16 and the text "0x10".
                    message = string.Format(GalnoZaResources.CYRET_ERR_UNKNOWN, "0x" + statusCode.ToString("X"));
                    break;
            }

            return message;
        }

        #endregion
    }
}
