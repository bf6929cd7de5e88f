using ERP.MineSoftShell.Common;

namespace SurveyRoutes
{
    /// <summary>
    /// Tells survey route nodes (item code 9674) and their copies (9675) from other nodes.
    /// </summary>
    public static class SurveyRouteNodeExtensions
    {
        public static bool IsSurveyRoute(this INode node)
        {
            return node.ItemCode == 9674;
        }

        public static bool IsSurveyRouteOrCopy(this INode node)
        {
            return node.ItemCode == 9674 || node.ItemCode == 9675;
        }
    }
}
