/*
 * Declares the display mode that SurveyRouteTotalRibLengthIndicator checks by IdValue, so the
 * total-length column is applicable only while this mode is enabled. The name and description
 * switch language on IoC.LanguageIsEnglish.
 */
using System;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Services.Display_Modes;

namespace SurveyRoutes.Survey_Routes.Display_Modes
{
    internal class DisplaySurveyRouteTotalRibLengthMode : DisplaySurveyRouteRibsMode
    {
        /// <summary>
        /// Referenced statically by the indicator's IsApplicable, not through an instance.
        /// </summary>
        public static readonly Guid IdValue = new Guid("5f9a974d-18c3-486b-b8c2-77011a18befb");

        public override Guid Id => IdValue;

        public override Guid ExclusiveTokenId => new Guid("3b3b664f-bbea-426e-aa42-011f6b8d196c");

        public override string DisplayName => IoC.LanguageIsEnglish ? "Total airway length" : "Общая длина выработок";

        public override string Description => IoC.LanguageIsEnglish ? "Displays total airway length for each survey route." : "Отображение суммарных длин всех выработок у маршрутов обследования.";
    }
}
