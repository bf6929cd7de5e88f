/*
 * Rib pre-render template that, while the survey-route-colour-on-ribs display mode is on,
 * recolours a rib's inner pen with the background colour of the survey route that paints it.
 */
using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;
using SurveyRoutes.Scene.Display_Modes.Ribs;

namespace SurveyRoutes.Scene.Templates.Rib
{
    internal class SurveyRouteColorInsideRibTemplate : RibPreRenderTemplateBase
    {
        public override double OrderIndex
        {
            get { return 10; }
        }

        public override void Render(IRib rib, System.Windows.Media.DrawingContext ctx)
        {
            // Ribs flagged to ignore colour templates keep their pen.
            if (rib.IgnoresColorTemplates) return;
            if (Scene.HasDisplayModeEnabled(DisplaySurveyRouteColorOnRibsMode.ModeId))
            {
                INode surveyRoute = RibProperties.PaintingSurveyRoute(rib);
                ISurveyRouteRib surveyRouteRib = surveyRoute != null
                    ? SurveyRouteProperties.Rib(surveyRoute, rib.Id)
                    : null;

                // The colour applies only when the painting route has an entry for this rib's id
                // and that entry has a colour; otherwise the inner pen is left untouched.
                if (surveyRouteRib != null && surveyRouteRib.HasColor)
                {
                    rib.InnerPen = RenderCache.Pen(rib.InnerPen,
                        RenderCache.SolidColorBrush(SurveyRouteProperties.Background(surveyRoute), 1));
                }
            }
        }
    }
}
