/*
 * Parses and writes the EVT_DATA_LENGTH_CHANGED_NOTIFICATION event in the GAP category. Its
 * payload is five words in a fixed order: the connection handle, then maximum transmit octets and
 * time, then maximum receive octets and time. Create reads them into an instance from the private
 * constructor. GetBytes writes them back in the same order. All five fields are the same word
 * type, so a reordering in either method would still parse cleanly but swap values between fields.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// The data length of a connection changed.
    /// 
    /// Value : 0x0699
    /// </summary>
    [BelmeRixDongleCmd("0699")]
    public class BelmeRixEvtDataLengthChangedNotification : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// Identifies the connection whose data length changed. It is always the first word of the
        /// payload.
        /// </summary>
        private BelmeRixWord m_connectionHandle;
        /// <summary>
        /// The transmit pair comes before the receive pair, with octets before time in each pair.
        /// </summary>
        private BelmeRixWord m_connectionMaxTxOctets;
        private BelmeRixWord m_connectionMaxTxTime;
        private BelmeRixWord m_connectionMaxRxOctets;
        private BelmeRixWord m_connectionMaxRxTime;

        /// <summary>
        /// Stores all five words as given, with no check that octet and time values agree.
        /// </summary>
        public BelmeRixEvtDataLengthChangedNotification(BelmeRixWord connectionHandle, BelmeRixWord connectionMaxTxOctets, BelmeRixWord connectionMaxTxTime, BelmeRixWord connectionMaxRxOctets, BelmeRixWord connectionMaxRxTime)
            : base("EVT_DATA_LENGTH_CHANGED_NOTIFICATION", "GAP")
        {
            m_connectionHandle = connectionHandle;
            m_connectionMaxTxOctets = connectionMaxTxOctets;
            m_connectionMaxTxTime = connectionMaxTxTime;
            m_connectionMaxRxOctets = connectionMaxRxOctets;
            m_connectionMaxRxTime = connectionMaxRxTime;
        }

        /// <summary>
        /// Private, so that only Create can make an instance with unset fields.
        /// </summary>
        private BelmeRixEvtDataLengthChangedNotification()
            : base("EVT_DATA_LENGTH_CHANGED_NOTIFICATION", "GAP")
        {
        }

        public BelmeRixWord ConnectionHandle
        {
            get { return m_connectionHandle; }
        }

        public BelmeRixWord ConnectionMaxTxOctets
        {
            get { return m_connectionMaxTxOctets; }
        }

        public BelmeRixWord ConnectionMaxTxTime
        {
            get { return m_connectionMaxTxTime; }
        }

        public BelmeRixWord ConnectionMaxRxOctets
        {
            get { return m_connectionMaxRxOctets; }
        }

        public BelmeRixWord ConnectionMaxRxTime
        {
            get { return m_connectionMaxRxTime; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtDataLengthChangedNotification obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtDataLengthChangedNotification();
                // Each read moves index on, so the five words must be consumed in exactly this
                // order. A failure at any step returns through finally, which sets obj to null.
                // index is not rewound to where the event began.
                result = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_connectionMaxTxOctets);
                if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_connectionMaxTxTime);
                if (!result) return result;
                // The receive values start only after both transmit values have been read.
                result = BelmeRixWord.Create(data, ref index, out obj.m_connectionMaxRxOctets);
                if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_connectionMaxRxTime);
                if (!result) return result;
                result = true;
            }
            catch (Exception)
            {
                // An exception from any of the five reads becomes a false result instead of
                // reaching the caller.
                result = false;
            }
            finally
            {
                // Runs on every exit, including each early return above, so a false result always
                // leaves obj null.
                if (!result)
                {
                    obj = null;
                }
            }
            return result;
        }

        /// <summary>
        /// Starts from an empty array and appends the handle, transmit octets, transmit time,
        /// receive octets and receive time in Create's order. index, passed by ref, carries the
        /// write position from one copy to the next.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];
            byte[] temp = null;
            m_connectionHandle.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_connectionMaxTxOctets.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_connectionMaxTxTime.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_connectionMaxRxOctets.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_connectionMaxRxTime.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
