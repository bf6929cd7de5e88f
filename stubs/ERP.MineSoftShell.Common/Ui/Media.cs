// Stand-in for the host shell's media helpers (another program), for this project's code to run.
using System;
using System.Windows;
using System.Windows.Media;

namespace ERP.MineSoftShell.Common
{
    public static class MediaHelpers
    {
        private const string ApplicationPackPrefix = "pack://application:,,,";

        /// <summary>
        /// Loads a XAML resource (compiled or loose) whose root is a DrawingImage or a Drawing,
        /// e.g. "pack://application:,,,/Assembly;component/Images/icon.xaml".
        /// </summary>
        public static DrawingImage LoadDrawing(string packUri)
        {
            string path = packUri.StartsWith(ApplicationPackPrefix, StringComparison.OrdinalIgnoreCase)
                ? packUri.Substring(ApplicationPackPrefix.Length)
                : packUri;
            object resource = Application.LoadComponent(new Uri(path, UriKind.Relative));
            DrawingImage image = resource as DrawingImage ?? new DrawingImage((Drawing)resource);
            if (image.CanFreeze) image.Freeze();
            return image;
        }
    }

    public static class DrawingContextExtensions
    {
        /// <summary>
        /// The host's ellipse with its own argument names: a fill brush and a pen, either may be null.
        /// </summary>
        public static void DrawEllipse(this DrawingContext dc, Brush fillBrush, Pen penBrush, Point center, double radiusX, double radiusY)
        {
            dc.DrawEllipse(fillBrush, penBrush, center, radiusX, radiusY);
        }
    }

    public static class ColorExtensions
    {
        public static Color FromArgb(int argb)
        {
            return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }

        public static int ToArgb(this Color color)
        {
            return (color.A << 24) | (color.R << 16) | (color.G << 8) | color.B;
        }
    }

    public static class StandardColors
    {
        public static Color DesignerGray => Color.FromRgb(0x80, 0x80, 0x80);
    }
}
