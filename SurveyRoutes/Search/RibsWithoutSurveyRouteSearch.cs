/*
 * A search query that lists living airways not linked to any survey route. It gathers every rib Id
 * referenced by route nodes, then returns the living ribs whose Id is absent. The name,
 * description and category switch between English and Russian on each read of
 * IoC.LanguageIsEnglish.
 */
using System.Linq;
using System.Collections.Generic;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;
using SurveyRoutes.Scene.Templates.Node;

namespace SurveyRoutes.Search
{
    internal class RibsWithoutSurveyRouteSearch : ISearchQuery
    {
        public string DisplayName => IoC.LanguageIsEnglish
            ? "Airways without survey routes"
            : "Выработки без маршрута обследования";

        public string Description =>
            IoC.LanguageIsEnglish
                ? "Highlighting airways that are not linked to any of the existing survey routes."
                : "Подсветка выработок, которые не привязаны ни к одному из существующих маршрутов обследования.";

        public string Category => IoC.LanguageIsEnglish ? "Accidents" : "Аварии";

        public double CategoryOrderIndex => 2.2;

        public IList<ITextSearchable> Search()
        {
            // Only route nodes (item code 9674) are read; copies are not. An airway linked to
            // several routes is kept once (Distinct), so the keys stay unique.
            var surveyRouteRibIds = IoC.Scene.Nodes(VisualSurveyRoute.CodeValue)
                .SelectMany(p => SurveyRouteProperties.Ribs(p))
                .Select(r => r.RibId).Distinct().ToDictionary(id => id, id => id);

            // The dictionary serves only as an Id lookup. Only ribs of branch type Living are
            // checked, so ribs of other branch types are never reported.
            return IoC.Scene.Ribs(RibBranchTypes.Living)
                .Where(rib => !surveyRouteRibIds.ContainsKey(rib.Id))
                .Cast<ITextSearchable>().ToList();
        }
    }
}
