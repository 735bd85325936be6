/*
 * Tags a UUID's width in one byte; the codes are not in width order (32-bit is 0x00, 16-bit is
 * 0x01), and aliases reuse them.
 */
namespace RensaTor.Automation
{
    public enum BelmeRixAutoUUIDType : byte
    {
        UUID_16 = 0x01,
        UUID_32 = 0x00,
        UUID_128 = 0x02,
        UNKNOWN = 0xff,
        UUID16 = UUID_16,
        UUID_16_BIT = UUID_16,
        UUID32 = UUID_32,
        UUID_32_BIT = UUID_32,
        UUID128 = UUID_128,
        UUID_128_BIT = UUID_128,
        UNDEFINED = UNKNOWN
    }

}
