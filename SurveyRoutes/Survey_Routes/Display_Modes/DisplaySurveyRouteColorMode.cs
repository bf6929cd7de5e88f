/*
 * Declares the display mode that SurveyRouteColorTemplate checks by IdValue before it draws route
 * borders in the route's color. The name and description are English when IoC.LanguageIsEnglish is
 * true and Russian otherwise.
 */
using System;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Services.Display_Modes;

namespace SurveyRoutes.Survey_Routes.Display_Modes
{
    internal class DisplaySurveyRouteColorMode : DisplaySurveyRouteVisualizationMode
    {
        public static readonly Guid IdValue = new Guid("abd69f8c-bdde-45a5-a35b-d2eb5cb80741");

        public override Guid Id => IdValue;

        /// <summary>
        /// Built from the same literal on every read, so the value never changes, and it differs
        /// from IdValue.
        /// </summary>
        public override Guid ExclusiveTokenId => new Guid("f882bf38-73a3-4399-a62a-476f352a53b6");

        public override string DisplayName => IoC.LanguageIsEnglish ?"Survey route color" : "Цвет маршрута обследования";

        public override string Description => IoC.LanguageIsEnglish ? "Using a survey route color as the border color." : "Отображение цвета маршрута обследования в качестве рамки.";
    }
}
