/*
 * Holds a GAP command whose payload is six fields: a key-flags byte, three byte-data blocks, a
 * device address and a final byte-data block. Create decodes them from a buffer in that fixed
 * order and advances a shared index through each field's own Create. GetBytes writes them back out
 * in the same order. Because of this, a decoded command re-encodes field for field, and a change
 * to the field order must be made in both methods together.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /**
	*
	* @ingroup belmerix_hardware_common_cmds_class
	*/
    [BelmeRixDongleCmd("FE96")]
	[BelmeRixDongleCmdRequestTimeout("True")]
	public class BelmeRixCmdSetAuthenticationKeys 
        : BelmeRixProtocolCmdBase
	{
        /// <summary>
        /// The fields are set once, by a constructor or by Create, and the class has no setters, so
        /// they are read-only through the getters below.
        /// </summary>
        private BelmeRixByte m_keyFlags;
        private BelmeRixData<byte> m_ltk;
        private BelmeRixData<byte> m_mId;
        private BelmeRixData<byte> m_irk;
        private BelmeRixBdAddr m_idAddr;
        private BelmeRixData<byte> m_csrk;

		/**
		* Constructor.
		* @param[in] keyFlags
		* @param[in] ltk
		* @param[in] mId
		* @param[in] irk
		* @param[in] idAddr
		* @param[in] csrk
		*/
        public BelmeRixCmdSetAuthenticationKeys(BelmeRixByte keyFlags, BelmeRixData<byte> ltk, BelmeRixData<byte> mId, BelmeRixData<byte> irk, BelmeRixBdAddr idAddr, BelmeRixData<byte> csrk)
			: base("CMD_SET_KEY_FLAGS", "GAP")
		{
            m_keyFlags = keyFlags;
            m_ltk = ltk;
            m_mId = mId;
            m_irk = irk;
            m_idAddr = idAddr;
            m_csrk = csrk;

		}

        /// <summary>
        /// Leaves every field null so that Create can fill each one through its out argument. It is
        /// private so that only Create can produce a partly built instance.
        /// </summary>
        private BelmeRixCmdSetAuthenticationKeys()
            : base("CMD_SET_KEY_FLAGS", "GAP")
		{
		}

        public BelmeRixByte KeyFlags
        {
            get { return m_keyFlags; }
        }

        public BelmeRixData<byte> Ltk
        {
            get { return m_ltk; }
        }

        public BelmeRixData<byte> MId
        {
            get { return m_mId; }
        }

        public BelmeRixData<byte> Irk
        {
            get { return m_irk; }
        }

        public BelmeRixBdAddr IdAddr
        {
            get { return m_idAddr; }
        }

        public BelmeRixData<byte> Csrk
        {
            get { return m_csrk; }
        }


        /// <summary>
        /// Each field's Create reads from data at index and moves index forward by ref, so the next
        /// field starts where the last ended. On the first field that fails, the method returns
        /// false at once. Index is not reset, so any advance made by earlier fields stays with the
        /// caller.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdSetAuthenticationKeys obj)
        {
            bool result = false;
            obj = null;

            try
            {
                obj = new BelmeRixCmdSetAuthenticationKeys();
                // The key-flags byte comes first. A false here stops parsing before any of the
                // data blocks is read.
                result = BelmeRixByte.Create(data, ref index, out obj.m_keyFlags);
                if (!result)
                {
                    return result;
                }

                result = BelmeRixData<byte>.Create(data, ref index, out obj.m_ltk);
                if (!result)
                {
                    return result;
                }

                result = BelmeRixData<byte>.Create(data, ref index, out obj.m_mId);
                if (!result)
                {
                    return result;
                }

                result = BelmeRixData<byte>.Create(data, ref index, out obj.m_irk);
                if (!result)
                {
                    return result;
                }

                // The address sits between irk and csrk. Reading it out of order would shift every
                // later field.
                result = BelmeRixBdAddr.Create(data, ref index, out obj.m_idAddr);
                if (!result)
                {
                    return result;
                }

                result = BelmeRixData<byte>.Create(data, ref index, out obj.m_csrk);
                if (!result)
                {
                    return result;
                }

                result = true;

            }
            catch (Exception)
            {
                // Any exception from a field parser, such as a buffer too short for the requested
                // read, becomes a plain false instead of reaching the caller.
                result = false;
            }
            finally
            {
                // Also runs after the early returns inside try, so a failed parse never hands back
                // a partly filled object.
                if (result == false)
                {
                    obj = null;
                }
            }
			return result;
        }

        
        /// <summary>
        /// Builds the output by growing a buffer that starts empty, appending each field's bytes at
        /// offset. A field left null, for example by passing null to the public constructor, throws
        /// when its GetBytes is called.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
		{
			int offset = 0;
            
			bytes = new byte[0];

			byte[] tmpBytes = null;

            m_keyFlags.GetBytes(out tmpBytes);
			ArrayResizeAndCopy (tmpBytes, 0, ref bytes, ref offset, tmpBytes.Length);

            m_ltk.GetBytes(out tmpBytes);
			ArrayResizeAndCopy (tmpBytes, 0, ref bytes, ref offset, tmpBytes.Length);

            m_mId.GetBytes(out tmpBytes);
			ArrayResizeAndCopy (tmpBytes, 0, ref bytes, ref offset, tmpBytes.Length);

            m_irk.GetBytes(out tmpBytes);
			ArrayResizeAndCopy (tmpBytes, 0, ref bytes, ref offset, tmpBytes.Length);

            m_idAddr.GetBytes(out tmpBytes);
			ArrayResizeAndCopy (tmpBytes, 0, ref bytes, ref offset, tmpBytes.Length);

            m_csrk.GetBytes(out tmpBytes);
            ArrayResizeAndCopy(tmpBytes, 0, ref bytes, ref offset, tmpBytes.Length);

		}		
	}

}
