namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// OnScanResult is abstract, so every scanner must handle results. The error and status
    /// handlers are optional.
    /// </summary>
    public abstract class CyScanCallback
    {
        public abstract void OnScanResult(CyScanResult result);

        #region default methods
        /// <summary>
        /// Invoked when the scan status has changed. 
        /// This method is only invoked when Auto Connect is enabled and ScanBonded flag is disabled.
        /// </summary>
        public virtual void OnScanStatusChanged(CyScanStatus scanStatus)
        { }

        /// <summary>
        /// Only called when starting the scan fails.
        /// </summary>
        public virtual void OnStartScanError(CyStatus status)
        { }

        /// <summary>
        /// Only called when stopping the scan fails.
        /// </summary>
        public virtual void OnStopScanError(CyStatus status)
        { }
        #endregion default methods
    }
}
