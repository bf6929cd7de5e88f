/*
 * Node template that draws a survey route as a numbered circle: an optional grey selection halo,
 * one or two colored rings over a background fill, and the route number centered inside. Size,
 * colors, border type, number, name and font are read from the parent node through
 * SurveyRouteProperties. Frozen drawings and formatted texts sit in static caches keyed by rounded
 * values and shared by all instances. It also supplies the legend tile, search text, resize steps
 * and a two-key add shortcut.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;


namespace SurveyRoutes.Scene.Templates.Node
{
    internal class VisualSurveyRoute : NodeTemplateBase
    {
        /// <summary>
        /// Used when there is no parent node and whenever rendering is asked for the default size.
        /// </summary>
        public static readonly double DefaultRadius = Conversions.FromMmToPixel(6.5);
        private static readonly Color[] _defaultColors = {
            Color.FromRgb(0x00, 0xb0, 0x50),
            Color.FromRgb(0x00, 0xb0, 0xf0),
            Color.FromRgb(0xff, 0xc0, 0x00),
            Color.FromRgb(0xbf, 0x90, 0x00),
            Color.FromRgb(0xd2, 0xe7, 0x00),
            Color.FromRgb(0xff, 0x83, 0xfe),
            Color.FromRgb(0xc6, 0xbf, 0xfa),
            Color.FromRgb(0xfb, 0x89, 0xa5),
            Color.FromRgb(0xa0, 0x01, 0xba),
            Color.FromRgb(0x03, 0xc3, 0xb8),
            Color.FromRgb(0xff, 0xf2, 0xcc),
            Color.FromRgb(0xff, 0xcc, 0xcc),
            Color.FromRgb(0xbd, 0xe2, 0x95),
            Color.FromRgb(0xc9, 0xf0, 0xff),
        };
        /// <summary>
        /// Shared rotation counter for DefaultColor; the modulo there keeps the index inside the
        /// palette.
        /// </summary>
        private static int _currentColorIndex;
        /// <summary>
        /// Limits checked by Enlarge and Reduce; a step that would cross them is refused, not
        /// clamped.
        /// </summary>
        public static readonly double MinRadiusInPixels = Conversions.FromMmToPixel(1.5);
        public static readonly double MaxRadiusInPixels = Conversions.FromMmToPixel(50.0);
        public const int CodeValue = 9674;
        public const double OuterBorderThickness = 2;
        private static readonly Point _zeroPoint = new Point(0.0, 0.0);
        private static readonly ImageSource _icon;
        /// <summary>
        /// Entries are only ever added, so each distinct combination of rounded radius, color,
        /// opacity and background stays cached; the dictionaries are used without locking.
        /// </summary>
        private static readonly Dictionary<(double r, Color bColor, double opacity, Color bgColor), Drawing>
            _backgroundCache = new Dictionary<(double r, Color bColor, double opacity, Color bgColor), Drawing>();
        /// <summary>
        /// Keyed by the base radius, not ActualRadius, matching how RenderSurveyRouteNumber sizes
        /// the text.
        /// </summary>
        private static readonly Dictionary<(string number, double actRadius, double opacity, string font), FormattedText>
            _formattedTextCache = new Dictionary<(string number, double actRadius, double opacity, string font), FormattedText>();
        /// <summary>
        /// Keyed only by rounded actual radius, because the halo brush is always the same grey.
        /// </summary>
        private static readonly Dictionary<double, Drawing>
            _selectionCache = new Dictionary<double, Drawing>();
        private static readonly Drawing _legendTile;
        private static readonly Brush _greyBrush;

        /// <summary>
        /// Builds, once for all instances, the icon, the grey selection brush and a frozen legend
        /// tile: a white circle of radius 10 with a black outline as thick as OuterBorderThickness.
        /// </summary>
        static VisualSurveyRoute()
        {
            _icon = MediaHelpers.LoadDrawing("pack://application:,,,/SurveyRoutes;component/Images/survey_route_32.xaml");

            Pen strokePen = IoC.RenderCache.Pen(Brushes.Black, OuterBorderThickness);
            _greyBrush = IoC.RenderCache.SolidColorBrush(StandardColors.DesignerGray, 0.6);

            DrawingGroup drawingGroup = new DrawingGroup();
            using (DrawingContext ctx = drawingGroup.Open())
            {
                ctx.DrawEllipse(Brushes.White, strokePen, _zeroPoint, 10, 10);
            }
            drawingGroup.Freeze();
            _legendTile = drawingGroup;
        }

        public double Radius => ParentNode != null ? SurveyRouteProperties.Radius(ParentNode) : DefaultRadius;
        public string FullName
        {
            get
            {
                string prefix = IoC.LanguageIsEnglish ? "Survey route No. " : "Маршрут обследования №";
                return ParentNode != null ? prefix + SurveyRouteProperties.Number(ParentNode) : string.Empty;
            }
        }


        public override int Code => CodeValue;

        #region INodeTemplate

        public override string DisplayName => IoC.LanguageIsEnglish ? "Survey route" : "Маршрут обследования";

        public override string Description
        {
            get
            {
                return IoC.LanguageIsEnglish
                    ? "Click on the schema to add a new survey route."
                    : "Для добавления маршрута обследования щелкните в том месте, где он будет находиться.";
            }
        }

        public override Guid? DisplayModeId => Display_Modes.DisplaySurveyRoutesMode.ModeId;

        public override ImageSource Icon => _icon;

        /// <summary>
        /// Square around the outer ring plus the border thickness, centered on the node origin; a
        /// single-border route of radius 10 gives the rect (-12, -12, 24, 24).
        /// </summary>
        public override Rect Perimeter()
        {
            double rad = ActualRadius();
            const double m = OuterBorderThickness;
            return new Rect(
                -rad - m,
                -rad - m,
                2 * (rad + m),
                2 * (rad + m)
            );
        }

        public override DashStyle RefLinesDashStyle => DashStyles.Dash;
        public override Color RefLinesColor => ParentNode != null ? SurveyRouteProperties.BorderColor(ParentNode) : Colors.Black;
        public override bool IsVisible
        {
            get
            {
                return IoC.Scene.HasDisplayModeEnabled(Display_Modes.DisplaySurveyRoutesMode.ModeId);
            }
        }

        /// <summary>
        /// Отобразить маршрут обследования
        /// </summary>
        public void RenderSurveyRoute(DrawingContext drawingContext, bool isDefaultSize = false)
        {
            // A null context is an error, while a missing node or render cache quietly draws
            // nothing; the figure comes first so the number lands on top.
            if (drawingContext == null) throw new ArgumentNullException(nameof(drawingContext));
            if (ParentNode == null) return;
            if(RenderCache==null) return;

            RenderSurveyRouteFigure(drawingContext, isDefaultSize);
            RenderSurveyRouteNumber(drawingContext, isDefaultSize);
        }

        /// <summary>
        /// A dual border adds 4 to the radius so the inner ring keeps the base size: radius 10
        /// gives 14 for dual and 10 for single. It reads the border type from ParentNode.
        /// </summary>
        private double ActualRadius(bool isDefaultSize = false)
        {
            int borderCount = SurveyRouteProperties.BorderType(ParentNode) == SurveyRouteBorderTypes.Dual ? 2 : 1;
            return (isDefaultSize ? DefaultRadius : Radius) + (borderCount - 1) * 4;
        }

        private void RenderSurveyRouteFigure(DrawingContext ctx, bool isDefaultSize = false)
        {
            int borderCount = SurveyRouteProperties.BorderType(ParentNode) == SurveyRouteBorderTypes.Dual ? 2 : 1;
            double rad = ActualRadius(isDefaultSize);
            Color borderColor = SurveyRouteProperties.BorderColor(ParentNode);
            double opacity = ParentNode.VisualOpacity;
            Color bgColor = SurveyRouteProperties.Background(ParentNode);

            // Rounding to two decimals lets near-equal radii and opacities reuse one cached
            // drawing.
            var key = (Math.Round(rad, 2), borderColor, Math.Round(opacity, 2), bgColor);

            if (!_backgroundCache.TryGetValue(key, out var drawing))
            {
                var drawingGroup = new DrawingGroup();

                using (var dc = drawingGroup.Open())
                {
                    // Закраска фона (только один раз)
                    dc.DrawEllipse(Brushes.White, null, _zeroPoint, rad, rad);
                    // Each ring steps 4 inward, and after the loop the fill uses newRad + 3, one
                    // pixel inside the innermost ring. For a dual border with rad 14, rings are
                    // drawn at 14 and 10, newRad ends at 6 and the fill radius is 9.
                    double newRad = rad;
                    var brush = RenderCache.SolidColorBrush(borderColor, opacity);
                    var pen = RenderCache.Pen(brush, OuterBorderThickness);

                    // Отрисовка границ
                    for (int i = 0; i < borderCount; i++)
                    {
                        dc.DrawEllipse(
                            fillBrush:null,
                            penBrush: pen,
                            center: _zeroPoint,
                            radiusX: newRad,
                            radiusY: newRad
                        );
                        newRad -= 4; // уменьшение радиуса для следующей рамки
                    }
                    //закраска фона
                    dc.DrawEllipse(
                        fillBrush: RenderCache.SolidColorBrush(bgColor, opacity),
                        penBrush: null,
                        center: _zeroPoint,
                        radiusX: newRad + 4-1,
                        radiusY: newRad + 4-1
                    );
                }
                // Frozen before caching so the same drawing can be replayed by any instance.
                drawingGroup.Freeze();
                drawing = drawingGroup;
                _backgroundCache[key] = drawingGroup;
            }

            // Отрисовка собранного фигуры
            ctx.DrawDrawing(drawing);
        }

        /// <summary>
        /// Hands out palette colors in order and wraps after the fourteenth, so the fifteenth call
        /// returns the first color again.
        /// </summary>
        public static Color DefaultColor()
        {
            var color = _defaultColors[_currentColorIndex % _defaultColors.Length];
            _currentColorIndex++;
            return color;
        }

        /// <summary>
        /// Отрисовка номера маршрута
        /// </summary>
        private void RenderSurveyRouteNumber(DrawingContext drawingContext, bool isDefaultSize = false)
        {
            string number = SurveyRouteProperties.Number(ParentNode);
            if (string.IsNullOrEmpty(number)) return;

            // Uses the base radius rather than ActualRadius, so a dual border does not enlarge the
            // number.
            double rad = isDefaultSize ? DefaultRadius : Radius;
            double diameter = rad * 2;
            double opacity = ParentNode.VisualOpacity;
            string fontFamily = SurveyRouteProperties.FontFamily(ParentNode);

            var key = (number, Math.Round(rad, 2), Math.Round(opacity, 2), fontFamily);

            if (!_formattedTextCache.TryGetValue(key, out var formattedText))
            {
                // Font size shrinks with the number of characters. With radius 10 (diameter 20)
                // one digit gets 16, two get 16 / 1.2 ≈ 13.3, and three get 16 / 1.8 ≈ 8.9.
                double fontSize = diameter * 0.8 / (number.Length > 1 ? number.Length * 0.6 : 1);
                var brush = RenderCache.SolidColorBrush(Colors.Black, opacity);

                formattedText = RenderCache.FormattedText(
                    number,
                    RenderCache.Typeface(fontFamily, false, false),
                    fontSize,
                    brush,
                    0,
                    double.MaxValue,
                    TextAlignment.Left);

                _formattedTextCache[key] = formattedText;
            }

            // Offsets by half the measured text size so the number is centered on the node origin.
            var textPos = new Point(-formattedText.Width / 2, -formattedText.Height / 2);
            drawingContext.DrawText(formattedText, textPos);
        }

        /// <summary>
        /// Закраска фона маршруте серым цветом
        /// </summary>
        public void RenderSelection(DrawingContext drawingContext)
        {
            if (drawingContext == null) throw new ArgumentNullException(nameof(drawingContext));
            if (RenderCache == null) return;

            // Берём радиус, округлённый до 2 знаков, чтобы минимально варьировать ключ кеша
            double actualRadiusForKey = Math.Round(ActualRadius(), 2);

            if (!_selectionCache.TryGetValue(actualRadiusForKey, out var drawing))
            {
                var drawingGroup = new DrawingGroup();

                using (var dc = drawingGroup.Open())
                {
                    // The halo reaches 10 pixels past the perimeter's half-size; a perimeter 24
                    // wide gives a halo radius of 22.
                    var rect = Perimeter();
                    dc.DrawEllipse(_greyBrush, null, _zeroPoint,
                        rect.Width / 2 + 10, rect.Height / 2 + 10);
                }
                drawingGroup.Freeze();

                drawing = drawingGroup;
                _selectionCache[actualRadiusForKey] = drawing; // тут точно добавляем в кеш
            }

            drawingContext.DrawDrawing(drawing);
        }

        /// <summary>
        /// Skips drawing without a node or render cache, when the node needs no rendering, or when
        /// the survey routes mode is off; the halo is drawn before the figure so the figure covers
        /// it.
        /// </summary>
        public override void OnRender(DrawingContext drawingContext)
        {
            if (ParentNode == null || RenderCache == null)
                return;

            if (!ParentNode.NeedRendering)
                return;

            if (!IsVisible)
                return;

            if (ParentNode.IsSelected)
                RenderSelection(drawingContext);

            RenderSurveyRoute(drawingContext);
        }

        #endregion

        #region ILegendTileable

        public override int LegendTileCount => 1;
        public override string LegendTileText(int legendTileIndex) =>
            IoC.LanguageIsEnglish ? "Survey route" : "Маршрут обследования";
        public override void OnRenderLegendTile(DrawingContext drawingContext, int legendTileIndex) =>
            drawingContext.DrawDrawing(_legendTile);

        #endregion

        /// <summary>
        /// Returns a new template with no parent node assigned by this constructor.
        /// </summary>
        public override INodeTemplate Copy() => new VisualSurveyRoute();

        public override double OrderIndex => 1.0;
        /// <summary>
        /// Route number, then the name on a second line when one exists; empty text without a node.
        /// </summary>
        public override string NodeInfo()
        {
            if (ParentNode == null)
                return string.Empty;

            string nodeText = SurveyRouteProperties.Number(ParentNode);
            string nodeName = SurveyRouteProperties.Name(ParentNode) ?? "";
            if (!string.IsNullOrEmpty(nodeName))
                nodeText += "\n" + nodeName;

            return nodeText;
        }
        /// <summary>
        /// Joins number and name with a newline only when both exist; otherwise it returns
        /// whichever exists, or an empty string. Without a node it returns null, not an empty
        /// string.
        /// </summary>
        public override string SearchableText()
        {
            if (ParentNode != null)
            {
                string number = SurveyRouteProperties.Number(ParentNode) ?? "";
                string name = SurveyRouteProperties.Name(ParentNode) ?? "";

                if (!string.IsNullOrEmpty(number) && !string.IsNullOrEmpty(name))
                    return number + "\n" + name;

                return number + name;
            }
            return null;
        }
        #region IVisualObject
        /// <summary>
        /// Grows the stored radius by 5% before rounding through RoundPixelsToMms, so 20 px becomes
        /// 21 px. The change is refused when the result exceeds MaxRadiusInPixels.
        /// </summary>
        public override bool Enlarge()
        {
            if (ParentNode == null) return false;
            double newValue = SurveyRouteProperties.Radius(ParentNode) * (1 + 0.05);
            newValue = Conversions.RoundPixelsToMms(newValue);
            if (newValue > MaxRadiusInPixels) return false;
            SurveyRouteProperties.SetRadius(ParentNode, newValue);
            return true;
        }

        public override bool Reduce()
        {
            if (ParentNode == null) return false;
            // Divides by 1.05 instead of multiplying by 0.95, so before rounding a Reduce exactly
            // undoes an Enlarge.
            double newValue = SurveyRouteProperties.Radius(ParentNode) / (1 + 0.05);
            newValue = Conversions.RoundPixelsToMms(newValue);
            if (newValue < MinRadiusInPixels) return false;
            SurveyRouteProperties.SetRadius(ParentNode, newValue);
            return true;
        }

        #endregion

        #region IKeyboardShortcuttable

        /// <summary>
        /// Built on first request and reused by this instance afterwards.
        /// </summary>
        private KeyboardShortcut _cachedShortcut = null;

        /// <summary>
        /// Yields one shortcut, S then R, bound to the add-node shell command for this template's
        /// code.
        /// </summary>
        public override IEnumerable<KeyboardShortcut> DefaultShortcuts()
        {
            if (_cachedShortcut == null)
            {
                _cachedShortcut = new KeyboardShortcut
                {
                    ShellCommandId = AddNodeShellCommand.CommandId(Code),
                    FirstKey = Key.S,
                    SecondKey = Key.R
                };
            }
            yield return _cachedShortcut;
        }

        #endregion
    }
}
