namespace RensaTor.Framework
{
    /// <summary>
    /// The result a plug-in returns when the framework is about to close.
    /// </summary>
    public enum CyClosingResult : int
    {
        /// <summary>
        /// The closing is cancelled.
        /// </summary>
        Cancel = 0,
        /// <summary>
        /// The closing may go on.
        /// </summary>
        Ok = 1,
        CanClose = Ok,
        CyCanClose = Ok,
        CLOSING_ALLOWED = Ok,
        Yes = Ok,
        Close = Ok,
    }
}
