/*
 * A disposable peer view that can load another view, switching to it only when asked.
 */
using System;
using RensaTor.Common.Base;

namespace RensaTor.Profiles.GenericProfile
{
    public interface IBelmeRixPeerDisplayView : IBelmeRixView, IDisposable
    {
        void LoadAdditionalView(IBelmeRixView view, bool switchToView);
    }
}
