// Stand-in for the host shell's airway (rib), its segments and points (another program), for this project's code to run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ERP.MineSoftShell.Common
{
    /// <summary>
    /// An airway from one end node to another through its inner points; each pair of consecutive
    /// points is a segment. Adding it to the scene makes it adjacent to its end nodes.
    /// </summary>
    public class Rib : IRib, ITextSearchable
    {
        private readonly Dictionary<string, object> _attachedProperties = new Dictionary<string, object>();
        private readonly List<IRibInnerNode> _innerNodes;
        private readonly List<IRibSegment> _segments;

        public Rib(IRibEndNode fromNode, IRibEndNode toNode, params IRibInnerNode[] innerNodes)
        {
            Id = Guid.NewGuid();
            FromNode = fromNode ?? throw new ArgumentNullException(nameof(fromNode));
            ToNode = toNode ?? throw new ArgumentNullException(nameof(toNode));
            _innerNodes = innerNodes.ToList();

            var points = new List<IRibNode> { fromNode };
            points.AddRange(_innerNodes);
            points.Add(toNode);
            _segments = points.Zip(points.Skip(1), (from, to) => (IRibSegment)new RibSegment(this, from, to)).ToList();
        }

        public Guid Id { get; set; }

        public string Name { get; set; } = string.Empty;

        public RibBranchTypes BranchType { get; set; } = RibBranchTypes.Living;

        public IRibEndNode FromNode { get; }

        public IRibEndNode ToNode { get; }

        public IList<IRibSegment> Segments => _segments.AsReadOnly();

        public IRibSegment FirstSegment => _segments[0];

        public IRibSegment LastSegment => _segments[_segments.Count - 1];

        public bool IsSelected { get; set; }

        public bool IsHighlighted { get; set; }

        public bool IsVisible { get; set; } = true;

        public double Thickness { get; set; } = 4;

        public bool IgnoresColorTemplates { get; set; }

        public Pen InnerPen { get; set; }

        public Pen BorderPen { get; set; }

        public bool HasInnerNodeSelected => _innerNodes.Any(n => n.IsSelected);

        public void Render()
        {
            Render(false);
        }

        /// <summary>
        /// Nothing is drawn here: the airway's pens are read by the host's renderer.
        /// </summary>
        public void Render(bool immediately)
        {
        }

        /// <summary>
        /// A property set to null is still present.
        /// </summary>
        public bool HasAttachedProperty(string name)
        {
            return _attachedProperties.ContainsKey(name);
        }

        public object this[string name]
        {
            get => _attachedProperties.TryGetValue(name, out var value) ? value : null;
            set => _attachedProperties[name] = value;
        }

        public void RemoveAttachedProperty(string name)
        {
            _attachedProperties.Remove(name);
        }

        /// <summary>
        /// True when some part of the airway lies in the area.
        /// </summary>
        public bool IsInside(Rect area)
        {
            return !area.IsEmpty && Intersects(area.Left, area.Top, area.Right, area.Bottom);
        }

        public bool Intersects(double left, double top, double right, double bottom)
        {
            return _segments.Any(s => Geometry.SegmentIntersectsRect(s.FromNode.X, s.FromNode.Y, s.ToNode.X, s.ToNode.Y, left, top, right, bottom));
        }

        public IRibSegment ClosestSegment(Point location, out Point closestPoint)
        {
            var segment = ClosestSegment(location.X, location.Y, out var x, out var y);
            closestPoint = new Point(x, y);
            return segment;
        }

        /// <summary>
        /// The segment nearest to (x, y) on the plan, with its nearest point.
        /// </summary>
        public IRibSegment ClosestSegment(double x, double y, out double closestX, out double closestY)
        {
            IRibSegment closest = null;
            var minDistance = double.MaxValue;
            closestX = x;
            closestY = y;
            foreach (var segment in _segments)
            {
                var distance = Geometry.ClosestPointOnSegment(x, y, segment.FromNode.X, segment.FromNode.Y,
                    segment.ToNode.X, segment.ToNode.Y, out var px, out var py);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    closest = segment;
                    closestX = px;
                    closestY = py;
                }
            }
            return closest;
        }

        public string SearchableText()
        {
            return Name;
        }
    }

    public class RibSegment : IRibSegment
    {
        public RibSegment(IRib rib, IRibNode fromNode, IRibNode toNode)
        {
            Rib = rib;
            FromNode = fromNode;
            ToNode = toNode;
        }

        public IRib Rib { get; }

        public IRibNode FromNode { get; }

        public IRibNode ToNode { get; }

        public double Dip
        {
            get
            {
                var horizontal = Geometry.Distance(FromNode.X, FromNode.Y, ToNode.X, ToNode.Y);
                // The slope's steepness from 0 (level) to 90 (vertical), whichever way it runs.
                var rise = Math.Abs(ToNode.Elevation - FromNode.Elevation);
                return Math.Atan2(rise, horizontal) * 180 / Math.PI;
            }
        }

        public void AddNodeRefMark(INodeRefMark refMark)
        {
            refMark.RibSegment = this;
            refMark.RecalculateLocation();
        }
    }

    public abstract class RibNode : IRibNode
    {
        protected RibNode(double x, double y, double elevation)
        {
            Id = Guid.NewGuid();
            X = x;
            Y = y;
            Elevation = elevation;
        }

        public Guid Id { get; set; }

        public bool IsSelected { get; set; }

        public double X { get; set; }

        public double Y { get; set; }

        public double Elevation { get; set; }

        public Point Location => new Point(X, Y);
    }

    /// <summary>
    /// A junction: the airways added to the scene with this node as an end are adjacent to it.
    /// </summary>
    public class RibEndNode : RibNode, IRibEndNode
    {
        private readonly List<IRib> _adjacentRibs = new List<IRib>();

        public RibEndNode(double x, double y, double elevation) : base(x, y, elevation)
        {
        }

        public IEnumerable<IRib> AdjacentRibs => _adjacentRibs.AsReadOnly();

        /// <summary>
        /// The node opens to the surface.
        /// </summary>
        public bool HasAtmosphere { get; set; }

        internal void AttachRib(IRib rib)
        {
            if (!_adjacentRibs.Contains(rib))
                _adjacentRibs.Add(rib);
        }

        internal void DetachRib(IRib rib)
        {
            _adjacentRibs.Remove(rib);
        }
    }

    public class RibInnerNode : RibNode, IRibInnerNode
    {
        public RibInnerNode(double x, double y, double elevation) : base(x, y, elevation)
        {
        }
    }

    /// <summary>
    /// Plan geometry on plain doubles.
    /// </summary>
    internal static class Geometry
    {
        public static double Distance(double x1, double y1, double x2, double y2)
        {
            return Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
        }

        /// <summary>
        /// Distance from (x, y) to the segment A-B, and the nearest point of the segment.
        /// </summary>
        public static double ClosestPointOnSegment(double x, double y, double ax, double ay, double bx, double by,
            out double px, out double py)
        {
            var dx = bx - ax;
            var dy = by - ay;
            var lengthSquared = dx * dx + dy * dy;
            var t = lengthSquared > 0 ? ((x - ax) * dx + (y - ay) * dy) / lengthSquared : 0;
            t = Math.Max(0, Math.Min(1, t));
            px = ax + t * dx;
            py = ay + t * dy;
            return Distance(x, y, px, py);
        }

        /// <summary>
        /// Liang-Barsky clipping of the segment A-B against the rectangle.
        /// </summary>
        public static bool SegmentIntersectsRect(double ax, double ay, double bx, double by,
            double left, double top, double right, double bottom)
        {
            var dx = bx - ax;
            var dy = by - ay;
            double t0 = 0, t1 = 1;
            var p = new[] { -dx, dx, -dy, dy };
            var q = new[] { ax - left, right - ax, ay - top, bottom - ay };
            for (var i = 0; i < 4; i++)
            {
                if (p[i] == 0)
                {
                    if (q[i] < 0)
                        return false;
                    continue;
                }
                var r = q[i] / p[i];
                if (p[i] < 0)
                    t0 = Math.Max(t0, r);
                else
                    t1 = Math.Min(t1, r);
                if (t0 > t1)
                    return false;
            }
            return true;
        }
    }
}
