namespace RensaTor.Common
{
    /// <summary>
    /// Gives the kits installed on this machine and their firmware.
    /// </summary>
    public interface IRensaTorKitInfoMgr
    {
        RensaTorKitInfo GetKitInfo(string kitName);
    }
}
