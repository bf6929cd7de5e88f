/*
 * Declares the display mode that SurveyRouteInclinedRibLengthIndicator checks by IdValue, so the
 * inclined-length column is applicable only while this mode is enabled in SurveyRouteService. The
 * texts are English or Russian by IoC.LanguageIsEnglish.
 */
using System;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Services.Display_Modes;

namespace SurveyRoutes.Survey_Routes.Display_Modes
{
    internal class DisplaySurveyRouteInclinedRibLengthMode : DisplaySurveyRouteRibsMode
    {
        public static readonly Guid IdValue = new Guid("825bedb5-6a10-4749-b8ca-18c2a4645ca0");

        public override Guid Id => IdValue;

        /// <summary>
        /// A new Guid from one literal on each read, so every read gives an equal value.
        /// </summary>
        public override Guid ExclusiveTokenId => new Guid("56453fb3-c9b3-4c59-94d4-b521df252feb");

        public override string DisplayName => IoC.LanguageIsEnglish ? "Inclined airway length" : "Длина наклонных выработок";

        public override string Description => IoC.LanguageIsEnglish ? "Displays total inclined airway length for each survey route." : "Отображение суммарных длин наклонных выработок у маршрутов обследования.";
    }
}
