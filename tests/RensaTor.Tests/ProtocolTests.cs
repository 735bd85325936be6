/*
 * Checks the dongle protocol messages, their opcode maps, status-code mappings and the log text
 * the command log helper writes. For each message from Messages, the theory serialises the
 * parameters, wraps them in a request packet for commands or a response packet for the rest, and
 * checks the frame's opcode. It then parses the payload back through the static Create found by
 * reflection and compares every public property rendered as text. ProtocolLogTests subclasses the
 * log helper to capture each logged block, and compares the lines, stamps removed, with strings
 * formatted from the BelmeRixLogResource resources of the helper's assembly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using RensaTor.Automation;
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.DongleCommunicator;
using Xunit;

namespace RensaTor.Tests
{
    public class ProtocolTests
    {
        /// <summary>
        /// A random-type address shared by several messages below, so they carry a non-trivial
        /// 48-bit value.
        /// </summary>
        private static readonly BelmeRixBdAddr PeerAddr = new BelmeRixBdAddr(BelmeRixAutoBdAddrType.RANDOM_ADDRESS, 0xC0DE00112233UL);

        /// <summary>
        /// Each row is a group label, used only in failure messages, and a message instance
        /// covering commands and events of four groups.
        /// </summary>
        public static IEnumerable<object[]> Messages()
        {
            // GAP
            yield return new object[] { "GAP", new BelmeRixCmdSetScanParameters(new BelmeRixByte(2), new BelmeRixByte(1), new BelmeRixWord(0x30), new BelmeRixWord(0x20), new BelmeRixByte(0), new BelmeRixByte(0), new BelmeRixWord(30), new BelmeRixByte(1)) };
            yield return new object[] { "GAP", new BelmeRixCmdAddDeviceToResolvingList(new BelmeRixData<byte>(1, 2, 3, 4), new BelmeRixData<byte>(5, 6), PeerAddr) };
            yield return new object[] { "GAP", new BelmeRixCmdGetPeerBDAddr(new BelmeRixByte(3)) };
            // The 1.0 set OOB data command takes a null key (none is sent).
            yield return new object[] { "GAP", new BelmeRixCmdSetOOBData_V1_0(new BelmeRixByte(1), null, new BelmeRixData<byte>(1, 2)) };
            yield return new object[] { "GAP", new BelmeRixEvtEnhancedConnectionComplete(new BelmeRixByte(0), new BelmeRixWord(0x41), new BelmeRixByte(0), PeerAddr, new BelmeRixBdAddr(BelmeRixAutoBdAddrType.RANDOM_ADDRESS, 0x4455), new BelmeRixBdAddr(BelmeRixAutoBdAddrType.RANDOM_ADDRESS, 0x6677), new BelmeRixWord(24), new BelmeRixWord(0), new BelmeRixWord(400)) };
            // Two items, the second with an empty byte list and a public address, so list parsing
            // meets an empty field and a second address type.
            yield return new object[] { "GAP", new BelmeRixEvtGetResolvingListRsp(new BelmeRixWord(0xFEA7), new List<BelmeRixEvtGetResolvingListRsp.BelmeRixResolvingListItemInfo> {
                new BelmeRixEvtGetResolvingListRsp.BelmeRixResolvingListItemInfo(new BelmeRixData<byte>(9, 9), new BelmeRixData<byte>(8), PeerAddr),
                new BelmeRixEvtGetResolvingListRsp.BelmeRixResolvingListItemInfo(new BelmeRixData<byte>(), new BelmeRixData<byte>(7, 7, 7), new BelmeRixBdAddr(BelmeRixAutoBdAddrType.PUBLIC_ADDRESS, 1)) }) };
            // GATT
            yield return new object[] { "GATT", new BelmeRixCmdWriteCharacteristicValue(new BelmeRixWord(0x41), new BelmeRixWord(0x0012), new BelmeRixData<ushort>(0x01, 0x00)) };
            yield return new object[] { "GATT", new BelmeRixCmdSignedCharacteristicValueWriteWithoutResponse(new BelmeRixWord(0x41), new BelmeRixWord(0x0015), new BelmeRixData<ushort>(0xAA, 0xBB, 0xCC)) };
            yield return new object[] { "GATT", new BelmeRixEvtCharacteristicValueNotification(new BelmeRixWord(0x41), new BelmeRixWord(0x0011), new BelmeRixData<ushort>(0x48, 0x49)) };
            yield return new object[] { "GATT", new BelmeRixEvtGattErrorNotification(new BelmeRixWord(0xFE00), new BelmeRixWord(0x41), new BelmeRixByte(0x10), new BelmeRixWord(0x0020), new BelmeRixByte(0x0A)) };
            // L2CAP
            yield return new object[] { "L2CAP", new BelmeRixCmdCbfcSendData(new BelmeRixWord(0x41), new BelmeRixWord(0x0040), new BelmeRixData<ushort>(1, 2, 3)) };
            yield return new object[] { "L2CAP", new BelmeRixCmdRegisterPsm(new BelmeRixWord(0x0080), new BelmeRixWord(2)) };
            yield return new object[] { "L2CAP", new BelmeRixEvtCbfcDataWriteIndication(new BelmeRixWord(0xFD02), new BelmeRixWord(0x0040), new BelmeRixWord(0), new BelmeRixData<ushort>(4, 5)) };
            // General
            yield return new object[] { "General", new BelmeRixCmdSetTxPower(new BelmeRixByte(1), new BelmeRixByte(7)) };
            yield return new object[] { "General", new BelmeRixCmdHostTimedoutNotification(new BelmeRixWord(0xFE97)) };
            yield return new object[] { "General", new BelmeRixEvtCmdStatus(new BelmeRixWord(0xFE93), new BelmeRixWord(0)) };
            yield return new object[] { "General", new BelmeRixEvtGetFirmwareVersionRsp(new BelmeRixWord(0xFC02), new BelmeRixWord(1), new BelmeRixWord(2), new BelmeRixWord(3), new BelmeRixWord(4)) };
        }

        [Theory]
        [MemberData(nameof(Messages))]
        public void MessageParsesBackFromItsFrameWithTheSameFields(string group, BelmeRixProtocolCmdBase message)
        {
            Type type = message.GetType();
            // The opcode comes from this attribute; a message type without one fails here with its
            // group and name.
            var attr = (BelmeRixDongleCmdAttribute)Attribute.GetCustomAttribute(type, typeof(BelmeRixDongleCmdAttribute));
            Assert.True(attr != null, group + ": " + type.Name + " has no opcode");
            byte[] payload;
            // Only the message's own parameters, with no frame around them.
            message.GetBytes(out payload);

            byte[] frame;
            byte[] framePayload;
            ushort frameOpCode;
            // The type name's prefix picks the framing: BelmeRixCmd types go out as requests, all
            // other types are framed as responses.
            if (type.Name.StartsWith("BelmeRixCmd"))
            {
                // The length field is the payload length cast to ushort.
                new BelmeRixDongleRequestPacket(new BelmeRixWord(attr.OpCode), new BelmeRixWord((ushort)payload.Length), payload).GetBytes(out frame);
                // 43 59 | opcode LE16 | length LE16 | payload
                Assert.Equal(new byte[] { 0x43, 0x59 }, frame.Take(2).ToArray());
                // Offsets 2 and 4 hold the opcode and length after the two fixed bytes, as laid
                // out in the frame comment.
                frameOpCode = BitConverter.ToUInt16(frame, 2);
                Assert.Equal(payload.Length, BitConverter.ToUInt16(frame, 4));
                // The payload starts at offset 6: two fixed bytes, two of opcode, two of length.
                framePayload = frame.Skip(6).ToArray();
            }
            else
            {
                new BelmeRixDongleResponsePacket(new BelmeRixWord(attr.OpCode), payload).GetBytes(out frame);
                // The response path does not dissect bytes; it parses the frame back with the
                // byte-array constructor and takes its opcode and payload.
                var received = new BelmeRixDongleResponsePacket(frame);
                frameOpCode = received.OpCode.Value;
                framePayload = received.ParamsPayload;
            }
            Assert.Equal(attr.OpCode, frameOpCode);

            BelmeRixProtocolCmdBase parsed = Parse(type, framePayload);

            Assert.Equal(message.FullName, parsed.FullName);
            // Assert.Equal on the two dictionaries compares their key/value pairs, so every public
            // property must render the same after parsing.
            Assert.Equal(Fields(message), Fields(parsed));

            // The ref form of Create that the communicator calls reads the same.
            object[] refArgs = { framePayload, 0, null };
            // The only public static generic Create, made concrete for this message type; the
            // communicator parses through this form.
            MethodInfo refCreate = typeof(BelmeRixProtocolCmdBase).GetMethods(BindingFlags.Public | BindingFlags.Static)
                .Single(m => m.Name == "Create" && m.IsGenericMethodDefinition).MakeGenericMethod(type);
            // The args array receives the by-ref values, so refArgs[2] holds the parsed message
            // after the call.
            Assert.True((bool)refCreate.Invoke(null, refArgs));
            Assert.Equal(Fields(message), Fields(refArgs[2]));
        }

        [Fact]
        public void OpcodeMapsOfBothProtocolVersionsHoldEachOpcodeOnce()
        {
            // Building a map throws on an opcode that two active messages share.
            var map10 = BelmeRixRequestInfoMapper.GetRequestInfoMapperForVersion(new Version(1, 0));
            var map12 = BelmeRixRequestInfoMapper.GetRequestInfoMapperForLatestVersion();

            Type type;
            // Opcode 0xFE84 resolves to the _V1_0 type in the 1.0 map and to the plain type in the
            // latest one.
            Assert.True(map10.TryGetTypeFromOpCode(new BelmeRixWord(0xFE84), out type));
            Assert.Equal(typeof(BelmeRixCmdGetPeerBDAddr_V1_0), type);
            Assert.True(map12.TryGetTypeFromOpCode(new BelmeRixWord(0xFE84), out type));
            Assert.Equal(typeof(BelmeRixCmdGetPeerBDAddr), type);
            // Event opcodes resolve too: 0x0400 gives the command status event.
            Assert.True(map12.TryGetTypeFromOpCode(new BelmeRixWord(0x0400), out type));
            Assert.Equal(typeof(BelmeRixEvtCmdStatus), type);

            BelmeRixWord opCode;
            // The reverse lookup, by type, gives the value of the matching command id enum member.
            Assert.True(map12.TryGetOpCode<BelmeRixCmdCbfcSendData>(out opCode));
            Assert.Equal((ushort)BelmeRixDongleCommandId.L2CAPModuleCmds.CMD_CBFC_SEND_DATA, opCode.Value);
            // This message type has no opcode in the latest map, so the lookup reports false.
            Assert.False(map12.TryGetOpCode<BelmeRixCmdRegisterForDataLengthChangedNotification>(out opCode));
        }

        [Fact]
        public void DongleStatusCodesBecomeTheRequestStatusesCallersTest()
        {
            // The raw 0x0A is first converted to a GATT error code, then mapped.
            Assert.Equal(BelmeRixAutoRequestStatus.GATT_ATTR_NOT_FOUND_ERROR,
                MelreLinBaseUtils.MapGattErrorCodesToRequestStatus((0x0A).ConvertValueToEnum<BelmeRixGattErrorCode, int>()));
            Assert.Equal(BelmeRixAutoRequestStatus.HCI_CONNECTION_TERMINATED_DUE_TO_MIC_FAILURE,
                MelreLinBaseUtils.MapHciStatusToRequestStatusCode(BelmeRixHciStatusCode.HCI_CONNECTION_TERMINATED_DUE_TO_MIC_FAILURE));
            Assert.Equal(BelmeRixAutoRequestStatus.NO_ERROR, MelreLinBaseUtils.MapHciStatusToRequestStatusCode(BelmeRixHciStatusCode.HCI_SUCCESS));
            Assert.Equal(BelmeRixAutoRequestStatus.BELMERIX_REQUEST_PASSKEY_ENTRY_FAILURE,
                MelreLinBaseUtils.ConvertAuthErrCodeToRequestStatusCode(BelmeRixGapAuthenticationErrorCode.PASSKEY_ENTRY_FAILED));

            // A request error carries its status by name.
            BelmeRixAutoRequestStatus status;
            // The error text is a status name; the parsed status is then compared with
            // BLE_ERROR_GATT_INVALID_OFFSET.
            Assert.True(MelreLinBaseUtils.TryGetErrorCodeFromError(new CyErr(BelmeRixAutoRequestStatus.GATT_INVALID_OFFSET_ERROR.ToString()), out status));
            Assert.Equal(BelmeRixAutoRequestStatus.BLE_ERROR_GATT_INVALID_OFFSET, status);
            // Text matching no status name gives false.
            Assert.False(MelreLinBaseUtils.TryGetErrorCodeFromError(new CyErr("no such status"), out status));
        }

        private static BelmeRixProtocolCmdBase Parse(Type type, byte[] payload)
        {
            // Finds the Create(byte[], ref int, out T) overload by its exact parameter types; the
            // by-ref offset starts at 0.
            MethodInfo create = type.GetMethod("Create", new[] { typeof(byte[]), typeof(int).MakeByRefType(), type.MakeByRefType() });
            object[] args = { payload, 0, null };
            Assert.True((bool)create.Invoke(null, args), type.Name + " did not parse");
            // The offset ends at the payload length, so every byte was consumed and none left
            // over.
            Assert.Equal(payload.Length, (int)args[1]);
            return (BelmeRixProtocolCmdBase)args[2];
        }

        // Each public field of a message as text: wire datatypes and records by their bytes, lists
        // item by item.
        private static Dictionary<string, string> Fields(object message)
        {
            // Keyed by property name, so the comparison ignores the order properties are listed
            // in.
            var fields = new Dictionary<string, string>();
            foreach (PropertyInfo p in message.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                fields[p.Name] = FieldText(p.GetValue(message, null));
            }
            return fields;
        }

        private static string FieldText(object value)
        {
            if (value == null)
            {
                return "null";
            }
            // Values with a GetBytes(out byte[]) method are rendered as dash-separated hex, e.g. a
            // two-byte value 1, 0 as "01-00".
            MethodInfo getBytes = value.GetType().GetMethod("GetBytes", new[] { typeof(byte[]).MakeByRefType() });
            if (getBytes != null)
            {
                object[] args = { null };
                getBytes.Invoke(value, args);
                return BitConverter.ToString((byte[])args[0]);
            }
            // Strings are left out because they are enumerable as chars; other sequences render
            // item by item, e.g. two records as "[a|b]".
            if (value is IEnumerable && !(value is string))
            {
                return "[" + string.Join("|", ((IEnumerable)value).Cast<object>().Select(FieldText)) + "]";
            }
            return value.ToString();
        }
    }
    public class ProtocolLogTests
    {
        /// <summary>
        /// Resource strings that the expected lines are built from, looked up in the log helper's
        /// assembly.
        /// </summary>
        private static readonly ResourceManager Texts =
            new ResourceManager("RensaTor.Common.Hardware.BelmeRixLogResource", typeof(BelmeRixCmdLogHelper).Assembly);

        // Keeps what the helper hands to its log queue: one text block per logged message.
        private class CapturingLogHelper : BelmeRixCmdLogHelper
        {
            /// <summary>
            /// One entry per call to LogWrite, in call order.
            /// </summary>
            public readonly List<string> Blocks = new List<string>();

            public CapturingLogHelper()
                : base(LogLevel.LEVEL_2)
            {
                LogEnabled = true;
            }

            protected override void LogWrite(bool timestamp, string msg)
            {
                // The timestamp flag is ignored; only the text block is kept.
                Blocks.Add(msg);
            }
        }

        private static string T(string key, params object[] args)
        {
            // Formats the resource string for key with the given arguments, e.g. a handle of 0x41
            // passed as a ushort.
            return string.Format(Texts.GetString(key), args);
        }

        private static string Addr(BelmeRixBdAddr addr)
        {
            // The address's 64-bit value as its eight bytes from BitConverter, joined with ':'.
            return MelreLinUtils.GetRawDataBytesAsString(BitConverter.GetBytes(addr.BluetoothDeviceAddress), ':');
        }

        // The lines of one block without their "[time] : " stamp.
        private static string[] Lines(string block)
        {
            // Splits on Environment.NewLine, drops empty lines, and cuts each line after the first
            // " : " (3 characters).
            return block.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)
                .Select(l => l.Substring(l.IndexOf(" : ", StringComparison.Ordinal) + 3)).ToArray();
        }

        private static void AssertLogged(Action<BelmeRixCmdLogHelper> log, params string[][] expectedBlocks)
        {
            using (var helper = new CapturingLogHelper())
            {
                log(helper);
                // One block per logged message; each block is then compared line by line, in
                // order.
                Assert.Equal(expectedBlocks.Length, helper.Blocks.Count);
                for (int i = 0; i < expectedBlocks.Length; i++)
                {
                    Assert.Equal(expectedBlocks[i], Lines(helper.Blocks[i]));
                }
            }
        }

        [Fact]
        public void GeneralCommandAndResponseGiveTheirLogLines()
        {
            AssertLogged(h =>
                {
                    h.Log(new BelmeRixCmdGetDeviceId());
                    // The expected detail line formats the device id 2 after ConvertValueToEnum,
                    // not the raw number; detail lines begin with a tab.
                    h.Log(new BelmeRixEvtGetDeviceIdRsp(new BelmeRixWord(0xFC0C), new BelmeRixDword(2)));
                },
                new[] { T("LogCmdGetDeviceId") },
                new[] { T("LogEvtGetDeviceIdRsp"), "\t" + T("LogDeviceIdFormat", ((uint)2).ConvertValueToEnum<BelmeRixDeviceId, uint>()) });
        }

        [Fact]
        public void GattCommandAndResponseGiveTheirLogLines()
        {
            AssertLogged(h =>
                {
                    h.Log(new BelmeRixCmdReadCharacteristicValue(new BelmeRixWord(0x41), new BelmeRixWord(0x12)));
                    h.Log(new BelmeRixEvtReadCharacteristicValueRsp(new BelmeRixWord(0xFE06), new BelmeRixWord(0x41), new BelmeRixData<ushort>(0x48, 0x49)));
                },
                new[] { T("LogCmdReadCharacteristicValue"), "\t" + T("LogConnectionHandleFormat", (ushort)0x41), "\t" + T("LogAttrHandleFormat", (ushort)0x12) },
                new[] { T("LogEvtReadCharacteristicValueRsp"), "\t" + T("LogConnectionHandleFormat", (ushort)0x41), "\t" + T("LogAttrValueFormat", "48:49") });
        }

        [Fact]
        public void GapCommandAndResponseGiveTheirLogLines()
        {
            var peerId = new BelmeRixBdAddr(BelmeRixAutoBdAddrType.PUBLIC_ADDRESS, 0x00A050112233UL);
            var rpa = new BelmeRixBdAddr(BelmeRixAutoBdAddrType.RANDOM_ADDRESS, 0x4A0000ABCDEFUL);
            AssertLogged(h =>
                {
                    h.Log(new BelmeRixCmdGetPeerResolvableAddress(peerId));
                    h.Log(new BelmeRixEvtGetResolvableAddrRsp(new BelmeRixWord(0xFEAD), peerId, rpa));
                },
                new[] { T("LogCmdGetPeerResolvableAddress"), "\t" + T("LogIdAddrTypeFormat", peerId.BluetoothDeviceAddressType), "\t" + T("LogIdAddrFormat", Addr(peerId)) },
                new[] { T("LogEvtGetResolvableAddrRsp"), "\t" + T("LogPeerIdAddrTypeFormat", peerId.BluetoothDeviceAddressType), "\t" + T("LogPeerIdAddrFormat", Addr(peerId)), "\t" + T("LogResolvableAddrFormat", Addr(rpa)) });
        }

        [Fact]
        public void L2capCommandAndResponseGiveTheirLogLines()
        {
            AssertLogged(h =>
                {
                    h.Log(new BelmeRixCmdCbfcSendData(new BelmeRixWord(0x41), new BelmeRixWord(0x40), new BelmeRixData<ushort>(1, 2, 3)));
                    h.Log(new BelmeRixEvtCbfcDataWriteIndication(new BelmeRixWord(0xFD02), new BelmeRixWord(0x40), new BelmeRixWord(0), new BelmeRixData<ushort>()));
                },
                new[] { T("LogCmdCbfcSendData"), "\t" + T("LogConnectionHandleFormat", (ushort)0x41), "\t" + T("LogWordDataFormat", T("LogLocalCid"), (ushort)0x40), "\t" + T("LogDataFormat", "01 02 03") },
                new[] { T("LogEvtCbfcDataWriteIndication"), "\t" + T("LogWordDataFormat", T("LogLocalCid"), (ushort)0x40), "\t" + T("LogResultFormat", (ushort)0) });
        }

        [Fact]
        public void NothingIsLoggedWhileLoggingIsOff()
        {
            using (var helper = new CapturingLogHelper())
            {
                // The first call is made with logging disabled.
                helper.LogEnabled = false;
                helper.Log(new BelmeRixCmdGetDeviceId());
                helper.LogEnabled = true;
                // The second call is made with logging enabled but the level at LOG_NO_LOG;
                // neither call may produce a block.
                helper.Level = BelmeRixCmdLogHelper.LogLevel.LOG_NO_LOG;
                helper.Log(new BelmeRixCmdGetDeviceId());
                Assert.Empty(helper.Blocks);
            }
        }
    }
}
