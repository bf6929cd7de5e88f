// Stand-in for the host shell's scene node (another program), for this project's code to run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ERP.MineSoftShell.Common
{
    /// <summary>
    /// A node of the scene. The kernel binds INode to this class; its template is a copy of the
    /// kernel's INodeTemplate whose Code is the item code (null when none is bound). X and Y are the
    /// location.
    /// </summary>
    public class Node : INode
    {
        private readonly Dictionary<string, object> _attachedProperties = new Dictionary<string, object>();
        private readonly List<INodeRefMark> _refMarks = new List<INodeRefMark>();

        public Node(int itemCode)
        {
            Id = Guid.NewGuid();
            ItemCode = itemCode;
            RefreshTemplate();
        }

        public Guid Id { get; set; }

        public int ItemCode { get; }

        public CustomFields CustomFields { get; } = new CustomFields();

        /// <summary>
        /// Attached (not saved) values; a missing one reads null.
        /// </summary>
        public object this[string name]
        {
            get => _attachedProperties.TryGetValue(name, out var value) ? value : null;
            set => _attachedProperties[name] = value;
        }

        public INodeTemplate Template { get; private set; }

        public void RefreshTemplate()
        {
            var template = IoC.Default.GetAll<INodeTemplate>().FirstOrDefault(t => t.Code == ItemCode)?.Copy();
            if (template != null)
                template.ParentNode = this;
            Template = template;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public Point Location
        {
            get => new Point(X, Y);
            set
            {
                X = value.X;
                Y = value.Y;
            }
        }

        public double Elevation { get; set; }

        public bool IsSelected { get; set; }

        public bool IsHighlighted { get; set; }

        public bool IsVisible { get; set; } = true;

        public double VisualOpacity { get; set; } = 1.0;

        public IEnumerable<INodeRefMark> RefMarks => _refMarks.AsReadOnly();

        /// <summary>
        /// True until the node is rendered, and again after NotifyNeedRendering.
        /// </summary>
        public bool NeedRendering { get; private set; } = true;

        public void NotifyNeedRendering()
        {
            NeedRendering = true;
        }

        public void Render()
        {
            Render(false);
        }

        public void Render(bool immediately)
        {
            NeedRendering = false;
        }

        public bool Enlarge()
        {
            return Template?.Enlarge() ?? false;
        }

        public bool Reduce()
        {
            return Template?.Reduce() ?? false;
        }

        internal void AttachRefMark(INodeRefMark refMark)
        {
            if (!_refMarks.Contains(refMark))
                _refMarks.Add(refMark);
        }

        internal bool DetachRefMark(INodeRefMark refMark)
        {
            return _refMarks.Remove(refMark);
        }
    }

    /// <summary>
    /// Named text fields of a node, saved with the scheme. A missing field reads null; writing
    /// null removes the field.
    /// </summary>
    public class CustomFields
    {
        private readonly Dictionary<string, string> _fields = new Dictionary<string, string>();

        public string this[string name]
        {
            get => _fields.TryGetValue(name, out var value) ? value : null;
            set
            {
                if (value == null)
                    _fields.Remove(name);
                else
                    _fields[name] = value;
            }
        }

        public bool HasField(string name)
        {
            return _fields.ContainsKey(name);
        }
    }
}
