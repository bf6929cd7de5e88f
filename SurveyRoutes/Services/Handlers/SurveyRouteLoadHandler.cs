/*
 * A load hook that passes the data provider and the merge option on to the shared
 * SurveyRouteService.
 */
using ERP.MineSoftShell.Common;

namespace SurveyRoutes.Services.Handlers
{
    internal class SurveyRouteLoadHandler : ILoadHandler
    {
        public void Load(IDataProvider dataProvider, bool mergeOption) =>
            SurveyRouteService.Default.Load(dataProvider, mergeOption);
    }
}
