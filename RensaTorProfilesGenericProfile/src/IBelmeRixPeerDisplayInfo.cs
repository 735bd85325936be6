/*
 * Supplies a display's name and description as read-only strings.
 */
namespace RensaTor.Profiles.GenericProfile
{
    public interface IBelmeRixPeerDisplayInfo
    {
        string Name { get; }
        string Description { get; }
    }
}
