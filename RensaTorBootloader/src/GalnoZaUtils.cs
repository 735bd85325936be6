using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace RensaTor.Bootloader
{
    /// <summary>
    /// Managed view of the native bootloader library: it declares the entry points, the structure
    /// of transport callbacks, the callback signatures and the codes they return, and turns those
    /// codes into readable messages.
    /// </summary>
    public class GalnoZaUtils
    {
        #region Constants
        /// <summary>
        /// Every import below loads this library by name at first call, so it must be found on the
        /// native search path; a missing file shows up as DllNotFoundException at the first call,
        /// not at startup.
        /// </summary>
        private const string BOOTLOADER_UTILS = "galnozautils.dll";

        /// <summary>
        /// Extension of a bootloadable firmware image file.
        /// </summary>
        public const String BOOTLOADABLE_FIRMWARE_IMAGE_EXTN = ".cyacd";

        /// <summary>
        /// Extension of a bootloadable firmware image file.
        /// </summary>
        public const String BOOTLOADABLE_FIRMWARE_IMAGE_EXTN_2 = ".cyacd2";
        #endregion        

        #region Structures

        /// <summary>
        /// Represents the communication functions for the bootloader.
        /// </summary>
        public struct CyBtldr_CommunicationsData
        {
            /// <summary>
            /// Called to open communications channel.
            /// When communications data is passed to the <see cref="GalnoZaUtils"/> methods if this is NULL then the caller is
            /// assumed to have opened the communications channel.
            /// </summary>
            public OpenConnection OpenConnection;

            /// <summary>
            /// Called to close communications channel.
            /// When communications data is passed to the <see cref="GalnoZaUtils"/> methods if this is NULL then the caller expects
            /// the communications channel to remain open when the method returns.
            /// </summary>
            public CloseConnection CloseConnection;

            /// <summary>
            /// Called to read data from the bootloader.
            /// When communications data is passed to the <see cref="GalnoZaUtils"/> methods if this is NULL then there is no way to
            /// perform the requested  method and the method will return a error.
            /// </summary>
            public ReadData ReadData;

            /// <summary>
            /// Called to write data to the bootloader.
            /// When communications data is passed to the <see cref="GalnoZaUtils"/> methods if this is NULL then there is no way to
            /// perform the requested  method and the method will return a error.
            /// </summary>
            public WriteData WriteData;

            /// <summary>
            /// The maximum transfer size of the communications protocol being used to communicate with the bootloader.
            /// When communications data is passed to the <see cref="GalnoZaUtils"/> methods if this is 0 then the size defined for
            /// the bootloader project is assumed to be the maximum transfer size.
            /// </summary>
            public UInt32 MaxTransferSize;

        };
        #endregion

        #region Method Declarations
        /// <summary>
        /// This function opens the bootloader, erases, programs and verifies a cyacd2 / cyacd 
        /// file. The function leaves the bootloader open and active when the function returns.
        /// </summary>
        /// <param name="file">The full pathname to the cyacd2 / cyacd file.</param>
        /// <param name="key">This parameter represents the encryption (AES-128) key for encrypted hex files.  Ignored when null.</param>
        /// <param name="appId">Identify the application being programmed - must match application being replaced. Application tab of bootloadable component defines which application is which.</param>
        /// <param name="comm">Contains the function pointers to the communications protocol used to send data to the bootloader.  The caller 
        /// is responsible for opening and closing the connection for these functions.</param>
        /// <param name="update">Called after each row is programmed to inform the user of current programming progress. Null to ignore.</param>
        /// <returns><see cref="GalnoZaUtils.ReturnCodes"/> Value: see enum defintion. </returns>
        [DllImport(BOOTLOADER_UTILS,
            CharSet = System.Runtime.InteropServices.CharSet.Ansi,
            CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl,
            BestFitMapping = false,
            ThrowOnUnmappableChar = true)]
        public extern static int CyBtldr_Program([MarshalAs(UnmanagedType.LPStr)] String file, [MarshalAs(UnmanagedType.LPArray)] byte[] key, byte appId, ref CyBtldr_CommunicationsData comm, CyBtldr_ProgressUpdate update);

        /// <summary>
        /// This function opens the bootloader, erases, programs and verifies a cyacd2 / cyacd 
        /// file. The function closes the bootloader when function returns.
        /// </summary>
        /// <param name="file">The full pathname to the cyacd2 / cyacd file.</param>
        /// <param name="key">This parameter represents the encryption (AES-128) key for encrypted hex files.  Ignored when null.</param>
        /// <param name="comm">Contains the function pointers to the communications protocol used to send data to the bootloader.  The caller 
        /// is responsible for opening and closing the connection for these functions.</param>
        /// <param name="update">Called after each row is programmed to inform the user of current programming progress. Null to ignore.</param>
        /// <returns><see cref="GalnoZaUtils.ReturnCodes"/> Value: see enum defintion. </returns>
        [DllImport(BOOTLOADER_UTILS,
            CharSet = System.Runtime.InteropServices.CharSet.Ansi,
            CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl,
            BestFitMapping = false,
            ThrowOnUnmappableChar = true)]
        public extern static int CyBtldr_Erase([MarshalAs(UnmanagedType.LPStr)] String file, [MarshalAs(UnmanagedType.LPArray)] byte[] key, ref CyBtldr_CommunicationsData comm, CyBtldr_ProgressUpdate update);

        /// <summary>
        /// This function opens the bootloader, verifies a cyacd2 / cyacd 
        /// file. The function closes the bootloader when the function returns.
        /// </summary>
        /// <param name="file">The full pathname to the cyacd2 / cyacd file.</param>
        /// <param name="key">This parameter represents the encryption (AES-128) key for encrypted hex files.  Ignored when null.</param>
        /// <param name="comm">Contains the function pointers to the communications protocol used to send data to the bootloader.  The caller 
        /// is responsible for opening and closing the connection for these functions.</param>
        /// <param name="update">Called after each row is programmed to inform the user of current programming progress. Null to ignore.</param>
        /// <returns><see cref="GalnoZaUtils.ReturnCodes"/> Value: see enum defintion. </returns>
        [DllImport(BOOTLOADER_UTILS,
            CharSet = System.Runtime.InteropServices.CharSet.Ansi,
            CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl,
            BestFitMapping = false,
            ThrowOnUnmappableChar = true)]
        public extern static int CyBtldr_Verify([MarshalAs(UnmanagedType.LPStr)] String file, [MarshalAs(UnmanagedType.LPArray)] byte[] key, ref CyBtldr_CommunicationsData comm, CyBtldr_ProgressUpdate update);
        
        /// <summary>
        /// This function calls the comm data stored for the cyacd2 to close the bootloader and connection, this is useful if one of the 
        /// methods specified above returns a Cancel connection code.
        /// </summary>
        /// <returns><see cref="GalnoZaUtils.ReturnCodes"/> Value: see enum defintion. </returns>
        [DllImport(BOOTLOADER_UTILS)]
        public extern static int CyBtldr_Abort();

        /// <summary>
        /// Checks the return code of a bootloader operation for any errors.
        /// </summary>
        /// <param name="error">Status returned by bootloader operation.</param>
        public static String GetErrorMessage(int error)
        {
            // Every case assigns a message, so this initial value is only a placeholder and never
            // returned.
            String errorMessage = String.Empty;
            // Values outside the enum can still be cast; they fall through to the default branch,
            // which decodes the flag bits.
            switch ((ReturnCodes)error)
            {
                // Plain codes are matched first, so a code with no flag bits set never reaches the
                // mask tests in the default branch.
                case ReturnCodes.CYRET_SUCCESS:
                    errorMessage = GalnoZaResources.CYRET_SUCCESS;
                    break;
                case ReturnCodes.CYRET_ERR_FILE:
                    // Exception could not open bootloadable
                    errorMessage = GalnoZaResources.CYRET_ERR_FILE;
                    break;
                case ReturnCodes.CYRET_ERR_EOF:
                    // Exception Bootloadable file corrupt
                    errorMessage = GalnoZaResources.CYRET_ERR_EOF;
                    break;
                case ReturnCodes.CYRET_ERR_LENGTH:
                    errorMessage = GalnoZaResources.CYRET_ERR_LENGTH;
                    break;
                case ReturnCodes.CYRET_ERR_DATA:
                    errorMessage = GalnoZaResources.CYRET_ERR_DATA;
                    break;
                case ReturnCodes.CYRET_ERR_CMD:
                    errorMessage = GalnoZaResources.CYRET_ERR_CMD;
                    break;
                case ReturnCodes.CYRET_ERR_DEVICE:
                    errorMessage = GalnoZaResources.CYRET_ERR_DEVICE;
                    break;
                case ReturnCodes.CYRET_ERR_VERSION:
                    errorMessage = GalnoZaResources.CYRET_ERR_VERSION;
                    break;
                case ReturnCodes.CYRET_ERR_CHECKSUM:
                    errorMessage = GalnoZaResources.CYRET_ERR_CHECKSUM;
                    break;
                case ReturnCodes.CYRET_ERR_ARRAY:
                    errorMessage = GalnoZaResources.CYRET_ERR_ARRAY;
                    break;
                case ReturnCodes.CYRET_ERR_ROW:
                    errorMessage = GalnoZaResources.CYRET_ERR_ROW;
                    break;
                case ReturnCodes.CYRET_ERR_BTLDR:
                    errorMessage = GalnoZaResources.CYRET_ERR_BTLDR;
                    break;
                case ReturnCodes.CYRET_ERR_ACTIVE:
                    errorMessage = GalnoZaResources.CYRET_ERR_ACTIVE;
                    break;
                // CYRET_ABORT (0xFF) has no flag bits set and is matched here directly, ahead of
                // the mask tests.
                case ReturnCodes.CYRET_ABORT:
                    errorMessage = GalnoZaResources.CYRET_ABORT;
                    break;
                // CYRET_ERR_UNKNOWN (0x0F) has no case of its own and lands here, where it is
                // formatted as "unknown" with its number.
                default:
                    // The communications flag is tested before the bootloader flag, so a code with
                    // both 0x2000 and 0x4000 set is reported as a communications error.
                    if ((error & (int)ReturnCodes.CYRET_ERR_COMM_MASK) == (int)ReturnCodes.CYRET_ERR_COMM_MASK)
                    {
                        // XOR clears the flag bit, which is known to be set, and leaves the
                        // transport's own code. For example, 0x2003 becomes 3, a read error. Any
                        // other high bits stay, and those codes fall to "unknown".
                        String commError = GetCommErrorMessage(error ^ (int)ReturnCodes.CYRET_ERR_COMM_MASK);
                        errorMessage = String.Format(GalnoZaResources.CYRET_ERR_COMM_MASK, commError);
                    }
                    else if ((error & (int)ReturnCodes.CYRET_ERR_BTLDR_MASK) == (int)ReturnCodes.CYRET_ERR_BTLDR_MASK)
                    {
                        // Same step for status codes reported by the device: 0x4002 becomes 2, a
                        // verify error. A code of 0x4000 alone becomes 0, which is reported as
                        // "Bootloader" followed by the success text.
                        String statusError = GetStatusErrorMessage(error ^ (int)ReturnCodes.CYRET_ERR_BTLDR_MASK);
                        errorMessage = String.Format(GalnoZaResources.CYRET_ERR_BTLDR_MASK, statusError);
                    }
                    else
                    {
                        // The number is formatted in decimal here, while GetStatusErrorMessage
                        // shows unknown status codes in hexadecimal.
                        errorMessage = String.Format(GalnoZaResources.CYRET_ERR_UNKNOWN, error);
                    }
                    break;
            }

            return errorMessage;
        }

        /// <summary>
        /// Checks the return code of the communications interface of a bootloader operation for any errors.
        /// </summary>
        /// <param name="errorCode">Error code returned by communications interface of a bootloader operation.</param>
        static private String GetCommErrorMessage(int errorCode)
        {
            // Every case assigns a message, so this initial value is never returned.
            String errorMessage = String.Empty;
            switch (errorCode)
            {
                // These are the codes that BelmeRixBootTransportWrapper's callbacks return to the
                // native library.
                case BelmeRixBootTransportWrapper.ERR_SUCCESS:
                    errorMessage = GalnoZaResources.CYRET_SUCCESS;
                    break;
                case BelmeRixBootTransportWrapper.ERR_OPEN:
                    errorMessage = GalnoZaResources.COMM_ERR_OPEN;
                    break;
                case BelmeRixBootTransportWrapper.ERR_CLOSE:
                    errorMessage = GalnoZaResources.COMM_ERR_CLOSE;
                    break;
                case BelmeRixBootTransportWrapper.ERR_READ:
                    errorMessage = GalnoZaResources.COMM_ERR_READ;
                    break;
                case BelmeRixBootTransportWrapper.ERR_WRITE:
                    errorMessage = GalnoZaResources.COMM_ERR_WRITE;
                    break;
                default:
                    // Codes outside 0 to 4 are shown in decimal inside the "Communications {0}"
                    // text.
                    errorMessage = String.Format(GalnoZaResources.CYRET_ERR_UNKNOWN, errorCode);
                    break;
            }
            return errorMessage;
        }

        /// <summary>
        /// Checks the return code of the bootloader for any errors.
        /// </summary>
        /// <param name="statusCode">Error code returned by bootloader.</param>
        static private String GetStatusErrorMessage(int statusCode)
        {
            // Every case assigns a message, so this initial value is never returned.
            String errorMessage = String.Empty;
            // Status codes come from the device side, with the 0x4000 flag already removed by the
            // caller.
            switch ((StatusCodes)statusCode)
            {
                case StatusCodes.SUCCESS:
                    errorMessage = GalnoZaResources.CYRET_SUCCESS;
                    break;
                case StatusCodes.ERR_KEY:
                    errorMessage = GalnoZaResources.CYRET_ERR_KEY;
                    break;
                case StatusCodes.ERR_VERIFY:
                    errorMessage = GalnoZaResources.CYRET_ERR_VERIFY;
                    break;
                case StatusCodes.ERR_LENGTH:
                    errorMessage = GalnoZaResources.ERROR_PACKET_LENGTH;
                    break;
                case StatusCodes.ERR_DATA:
                    errorMessage = GalnoZaResources.ERROR_PACKET_DATA;
                    break;
                case StatusCodes.ERR_CMD:
                    errorMessage = GalnoZaResources.ERROR_COMMAND;
                    break;
                case StatusCodes.ERR_DEVICE:
                    errorMessage = GalnoZaResources.CYRET_ERR_DEVICE;
                    break;
                case StatusCodes.ERR_VERSION:
                    errorMessage = GalnoZaResources.CYRET_ERR_VERSION;
                    break;
                case StatusCodes.ERR_CHECKSUM:
                    errorMessage = GalnoZaResources.ERROR_FLASH_CHECKSUM;
                    break;
                case StatusCodes.ERR_ARRAY:
                    errorMessage = GalnoZaResources.CYRET_ERR_ARRAY;
                    break;
                case StatusCodes.ERR_ROW:
                    errorMessage = GalnoZaResources.CYRET_ERR_ROW;
                    break;
                // ERR_PROTECT and ERR_APP have no counterparts in ReturnCodes; they can only be
                // reached through the bootloader flag.
                case StatusCodes.ERR_PROTECT:
                    errorMessage = GalnoZaResources.CYRET_ERR_PROTECT;
                    break;
                case StatusCodes.ERR_APP:
                    errorMessage = GalnoZaResources.CYRET_ERR_APP;
                    break;
                case StatusCodes.ERR_ACTIVE:
                    errorMessage = GalnoZaResources.CYRET_ERR_ACTIVE;
                    break;
                // ERR_UNKNOWN (0x0F) has no case and lands here along with any undefined value.
                default:
                    // Shown in hexadecimal, for example "0x1F", so it can be compared against the
                    // StatusCodes values, which are written in hex.
                    errorMessage = String.Format(GalnoZaResources.CYRET_ERR_UNKNOWN, "0x" + statusCode.ToString("X"));
                    break;
            }
            return errorMessage;
        }

        /// <summary>
        ///  The bootloader return codes.  These are specified as a bit field.
        /// </summary>
        public enum ReturnCodes
        {
            /// <summary>
            /// Bootloader completed successfully.
            /// </summary>
            CYRET_SUCCESS = 0x0000,
            /// <summary>
            /// File not found.
            /// </summary>
            CYRET_ERR_FILE = 0x0001,
            /// <summary>
            /// EOF Error or Corruption in the data file.
            /// </summary>
            CYRET_ERR_EOF = 0x0002,
            /// <summary>
            /// File Length Error.
            /// </summary>
            CYRET_ERR_LENGTH = 0x0003,
            /// <summary>
            /// Data Error.
            /// </summary>
            CYRET_ERR_DATA = 0x0004,
            /// <summary>
            /// Command Error.
            /// </summary>
            CYRET_ERR_CMD = 0x0005,
            /// <summary>
            /// Device Error.
            /// </summary>
            CYRET_ERR_DEVICE = 0x0006,
            /// <summary>
            /// Version Error.
            /// </summary>
            CYRET_ERR_VERSION = 0x0007,
            /// <summary>
            /// Checksum doesn't match the expected.
            /// </summary>
            CYRET_ERR_CHECKSUM = 0x0008,
            /// <summary>
            /// Array_ID doesn't match the expected.
            /// </summary>
            CYRET_ERR_ARRAY = 0x0009,
            /// <summary>
            /// Flash Row number out of range.
            /// </summary>
            CYRET_ERR_ROW = 0x000A,
            /// <summary>
            /// Invalid bootloader application.
            /// </summary>
            CYRET_ERR_BTLDR = 0x000B,
            /// <summary>
            /// Bootloader application still active cannot exit.
            /// </summary>
            CYRET_ERR_ACTIVE = 0x000C,
            /// <summary>
            /// Unknown Error.
            /// </summary>
            CYRET_ERR_UNKNOWN = 0x000F,
            /// <summary>
            /// Bootloader aborted.
            /// </summary>
            CYRET_ABORT = 0x00FF,
            /// <summary>
            /// Communications Bootloader error mask.
            /// </summary>
            CYRET_ERR_COMM_MASK = 0x2000,
            /// <summary>
            /// Bootloader Bootloader error mask.
            /// </summary>
            CYRET_ERR_BTLDR_MASK = 0x4000,
        }

        /// <summary>
        /// Defines bootloader operation status codes.
        /// </summary>
        public enum StatusCodes
        {
            /// <summary>
            /// Bootloader operation has successfully completed.
            /// </summary>
            SUCCESS = 0x00,
            /// <summary>
            /// Bootloader detected an error in the security key.
            /// </summary>
            ERR_KEY = 0x01,
            /// <summary>
            /// Bootloader error during the flash verification.
            /// </summary>
            ERR_VERIFY = 0x02,
            /// <summary>
            /// Bootloader detected an error in the data packet length.
            /// </summary>
            ERR_LENGTH = 0x03,
            /// <summary>
            /// Bootloader detected error in packet data.
            /// </summary>
            ERR_DATA = 0x04,
            /// <summary>
            /// Bootloader detected an error in packet command.
            /// </summary>
            ERR_CMD = 0x05,
            /// <summary>
            /// Bootloader detected a unknown device ID.
            /// </summary>
            ERR_DEVICE = 0x06,
            /// <summary>
            /// Bootloader detected a unknown version.
            /// </summary>
            ERR_VERSION = 0x07,
            /// <summary>
            /// Bootloader detects error in flash checksum match.
            /// </summary>
            ERR_CHECKSUM = 0x08,
            /// <summary>
            /// Bootloader detected an error in the requested flash array.
            /// </summary>
            ERR_ARRAY = 0x09,
            /// <summary>
            /// Data Error.
            /// </summary>
            ERR_ROW = 0x0A,
            /// <summary>
            /// Bootloader detects error in requested flash data. Protection bit is set for the requested flash array.
            /// </summary>
            ERR_PROTECT = 0x0B,
            /// <summary>
            /// Bootloader detects error in the currently active firmware application.
            /// </summary>
            ERR_APP = 0x0C,
            /// <summary>
            /// Bootloader detects error in the active application from exiting the bootloader.
            /// </summary>
            ERR_ACTIVE = 0x0D,
            /// <summary>
            /// Unknown Error.
            /// </summary>
            ERR_UNKNOWN = 0x0F,
        }
        #endregion

        #region Delegates
        /// <summary>
        /// A pointer (handle) to a function used to open the communications channel.
        /// </summary>
        /// <returns><see cref="GalnoZaUtils.ReturnCodes"/> Value: see enum defintion.</returns>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 OpenConnection();

        /// <summary>
        /// A pointer (handle) to a function used to close the communications channel.
        /// </summary>
        /// <returns><see cref="GalnoZaUtils.ReturnCodes"/> Value: see enum defintion.</returns>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int CloseConnection();

        /// <summary>
        /// A pointer (handle) to a function used to read data from the peer device.
        /// </summary>
        /// <param name="buffer"> A pointer to an array that receives the data read from the peer device.</param>
        /// <param name="size"> The size of the data array.</param>
        /// <returns><see cref="GalnoZaUtils.ReturnCodes"/> Value: see enum defintion.</returns>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 ReadData(IntPtr buffer, Int32 size);

        /// <summary> 
        /// A pointer (handle) to a function used to write data to the peer device.
        /// </summary>
        /// <param name="buffer"> A pointer to an array with the data to be written to the peer device.</param>
        /// <param name="size"> The size of the data array.</param>
        /// <returns><see cref="GalnoZaUtils.ReturnCodes"/> Value: see enum defintion.</returns>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 WriteData(IntPtr buffer, Int32 size);
        
        /// <summary>
        /// A pointer (handle) to a function used to post the progress update.
        /// </summary>
        /// <param name="arrayID"> The array id.</param>
        /// <param name="rowNum"> The row number.</param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void CyBtldr_ProgressUpdate(byte arrayID, UInt16 rowNum);
        #endregion
    }
}
