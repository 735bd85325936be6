/*
 * Serves a dongle channel over one serial port that is opened with the given settings, written
 * with request packets and read into events. AcquireChannel applies the settings and opens the
 * port, SendData writes the bytes of a request packet, and each serial receive event drains the
 * waiting bytes and raises OnDataReceived. One lock guards opening, closing, reading and the
 * subscriber list. Dispose marks the channel disposed, drops all subscribers and closes the port.
 */
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using System;
using System.IO.Ports;
using System.Text;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixSerialDongleChannelImpl : IBelmeRixDongleChannelImpl, IDisposable
    {
        private const int WRITE_TIMEOUT = 2000;
        /// <summary>
        /// Asks the port to raise its receive event once at least one byte is waiting.
        /// </summary>
        private const int RECEIVE_BYTES_THRESHOLD = 1;

        /// <summary>
        /// Created once in the constructor and reused across every acquire and release.
        /// </summary>
        private CySerialPort m_port = null;
        private readonly string m_portPath;
        private readonly IBelmeRixDongleChannelSettings m_settings;
        /// <summary>
        /// Backing event; subscriptions go through the OnDataReceived accessors, which take m_lock.
        /// </summary>
        private event EventHandler<BelmeRixDongleChannelDataReceivedEventArgs> m_dataReceived;
        /// <summary>
        /// Set once by Dispose; SendData then fails and received data is no longer raised.
        /// </summary>
        private bool m_disposed = false;
        private readonly object m_lock = new object();

        /// <summary>
        /// Does not open the port; the settings object is read only when AcquireChannel runs, so
        /// changes made to it before then still apply.
        /// </summary>
        public BelmeRixSerialDongleChannelImpl(string portPath, IBelmeRixDongleChannelSettings settings)
        {
            m_portPath = portPath;
            m_settings = settings;
            m_port = new CySerialPort();
        }

        public string Name
        {
            get
            {
                return m_portPath;
            }
        }

        public bool IsAcquired
        {
            get
            {
                bool result = false;

                lock (m_lock)
                    result = (m_port != null) && (m_port.IsOpen);

                return result;
            }
        }

        /// <summary>
        /// Each call attaches Port_DataReceived again and UnAcquireChannel detaches it once, so
        /// acquire and release calls go in pairs. A failure to open, such as a missing or busy
        /// port, comes back as a CyErr wrapping the exception instead of being thrown.
        /// </summary>
        public CyErr AcquireChannel()
        {
            CyErr result = CyErr.OK;
            try
            {
                lock (m_lock)
                {
                    ApplyChannelSettings();
                    m_port.Open();
                }
            }
            catch (Exception e)
            {
                result = new CyErr(e);
            }
            return result;
        }

        /// <summary>
        /// Acts only while the port is open; the handler is removed before closing so no read event
        /// runs on a closed port. The port object stays, so the channel can be acquired again.
        /// </summary>
        public CyErr UnAcquireChannel()
        {
            CyErr result = CyErr.OK;
            try
            {
                lock (m_lock)
                {
                    if (IsAcquired)
                    {
                        m_port.DataReceived -= Port_DataReceived;
                        m_port.Close();
                    }
                }
            }
            catch (Exception e)
            {
                result = new CyErr(e);
            }
            return result;
        }

        /// <summary>
        /// Throws nothing: a disposed channel or a write failure is returned as a CyErr. A packet
        /// that is not a BelmeRixDongleRequestPacket sends nothing and still returns OK.
        /// </summary>
        public CyErr SendData(BelmeRixDonglePacket packet)
        {
            CyErr result = CyErr.OK;
            try
            {
                CheckDisposed();
                BelmeRixDongleRequestPacket pktObject = packet as BelmeRixDongleRequestPacket;
                if (pktObject != null)
                {
                    Byte[] data;
                    pktObject.GetBytes(out data);

                    m_port.Write(data, 0, data.Length);
                    result = CyErr.OK;
                }
            }
            catch (Exception e)
            {
                result = new CyErr(e);
            }
            return result;
        }

        #region Events
        public event EventHandler<BelmeRixDongleChannelDataReceivedEventArgs> OnDataReceived
        {
            add
            {
                lock (m_lock)
                    m_dataReceived += value;
            }
            remove
            {
                lock (m_lock)
                    m_dataReceived -= value;
            }
        }
        #endregion

        private void CheckDisposed()
        {
            if (m_disposed)
                throw new ObjectDisposedException(this.GetType().FullName);
        }

        /// <summary>
        /// Reads all bytes waiting at that moment, so one event may carry part of a packet or
        /// several packets; joining them is left to the subscriber.
        /// </summary>
        private void Port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Character data and end-of-file events are read. Other serial event types are ignored.
            if (e.EventType == SerialData.Chars || e.EventType == SerialData.Eof)
            {
                Byte[] bytesRead = null;
                lock (m_lock)
                {
                    if (m_port != null)
                    {
                        int bytesToRead = m_port.BytesToRead;
                        // BytesToRead can be 0 when an earlier event has already drained the
                        // buffer; no event is raised then.
                        if (bytesToRead > 0)
                        {
                            bytesRead = new Byte[bytesToRead];
                            m_port.Read(bytesRead, 0, bytesToRead);
                        }
                    }
                }

                if (bytesRead != null)
                {
                    // A local copy keeps a subscriber that unsubscribes after the check from
                    // causing a null call; the event is raised outside the lock.
                    var localEvent = m_dataReceived;
                    if (!m_disposed && localEvent != null)
                        localEvent(this, new BelmeRixDongleChannelDataReceivedEventArgs(null, bytesRead));
                }
            }
        }

        /// <summary>
        /// Called under m_lock from AcquireChannel before Open. The data bits value is the numeric
        /// value of the settings enum member.
        /// </summary>
        private void ApplyChannelSettings()
        {
            m_port.PortName = m_portPath;
            m_port.Parity = m_settings.SelectedParity;
            m_port.Handshake = m_settings.SelectedHandshake;
            m_port.StopBits = m_settings.SelectedStopBits;
            m_port.DataBits = (int)m_settings.SelectedDataBits;
            m_port.ReceivedBytesThreshold = RECEIVE_BYTES_THRESHOLD;
            m_port.DataReceived += Port_DataReceived;
            m_port.BaudRate = m_settings.SelectedBaudRate;
            m_port.WriteTimeout = WRITE_TIMEOUT;
        }

        /// <summary>
        /// Formats each byte as two uppercase hex digits followed by the separator, then trims the
        /// trailing separator; for example { 0x0A, 0xFF } with ' ' gives "0A FF", and a '\0'
        /// separator gives "0AFF". Empty data gives an empty string.
        /// </summary>
        private static string GetRawDataBytesAsString(Byte[] data, char splitChar)
        {
            string result = string.Empty;

            StringBuilder builder = new StringBuilder();
            string charStr = splitChar.Equals('\0') ? string.Empty : splitChar.ToString();

            foreach (var val in data)
                builder.Append(String.Format("{0:X2}{1}", val, charStr));

            result = builder.ToString().TrimEnd(splitChar);

            return result;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases only on an explicit Dispose; the finalizer path does nothing. The flag is set
        /// first, so a receive event already running does not raise to subscribers, then the
        /// subscribers are cleared and the port is closed.
        /// </summary>
        protected virtual void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                lock (m_lock)
                    m_disposed = true;
                m_dataReceived = null;

                UnAcquireChannel();
            }
        }

        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~BelmeRixSerialDongleChannelImpl()
        {
            Dispose(false);
        }
    }
}
