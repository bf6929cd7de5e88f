// Stand-in for the host shell's node templates (another program), for this project's code to run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ERP.MineSoftShell.Common
{
    /// <summary>
    /// The look and behaviour of a kind of node; Code is the node's item code.
    /// </summary>
    public interface INodeTemplate
    {
        int Code { get; }
        string DisplayName { get; }
        double OrderIndex { get; }
        INode ParentNode { get; set; }
        INodeTemplate Copy();
        bool Enlarge();
        bool Reduce();
    }

    public abstract class NodeTemplateBase : INodeTemplate
    {
        public virtual INode ParentNode { get; set; }
        public RenderCache RenderCache => IoC.RenderCache;

        public abstract int Code { get; }
        public abstract string DisplayName { get; }
        public abstract string Description { get; }
        public abstract Guid? DisplayModeId { get; }
        public abstract ImageSource Icon { get; }
        public abstract double OrderIndex { get; }
        public abstract Rect Perimeter();
        public abstract void OnRender(DrawingContext drawingContext);
        public abstract INodeTemplate Copy();
        public abstract bool Enlarge();
        public abstract bool Reduce();

        public virtual DashStyle RefLinesDashStyle => DashStyles.Solid;
        public virtual Color RefLinesColor => Colors.Black;
        // Visible while the template's display mode is on; a template without one is always visible.
        public virtual bool IsVisible => DisplayModeId == null || IoC.Scene.HasDisplayModeEnabled(DisplayModeId.Value);
        public virtual bool IsUIVisible => true;

        public virtual int LegendTileCount => 0;
        public virtual string LegendTileText(int legendTileIndex) => DisplayName;
        public virtual void OnRenderLegendTile(DrawingContext drawingContext, int legendTileIndex)
        {
            if (Icon != null) drawingContext.DrawImage(Icon, new Rect(-10, -10, 20, 20));
        }

        public virtual string NodeInfo() => DisplayName;
        public virtual string SearchableText() => null;
        public virtual IEnumerable<KeyboardShortcut> DefaultShortcuts() => Enumerable.Empty<KeyboardShortcut>();
    }
}
