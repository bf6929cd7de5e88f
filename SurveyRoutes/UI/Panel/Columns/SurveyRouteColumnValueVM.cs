/*
 * Wraps one survey route and one indicator as a single table cell. ValueStr asks the indicator to
 * format the route's value on every read, and the two methods re-raise change notifications so
 * that bindings read it again.
 */
using System;
using System.Windows;
using System.Windows.Media;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Services.Indicators;

namespace SurveyRoutes.UI.Panel.Columns
{
    internal class SurveyRouteColumnValueVM : ViewModelBase
    {
        public SurveyRouteColumnValueVM(INode surveyRoute, ISurveyRouteIndicator indicator)
        {
            SurveyRoute = surveyRoute ?? throw new ArgumentNullException(nameof(surveyRoute));
            Indicator = indicator ?? throw new ArgumentNullException(nameof(indicator));
        }

        public ISurveyRouteIndicator Indicator { get; private set; }
        public INode SurveyRoute { get; private set; }
        public string ValueStr => Indicator.ValueStr(SurveyRoute);
        public Color Foreground => Colors.Black;
        public FontWeight FontWeight => FontWeights.Normal;

        internal void Recalculate(Guid tokenId)
        {
            RaisePropertyChanged(nameof(ValueStr));
        }

        internal void Refresh()
        {
            RaisePropertyChanged(nameof(ValueStr));
            RaisePropertyChanged(nameof(Foreground));
            // Foreground is always black and FontWeight always normal, so Refresh differs from
            // Recalculate only in also notifying these two.
            RaisePropertyChanged(nameof(FontWeight));
        }
    }
}
