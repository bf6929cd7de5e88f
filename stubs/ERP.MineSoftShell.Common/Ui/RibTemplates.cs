// Stand-in for the host shell's airway templates (another program), for this project's code to run.
using System.Windows.Media;

namespace ERP.MineSoftShell.Common
{
    /// <summary>
    /// Runs before an airway is drawn and may change its inner pen.
    /// </summary>
    public interface IRibPreRenderTemplate
    {
        double OrderIndex { get; }
        void Render(IRib rib, DrawingContext ctx);
    }

    /// <summary>
    /// Runs before an airway is drawn and may change its border pen.
    /// </summary>
    public interface IRibBorderPreRenderTemplate
    {
        double OrderIndex { get; }
        void Render(IRib rib, DrawingContext ctx);
    }

    public abstract class RibPreRenderTemplateBase : IRibPreRenderTemplate
    {
        public VisualScene Scene => IoC.Scene;
        public RenderCache RenderCache => IoC.RenderCache;
        public abstract double OrderIndex { get; }
        public abstract void Render(IRib rib, DrawingContext ctx);
    }

    public abstract class RibBorderPreRenderTemplateBase : IRibBorderPreRenderTemplate
    {
        public VisualScene Scene => IoC.Scene;
        public RenderCache RenderCache => IoC.RenderCache;
        public abstract double OrderIndex { get; }
        public abstract void Render(IRib rib, DrawingContext ctx);
    }
}
