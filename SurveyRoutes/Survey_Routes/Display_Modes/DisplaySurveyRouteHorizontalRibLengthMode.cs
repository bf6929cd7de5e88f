/*
 * Declares the display mode whose IdValue SurveyRouteHorizontalRibLengthIndicator passes to
 * HasDisplayModeEnabled, so that length column is applicable only while this mode is enabled. The
 * texts follow IoC.LanguageIsEnglish and are Russian otherwise.
 */
using System;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Services.Display_Modes;

namespace SurveyRoutes.Survey_Routes.Display_Modes
{
    internal class DisplaySurveyRouteHorizontalRibLengthMode : DisplaySurveyRouteRibsMode
    {
        /// <summary>
        /// The indicator reads this static field rather than an instance, so changing it breaks
        /// that link.
        /// </summary>
        public static readonly Guid IdValue = new Guid("6d191e73-afaa-410b-8941-27743c90151f");

        public override Guid Id => IdValue;

        public override Guid ExclusiveTokenId => new Guid("9a036bf6-1640-454b-a56c-84122257cacd");

        public override string DisplayName => IoC.LanguageIsEnglish ? "Horizontal airway length" : "Длина горизонтальных выработок";

        public override string Description => IoC.LanguageIsEnglish ? "Displays total horizontal airway length for each survey route." : "Отображение суммарных длин горизонтальных выработок у маршрутов обследования.";
    }
}
