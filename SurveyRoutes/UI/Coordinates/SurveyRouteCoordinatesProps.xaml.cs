/*
 * Code-behind for the coordinates tab of the properties view, shown only for survey route nodes or
 * their copies. The constructor sets the fixed ids and tab order 8, and assigns the inner
 * NumericTextBox of each X, Y and Z control to NodeXTextBox, NodeYTextBox and NodeZTextBox.
 * Initialize gives each shown node its own SurveyRouteCoordinatesPropsVM. Leaving any of the three
 * boxes calls Save.
 */
using System;
using System.Windows;
using ERP.MineSoftShell.Common;

namespace SurveyRoutes.UI.Coordinates
{
    public partial class SurveyRouteCoordinatesProps : BaseObjectWithRefMarks
    {
        public SurveyRouteCoordinatesProps()
        {
            InitializeComponent();

            Id = new Guid("01eb4cad-f2c2-4c89-920b-f6a8a8682fba");
            TabId = new Guid("12b9a649-b42e-4975-bc35-acafdc3da693");

            TabOrderIndex = 8;

            UI = this;

            NodeZTextBox = NodeZTxtBox.NumericTextBox;
            NodeXTextBox = NodeXTxtBox.NumericTextBox;
            NodeYTextBox = NodeYTxtBox.NumericTextBox;
        }

        /// <summary>
        /// A view model is built for the node shown, so the boxes' X, Y and Z go through it.
        /// </summary>
        public override void Initialize(IVisualObject visualObject)
        {
            base.Initialize(visualObject);
            // Anything that is not a node gets a null DataContext, so no earlier node's values
            // stay bound.
            DataContext = visualObject is INode node ? new SurveyRouteCoordinatesPropsVM(node, this) : null;
        }

        public override bool IsApplicable(IVisualObject visualObject)
        {
            // A node that is neither a survey route nor a copy of one gets no tab.
            return visualObject is INode node && node.IsSurveyRouteOrCopy();
        }

        private void NodeZTxtBoxOnLostFocus(object sender, RoutedEventArgs e)
        {
            Save();
        }

        private void NodeXTxtBoxOnLostFocus(object sender, RoutedEventArgs e)
        {
            Save();
        }

        private void NodeYTxtBoxOnLostFocus(object sender, RoutedEventArgs e)
        {
            Save();
        }
    }
}
