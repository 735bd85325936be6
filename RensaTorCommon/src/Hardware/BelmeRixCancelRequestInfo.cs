/*
 * Holds one caller-supplied predicate over command requests, set at construction and readable but
 * not replaceable afterwards.
 */
using RensaTor.Common.Compatibility.Net20;

namespace RensaTor.Common.Hardware
{
    public class BelmeRixCancelRequestInfo
    {
        public Func<IBelmeRixCommandRequest, bool> FilterRequestDelegate { get; private set; }

        /// <summary>
        /// Null is stored as given, since no check is made.
        /// </summary>
        public BelmeRixCancelRequestInfo(Func<IBelmeRixCommandRequest, bool> filterRequestDelegate)
        {
            FilterRequestDelegate = filterRequestDelegate;
        }
    }
}
