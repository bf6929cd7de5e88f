/*
 * Node template for duplicate survey routes. It draws exactly like the main route template by
 * delegating to an inner VisualSurveyRoute that shares its parent node. It is tied to the
 * duplicates display mode, hidden from the UI and contributes no legend tiles. Enlarge and Reduce
 * are passed to whatever SurveyRouteProperties.Main returns for the node.
 */
using System.Windows;
using System.Windows.Media;
using ERP.MineSoftShell.Common;

namespace SurveyRoutes.Scene.Templates.Node
{
    public class VisualSurveyRouteCopy : NodeTemplateBase
    {
        public const int CodeValue = 9675;

        /// <summary>
        /// Private drawing delegate, kept on the same parent node by the ParentNode setter.
        /// </summary>
        private readonly VisualSurveyRoute _template = new VisualSurveyRoute();

        public override INode ParentNode
        {
            get => base.ParentNode;
            // The inner template must receive the node too; otherwise its property reads and
            // drawing calls would see no node.
            set
            {
                base.ParentNode = value;
                _template.ParentNode = value;
            }
        }

        public override int Code => CodeValue;

        #region INodeTemplate 

        public override string DisplayName => IoC.LanguageIsEnglish ? "Survey Route's Copy" : "Маршрут обследования-дубль";

        public override string Description => "";

        public override System.Guid? DisplayModeId => Display_Modes.DisplaySurveyRouteCopiesMode.ModeId;
        public override ImageSource Icon => _template.Icon;
        public override Rect Perimeter()
        {
            return _template.Perimeter();
        }

        public override DashStyle RefLinesDashStyle => _template.RefLinesDashStyle;

        public override Color RefLinesColor => _template.RefLinesColor;

        public override bool IsVisible => _template.IsVisible;

        /// <summary>
        /// Returns without a node and draws the halo only when selected. The render-cache check
        /// happens inside the inner template's RenderSurveyRoute.
        /// </summary>
        public override void OnRender(DrawingContext ctx)
        {
            if (ParentNode == null)
                return;

            if (ParentNode.IsSelected) _template.RenderSelection(ctx);

            _template.RenderSurveyRoute(ctx);
        }

        public override INodeTemplate Copy() => new VisualSurveyRouteCopy();

        public override bool IsUIVisible => false;

        public override double OrderIndex => 0.0;

        #endregion

        #region ILegendTileable

        /// <summary>
        /// Reports no legend tiles; the forwarded text and drawing are the main template's if they
        /// are ever requested.
        /// </summary>
        public override int LegendTileCount => 0;

        public override string LegendTileText(int legendTileIndex) => _template.LegendTileText(legendTileIndex);
        public override void OnRenderLegendTile(DrawingContext drawingContext, int legendTileIndex) => _template.OnRenderLegendTile(drawingContext, legendTileIndex);

        #endregion

        /// <summary>
        /// Returns false without a node; otherwise the result is whatever Enlarge returns on the
        /// object SurveyRouteProperties.Main gives for this node.
        /// </summary>
        public override bool Enlarge()
        {
            if (ParentNode == null) return false;
            return Object_Properties.SurveyRouteProperties.Main(ParentNode).Enlarge();
        }

        /// <summary>
        /// Mirrors Enlarge, passing the call to the same object so the size limits come from there.
        /// </summary>
        public override bool Reduce()
        {
            if (ParentNode == null) return false;
            return Object_Properties.SurveyRouteProperties.Main(ParentNode).Reduce();
        }
    }
}
