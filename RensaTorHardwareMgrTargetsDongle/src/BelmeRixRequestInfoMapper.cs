/*
 * Builds two-way lookups between protocol command types and their 16-bit op codes, plus a per-type
 * request-timeout table, by reflecting over the command-definition assembly once in the
 * constructor. After that the maps are only read. TryGetOpCode wraps a stored code in a new
 * BelmeRixWord, TryGetTypeFromOpCode resolves a code back to its type, and TryGetRequestTimeout
 * returns the stored flag and timeout pair. A type is mapped only if it subclasses
 * BelmeRixProtocolCmdBase and carries the attribute directly.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using RensaTor.Common.Log;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    /// <summary>
    /// Class which is responsible for mapping a BLE command to the corresponding BLE command code
    /// </summary>
    public class BelmeRixRequestInfoMapper
    {
        private readonly Dictionary<UInt16, Type> m_opCodeToCommandMap;
        private readonly Dictionary<Type, UInt16> m_commandToOpCodeMap;
        /// <summary>
        /// Key holds the attribute's enabled flag and Value its timeout; a type without the timeout
        /// attribute has no entry.
        /// </summary>
        private readonly Dictionary<Type, KeyValuePair<bool, int>> m_requestTimeoutMap;

        internal BelmeRixRequestInfoMapper()
        {
            m_commandToOpCodeMap = new Dictionary<Type, UInt16>();
            m_opCodeToCommandMap = new Dictionary<UInt16, Type>();
            m_requestTimeoutMap  = new Dictionary<Type, KeyValuePair<bool, int>>();
            // Init fills the dictionaries, so it must run after they exist; a duplicate op code
            // makes Dictionary.Add throw, which fails construction.
            Init();
        }

        public bool TryGetOpCode<T>(out BelmeRixWord opCode) { return TryGetOpCode(typeof(T), out opCode); }

        public bool TryGetOpCode(Type requestType, out BelmeRixWord opCode)
        {
            UInt16 codeInt;

            opCode = null;
            bool lookupResult = m_commandToOpCodeMap.TryGetValue(requestType, out codeInt);
            if (lookupResult == true) {
                // A new word is built on every hit, so callers never share an instance; on a miss
                // opCode stays null.
                opCode = new BelmeRixWord(codeInt);
            }
            return lookupResult;
        }

        public bool TryGetTypeFromOpCode(BelmeRixWord opCode, out Type type)
        {
            type = null;
            // A null op code counts as a miss instead of being dereferenced.
            if (opCode == null) { return false; }
            else return (m_opCodeToCommandMap.TryGetValue(opCode.Value, out type));
        }

        public bool TryGetRequestTimeout<T> (out KeyValuePair<bool, int> timeoutInfo) { return TryGetRequestTimeout(typeof(T), out timeoutInfo); }

        public bool TryGetRequestTimeout(Type requestType, out KeyValuePair<bool, int> timeoutInfo)
        {
            // On a miss timeoutInfo is the default pair, false and 0.
            return (m_requestTimeoutMap.TryGetValue(requestType, out timeoutInfo));
        }

        // Load all the supported BLE commands using reflection
        private void Init()
        {
            // Only types in the assembly that defines BelmeRixProtocolCmdBase are scanned. Command
            // classes in other assemblies are never mapped.
            Assembly protocolCmdDefAssm = Assembly.GetAssembly(typeof(BelmeRixProtocolCmdBase));
            BelmeRixDongleCmdAttribute opCodeAttribute;
            BelmeRixDongleCmdRequestTimeoutAttribute reqTimeoutAttribute;

            foreach (Type type in protocolCmdDefAssm.GetTypes())
            {
                if (type.IsSubclassOf(typeof(BelmeRixProtocolCmdBase)) == true)
                {
                    opCodeAttribute = (BelmeRixDongleCmdAttribute)GetAttribute(type, typeof(BelmeRixDongleCmdAttribute));

                    if (opCodeAttribute != null)
                    {
                        // Both directions are added together, so a mapped type and its code always
                        // resolve to each other.
                        m_opCodeToCommandMap.Add(opCodeAttribute.OpCode, type);
                        m_commandToOpCodeMap.Add(type, opCodeAttribute.OpCode);
                    }

                    reqTimeoutAttribute = (BelmeRixDongleCmdRequestTimeoutAttribute)GetAttribute(type, typeof(BelmeRixDongleCmdRequestTimeoutAttribute));

                    if (reqTimeoutAttribute != null) {
                        m_requestTimeoutMap.Add(type, new KeyValuePair<bool,int>(reqTimeoutAttribute.RequestTimeOutEnabled, reqTimeoutAttribute.RequestTimeOut));
                    }
                }
            }
        }

        private Attribute GetAttribute (Type t, Type attrType)
        {
            object[] attributes;

            // inherit is false, so an attribute on a base class does not apply to a subclass; if
            // several match, only the first is used.
            attributes = t.GetCustomAttributes(attrType, false);

            if (attributes.Length < 1) { return null; }
            else return (Attribute)attributes[0];
        }
    }
}
