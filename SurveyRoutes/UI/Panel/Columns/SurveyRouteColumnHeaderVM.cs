/*
 * View model for one indicator column header. It exposes the indicator's short ColumnHeader as the
 * header text and its full DisplayName as Description, and rejects a null indicator.
 */
using System;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Services.Indicators;

namespace SurveyRoutes.UI.Panel.Columns
{
    internal class SurveyRouteColumnHeaderVM : ViewModelBase
    {
        public SurveyRouteColumnHeaderVM(ISurveyRouteIndicator indicator)
        {
            Indicator = indicator ?? throw new ArgumentNullException(nameof(indicator));
        }

        public ISurveyRouteIndicator Indicator { get; private set; }
        public string Header => Indicator.ColumnHeader;
        public string Description => Indicator.DisplayName;
    }
}
