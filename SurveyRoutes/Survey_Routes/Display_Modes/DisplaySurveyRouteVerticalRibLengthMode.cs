/*
 * Declares the display mode that SurveyRouteVerticalRibLengthIndicator checks by IdValue, so the
 * vertical-length column is applicable only while this mode is enabled. The name and description
 * are English or Russian by IoC.LanguageIsEnglish.
 */
using System;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Services.Display_Modes;

namespace SurveyRoutes.Survey_Routes.Display_Modes
{
    internal class DisplaySurveyRouteVerticalRibLengthMode : DisplaySurveyRouteRibsMode
    {
        /// <summary>
        /// The indicator reads this static field to test the mode, so both must keep the same
        /// value.
        /// </summary>
        public static readonly Guid IdValue = new Guid("f67314ef-64db-42d0-b301-396364e2774f");

        public override Guid Id => IdValue;

        public override Guid ExclusiveTokenId => new Guid("16bd39ec-1f0e-40ee-be73-f10ba9abc027");

        public override string DisplayName => IoC.LanguageIsEnglish ? "Vertical airway length" : "Длина вертикальных выработок";

        public override string Description => IoC.LanguageIsEnglish ? "Displays total vertical airway length for each survey route." : "Отображение суммарных длин вертикальных выработок у маршрутов обследования.";
    }
}
