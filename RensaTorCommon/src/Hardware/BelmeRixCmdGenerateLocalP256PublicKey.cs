using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Makes a new local P-256 key pair for secure connections. No payload.
    /// </summary>
    [BelmeRixDongleCmd("FEB2")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdGenerateLocalP256PublicKey : BelmeRixProtocolCmdBase
    {
        public BelmeRixCmdGenerateLocalP256PublicKey()
            : base("CMD_GENERATE_LOCAL_P256_PUBLIC_KEY", "GAP")
        {
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGenerateLocalP256PublicKey obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdGenerateLocalP256PublicKey();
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
        }
    }
}
