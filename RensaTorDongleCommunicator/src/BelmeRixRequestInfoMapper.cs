using System;
using System.Collections.Generic;
using System.Reflection;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Maps firmware command classes to op codes and request timeouts, built once per firmware
    /// version by scanning for attributed command types.
    /// </summary>
    public class BelmeRixRequestInfoMapper
    {
        private class Record
        {
            /// <summary>
            /// Sentinel meaning "no timeout"; a record keeps it until a timeout attribute enables
            /// one.
            /// </summary>
            public const int NO_TIMEOUT = Int32.MaxValue;
            public ushort OpCode { get; private set; }
            public Type CommandType { get; private set; }

            /// <summary>
            /// False while TimeoutValue is the sentinel, including when a timeout attribute is
            /// present but disabled.
            /// </summary>
            public Boolean IsTimeoutEnabled
            {
                get
                {
                    return TimeoutValue != NO_TIMEOUT;
                }
            }

            public int TimeoutValue { get; private set; }

            public Record(ushort opCode, Type commandType)
            {
                OpCode = opCode;
                CommandType = commandType;

                TimeoutValue = NO_TIMEOUT;
            }

            internal void SetTimeout(int timeout)
            {
                TimeoutValue = timeout;
            }
        }

        /// <summary>
        /// Both maps share the same Record instances, so an op code and its command type always
        /// resolve to each other.
        /// </summary>
        private readonly Dictionary<ushort, Record> m_opCodeToCommandMap;
        private readonly Dictionary<Type, Record> m_typeToCommandMap;

        /// <summary>
        /// Private so mappers are only created through the static factories, which fix the version
        /// for the mapper's lifetime.
        /// </summary>
        private BelmeRixRequestInfoMapper(Version version)
        {
            m_typeToCommandMap = new Dictionary<Type, Record>();
            m_opCodeToCommandMap = new Dictionary<ushort, Record>();

            Init(version);
        }

        /// <summary>
        /// Gets a new mapper configured for the latest version.
        /// </summary>
        public static BelmeRixRequestInfoMapper GetRequestInfoMapperForLatestVersion()
        {
            return GetRequestInfoMapperForVersion(BelmeRixDongleCmdAttribute.LATEST_VERSION);
        }

        /// <summary>
        /// Gets a new mapper configured for a specific firmware version.
        /// Any command deprecated after this <see cref="version"/> will not
        /// be available through the returned mapper. Similarly, any command that
        /// is introduced at a later version will not be available.
        /// </summary>
        public static BelmeRixRequestInfoMapper GetRequestInfoMapperForVersion(Version version)
        {
            return new BelmeRixRequestInfoMapper(version);
        }

        /// <summary>
        /// Tries to get the OpCode for a command.
        /// </summary>
        /// <typeparam name="T"><see cref="BelmeRixProtocolCmdBase"/> subclass for which OpCode is required.</typeparam>
        /// <param name="opCode"><see cref="BelmeRixWord"/> out parameter where the OpCode will be stored if method returns true.</param>
        /// <returns>True, if an OpCode was found for <see cref="T"/>; false otherwise.</returns>
        public bool TryGetOpCode<T>(out BelmeRixWord opCode)
        {
            return TryGetOpCode(typeof(T), out opCode);
        }

        public bool TryGetOpCode(Type requestType, out BelmeRixWord opCode)
        {
            // Callers get null when the type has no command in this version.
            opCode = null;
            Record r;
            bool rc = m_typeToCommandMap.TryGetValue(requestType, out r);
            if (rc)
                opCode = new BelmeRixWord(r.OpCode);
            return rc;
        }

        public bool TryGetTypeFromOpCode(BelmeRixWord opCode, out Type type)
        {
            type = null;
            Record r = null;
            // A null op code returns false instead of throwing; r is only read when rc is true.
            bool rc = opCode != null && m_opCodeToCommandMap.TryGetValue(opCode.Value, out r);
            if (rc)
                type = r.CommandType;

            return rc;
        }

        /// <summary>
        /// Tries to get the timeout value (in milliseconds) for a request
        /// </summary>
        /// <typeparam name="T"><see cref="BelmeRixProtocolCmdBase"/> subclass for which timeout is desired.</typeparam>
        /// <param name="timeoutInfo">
        /// <see cref="KeyValuePair{TKey,TValue}"/> where TKey boolean denotes if timeout is enabled and TValue
        /// is the timeout value.
        /// </param>
        /// <returns>True, if a timeout for <see cref="T"/> was found in the mapper</returns>
        public bool TryGetRequestTimeout<T>(out KeyValuePair<Boolean, int> timeoutInfo)
        {
            return TryGetRequestTimeout(typeof(T), out timeoutInfo);
        }

        public bool TryGetRequestTimeout(Type requestType, out KeyValuePair<Boolean, int> timeoutInfo)
        {
            // On failure the out value is the default pair: disabled with a timeout of 0.
            timeoutInfo = new KeyValuePair<bool, int>();

            Record r = null;
            bool rc = m_typeToCommandMap.TryGetValue(requestType, out r);
            if(rc)
                timeoutInfo = new KeyValuePair<bool, int>(r.IsTimeoutEnabled, r.TimeoutValue);

            return rc;
        }

        /// <summary>
        /// Finds out all classes/commands that are active in a firmware version and
        /// populates the maps.
        /// </summary>
        /// <param name="protocolVersion">Firmware version of the device</param>
        private void Init(Version protocolVersion)
        {
            // Only command classes in the assembly that defines BelmeRixProtocolCmdBase are found;
            // subclasses elsewhere are never mapped.
            Assembly asm = Assembly.GetAssembly(typeof(BelmeRixProtocolCmdBase));
            
            foreach (Type t in asm.GetTypes())
            {
                // IsSubclassOf excludes BelmeRixProtocolCmdBase itself and includes indirect
                // subclasses.
                if (t.IsSubclassOf(typeof(BelmeRixProtocolCmdBase)))
                {
                    Record r = null;
                    BelmeRixDongleCmdAttribute cmdAttr = GetDongleCmdAttributeInstance(t);
                    // Subclasses without the command attribute are skipped silently.
                    if (cmdAttr != null && IsCommandSupportedInVersion(cmdAttr, protocolVersion))
                    {
                        r = CreateRecord(cmdAttr, t);
                        UpdateTimeoutRequirementsForRecord(r, t);
                    }

                    if (r != null)
                        PopulateMaps(r);
                }
            }
        }

        private void PopulateMaps(Record record)
        {
            if (record != null)
            {
                // Dictionary.Add throws if two supported commands share an op code, or the same
                // type is added twice, so construction fails instead of keeping one.
                m_opCodeToCommandMap.Add(record.OpCode, record);
                m_typeToCommandMap.Add(record.CommandType, record);
            }
        }

        private void UpdateTimeoutRequirementsForRecord(Record record, Type t)
        {
            BelmeRixDongleCmdRequestTimeoutAttribute a = GetRequestTimeoutAttributeInstance(t);
            if (a != null)
            {
                // A disabled timeout stores Int32.MaxValue, matching NO_TIMEOUT so
                // IsTimeoutEnabled reports false.
                record.SetTimeout(a.RequestTimeOutEnabled ? a.RequestTimeOut : Int32.MaxValue);
            }
        }

        /// <summary>
        /// A null version supports nothing, leaving the mapper empty.
        /// </summary>
        private Boolean IsCommandSupportedInVersion(BelmeRixDongleCmdAttribute cmdAttr, Version version)
        {
            Boolean rc = false;
            if (version != null)
            {
                // The initial version counts as supported: with initial 1.2, version 1.2 passes
                // and 1.1 fails.
                rc = version.CompareTo(cmdAttr.InitialProtocolVersion) >= 0;
                if (!cmdAttr.IsActive)
                {
                    Version lastActiveVersion = cmdAttr.GetLastActiveInProtocolVersion();
                    // Inactive commands remain supported up to and including their last active
                    // version: with last active 2.0, version 2.0 passes and 2.1 fails.
                    rc = rc && !(version.CompareTo(lastActiveVersion) > 0);
                }
            }
            return rc;
        }

        private Record CreateRecord(BelmeRixDongleCmdAttribute cmdAttr, Type t)
        {
            return new Record(cmdAttr.OpCode, t);
        }

        private BelmeRixDongleCmdAttribute GetDongleCmdAttributeInstance(Type t)
        {
            return (BelmeRixDongleCmdAttribute)GetAttribute(t, typeof(BelmeRixDongleCmdAttribute));
        }

        private BelmeRixDongleCmdRequestTimeoutAttribute GetRequestTimeoutAttributeInstance(Type t)
        {
            return (BelmeRixDongleCmdRequestTimeoutAttribute)GetAttribute(t, typeof(BelmeRixDongleCmdRequestTimeoutAttribute));
        }

        private Attribute GetAttribute(Type t, Type attrType)
        {
            // Inherited attributes are ignored, so each command class must declare its own
            // attributes.
            object[] attributes = t.GetCustomAttributes(attrType, false);
            if (attributes.Length < 1)
                return null;

            // With several matching attributes only the first returned is used.
            return (Attribute)attributes[0];
        }
    }
}
