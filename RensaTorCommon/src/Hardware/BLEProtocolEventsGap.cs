/*
 * Defines GAP event messages, one class per message, each tagged with a hex opcode. Each class has
 * a static Create that reads its fields from a byte array in a fixed order. Create advances a
 * shared index passed by reference and reports failure by returning false with a null object
 * instead of throwing. Every class that has fields also overrides GetBytes to write the same
 * fields in the same order through ArrayResizeAndCopy, so any field that is added or moved must
 * change in both places. The last message has no fields, so its Create reads nothing.
 */
namespace RensaTor.Common.Hardware
{
    using System;
    using System.Text;

    using RensaTor.Common.Datatypes;


    /// <summary>
    /// The opcode is given as a hex string that BelmeRixDongleCmdAttribute.OpCode parses in base 16,
    /// so "0694" becomes 0x0694, which is 1684.
    /// </summary>
    [BelmeRixDongleCmd("0694")]
    public class BelmeRixEvtConnectionCancelledNotification : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// Left unset by the private constructor until Create fills it through an out argument.
        /// </summary>
        private BelmeRixWord m_commandOpCode;

        public BelmeRixEvtConnectionCancelledNotification(BelmeRixWord commandOpCode)
            : base("EVT_CONNECTION_CANCELLED_NOTIFICATION", "GAP")
        {
            m_commandOpCode = commandOpCode;
        }

        /// <summary>
        /// Only Create calls this constructor; it builds an empty object whose fields are then read
        /// in.
        /// </summary>
        private BelmeRixEvtConnectionCancelledNotification()
            : base("EVT_CONNECTION_CANCELLED_NOTIFICATION", "GAP")
        {
        }

        /// <summary>
        /// Hands back the stored field as it is. An object from Create always has it filled,
        /// because Create nulls obj whenever a read fails.
        /// </summary>
        public BelmeRixWord CommandOpCode { get { return m_commandOpCode; } }

        public static bool Create(
            byte[] data,
            ref int index,
            out BelmeRixEvtConnectionCancelledNotification obj)
        {
            bool success = false;
            // obj must be assigned before any return, including a return reached through the catch
            // block, so it starts as null.
            obj = null;

            try
            {
                // The object is built before any field is read so each reader can write straight
                // into its private field through out.
                obj = new BelmeRixEvtConnectionCancelledNotification();

                // Reads the opcode word starting at index. Because index is passed by reference,
                // its new value is where the next reader, or the caller, continues.
                success = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                // Returning here still runs the finally block, which sees success as false and
                // clears obj, so a caller never gets a half-filled object.
                if (!success) return success;

                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                // index is not restored here, so after a failure it stays wherever the field
                // readers left it.
                if (!success)
                {
                    obj = null;
                }
            }

            return success;
        }

