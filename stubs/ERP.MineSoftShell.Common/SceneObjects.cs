// Stand-in for the host shell's scene object interfaces (another program), for this project's code to run.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace ERP.MineSoftShell.Common
{
    public interface IVisualObject
    {
        Guid Id { get; }
        bool IsSelected { get; set; }
    }

    /// <summary>
    /// Names the project's INode extensions use (Main, Copies, Number, Name, Ribs, Set*, ...) must
    /// not be members here.
    /// </summary>
    public interface INode : IVisualObject
    {
        int ItemCode { get; }
        CustomFields CustomFields { get; }
        object this[string name] { get; set; }
        bool NeedRendering { get; }
        void NotifyNeedRendering();
        INodeTemplate Template { get; }
        void RefreshTemplate();
        Point Location { get; set; }
        double X { get; set; }
        double Y { get; set; }
        double Elevation { get; set; }
        bool IsHighlighted { get; set; }
        double VisualOpacity { get; }
        IEnumerable<INodeRefMark> RefMarks { get; }
        void Render();
        void Render(bool immediately);
        bool Enlarge();
        bool Reduce();
    }

    public interface IRib : IVisualObject
    {
        string Name { get; set; }
        IRibEndNode FromNode { get; }
        IRibEndNode ToNode { get; }
        IRibSegment FirstSegment { get; }
        IRibSegment LastSegment { get; }
        IList<IRibSegment> Segments { get; }
        bool IsHighlighted { get; set; }
        bool IsVisible { get; }
        double Thickness { get; }
        bool IgnoresColorTemplates { get; }
        Pen InnerPen { get; set; }
        Pen BorderPen { get; set; }
        bool HasInnerNodeSelected { get; }
        bool IsInside(Rect area);
        IRibSegment ClosestSegment(Point location, out Point closestPoint);
        bool HasAttachedProperty(string name);
        object this[string name] { get; set; }
        void RemoveAttachedProperty(string name);
        void Render();
        void Render(bool immediately);
    }

    public interface IRibSegment
    {
        IRib Rib { get; }
        IRibNode FromNode { get; }
        IRibNode ToNode { get; }

        /// <summary>
        /// Degrees from the horizontal, positive when the segment rises from FromNode to ToNode.
        /// </summary>
        double Dip { get; }

        void AddNodeRefMark(INodeRefMark refMark);
    }

    /// <summary>
    /// A point of an airway: an end node or an inner point.
    /// </summary>
    public interface IRibNode : IVisualObject
    {
        double X { get; }
        double Y { get; }
        double Elevation { get; }
        Point Location { get; }
    }

    public interface IRibEndNode : IRibNode
    {
        IEnumerable<IRib> AdjacentRibs { get; }
        bool HasAtmosphere { get; }
    }

    public interface IRibInnerNode : IRibNode
    {
    }

    /// <summary>
    /// A mark tying a node to a point of an airway segment.
    /// </summary>
    public interface INodeRefMark : IVisualObject
    {
        INode Node { get; }
        IRibSegment RibSegment { get; set; }
        double RibSegmentOffset { get; set; }
        Layer Layer { get; }
        void RecalculateLocation();
    }

    public interface ITextSearchable
    {
        string SearchableText();
    }
}
