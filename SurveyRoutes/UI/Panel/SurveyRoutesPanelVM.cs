/*
 * Drives the survey routes panel. It holds one row per route, the column headers for applicable
 * indicators and the available display modes, and keeps the rows in step with the scene through
 * AddIfNeeded, RemoveIfNeeded and RefreshIfNeeded, which match rows by route Id. Headers and each
 * row's cells are built from the same filtered, ordered indicator list, so cells line up with
 * headers. UpdateAllModes rebuilds headers and cells after a mode change, while
 * RecalculateIndicators refreshes rows only when this panel is the one shown. The interpolation
 * option lives in the shared route options and triggers a recalculation when it changes.
 */
namespace SurveyRoutes.UI.Panel
{
    using ERP.MineSoftShell.Common;
    using Ninject;
    using SurveyRoutes.Services.Display_Modes;
    using SurveyRoutes.Services.Indicators;
    using SurveyRoutes.UI.Panel.Columns;
    using SurveyRoutes.UI.Panel.Display_Modes;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;

    internal class SurveyRoutesPanelVM : ViewModelBase
    {
        private readonly SmartCollection<SurveyRouteVM> _surveyRoutes = new();

        private readonly SmartCollection<SurveyRouteColumnHeaderVM> _columnHeaders = new();
        private readonly SmartCollection<SurveyRouteDisplayModeVM> _modes = new();

        public SurveyRoutesPanelVM()
        {
            PopulateModes();
            PopulateColumnHeaders();
            PopulateSurveyRoutes();
        }

        public ReadOnlyObservableCollection<SurveyRouteVM> SurveyRoutes => new(_surveyRoutes);

        public ReadOnlyObservableCollection<SurveyRouteColumnHeaderVM> ColumnHeaders => new(_columnHeaders);

        public ReadOnlyObservableCollection<SurveyRouteDisplayModeVM> Modes => new(_modes);

        /// <summary>
        /// Scans every row and returns the last one with IsSelected set, or null when no row is
        /// selected.
        /// </summary>
        public SurveyRouteVM? SelectedSurveyRoute
        {
            get
            {
                SurveyRouteVM? selected = null;
                foreach (var row in _surveyRoutes)
                {
                    if (row.IsSelected)
                    {
                        selected = row;
                    }
                }

                return selected;
            }
        }

        /// <summary>
        /// Reads and writes the shared options instance rather than a field here. A change triggers
        /// RecalculateIndicators, which does nothing while the panel is hidden.
        /// </summary>
        public bool UseInterpolation
        {
            get => Options.SurveyRouteOptions.Default.UseInterpolation;
            set
            {
                if (value == Options.SurveyRouteOptions.Default.UseInterpolation)
                {
                    return;
                }

                Options.SurveyRouteOptions.Default.UseInterpolation = value;
                RecalculateIndicators();
            }
        }

        private void PopulateModes()
        {
            _modes.Clear();

            // Modes come from the values of the service's display mode dictionary and are sorted
            // by display name.
            var modes = Services.SurveyRouteService.Default.DisplayModes().Values.ToList();
            _modes.AddRange(
                modes
                    .OrderBy(m => m.DisplayName)
                    .Select(m => new SurveyRouteDisplayModeVM(m, this))
            );
        }

        /// <summary>
        /// Each mode first re-evaluates whether it is enabled. Then the headers and every row's
        /// cell list are rebuilt from the indicators that are now applicable, and each row is
        /// refreshed.
        /// </summary>
        internal void UpdateAllModes()
        {
            foreach (var modeVM in _modes)
            {
                modeVM.UpdateIsEnabled();
            }

            PopulateColumnHeaders();

            foreach (var surveyRouteVM in _surveyRoutes)
            {
                surveyRouteVM.UpdateColumnValuesList();
                surveyRouteVM.Refresh();
            }
        }

        private void PopulateSurveyRoutes()
        {
            _surveyRoutes.Clear();

            // Rows are sorted by route display name. Every row is a new object, so earlier
            // selection and menu state is not kept.
            _surveyRoutes.AddRange(Services.SurveyRouteService.Default.Routes.OrderBy(s => Object_Properties.SurveyRouteProperties.RouteDisplayName(s)).Select(s => new SurveyRouteVM(s, this)));
        }

