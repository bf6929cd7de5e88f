// Stand-in for the host shell's scene display modes (another program), for this project's code to run.
using System;
using System.Windows.Media;

namespace ERP.MineSoftShell.Common
{
    /// <summary>
    /// A mode the scene switches on and off; modes sharing a non-empty ExclusiveTokenId exclude each other.
    /// </summary>
    public interface ISceneDisplayMode
    {
        Guid Id { get; }
        Guid ExclusiveTokenId { get; }
        bool IsEnabledByDefault { get; }
        void Initialize();
        void SetActive(bool active);
    }

    /// <summary>
    /// A plan display mode: templates ask the scene whether it is on, so switching it needs no action.
    /// </summary>
    public abstract class ErPlanDisplayMode : ISceneDisplayMode
    {
        public virtual bool IsEnabledByDefault => true;
        public abstract Guid Id { get; }
        public abstract string DisplayName { get; }
        public abstract string Description { get; }
        public abstract DisplayModeSubCategories SubCategory { get; }
        public abstract Guid ExclusiveTokenId { get; }

        public virtual void Initialize()
        {
            // Nothing to prepare: the mode is only a flag kept by the scene.
        }

        public void SetActive(bool active)
        {
            // Nothing to run: the mode is only a flag kept by the scene.
        }
    }

    /// <summary>
    /// A working mode: switching it raises OnActivation or OnDeactivation for the mode's own handlers.
    /// </summary>
    public abstract class SceneDisplayModeBase : ISceneDisplayMode
    {
        public event EventHandler OnActivation;
        public event EventHandler OnDeactivation;

        public virtual bool IsEnabledByDefault => false;
        public abstract Guid Id { get; }
        public abstract string DisplayName { get; }
        public abstract string Description { get; }
        public abstract string GroupName { get; }
        public abstract double GroupIndex { get; }
        public abstract ImageSource GroupIcon { get; }
        public abstract Guid CategoryId { get; }
        public abstract bool IsUIVisible { get; }
        public abstract string CategoryName { get; }
        public abstract double CategoryIndex { get; }
        public abstract ImageSource LargeCategoryIcon { get; }
        public abstract Guid ExclusiveTokenId { get; }

        public abstract void Initialize();

        public void SetActive(bool active)
        {
            if (active) OnActivation?.Invoke(this, EventArgs.Empty);
            else OnDeactivation?.Invoke(this, EventArgs.Empty);
        }
    }
}
