/*
 * Represents one survey route as a row of the routes panel. It exposes the route's name, border
 * style and one column value per applicable indicator, plus menu commands that show, edit, attach
 * or detach airways, select the attached airways and delete the route. Border colour and thickness
 * come from the highest-priority applicable template of the survey route service.
 * UpdateColumnValuesList rebuilds the cells, while Refresh only re-raises bound properties and
 * refreshes the existing cells, so when the set of indicators changes both must run, as the parent
 * panel does. Deletion is handed to the parent, which owns the row list.
 */
namespace SurveyRoutes.UI.Panel
{
    using ERP.MineSoftShell.Common;
    using Ninject;
    using SurveyRoutes.Services;
    using SurveyRoutes.Services.Indicators;
    using SurveyRoutes.UI.Panel.Columns;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;

    internal class SurveyRouteVM : ViewModelBase
    {
        /// <summary>
        /// Parent panel that owns this row; it is used only for deletion, so confirmation and
        /// removal happen where the list is kept.
        /// </summary>
        private readonly SurveyRoutesPanelVM _parentVM;

        /// <summary>
        /// Backing list for ColumnValues, cleared and refilled as a whole by
        /// UpdateColumnValuesList.
        /// </summary>
        private readonly SmartCollection<SurveyRouteColumnValueVM> _columnValues = new();
        private bool _isSelected;
        private bool _menuIsOpen;
        private readonly ISurveyRouteService _service;

        public SurveyRouteVM(INode surveyRoute, SurveyRoutesPanelVM parentVM)
        {
            SurveyRoute = surveyRoute ?? throw new ArgumentNullException(nameof(surveyRoute));
            _parentVM = parentVM ?? throw new ArgumentNullException(nameof(parentVM));

            // Read once here; Show and SelectTargetRibs read the service's Default instance again
            // directly.
            _service = SurveyRoutes.Services.SurveyRouteService.Default;

            // Cells are built at construction so the row has values as soon as the panel lists it.
            UpdateColumnValuesList();
        }

        public INode SurveyRoute { get; private set; }
        
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value)
                {
                    return;
                }

                _isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        public string DisplayName => Object_Properties.SurveyRouteProperties.RouteDisplayName(SurveyRoute);

        /// <summary>
        /// OrderBy sorts priorities ascending, so LastOrDefault takes the applicable template with
        /// the largest Priority; for priorities 1, 5 and 3 the template with 5 wins. If no template
        /// applies, the colour is light gray.
        /// </summary>
        public Color BorderColor => _service.Templates().Where(t => t.IsApplicable).OrderBy(t => t.Priority).LastOrDefault()?.BorderColor(SurveyRoute) ?? Colors.LightGray;

        /// <summary>
        /// Uses the same template choice as BorderColor, with a thickness of 1.0 on every side when
        /// none applies. Both values are recomputed on each read but reach the view only when
        /// Refresh raises their notifications.
        /// </summary>
        public Thickness BorderThickness => _service.Templates().Where(t => t.IsApplicable).OrderBy(t => t.Priority).LastOrDefault()?.BorderThickness(SurveyRoute) ?? new Thickness(1.0);

        /// <summary>
        /// A new read-only wrapper is made on each read; it wraps _columnValues, so it still
        /// reflects later changes to it.
        /// </summary>
        public ReadOnlyObservableCollection<SurveyRouteColumnValueVM> ColumnValues => new(_columnValues);

        public bool MenuIsOpen
        {
            get => _menuIsOpen;
            set
            {
                if (_menuIsOpen == value)
                {
                    return;
                }

                _menuIsOpen = value;
                RaisePropertyChanged(nameof(MenuIsOpen));
            }
        }

        #region ShowCommand
        private RelayCommand _showCommand;

        public ICommand ShowCommand
        {
            get
            {
                return _showCommand ??= new RelayCommand(_ =>
                {
                    Show();
                });
            }
        }

        private void Show()
        {
            // Closes the row menu, stores the route in the service, then enables the display mode
            // that shows the selected survey route.
            MenuIsOpen = false;
            SurveyRoutes.Services.SurveyRouteService.Default.ShownSurveyRoute = SurveyRoute;
            IoC.Scene.EnableDisplayMode(Scene.Display_Modes.ShowSelectedSurveyRouteMode.ModeId);
        }

        #endregion

        #region EditCommand
        private RelayCommand _editCommand;

        public ICommand EditCommand
        {
            get
            {
                return _editCommand ??= new RelayCommand(_ =>
                {
                    Edit();
                });
            }
        }

