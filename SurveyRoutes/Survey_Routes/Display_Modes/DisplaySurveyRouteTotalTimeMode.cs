/*
 * Declares the display mode that SurveyRouteTotalTimeIndicator checks by IdValue, so the
 * survey-time column is applicable only while this mode is enabled. The texts are English or
 * Russian by IoC.LanguageIsEnglish.
 */
using System;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Services.Display_Modes;

namespace SurveyRoutes.Survey_Routes.Display_Modes
{
    internal class DisplaySurveyRouteTotalTimeMode : DisplaySurveyRouteRibsMode
    {
        public static readonly Guid IdValue = new Guid("549a6696-9bf4-44f7-ad74-691a71785c21");

        public override Guid Id => IdValue;

        /// <summary>
        /// Rebuilt from the same literal on each read, so its value is fixed.
        /// </summary>
        public override Guid ExclusiveTokenId => new Guid("7917934a-6869-4173-8a57-8259dd5d2748");

        public override string DisplayName => IoC.LanguageIsEnglish ? "Survey time" : "Продолжительность обследования";

        public override string Description => IoC.LanguageIsEnglish ? "Displays survey time for each survey route." : "Отображение суммарной продолжительности маршрутов обследования.";
    }
}
