namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Priority of a received frame in the response queue; a lower value is taken first.
    /// </summary>
    public enum BelmeRixResponsePriority
    {
        High = 0,
        Normal = 1
    }
}
