/*
 * Holds a predicate over command requests, set once at construction and readable but not
 * replaceable afterwards.
 */
using System;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixCancelRequestInfo
    {
        /// <summary>
        /// Only the constructor assigns this, and it stores whatever it is given, including null.
        /// </summary>
        public Func<IBelmeRixCommandRequest, Boolean> FilterRequestDelegate { get; private set; }

        public BelmeRixCancelRequestInfo(Func<IBelmeRixCommandRequest, Boolean> filterRequestDelegate)
        {
            FilterRequestDelegate = filterRequestDelegate;
        }
    }
}
