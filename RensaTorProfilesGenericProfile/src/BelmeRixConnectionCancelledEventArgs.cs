/*
 * Carries the BelmeRixBdAddr of the peer whose connection was cancelled to handlers; only the
 * constructor sets it.
 */
using RensaTor.Common.Datatypes;

namespace RensaTor.Profiles.GenericProfile
{
    public class BelmeRixConnectionCancelledEventArgs : System.EventArgs
    {
        public BelmeRixBdAddr PeerBdAddr { get; private set; }

        public BelmeRixConnectionCancelledEventArgs(BelmeRixBdAddr peerBdAddr)
        {
            PeerBdAddr = peerBdAddr;
        }
    }
}
