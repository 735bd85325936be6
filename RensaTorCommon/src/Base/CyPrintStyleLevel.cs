namespace RensaTor.Common.Base
{
    /// <summary>
    /// How much CyPrintStyle prints, from least to most (the order of CyPrintStyle's
    /// decrease and increase steps).
    /// </summary>
    public enum CyPrintStyleLevel
    {
        BOTTOMLINE,
        SUMMARIES,
        DETAILS,
        EVERYTHING,
        MORETHANTHAT,
    }
}
