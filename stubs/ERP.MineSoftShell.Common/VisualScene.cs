// Stand-in for the host shell's scene (another program), for this project's code to run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ERP.MineSoftShell.Common
{
    /// <summary>
    /// Holds the nodes, airways and marks of the open scheme, the selection and the enabled display
    /// modes. Queries return snapshots, so the scene can change while a result is enumerated.
    /// </summary>
    public class VisualScene
    {
        private readonly List<INode> _nodes = new List<INode>();
        private readonly List<IRib> _ribs = new List<IRib>();
        private readonly List<IVisualObject> _selectedObjects = new List<IVisualObject>();
        private readonly HashSet<Guid> _enabledDisplayModes = new HashSet<Guid>();
        private List<ISceneDisplayMode> _displayModes;

        public event EventHandler<SceneReloadedArgs> SceneReloaded;

        public event EventHandler<VisualObjectEventArgs> VisualObjectAdded;

        public event EventHandler<VisualObjectEventArgs> VisualObjectChanged;

        public event EventHandler<VisualObjectEventArgs> VisualObjectRemoved;

        public event EventHandler SelectionChanged;

        /// <summary>
        /// While set, the VisualObject* events are not raised (see ContainerCommand).
        /// </summary>
        internal bool VisualObjectEventsSuppressed { get; set; }

        /// <summary>
        /// Set while a selection change must not switch the properties tab.
        /// </summary>
        public bool SupressTabChange { get; set; }

        #region Objects

        public IEnumerable<INode> AllNodes()
        {
            return _nodes.ToList();
        }

        public IEnumerable<INode> VisibleNodes()
        {
            return _nodes.Where(n => !(n is Node node) || node.IsVisible).ToList();
        }

        public IEnumerable<INode> Nodes(int itemCode)
        {
            return _nodes.Where(n => n.ItemCode == itemCode).ToList();
        }

        public INode Node(Guid id)
        {
            return _nodes.FirstOrDefault(n => n.Id == id);
        }

        public IEnumerable<IRib> AllRibs()
        {
            return _ribs.ToList();
        }

        public IEnumerable<IRib> Ribs()
        {
            return _ribs.Where(r => r.IsVisible).ToList();
        }

        public IEnumerable<IRib> Ribs(RibBranchTypes branchType)
        {
            return _ribs.Where(r => r is Rib rib && rib.BranchType == branchType).ToList();
        }

        public IRib Rib(Guid id)
        {
            return _ribs.FirstOrDefault(r => r.Id == id);
        }

        /// <summary>
        /// Adds a node, an airway (which becomes adjacent to its end nodes) or a mark (which joins
        /// its node's RefMarks), and raises VisualObjectAdded.
        /// </summary>
        public void AddVisualObject(IVisualObject visualObject)
        {
            switch (visualObject)
            {
                case INode node:
                    if (_nodes.Contains(node))
                        return;
                    _nodes.Add(node);
                    break;
                case IRib rib:
                    if (_ribs.Contains(rib))
                        return;
                    _ribs.Add(rib);
                    (rib.FromNode as RibEndNode)?.AttachRib(rib);
                    (rib.ToNode as RibEndNode)?.AttachRib(rib);
                    break;
                case INodeRefMark refMark:
                    (refMark.Node as Node)?.AttachRefMark(refMark);
                    refMark.RibSegment?.AddNodeRefMark(refMark);
                    break;
                default:
                    return;
            }
            Raise(VisualObjectAdded, new[] { visualObject });
        }

        /// <summary>
        /// Takes the object out of the scene and the selection and raises VisualObjectRemoved. A
        /// removed node keeps its marks, so adding it back restores them.
        /// </summary>
        public void RemoveVisualObject(IVisualObject visualObject)
        {
            bool removed;
            switch (visualObject)
            {
                case INode node:
                    removed = _nodes.Remove(node);
                    break;
                case IRib rib:
                    removed = _ribs.Remove(rib);
                    (rib.FromNode as RibEndNode)?.DetachRib(rib);
                    (rib.ToNode as RibEndNode)?.DetachRib(rib);
                    break;
                case INodeRefMark refMark:
                    removed = (refMark.Node as Node)?.DetachRefMark(refMark) ?? false;
                    break;
                default:
                    removed = false;
                    break;
            }
            if (!removed)
                return;
            RemoveSelectedObject(visualObject);
            Raise(VisualObjectRemoved, new[] { visualObject });
        }

        public bool Contains(IVisualObject visualObject)
        {
            switch (visualObject)
            {
                case INode node:
                    return _nodes.Contains(node);
                case IRib rib:
                    return _ribs.Contains(rib);
                case INodeRefMark refMark:
                    return refMark.Node != null && refMark.Node.RefMarks.Contains(refMark);
                default:
                    return false;
            }
        }

        public void RaiseVisualObjectChanged(IVisualObject visualObject)
        {
            Raise(VisualObjectChanged, new[] { visualObject });
        }

        public void RaiseVisualObjectChanged(IEnumerable<IVisualObject> visualObjects)
        {
            Raise(VisualObjectChanged, visualObjects.ToList());
        }

        private void Raise(EventHandler<VisualObjectEventArgs> handler, IEnumerable<IVisualObject> targetObjects)
        {
            if (VisualObjectEventsSuppressed)
                return;
            handler?.Invoke(this, new VisualObjectEventArgs(targetObjects));
        }

        #endregion

        #region Selection

        public IEnumerable<IVisualObject> SelectedObjects => _selectedObjects.ToList();

        public IVisualObject LastSelected => _selectedObjects.LastOrDefault();

        /// <summary>
        /// The selection methods do not raise SelectionChanged; the caller raises it once done.
        /// </summary>
        public void AddSelectedObject(params IVisualObject[] visualObjects)
        {
            foreach (var visualObject in visualObjects)
            {
                if (!_selectedObjects.Contains(visualObject))
                    _selectedObjects.Add(visualObject);
                visualObject.IsSelected = true;
            }
        }

        public void RemoveSelectedObject(params IVisualObject[] visualObjects)
        {
            foreach (var visualObject in visualObjects)
            {
                if (_selectedObjects.Remove(visualObject))
                    visualObject.IsSelected = false;
            }
        }

        public void ClearSelection()
        {
            RemoveSelectedObject(_selectedObjects.ToArray());
        }

        public void RaiseSelectionChanged()
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Display modes

        /// <summary>
        /// The kernel's display modes, created and initialized once; the ones enabled by default
        /// are switched on. Runs on the first Enable/Disable, or again when the host loads a module.
        /// </summary>
        public void LoadDisplayModes()
        {
            _displayModes = IoC.Default.GetAll<ISceneDisplayMode>().ToList();
            foreach (var mode in _displayModes)
                mode.Initialize();
            foreach (var mode in _displayModes.Where(m => m.IsEnabledByDefault).ToList())
                EnableDisplayMode(mode.Id, false);
        }

        private ISceneDisplayMode DisplayMode(Guid modeId)
        {
            if (_displayModes == null)
                LoadDisplayModes();
            return _displayModes.FirstOrDefault(m => m.Id == modeId);
        }

        public bool HasDisplayModeEnabled(Guid modeId)
        {
            return _enabledDisplayModes.Contains(modeId);
        }

        /// <summary>
        /// Switches the mode on, and off the other enabled modes with its exclusive token. render
        /// redraws the scene afterwards.
        /// </summary>
        public void EnableDisplayMode(Guid modeId, bool render = true)
        {
            var mode = DisplayMode(modeId);
            if (mode != null && mode.ExclusiveTokenId != Guid.Empty)
            {
                foreach (var other in _displayModes.Where(m => m.Id != modeId && m.ExclusiveTokenId == mode.ExclusiveTokenId).ToList())
                    DisableDisplayMode(other.Id, false);
            }
            if (!_enabledDisplayModes.Add(modeId))
                return;
            mode?.SetActive(true);
            if (render)
                RenderAll();
        }

        public void DisableDisplayMode(Guid modeId, bool render = true)
        {
            var mode = DisplayMode(modeId);
            if (!_enabledDisplayModes.Remove(modeId))
                return;
            mode?.SetActive(false);
            if (render)
                RenderAll();
        }

        private void RenderAll()
        {
            foreach (var node in _nodes.ToList())
                node.Render(false);
            foreach (var rib in _ribs.ToList())
                rib.Render(false);
        }

        #endregion

        #region View

        /// <summary>
        /// The plan rectangle covering the airways.
        /// </summary>
        public Rect ContentArea(IEnumerable<IRib> ribs)
        {
            var points = ribs.SelectMany(r => r.Segments.SelectMany(s => new[] { s.FromNode, s.ToNode })).ToList();
            if (points.Count == 0)
                return Rect.Empty;
            var left = points.Min(p => p.X);
            var top = points.Min(p => p.Y);
            return new Rect(left, top, points.Max(p => p.X) - left, points.Max(p => p.Y) - top);
        }

        /// <summary>
        /// The area widened about its centre to the shape of the current viewport.
        /// </summary>
        public Rect ScaleToScreenSize(Rect area)
        {
            var viewport = IoC.Navigator.Viewport;
            if (area.IsEmpty || viewport.IsEmpty || viewport.Height <= 0)
                return area;
            var aspect = viewport.Width / viewport.Height;
            var width = Math.Max(area.Width, area.Height * aspect);
            var height = Math.Max(area.Height, area.Width / aspect);
            return new Rect(area.X + (area.Width - width) / 2, area.Y + (area.Height - height) / 2, width, height);
        }

        /// <summary>
        /// Centres the view on the location.
        /// </summary>
        public void MoveToLocation(Point location)
        {
            IoC.Navigator.CenterOn(location.X, location.Y);
        }

        #endregion

        #region Scheme documents

        /// <summary>
        /// Every bound ISaveHandler writes its documents.
        /// </summary>
        public void Save(IDataProvider dataProvider)
        {
            foreach (var handler in IoC.Default.GetAll<ISaveHandler>())
                handler.Save(dataProvider);
        }

        /// <summary>
        /// Every bound ILoadHandler reads its documents, then SceneReloaded is raised. mergeOption
        /// keeps what the handlers already hold.
        /// </summary>
        public void Load(IDataProvider dataProvider, bool mergeOption)
        {
            foreach (var handler in IoC.Default.GetAll<ILoadHandler>())
                handler.Load(dataProvider, mergeOption);
            SceneReloaded?.Invoke(this, new SceneReloadedArgs());
        }

        #endregion
    }
}
