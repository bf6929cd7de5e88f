/*
 * Declares the scene display mode that toggles drawing of duplicate survey routes. It is off by
 * default and filed under the survey-route subcategory. The copy node template returns this ModeId
 * as its display mode, and the exclusive token id is handed to the display-mode framework.
 */
using System;
using ERP.MineSoftShell.Common;

namespace SurveyRoutes.Scene.Display_Modes
{
    /// <summary>
    /// Режим показа дубликатов маршрутов обследования
    /// </summary>
    public class DisplaySurveyRouteCopiesMode : ErPlanDisplayMode
    {
        public static readonly Guid ModeId = new Guid("525e8b3c-ee01-4805-ae6c-ef8ec72503bf");

        public static readonly Guid ModeExclusiveTokenId = new Guid("d56f3f04-8243-49f9-a967-72a42a72fad5");

        #region ISceneDisplayMode

        public override bool IsEnabledByDefault => false;
        public override Guid Id => ModeId;
        public override string DisplayName => IoC.LanguageIsEnglish ? "Duplicate survey routes" : "Дубликаты маршрутов обследования";
        public override string Description => IoC.LanguageIsEnglish
            ? "Enable or disable the display of duplicate survey routes."
            : "Включение или отключение отображения дубликатов маршрутов обследования.";
        public override DisplayModeSubCategories SubCategory => DisplayModeSubCategories.SurveyRoute;
        public override Guid ExclusiveTokenId => ModeExclusiveTokenId;

        #endregion
    }
}
