/*
 * Declares a contract for starting, stopping and checking a session with one transport target.
 */
namespace RensaTor.Common.Hardware
{
    public interface IBelmeRixTargetCommunicator
    {
        bool IsSessionActive { get; }
        void StartSession(IBelmeRixTransportTarget target);
        void StopSession();
    }
}
