/*
 * Runs a left-hand shell panel that lists the scene's survey routes through a SurveyRoutesPanelVM
 * held in DataContext. Activate refreshes that view model and subscribes to scene and shell
 * events, and Deactivate removes those handlers and turns off the selected-route display mode.
 * Each scene add, remove or change event is first checked for ribs or rib nodes. If any are
 * present, only the indicators are recalculated. Otherwise each survey-route node in the event is
 * added to, removed from or refreshed in the view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Scene.Display_Modes;
using MouseButtonEventArgs = System.Windows.Input.MouseButtonEventArgs;

// ReSharper disable once CheckNamespace
namespace SurveyRoutes.UI.Panel
{
    public partial class SurveyRoutesPanel : IShellPanel
    {
        /// <summary>
        /// Shared statically so the panel's identifier can be read without an instance; Id returns
        /// this same value.
        /// </summary>
        public static readonly Guid IdValue = new Guid("8cdef07a-2124-4bff-8b45-96dfcc9f9f74");
        public Guid Id => IdValue;
        public string ContainerName => "LeftPanel";
        /// <summary>
        /// Evaluated on every read, so the header follows the current shell language; any
        /// non-English setting gets the Russian text.
        /// </summary>
        public string ShortHeader => IoC.LanguageIsEnglish ? "Survey routes" : "Маршруты обследования";
        public double OrderIndex => 2.5;
        public FrameworkElement UI => this;
        public bool PanelIsVisible { get; set; }
        public bool IsForEditModeOnly => false;

        public SurveyRoutesPanel()
        {
            InitializeComponent();
            PanelIsVisible = true;
        }

        public void Initialize()
        {
            // Replaces any earlier view model; until this runs, the scene and shell handlers find
            // no view model and do nothing.
            ViewModel = new SurveyRoutesPanelVM();
        }

        /// <summary>
        /// The view model lives only in DataContext, so XAML bindings and this code share one
        /// instance; the getter yields null if DataContext holds another type.
        /// </summary>
        private SurveyRoutesPanelVM ViewModel
        {
            get => DataContext as SurveyRoutesPanelVM;
            set => DataContext = value;
        }

        public void Activate()
        {
            // Refreshing before subscribing makes the list match the current scene before
            // incremental events start to arrive.
            ViewModel?.Update();
            IoC.Scene.SceneReloaded += ReloadScene;

            IoC.Scene.VisualObjectAdded += AddVisualObjects;
            IoC.Scene.VisualObjectRemoved += RemoveVisualObjects;
            IoC.Scene.VisualObjectChanged += ChangeVisualObjects;
            IoC.Shell?.SubscribeShellEvent(ShellEventHandler);
        }

        public void Deactivate()
        {
            IoC.Scene.SceneReloaded -= ReloadScene;
            IoC.Scene.VisualObjectAdded -= AddVisualObjects;
            IoC.Scene.VisualObjectRemoved -= RemoveVisualObjects;
            IoC.Scene.VisualObjectChanged -= ChangeVisualObjects;
            IoC.Shell.OnShellEvent -= ShellEventHandler;
            // Hiding the panel also switches off the display mode that highlights the selected
            // survey route.
            IoC.Scene.DisableDisplayMode(ShowSelectedSurveyRouteMode.ModeId, false);
        }

        private void ReloadScene(object sender, SceneReloadedArgs e)
        {
            ViewModel?.Update();
        }

        private void AddVisualObjects(object sender, VisualObjectEventArgs e)
        {
            var objs = e.TargetObjects;

            // Example: an event carrying both a rib and a survey-route node only recalculates
            // indicators, and the route node is not added individually.
            if (UpdatePanelIfNeeded(objs))
                return;

            foreach (var surveyRoute in TargetSurveyRoutes(objs))
                ViewModel?.AddIfNeeded(surveyRoute);
        }

        private void RemoveVisualObjects(object sender, VisualObjectEventArgs e)
        {
            var objs = e.TargetObjects;

            if (UpdatePanelIfNeeded(objs))
                return;

            foreach (var surveyRoute in TargetSurveyRoutes(objs))
                ViewModel?.RemoveIfNeeded(surveyRoute);
        }

        private void ChangeVisualObjects(object sender, VisualObjectEventArgs e)
        {
            var objs = e.TargetObjects;

            if (UpdatePanelIfNeeded(objs))
                return;

            foreach (var surveyRoute in TargetSurveyRoutes(objs))
                ViewModel?.RefreshIfNeeded(surveyRoute);
        }

        /// <summary>
        /// Drops non-INode objects and nodes that are not survey routes; an empty input gives an
        /// empty sequence.
        /// </summary>
        private static IEnumerable<INode> TargetSurveyRoutes(IEnumerable<object> targetObjects) =>
            targetObjects.Where(obj => obj is INode node && node.IsSurveyRoute()).Cast<INode>();

        /// <summary>
        /// Returns true after recalculating indicators when at least one rib, rib end node or rib
        /// inner node is present; false leaves the per-route work to the caller.
        /// </summary>
        private bool UpdatePanelIfNeeded(IEnumerable<object> targetObjects)
        {
            if (!targetObjects.Where(obj => obj is IRib ||
                                            obj is IRibEndNode ||
                                            obj is IRibInnerNode).Any())
                return false;

            ViewModel?.RecalculateIndicators();
            return true;
        }

        private void ShellEventHandler(object sender, ShellEventArgs e)
        {
            // A unit change triggers indicator recalculation; all other shell events are ignored.
            if (e.EventId == ShellEvents.ChangeUnitEventId)
                ViewModel?.RecalculateIndicators();
        }

        private void OnSelectRoute(object sender, MouseButtonEventArgs e)
        {
            // When the handler fires from an element other than a TreeViewItem, every route is
            // unselected.
            if (!(sender is TreeViewItem))
                ViewModel.UnselectedAll();
        }

        private void OnEditRoute(object sender, MouseButtonEventArgs e)
        {
            // Editing starts only on an item that is already selected; marking the event handled
            // stops it from reaching enclosing elements.
            if (!(sender is TreeViewItem item)) return;

            if (!item.IsSelected) return;

            (item.DataContext as SurveyRouteVM)?.Edit();
            e.Handled = true;
        }
    }
}
