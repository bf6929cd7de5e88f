/*
 * Adds a per-route column of horizontal airway length, computed by
 * SurveyRouteService.Default.CalculateHorizontalRibsLength and treated as a RibLengthQuantity.
 * IsApplicable ties the column to DisplaySurveyRouteHorizontalRibLengthMode being enabled in that
 * same service.
 */
using System;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Services;
using SurveyRoutes.Services.Indicators;
using SurveyRoutes.Survey_Routes.Display_Modes;

namespace SurveyRoutes.Survey_Routes.Indicators
{
    internal class SurveyRouteHorizontalRibLengthIndicator : SurveyRouteQuantityIndicator
    {
        public static readonly Guid IdValue = new Guid("4595e542-4f03-4a2a-9c4d-77e8a576c0a9");

        public override Guid Id => IdValue;

        public override string DisplayName => IoC.LanguageIsEnglish ? "Horizontal airway length" : "Длина горизонтальных выработок";

        /// <summary>
        /// A short label, while DisplayName is the full text that SurveyRouteColumnHeaderVM exposes
        /// as the header's Description.
        /// </summary>
        public override string ColumnHeader => IoC.LanguageIsEnglish ? "L hor" : "L гор";

        /// <summary>
        /// The shown indicators use horizontal 1, inclined 2, vertical 3, total 4 and time 5.
        /// </summary>
        public override double OrderIndex => 1;

        protected override Guid QuantityId => RibLengthQuantity.IdValue;

        public override bool IsApplicable => SurveyRouteService.Default.HasDisplayModeEnabled(DisplaySurveyRouteHorizontalRibLengthMode.IdValue);

        protected override double? Value(INode surveyRoute)
        {
            // A null route fails here with ArgumentNullException rather than inside the service.
            if (surveyRoute == null) throw new ArgumentNullException(nameof(surveyRoute));

            return SurveyRouteService.Default.CalculateHorizontalRibsLength(surveyRoute);
        }
    }
}
