using System.Drawing;
using System.Windows.Forms;

namespace RensaTor.Common.Utilities
{
    /// <summary>
    /// Window placement helpers.
    /// </summary>
    public static class RectangleExtensions
    {
        /// <summary>
        /// Gives saved window bounds back in a form that can be shown on the current screens: the
        /// bounds are kept on the screen they overlap most, shrunk to its working area if they are
        /// larger, and moved inside it where they stick out (a screen that was removed, a lower
        /// resolution).
        /// </summary>
        public static Rectangle GetPreferredBounds(this Rectangle bounds)
        {
            Rectangle area = Screen.GetWorkingArea(bounds);
            int width = System.Math.Min(bounds.Width, area.Width);
            int height = System.Math.Min(bounds.Height, area.Height);
            int x = System.Math.Max(area.Left, System.Math.Min(bounds.Left, area.Right - width));
            int y = System.Math.Max(area.Top, System.Math.Min(bounds.Top, area.Bottom - height));
            return new Rectangle(x, y, width, height);
        }
    }
}
