/*
 * Provides the section that lists the ribs linked to one selected survey route node and lets the
 * user select those ribs on the scene. Initialize resets the schema selection state and takes a
 * snapshot of the applicable selected nodes. It populates _relations only when exactly one node is
 * selected, resolving link rib Ids against the scene ribs and ordering them by distance. A change
 * in the list selection replaces the scene selection through DeselectRibsOnSchema and then
 * SelectRibsOnSchema, which share SelectedItemsOnSchema. Hover highlighting skips rows already
 * selected there, and OnUnloaded clears highlights and turns tab switching back on.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;

namespace SurveyRoutes.UI.Relations.Survey_Route
{
    partial class SurveyRouteRelationsProps : IVisualObjectPropertiesSection
    {
        /// <summary>
        /// A node with either item code counts as a survey route in IsApplicable.
        /// </summary>
        private const int SurveyRouteCode      = 9674;
        private const int SurveyRouteCopyCode  = 9675;

        private readonly List<INode> _editedSurveyRoutes = new List<INode>();
        private readonly SmartCollection<RibSurveyRouteRelationVM> _relations = new SmartCollection<RibSurveyRouteRelationVM>();

        public SurveyRouteRelationsProps()
        {
            InitializeComponent();
        }

        #region IVisualObjectPropertiesSection Members

        public Guid                  Id  => new Guid("9FB84474-2F0C-4383-9C32-9E3991E6F048");
        public double                OrderIndex => 1;

        public string DisplayName
        {
            get
            {
                if (IoC.LanguageIsEnglish)
                { return "Related Airways"; }

                return "Связи с выработками";
            }
        }

        public Guid                  TabId       => new Guid("8726BD08-AA98-415F-A8E8-513B0901E947");
        public string TabDisplayName
        {
            get
            {
                if (IoC.LanguageIsEnglish)
                { return "Airways"; }

                return "Выработки";
            }
        }
        public double TabOrderIndex => 4;
        public FrameworkElement UI                => this;

        /// <summary>
        /// View models whose ribs this section put into the scene selection; it stays null until
        /// the first Initialize, which is why OnUnloaded checks for null.
        /// </summary>
        List<RibSurveyRouteRelationVM> SelectedItemsOnSchema { get; set; }

        public bool IsApplicable(IVisualObject visualObject)
        {
            return visualObject is INode node &&
                   (node.ItemCode == SurveyRouteCode || node.ItemCode == SurveyRouteCopyCode);
        }

        IEnumerable<INode> SelectedSurveyRoutes => IoC.Scene
                                            .SelectedObjects
                                            .Where(IsApplicable)
                                            .OfType<INode>();

        public void RegisterEventHandlers() { }

        public void Initialize(IVisualObject visualObject)
        {

            // A fresh list forgets ribs selected for a previously shown route, so hover
            // highlighting works again for every row.
            SelectedItemsOnSchema = new List<RibSurveyRouteRelationVM>();

            _editedSurveyRoutes.Clear();
            _editedSurveyRoutes.AddRange(SelectedSurveyRoutes);

            _relations.Clear();
            _lbRelations.DataContext = _relations;

            if (!_editedSurveyRoutes.Any()) { return; }
            if (_editedSurveyRoutes.Count > 1) { return; }

            // The selected node goes through SurveyRouteProperties.Main, and the result is what
            // relations are read from and what distances are measured against.
            var surveyRoute = SurveyRouteProperties.Main(_editedSurveyRoutes.First());
            PopulateRelations(surveyRoute);
        }

        void PopulateRelations(INode surveyRoute)
        {
            _relations.Clear();

            // Index of scene ribs by Id; ToDictionary throws if two ribs share an Id.
            var allRibs = IoC.Scene.AllRibs().ToDictionary(r => r.Id);

            // Links whose RibId has no rib in the scene are dropped. The rest are sorted nearest
            // first by the distance from each rib's FromNode to the route location, so ribs
            // starting 5 and 2 units away are listed as 2, then 5.
            var surveyRouteRibs = SurveyRouteProperties.Ribs(surveyRoute)
                                              .Select(l => new
                                                           {
                                                               Link = l,
                                                               Rib  = allRibs.ContainsKey(l.RibId) ? allRibs[l.RibId] : null
                                                           })
                                              .Where(l => l.Rib != null)
                                              .OrderBy(l => l.Rib.FromNode.Location
                                                               .DistanceTo(surveyRoute.Location))
                                              .ToList();

            // One list instance is shared by every view model, which receives it through
            // AddRelation as SurveyRouteRibs.
            var allConnectedRibs = surveyRouteRibs.Select(s => s.Rib)
                                                 .ToList();

            foreach (var connectedRib in surveyRouteRibs)
            {
                var relationVM = new SurveyRouteLocationRelationVM(RibSurveyRouteRelationVM.Modes.Ribs, connectedRib.Rib,
                                                                   surveyRoute, connectedRib.Link);
                AddRelation(relationVM, allConnectedRibs);
            }
        }

        private void AddRelation(RibSurveyRouteRelationVM relationVM, List<IRib> routeRibs)
        {
            relationVM.LinkWasDeleted    += OnSurveyRouteLinkDeletion;
            relationVM.SurveyRouteRibs =  routeRibs;
            _relations.Add(relationVM);
        }

        private void OnSurveyRouteLinkDeletion(object sender, EventArgs e)
        {
            var relationVM = (RibSurveyRouteRelationVM) sender;
            if (_relations.Contains(relationVM)) { _relations.Remove(relationVM); }
        }

        public ISceneCommand Save() { return null; }

        public bool PanelIsVisible { get; set; }
        public bool IsResizable => true;

        #endregion
       

        void RelationMouseEnter(object sender, MouseEventArgs e)
        {
            var item = sender as ListBoxItem;
            if (!(item?.DataContext is RibSurveyRouteRelationVM vm)) { return; }

            // Rows already selected on the schema keep their state, so hovering neither highlights
            // them nor, in RelationMouseLeave, unhighlights them.
            if (SelectedItemsOnSchema.Any(a => a.Id == vm.Id)) { return; }

            vm.HighlightRibCommand.Execute(null);
        }

        void RelationMouseLeave(object sender, MouseEventArgs e)
        {
            var item = sender as ListBoxItem;
            if (!(item?.DataContext is RibSurveyRouteRelationVM vm)) { return; }

            if (SelectedItemsOnSchema.Any(a => a.Id == vm.Id)) { return; }

            vm.UnhighlightRibCommand.Execute(null);
        }

        void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listBox = sender as ListBox;
            if (listBox == null) { return; }

            // The previous schema selection is removed first, so ribs deselected in the list leave
            // the scene selection.
            DeselectRibsOnSchema();

            SelectRibsOnSchema(listBox.SelectedItems);
        }

        private void DeselectRibsOnSchema()
        {
            // Tab changes stay suppressed from here on so that the selection changes below do not
            // switch the properties tab; only OnUnloaded sets the flag back.
            IoC.Scene.SupressTabChange = true;
            IoC.Scene.RemoveSelectedObject(SelectedItemsOnSchema.Select(s => s.Rib).ToArray());
            IoC.Scene.RaiseSelectionChanged();
            // The list is replaced rather than cleared, leaving an empty list for
            // SelectRibsOnSchema to fill.
            SelectedItemsOnSchema = new List<RibSurveyRouteRelationVM>();
        }

        private void SelectRibsOnSchema(IEnumerable items)
        {
            foreach (var o in items)
            {
                var item = o as RibSurveyRouteRelationVM;
                if (item != null)
                {
                    // The hover highlight is removed before selecting, because the hover handlers
                    // skip rows in SelectedItemsOnSchema and the highlight could otherwise remain.
                    item.UnhighlightRibCommand.Execute(null);

                    // The scene view moves to each selected rib in turn, in the order
                    // SelectedItems yields them.
                    IoC.Scene.MoveToLocation(item.Rib.SearchableLocation());

                    SelectedItemsOnSchema.Add(item);
                }
            }

            // With nothing selected, no command is built, so emptying the list selection leaves
            // only the deselection done above.
            if (SelectedItemsOnSchema.Count > 0)
            {
                var container = new ContainerCommand();

                // All selected ribs go into one AddSelectedObjectsCommand with NotChangeTab set,
                // wrapped in a container that is executed and then registered.
                var selectRibs = new AddSelectedObjectsCommand(SelectedItemsOnSchema.Select(s => s.Rib).ToArray())
                                 {
                                     NotChangeTab = true
                                 };
                container.Add(selectRibs);

                container.Execute()
                         .Register();
            }
        }

        void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Guards against unloading before Initialize has created the list.
            if (SelectedItemsOnSchema == null) { return; }

            foreach (var relation in SelectedItemsOnSchema) { relation?.UnhighlightRibCommand.Execute(null); }
            IoC.Scene.SupressTabChange = false;
        }
    }

    class SurveyRouteRelationsPropsText : IUITextModule
    {
        public static readonly Guid ShowOnSchemaId  = new Guid("47063452-C076-4b3b-A895-6806A87BDCE9");
        public static readonly Guid DeleteRelationId = new Guid("FA71152C-0D5C-4987-B6BE-C3613C25F55D");

        public IEnumerable<Guid> TextIds
        {
            get
            {
                yield return ShowOnSchemaId;
                yield return DeleteRelationId;
            }
        }

        /// <summary>
        /// Returns English text when languageId matches EnglishUILanguage.IdValue and the
        /// other-language text otherwise. It returns an empty string for any id not listed in
        /// TextIds.
        /// </summary>
        public string Text(Guid textId, Guid languageId)
        {
            var isEnglish = languageId == EnglishUILanguage.IdValue;
            if (textId == ShowOnSchemaId)
            {
                if (isEnglish)
                { return "Show on Schema"; }

                return "Показать на схеме";
            }

            if (textId == DeleteRelationId)
            {
                if (isEnglish)
                { return "Delete Relation"; }

                return "Удалить связь";
            }

            return "";
        }
    }
}
