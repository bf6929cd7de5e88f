// Stand-in for the host shell's UI contracts (another program), for this project's code to run.
using System;
using System.Windows;

namespace ERP.MineSoftShell.Common
{
    /// <summary>
    /// A section of the properties panel for the selected objects.
    /// </summary>
    public interface IVisualObjectPropertiesSection
    {
        Guid Id { get; }
        double OrderIndex { get; }
        string DisplayName { get; }
        Guid TabId { get; }
        string TabDisplayName { get; }
        double TabOrderIndex { get; }
        FrameworkElement UI { get; }
        bool IsApplicable(IVisualObject visualObject);
        void RegisterEventHandlers();
        void Initialize(IVisualObject visualObject);
        ISceneCommand Save();
        bool PanelIsVisible { get; set; }
        bool IsResizable { get; }
    }

    /// <summary>
    /// A panel docked in one of the shell's containers (e.g. "LeftPanel").
    /// </summary>
    public interface IShellPanel
    {
        Guid Id { get; }
        string ContainerName { get; }
        string ShortHeader { get; }
        double OrderIndex { get; }
        FrameworkElement UI { get; }
        bool PanelIsVisible { get; set; }
        bool IsForEditModeOnly { get; }
        void Initialize();
        void Activate();
        void Deactivate();
    }

    /// <summary>
    /// A ribbon tab the shell shows while the selected object applies.
    /// </summary>
    public interface IContextualRibbonTab
    {
        Guid Id { get; }
        double OrderIndex { get; }
        FrameworkElement UI { get; }
        string GroupName { get; }
        bool IsApplicable(IVisualObject selectedObject);
    }
}
