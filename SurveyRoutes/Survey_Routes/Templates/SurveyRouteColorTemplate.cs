/*
 * While DisplaySurveyRouteColorMode is enabled, supplies a border for each survey route in the
 * route's background color, read from SurveyRouteProperties.
 */
using System.Windows;
using System.Windows.Media;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;
using SurveyRoutes.Services;
using SurveyRoutes.Services.Templates;
using SurveyRoutes.Survey_Routes.Display_Modes;

namespace SurveyRoutes.Survey_Routes.Templates
{
    internal class SurveyRouteColorTemplate : ISurveyRouteRenderTemplate
    {
        public bool IsApplicable => SurveyRouteService.Default.HasDisplayModeEnabled(DisplaySurveyRouteColorMode.IdValue);

        public double Priority => 1;

        public Color? BorderColor(INode surveyRoute)
        {
            // A null background passes through as a null border color.
            return SurveyRouteProperties.Background(surveyRoute);
        }

        public Thickness? BorderThickness(INode surveyRoute)
        {
            // WPF order is left, top, right, bottom, giving a 5-unit left edge and 1-unit top,
            // right and bottom edges.
            return new Thickness(5, 1, 1, 1);
        }
    }
}
