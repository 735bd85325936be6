using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    
       /// <summary>
       /// Dongle opcode "FE12", with a request timeout of 32000 like the long descriptor write.
       /// </summary>
       [BelmeRixDongleCmd("FE12")]
    
       [BelmeRixDongleCmdRequestTimeout("True","32000")]
  
    public class BelmeRixCmdExchangeGattMtuSize : BelmeRixProtocolCmdBase 
    {
        /// <summary>
        /// The byte order is connection handle first, then the requested MTU size; Create and
        /// GetBytes both rely on it.
        /// </summary>
        public BelmeRixCmdExchangeGattMtuSize(BelmeRixWord connectionHandle, BelmeRixWord mtuSize)
            : base("CMD_EXCHANGE_GATT_MTU_SIZE", "GATT")
        {
            m_connectionHandle = connectionHandle;
            m_mtuSize = mtuSize;
        }

        /// <summary>
        ///  Creates a BelmeRixCmdExchangeGattMtuSize from an array of bytes.
        /// </summary>
        /// <param name="data">The array of bytes.</param>
        /// <param name="index">The position within the array to start parsing the cmd. Updated to the end of the parsed object.</param>
        /// <param name="obj">The resulting BelmeRixCmdExchangeGattMtuSize object.</param>
        /// <returns>A boolean indicating success or failure.</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdExchangeGattMtuSize obj)
        {
            bool success = false;

            obj = null;

            try
            {

                obj = new BelmeRixCmdExchangeGattMtuSize();

	             success = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!success)
                    return success;
	            // The MTU size is read only after the connection handle has parsed; if the handle
	            // fails, index is not moved any further.
	            success = BelmeRixWord.Create(data, ref index, out obj.m_mtuSize);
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

        private BelmeRixCmdExchangeGattMtuSize()
            : base("CMD_EXCHANGE_GATT_MTU_SIZE", "GATT")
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
        /// Gets the MtuSize value.
        /// </summary>
        /// <value>this is the MtuSize value</value>
        public BelmeRixWord MtuSize
        {
            get {return m_mtuSize;}		
        }

        /// <summary>
        /// Writes two words back to back, in the order Create reads them.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {

            int startIndex = 0;
            bytes = new Byte[0];
            byte[] tempBytes = null;

            m_connectionHandle.GetBytes(out tempBytes);
            ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref startIndex, tempBytes.Length);
            m_mtuSize.GetBytes(out tempBytes);
            ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref startIndex, tempBytes.Length);
        }

        private BelmeRixWord m_connectionHandle;
        private BelmeRixWord m_mtuSize;
    }
}
