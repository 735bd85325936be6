/*
 * Encodes and decodes the command that reports one key press during passkey entry on a given
 * connection. Its payload is two fields in a fixed order: the connection handle word, then the
 * notification byte. Create reads them in that order and GetBytes writes them in that order, so
 * the two methods must be changed together. The public constructor is for sending; the private one
 * is used only by Create.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Sends a key press notification during passkey entry.
    /// </summary>
    [BelmeRixDongleCmd("FEB3")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdSendSecuredConnectionKeyPress : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_connectionHandle;
        private BelmeRixByte m_keyPressNotification;

        public BelmeRixCmdSendSecuredConnectionKeyPress(BelmeRixWord connectionHandle, BelmeRixByte keyPressNotification)
            : base("CMD_SEND_SECURED_CONNECTION_KEY_PRESS", "GAP")
        {
            m_connectionHandle = connectionHandle;
            m_keyPressNotification = keyPressNotification;
        }

        private BelmeRixCmdSendSecuredConnectionKeyPress()
            : base("CMD_SEND_SECURED_CONNECTION_KEY_PRESS", "GAP")
        {
        }

        public BelmeRixWord ConnectionHandle
        {
            get { return m_connectionHandle; }
        }

        public BelmeRixByte KeyPressNotification
        {
            get { return m_keyPressNotification; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdSendSecuredConnectionKeyPress obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdSendSecuredConnectionKeyPress();
                // The handle comes first; if it fails to read, the byte reader is never called.
                result = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!result) return result;
                // Reading resumes at the index the word reader left, so this byte is taken from
                // right after the handle.
                result = BelmeRixByte.Create(data, ref index, out obj.m_keyPressNotification);
                if (!result) return result;
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            finally
            {
                if (!result)
                {
                    obj = null;
                }
            }
            return result;
        }

        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];
            byte[] temp = null;
            m_connectionHandle.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            // temp is replaced by the second field's bytes, while the running index still carries
            // the position reached after the handle's bytes.
            m_keyPressNotification.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
