/*
 * Contract for a render template, ranked by Priority, that can give a route node a border colour
 * and thickness, both nullable.
 */
using System.Windows;
using System.Windows.Media;
using ERP.MineSoftShell.Common;

namespace SurveyRoutes.Services.Templates
{
    public interface ISurveyRouteRenderTemplate
    {
        bool IsApplicable { get; }
        
        double Priority { get; }

        Color? BorderColor(INode surveyRoute);
        
        Thickness? BorderThickness(INode surveyRoute);
    }
}
