using System;

using RensaTor.Automation;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;

namespace RensaTor.Profiles.GenericProfile.Model
{
    /// <summary>
    /// Class to attribute BelmeRixConnectionParametersChanged event
    /// </summary>
    public class BelmeRixConnectionParametersChangedEventArg : EventArgs
    {
        /// <summary>
        /// Old connection parameters
        /// </summary>
        public BelmeRixConnectionParameters OldConnectionParameters { get; private set; }

        /// <summary>
        /// New connection parameters
        /// </summary>
        public BelmeRixConnectionParameters NewConnectionParameters { get; private set; }

        /// <summary>
        /// Structure that describes connection parameters change event arg
        /// </summary>
        /// <param name="oldConnectionParameters">Event arg for old connection parameters</param>
        /// <param name="newConnectionParameters">Event arg for new connection parameters</param>
        public BelmeRixConnectionParametersChangedEventArg(BelmeRixConnectionParameters oldConnectionParameters, BelmeRixConnectionParameters newConnectionParameters)
        {
            // Both references are stored as given, so the arg shares the caller's parameter
            // objects rather than holding copies.
            OldConnectionParameters = oldConnectionParameters;
            NewConnectionParameters = newConnectionParameters;
        }

        /// <summary>
        /// Nested class to hold connection parameters
        /// </summary>
        public class BelmeRixConnectionParameters
        {
            /// <summary>
            /// Minimum connection interval
            /// </summary>
            public ushort MinimumConnectionInterval { get; private set; }

            /// <summary>
            /// Maximum connection interval
            /// </summary>
            public ushort MaximumConnectionInterval { get; private set; }

            /// <summary>
            /// Slave latency
            /// </summary>
            public ushort SlaveLatency { get; private set; }

            /// <summary>
            /// Supervision timeout
            /// </summary>
            public ushort SupervisionTimeout { get; private set; }

            /// <summary>
            /// Minimum CE length for connection
            /// </summary>
            public ushort MinimumCeLength { get; private set; }

            /// <summary>
            /// Maximum CE length for connection
            /// </summary>
            public ushort MaximumCeLength { get; private set; }

            /// <summary>
            /// Initiator filter policy
            /// </summary>
            public BelmeRixAutoConnectionInitiatorFilterPolicy ConnectionInitiatorFilterPolicy { get; private set; }

            /// <summary>
            /// Initiator address type
            /// </summary>
            public BelmeRixAutoOwnBdAddrType ConnectionOwnBdAddrType { get; private set; }

            /// <summary>
            /// Connection scan interval
            /// </summary>
            public ushort ConnectionScanInterval { get; set; }

            /// <summary>
            /// Connection scan window
            /// </summary>
            public ushort ConnectionScanWindow { get; private set; }

            /// <summary>
            /// Structure that describes connection parameters
            /// </summary>
            /// <param name="minConnectionInterval">Minimum connection interval</param>
            /// <param name="maxConnectionInterval">Maximum connection interval</param>
            /// <param name="slaveLatency">Slave latency</param>
            /// <param name="supervisionTimeout">Connection supervision timeout</param>
            /// <param name="connectionInitiatorFilterPolicy">Connection initiator filter policy</param>
            /// <param name="ownBdAddrType">Initiator addres type</param>
            /// <param name="minCeLength">Minimum CE length for connection</param>
            /// <param name="maxCeLength">Maximum CE length for connection</param>
            /// <param name="connectionScanInterval">Connection Scan Interval</param>
            /// <param name="connectionScanWindow">Connection Scan Window</param>
            public BelmeRixConnectionParameters(ushort minConnectionInterval,
                                     ushort maxConnectionInterval,
                                     ushort slaveLatency,
                                     ushort supervisionTimeout,
                                     BelmeRixAutoConnectionInitiatorFilterPolicy connectionInitiatorFilterPolicy,
                                     BelmeRixAutoOwnBdAddrType ownBdAddrType,
                                     ushort minCeLength,
                                     ushort maxCeLength,
                                     ushort connectionScanInterval,
                                     ushort connectionScanWindow)
            {
                // Values are stored as passed; no check is made that the minimum interval or CE
                // length is not above its maximum.
                MinimumConnectionInterval = minConnectionInterval;
                MaximumConnectionInterval = maxConnectionInterval;
                SlaveLatency = slaveLatency;
                SupervisionTimeout = supervisionTimeout;
                ConnectionInitiatorFilterPolicy = connectionInitiatorFilterPolicy;
                ConnectionOwnBdAddrType = ownBdAddrType;
                MinimumCeLength = minCeLength;
                MaximumCeLength = maxCeLength;
                // ConnectionScanInterval is the only property here with a public setter, so it can
                // change after the event is raised.
                ConnectionScanInterval = connectionScanInterval;
                ConnectionScanWindow = connectionScanWindow;
            }
        }
    }


