// Stand-in for the host shell's node reference mark and layer (another program), for this project's code to run.
using System;
using System.Windows;

namespace ERP.MineSoftShell.Common
{
    /// <summary>
    /// Ties a node to the point of an airway segment at RibSegmentOffset from the segment's start.
    /// Adding it to the scene puts it among its node's RefMarks.
    /// </summary>
    public class NodeRefMark : INodeRefMark
    {
        public NodeRefMark(INode node, IRibSegment ribSegment, double ribSegmentOffset)
        {
            Id = Guid.NewGuid();
            Node = node ?? throw new ArgumentNullException(nameof(node));
            RibSegment = ribSegment;
            RibSegmentOffset = ribSegmentOffset;
            RecalculateLocation();
        }

        public Guid Id { get; set; }

        public bool IsSelected { get; set; }

        public INode Node { get; }

        public IRibSegment RibSegment { get; set; }

        public double RibSegmentOffset { get; set; }

        public Layer Layer { get; set; } = new Layer();

        public double X { get; private set; }

        public double Y { get; private set; }

        public Point Location => new Point(X, Y);

        /// <summary>
        /// Places the mark on its segment at the offset, kept within the segment. Without a segment
        /// the mark stays where it is.
        /// </summary>
        public void RecalculateLocation()
        {
            if (RibSegment == null)
                return;
            var from = RibSegment.FromNode;
            var to = RibSegment.ToNode;
            var length = Geometry.Distance(from.X, from.Y, to.X, to.Y);
            var t = length > 0 ? Math.Max(0, Math.Min(1, RibSegmentOffset / length)) : 0;
            X = from.X + (to.X - from.X) * t;
            Y = from.Y + (to.Y - from.Y) * t;
        }
    }

    public class Layer
    {
        public bool IsVisibleOnSchema { get; set; } = true;
    }
}
