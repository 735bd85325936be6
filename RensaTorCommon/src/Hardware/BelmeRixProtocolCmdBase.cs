namespace RensaTor.Common.Hardware {

    /// <summary>
    /// Abstract class defining the BelmeRix Dongle Command base class.
    /// </summary>
    public abstract class BelmeRixProtocolCmdBase : IBelmeRixProtocolCmd {
        #region Attributes
        private string m_commandName;
        private string m_category;
        #endregion

        #region Constructor/Destructors
        /// <summary>
        /// Name and category are stored as given; a null here makes Name, Category and FullName
        /// throw when read.
        /// </summary>
        protected BelmeRixProtocolCmdBase(string commandName, string category) {
            m_commandName = commandName;
            m_category = category;
        }

        /// <summary>
        /// Commands built without arguments are grouped under "Internal" for both name and
        /// category.
        /// </summary>
        protected BelmeRixProtocolCmdBase()
            : this("Internal", "Internal") {
        }
        #endregion

        #region Properties
        /// <summary>
        /// The name of the command to be issued on the Dongle.
        /// </summary>
        public string Name {
            get {
                return m_commandName.ToString();
            }
        }

        /// <summary>
        /// The category under which this command is defined.
        /// This is used primarily to group the commands.
        /// in the interface
        /// </summary>
        public string Category {
            get {
                return m_category.ToString();
            }
        }

        /// <summary>
        /// A full name of the command defined as Category.Name.
        /// Example: Profile.FindProfileServices
        /// </summary>
        public string FullName {
            get {
                // FullName is always Category, a dot, then Name, for example
                // "GATT.CMD_READ_CHARACTERISTIC_VALUE".
                return string.Format ("{0}.{1}",Category,Name);
            }
        }
        #endregion
        #region Public methods
        /// <summary>
        /// generate the raw bytes of data that represents this 
        /// command's payload based on the arguments
        /// given
        /// </summary>
        /// <param name="bytes"></param>
        public virtual void GetBytes(out byte[] bytes) {
            // The base payload is empty, so a command that does not override this sends no
            // argument bytes.
            bytes = new byte[0];
        }
        #endregion

        /// <summary>
        /// The Create of the derived command or event, for callers that pass the result by ref.
        /// </summary>
        public static bool Create<TObj>(byte[] data, ref int index, ref TObj obj) where TObj : BelmeRixProtocolCmdBase {
            return RensaTor.Common.Datatypes.BelmeRixCreateHelper.CreateByRef(data, ref index, ref obj);
        }

        #region Helper functions
        /// <summary>
        /// Appends the specified bytes from the source array to 
        /// the destination array resizing the destination array
        /// to hold the new bytes. The destIndex specifies the
        /// index of further appends.
        /// </summary>
        /// <param name="srcArray"></param>
        /// <param name="srcIndex"></param>
        /// <param name="destArray"></param>
        /// <param name="destIndex"></param>
        /// <param name="len"></param>
        public static void ArrayResizeAndCopy (byte[] srcArray,int srcIndex,ref byte[] destArray,ref int destIndex, int len) {
            // Each append grows the array by exactly len bytes. Appending 2 bytes to a 3-byte
            // array gives 5 bytes with the new bytes at destIndex.
            System.Array.Resize(ref destArray,len+destArray.Length);
            System.Array.Copy (srcArray,srcIndex,destArray,destIndex,len);
            // destIndex must equal the filled length before the call; it is advanced by len so the
            // next append lands right after these bytes.
            destIndex = destIndex + len;
        }
        #endregion
    }
}
