using System;
using System.Windows.Forms;

namespace RensaTor.Common.Base
{
    /// <summary>
    /// A view that a host shows in one of its tabs: its names and the control to show.
    /// </summary>
    public interface IBelmeRixView
    {
        String Name { get; }

        String Description { get; }

        String Title { get; }

        UserControl Control { get; }
    }
}
