/*
 * Adds a per-route column of total airway length from
 * SurveyRouteService.Default.CalculateTotalRibsLength, treated as a RibLengthQuantity. It is
 * applicable only while DisplaySurveyRouteTotalRibLengthMode is enabled in the service.
 */
using System;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Services;
using SurveyRoutes.Services.Indicators;
using SurveyRoutes.Survey_Routes.Display_Modes;

namespace SurveyRoutes.Survey_Routes.Indicators
{
    internal class SurveyRouteTotalRibLengthIndicator : SurveyRouteQuantityIndicator
    {
        public static readonly Guid IdValue = new Guid("c4cf944b-d079-41a2-891c-18a07e812603");

        public override Guid Id => IdValue;

        public override string DisplayName => IoC.LanguageIsEnglish ? "Total airway length" : "Общая длина выработок";

        public override string ColumnHeader => IoC.LanguageIsEnglish ? "L sum" : "L общ";

        /// <summary>
        /// Follows the horizontal, inclined and vertical indicators (1 to 3) and precedes time at
        /// 5.
        /// </summary>
        public override double OrderIndex => 4;

        protected override Guid QuantityId => RibLengthQuantity.IdValue;

        public override bool IsApplicable => SurveyRouteService.Default.HasDisplayModeEnabled(DisplaySurveyRouteTotalRibLengthMode.IdValue);

        protected override double? Value(INode surveyRoute)
        {
            // A null route throws ArgumentNullException here; the service's nullable result passes
            // through unchanged.
            if (surveyRoute == null) throw new ArgumentNullException(nameof(surveyRoute));

            return SurveyRouteService.Default.CalculateTotalRibsLength(surveyRoute);
        }
    }
}
