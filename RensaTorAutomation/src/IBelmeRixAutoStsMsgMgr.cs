/*
 * Installs a status message handler, the same handler type that IBelmeRixAutoSmartAppInit
 * supplies.
 */
namespace RensaTor.Automation
{
    public interface IBelmeRixAutoStsMsgMgr
    {
        BelmeRixAutoErr SetStatusMsgHandler(BelmeRixAutoStsMsgHandler handler);
    }
}
