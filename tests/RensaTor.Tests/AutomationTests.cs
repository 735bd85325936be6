/*
 * Checks the automation launcher's failure result and how its error type chooses its message, and
 * makes every test class in the assembly run one at a time.
 */
using RensaTor.Automation;
using Xunit;

// The program's CyApp, the framework and the plugins are process-wide singletons, so test classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RensaTor.Tests
{
    public class AutomationTests
    {
        [Fact]
        public void LaunchWithoutExecutableBesideCallerFails()
        {
            IBelmeRixAutoSmartApp app;
            BelmeRixAutoErr err = BelmeRixAutoLauncher.CreateAutomationApp(null, out app);

            Assert.False(err.IsOK);
            Assert.Null(app);
            Assert.Contains("next to rensator.exe", err.Message);
        }

        [Fact]
        public void ErrorMessageFallsBackToExceptionThenFixedText()
        {
            Assert.Equal("boom", new BelmeRixAutoErr(new System.InvalidOperationException("boom")).Message);
            // A null text falls back to the fixed text, and a text holding a format placeholder
            // comes back as given, not formatted.
            Assert.Equal("Unknown failure.", new BelmeRixAutoErr(5, (string)null).Message);
            Assert.Equal("a {0}", new BelmeRixAutoErr("a {0}").Message);
            Assert.True(BelmeRixAutoErr.OK.IsOK);
        }
    }
}
