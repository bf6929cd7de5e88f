// Stand-in for the host shell's scene commands and undo stack (another program), for this project's code to run.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.MineSoftShell.Common
{
    public interface ISceneCommand
    {
        string DisplayName { get; }
        bool IsExecuted { get; }
        ISceneCommand Execute();
        void Undo();
        void Register();
    }

    public abstract class SceneCommandBase : ISceneCommand
    {
        public abstract string DisplayName { get; }

        public bool IsExecuted { get; protected set; }

        /// <summary>
        /// Returns whether the command changed anything.
        /// </summary>
        protected abstract bool ExecuteInternal();

        protected abstract void UndoInternal();

        public ISceneCommand Execute()
        {
            IsExecuted = ExecuteInternal();
            return this;
        }

        /// <summary>
        /// Only an executed command is undone.
        /// </summary>
        public void Undo()
        {
            if (!IsExecuted)
                return;
            UndoInternal();
            IsExecuted = false;
        }

        /// <summary>
        /// Puts an executed command on the host's undo stack; one that changed nothing is left off.
        /// </summary>
        public void Register()
        {
            if (IsExecuted)
                IoC.UndoStack.Push(this);
        }
    }

    /// <summary>
    /// The host's undo stack: Undo takes back the last registered command.
    /// </summary>
    public class UndoStack
    {
        private readonly List<ISceneCommand> _commands = new List<ISceneCommand>();

        public IReadOnlyList<ISceneCommand> Commands => _commands.AsReadOnly();

        public void Push(ISceneCommand command)
        {
            _commands.Add(command);
        }

        public bool Undo()
        {
            if (_commands.Count == 0)
                return false;
            var command = _commands[_commands.Count - 1];
            _commands.RemoveAt(_commands.Count - 1);
            command.Undo();
            return true;
        }
    }

    /// <summary>
    /// Runs its commands as one step: executed when any of them was, undone in reverse order.
    /// </summary>
    public class ContainerCommand : SceneCommandBase
    {
        private readonly string _displayName;
        private readonly List<ISceneCommand> _commands = new List<ISceneCommand>();

        public ContainerCommand(string displayName = null)
        {
            _displayName = displayName;
        }

        public override string DisplayName => _displayName ?? _commands.FirstOrDefault()?.DisplayName ?? string.Empty;

        public IEnumerable<ISceneCommand> Commands => _commands.AsReadOnly();

        /// <summary>
        /// While the commands run the scene raises no VisualObject* events; AfterExecution and
        /// AfterUndo come after, when the events are back on.
        /// </summary>
        public bool SupressVisualObjectEvents { get; set; }

        public event EventHandler AfterExecution;

        public event EventHandler AfterUndo;

        public void Add(ISceneCommand command)
        {
            _commands.Add(command);
        }

        protected override bool ExecuteInternal()
        {
            RunSuppressed(() =>
            {
                foreach (var command in _commands)
                    command.Execute();
            });
            AfterExecution?.Invoke(this, EventArgs.Empty);
            return _commands.Any(c => c.IsExecuted);
        }

        protected override void UndoInternal()
        {
            RunSuppressed(() =>
            {
                foreach (var command in Enumerable.Reverse(_commands))
                    command.Undo();
            });
            AfterUndo?.Invoke(this, EventArgs.Empty);
        }

        private void RunSuppressed(Action action)
        {
            var scene = IoC.Scene;
            var suppressed = scene.VisualObjectEventsSuppressed;
            if (SupressVisualObjectEvents)
                scene.VisualObjectEventsSuppressed = true;
            try
            {
                action();
            }
            finally
            {
                scene.VisualObjectEventsSuppressed = suppressed;
            }
        }
    }

    /// <summary>
    /// Takes an object out of the scene; Undo puts it back.
    /// </summary>
    public class DeleteCommand : SceneCommandBase
    {
        private readonly IVisualObject _visualObject;

        public DeleteCommand(IVisualObject visualObject)
        {
            _visualObject = visualObject ?? throw new ArgumentNullException(nameof(visualObject));
        }

        public override string DisplayName => IoC.LanguageIsEnglish ? "Deleting" : "Удаление";

        protected override bool ExecuteInternal()
        {
            if (!IoC.Scene.Contains(_visualObject))
                return false;
            IoC.Scene.RemoveVisualObject(_visualObject);
            return true;
        }

        protected override void UndoInternal()
        {
            IoC.Scene.AddVisualObject(_visualObject);
        }
    }

    /// <summary>
    /// Replaces the selection with the given objects; Undo brings the previous selection back.
    /// </summary>
    public class ClearAndSelectCommand : SceneCommandBase
    {
        private readonly string _displayName;
        private readonly IVisualObject[] _visualObjects;
        private IVisualObject[] _previousSelection;

        public ClearAndSelectCommand(string displayName, params IVisualObject[] visualObjects)
        {
            _displayName = displayName;
            _visualObjects = visualObjects;
        }

        public override string DisplayName => _displayName;

        protected override bool ExecuteInternal()
        {
            var scene = IoC.Scene;
            _previousSelection = scene.SelectedObjects.ToArray();
            scene.ClearSelection();
            scene.AddSelectedObject(_visualObjects);
            scene.RaiseSelectionChanged();
            return true;
        }

        protected override void UndoInternal()
        {
            var scene = IoC.Scene;
            scene.ClearSelection();
            scene.AddSelectedObject(_previousSelection);
            scene.RaiseSelectionChanged();
        }
    }

    public class SetSelectedObjectCommand : ClearAndSelectCommand
    {
        public SetSelectedObjectCommand(IVisualObject visualObject)
            : base(IoC.LanguageIsEnglish ? "Selecting an object" : "Выделение объекта", visualObject)
        {
        }
    }

    /// <summary>
    /// Adds objects to the selection; Undo takes back the ones it added.
    /// </summary>
    public class AddSelectedObjectsCommand : SceneCommandBase
    {
        private readonly IVisualObject[] _visualObjects;
        private IVisualObject[] _added;

        public AddSelectedObjectsCommand(params IVisualObject[] visualObjects)
        {
            _visualObjects = visualObjects;
        }

        public override string DisplayName => IoC.LanguageIsEnglish ? "Selecting objects" : "Выделение объектов";

        /// <summary>
        /// The scene's SupressTabChange is set while SelectionChanged is raised.
        /// </summary>
        public bool NotChangeTab { get; set; }

        protected override bool ExecuteInternal()
        {
            var scene = IoC.Scene;
            var selected = scene.SelectedObjects.ToList();
            _added = _visualObjects.Where(o => !selected.Contains(o)).Distinct().ToArray();
            if (_added.Length == 0)
                return false;
            scene.AddSelectedObject(_added);
            RaiseSelectionChanged(scene);
            return true;
        }

        protected override void UndoInternal()
        {
            var scene = IoC.Scene;
            scene.RemoveSelectedObject(_added);
            RaiseSelectionChanged(scene);
        }

        private void RaiseSelectionChanged(VisualScene scene)
        {
            var supressTabChange = scene.SupressTabChange;
            if (NotChangeTab)
                scene.SupressTabChange = true;
            scene.RaiseSelectionChanged();
            scene.SupressTabChange = supressTabChange;
        }
    }
}
