/*
 * Read-only parameters of one L2CAP channel: its ChannelID and local PSM, plus the MTU, MPS and
 * initial credit for the local side and, separately, for the remote side.
 */
namespace RensaTor.DongleCommunicator.API
{
    public interface ICyL2CapChannel
    {
        ushort ChannelID { get; }
        ushort LocalPSM { get; }
        ushort MTU { get; }
        ushort MPS { get; }
        ushort InitialCredit { get; }
        ushort RemoteMTU { get; }
        ushort RemoteMPS { get; }
        ushort RemoteInitialCredit { get; }
    }
}
