/*
 * Panel item for one display mode. Its names come from the mode, and IsEnabled has no field of its
 * own: it reads and writes the enabled state that SurveyRouteService.Default keeps under the
 * mode's Id. Setting it updates the service, notifies its own binding, and then asks the parent
 * panel to update all modes.
 */
using System;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Services;
using SurveyRoutes.Services.Display_Modes;

namespace SurveyRoutes.UI.Panel.Display_Modes
{
    internal class SurveyRouteDisplayModeVM : ViewModelBase
    {
        private readonly ISurveyRouteService _service;

        public SurveyRouteDisplayModeVM(ISurveyRouteDisplayMode displayMode, SurveyRoutesPanelVM parentVM)
        {
            DisplayMode = displayMode ?? throw new ArgumentNullException(nameof(displayMode));
            ParentVM = parentVM ?? throw new ArgumentNullException(nameof(parentVM));

            _service = SurveyRouteService.Default;

            // Because the state lives in the service, a scene reload only needs the binding told
            // to re-read IsEnabled.
            IoC.Scene.SceneReloaded += (o, e) => UpdateIsEnabled();
        }

        public SurveyRoutesPanelVM ParentVM { get; private set; }
        public ISurveyRouteDisplayMode DisplayMode { get; private set; }

        public string DisplayName => DisplayMode.DisplayName;
        public string Description => DisplayMode.Description;
        public string CategoryName => DisplayMode.CategoryName;

        public bool IsEnabled
        {
            get { return _service.HasDisplayModeEnabled(DisplayMode.Id); }
            set
            {
                if (value)
                {
                    _service.EnableDisplayMode(DisplayMode.Id);
                }
                else
                {
                    _service.DisableDisplayMode(DisplayMode.Id);
                }
                // The service is changed before these calls, so the re-read and the parent's
                // update both see the new state.
                RaisePropertyChanged(nameof(IsEnabled));
                ParentVM.UpdateAllModes();
            }
        }

        internal void UpdateIsEnabled()
        {
            RaisePropertyChanged(nameof(IsEnabled));
        }
    }
}
