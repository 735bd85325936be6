/*
 * Names and describes a profile, as ProfileMgr returns it and SelectProfile accepts it.
 */
namespace RensaTor.Automation
{
    public interface IBelmeRixAutoProfileInfo
    {
        string Name { get; }
        string Description { get; }
    }
}