        private void PopulateColumnHeaders()
        {
            _columnHeaders.Clear();

            _columnHeaders.AddRange(
                IoC.Default.GetAll<ISurveyRouteIndicator>()
                    .Where(i => i.IsApplicable)
                    .OrderBy(i => i.OrderIndex)
                    .Select(i => new SurveyRouteColumnHeaderVM(i))
            );
        }

        /// <summary>
        /// Rebuilds headers and rows but leaves the display mode list as it is.
        /// </summary>
        public void Update()
        {
            PopulateColumnHeaders();
            PopulateSurveyRoutes();
        }

        public void AddIfNeeded(INode surveyRoute)
        {
            // Rows are matched by route Id rather than by reference, so a different node object
            // for a listed route is ignored. A new row is appended at the end rather than placed
            // in name order.
            var vm = _surveyRoutes.FirstOrDefault(row => row.SurveyRoute.Id == surveyRoute.Id);

            if (vm == null)
            {
                _surveyRoutes.Add(new SurveyRouteVM(surveyRoute, this));
            }
        }

        public void RemoveIfNeeded(INode surveyRoute)
        {
            // Removes the first row with the same Id; a route that is not listed is ignored.
            var vm = _surveyRoutes.FirstOrDefault(row => row.SurveyRoute.Id == surveyRoute.Id);

            if (vm != null)
            {
                _surveyRoutes.Remove(vm);
            }
        }

        public void RefreshIfNeeded(INode surveyRoute)
        {
            var vm = _surveyRoutes.FirstOrDefault(row => row.SurveyRoute.Id == surveyRoute.Id);
            // Refreshes only the matching row, and does nothing for an unknown route. Unlike
            // RecalculateIndicators, it does not check whether the panel is shown.
            vm?.Refresh();
        }

        /// <summary>
        /// Only the row found by SelectedSurveyRoute is cleared. Any other selected rows stay selected.
        /// </summary>
        internal void UnselectedAll()
        {
            if (SelectedSurveyRoute != null)
            {
                SelectedSurveyRoute.IsSelected = false;
            }
        }

        #region RefreshCommand
        private RelayCommand _refreshCommand;

        public ICommand RefreshCommand
        {
            get
            {
                return _refreshCommand ??= new RelayCommand(_ =>
                {
                    RecalculateIndicators();
                });
            }
        }

        #endregion

        #region DownloadReportCommand
        private RelayCommand _downloadReportCommand;

        public ICommand DownloadReportCommand => _downloadReportCommand ??= new RelayCommand(_ =>
        {
            DownloadReport();
        });

        private static void DownloadReport()
        {
            // Static because the report uses no panel state.
            Services.Reports.SurveyRouteReport.GenerateAndDownload();
        }

        #endregion

        public void RecalculateIndicators()
        {
            // Returns without refreshing when no panel is shown or when another panel is current.
            if (!IoC.Shell.PanelContainerIsVisible ||
                IoC.Shell.PanelContainer.CurrentPanelId != SurveyRoutesPanel.IdValue)
            {
                return;
            }

            foreach (var vm in _surveyRoutes)
            {
                vm.Refresh();
            }
        }

        public void RemoveSurveyRoute(SurveyRouteVM surveyRouteVM)
        {
            if (surveyRouteVM == null)
            {
                throw new ArgumentNullException(nameof(surveyRouteVM));
            }

            var message = IoC.LanguageIsEnglish
              ? "Delete the survey route called '{0}'?"
              : "Удалить маршрут обследования '{0}'?";

            // Asks the user for confirmation, showing the route's display name. Any answer other
            // than Yes leaves both the row and the scene object in place.
            var answer = IoC.MessageBox.ShowAskMessage(string.Format(message, surveyRouteVM.DisplayName), false);

            if (answer != System.Windows.MessageBoxResult.Yes)
            {
                return;
            }

            // The row is removed only if it is still listed, but the scene object is removed in
            // either case.
            if (_surveyRoutes.Contains(surveyRouteVM))
            {
                _surveyRoutes.Remove(surveyRouteVM);
            }

            IoC.Scene.RemoveVisualObject(surveyRouteVM.SurveyRoute);
        }
    }
}
