/*
 * Declares a rib display mode, filed under the rib subcategory, for painting rib borders in the
 * color of their attached survey routes. Unlike the neighbouring modes it does not override
 * IsEnabledByDefault, so its starting state comes from ErPlanDisplayMode.
 */
using System;
using ERP.MineSoftShell.Common;

namespace SurveyRoutes.Scene.Display_Modes.Ribs
{
    internal class DisplaySurveyRouteColorOnRibBordersMode : ErPlanDisplayMode
    {
        public static readonly Guid ModeId = new Guid("7eeba56c-4198-4a8e-ab1c-774169ae44e0");

        public static readonly Guid ModeExclusiveTokenId = new Guid("77e868c6-14eb-4938-a917-0a5b33554c5a");
        
        #region ISceneDisplayMode

        public override Guid Id => ModeId;
        public override string DisplayName => IoC.LanguageIsEnglish ? "Survey route's color on borders" : "Цвет маршрута обследования на границах";
        public override string Description => IoC.LanguageIsEnglish
            ? "Paints airway borders in the colors of the survey routes."
            : "Закраска границ выработок в цвет тех маршрутов обследования, к которым они прикреплены.";
        public override DisplayModeSubCategories SubCategory => DisplayModeSubCategories.Ribs;
        public override Guid ExclusiveTokenId => ModeExclusiveTokenId;

        #endregion
    }
}
