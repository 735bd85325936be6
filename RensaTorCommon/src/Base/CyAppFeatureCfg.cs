namespace RensaTor.Common.Base
{
    /// <summary>
    /// Optional features of the application, switched on per CyApp or through the
    /// RENSATOR_FEATURE_CFG environment variable (a comma-separated list of member names).
    /// </summary>
    public enum CyAppFeatureCfg
    {
    }
}