    /// <summary>
    /// Class to attribute BelmeRixScanParametesChanged event
    /// </summary>
    public class BelmeRixScanParametersChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Old scan parameters
        /// </summary>
        public Parameters OldScanParameters { get; private set; }

        /// <summary>
        /// New scan parameters
        /// </summary>
        public Parameters NewScanParameters { get; private set; }

        /// <summary>
        /// Scan parameters changed event argument 
        /// </summary>
        /// <param name="oldScanParameters">Old scan parameters event argument</param>
        /// <param name="newScanParameters">New scan parameters event argument</param>
        public BelmeRixScanParametersChangedEventArgs(Parameters oldScanParameters, Parameters newScanParameters)
        {
            // The old and new parameter objects are stored as given, and either may be null if the
            // caller passes null.
            OldScanParameters = oldScanParameters;
            NewScanParameters = newScanParameters;
        }

        /// <summary>
        /// Nested class to hold scan parameters
        /// </summary>
        public class Parameters
        {
            /// <summary>
            /// Scan interval multiplier
            /// </summary>
            public ushort ScanIntervalMultiplier { get; private set; }

            /// <summary>
            /// Scan window multiplier
            /// </summary>
            public ushort ScanWindowMultiplier { get; private set; }

            /// <summary>
            /// Scan type
            /// </summary>
            public BelmeRixAutoScanType ScanType { get; private set; }

            /// <summary>
            /// Scanner address type
            /// </summary>
            public BelmeRixAutoOwnBdAddrType ScanOwnBdAddrType { get; private set; }

            /// <summary>
            /// Scan advertiser and scan response processing filter policy
            /// </summary>
            public BelmeRixAutoScanInitiatorFilterPolicy ScanFilterPolicy { get; private set; }

            /// <summary>
            /// Type of scan process - General Discovery procedure or Limited Discovery procedure
            /// </summary>
            public BelmeRixAutoDiscoveryType ScanProcedureType { get; private set; }

            /// <summary>
            /// Scan timeout
            /// </summary>
            public ushort ScanTimeout { get; private set; }

            /// <summary>
            /// Duplicate filter policy
            /// </summary>
            public BelmeRixAutoScanDuplicateFilterPolicy DuplicateFilterPolicy { get; private set; }

