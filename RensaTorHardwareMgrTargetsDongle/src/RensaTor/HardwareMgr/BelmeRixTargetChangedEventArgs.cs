/*
 * Event data for a change of selected target, carrying the new and previous targets. Either may be
 * null, since the selection can be cleared or set from nothing.
 */
using System;

using RensaTor.Common.Hardware;

namespace RensaTor.HardwareMgr
{
    public class BelmeRixTargetChangedEventArgs : EventArgs
    {
        public readonly IBelmeRixTransportTarget NewTarget;
        public readonly IBelmeRixTransportTarget OldTarget;

        public BelmeRixTargetChangedEventArgs(IBelmeRixTransportTarget newTarget, IBelmeRixTransportTarget oldTarget)
        {
            NewTarget = newTarget;
            OldTarget = oldTarget;
        }
    }
}
