/*
 * Declares a rib display mode, off by default and filed under the rib subcategory, for filling
 * ribs with the colors of their survey routes. It carries only ids, labels and defaults; no
 * drawing happens here.
 */
using System;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;

namespace SurveyRoutes.Scene.Display_Modes.Ribs
{
    internal class DisplaySurveyRouteColorOnRibsMode : ErPlanDisplayMode
    {
        public static readonly Guid ModeId = new Guid("78f82f08-c9ad-4a51-bea7-fe2f4041df2d");

        /// <summary>
        /// Differs from the borders mode's token, so the two rib color modes hold distinct
        /// exclusive tokens.
        /// </summary>
        public static readonly Guid ModeExclusiveTokenId = new Guid("117e56ee-d26f-4436-9cf5-45d852a12b87");

        #region ISceneDisplayMode

        public override bool IsEnabledByDefault => false;
        public override Guid Id => ModeId;
        public override string DisplayName => IoC.LanguageIsEnglish ? "Survey route's color inside" : "Цвет маршрута обследования внутри";
        public override string Description => IoC.LanguageIsEnglish
            ? "Paints airways in the colors of their survey routes."
            : "Внутренняя закраска выработок в цвет тех маршрутов обследования, к которым они прикреплены.";
        public override DisplayModeSubCategories SubCategory => DisplayModeSubCategories.Ribs;
        public override Guid ExclusiveTokenId => ModeExclusiveTokenId;

        #endregion
    }
}
