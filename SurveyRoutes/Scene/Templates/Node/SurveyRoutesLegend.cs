/*
 * Node template that draws a legend of every survey route on the scene: a centred title band, then
 * a grid of cells each holding a rendered route sample and its display name. The static
 * constructor hooks scene add, change and remove events so every legend node rebuilds whenever a
 * survey route is among the event targets. RefreshDrawing lays out rows through ItemsByRows, draws
 * into a DrawingGroup cached in _legendDrawing and stores the resulting size in _width and
 * _height, which Perimeter and OnRender read afterwards. Reduce and Enlarge step the stored scale
 * by a factor of 1.05 within the property bounds and rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;
using SurveyRoutes.UI.Properties;

namespace SurveyRoutes.Scene.Templates.Node
{
    internal class SurveyRoutesLegend : NodeTemplateBase
    {
        private const double IconMargin = 2;
        private const double TextMargin = 7;
        /// <summary>
        /// Multiplier used by Reduce and Enlarge; the result is rounded to two decimals, e.g. 100 /
        /// 1.05 = 95.238 becomes 95.24.
        /// </summary>
        private const double ScaleStep = 1.05;

        public const int CodeValue = 9676;
        public const double DefaultSurveyRouteWidth = 60;

        /// <summary>
        /// Set once in the static constructor and exposed through DisplayModeId.
        /// </summary>
        private static readonly Guid DisplayLegendModeId;

        /// <summary>
        /// Null until first needed; the Drawing getter builds it lazily and RefreshDrawing replaces
        /// it.
        /// </summary>
        private DrawingGroup _legendDrawing;

        /// <summary>
        /// Size of the last built drawing; both stay 0 until RefreshDrawing has run at least once.
        /// </summary>
        private double _width;
        private double _height;

        public override double OrderIndex
        {
            get { return 25; }
        }

        public override string DisplayName
        {
            get { return IoC.Language.Text(SurveyRoutesLegendPropsText.LegendNameId); }
        }

        public override string Description
        {
            get { return IoC.Language.Text(SurveyRoutesLegendPropsText.LegendDescriptionId); }
        }

        public override int Code
        {
            get { return CodeValue; }
        }

        public override ImageSource Icon
        {
            get { return _icon; }
        }

        /// <summary>
        /// A hidden border still uses a transparent pen of width 1, so cell outlines and the frame
        /// are drawn the same way either way.
        /// </summary>
        private Pen BorderPen
        {
            get
            {
                if (!SurveyRoutesLegendProperties.SurveyRoutesLegendBorderIsVisible(ParentNode))
                    return IoC.RenderCache.Pen(Brushes.Transparent, 1);
                return IoC.RenderCache.Pen(Brushes.Black, 1);
            }
        }

        private DrawingGroup Drawing
        {
            get
            {
                if (_legendDrawing == null)
                    RefreshDrawing();

                return _legendDrawing;
            }
            set => _legendDrawing = value;
        }

        /// <summary>
        /// Runs once per type, so the scene event handlers are shared by all legend instances
        /// rather than attached per node.
        /// </summary>
        static SurveyRoutesLegend()
        {
            DisplayLegendModeId = new Guid("2419e278-28a5-4eaf-8091-abd650509fb4");

            IoC.Scene.VisualObjectAdded += RefreshSurveyRouteLegends;
            IoC.Scene.VisualObjectChanged += RefreshSurveyRouteLegends;
            IoC.Scene.VisualObjectRemoved += RefreshSurveyRouteLegends;
        }

        /// <summary>
        /// Ignores events whose targets contain no survey route node; otherwise every node with the
        /// legend code and a SurveyRoutesLegend template rebuilds its drawing and is re-rendered.
        /// </summary>
        private static void RefreshSurveyRouteLegends(object sender, VisualObjectEventArgs args)
        {
            if (!args.TargetObjects
                .Where(obj => obj is INode)
                .Any(obj => ((INode)obj).IsSurveyRoute()))
            {
                return;
            }

            foreach (INode legendNode in IoC.Scene.Nodes(CodeValue))
            {
                if (legendNode.Template is SurveyRoutesLegend surveyRoutesLegend)
                {
                    surveyRoutesLegend.RefreshDrawing();
                    surveyRoutesLegend.ParentNode.Render(true);
                }
            }
        }

        /// <summary>
        /// The copy starts with no cached drawing and zero size; it rebuilds lazily on first
        /// render.
        /// </summary>
        public override INodeTemplate Copy()
        {
            return new SurveyRoutesLegend();
        }

        public override Rect Perimeter()
        {
            return new Rect(0, 0, _width, _height);
        }

        /// <summary>
        /// Drawing is read before Perimeter so that a lazy rebuild sets _width and _height before
        /// the background rectangle is sized. A selected legend gets a light grey background.
        /// </summary>
        public override void OnRender(DrawingContext drawingContext)
        {
            if (ParentNode == null)
                return;

            if (!ParentNode.NeedRendering)
                return;

            DrawingGroup drawing = Drawing;
            SolidColorBrush backgroundBrush = ParentNode.IsSelected
                ? Brushes.LightGray
                : Brushes.Transparent;

            drawingContext.DrawRectangle(backgroundBrush, BorderPen, Perimeter());
            drawingContext.DrawDrawing(drawing);
        }

        /// <summary>
        /// Example: scale 100 gives 95.24; if the result falls below MinScale the scale is left
        /// unchanged and false is returned.
        /// </summary>
        public override bool Reduce()
        {
            double scale = Math.Round(SurveyRoutesLegendProperties.SurveyRoutesLegendScale(ParentNode) / ScaleStep, 2);
            if (scale < SurveyRoutesLegendProperties.MinScale)
                return false;

            SurveyRoutesLegendProperties.SetSurveyRoutesLegendScale(ParentNode, scale);
            RefreshDrawing();
            return true;
        }

        /// <summary>
        /// Example: scale 100 gives 105; a result above MaxScale leaves the scale unchanged and
        /// returns false.
        /// </summary>
        public override bool Enlarge()
        {
            double scale = Math.Round(SurveyRoutesLegendProperties.SurveyRoutesLegendScale(ParentNode) * ScaleStep, 2);
            if (scale > SurveyRoutesLegendProperties.MaxScale)
                return false;

            SurveyRoutesLegendProperties.SetSurveyRoutesLegendScale(ParentNode, scale);
            RefreshDrawing();
            return true;
        }

        /// <summary>
        /// The scale property is a percentage, so 150 gives a factor of 1.5 and a 96-unit icon
        /// column. The title needs at least its width plus a margin on each side. Each row is as
        /// tall as its tallest name plus margin, but never shorter than the icon column. With no
        /// routes there are no rows and only the title band is drawn.
        /// </summary>
        public void RefreshDrawing()
        {
            FormattedText title =
                GenerateFormattedText(ParentNode, SurveyRoutesLegendProperties.SurveyRoutesLegendTitleText(ParentNode),
                                      true);

            double scale = SurveyRoutesLegendProperties.SurveyRoutesLegendScale(ParentNode) / 100;
            double iconWidth = 64 * scale;

            (List<List<INode>> itemsByRows, double itemWidth, double rowWidth) = ItemsByRows(title.Width + TextMargin * 2, iconWidth);

            DrawingGroup drawingGroup = new DrawingGroup();

            using (DrawingContext drawing = drawingGroup.Open())
            {
                // Title band height; the title is centred horizontally in the full row width and
                // vertically in this band.
                double currentY = title.Height + TextMargin;
                drawing.DrawText(title,
                                 new Point(rowWidth / 2 - title.Width / 2,
                                           currentY / 2 - title.Height / 2));
                _width = rowWidth;
                _height = currentY;

                foreach (List<INode> row in itemsByRows)
                {
                    double currentX = 0;
                    double rowHeight = row.Max(item => Math.Max(
                        GenerateFormattedText(ParentNode, SurveyRouteProperties.RouteDisplayName(item))
                            .Height + TextMargin, iconWidth));

                    _height += rowHeight;

                    foreach (INode item in row)
                    {
                        FormattedText name =
                            GenerateFormattedText(ParentNode, SurveyRouteProperties.RouteDisplayName(item));

                        // Each cell is outlined as an icon box followed by a text box that fills
                        // the rest of itemWidth.
                        drawing.DrawRectangle(Brushes.Transparent, BorderPen,
                                              new Rect(currentX, currentY, iconWidth, rowHeight));
                        drawing.DrawRectangle(Brushes.Transparent, BorderPen,
                                              new Rect(iconWidth + currentX, currentY, itemWidth - iconWidth, rowHeight));
                        drawing.DrawText(name,
                                         new Point(currentX + iconWidth + TextMargin,
                                                   currentY + rowHeight / 2 - name.Height / 2));
                        drawing.DrawDrawing(SurveyRouteItem(item, currentY, rowHeight, currentX));

                        currentX += itemWidth;
                    }

                    currentY += rowHeight;
                }

                drawing.Close();
            }

            _legendDrawing = drawingGroup;
        }

        /// <summary>
        /// Moves the origin to the middle of the icon box vertically and to half the 60-unit
        /// default route width plus a margin horizontally, both scaled, so the route sample renders
        /// centred there. Nodes whose template is not VisualSurveyRoute produce an empty group.
        /// </summary>
        private DrawingGroup SurveyRouteItem(INode surveyRoute, double rowY, double rowHeight, double itemX)
        {
            double scale = SurveyRoutesLegendProperties.SurveyRoutesLegendScale(ParentNode) / 100;
            double iconWidth = DefaultSurveyRouteWidth * scale;
            DrawingGroup sample = new DrawingGroup();

            using (DrawingContext drawing = sample.Open())
            {
                TranslateTransform translateTransform = new TranslateTransform
                {
                    X = itemX + iconWidth / 2 + IconMargin * scale,
                    Y = rowY + rowHeight / 2
                };
                translateTransform.Freeze();

                TransformGroup transformGroup = new TransformGroup();
                transformGroup.Children.Add(translateTransform);

                drawing.PushTransform(transformGroup);

                if (surveyRoute.Template is VisualSurveyRoute visualSurveyRoute)
                    visualSurveyRoute.RenderSurveyRoute(drawing, true);
                    
                // Pop balances the PushTransform above; without it the transform would remain on
                // the context.
                drawing.Pop();

                drawing.Close();
            }

            return sample;
        }

        /// <summary>
        /// Splits routes into rows of columnCount, closing the last row early, so no row is empty.
        /// itemWidth grows to the widest name plus margins, and the cell width is that plus the
        /// icon column. Example: icon 64, widest name 80 gives 94 and a cell of 158; two columns
        /// need 316, but a 400-wide title stretches cells to 200 each.
        /// </summary>
        private (List<List<INode>> itemsByRows, double itemWidth, double rowWidth) ItemsByRows(double rowWidth, double iconWidth)
        {
            List<List<INode>> itemsByRows = new List<List<INode>>();
            List<INode> currentRow = new List<INode>();

            int count = 0;
            double itemWidth = iconWidth;

            IList<INode> surveyRoutes = OrderedSurveyRoutes();

            // Items per row: the column count capped by the route count, and 1 when there are no
            // routes.
            int columnCount = Math.Min(!surveyRoutes.Any() ? 1 : surveyRoutes.Count,
                                    SurveyRoutesLegendProperties.SurveyRoutesLegendColumnCount(ParentNode));

            foreach (INode surveyRoute in surveyRoutes)
            {
                count++;
                currentRow.Add(surveyRoute);

                FormattedText name = GenerateFormattedText(ParentNode, SurveyRouteProperties.RouteDisplayName(surveyRoute));
                itemWidth = Math.Max(itemWidth, name.Width + TextMargin * 2);

                if (count % columnCount == 0 || count == surveyRoutes.Count)
                {
                    itemsByRows.Add(currentRow);
                    currentRow = new List<INode>();
                }
            }

            double finalItemWidth = iconWidth + itemWidth;
            rowWidth = Math.Max(rowWidth, finalItemWidth * columnCount);

            if (finalItemWidth * columnCount < rowWidth && columnCount > 0)
            {
                finalItemWidth = Math.Round(rowWidth / columnCount, 2);
                rowWidth = finalItemWidth * columnCount;
            }

            return (itemsByRows, finalItemWidth, rowWidth);
        }

        /// <summary>
        /// Routes are ordered first by the position of the last character from
        /// CommonUtils.OrderedNumbers in the name (-1 when there is none, so those come first),
        /// then by name.
        /// </summary>
        private static IList<INode> OrderedSurveyRoutes()
        {
            return IoC.Scene.AllNodes()
                         .Where(node => node.IsSurveyRoute())
                         .OrderBy(node => SurveyRouteProperties.Name(node)
                                          .LastIndexOfAny(CommonUtils.OrderedNumbers))
                         .ThenBy(node => SurveyRouteProperties.Name(node))
                         .ToList();
        }

        /// <summary>
        /// Selects title or item style properties for the node; the title passes 0 as the maximum
        /// text width while items pass the configured maximum length. Null text becomes an empty
        /// string, and a null node throws.
        /// </summary>
        private FormattedText GenerateFormattedText(INode node, string text, bool isTitle = false)
        {
            if (node == null)
                throw new ArgumentNullException(nameof(node));

            string fontFamily = isTitle
                ? SurveyRoutesLegendProperties.SurveyRoutesLegendTitleFontFamily(node)
                : SurveyRoutesLegendProperties.SurveyRoutesLegendItemFontFamily(node);

            double displayFontSize = isTitle
                ? SurveyRoutesLegendProperties.SurveyRoutesLegendTitleFontSize(node)
                : SurveyRoutesLegendProperties.SurveyRoutesLegendItemFontSize(node);

            bool isItalic = isTitle
                ? SurveyRoutesLegendProperties.SurveyRoutesLegendTitleFontIsItalic(node)
                : SurveyRoutesLegendProperties.SurveyRoutesLegendItemFontIsItalic(node);

            bool isBold = isTitle
                ? SurveyRoutesLegendProperties.SurveyRoutesLegendTitleFontIsBold(node)
                : SurveyRoutesLegendProperties.SurveyRoutesLegendItemFontIsBold(node);

            Color textColor = isTitle
                ? SurveyRoutesLegendProperties.SurveyRoutesLegendTitleFontColor(node)
                : SurveyRoutesLegendProperties.SurveyRoutesLegendItemFontColor(node);

            Typeface displayFont = RenderCache.Typeface(fontFamily, isItalic, isBold);

            double maxTextWidth = isTitle
                ? 0
                : SurveyRoutesLegendProperties.SurveyRoutesLegendTextMaxLength(node);

            string displayText = string.IsNullOrEmpty(text)
                ? string.Empty
                : text;

            return RenderCache.FormattedText(
                displayText,
                displayFont,
                displayFontSize,
                RenderCache.SolidColorBrush(textColor, 1),
                maxTextWidth,
                double.MaxValue,
                TextAlignment.Left);
        }

        public override Guid? DisplayModeId => DisplayLegendModeId;

        /// <summary>
        /// Loaded per instance from an embedded XAML image resource and returned by Icon.
        /// </summary>
        private readonly DrawingImage _icon =
            MediaHelpers.LoadDrawing("pack://application:,,,/SurveyRoutes;component/Images/survey_routes_legend_32.xaml");
    }
}
