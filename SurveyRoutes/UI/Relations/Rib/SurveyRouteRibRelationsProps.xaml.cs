/*
 * Builds the section that lists, for one selected rib, the survey routes linked to it. Initialize
 * takes a snapshot of the applicable selected ribs. It fills the shared _relations collection,
 * which is bound to _lbRelations, only when exactly one rib is selected. Each relation view model
 * is subscribed so that deleting its link removes its row. Hovering a row highlights the related
 * survey route on the scene, and leaving the row removes the highlight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.CodeDom.Compiler;
using System.Collections;

using System.ComponentModel;

using System.Windows.Markup;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;
using SurveyRoutes.UI.Relations.Survey_Route;

namespace SurveyRoutes.UI.Relations.Rib
{
    partial class SurveyRouteRibRelationsProps : IVisualObjectPropertiesSection
    {
        /// <summary>
        /// Item code used in PopulateRibRelations to query the scene for survey route nodes.
        /// </summary>
        private const int SurveyRouteCode = 9674;

        private readonly List<IRib>                       _editedRibs =
            new List<IRib>();
        /// <summary>
        /// Bound as the list box data context; Initialize clears and refills it, and
        /// OnSurveyRouteLinkDeletion shrinks it.
        /// </summary>
        private readonly SmartCollection<RibSurveyRouteRelationVM> _relations =
            new SmartCollection<RibSurveyRouteRelationVM>();

        public SurveyRouteRibRelationsProps()
        {
            InitializeComponent();
        }

        #region IVisualObjectPropertiesSection Members
        public Guid                  Id  => new Guid("BB664B3C-8C37-40cd-9678-13037661F157");
        public double                OrderIndex => 3;

        public string DisplayName
        {
            get
            {
                if (IoC.LanguageIsEnglish)
                { return "Related survey routes"; }

                return "Связи с маршрутами обследования";
            }
        }

        public Guid TabId => new Guid("593D2BF2-180C-4b9d-A80C-0A3AFEDBD4C6");

        public string TabDisplayName
        {
            get
            {
                if (IoC.LanguageIsEnglish)
                { return "Links"; }

                return "Связи";
            }
        }
        public double TabOrderIndex => 4.01;
        public FrameworkElement UI                =>  this;

        public bool IsApplicable(IVisualObject visualObject)
        {
            var rib = visualObject as IRib;
            if (rib == null) { return false; }

            // Only ribs qualify, and only while none of their inner nodes is selected.
            return rib.HasInnerNodeSelected == false;
        }

        /// <summary>
        /// Reads the scene selection again on every access and passes each object through
        /// IsApplicable before narrowing it to IRib.
        /// </summary>
        private IEnumerable<IRib> SelectedRibs => IoC.Scene.SelectedObjects.Where(IsApplicable).OfType<IRib>();


        public void RegisterEventHandlers() { }

        public void Initialize(IVisualObject visualObject)
        {
            _editedRibs.Clear();
            _editedRibs.AddRange(SelectedRibs);

            // The list is rebound and emptied before the selection count checks, so selecting zero
            // or several ribs shows an empty list rather than old relations.
            _lbRelations.DataContext = _relations;
            _relations.Clear();

            if (!_editedRibs.Any()) { return; }
            if (_editedRibs.Count > 1) { return; }

            var rib = _editedRibs.First();

            PopulateRibRelations(rib);
        }

        private void PopulateRibRelations(IRib rib)
        {
            if (rib == null) { throw new ArgumentNullException(nameof(rib)); }

            _relations.Clear();

            // Gathers every rib link of every survey route node, in route display name order, and
            // keeps the links whose RibId matches this rib. For example, routes B and A both
            // linking the rib yield A's link and then B's.
            var links = IoC.Scene.Nodes(SurveyRouteCode).OrderBy(p => SurveyRouteProperties.RouteDisplayName(p)).ToList()
                           .SelectMany(p => SurveyRouteProperties.Ribs(p))
                           .Where(l => l.RibId == rib.Id).ToList();

            // Colored links are added first and uncolored ones second, each group keeping the
            // route-name order; both passes skip links without a SurveyRoute.
            foreach (var link in links.Where(l => l.HasColor))
            {
                if (link.SurveyRoute != null)
                {
                    var relationVM = new SurveyRouteLocationRelationVM(RibSurveyRouteRelationVM.Modes.SurveyRoutes,
                                                                       rib, link.SurveyRoute, link);
                    AddSurveyRouteRelation(relationVM);
                }
            }
            
            foreach (var link in links.Where(l => !l.HasColor))
            {
                if (link.SurveyRoute != null)
                {
                    var relationVM = new SurveyRouteLocationRelationVM(RibSurveyRouteRelationVM.Modes.SurveyRoutes,
                                                                       rib, link.SurveyRoute, link);
                    AddSurveyRouteRelation(relationVM);
                }
                
            }
        }

        private void AddSurveyRouteRelation(RibSurveyRouteRelationVM relationVM)
        {
            // Subscribing before adding lets a deleted link remove its own row from _relations.
            relationVM.LinkWasDeleted += OnSurveyRouteLinkDeletion;

            _relations.Add(relationVM);
        }

        private void OnSurveyRouteLinkDeletion(object sender, EventArgs e)
        {
            var relationVM = (RibSurveyRouteRelationVM) sender;
            // The Contains check makes a repeated deletion event for the same view model harmless.
            if (_relations.Contains(relationVM)) { _relations.Remove(relationVM); }
        }

        public ISceneCommand Save() { return null; }

        public bool PanelIsVisible { get; set; }
        public bool IsResizable => true;

        #endregion
        private void RelationMouseEnter(object sender, MouseEventArgs e)
        {
            var vm = (sender as ListBoxItem)?.DataContext as RibSurveyRouteRelationVM;
            if (vm == null) { return; }


            vm.HighlightSurveyRouteCommand.Execute(null);
        }

        private void RelationMouseLeave(object sender, MouseEventArgs e)
        {
            var vm = (sender as ListBoxItem)?.DataContext as RibSurveyRouteRelationVM;
            if (vm == null) { return; }

            vm.UnhighlightSurveyRouteCommand.Execute(null);
        }
    }
}
