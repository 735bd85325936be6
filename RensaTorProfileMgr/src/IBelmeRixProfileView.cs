using System;
using System.Windows.Forms;

namespace RensaTor.ProfileMgr
{
    /// <summary>
    /// Provides the view of a profile that the host application loads into its profile area
    /// </summary>
    public interface IBelmeRixProfileView : IDisposable
    {
        /// <summary>
        /// Get the name of the view
        /// </summary>
        String Name { get; }

        /// <summary>
        /// Get a text description of the view
        /// </summary>
        String Description { get; }

        /// <summary>
        /// Get the title of the view
        /// </summary>
        String Title { get; }

        /// <summary>
        /// Get the user control that shows the profile
        /// </summary>
        UserControl Control { get; }
    }
}
