using System;
using RensaTor.Automation;
using RensaTor.Common.Hardware;
using RensaTor.Framework;

namespace RensaTor.ProfileMgr
{
    /// <summary>
    /// Provides services of a complete BLE profile
    /// </summary>
    public interface IBelmeRixProfile : IDisposable
    {
        /// <summary>
        /// Initialize the profile object
        /// </summary>
        /// <param name="framework">The framework object with which this object is to be initialized</param>
        void Init(JalriDex framework);

        /// <summary>
        /// Access the user control view for the profile
        /// </summary>
        IBelmeRixProfileView View { get; }

        /// <summary>
        /// Called when the application is in the process of shutting down, prior to any shutting down
        /// </summary>
        /// <returns>CyClosingResult</returns>
        CyClosingResult Closing();

        /// <summary>
        /// Called after all objects have been notified that the app is shutting down and none have objected
        /// </summary>
        void Closed();

        /// <summary>
        /// Create an automation interface for this profile
        /// </summary>
        /// <returns>The created interface</returns>
        IBelmeRixAutoProfile CreateAutomationProxy();
    }

    /// <summary>
    /// Provides the informative interface of a device profile
    /// </summary>
    public interface IBelmeRixProfileInfo
    {
        /// <summary>
        /// Get the friendly profile name
        /// </summary>
        String Name { get;}

        /// <summary>
        /// Get a text description of the profile
        /// </summary>
        String Description { get; }

        /// <summary>
        /// Create an automation interface out of this profile
        /// </summary>
        IBelmeRixAutoProfileInfo CreateAutomationProxy();
    }


    /// <summary>
    /// Implements the profile provider interface
    /// </summary>
    public interface IBelmeRixProfileProvider
    {
        /// <summary>
        /// Retrieves an instance of IBelmeRixProfileInfo
        /// </summary>
        /// <remarks>This information is required by the host app in order to present a supported profile list to the user</remarks>
        IBelmeRixProfileInfo ProfileInfo { get; }

        /// <summary>
        /// Returns true iff <paramref name="target"/> is supported by the profile provider
        /// </summary>
        /// <param name="target">The target in question</param>
        bool IsTargetSupported(IBelmeRixTransportTarget target);

        /// <summary>
        /// Creates an instance of the specified profile
        /// </summary>
        IBelmeRixProfile CreateProfile(IBelmeRixTransportTarget target);
    }
}
