/*
 * Produces 16 by 16 icon bitmaps by resampling source images and keeps one shared copy of each.
 * ScaleImage draws a source into a new bitmap of the requested size. The nested Images class calls
 * it once per icon from its static field initializers, so every icon is built while that class is
 * initialized. The same Bitmap objects are then handed to every caller.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace RensaTor.GUI
{
    public static class TorvoNoUtils
    {
        /// <summary>
        /// Target size in pixels for every icon in Images; changing these resizes all of them at
        /// once.
        /// </summary>
        private const int ICON_WIDTH = 16;
        private const int ICON_HEIGHT = 16;

        /// <summary>
        /// Returns a new bitmap of exactly newWidth by newHeight with the whole source stretched to
        /// fill it, so aspect ratio is not kept: a 32x32 source becomes a halved 16x16 copy, while
        /// a 16x24 source is squeezed vertically to 16x16. The caller owns the result.
        /// </summary>
        public static Bitmap ScaleImage(Image image, int newWidth, int newHeight)
        {
            // The Bitmap constructor throws ArgumentException when either size is zero or
            // negative, so both sizes must be positive.
            Bitmap bitmap = new Bitmap(newWidth, newHeight);
            // The Graphics object is disposed at the end of the block, but the bitmap it drew into
            // is not, since it is returned.
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                // Drawing into a rectangle at the origin that spans the full target size is what
                // scales the image; the source is drawn whole, without cropping.
                graphics.DrawImage(image, new Rectangle(0, 0, newWidth, newHeight));
            }

            return bitmap;
        }

        /// <summary>
        /// All fields are created together, in declaration order, when the runtime initializes this
        /// class, no later than the first read of any of them. If any source fails to scale, the
        /// runtime raises TypeInitializationException and every later access to the class fails.
        /// </summary>
        public static class Images
        {
            /// <summary>
            /// These bitmaps are shared by every user, so disposing one would break every other
            /// place that shows it.
            /// </summary>
            public static readonly Bitmap AddToWhitelist = ScaleImage(TorvoNoImages.AddToWhitelist, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap BluetoothIcon = ScaleImage(TorvoNoImages.BluetoothIcon, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap Bond = ScaleImage(TorvoNoImages.Bond, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap Cancel = ScaleImage(TorvoNoImages.Cancel, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap Configure = ScaleImage(TorvoNoImages.Configure, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap Connect = ScaleImage(TorvoNoImages.Connect, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap Copy = ScaleImage(TorvoNoImages.Copy, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap DisableAllNotificationsWithBackground = ScaleImage(TorvoNoImages.DisableAllNotificationsWithBackground, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap DisableNotificationWithBackground = ScaleImage(TorvoNoImages.DisableNotificationWithBackground, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap Disconnect = ScaleImage(TorvoNoImages.Disconnect, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap Discover = ScaleImage(TorvoNoImages.Discover, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap EnableAllNotifications = ScaleImage(TorvoNoImages.EnableAllNotifications, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap EnableAllNotificationsWithBackground = ScaleImage(TorvoNoImages.EnableAllNotificationsWithBackground, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap EnableNotification = ScaleImage(TorvoNoImages.EnableNotification, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap EnableNotificationWithBackground = ScaleImage(TorvoNoImages.EnableNotificationWithBackground, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap Exit = ScaleImage(TorvoNoImages.Exit, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap Export = ScaleImage(TorvoNoImages.Export, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap Help = ScaleImage(TorvoNoImages.Help, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap Info = ScaleImage(TorvoNoImages.Info, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap Manage = ScaleImage(TorvoNoImages.Manage, ICON_WIDTH, ICON_HEIGHT);
            /// <summary>
            /// The field name differs from its source: RemoveImageWithBackground is built from
            /// MinusWithBackground, and Add below from Plus.
            /// </summary>
            public static readonly Bitmap RemoveImageWithBackground = ScaleImage(TorvoNoImages.MinusWithBackground, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap Add = ScaleImage(TorvoNoImages.Plus, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap AddWithBackground = ScaleImage(TorvoNoImages.PlusWithBackground, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap Read = ScaleImage(TorvoNoImages.Read, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap ReadWithBackground = ScaleImage(TorvoNoImages.ReadWithBackground, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap Refresh = ScaleImage(TorvoNoImages.Refresh, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap Save = ScaleImage(TorvoNoImages.Save, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap Scan = ScaleImage(TorvoNoImages.Scan, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap SelectAll = ScaleImage(TorvoNoImages.SelectAll, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap Stop = ScaleImage(TorvoNoImages.Stop, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap TickWithBackground = ScaleImage(TorvoNoImages.TickWithBackground, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap TrashBin = ScaleImage(TorvoNoImages.TrashBin, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap TreeCollapse = ScaleImage(TorvoNoImages.TreeCollapse, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap TreeCollapseWithBackground = ScaleImage(TorvoNoImages.TreeCollapseWithBackground, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap TreeExpand = ScaleImage(TorvoNoImages.TreeExpand, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap TreeExpandWithBackground = ScaleImage(TorvoNoImages.TreeExpandWithBackground, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap Write = ScaleImage(TorvoNoImages.Write, ICON_WIDTH, ICON_HEIGHT);
            public static readonly Bitmap WriteWithBackground = ScaleImage(TorvoNoImages.WriteWithBackground, ICON_WIDTH, ICON_HEIGHT);
        }
    }
}
