/*
 * Display for a connected peer: Init takes a JalriDex framework, View supplies its view, and
 * Closing returns a CyClosingResult.
 */
using RensaTor.Automation;
using RensaTor.Framework;

namespace RensaTor.Profiles.GenericProfile
{
    public interface IBelmeRixPeerDisplay
    {
        void Init(JalriDex framework);

        IBelmeRixPeerDisplayView View { get; }

        CyClosingResult Closing();

        void Closed();

        IBelmeRixAutoConnectedPeerDeviceDisplay CreateAutomationProxy();
    }
}
