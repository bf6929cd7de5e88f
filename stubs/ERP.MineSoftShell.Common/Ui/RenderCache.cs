// Stand-in for the host shell's render cache (another program), for this project's code to run.
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace ERP.MineSoftShell.Common
{
    /// <summary>
    /// Hands out frozen pens, brushes and typefaces, one per set of arguments.
    /// </summary>
    public class RenderCache
    {
        private Dictionary<(Brush, double), Pen> _pens;
        private Dictionary<(Color, double), SolidColorBrush> _brushes;
        private Dictionary<(string, bool, bool), Typeface> _typefaces;
        private double? _pixelsPerDip;

        public Pen Pen(Brush brush, double thickness)
        {
            _pens ??= new Dictionary<(Brush, double), Pen>();
            if (!_pens.TryGetValue((brush, thickness), out Pen pen))
            {
                pen = new Pen(brush, thickness);
                pen.Freeze();
                _pens[(brush, thickness)] = pen;
            }
            return pen;
        }

        /// <summary>
        /// A copy of basePen (thickness, dashes, caps) drawn with another brush.
        /// </summary>
        public Pen Pen(Pen basePen, Brush brush)
        {
            Pen pen = basePen != null ? basePen.Clone() : new Pen();
            pen.Brush = brush;
            pen.Freeze();
            return pen;
        }

        public SolidColorBrush SolidColorBrush(Color color, double opacity)
        {
            _brushes ??= new Dictionary<(Color, double), SolidColorBrush>();
            if (!_brushes.TryGetValue((color, opacity), out SolidColorBrush brush))
            {
                brush = new SolidColorBrush(color) { Opacity = opacity };
                brush.Freeze();
                _brushes[(color, opacity)] = brush;
            }
            return brush;
        }

        public Typeface Typeface(string fontFamily, bool isItalic, bool isBold)
        {
            _typefaces ??= new Dictionary<(string, bool, bool), Typeface>();
            if (!_typefaces.TryGetValue((fontFamily, isItalic, isBold), out Typeface typeface))
            {
                typeface = new Typeface(new FontFamily(fontFamily),
                                        isItalic ? FontStyles.Italic : FontStyles.Normal,
                                        isBold ? FontWeights.Bold : FontWeights.Normal,
                                        FontStretches.Normal);
                _typefaces[(fontFamily, isItalic, isBold)] = typeface;
            }
            return typeface;
        }

        /// <summary>
        /// A new text block each call (FormattedText is mutable); a maxTextWidth of 0 means no wrapping.
        /// </summary>
        public FormattedText FormattedText(string text, Typeface typeface, double emSize, Brush brush,
                                           double maxTextWidth, double maxHeight, TextAlignment alignment)
        {
            _pixelsPerDip ??= VisualTreeHelper.GetDpi(new DrawingVisual()).PixelsPerDip;
            var formattedText = new FormattedText(text, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                                                  typeface, emSize, brush, _pixelsPerDip.Value)
            {
                MaxTextHeight = maxHeight,
                TextAlignment = alignment
            };
            if (maxTextWidth > 0) formattedText.MaxTextWidth = maxTextWidth;
            return formattedText;
        }
    }
}
