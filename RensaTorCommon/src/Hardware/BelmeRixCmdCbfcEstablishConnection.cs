/*
 * Holds the six BelmeRixWord fields of a CBFC connection request for the dongle's L2CAP command
 * group, and converts them both ways. Create parses them from a byte buffer into a new instance,
 * and GetBytes writes them back out. Both methods walk the fields in one fixed order: connection
 * handle, remote PSM, local PSM, MTU, MPS, credit. That order alone defines the byte layout, so
 * changing it in one method but not the other breaks the round trip. Once built, an instance
 * exposes its fields only through getters.
 */
namespace RensaTor.Common.Hardware
{
    using System;
    using System.Text;
    using RensaTor.Common.Datatypes;

    /// <summary>
    /// The timeout attribute's second argument here is 32 * 1000. That is larger than the 5 * 1000
    /// given to the other timed CBFC commands alongside it.
    /// </summary>
    [BelmeRixDongleCmd(BelmeRixDongleCommandId.L2CAPModuleCmds.CMD_CBFC_SEND_CONNECTION_REQUEST)]
    [BelmeRixDongleCmdRequestTimeout(true, 32 * 1000)]
    public class BelmeRixCmdCbfcEstablishConnection : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_connectionHandle;
        
        private BelmeRixWord m_remotePSM;
        
        private BelmeRixWord m_localPSM;
        
        private BelmeRixWord m_mTU;
        
        private BelmeRixWord m_mPS;

        private BelmeRixWord m_credit;

        /// <summary>
        /// Only Create uses this constructor, and it fills every field through out arguments. Until
        /// parsing succeeds, the fields stay null.
        /// </summary>
        private BelmeRixCmdCbfcEstablishConnection()
            : base(Enum.GetName(typeof(BelmeRixDongleCommandId.L2CAPModuleCmds), BelmeRixDongleCommandId.L2CAPModuleCmds.CMD_CBFC_SEND_CONNECTION_REQUEST), Enum.GetName(typeof(BelmeRixDongleCommandId.Group), BelmeRixDongleCommandId.Group.L2CAP))
        {
        }

        /// <summary>
        /// Stores the given words as they are, with no checks. Every argument must be non-null,
        /// because GetBytes calls GetBytes on each field.
        /// </summary>
        public BelmeRixCmdCbfcEstablishConnection(BelmeRixWord connectionHandle, BelmeRixWord remotePSM, BelmeRixWord localPSM, BelmeRixWord mTU, BelmeRixWord mPS, BelmeRixWord credit)
            : base(Enum.GetName(typeof(BelmeRixDongleCommandId.L2CAPModuleCmds), BelmeRixDongleCommandId.L2CAPModuleCmds.CMD_CBFC_SEND_CONNECTION_REQUEST), Enum.GetName(typeof(BelmeRixDongleCommandId.Group), BelmeRixDongleCommandId.Group.L2CAP))
        {
            this.m_connectionHandle = connectionHandle;
            this.m_remotePSM = remotePSM;
            this.m_localPSM = localPSM;
            this.m_mTU = mTU;
            this.m_mPS = mPS;
            this.m_credit = credit;
        }

        public BelmeRixWord ConnectionHandle
        {
            get
            {
                return this.m_connectionHandle;
            }
        }

        public BelmeRixWord RemotePSM
        {
            get
            {
                return this.m_remotePSM;
            }
        }

        public BelmeRixWord LocalPSM
        {
            get
            {
                return this.m_localPSM;
            }
        }

        public BelmeRixWord MTU
        {
            get
            {
                return this.m_mTU;
            }
        }

        public BelmeRixWord MPS
        {
            get
            {
                return this.m_mPS;
            }
        }

        public BelmeRixWord Credit
        {
            get
            {
                return this.m_credit;
            }
        }

        /// <summary>
        /// Returns false with obj null if any field cannot be read or anything throws. The early
        /// returns inside try still pass through finally, which nulls obj on those paths, so a
        /// caller never receives a half-filled command. This method does not restore index after a
        /// failure.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdCbfcEstablishConnection obj)
        {
            bool status = false;
            obj = null;

            try
            {
                obj = new BelmeRixCmdCbfcEstablishConnection();

                // This is the first of six reads that all share the same ref index. Each field's
                // position therefore depends on how many bytes every earlier read consumed.
                status = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!status)
                {
                    return status;
                }

                status = BelmeRixWord.Create(data, ref index, out obj.m_remotePSM);
                if (!status)
                {
                    return status;
                }

                status = BelmeRixWord.Create(data, ref index, out obj.m_localPSM);
                if (!status)
                {
                    return status;
                }

                status = BelmeRixWord.Create(data, ref index, out obj.m_mTU);
                if (!status)
                {
                    return status;
                }

                status = BelmeRixWord.Create(data, ref index, out obj.m_mPS);
                if (!status)
                {
                    return status;
                }

                status = BelmeRixWord.Create(data, ref index, out obj.m_credit);
                if (!status)
                {
                    return status;
                }

                // Reached only when all six reads succeeded, since any failure returned early
                // above.
                status = true;
            }
            catch (Exception)
            {
                status = false;
            }
            finally
            {
                if (!status)
                {
                    obj = null;
                }
            }

            return status;
        }

        /// <summary>
        /// Builds the payload by appending each field's bytes after the previous ones, starting
        /// from an empty array. bytes and index are both passed by reference, so the helper can
        /// grow the array and move the write position. The field order must match Create.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[] { };
            byte[] byteArray = null;

            this.m_connectionHandle.GetBytes(out byteArray);
            ArrayResizeAndCopy(byteArray, 0, ref bytes, ref index, byteArray.Length);

            this.m_remotePSM.GetBytes(out byteArray);
            ArrayResizeAndCopy(byteArray, 0, ref bytes, ref index, byteArray.Length);

            this.m_localPSM.GetBytes(out byteArray);
            ArrayResizeAndCopy(byteArray, 0, ref bytes, ref index, byteArray.Length);

            this.m_mTU.GetBytes(out byteArray);
            ArrayResizeAndCopy(byteArray, 0, ref bytes, ref index, byteArray.Length);

            this.m_mPS.GetBytes(out byteArray);
            ArrayResizeAndCopy(byteArray, 0, ref bytes, ref index, byteArray.Length);

            this.m_credit.GetBytes(out byteArray);
            ArrayResizeAndCopy(byteArray, 0, ref bytes, ref index, byteArray.Length);
        }
    }
}
