using System.Windows.Forms.Design;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    /// <summary>
    /// User to provide info about what type of authentication key to edit
    /// </summary>
    public class BelmeRixAuthenticationKeyEditorInfo
    {
        /// <summary>
        /// Appends a colon to the label, so "Key" is shown as "Key:".
        /// </summary>
        private const string FORMAT_KEY_NAME = "{0}:";

        /// <summary>
        /// Windows form services
        /// </summary>
        public IWindowsFormsEditorService Wfes
        {
            get;
            private set;
        }

        /// <summary>
        /// Display name of the key
        /// </summary>
        public string KeyName
        {
            get;
            private set;
        }
        /// <summary>
        /// Size of the authentication key
        /// </summary>
        public int KeySize
        {
            get;
            private set;
        }

        /// <summary>
        /// Char used to separate data bytes
        /// </summary>
        public char SplitChar
        {
            get;
            private set;
        }

        /// <summary>
        /// The key initialise the UI with
        /// </summary>
        public byte[] InitialKey
        {
            get;
            private set;
        }

        /// <summary>
        /// Because of params, callers can list the bytes inline. With none given, InitialKey is
        /// empty and the editor starts at all zeros. InitialKey must not be longer than keySize.
        /// </summary>
        public BelmeRixAuthenticationKeyEditorInfo(IWindowsFormsEditorService wfes, string keyName, int keySize, char splitChar, params byte[] initialKey)
        {
            Wfes = wfes;
            KeyName = string.Format(FORMAT_KEY_NAME, keyName);
            KeySize = keySize;
            SplitChar = splitChar;
            InitialKey = initialKey;
        }



    }
}
