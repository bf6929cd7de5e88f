// Stand-in for the host shell's coordinates tab base (another program), for this project's code to run.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ERP.MineSoftShell.Common
{
    /// <summary>
    /// Properties tab for a node's X, Y (north-east) and elevation Z. The subclass hands over its three
    /// text boxes and fills them from the node given to Initialize.
    /// </summary>
    public class BaseObjectWithRefMarks : UserControl, IVisualObjectPropertiesSection
    {
        private INode _node;

        public Guid Id { get; protected set; }
        public virtual double OrderIndex => 1;
        public virtual string DisplayName => IoC.LanguageIsEnglish ? "Coordinates" : "Координаты";
        public Guid TabId { get; protected set; }
        public virtual string TabDisplayName => DisplayName;
        public double TabOrderIndex { get; protected set; }
        public FrameworkElement UI { get; protected set; }
        public bool PanelIsVisible { get; set; }
        public bool IsResizable => false;

        protected TextBox NodeXTextBox { get; set; }
        protected TextBox NodeYTextBox { get; set; }
        protected TextBox NodeZTextBox { get; set; }

        public virtual bool IsApplicable(IVisualObject visualObject) => visualObject is INode;

        public void RegisterEventHandlers()
        {
            IoC.Scene.VisualObjectChanged -= OnVisualObjectChanged;
            IoC.Scene.VisualObjectChanged += OnVisualObjectChanged;
        }

        /// <summary>
        /// Takes the node shown; a subclass fills its boxes from it.
        /// </summary>
        public virtual void Initialize(IVisualObject visualObject)
        {
            _node = visualObject as INode;
        }

        /// <summary>
        /// The boxes write through their own bindings, so there is no command to hand back.
        /// </summary>
        public ISceneCommand Save() => null;

        private void OnVisualObjectChanged(object sender, VisualObjectEventArgs e)
        {
            // Keeps the boxes in step when the node is moved on the scene.
            if (_node != null && e.TargetObjects.Any(o => ReferenceEquals(o, _node)))
                Initialize(_node);
        }
    }
}
