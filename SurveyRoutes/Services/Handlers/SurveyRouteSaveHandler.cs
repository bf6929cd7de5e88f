/*
 * A save hook that writes survey routes through the shared SurveyRouteService.
 */
using ERP.MineSoftShell.Common;

namespace SurveyRoutes.Services.Handlers
{
    internal class SurveyRouteSaveHandler : ISaveHandler
    {
        public void Save(IDataProvider dataProvider) => SurveyRouteService.Default.Save(dataProvider);
    }
}
