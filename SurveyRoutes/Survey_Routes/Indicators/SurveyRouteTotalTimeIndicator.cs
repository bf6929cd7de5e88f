/*
 * Adds a per-route survey time column from SurveyRouteService.Default.CalculateRibsTime. It is
 * handled as a TimeQuantity, unlike the four length columns, and is applicable only while
 * DisplaySurveyRouteTotalTimeMode is enabled.
 */
using System;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Services;
using SurveyRoutes.Services.Indicators;
using SurveyRoutes.Survey_Routes.Display_Modes;

namespace SurveyRoutes.Survey_Routes.Indicators
{
    internal class SurveyRouteTotalTimeIndicator : SurveyRouteQuantityIndicator
    {
        public static readonly Guid IdValue = new Guid("eae478e0-06c7-4c25-8562-a80c2c963e7a");

        public override Guid Id => IdValue;

        public override string DisplayName => IoC.LanguageIsEnglish ? "Survey time" : "Продолжительность обследования";

        /// <summary>
        /// The same header in both languages; only DisplayName is translated.
        /// </summary>
        public override string ColumnHeader => "T";

        /// <summary>
        /// The highest OrderIndex among the shown indicators, after the four length columns at 1 to
        /// 4.
        /// </summary>
        public override double OrderIndex => 5;

        protected override Guid QuantityId => TimeQuantity.IdValue;

        public override bool IsApplicable => SurveyRouteService.Default.HasDisplayModeEnabled(DisplaySurveyRouteTotalTimeMode.IdValue);

        protected override double? Value(INode surveyRoute)
        {
            // Null is rejected before the service call.
            if (surveyRoute == null) throw new ArgumentNullException(nameof(surveyRoute));

            return SurveyRouteService.Default.CalculateRibsTime(surveyRoute);
        }
    }
}
