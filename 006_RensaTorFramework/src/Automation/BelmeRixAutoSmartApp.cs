namespace RensaTor.Framework.Automation
{
    /// <summary>
    /// The app as the automation script sees it.
    /// </summary>
    public class BelmeRixAutoSmartApp : BelmeRixAutoBase
    {
    }
}
