using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    
       /// <summary>
       /// The attribute order does not matter here; this command has a 5000 timeout and dongle
       /// opcode "FE13".
       /// </summary>
       [BelmeRixDongleCmdRequestTimeout("True","5000")]
  
       [BelmeRixDongleCmd("FE13")]
    
    public class BelmeRixCmdGattStop : BelmeRixProtocolCmdBase 
    {
        /// <summary>
        /// Stops GATT activity on the given connection; the handle is the only field sent.
        /// </summary>
        public BelmeRixCmdGattStop(BelmeRixWord connectionHandle)
            : base("CMD_GATT_STOP", "GATT")
        {
            m_connectionHandle = connectionHandle;
        }

        /// <summary>
        ///  Creates a BelmeRixCmdGattStop from an array of bytes.
        /// </summary>
        /// <param name="data">The array of bytes.</param>
        /// <param name="index">The position within the array to start parsing the cmd. Updated to the end of the parsed object.</param>
        /// <param name="obj">The resulting BelmeRixCmdGattStop object.</param>
        /// <returns>A boolean indicating success or failure.</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGattStop obj)
        {
            bool success = false;

            obj = null;

            try
            {

                obj = new BelmeRixCmdGattStop();

	             // Reads just one word; if it fails, obj is null and false is returned.
	             success = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!success)
                    return success;

                success = true;

            }
            catch (Exception e)
            {
                success = false;
            }
            finally
            {
                if (!success)
                    obj = null;
            }

            return success;

        }

        private BelmeRixCmdGattStop()
            : base("CMD_GATT_STOP", "GATT")
        {
        }

	    /// <summary>
        /// Gets the ConnectionHandle value.
        /// </summary>
        /// <value>this is the ConnectionHandle value</value>
        public BelmeRixWord ConnectionHandle
        {
            get {return m_connectionHandle;}		
        }

        /// <summary>
        /// The bytes are exactly the connection handle encoding.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {

            int startIndex = 0;
            bytes = new Byte[0];
            byte[] tempBytes = null;

            m_connectionHandle.GetBytes(out tempBytes);
            ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref startIndex, tempBytes.Length);
        }

        private BelmeRixWord m_connectionHandle;
    }
 }
