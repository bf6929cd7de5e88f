/*
 * Adds a per-route column of inclined airway length, taken from
 * SurveyRouteService.Default.CalculateInclinedRibsLength and treated as a RibLengthQuantity. The
 * column is applicable only while DisplaySurveyRouteInclinedRibLengthMode is enabled in the
 * service.
 */
using System;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Services;
using SurveyRoutes.Services.Indicators;
using SurveyRoutes.Survey_Routes.Display_Modes;

namespace SurveyRoutes.Survey_Routes.Indicators
{
    internal class SurveyRouteInclinedRibLengthIndicator : SurveyRouteQuantityIndicator
    {
        public static readonly Guid IdValue = new Guid("d4e84cf9-e88b-411b-add8-17fdff11621c");

        public override Guid Id => IdValue;

        public override string DisplayName => IoC.LanguageIsEnglish ? "Inclined airway length" : "Длина наклонных выработок";

        public override string ColumnHeader => IoC.LanguageIsEnglish ? "L inc" : "L нак";

        /// <summary>
        /// Second of the shown indicators, after horizontal 1 and before vertical 3.
        /// </summary>
        public override double OrderIndex => 2;

        /// <summary>
        /// Shared with the other length indicators, while the time indicator uses TimeQuantity.
        /// </summary>
        protected override Guid QuantityId => RibLengthQuantity.IdValue;

        public override bool IsApplicable => SurveyRouteService.Default.HasDisplayModeEnabled(DisplaySurveyRouteInclinedRibLengthMode.IdValue);

        protected override double? Value(INode surveyRoute)
        {
            // Rejects null before the service is called.
            if (surveyRoute == null) throw new ArgumentNullException(nameof(surveyRoute));

            return SurveyRouteService.Default.CalculateInclinedRibsLength(surveyRoute);
        }
    }
}