            /// <summary>
            /// Scan parameters
            /// </summary>
            /// <param name="scanIntervalMultiplier">Scan interval multiplier</param>
            /// <param name="scanWindowMultiplier">Scan window multiplier</param>
            /// <param name="scanType">Scan type</param>
            /// <param name="scanOwnBdAddrType">Scanner address type</param>
            /// <param name="scanFilterPolicy">Filter policy</param>
            /// <param name="scanProcedureType">Scan procedure type</param>
            /// <param name="scanTimeout">Scan timeout</param>
            /// <param name="duplicateFilterPolicy">Duplicate filter policy</param>
            public Parameters(ushort scanIntervalMultiplier,
                      ushort scanWindowMultiplier,
                      BelmeRixAutoScanType scanType,
                      BelmeRixAutoOwnBdAddrType scanOwnBdAddrType,
                      BelmeRixAutoScanInitiatorFilterPolicy scanFilterPolicy,
                      BelmeRixAutoDiscoveryType scanProcedureType,
                      ushort scanTimeout,
                      BelmeRixAutoScanDuplicateFilterPolicy duplicateFilterPolicy)
            {
                // Interval and window are kept as raw multipliers; no conversion to time units
                // happens in this class.
                ScanIntervalMultiplier = scanIntervalMultiplier;
                ScanWindowMultiplier = scanWindowMultiplier;
                ScanType = scanType;
                ScanOwnBdAddrType = scanOwnBdAddrType;
                ScanFilterPolicy = scanFilterPolicy;
                ScanProcedureType = scanProcedureType;
                ScanTimeout = scanTimeout;
                DuplicateFilterPolicy = duplicateFilterPolicy;
            }
        }
    }

    /// <summary>
    /// Class to attribute BelmeRixSecuritySettingsChanged event
    /// </summary>
    public class BelmeRixSecuritySettingsChangedEventArg : EventArgs 
    {
        /// <summary>
        /// Old security mode parameters
        /// </summary>
        public Parameters OldSecurityParameters { get; private set; }

        /// <summary>
        /// New security mode settings
        /// </summary>
        public Parameters NewSecurityParameters { get; private set; }

        /// <summary>
        /// Security settings event arg for the event CySecuritySettingsChanged
        /// </summary>
        /// <param name="oldDeviceSecurityParameters">Old security settings event argument</param>
        /// <param name="newDeviceSecurityParameters">New security settings event argument</param>
        public BelmeRixSecuritySettingsChangedEventArg(Parameters oldDeviceSecurityParameters, Parameters newDeviceSecurityParameters)
        {
            // Old and new settings are stored by reference, the same way as the connection and
            // scan event args.
            OldSecurityParameters = oldDeviceSecurityParameters;
            NewSecurityParameters = newDeviceSecurityParameters;
        }

        /// <summary>
        /// Nested class to hold security parameters
        /// </summary>
        public class Parameters
        {
            /// <summary>
            /// Bonding mode
            /// </summary>
            public BelmeRixAutoBondingModes Bonding { get; private set; }

            /// <summary>
            /// GAP security mode
            /// </summary>
            public BelmeRixAutoSecurityMode SecurityMode { get; private set; }

            /// <summary>
            /// GAP security level
            /// </summary>
            public BelmeRixAutoSecurityLevel SecurityLevel { get; private set; }

            /// <summary>
            /// Pairing key size
            /// </summary>
            public byte EncryptionKeySize { get; private set; }

            /// <summary>
            /// Pairing properties
            /// </summary>
            public BelmeRixAutoPairingProperties PairingProperties { get; private set; }

            /// <summary>
            /// Secure Connections only mode.
            /// </summary>
            public bool SecureConnectionOnlyMode { get; private set; }

            /// <summary>
            /// Security mode settings event argument
            /// </summary>
            /// <param name="bonding">Bonding mode</param>
            /// <param name="securityMode">GAP security mode</param>
            /// <param name="securityLevel">GAP security level</param>
            /// <param name="pairingProperties">Pairing properties</param>
            /// <param name="secureConnectionOnlyMode">Secure connection mode.</param>
            /// <param name="encryptionKeySize">Pairing key size</param>
            public Parameters(BelmeRixAutoBondingModes bonding,
                              BelmeRixAutoSecurityMode securityMode,
                              BelmeRixAutoSecurityLevel securityLevel,
                              BelmeRixAutoPairingProperties pairingProperties,
                              bool secureConnectionOnlyMode,
                              byte encryptionKeySize)
            {
                // The constructor takes pairingProperties before encryptionKeySize, but the
                // properties are assigned in a different order; callers must match the parameter
                // order, not the property order.
                Bonding = bonding;
                SecurityMode = securityMode;
                SecurityLevel = securityLevel;
                EncryptionKeySize = encryptionKeySize;
                PairingProperties = pairingProperties;
                SecureConnectionOnlyMode = secureConnectionOnlyMode;
            }
        }
    }

    /// <summary>
    /// Defines event param CyDeviceIoCapabilitiesChangedEventArg
    /// </summary>
    public class BelmeRixDeviceIoCapabilitiesChangedEventArg : EventArgs
    {
        /// <summary>
        /// Old input-output capabilities
        /// </summary>
        public BelmeRixAutoDeviceIoCapabilities OldDeviceIoCapabilites { get; private set; }

        /// <summary>
        /// New input-output capabilities
        /// </summary>
        public BelmeRixAutoDeviceIoCapabilities NewDeviceIoCapabilites { get; private set; }

        /// <summary>
        /// Device input-output capability change event
        /// </summary>
        /// <param name="oldDeviceIoCapabilites">Old input-output capability</param>
        /// <param name="newDeviceIoCapabilites">New input-output capability</param>
        public BelmeRixDeviceIoCapabilitiesChangedEventArg(BelmeRixAutoDeviceIoCapabilities oldDeviceIoCapabilites, BelmeRixAutoDeviceIoCapabilities newDeviceIoCapabilites)
        {
            // Old and new capabilities are plain enum values, so there is no shared state between
            // the event arg and its sender.
            OldDeviceIoCapabilites = oldDeviceIoCapabilites;
            NewDeviceIoCapabilites = newDeviceIoCapabilites;
        }
    }

    /// <summary>
    /// Defines event param BdAddrGeneratedEventArg
    /// </summary>
    public class BelmeRixBdAddrGeneratedEventArg : EventArgs
    {
        /// <summary>
        /// Generated BD address
        /// </summary>
        public BelmeRixBdAddr GeneratedBdAddr { get; private set; }

        /// <summary>
        /// Allocate all the resources for Generated BD Address Event Arg
        /// </summary>
        /// <param name="generatedBdAddr">Device's public address</param>
        public BelmeRixBdAddrGeneratedEventArg(BelmeRixBdAddr generatedBdAddr)
        {
            // The address is stored by reference, not copied.
            GeneratedBdAddr = generatedBdAddr;
        }
    }

    /// <summary>
    /// Defines event param to handle event CyGeneratedKeys
    /// </summary>
    public class BelmeRixGeneratedKeysEventArg : EventArgs
    {
        /// <summary>
        /// LTK
        /// </summary>
        public byte[] LTK { get; private set; }

        /// <summary>
        /// IRK
        /// </summary>
        public byte[] IRK { get; private set; }

        /// <summary>
        /// CSRK
        /// </summary>
        public byte[] CSRK { get; private set; }

        /// <summary>
        /// Master identification
        /// </summary>
        public byte[] MasterID { get; private set; }

        /// <summary>
        /// Constructor for security keys event arg
        /// </summary>
        /// <param name="ltk">Encryption Information, 16 bytes</param>
        /// <param name="irk">Identity Information, 16 octets</param>
        /// <param name="csrk">Signature Key, 16 octets</param>
        /// <param name="mid">Master Identification</param>
        public BelmeRixGeneratedKeysEventArg(byte[] ltk, byte[] irk, byte[] csrk, byte[] mid)
        {
            // Key arrays are stored by reference, so a later change to the caller's arrays shows
            // through these properties. No length is checked here, although the parameter docs
            // expect 16 bytes.
            LTK = ltk;
            IRK = irk;
            CSRK = csrk;
            MasterID = mid;
        }
    }

    /// <summary>
    /// ConvertOctetToTime event argument
    /// </summary>
    public class BelmeRixConvertOctetToTimeEventArg : EventArgs
    {
        /// <summary>
        /// Octet input
        /// </summary>
        public UInt16 Octet { get; private set; }

        /// <summary>
        /// Calculated time output
        /// </summary>
        public UInt16 Time { get; private set; }

        /// <summary>
        /// Error value indicating if the calculation was successful
        /// </summary>
        public CyErr Error { get; private set; }

        /// <summary>
        /// ConvertOctetToTime event argument constructor
        /// </summary>
        /// <param name="octet">Octet input</param>
        /// <param name="time">Calculated time output</param>
        public BelmeRixConvertOctetToTimeEventArg(UInt16 octet, UInt16 time) : this(octet, time, CyErr.OK)
        {
            // Repeats assignments already made by the chained constructor with the same values;
            // Error stays CyErr.OK.
            Octet = octet;
            Time = time;
        }

        /// <summary>
        /// ConvertOctetToTime event argument constructor
        /// </summary>
        /// <param name="octet">Octet input</param>
        /// <param name="err">Error value indicating if the calculation was successful</param>
        public BelmeRixConvertOctetToTimeEventArg(UInt16 octet, CyErr err)
            : this(octet, MelreLinBaseUtils.ConvertOctetToTime(octet), err)
        {
        }

        /// <summary>
        /// Both public constructors end here, so Octet, Time and Error are set together on every
        /// path.
        /// </summary>
        private BelmeRixConvertOctetToTimeEventArg(UInt16 octet, UInt16 time, CyErr err)
        {
            Octet = octet;
            Time = time;
            Error = err;
        }
    }
}
