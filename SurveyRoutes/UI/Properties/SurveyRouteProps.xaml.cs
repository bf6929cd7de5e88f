/*
 * Edits properties of survey-route nodes and their copies, for one or several selected nodes at
 * once. Initialize takes a snapshot of the applicable selection and fills each control from the
 * first node. When the nodes disagree, a control instead gets a "differing" marker: "..." for
 * text, Transparent for colours, a null diameter, empty font text, or no checked radio button.
 * Save walks the same snapshot and writes back only the fields whose control holds no marker, then
 * re-renders the affected ribs, copies and main node. Save and GoToMain depend on Initialize
 * having filled the snapshot first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xaml;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;

// ReSharper disable once CheckNamespace
namespace SurveyRoutes.UI.Properties
{
    internal partial class SurveyRouteProps : IVisualObjectPropertiesSection
    {
        public SurveyRouteProps()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shown in text boxes when the edited nodes disagree; Save and the lost-focus handler
        /// treat it as "leave each node's value unchanged".
        /// </summary>
        public const string MultiValueStr = "...";

        public Guid Id { get; } = new Guid("2640b730-44cd-43a3-b621-d52c612d4a72");
        public double OrderIndex => 1;

        public string DisplayName =>
            IoC.LanguageIsEnglish ? "Survey Route Properties" : "Свойства маршрута обследования";

        public Guid TabId { get; } = new Guid("409c242f-a256-4a23-875d-f8d742bfb552");
        public string TabDisplayName => IoC.Language.Text(CommonUITextModule.CommonId);
        public double TabOrderIndex => 1;
        public FrameworkElement UI => this;
        public bool IsApplicable(IVisualObject visualObject) =>
            visualObject is INode node && node.IsSurveyRouteOrCopy();

        /// <summary>
        /// Snapshot taken in Initialize; Save, GoToMain and the lost-focus handler work on this
        /// list, not on the live selection.
        /// </summary>
        private readonly List<INode> _editedNodes = new List<INode>();

        /// <summary>
        /// Keeps only selected objects that pass IsApplicable, that is, survey routes or their
        /// copies.
        /// </summary>
        private IEnumerable<INode> SelectedNodes =>
            IoC.Scene.SelectedObjects.Where(IsApplicable).OfType<INode>();

        /// <summary>
        /// First edited node, used as the reference value in every comparison.
        /// </summary>
        private INode _editedNode;

        public void RegisterEventHandlers()
        {
          
        }

        public void Initialize(IVisualObject visualObject)
        {
            _editedNodes.Clear();
            _editedNodes.AddRange(SelectedNodes);
            // With no applicable selection, the controls keep their previous contents and
            // _editedNode is not reset.
            if (!_editedNodes.Any()) return;

            _editedNode = _editedNodes.First();

            _cbFontFamily.ItemsSource = Fonts.SystemFontFamilies
                .Select(f => f.Source)
                .OrderBy(n => n);

            if (_editedNodes.All(n => n.Number() == _editedNode.Number()))
                _tbNumber.Text = _editedNode.Number();
            else
                _tbNumber.Text = MultiValueStr;
            if (_editedNodes.All(n => n.Name() == _editedNode.Name()))
                _tbName.Text = _editedNode.Name();
            else
                _tbName.Text = MultiValueStr;
            // Both flags stay false when border types differ or when the shared type is neither
            // Dual nor Single, so no radio button is checked and Save writes no border type.
            bool isDual = false, isSingle = false;
            if (_editedNodes.All(n => n.BorderType() == _editedNode.BorderType()))
            {
                if (_editedNode.BorderType() == SurveyRouteBorderTypes.Dual)
                    isDual = true;
                else if (_editedNode.BorderType() == SurveyRouteBorderTypes.Single)
                    isSingle = true;
            }

            _rbDual.IsChecked = isDual;
            _rbSingle.IsChecked = isSingle;

            // Transparent doubles as the "differing values" marker; Save skips writing any colour
            // equal to Transparent.
            if (_editedNodes.All(n => n.Background() == _editedNode.Background()))
                _cpBackground.SelectedColor = _editedNode.Background();
            else
                _cpBackground.SelectedColor = Colors.Transparent;

            if (_editedNodes.All(n => n.BorderColor() == _editedNode.BorderColor()))
                _cpBorderColor.SelectedColor = _editedNode.BorderColor();
            else
                _cpBorderColor.SelectedColor = Colors.Transparent;
            // Radii within 0.01 pixels count as equal, so 10.004 and 10.0 match; the box then
            // shows twice the first node's radius converted to millimetres.
            if (_editedNodes.All(n => Math.Abs(n.Radius() - (_editedNode.Radius())) < 0.01))
                _tbDiameter.SetSelectedValue(2 * _editedNode.Radius().FromPixelToMm());
            else
                _tbDiameter.SetSelectedValue(null);

            if (_editedNodes.All(n => n.FontFamily() == _editedNode.FontFamily()))
                _cbFontFamily.Text = _editedNode.FontFamily();
            else
                _cbFontFamily.Text = "";

            // The go-to-main button appears only for a single edited node that has a MainId.
            if (_editedNodes.Count == 1)
                _btGoToMain.Visibility = _editedNodes.First().MainId() == null ? Visibility.Collapsed : Visibility.Visible;
            else _btGoToMain.Visibility = Visibility.Collapsed;
        }

        public ISceneCommand Save()
        {
            var nodes = _editedNodes.ToList();

            // Ribs are indexed by id once so each node's rib references resolve without
            // rescanning; references to ids missing from the scene are skipped.
            Dictionary<Guid, IRib> ribsDict = IoC.Scene.AllRibs().ToDictionary(r => r.Id, r => r);
            for (var i = 0; i < nodes.Count; i++)
            {
                var node = nodes[i];
                // The text is the same for every node: blank clears the number on all of them,
                // while "..." leaves each node's own number in place.
                var numberStr = _tbNumber.Text.Trim();
                if (!string.IsNullOrEmpty(numberStr) && numberStr != MultiValueStr)
                {
                    node.SetNumber(numberStr);
                }
                else if (numberStr != MultiValueStr)
                {
                    node.SetNumber("");
                }

                var nameStr = _tbName.Text.Trim();
                if (!string.IsNullOrEmpty(nameStr) && nameStr != MultiValueStr)
                {
                    node.SetName(nameStr);
                }
                else if (nameStr != MultiValueStr)
                {
                    node.SetName("");
                }
                if (_cpBackground.SelectedColor != Colors.Transparent)
                    node.SetBackground(_cpBackground.SelectedColor);

                if (_cpBorderColor.SelectedColor != Colors.Transparent)
                    node.SetBorderColor(_cpBorderColor.SelectedColor);

                if (_rbDual.IsChecked == true || _rbSingle.IsChecked == true)
                    node.SetBorderType(_rbDual.IsChecked == true
                        ? SurveyRouteBorderTypes.Dual
                        : SurveyRouteBorderTypes.Single);

                // The diameter text is parsed anew for each node; an empty or invalid value leaves
                // the radius unchanged, and a valid millimetre diameter is halved into a pixel
                // radius.
                _tbDiameter.ReadSelectedValueFromText();
                if (_tbDiameter.SelectedValue != null && _tbDiameter.SelectedValueIsValid())
                    node.SetRadius(_tbDiameter.SelectedValue.Value.FromMmToPixel() / 2);

                // Blank font text, including the empty multi-value case, leaves each node's font
                // unchanged.
                if (!String.IsNullOrWhiteSpace(_cbFontFamily.Text))
                    node.SetFontFamily(_cbFontFamily.Text.Trim());
                
                // After editing, the node's ribs, its copies and its main node are re-rendered so
                // the changes show.
                var ribs = node.Ribs();

                foreach (var r in ribs)
                {
                    if (ribsDict.ContainsKey(r.RibId))
                        ribsDict[r.RibId].Render(false);
                }

                node.Copies().ForEach(p => p.Render(false));

                node.Main().Render(false);
            }

            // No scene command is returned; the changes were applied directly to the nodes above.
            return null;
        }

        public bool PanelIsVisible { get; set; }

        public bool IsResizable => false;

        /// <summary>
        /// Moves the view to the first edited node's main node and selects it through a command
        /// that is executed and then registered.
        /// </summary>
        private void GoToMain(object sender, RoutedEventArgs e)
        {
            var node = _editedNodes.FirstOrDefault();
            if (node == null) return;

            var mainID = node.MainId();
            if (mainID == null) return;

            var mainNode = IoC.Scene.Node(mainID.Value);
            IoC.Scene.MoveToLocation(mainNode.Location);
            new SetSelectedObjectCommand(mainNode).Execute().Register();
        }

        private void TbNumberLostFocus(object sender, RoutedEventArgs e)
        {
            var nodes = _editedNodes.ToList();

            for (var i = 0; i < nodes.Count; i++)
            {
                var node = nodes[i];
                // Applies the number as soon as the box loses focus; blank text or "..." is
                // ignored here, whereas Save clears the number when the text is blank.
                if (!String.IsNullOrWhiteSpace(_tbNumber.Text) && _tbNumber.Text.Trim() != MultiValueStr)
                    node.SetNumber(_tbNumber.Text.Trim());
            }
        }
    }
}
