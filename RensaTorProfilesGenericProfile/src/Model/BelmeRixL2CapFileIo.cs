namespace RensaTor.Profiles.GenericProfile.Model
{
    using RensaTor.Common.Base;
    using RensaTor.Common.Datatypes;
    using RensaTor.Common.Hardware;
    using System;
    using System.IO;

    /// <summary>
    /// A file operation on an L2CAP channel: send a file's bytes to the peer, or save the bytes
    /// received so far to a file.
    /// </summary>
    public class BelmeRixL2CapFileIoInfo
    {
        public enum IoType
        {
            SEND_FILE,
            SAVE_TO_FILE
        }

        public ushort ChannelId { get; private set; }

        public string FilePath { get; private set; }

        public IoType Type { get; private set; }

        public BelmeRixL2CapFileIoInfo(ushort channelId, string filePath, IoType type)
        {
            ChannelId = channelId;
            FilePath = filePath;
            Type = type;
        }
    }

    /// <summary>
    /// Carries out L2CAP file operations on a channel.
    /// </summary>
    public static class BelmeRixL2CapFileIo
    {
        /// <summary>
        /// Sending queues the whole file on the channel; its progress and end arrive as the
        /// channel's data transmission events. Saving writes the channel's received bytes.
        /// </summary>
        public static CyErr Perform(BelmeRixL2CapChannel channel, ushort connectionHandle, BelmeRixL2CapFileIoInfo info)
        {
            try
            {
                if (info.Type == BelmeRixL2CapFileIoInfo.IoType.SEND_FILE)
                {
                    byte[] data = File.ReadAllBytes(info.FilePath);
                    channel.TransmitDataToPeerDevice(new BelmeRixCmdCbfcSendData(new BelmeRixWord(connectionHandle),
                        new BelmeRixWord(channel.ChannelInfo.ChannelID), new BelmeRixData<ushort>(data)), false);
                }
                else
                {
                    File.WriteAllBytes(info.FilePath, channel.ReceivedData);
                }
            }
            catch (Exception e)
            {
                return new CyErr(e);
            }
            return CyErr.OK;
        }
    }
}
