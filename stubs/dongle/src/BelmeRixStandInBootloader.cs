// Stands in for the bootloader of a peripheral that the firmware update talks to over its
// bootloader characteristic: it collects the written bytes into frames
// (01 | cmd | length | data | checksum | 04, see stubs/galnozautils/PROTOCOL.md), carries out ENTER,
// PROGRAM, VERIFY, ERASE, EXIT and DATA on its rows, and answers each frame with one frame, which
// the peripheral sends as a notification.
using System;
using System.Collections.Generic;

namespace RensaTor.Stubs.Dongle
{
    /// <summary>
    /// The bootloader of a simulated peripheral.
    /// </summary>
    public class BelmeRixStandInBootloader
    {
        private const byte SOP = 0x01;
        private const byte EOP = 0x04;

        private const byte CMD_ENTER = 0x01;
        private const byte CMD_PROGRAM = 0x02;
        private const byte CMD_VERIFY = 0x03;
        private const byte CMD_ERASE = 0x04;
        private const byte CMD_EXIT = 0x05;
        private const byte CMD_DATA = 0x06;

        private const byte STATUS_SUCCESS = 0x00;
        private const byte STATUS_WRONG_KEY = 0x01;
        private const byte STATUS_VERIFY_FAILED = 0x02;
        private const byte STATUS_LENGTH = 0x03;
        private const byte STATUS_BAD_PACKET = 0x04;
        private const byte STATUS_UNKNOWN_COMMAND = 0x05;

        public const uint SILICON_ID = 0x0A1B2C3D;
        public const byte SILICON_REVISION = 0x01;

        private readonly List<byte> m_received = new List<byte>();
        private readonly List<byte> m_pending = new List<byte>();

        /// <summary>The rows programmed, keyed by address.</summary>
        public readonly Dictionary<uint, byte[]> Rows = new Dictionary<uint, byte[]>();

        /// <summary>The security key ENTER must carry, or null when every ENTER passes.</summary>
        public byte[] SecurityKey { get; set; }

        /// <summary>Whether the bootloader was entered and not yet left.</summary>
        public bool IsActive { get; private set; }

        /// <summary>
        /// Takes written bytes; returns the answer frame once a whole frame is in, else null.
        /// </summary>
        public byte[] HandlePacket(byte[] written)
        {
            m_received.AddRange(written);

            // Bytes before a start of packet cannot begin a frame.
            int start = m_received.IndexOf(SOP);
            if (start < 0)
            {
                m_received.Clear();
                return null;
            }
            m_received.RemoveRange(0, start);

            if (m_received.Count < 4)
            {
                return null;
            }

            int length = m_received[2] | (m_received[3] << 8);
            if (m_received.Count < 7 + length)
            {
                return null;
            }

            byte[] frame = m_received.GetRange(0, 7 + length).ToArray();
            m_received.RemoveRange(0, 7 + length);
            return Answer(frame, length);
        }

        private byte[] Answer(byte[] frame, int length)
        {
            ushort checksum = (ushort)(frame[4 + length] | (frame[5 + length] << 8));
            if (frame[6 + length] != EOP || checksum != Checksum(frame, 4 + length))
            {
                return Frame(STATUS_BAD_PACKET, new byte[0]);
            }

            byte command = frame[1];
            byte[] data = new byte[length];
            Array.Copy(frame, 4, data, 0, length);

            switch (command)
            {
                case CMD_ENTER:
                    if (SecurityKey != null && !Same(data, SecurityKey))
                    {
                        return Frame(STATUS_WRONG_KEY, new byte[0]);
                    }
                    IsActive = true;
                    m_pending.Clear();
                    byte[] id = BitConverter.GetBytes(SILICON_ID);
                    return Frame(STATUS_SUCCESS, new byte[] { id[0], id[1], id[2], id[3], SILICON_REVISION });

                case CMD_DATA:
                    m_pending.AddRange(data);
                    return Frame(STATUS_SUCCESS, new byte[0]);

                case CMD_PROGRAM:
                case CMD_VERIFY:
                    {
                        if (length < 4)
                        {
                            return Frame(STATUS_LENGTH, new byte[0]);
                        }
                        uint address = BitConverter.ToUInt32(data, 0);
                        var row = new List<byte>(m_pending);
                        m_pending.Clear();
                        for (int i = 4; i < data.Length; i++)
                        {
                            row.Add(data[i]);
                        }

                        if (command == CMD_PROGRAM)
                        {
                            Rows[address] = row.ToArray();
                            return Frame(STATUS_SUCCESS, new byte[0]);
                        }

                        byte[] stored;
                        bool same = Rows.TryGetValue(address, out stored) && Same(stored, row.ToArray());
                        return Frame(same ? STATUS_SUCCESS : STATUS_VERIFY_FAILED, new byte[0]);
                    }

                case CMD_ERASE:
                    if (length < 4)
                    {
                        return Frame(STATUS_LENGTH, new byte[0]);
                    }
                    Rows.Remove(BitConverter.ToUInt32(data, 0));
                    return Frame(STATUS_SUCCESS, new byte[0]);

                case CMD_EXIT:
                    IsActive = false;
                    m_pending.Clear();
                    return Frame(STATUS_SUCCESS, new byte[0]);

                default:
                    return Frame(STATUS_UNKNOWN_COMMAND, new byte[0]);
            }
        }

        private static byte[] Frame(byte status, byte[] data)
        {
            var frame = new List<byte> { SOP, status, (byte)data.Length, (byte)(data.Length >> 8) };
            frame.AddRange(data);
            ushort checksum = Checksum(frame.ToArray(), frame.Count);
            frame.Add((byte)checksum);
            frame.Add((byte)(checksum >> 8));
            frame.Add(EOP);
            return frame.ToArray();
        }

        /// <summary>Two's complement of the 16-bit sum of the first count bytes.</summary>
        private static ushort Checksum(byte[] bytes, int count)
        {
            ushort sum = 0;
            for (int i = 0; i < count; i++)
            {
                sum += bytes[i];
            }
            return (ushort)(1 + ~sum);
        }

        private static bool Same(byte[] a, byte[] b)
        {
            if (a.Length != b.Length)
            {
                return false;
            }
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
