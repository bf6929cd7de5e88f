/*
 * Rib border pre-render template that, while the colour-on-borders display mode is enabled,
 * replaces a rib's border pen with one using the painting survey route's background colour.
 */
using System.Windows.Media;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;
using SurveyRoutes.Scene.Display_Modes.Ribs;

namespace SurveyRoutes.Scene.Templates.Rib
{
#pragma warning disable CS1591 // Отсутствует комментарий XML для открытого видимого типа или члена
    internal class SurveyRouteColorOnBordersTemplate : RibBorderPreRenderTemplateBase
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
    {
        public override double OrderIndex
        {
            get { return 1; }
        }

        /// <summary>
        /// Unlike the inner-pen template, only the display mode and the presence of a painting
        /// route are checked here; no per-rib colour flag is consulted.
        /// </summary>
        public override void Render(IRib rib, DrawingContext ctx)
        {
            if (!IoC.Scene.HasDisplayModeEnabled(DisplaySurveyRouteColorOnRibBordersMode.ModeId)) return;
            INode surveyRoute = RibProperties.PaintingSurveyRoute(rib);
            // Ribs without a painting survey route keep their existing border pen.
            if (surveyRoute != null)
            {
                rib.BorderPen = IoC.RenderCache.Pen(
                    rib.BorderPen,
                    IoC.RenderCache.SolidColorBrush(
                        SurveyRouteProperties.Background(surveyRoute),
                        1));
            }
        }
    }
}
