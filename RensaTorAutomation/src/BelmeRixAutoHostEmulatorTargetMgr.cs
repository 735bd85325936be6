/*
 * Lists targets, with SelectedTarget set by SelectTarget and released by ReleaseTarget, and
 * exposes log text that can be saved to a named file or cleared.
 */
using System.Collections.Generic;

namespace RensaTor.Automation
{
    public interface IBelmeRixAutoSelectTargetMgr
    {
        IEnumerable<RensaTor.Automation.IBelmeRixAutoTarget> Targets { get; }
        RensaTor.Automation.IBelmeRixAutoTarget SelectedTarget { get; }
        BelmeRixAutoErr SelectTarget(RensaTor.Automation.IBelmeRixAutoTarget target);
        BelmeRixAutoErr ReleaseTarget();
        BelmeRixAutoErr Refresh();
    }

    public interface IBelmeRixAutoLogViewer
    {
        string Log { get; }
        BelmeRixAutoErr SaveLog(string canonicalFileName);
        BelmeRixAutoErr ClearLog();
    }
}