        // The function gets the data bytes for this object that are to be sent to the
        // dongle procol layer. It skips the Sync, Length, Protocol, Status Code, Parameter Length, and CheckSum.
        public override void GetBytes(out byte[] bytes)
        {
            int idx = 0;
            // Output starts empty and grows with each field. idx is passed by reference so the
            // helper can keep the write position across calls.
            bytes = new byte[0];

            byte[] val = null;
            // The length of val is whatever the field's own GetBytes produced, and that length
            // decides how many bytes this field adds.
            m_commandOpCode.GetBytes(out val); ArrayResizeAndCopy(val, 0, ref bytes, ref idx, val.Length);
        }
    }


    /// <summary>
    /// "0684" parses to 0x0684, which is 1668.
    /// </summary>
    [BelmeRixDongleCmd("0684")]
    public class BelmeRixEvtCurrentConnectionParametersNotification : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_connectionHandle;
        private BelmeRixByte m_hciStatus;
        /// <summary>
        /// Interval, latency and supervision timeout are kept as raw words; this class converts no
        /// units.
        /// </summary>
        private BelmeRixWord m_connectionInterval;
        private BelmeRixWord m_connectionLatency;
        private BelmeRixWord m_supervisionTimeout;

        /// <summary>
        /// Builds the message from given values, for example before GetBytes encodes it. The values
        /// are stored unchecked.
        /// </summary>
        public BelmeRixEvtCurrentConnectionParametersNotification(
            BelmeRixWord connectionHandle,
            BelmeRixByte hciStatus,
            BelmeRixWord connectionInterval,
            BelmeRixWord connectionLatency,
            BelmeRixWord supervisionTimeout)
            : base("EVT_CURRENT_CONNECTION_PARAMETERS_NOTIFICATION", "GAP")
        {
            m_connectionHandle = connectionHandle;
            m_hciStatus = hciStatus;
            m_connectionInterval = connectionInterval;
            m_connectionLatency = connectionLatency;
            m_supervisionTimeout = supervisionTimeout;
        }

        /// <summary>
        /// Used only by Create, as in the other classes with a private parameterless constructor.
        /// </summary>
        private BelmeRixEvtCurrentConnectionParametersNotification()
            : base("EVT_CURRENT_CONNECTION_PARAMETERS_NOTIFICATION", "GAP")
        {
        }

        public BelmeRixWord ConnectionHandle { get { return m_connectionHandle; } }
        public BelmeRixByte HciStatus { get { return m_hciStatus; } }
        public BelmeRixWord ConnectionInterval { get { return m_connectionInterval; } }
        public BelmeRixWord ConnectionLatency { get { return m_connectionLatency; } }
        public BelmeRixWord SupervisionTimeout { get { return m_supervisionTimeout; } }

        /// <summary>
        /// Reads the connection handle, HCI status, interval, latency and supervision timeout in
        /// that order. The status is a single BelmeRixByte between word fields, so moving it shifts
        /// every later field.
        /// </summary>
        public static bool Create(
            byte[] data,
            ref int index,
            out BelmeRixEvtCurrentConnectionParametersNotification obj)
        {
            bool success = false;
            obj = null;

            try
            {
                // Fields are read straight into the private members of this new object, and the
                // object is handed out only if all five succeed.
                obj = new BelmeRixEvtCurrentConnectionParametersNotification();

                success = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!success) return success;

                success = BelmeRixByte.Create(data, ref index, out obj.m_hciStatus);
                if (!success) return success;

                success = BelmeRixWord.Create(data, ref index, out obj.m_connectionInterval);
                if (!success) return success;

                success = BelmeRixWord.Create(data, ref index, out obj.m_connectionLatency);
                if (!success) return success;

                success = BelmeRixWord.Create(data, ref index, out obj.m_supervisionTimeout);
                if (!success) return success;

                // Reached only after the supervision timeout, the last field, is read, so obj is
                // complete here.
                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (!success)
                {
                    obj = null;
                }
            }

            return success;
        }

        // The function gets the data bytes for this object that are to be sent to the
        // dongle procol layer. It skips the Sync, Length, Protocol, Status Code, Parameter Length, and CheckSum.
        public override void GetBytes(out byte[] bytes)
        {
            int idx = 0;
            bytes = new byte[0];

            byte[] val = null;
            // Same order as Create, with the HCI status byte second, between the handle word and
            // the interval word.
            m_connectionHandle.GetBytes(out val); ArrayResizeAndCopy(val, 0, ref bytes, ref idx, val.Length);
            m_hciStatus.GetBytes(out val); ArrayResizeAndCopy(val, 0, ref bytes, ref idx, val.Length);
            m_connectionInterval.GetBytes(out val); ArrayResizeAndCopy(val, 0, ref bytes, ref idx, val.Length);
            m_connectionLatency.GetBytes(out val); ArrayResizeAndCopy(val, 0, ref bytes, ref idx, val.Length);
            m_supervisionTimeout.GetBytes(out val); ArrayResizeAndCopy(val, 0, ref bytes, ref idx, val.Length);
        }
    }


    /// <summary>
    /// "068B" parses to 0x068B, which is 1675.
    /// </summary>
    [BelmeRixDongleCmd("068B")]
    public class BelmeRixEvtGenerateBdAddrRsp : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_commandOpCode;
        private BelmeRixBdAddr m_generatedBdAddr;

        public BelmeRixEvtGenerateBdAddrRsp(BelmeRixWord commandOpCode, BelmeRixBdAddr generatedBdAddr)
            : base("EVT_GENERATE_BD_ADDR_RESPONSE", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_generatedBdAddr = generatedBdAddr;
        }

        /// <summary>
        /// This parameterless constructor is public, so outside code can make an instance with both
        /// fields unset, not only Create.
        /// </summary>
        public BelmeRixEvtGenerateBdAddrRsp()
            : base("EVT_GENERATE_BD_ADDR_RESPONSE", "GAP")
        {
        }

        public BelmeRixWord CommandOpCode { get { return m_commandOpCode; } }
        public BelmeRixBdAddr GeneratedBdAddr { get { return m_generatedBdAddr; } }

        /// <summary>
        /// Reads the command opcode word and then the generated address. BelmeRixBdAddr.Create decides
        /// how many bytes the address takes, not this method.
        /// </summary>
        public static bool Create(
            byte[] data,
            ref int index,
            out BelmeRixEvtGenerateBdAddrRsp obj)
        {
            bool success = false;
            obj = null;

            try
            {
                obj = new BelmeRixEvtGenerateBdAddrRsp();

                success = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!success) return success;

                // The address starts wherever the opcode word left index.
                success = BelmeRixBdAddr.Create(data, ref index, out obj.m_generatedBdAddr);
                if (!success) return success;

                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (!success)
                {
                    obj = null;
                }
            }

            return success;
        }

        // The function gets the data bytes for this object that are to be sent to the
        // dongle procol layer. It skips the Sync, Length, Protocol, Status Code, Parameter Length, and CheckSum.
        public override void GetBytes(out byte[] bytes)
        {
            int idx = 0;
            bytes = new byte[0];

            byte[] val = null;
            m_commandOpCode.GetBytes(out val); ArrayResizeAndCopy(val, 0, ref bytes, ref idx, val.Length);
            // Writes the opcode first and then the address, matching the order Create reads them.
            m_generatedBdAddr.GetBytes(out val); ArrayResizeAndCopy(val, 0, ref bytes, ref idx, val.Length);
        }
    }


    /// <summary>
    /// "068C" parses to 0x068C, which is 1676.
    /// </summary>
    [BelmeRixDongleCmd("068C")]
    public class BelmeRixEvtGenerateKeysRsp : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_commandOpCode;
        private BelmeRixData<byte> m_ltk;
        private BelmeRixData<byte> m_mId;
        private BelmeRixData<byte> m_irk;
        private BelmeRixBdAddr m_idAddr;
        /// <summary>
        /// The last field read; it comes after the identity address.
        /// </summary>
        private BelmeRixData<byte> m_csrk;

        public BelmeRixEvtGenerateKeysRsp(
            BelmeRixWord commandOpCode,
            BelmeRixData<byte> ltk,
            BelmeRixData<byte> mId,
            BelmeRixData<byte> irk,
            BelmeRixBdAddr idAddr,
            BelmeRixData<byte> csrk)
            : base("EVT_GENERATE_KEYS_RESPONSE", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_ltk = ltk;
            m_mId = mId;
            m_irk = irk;
            m_idAddr = idAddr;
            m_csrk = csrk;
        }

        private BelmeRixEvtGenerateKeysRsp()
            : base("EVT_GENERATE_KEYS_RESPONSE", "GAP")
        {
        }

        public BelmeRixWord CommandOpCode { get { return m_commandOpCode; } }
        public BelmeRixData<byte> Ltk { get { return m_ltk; } }
        public BelmeRixData<byte> MId { get { return m_mId; } }
        public BelmeRixData<byte> Irk { get { return m_irk; } }
        public BelmeRixBdAddr IdAddr { get { return m_idAddr; } }
        public BelmeRixData<byte> Csrk { get { return m_csrk; } }

        /// <summary>
        /// Each key field is read by BelmeRixData&lt;byte&gt;.Create, so that reader decides how many
        /// bytes each key takes in data. The identity address sits between irk and csrk and must
        /// keep that place.
        /// </summary>
        public static bool Create(
            byte[] data,
            ref int index,
            out BelmeRixEvtGenerateKeysRsp obj)
        {
            bool success = false;
            obj = null;

            try
            {
                // Built with the private constructor, so only this method gives out instances that
                // have no values passed in.
                obj = new BelmeRixEvtGenerateKeysRsp();

                // The opcode word comes first, before any key.
                success = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!success) return success;

                // Key fields come one after another from the same index; each starts where the
                // previous one's reader left off.
                success = BelmeRixData<byte>.Create(data, ref index, out obj.m_ltk);
                if (!success) return success;

                success = BelmeRixData<byte>.Create(data, ref index, out obj.m_mId);
                if (!success) return success;

                success = BelmeRixData<byte>.Create(data, ref index, out obj.m_irk);
                if (!success) return success;

                success = BelmeRixBdAddr.Create(data, ref index, out obj.m_idAddr);
                if (!success) return success;

                success = BelmeRixData<byte>.Create(data, ref index, out obj.m_csrk);
                if (!success) return success;

                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (!success)
                {
                    obj = null;
                }
            }

            return success;
        }

        // The function gets the data bytes for this object that are to be sent to the
        // dongle procol layer. It skips the Sync, Length, Protocol, Status Code, Parameter Length, and CheckSum.
        public override void GetBytes(out byte[] bytes)
        {
            int idx = 0;
            bytes = new byte[0];

            byte[] val = null;
            // Writes the six fields in Create's order. Each key adds as many bytes as its own
            // GetBytes returns.
            m_commandOpCode.GetBytes(out val); ArrayResizeAndCopy(val, 0, ref bytes, ref idx, val.Length);
            m_ltk.GetBytes(out val); ArrayResizeAndCopy(val, 0, ref bytes, ref idx, val.Length);
            m_mId.GetBytes(out val); ArrayResizeAndCopy(val, 0, ref bytes, ref idx, val.Length);
            m_irk.GetBytes(out val); ArrayResizeAndCopy(val, 0, ref bytes, ref idx, val.Length);
            m_idAddr.GetBytes(out val); ArrayResizeAndCopy(val, 0, ref bytes, ref idx, val.Length);
            m_csrk.GetBytes(out val); ArrayResizeAndCopy(val, 0, ref bytes, ref idx, val.Length);
        }
    }


    /// <summary>
    /// "0696" parses to 0x0696, which is 1686.
    /// </summary>
    [BelmeRixDongleCmd("0696")]
    public class BelmeRixEvtUpdateConnectionParametersNotification : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_connectionHandle;
        /// <summary>
        /// Minimum and maximum interval are stored as read; this class does not compare them.
        /// </summary>
        private BelmeRixWord m_connectionIntervalMin;
        private BelmeRixWord m_connectionIntervalMax;
        private BelmeRixWord m_connectionLatency;
        private BelmeRixWord m_supervisionTimeout;

        public BelmeRixEvtUpdateConnectionParametersNotification(
            BelmeRixWord connectionHandle,
            BelmeRixWord connectionIntervalMin,
            BelmeRixWord connectionIntervalMax,
            BelmeRixWord connectionLatency,
            BelmeRixWord supervisionTimeout)
            : base("EVT_UPDATE_CONNECTION_PARAMETERS_NOTIFICATION", "GAP")
        {
            m_connectionHandle = connectionHandle;
            m_connectionIntervalMin = connectionIntervalMin;
            m_connectionIntervalMax = connectionIntervalMax;
            m_connectionLatency = connectionLatency;
            m_supervisionTimeout = supervisionTimeout;
        }

        private BelmeRixEvtUpdateConnectionParametersNotification()
            : base("EVT_UPDATE_CONNECTION_PARAMETERS_NOTIFICATION", "GAP")
        {
        }

        public BelmeRixWord ConnectionHandle { get { return m_connectionHandle; } }
        public BelmeRixWord ConnectionIntervalMin { get { return m_connectionIntervalMin; } }
        public BelmeRixWord ConnectionIntervalMax { get { return m_connectionIntervalMax; } }
        public BelmeRixWord ConnectionLatency { get { return m_connectionLatency; } }
        public BelmeRixWord SupervisionTimeout { get { return m_supervisionTimeout; } }

        /// <summary>
        /// Reads five words in a row: handle, minimum interval, maximum interval, latency and
        /// timeout. They share one type, so two swapped reads would still parse and only put values
        /// in the wrong properties.
        /// </summary>
        public static bool Create(
            byte[] data,
            ref int index,
            out BelmeRixEvtUpdateConnectionParametersNotification obj)
        {
            bool success = false;
            obj = null;

            try
            {
                // Starts empty and is filled one word at a time; a failure at any word leaves the
                // caller with null.
                obj = new BelmeRixEvtUpdateConnectionParametersNotification();

                success = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!success) return success;

                success = BelmeRixWord.Create(data, ref index, out obj.m_connectionIntervalMin);
                if (!success) return success;

                success = BelmeRixWord.Create(data, ref index, out obj.m_connectionIntervalMax);
                if (!success) return success;

                success = BelmeRixWord.Create(data, ref index, out obj.m_connectionLatency);
                if (!success) return success;

                success = BelmeRixWord.Create(data, ref index, out obj.m_supervisionTimeout);
                if (!success) return success;

                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (!success)
                {
                    obj = null;
                }
            }

            return success;
        }

        // The function gets the data bytes for this object that are to be sent to the
        // dongle procol layer. It skips the Sync, Length, Protocol, Status Code, Parameter Length, and CheckSum.
        public override void GetBytes(out byte[] bytes)
        {
            int idx = 0;
            bytes = new byte[0];

            byte[] val = null;
            // Same five-word order as Create.
            m_connectionHandle.GetBytes(out val); ArrayResizeAndCopy(val, 0, ref bytes, ref idx, val.Length);
            m_connectionIntervalMin.GetBytes(out val); ArrayResizeAndCopy(val, 0, ref bytes, ref idx, val.Length);
            m_connectionIntervalMax.GetBytes(out val); ArrayResizeAndCopy(val, 0, ref bytes, ref idx, val.Length);
            m_connectionLatency.GetBytes(out val); ArrayResizeAndCopy(val, 0, ref bytes, ref idx, val.Length);
            m_supervisionTimeout.GetBytes(out val); ArrayResizeAndCopy(val, 0, ref bytes, ref idx, val.Length);
        }
    }


    /// <summary>
    /// The version range 1.0 to 1.0 makes IsActive false and GetLastActiveInProtocolVersion return
    /// 1.0. "0697" parses to 0x0697, which is 1687.
    /// </summary>
    [BelmeRixDongleCmd("0697", "1.0", "1.0")]
    public class BelmeRixEvtGetPeerDeviceSecurityKeysRsp_V1_0 : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// Same fields as BelmeRixEvtGenerateKeysRsp plus a connection handle right after the
        /// opcode.
        /// </summary>
        private BelmeRixWord m_commandOpCode;
        private BelmeRixWord m_connectionHandle;
        private BelmeRixData<byte> m_ltk;
        private BelmeRixData<byte> m_mId;
        private BelmeRixData<byte> m_irk;
        private BelmeRixBdAddr m_idAddr;
        private BelmeRixData<byte> m_csrk;

        public BelmeRixEvtGetPeerDeviceSecurityKeysRsp_V1_0(
            BelmeRixWord commandOpCode,
            BelmeRixWord connectionHandle,
            BelmeRixData<byte> ltk,
            BelmeRixData<byte> mId,
            BelmeRixData<byte> irk,
            BelmeRixBdAddr idAddr,
            BelmeRixData<byte> csrk)
            : base("EVT_GET_PEER_DEVICE_SECURITY_KEYS_RESPONSE", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_connectionHandle = connectionHandle;
            m_ltk = ltk;
            m_mId = mId;
            m_irk = irk;
            m_idAddr = idAddr;
            m_csrk = csrk;
        }

        /// <summary>
        /// Public, so this message can also be built without values from outside Create.
        /// </summary>
        public BelmeRixEvtGetPeerDeviceSecurityKeysRsp_V1_0()
            : base("EVT_GET_PEER_DEVICE_SECURITY_KEYS_RESPONSE", "GAP")
        {
        }

        public BelmeRixWord CommandOpCode { get { return m_commandOpCode; } }
        public BelmeRixWord ConnectionHandle { get { return m_connectionHandle; } }
        public BelmeRixData<byte> Ltk { get { return m_ltk; } }
        public BelmeRixData<byte> MId { get { return m_mId; } }
        public BelmeRixData<byte> Irk { get { return m_irk; } }
        public BelmeRixBdAddr IdAddr { get { return m_idAddr; } }
        public BelmeRixData<byte> Csrk { get { return m_csrk; } }

        public static bool Create(
            byte[] data,
            ref int index,
            out BelmeRixEvtGetPeerDeviceSecurityKeysRsp_V1_0 obj)
        {
            bool success = false;
            obj = null;

            try
            {
                obj = new BelmeRixEvtGetPeerDeviceSecurityKeysRsp_V1_0();

                success = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!success) return success;

                // The connection handle sits between the opcode and the keys, so every key and the
                // address start one word later than in BelmeRixEvtGenerateKeysRsp.
                success = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!success) return success;

                success = BelmeRixData<byte>.Create(data, ref index, out obj.m_ltk);
                if (!success) return success;

                success = BelmeRixData<byte>.Create(data, ref index, out obj.m_mId);
                if (!success) return success;

                success = BelmeRixData<byte>.Create(data, ref index, out obj.m_irk);
                if (!success) return success;

                success = BelmeRixBdAddr.Create(data, ref index, out obj.m_idAddr);
                if (!success) return success;

                // The final read; csrk ends this message's payload.
                success = BelmeRixData<byte>.Create(data, ref index, out obj.m_csrk);
                if (!success) return success;

                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (!success)
                {
                    obj = null;
                }
            }

            return success;
        }

        // The function gets the data bytes for this object that are to be sent to the
        // dongle procol layer. It skips the Sync, Length, Protocol, Status Code, Parameter Length, and CheckSum.
        public override void GetBytes(out byte[] bytes)
        {
            int idx = 0;
            bytes = new byte[0];

            byte[] val = null;
            // Writes in Create's order, with the connection handle second.
            m_commandOpCode.GetBytes(out val); ArrayResizeAndCopy(val, 0, ref bytes, ref idx, val.Length);
            m_connectionHandle.GetBytes(out val); ArrayResizeAndCopy(val, 0, ref bytes, ref idx, val.Length);
            m_ltk.GetBytes(out val); ArrayResizeAndCopy(val, 0, ref bytes, ref idx, val.Length);
            m_mId.GetBytes(out val); ArrayResizeAndCopy(val, 0, ref bytes, ref idx, val.Length);
            m_irk.GetBytes(out val); ArrayResizeAndCopy(val, 0, ref bytes, ref idx, val.Length);
            m_idAddr.GetBytes(out val); ArrayResizeAndCopy(val, 0, ref bytes, ref idx, val.Length);
            m_csrk.GetBytes(out val); ArrayResizeAndCopy(val, 0, ref bytes, ref idx, val.Length);
        }
    }


    /// <summary>
    /// "06FF" parses to 0x06FF, which is 1791. GetBytes is not overridden here, so encoding comes
    /// from BelmeRixProtocolCmdBase.
    /// </summary>
    [BelmeRixDongleCmd("06FF")]
    public class BelmeRixEvtInternalScanStopInProgressNotification : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// Has no fields, so this constructor only passes the message name and group to the base
        /// class.
        /// </summary>
        public BelmeRixEvtInternalScanStopInProgressNotification()
            : base("EVT_INTERNAL_SCAN_STOP_IN_PROGRESS_NOTIFICAITON", "GAP")
        {
        }

        /// <summary>
        /// Reads no bytes, so index comes back unchanged and data is never looked at. The only way
        /// to get false is an exception in the constructor.
        /// </summary>
        public static bool Create(
            byte[] data,
            ref int index,
            out BelmeRixEvtInternalScanStopInProgressNotification obj)
        {
            bool success = false;
            obj = null;

            try
            {
                obj = new BelmeRixEvtInternalScanStopInProgressNotification();

                // Success needs no field reads here, unlike the other Create methods.
                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (!success)
                {
                    obj = null;
                }
            }

            // Returns true in the normal case, with obj set to a new instance.
            return success;
        }
    }
}
