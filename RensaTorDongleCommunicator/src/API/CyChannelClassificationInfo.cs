/*
 * Wraps a channel classification, given as a bit mask over 37 channels numbered 0 to 36, and keeps
 * it read-only after construction.
 */
using System;

namespace RensaTor.DongleCommunicator.API
{
    public class CyChannelClassificationInfo
    {
        /// <summary>
        /// Bit n stands for channel n, so members combine with |; for example CHANNEL_00 |
        /// CHANNEL_36 is 0x1000000001. The ulong base is needed because channels 32 to 36 use bits
        /// above the lowest 32.
        /// </summary>
        [FlagsAttribute]
        public enum Channels : ulong
        {
            NONE = 0x000000000,
            CHANNEL_00 = 0x000000001,
            CHANNEL_01 = 0x000000002,
            CHANNEL_02 = 0x000000004,
            CHANNEL_03 = 0x000000008,
            CHANNEL_04 = 0x000000010,
            CHANNEL_05 = 0x000000020, 
            CHANNEL_06 = 0x000000040, 
            CHANNEL_07 = 0x000000080, 
            CHANNEL_08 = 0x000000100, 
            CHANNEL_09 = 0x000000200, 
            CHANNEL_10 = 0x000000400, 
            CHANNEL_11 = 0x000000800, 
            CHANNEL_12 = 0x000001000, 
            CHANNEL_13 = 0x000002000, 
            CHANNEL_14 = 0x000004000, 
            CHANNEL_15 = 0x000008000,
            CHANNEL_16 = 0x000010000, 
            CHANNEL_17 = 0x000020000, 
            CHANNEL_18 = 0x000040000, 
            CHANNEL_19 = 0x000080000, 
            CHANNEL_20 = 0x000100000,
            CHANNEL_21 = 0x000200000, 
            CHANNEL_22 = 0x000400000, 
            CHANNEL_23 = 0x000800000, 
            CHANNEL_24 = 0x001000000, 
            CHANNEL_25 = 0x002000000,
            CHANNEL_26 = 0x004000000, 
            CHANNEL_27 = 0x008000000, 
            CHANNEL_28 = 0x010000000, 
            CHANNEL_29 = 0x020000000, 
            CHANNEL_30 = 0x040000000,
            CHANNEL_31 = 0x080000000, 
            CHANNEL_32 = 0x100000000, 
            CHANNEL_33 = 0x200000000, 
            CHANNEL_34 = 0x400000000, 
            CHANNEL_35 = 0x800000000,
            CHANNEL_36 = 0x1000000000, 
            /// <summary>
            /// ALL sets the 37 low bits, 0 through 36, which equals every channel member OR-ed
            /// together; NONE is the empty mask.
            /// </summary>
            ALL = 0x1fffffffff 

        }

        public Channels ChannelClassification { get; private set; }

        /// <summary>
        /// Any ulong mask is stored as is, including bits above 36 that match no member.
        /// </summary>
        public CyChannelClassificationInfo(Channels channelClassification)
        {
            ChannelClassification = channelClassification;
        }
    }
}
