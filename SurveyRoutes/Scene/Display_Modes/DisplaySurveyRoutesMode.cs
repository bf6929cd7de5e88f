/*
 * Declares the display mode for survey routes, disabled by default and filed under the
 * survey-route subcategory. The route template returns this id, and its IsVisible checks whether
 * this mode is enabled. The copy template forwards IsVisible to it, so turning the mode off hides
 * duplicates as well.
 */
using System;
using ERP.MineSoftShell.Common;

namespace SurveyRoutes.Scene.Display_Modes
{
    internal class DisplaySurveyRoutesMode : ErPlanDisplayMode
    {
        public static readonly Guid ModeId = new Guid("a79d6985-c2b0-4b12-a15a-3add3b24d685");

        public static readonly Guid ModeExclusiveTokenId = new Guid("91af08cf-7a35-4ccd-9c74-388342cade25");

        #region ISceneDisplayMode

        public override bool IsEnabledByDefault => false;

        public override Guid Id => ModeId;

        public override string DisplayName => IoC.LanguageIsEnglish ? "Survey routes" : "Маршруты обследования";
        public override string Description => IoC.LanguageIsEnglish ? "Displays survey routes." : "Включение или отключение отображения маршрутов обследования ВГСЧ.";

        public override DisplayModeSubCategories SubCategory => DisplayModeSubCategories.SurveyRoute;
        public override Guid ExclusiveTokenId => ModeExclusiveTokenId;


        #endregion
    }
}
