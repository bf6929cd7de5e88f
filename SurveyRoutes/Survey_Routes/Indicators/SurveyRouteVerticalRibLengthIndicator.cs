/*
 * Adds a per-route column of vertical airway length from
 * SurveyRouteService.Default.CalculateVerticalRibsLength, treated as a RibLengthQuantity. The
 * column is applicable only while DisplaySurveyRouteVerticalRibLengthMode is enabled.
 */
using System;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Services;
using SurveyRoutes.Services.Indicators;
using SurveyRoutes.Survey_Routes.Display_Modes;

namespace SurveyRoutes.Survey_Routes.Indicators
{
    internal class SurveyRouteVerticalRibLengthIndicator : SurveyRouteQuantityIndicator
    {
        public static readonly Guid IdValue = new Guid("9f94e2b3-c8fa-470f-90f2-75c74475cdd9");

        public override Guid Id => IdValue;

        public override string DisplayName => IoC.LanguageIsEnglish ? "Vertical airway length" : "Длина вертикальных выработок";

        public override string ColumnHeader => IoC.LanguageIsEnglish ? "L ver" : "L вер";

        /// <summary>
        /// Sits between inclined (2) and total (4) among the shown indicators.
        /// </summary>
        public override double OrderIndex => 3;

        /// <summary>
        /// Same quantity as the other length columns, so they share its handling.
        /// </summary>
        protected override Guid QuantityId => RibLengthQuantity.IdValue;

        public override bool IsApplicable => SurveyRouteService.Default.HasDisplayModeEnabled(DisplaySurveyRouteVerticalRibLengthMode.IdValue);

        protected override double? Value(INode surveyRoute)
        {
            // Throws on null rather than passing it to the service.
            if (surveyRoute == null) throw new ArgumentNullException(nameof(surveyRoute));

            return SurveyRouteService.Default.CalculateVerticalRibsLength(surveyRoute);
        }
    }
}
