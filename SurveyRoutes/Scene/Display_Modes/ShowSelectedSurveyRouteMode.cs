/*
 * Hidden scene mode that, while active, replaces the scene's current algorithm with one that shows
 * the selected survey route, and restores the previous algorithm on deactivation. The handlers are
 * attached only in Initialize. Deactivation clears the route shown by the survey route service. A
 * scene reload also clears it and disables this mode.
 */
using System;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Scene.Algorithms;
using SurveyRoutes.Services;

namespace SurveyRoutes.Scene.Display_Modes
{
    /// <summary>
    /// Режим показа выделенного маршрута обследования
    /// </summary>
    public class ShowSelectedSurveyRouteMode : SceneDisplayModeBase
    {
        public static readonly Guid ModeId = new Guid("e7ad7656-3679-4137-a8a3-2bccfe5f7558");
        public static readonly Guid ModeExclusiveTokenId = new Guid("9cb7a5bd-5de9-4117-b67b-256f09a44dfa");

        /// <summary>
        /// Captured when the object is built, so a deactivation without a prior activation restores
        /// whatever algorithm was current at construction.
        /// </summary>
        private IAlgorithm _prevAlgorithm = IoC.Algorithm.Current;

        public override void Initialize()
        {
            OnActivation += (o, e) =>
            {
                // Stops a repeated activation from saving the show-route algorithm itself as the
                // previous one, which would leave deactivation unable to switch away from it.
                if (IoC.Algorithm.Current is ShowSelectedSurveyRouteAlgorithm) return;
                _prevAlgorithm = IoC.Algorithm.Current;
                IoC.Algorithm.Current = new ShowSelectedSurveyRouteAlgorithm();
            };

            OnDeactivation += (o, e) =>
            {
                SurveyRouteService.Default.ShownSurveyRoute = null;
                IoC.Algorithm.Current = _prevAlgorithm;
            };

            IoC.Scene.SceneReloaded += (o, e) =>
            {
                IoC.Scene.DisableDisplayMode(ModeId, false);
                SurveyRouteService.Default.ShownSurveyRoute = null;
            };
        }

        public override Guid Id => ModeId;
        public override string DisplayName => IoC.Language.Text(CommonUITextModule.HomeId);
        public override string Description => "";
        public override string GroupName => IoC.Language.Text(CommonUITextModule.CommonId);
        public override double GroupIndex => 1.0;
        public override System.Windows.Media.ImageSource GroupIcon => null;
        public override Guid CategoryId => new Guid("6311b78b-c3f7-42a9-a799-6508d913ecd1");
        public override bool IsUIVisible => false;
        public override string CategoryName => "Режимы работы";
        public override double CategoryIndex => 0;
        public override System.Windows.Media.ImageSource LargeCategoryIcon => null;
        public override Guid ExclusiveTokenId => ModeExclusiveTokenId;
    }
}
