namespace RensaTor.Common.Base
{
    /// <summary>
    /// Reference manager of the application object (CyApp.RfrMgr).
    /// </summary>
    public class CyRfrMgr
    {
    }
}