        internal void Edit()
        {
            // The selection command is executed and registered, then the shell is asked to show
            // the properties panel for the newly selected route.
            new SetSelectedObjectCommand(SurveyRoute).Execute().Register();
            IoC.Shell.RaiseShellEvent(ShellEvents.ShowPropertiesPanelEventId);
        }

        #endregion

        #region AttachRibsCommand
        private RelayCommand _attachRibsCommand;

        public ICommand AttachRibsCommand
        {
            get
            {
                return _attachRibsCommand ??= new RelayCommand(_ =>
                {
                    AttachSelectedRibs();
                });
            }
        }

        private void AttachSelectedRibs()
        {
            MenuIsOpen = false;

            // The command is executed and then registered; after execution it reports how many
            // airways were attached, and that count fills the notification.
            var command = new Scene.Commands.Add.AddRibsToSurveyRouteCommand(SurveyRoute);
            command.Execute();
            command.Register();

            var title = IoC.LanguageIsEnglish ? "Survey routes" : "Маршруты обследования";
            var text = IoC.LanguageIsEnglish ? "{0} airways were attached." : "Было привязано {0} выработок.";
            IoC.Notification.Notify(title, string.Format(text, command.AttachedRibsCount));

            // Refreshes the row so its name, border and cells show values computed after the
            // attachment.
            Refresh();
        }

        #endregion

        #region SelectTargetRibsCommand
        private RelayCommand _selectTargetRibsCommand;

        public ICommand SelectTargetRibsCommand
        {
            get
            {
                return _selectTargetRibsCommand ??= new RelayCommand(_ =>
                {
                    SelectTargetRibs();
                });
            }
        }

        private void SelectTargetRibs()
        {
            MenuIsOpen = false;

            // Materialized into an array before it is handed to the selection command.
            var ribs = SurveyRoutes.Services.SurveyRouteService.Default.SurveyRouteRibs(SurveyRoute).ToArray();
            // Clears the current selection and selects only this route's airways. Unlike attach
            // and detach, this command is executed but not registered.
            new ClearAndSelectCommand(IoC.LanguageIsEnglish ? "Selecting survey route's airways"
                : "Выделение выработок у маршрута обследования",
                ribs).Execute();
        }
        #endregion

        #region DetachRibsCommand
        private RelayCommand _detachRibsCommand;

        public ICommand DetachRibsCommand
        {
            get
            {
                return _detachRibsCommand ??= new RelayCommand(_ =>
                {
                    DetachSelectedRibs();
                });
            }
        }

        private void DetachSelectedRibs()
        {
            MenuIsOpen = false;

            // Mirrors attaching: the command is executed, then registered, and its detached count
            // is reported before the row refreshes.
            var command = new Scene.Commands.Remove.RemoveRibsFromSurveyRouteCommand(SurveyRoute);
            command.Execute();
            command.Register();

            var title = IoC.LanguageIsEnglish ? "Survey routes" : "Маршруты обследования";
            var text = IoC.LanguageIsEnglish ? "{0} airways were dettached." : "Было отсоединено {0} выработок.";
            IoC.Notification.Notify(title, string.Format(text, command.DetachedRibsCount));

            Refresh();
        }
        #endregion

        #region DeleteCommand
        private RelayCommand _deleteCommand;

        public ICommand DeleteCommand
        {
            get
            {
                return _deleteCommand ??= new RelayCommand(_ =>
                {
                    Delete();
                });
            }
        }

        private void Delete()
        {
            // The parent asks for confirmation, and this row stays in the list if the user
            // declines.
            _parentVM.RemoveSurveyRoute(this);
        }

        #endregion

        internal void UpdateColumnValuesList()
        {
            // Rebuilt from scratch: each applicable indicator, sorted by OrderIndex, gets a new
            // cell for this route. The panel builds its headers with the same filter and order, so
            // cells line up with headers.
            _columnValues.Clear();
            _columnValues.AddRange(
                IoC.Default.GetAll<ISurveyRouteIndicator>()
                    .Where(i => i.IsApplicable)
                    .OrderBy(i => i.OrderIndex)
                    .Select(i => new SurveyRouteColumnValueVM(SurveyRoute, i))
            );
        }

        /// <summary>
        /// Does not query the indicators again, so call UpdateColumnValuesList first if the set of
        /// applicable indicators may have changed.
        /// </summary>
        public void Refresh()
        {
            RaisePropertyChanged(nameof(DisplayName));
            RaisePropertyChanged(nameof(BorderColor));
            RaisePropertyChanged(nameof(BorderThickness));

            foreach (var columnValueVM in _columnValues)
            {
                columnValueVM.Refresh();
            }
        }
    }
}
