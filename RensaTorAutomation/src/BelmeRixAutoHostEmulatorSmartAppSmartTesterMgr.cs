
/*
 * Links the application to a host emulator that owns target selection, profile management and the
 * log viewer. A smart tester supplies an init helper carrying the target-selection and
 * status-message handlers. AppLaunched passes it the launch status and the application, and
 * AppClosed reports that the application has closed.
 */
namespace RensaTor.Automation
{
    public interface IBelmeRixAutoHostEmulator
    {
        IBelmeRixAutoSelectTargetMgr TargetMgr { get; }
        IBelmeRixAutoProfileMgr ProfileMgr { get; }
        IBelmeRixAutoLogViewer LogViewer { get; }
        BelmeRixAutoErr RegisterSelectTargetHandler(BelmeRixAutoSelectTargetHandler handler);
    }

    public interface IBelmeRixAutoSmartApp
    {
        IBelmeRixAutoHostEmulator HostEmulator { get; }
        IBelmeRixAutoStsMsgMgr StatusMessageMgr { get; }
        BelmeRixAutoErr Close();
    }

    public interface IBelmeRixAutoSmartAppInit
    {
        BelmeRixAutoSelectTargetHandler SelectTargetHandler { get; }
        BelmeRixAutoStsMsgHandler StatusMsgHandler { get; }
    }
    public interface IBelmeRixAutoSmartTester
    {
        BelmeRixAutoErr InitStatus { get; }
        IBelmeRixAutoSmartAppInit InitHelper { get; }
        void AppLaunched(BelmeRixAutoErr initStatus, IBelmeRixAutoSmartApp app);
        void AppClosed();
    }
}
