using ERP.MineSoftShell.Common;
using SurveyRoutes.Scene.Templates.Node;

namespace SurveyRoutes
{
    /// <summary>
    /// Tells survey route nodes (item code 9674) and their copies (9675) from other nodes.
    /// </summary>
    public static class SurveyRouteNodeExtensions
    {
        public static bool IsSurveyRoute(this INode node)
        {
            return node.ItemCode == VisualSurveyRoute.CodeValue;
        }

        public static bool IsSurveyRouteOrCopy(this INode node)
        {
            return node.ItemCode == VisualSurveyRoute.CodeValue || node.ItemCode == VisualSurveyRouteCopy.CodeValue;
        }
    }
}
