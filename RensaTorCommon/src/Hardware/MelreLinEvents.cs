namespace RensaTor.Common.Hardware
{
    // Class contains all the data for the event EVT_GET_SUPPORTED_TOOL_VERSION_RESPONSE.
    [BelmeRixDongleCmd("0401")]
    public class BelmeRixEvtGetSupportedToolVersionRsp : BelmeRixProtocolCmdBase
    {
        // Holds the data for this event
        private Datatypes.BelmeRixWord m_commandOpCode;
        /// <summary>
        /// The minimum and recommended pairs are separate fields on the wire. Nothing here compares
        /// them or checks that the recommended version is at least the minimum.
        /// </summary>
        private Datatypes.BelmeRixWord m_minimumMajorVersion;
        private Datatypes.BelmeRixWord m_minimumMinorVersion;
        private Datatypes.BelmeRixWord m_recommendedMajorVersion;
        private Datatypes.BelmeRixWord m_recommendedMinorVersion;

        // Constructor for this class
        public BelmeRixEvtGetSupportedToolVersionRsp(Datatypes.BelmeRixWord commandOpCode, Datatypes.BelmeRixWord minimumMajorVersion, Datatypes.BelmeRixWord minimumMinorVersion, Datatypes.BelmeRixWord recommendedMajorVersion, Datatypes.BelmeRixWord recommendedMinorVersion) : base("EVT_GET_SUPPORTED_TOOL_VERSION_RESPONSE", "General")
        {   m_commandOpCode = commandOpCode;
            // The constructor only stores the references it is given and does no validation, so a
            // null argument shows up only later, when GetBytes calls into it.
            m_minimumMajorVersion = minimumMajorVersion;
            m_minimumMinorVersion = minimumMinorVersion;
            m_recommendedMajorVersion = recommendedMajorVersion;
            m_recommendedMinorVersion = recommendedMinorVersion;
        }

        // Hidden Constructor.  Must use the static Create method to create one of these objects.
        private BelmeRixEvtGetSupportedToolVersionRsp() : base("EVT_GET_SUPPORTED_TOOL_VERSION_RESPONSE", "General")
        {
        }

        #region Properties
        // Property to access the data
        public Datatypes.BelmeRixWord CommandOpCode
        {
            // Returns the stored object itself, so the value read here is the same one GetBytes
            // serialises.
            get
            {
                return m_commandOpCode;
            }
        }

        public Datatypes.BelmeRixWord MinimumMajorVersion
        {
            get
            {
                return m_minimumMajorVersion;
            }
        }

        public Datatypes.BelmeRixWord MinimumMinorVersion
        {
            get
            {
                return m_minimumMinorVersion;
            }
        }

        public Datatypes.BelmeRixWord RecommendedMajorVersion
        {
            get
            {
                return m_recommendedMajorVersion;
            }
        }

        public Datatypes.BelmeRixWord RecommendedMinorVersion
        {
            get
            {
                return m_recommendedMinorVersion;
            }
        }
        #endregion

        #region Public Functions
        // Method to create an object of type BelmeRixEvtGetSupportedToolVersionRsp from a series of bytes
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetSupportedToolVersionRsp obj)
        {
            // Starts false so that a throw before any field is read still counts as failure in the
            // finally block.
            bool retValue = false;
            obj = null;

            try
            {
                // The private constructor leaves every field at its default. Create then fills
                // them through out arguments, which is possible because this code is inside the
                // class.
                obj = new BelmeRixEvtGetSupportedToolVersionRsp();

                // Fields are read in the order they sit in the message, and each Create advances
                // index past what it consumed. GetBytes writes them in the same order, so any
                // change here must also be made there or a rebuilt message will not parse back.
                retValue = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!retValue)
                {   return retValue;
                }
                retValue = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_minimumMajorVersion);
                if (!retValue)
                {   return retValue;
                }
                retValue = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_minimumMinorVersion);
                if (!retValue)
                {   return retValue;
                }
                retValue = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_recommendedMajorVersion);
                if (!retValue)
                {   return retValue;
                }
                retValue = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_recommendedMinorVersion);
                if (!retValue)
                {   return retValue;
                }

                // Reached only when all five reads returned true, so this assignment is what lets
                // the finally block keep obj.
                retValue = true;
            }
            catch(System.Exception)
            {
                // Any exception thrown while reading a field is reported as a false return rather
                // than passed on to the caller.
                retValue = false;
            }
            finally
            {
                // An early return inside the try still runs this finally block, so every failed
                // field read as well as any exception leaves obj null. Callers can rely on obj
                // being non-null only when true is returned.
                if(!retValue)
                {   obj = null;
                }
            }
            
            // On failure index is not rewound here, so after a false return it may already point
            // past the fields that were read successfully. Callers that retry must keep their own
            // copy of the start position.
            return retValue;
        }

        // Method to get all of the raw bytes for this event
        public override void GetBytes(out byte[] bytes)
        {
            // index tracks the write position in bytes and is advanced by each ArrayResizeAndCopy
            // call, so the fields end up back to back with no gaps.
            int index = 0;

            // initialize the bytes array so that it won't be null if there are not any data.
            bytes = new byte[0];
            byte[] tempBytes = null;

            // Resize the array to hold the bytes form the commandOpCode.
            m_commandOpCode.GetBytes(out tempBytes);
            // The length comes from tempBytes itself, so this works whatever size the word's
            // GetBytes produces.
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);

            // Resize the array to hold the bytes form the minimumMajorVersion.
            m_minimumMajorVersion.GetBytes(out tempBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);

            // Resize the array to hold the bytes form the minimumMinorVersion.
            m_minimumMinorVersion.GetBytes(out tempBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);

            // Resize the array to hold the bytes form the recommendedMajorVersion.
            m_recommendedMajorVersion.GetBytes(out tempBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);

            // Resize the array to hold the bytes form the recommendedMinorVersion.
            m_recommendedMinorVersion.GetBytes(out tempBytes);
            // After this call bytes holds all five words in wire order, and its length is the sum
            // of their lengths.
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);
        }

        #endregion
    }

    // Class contains all the data for the event EVT_GET_FIRMWARE_VERSION_RESPONSE.
    [BelmeRixDongleCmd("0402")]
    public class BelmeRixEvtGetFirmwareVersionRsp : BelmeRixProtocolCmdBase
    {
        // Holds the data for this event
        private Datatypes.BelmeRixWord m_commandOpCode;
        private Datatypes.BelmeRixWord m_majorVersion;
        private Datatypes.BelmeRixWord m_minorVersion;
        private Datatypes.BelmeRixWord m_patchVersion;
        private Datatypes.BelmeRixWord m_buildNumber;

        // Constructor for this class
        public BelmeRixEvtGetFirmwareVersionRsp(Datatypes.BelmeRixWord commandOpCode, Datatypes.BelmeRixWord majorVersion, Datatypes.BelmeRixWord minorVersion, Datatypes.BelmeRixWord patchVersion, Datatypes.BelmeRixWord buildNumber) : base("EVT_GET_FIRMWARE_VERSION_RESPONSE", "General")
        {   m_commandOpCode = commandOpCode;
            // This class uses the same five-word layout as the hardware version response, but a
            // different dongle command attribute marks it apart.
            m_majorVersion = majorVersion;
            m_minorVersion = minorVersion;
            m_patchVersion = patchVersion;
            m_buildNumber = buildNumber;
        }

        // Hidden Constructor.  Must use the static Create method to create one of these objects.
        private BelmeRixEvtGetFirmwareVersionRsp() : base("EVT_GET_FIRMWARE_VERSION_RESPONSE", "General")
        {
        }

        #region Properties
        // Property to access the data
        public Datatypes.BelmeRixWord CommandOpCode
        {
            get
            {
                return m_commandOpCode;
            }
        }

        public Datatypes.BelmeRixWord MajorVersion
        {
            get
            {
                return m_majorVersion;
            }
        }

        public Datatypes.BelmeRixWord MinorVersion
        {
            get
            {
                return m_minorVersion;
            }
        }

        public Datatypes.BelmeRixWord PatchVersion
        {
            get
            {
                return m_patchVersion;
            }
        }

        public Datatypes.BelmeRixWord BuildNumber
        {
            get
            {
                return m_buildNumber;
            }
        }
        #endregion

        #region Public Functions
        // Method to create an object of type BelmeRixEvtGetFirmwareVersionRsp from a series of bytes
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetFirmwareVersionRsp obj)
        {
            bool retValue = false;
            obj = null;

            try
            {
                obj = new BelmeRixEvtGetFirmwareVersionRsp();

                // The opcode word comes first, followed by the version words in the same order as
                // the fields are declared. GetBytes relies on that same order.
                retValue = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!retValue)
                {   return retValue;
                }
                retValue = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_majorVersion);
                if (!retValue)
                {   return retValue;
                }
                retValue = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_minorVersion);
                if (!retValue)
                {   return retValue;
                }
                retValue = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_patchVersion);
                if (!retValue)
                {   return retValue;
                }
                retValue = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_buildNumber);
                if (!retValue)
                {   return retValue;
                }

                // Set only after all five words have been read successfully.
                retValue = true;
            }
            catch(System.Exception)
            {
                // Exceptions thrown by the word parser, for example on a short buffer, become a
                // false return here.
                retValue = false;
            }
            finally
            {
                // Because this runs after an early return as well, a partially filled object is
                // never handed back to the caller.
                if(!retValue)
                {   obj = null;
                }
            }
            
            // index is left wherever the last successful read put it, even when this returns
            // false.
            return retValue;
        }

        // Method to get all of the raw bytes for this event
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;

            // initialize the bytes array so that it won't be null if there are not any data.
            bytes = new byte[0];
            byte[] tempBytes = null;

            // Resize the array to hold the bytes form the commandOpCode.
            m_commandOpCode.GetBytes(out tempBytes);
            // bytes starts empty and grows by one field at a time, so the result is empty only if
            // every field serialises to nothing.
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);

            // Resize the array to hold the bytes form the majorVersion.
            m_majorVersion.GetBytes(out tempBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);

            // Resize the array to hold the bytes form the minorVersion.
            m_minorVersion.GetBytes(out tempBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);

            // Resize the array to hold the bytes form the patchVersion.
            m_patchVersion.GetBytes(out tempBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);

            // Resize the array to hold the bytes form the buildNumber.
            m_buildNumber.GetBytes(out tempBytes);
            // The build number is written last, matching its position in Create.
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);
        }

        #endregion
    }

    // Class contains all the data for the event EVT_MISC_NOTIFICATION.
    [BelmeRixDongleCmd("0404")]
    public class BelmeRixEvtMiscNotification : BelmeRixProtocolCmdBase
    {
        // Holds the data for this event
        private Datatypes.BelmeRixWord m_eventCode;
        private Datatypes.BelmeRixData<ushort> m_eventData;

        // Constructor for this class
        public BelmeRixEvtMiscNotification(Datatypes.BelmeRixWord eventCode, Datatypes.BelmeRixData<ushort> eventData) : base("EVT_MISC_NOTIFICATION", "General")
        {   m_eventCode = eventCode;
            // This notification carries an event code in place of the command opcode the response
            // classes start with.
            m_eventData = eventData;
        }

        // Hidden Constructor.  Must use the static Create method to create one of these objects.
        private BelmeRixEvtMiscNotification() : base("EVT_MISC_NOTIFICATION", "General")
        {
        }

        #region Properties
        // Property to access the data
        public Datatypes.BelmeRixWord EventCode
        {
            get
            {
                return m_eventCode;
            }
        }

        public Datatypes.BelmeRixData<ushort> EventData
        {
            get
            {
                return m_eventData;
            }
        }
        #endregion

        #region Public Functions
        // Method to create an object of type BelmeRixEvtMiscNotification from a series of bytes
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtMiscNotification obj)
        {
            bool retValue = false;
            obj = null;

            try
            {
                obj = new BelmeRixEvtMiscNotification();

                // The event code is read before the data block. The data's own Create starts at
                // whatever index the code read left behind.
                retValue = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_eventCode);
                if (!retValue)
                {   return retValue;
                }
                // The event data is a BelmeRixData with a ushort type argument, unlike the byte-typed
                // data in the device description response. Whatever sizing that difference implies
                // is handled inside BelmeRixData, not here.
                retValue = Datatypes.BelmeRixData<ushort>.Create(data, ref index, out obj.m_eventData);
                if (!retValue)
                {   return retValue;
                }

                retValue = true;
            }
            catch(System.Exception)
            {
                retValue = false;
            }
            finally
            {
                // Clears obj if either field fails, so callers never see an event code paired with
                // missing data.
                if(!retValue)
                {   obj = null;
                }
            }
            
            // Returns true only when both fields were read.
            return retValue;
        }

        // Method to get all of the raw bytes for this event
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;

            // initialize the bytes array so that it won't be null if there are not any data.
            bytes = new byte[0];
            byte[] tempBytes = null;

            // Resize the array to hold the bytes form the eventCode.
            m_eventCode.GetBytes(out tempBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);

            // Resize the array to hold the bytes form the eventData.
            m_eventData.GetBytes(out tempBytes);
            // The data block is appended last and its bytes are copied exactly as its GetBytes
            // produces them. Any length information it carries comes from that type, not from this
            // method.
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);
        }

        #endregion
    }

    // Class contains all the data for the event EVT_GET_SUPPORTED_GAP_ROLES_RESPONSE.
    [BelmeRixDongleCmd("0405")]
    public class BelmeRixEvtGetSupportedGapRolesRsp : BelmeRixProtocolCmdBase
    {
        // Holds the data for this event
        private Datatypes.BelmeRixWord m_commandOpCode;
        private Datatypes.BelmeRixByte m_supportedGapRolesFlag;

        // Constructor for this class
        public BelmeRixEvtGetSupportedGapRolesRsp(Datatypes.BelmeRixWord commandOpCode, Datatypes.BelmeRixByte supportedGapRolesFlag) : base("EVT_GET_SUPPORTED_GAP_ROLES_RESPONSE", "General")
        {   m_commandOpCode = commandOpCode;
            // The flag is stored as received. No flag bits are checked here.
            m_supportedGapRolesFlag = supportedGapRolesFlag;
        }

        // Hidden Constructor.  Must use the static Create method to create one of these objects.
        private BelmeRixEvtGetSupportedGapRolesRsp() : base("EVT_GET_SUPPORTED_GAP_ROLES_RESPONSE", "General")
        {
        }

        #region Properties
        // Property to access the data
        public Datatypes.BelmeRixWord CommandOpCode
        {
            get
            {
                return m_commandOpCode;
            }
        }

        public Datatypes.BelmeRixByte SupportedGapRolesFlag
        {
            get
            {
                return m_supportedGapRolesFlag;
            }
        }
        #endregion

        #region Public Functions
        // Method to create an object of type BelmeRixEvtGetSupportedGapRolesRsp from a series of bytes
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetSupportedGapRolesRsp obj)
        {
            bool retValue = false;
            obj = null;

            try
            {
                obj = new BelmeRixEvtGetSupportedGapRolesRsp();

                // The opcode is a word, but the flag after it is read as a single BelmeRixByte.
                // Swapping the types would move index by a different amount and misalign the flag.
                retValue = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!retValue)
                {   return retValue;
                }
                retValue = Datatypes.BelmeRixByte.Create(data, ref index, out obj.m_supportedGapRolesFlag);
                if (!retValue)
                {   return retValue;
                }

                // Both reads returned true by this point.
                retValue = true;
            }
            catch(System.Exception)
            {
                retValue = false;
            }
            finally
            {
                // obj is nulled whether the failure came from a false return or from an exception.
                if(!retValue)
                {   obj = null;
                }
            }
            
            return retValue;
        }

        // Method to get all of the raw bytes for this event
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;

            // initialize the bytes array so that it won't be null if there are not any data.
            bytes = new byte[0];
            byte[] tempBytes = null;

            // Resize the array to hold the bytes form the commandOpCode.
            m_commandOpCode.GetBytes(out tempBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);

            // Resize the array to hold the bytes form the supportedGapRolesFlag.
            m_supportedGapRolesFlag.GetBytes(out tempBytes);
            // The flag byte is appended after the opcode, matching the read order in Create.
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);
        }

        #endregion
    }

    // Class contains all the data for the event EVT_GET_CURRENT_GAP_ROLE_RESPONSE.
    [BelmeRixDongleCmd("0406")]
    public class BelmeRixEvtGetCurrentGapRoleRsp : BelmeRixProtocolCmdBase
    {
        // Holds the data for this event
        private Datatypes.BelmeRixWord m_commandOpCode;
        private Datatypes.BelmeRixByte m_currentGapRole;

        // Constructor for this class
        public BelmeRixEvtGetCurrentGapRoleRsp(Datatypes.BelmeRixWord commandOpCode, Datatypes.BelmeRixByte currentGapRole) : base("EVT_GET_CURRENT_GAP_ROLE_RESPONSE", "General")
        {   m_commandOpCode = commandOpCode;
            // The role value is not range-checked anywhere in this class.
            m_currentGapRole = currentGapRole;
        }

        // Hidden Constructor.  Must use the static Create method to create one of these objects.
        private BelmeRixEvtGetCurrentGapRoleRsp() : base("EVT_GET_CURRENT_GAP_ROLE_RESPONSE", "General")
        {
        }
        #region Properties
        // Property to access the data
        public Datatypes.BelmeRixWord CommandOpCode
        {
            get
            {
                return m_commandOpCode;
            }
        }

        public Datatypes.BelmeRixByte CurrentGapRole
        {
            get
            {
                return m_currentGapRole;
            }
        }
        #endregion
        #region Public Functions

        // Method to create an object of type BelmeRixEvtGetCurrentGapRoleRsp from a series of bytes
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetCurrentGapRoleRsp obj)
        {
            bool retValue = false;
            obj = null;

            try
            {
                obj = new BelmeRixEvtGetCurrentGapRoleRsp();

                // Same opcode-then-byte layout as the supported GAP roles response. Only the
                // meaning of the byte differs.
                retValue = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!retValue)
                {   return retValue;
                }
                retValue = Datatypes.BelmeRixByte.Create(data, ref index, out obj.m_currentGapRole);
                if (!retValue)
                {   return retValue;
                }

                retValue = true;
            }
            catch(System.Exception)
            {
                retValue = false;
            }
            finally
            {
                // A failed read of the role byte discards the opcode that was already read as
                // well.
                if(!retValue)
                {   obj = null;
                }
            }
            
            return retValue;
        }

        // Method to get all of the raw bytes for this event
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;

            // initialize the bytes array so that it won't be null if there are not any data.
            bytes = new byte[0];
            byte[] tempBytes = null;

            // Resize the array to hold the bytes form the commandOpCode.
            m_commandOpCode.GetBytes(out tempBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);

            // Resize the array to hold the bytes form the currentGapRole.
            m_currentGapRole.GetBytes(out tempBytes);
            // The role byte follows the opcode in the output, the same position it had when
            // parsed.
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);
        }

        #endregion
    }

    // Class contains all the data for the event EVT_GET_SUPPORTED_GATT_ROLES_RESPONSE.
    [BelmeRixDongleCmd("0407")]
    public class BelmeRixEvtGetSupportedGattRolesRsp : BelmeRixProtocolCmdBase
    {
        // Holds the data for this event
        private Datatypes.BelmeRixWord m_commandOpCode;
        private Datatypes.BelmeRixByte m_supportedGattRolesFlag;

        // Constructor for this class
        public BelmeRixEvtGetSupportedGattRolesRsp(Datatypes.BelmeRixWord commandOpCode, Datatypes.BelmeRixByte supportedGattRolesFlag) : base("EVT_GET_SUPPORTED_GATT_ROLES_RESPONSE", "General")
        {   m_commandOpCode = commandOpCode;
            // Stored without any interpretation of its bits.
            m_supportedGattRolesFlag = supportedGattRolesFlag;
        }

        // Hidden Constructor.  Must use the static Create method to create one of these objects.
        private BelmeRixEvtGetSupportedGattRolesRsp() : base("EVT_GET_SUPPORTED_GATT_ROLES_RESPONSE", "General")
        {
        }

        #region Properties
        // Property to access the data
        public Datatypes.BelmeRixWord CommandOpCode
        {
            get
            {
                return m_commandOpCode;
            }
        }

        public Datatypes.BelmeRixByte SupportedGattRolesFlag
        {
            get
            {
                return m_supportedGattRolesFlag;
            }
        }
        #endregion

        #region Public Functions
        // Method to create an object of type BelmeRixEvtGetSupportedGattRolesRsp from a series of bytes
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetSupportedGattRolesRsp obj)
        {
            bool retValue = false;
            obj = null;

            try
            {
                obj = new BelmeRixEvtGetSupportedGattRolesRsp();

                // The opcode word comes first, then one flag byte, the same shape as the GAP roles
                // response.
                retValue = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!retValue)
                {   return retValue;
                }
                retValue = Datatypes.BelmeRixByte.Create(data, ref index, out obj.m_supportedGattRolesFlag);
                if (!retValue)
                {   return retValue;
                }

                retValue = true;
            }
            catch(System.Exception)
            {
                retValue = false;
            }
            finally
            {
                // Ensures no half-built object escapes when the flag byte is missing.
                if(!retValue)
                {   obj = null;
                }
            }
            
            return retValue;
        }

        // Method to get all of the raw bytes for this event
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;

            // initialize the bytes array so that it won't be null if there are not any data.
            bytes = new byte[0];
            byte[] tempBytes = null;

            // Resize the array to hold the bytes form the commandOpCode.
            m_commandOpCode.GetBytes(out tempBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);

            // Resize the array to hold the bytes form the supportedGattRolesFlag.
            m_supportedGattRolesFlag.GetBytes(out tempBytes);
            // The flag is written after the opcode so that Create can read the output of GetBytes
            // back.
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);
        }

        #endregion
    }

    // Class contains all the data for the event EVT_GET_CURRENT_GATT_ROLE_RESPONSE.
    [BelmeRixDongleCmd("0408")]
    public class BelmeRixEvtGetCurrentGattRoleRsp : BelmeRixProtocolCmdBase
    {
        // Holds the data for this event
        private Datatypes.BelmeRixWord m_commandOpCode;
        private Datatypes.BelmeRixByte m_currentGattRole;

        // Constructor for this class
        public BelmeRixEvtGetCurrentGattRoleRsp(Datatypes.BelmeRixWord commandOpCode, Datatypes.BelmeRixByte currentGattRole) : base("EVT_GET_CURRENT_GATT_ROLE_RESPONSE", "General")
        {   m_commandOpCode = commandOpCode;
            // No validation of the role value happens here.
            m_currentGattRole = currentGattRole;
        }

        // Hidden Constructor.  Must use the static Create method to create one of these objects.
        private BelmeRixEvtGetCurrentGattRoleRsp() : base("EVT_GET_CURRENT_GATT_ROLE_RESPONSE", "General")
        {
        }

        #region Properties
        // Property to access the data
        public Datatypes.BelmeRixWord CommandOpCode
        {
            get
            {
                return m_commandOpCode;
            }
        }

        public Datatypes.BelmeRixByte CurrentGattRole
        {
            get
            {
                return m_currentGattRole;
            }
        }
        #endregion

        #region Public Functions
        // Method to create an object of type BelmeRixEvtGetCurrentGattRoleRsp from a series of bytes
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetCurrentGattRoleRsp obj)
        {
            bool retValue = false;
            obj = null;

            try
            {
                obj = new BelmeRixEvtGetCurrentGattRoleRsp();

                // The opcode word is read first, then the one-byte role.
                retValue = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!retValue)
                {   return retValue;
                }
                retValue = Datatypes.BelmeRixByte.Create(data, ref index, out obj.m_currentGattRole);
                if (!retValue)
                {   return retValue;
                }

                retValue = true;
            }
            catch(System.Exception)
            {
                retValue = false;
            }
            finally
            {
                // obj is reset on any failure path, including a return from inside the try.
                if(!retValue)
                {   obj = null;
                }
            }
            
            return retValue;
        }

        // Method to get all of the raw bytes for this event
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;

            // initialize the bytes array so that it won't be null if there are not any data.
            bytes = new byte[0];
            byte[] tempBytes = null;

            // Resize the array to hold the bytes form the commandOpCode.
            m_commandOpCode.GetBytes(out tempBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);

            // Resize the array to hold the bytes form the currentGattRole.
            m_currentGattRole.GetBytes(out tempBytes);
            // The role byte is appended last, which keeps the order Create expects.
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);
        }

        #endregion
    }

    // Class contains all the data for the event EVT_GET_DEVICE_DESCRIPTION_RESPONSE.
    [BelmeRixDongleCmd("040A")]
    public class BelmeRixEvtGetDeviceDescriptionRsp : BelmeRixProtocolCmdBase
    {
        // Holds the data for this event
        private Datatypes.BelmeRixWord m_commandOpCode;
        private Datatypes.BelmeRixData<byte> m_manufacturerString;
        private Datatypes.BelmeRixData<byte> m_productString;

        // Constructor for this class
        public BelmeRixEvtGetDeviceDescriptionRsp(Datatypes.BelmeRixWord commandOpCode, Datatypes.BelmeRixData<byte> manufacturerString, Datatypes.BelmeRixData<byte> productString) : base("EVT_GET_DEVICE_DESCRIPTION_RESPONSE", "General")
        {   m_commandOpCode = commandOpCode;
            // Both string blocks are stored as BelmeRixData objects. No text decoding happens in this
            // class.
            m_manufacturerString = manufacturerString;
            m_productString = productString;
        }

        // Hidden Constructor.  Must use the static Create method to create one of these objects.
        private BelmeRixEvtGetDeviceDescriptionRsp() : base("EVT_GET_DEVICE_DESCRIPTION_RESPONSE", "General")
        {
        }

        #region Properties
        // Property to access the data
        public Datatypes.BelmeRixWord CommandOpCode
        {
            get
            {
                return m_commandOpCode;
            }
        }

        public Datatypes.BelmeRixData<byte> ManufacturerString
        {
            get
            {
                return m_manufacturerString;
            }
        }

        public Datatypes.BelmeRixData<byte> ProductString
        {
            get
            {
                return m_productString;
            }
        }

        #endregion

        #region Public Functions
        // Method to create an object of type BelmeRixEvtGetDeviceDescriptionRsp from a series of bytes
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetDeviceDescriptionRsp obj)
        {
            bool retValue = false;
            obj = null;

            try
            {
                obj = new BelmeRixEvtGetDeviceDescriptionRsp();

                // The opcode is followed by two variable data blocks. Each block's Create must
                // leave index exactly at the start of the next one, or the product string will be
                // read from the wrong place.
                retValue = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!retValue)
                {   return retValue;
                }
                // The manufacturer string is read before the product string. The two are
                // distinguished only by their position in the message.
                retValue = Datatypes.BelmeRixData<byte>.Create(data, ref index, out obj.m_manufacturerString);
                if (!retValue)
                {   return retValue;
                }
                // Starts where the manufacturer block ended, so a wrong length in the first block
                // shifts this one too.
                retValue = Datatypes.BelmeRixData<byte>.Create(data, ref index, out obj.m_productString);
                if (!retValue)
                {   return retValue;
                }

                // Set only when the opcode and both strings were read.
                retValue = true;
            }
            catch(System.Exception)
            {
                retValue = false;
            }
            finally
            {
                // If the product string fails, the manufacturer string already read is discarded
                // along with obj.
                if(!retValue)
                {   obj = null;
                }
            }
            
            return retValue;
        }

        // Method to get all of the raw bytes for this event
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;

            // initialize the bytes array so that it won't be null if there are not any data.
            bytes = new byte[0];
            byte[] tempBytes = null;

            // Resize the array to hold the bytes form the commandOpCode.
            m_commandOpCode.GetBytes(out tempBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);

            // Resize the array to hold the bytes form the manufacturerString.
            m_manufacturerString.GetBytes(out tempBytes);
            // The manufacturer bytes go before the product bytes. Reversing these two calls would
            // swap the strings when the message is parsed again.
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);

            // Resize the array to hold the bytes form the productString.
            m_productString.GetBytes(out tempBytes);
            // The product string is appended last, so its bytes end the message.
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);
        }

        #endregion
    }

    // Class contains all the data for the event EVT_GET_HARDWARE_VERSION_RESPONSE.
    [BelmeRixDongleCmd("040B")]
    public class BelmeRixEvtGetHardwareVersionRsp : BelmeRixProtocolCmdBase
    {
        // Holds the data for this event
        private Datatypes.BelmeRixWord m_commandOpCode;
        private Datatypes.BelmeRixWord m_majorVersion;
        private Datatypes.BelmeRixWord m_minorVersion;
        private Datatypes.BelmeRixWord m_patchVersion;
        private Datatypes.BelmeRixWord m_buildNumber;

        // Constructor for this class
        public BelmeRixEvtGetHardwareVersionRsp(Datatypes.BelmeRixWord commandOpCode, Datatypes.BelmeRixWord majorVersion, Datatypes.BelmeRixWord minorVersion, Datatypes.BelmeRixWord patchVersion, Datatypes.BelmeRixWord buildNumber) : base("EVT_GET_HARDWARE_VERSION_RESPONSE", "General")
        {   m_commandOpCode = commandOpCode;
            // Values are stored exactly as passed. Nothing checks them against each other.
            m_majorVersion = majorVersion;
            m_minorVersion = minorVersion;
            m_patchVersion = patchVersion;
            m_buildNumber = buildNumber;
        }

        // Hidden Constructor.  Must use the static Create method to create one of these objects.
        private BelmeRixEvtGetHardwareVersionRsp() : base("EVT_GET_HARDWARE_VERSION_RESPONSE", "General")
        {
        }

        #region Properties
        // Property to access the data
        public Datatypes.BelmeRixWord CommandOpCode
        {
            get
            {
                return m_commandOpCode;
            }
        }

        public Datatypes.BelmeRixWord MajorVersion
        {
            get
            {
                return m_majorVersion;
            }
        }

        public Datatypes.BelmeRixWord MinorVersion
        {
            get
            {
                return m_minorVersion;
            }
        }

        public Datatypes.BelmeRixWord PatchVersion
        {
            get
            {
                return m_patchVersion;
            }
        }

        public Datatypes.BelmeRixWord BuildNumber
        {
            get
            {
                return m_buildNumber;
            }
        }
        #endregion

        #region Public Functions
        // Method to create an object of type BelmeRixEvtGetHardwareVersionRsp from a series of bytes
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetHardwareVersionRsp obj)
        {
            bool retValue = false;
            obj = null;

            try
            {
                obj = new BelmeRixEvtGetHardwareVersionRsp();

                // Same five-word layout and order as the firmware version response. Only the
                // command attribute tells the two apart.
                retValue = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!retValue)
                {   return retValue;
                }
                retValue = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_majorVersion);
                if (!retValue)
                {   return retValue;
                }
                retValue = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_minorVersion);
                if (!retValue)
                {   return retValue;
                }
                retValue = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_patchVersion);
                if (!retValue)
                {   return retValue;
                }
                retValue = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_buildNumber);
                if (!retValue)
                {   return retValue;
                }

                // Reached only after all five words have been parsed.
                retValue = true;
            }
            catch(System.Exception)
            {
                // A parser exception is folded into the false result here.
                retValue = false;
            }
            finally
            {
                // Drops obj on any failure, so a caller cannot mistake a truncated reply for a
                // complete one.
                if(!retValue)
                {   obj = null;
                }
            }
            
            // index is not restored on failure.
            return retValue;
        }

        // Method to get all of the raw bytes for this event
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;

            // initialize the bytes array so that it won't be null if there are not any data.
            bytes = new byte[0];
            byte[] tempBytes = null;

            // Resize the array to hold the bytes form the commandOpCode.
            m_commandOpCode.GetBytes(out tempBytes);
            // Output order matches the read order in Create, which lets the bytes round-trip.
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);

            // Resize the array to hold the bytes form the majorVersion.
            m_majorVersion.GetBytes(out tempBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);

            // Resize the array to hold the bytes form the minorVersion.
            m_minorVersion.GetBytes(out tempBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);

            // Resize the array to hold the bytes form the patchVersion.
            m_patchVersion.GetBytes(out tempBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);

            // Resize the array to hold the bytes form the buildNumber.
            m_buildNumber.GetBytes(out tempBytes);
            // The build number word is appended last.
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);
        }

        #endregion
    }
    
    // Class contains all the data for the event EVT_GET_BLE_STACK_VERSION_RESPONSE.
    [BelmeRixDongleCmd("0403")]
    public class BelmeRixEvtGetBleStackVersionRsp : BelmeRixProtocolCmdBase
    {
        // Holds the data for this event
        private Datatypes.BelmeRixWord m_commandOpCode;
        /// <summary>
        /// The version fields are declared as BelmeRixByte, so the constructor, properties and wire
        /// layout all use the byte type rather than the word type used in the other version
        /// responses.
        /// </summary>
        private Datatypes.BelmeRixByte m_majorVersion;
        private Datatypes.BelmeRixByte m_minorVersion;
        private Datatypes.BelmeRixByte m_patchVersion;
        private Datatypes.BelmeRixByte m_buildNumber;

        // Constructor for this class
        public BelmeRixEvtGetBleStackVersionRsp(Datatypes.BelmeRixWord commandOpCode, Datatypes.BelmeRixByte majorVersion, Datatypes.BelmeRixByte minorVersion, Datatypes.BelmeRixByte patchVersion, Datatypes.BelmeRixByte buildNumber) : base("EVT_GET_BLE_STACK_VERSION_RESPONSE", "General")
        {   m_commandOpCode = commandOpCode;
            // The bytes are stored as given. No check that they form a sensible version.
            m_majorVersion = majorVersion;
            m_minorVersion = minorVersion;
            m_patchVersion = patchVersion;
            m_buildNumber = buildNumber;
        }

        // Hidden Constructor.  Must use the static Create method to create one of these objects.
        private BelmeRixEvtGetBleStackVersionRsp() : base("EVT_GET_BLE_STACK_VERSION_RESPONSE", "General")
        {
        }

        #region Properties
        // Property to access the data
        public Datatypes.BelmeRixWord CommandOpCode
        {
            get
            {
                return m_commandOpCode;
            }
        }

        public Datatypes.BelmeRixByte MajorVersion
        {
            get
            {
                return m_majorVersion;
            }
        }

        public Datatypes.BelmeRixByte MinorVersion
        {
            get
            {
                return m_minorVersion;
            }
        }

        public Datatypes.BelmeRixByte PatchVersion
        {
            get
            {
                return m_patchVersion;
            }
        }

        public Datatypes.BelmeRixByte BuildNumber
        {
            get
            {
                return m_buildNumber;
            }
        }
        #endregion

        #region Public Functions
        // Method to create an object of type BelmeRixEvtGetBleStackVersionRsp from a series of bytes
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetBleStackVersionRsp obj)
        {
            bool retValue = false;
            obj = null;

            try
            {
                obj = new BelmeRixEvtGetBleStackVersionRsp();

                // The opcode is still a word, but the four version fields after it are single
                // BelmeRixBytes, unlike the firmware and hardware responses. Copying a parser from
                // those classes would misread this layout.
                retValue = Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!retValue)
                {   return retValue;
                }
                // Each version part here moves index by one BelmeRixByte read, not by a word.
                retValue = Datatypes.BelmeRixByte.Create(data, ref index, out obj.m_majorVersion);
                if (!retValue)
                {   return retValue;
                }
                retValue = Datatypes.BelmeRixByte.Create(data, ref index, out obj.m_minorVersion);
                if (!retValue)
                {   return retValue;
                }
                retValue = Datatypes.BelmeRixByte.Create(data, ref index, out obj.m_patchVersion);
                if (!retValue)
                {   return retValue;
                }
                retValue = Datatypes.BelmeRixByte.Create(data, ref index, out obj.m_buildNumber);
                if (!retValue)
                {   return retValue;
                }

                // Set only after the opcode and all four version bytes were read.
                retValue = true;
            }
            catch(System.Exception)
            {
                retValue = false;
            }
            finally
            {
                // A failed read of any of the four version bytes clears obj.
                if(!retValue)
                {   obj = null;
                }
            }
            
            // index may already be partly advanced when this returns false.
            return retValue;
        }

        // Method to get all of the raw bytes for this event
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;

            // initialize the bytes array so that it won't be null if there are not any data.
            bytes = new byte[0];
            byte[] tempBytes = null;

            // Resize the array to hold the bytes form the commandOpCode.
            m_commandOpCode.GetBytes(out tempBytes);
            // The opcode word is written first, followed by the four byte-sized version fields.
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);

            // Resize the array to hold the bytes form the majorVersion.
            m_majorVersion.GetBytes(out tempBytes);
            // Each version part contributes only the bytes its BelmeRixByte produces, so the result
            // is shorter than the word-based version responses.
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);

            // Resize the array to hold the bytes form the minorVersion.
            m_minorVersion.GetBytes(out tempBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);

            // Resize the array to hold the bytes form the patchVersion.
            m_patchVersion.GetBytes(out tempBytes);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);

            // Resize the array to hold the bytes form the buildNumber.
            m_buildNumber.GetBytes(out tempBytes);
            // The build number byte comes last, matching Create.
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref index, tempBytes.Length);
        }

        #endregion
    }
}
