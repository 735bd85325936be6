using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
 
    /// <summary>
    /// Carries only a connection handle, so its byte form is exactly the encoding of that one word.
    /// </summary>
    public class BelmeRixCmdRegisterCharacteristicValueNotification : BelmeRixProtocolCmdBase 
    {
        /// <summary>
        /// Unlike the neighbouring commands, this class has no dongle opcode or timeout attribute.
        /// </summary>
        public BelmeRixCmdRegisterCharacteristicValueNotification(BelmeRixWord connectionHandle)
            : base("CMD_REGISTER_CHARACTERISTIC_VALUE_NOTIFICATION", "GATT")
        {
            m_connectionHandle = connectionHandle;
        }

        /// <summary>
        ///  Creates a BelmeRixCmdRegisterCharacteristicValueNotification from an array of bytes.
        /// </summary>
        /// <param name="data">The array of bytes.</param>
        /// <param name="index">The position within the array to start parsing the cmd. Updated to the end of the parsed object.</param>
        /// <param name="obj">The resulting BelmeRixCmdRegisterCharacteristicValueNotification object.</param>
        /// <returns>A boolean indicating success or failure.</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdRegisterCharacteristicValueNotification obj)
        {
            bool success = false;

            obj = null;

            try
            {

                // The private constructor gives an empty shell whose only field is filled from the
                // bytes below.
                obj = new BelmeRixCmdRegisterCharacteristicValueNotification();

	             // Parsing stops after the connection handle; any later bytes in data are left for
	             // the caller, with index pointing at them.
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

        private BelmeRixCmdRegisterCharacteristicValueNotification()
            : base("CMD_REGISTER_CHARACTERISTIC_VALUE_NOTIFICATION", "GATT")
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
        /// Encodes only the connection handle, so Create followed by GetBytes gives back the same
        /// bytes that were parsed.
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
 
    /// <summary>
    /// Has the same layout as the notification command, a single connection handle, and differs
    /// only in the name passed to the base class.
    /// </summary>
    public class BelmeRixCmdRegisterCharacteristicValueIndication : BelmeRixProtocolCmdBase 
    {
        public BelmeRixCmdRegisterCharacteristicValueIndication(BelmeRixWord connectionHandle)
            : base("CMD_REGISTER_CHARACTERISTIC_VALUE_INDICATION", "GATT")
        {
            m_connectionHandle = connectionHandle;
        }

        /// <summary>
        ///  Creates a BelmeRixCmdRegisterCharacteristicValueIndication from an array of bytes.
        /// </summary>
        /// <param name="data">The array of bytes.</param>
        /// <param name="index">The position within the array to start parsing the cmd. Updated to the end of the parsed object.</param>
        /// <param name="obj">The resulting BelmeRixCmdRegisterCharacteristicValueIndication object.</param>
        /// <returns>A boolean indicating success or failure.</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdRegisterCharacteristicValueIndication obj)
        {
            bool success = false;

            obj = null;

            try
            {

                // Parsing and failure handling here match the notification command: one word is
                // read, and on failure the result is null.
                obj = new BelmeRixCmdRegisterCharacteristicValueIndication();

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

        private BelmeRixCmdRegisterCharacteristicValueIndication()
            : base("CMD_REGISTER_CHARACTERISTIC_VALUE_INDICATION", "GATT")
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
        /// The output is just the connection handle bytes; nothing else is added.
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
