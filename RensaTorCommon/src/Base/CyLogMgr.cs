namespace RensaTor.Common.Base
{
    /// <summary>
    /// Log manager of the application object (CyApp.LogMgr).
    /// </summary>
    public class CyLogMgr
    {
    }
}
