/*
 * Exposes suggested and supported maximum TX octet and time values, plus supported RX ones, as
 * read-only ushorts.
 */
namespace RensaTor.Automation
{
    public interface IBelmeRixAutoDleSettings
    {
        ushort SuggestedMaxTxOctet { get; }
        ushort SuggestedMaxTxTime { get; }
        ushort SupportedMaxTxOctet { get; }
        ushort SupportedMaxTxTime { get; }
        ushort SupportedMaxRxOctet { get; }
        ushort SupportedMaxRxTime { get; }
    }
}
