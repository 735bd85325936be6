using RensaTor.Common;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    /// <summary>
    /// This class is used to encapsulate the data required for intializing the BelmeRixPasskeyDisplayDlg class
    /// </summary>
    public class BelmeRixPasskeyDisplayDlgInitInfo 
    {
        /// <summary>
        /// Gets the passkey.
        /// </summary>
        /// <value>The passkey.</value>
        public uint Passkey { get; private set; }

        /// <summary>
        /// Captures the passkey once; the private setter is assigned only in this constructor.
        /// </summary>
        public BelmeRixPasskeyDisplayDlgInitInfo(uint passKey)
        {
            Passkey = passKey;
        }
    }
}
