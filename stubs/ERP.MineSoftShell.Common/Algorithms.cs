// Stand-in for the host shell's scene algorithms (another program), for this project's code to run.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ERP.MineSoftShell.Common
{
    /// <summary>
    /// An interactive mode of the scene that receives the mouse and keys (see AlgorithmHost).
    /// </summary>
    public interface IAlgorithm
    {
        Guid Id { get; }
        string Name { get; }
        void Start();
        void Cancel();
    }

    public abstract class ActionAlgorithm : IAlgorithm
    {
        private bool _ending;

        public abstract string Name { get; }

        public abstract Guid Id { get; }

        public bool IsFinishedOrCancelled { get; private set; }

        public bool IsCancelled { get; private set; }

        public event EventHandler FinishedOrCancelled;

        public virtual void Start()
        {
            _ending = false;
            IsFinishedOrCancelled = false;
            IsCancelled = false;
        }

        public virtual void OnMouseMove(AlgorithmMouseEventArgs e)
        {
        }

        public virtual void OnMouseDown(AlgorithmMouseEventArgs e)
        {
        }

        /// <summary>
        /// Escape cancels the algorithm.
        /// </summary>
        public virtual bool OnKeyDown(AlgorithmKeyEventArgs e)
        {
            if (e.Key != Key.Escape)
                return false;
            Cancel();
            return true;
        }

        public void Finish()
        {
            End(false);
        }

        public void Cancel()
        {
            End(true);
        }

        private void End(bool cancelled)
        {
            if (_ending || IsFinishedOrCancelled)
                return;
            _ending = true;
            IsCancelled = cancelled;
            FinishOrCancel();
        }

        /// <summary>
        /// Raises FinishedOrCancelled, and hands the scene to newAlgo if this algorithm is current.
        /// </summary>
        protected virtual void FinishOrCancel(IAlgorithm newAlgo = null)
        {
            if (IsFinishedOrCancelled)
                return;
            IsFinishedOrCancelled = true;
            FinishedOrCancelled?.Invoke(this, EventArgs.Empty);
            if (IoC.Algorithm.Current == this)
                IoC.Algorithm.Current = newAlgo;
        }
    }

    /// <summary>
    /// Waits for a click on a node that NodeSelector accepts, then finishes with it as SelectedNode.
    /// </summary>
    public class SelectNodeAlgorithm : ActionAlgorithm
    {
        public static readonly Guid IdValue = new Guid("3b8f6a52-1c4e-4f2a-9e71-6d0c5b2a8f34");

        /// <summary>
        /// How near to a node, on the plan, a click picks it.
        /// </summary>
        public const double HitDistance = 10;

        public override string Name => IoC.LanguageIsEnglish ? "Selecting a node" : "Выбор узла";

        public override Guid Id => IdValue;

        public Func<INode, bool> NodeSelector { get; set; }

        public INode SelectedNode { get; private set; }

        public override void OnMouseDown(AlgorithmMouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!e.IsLeftButtonPressed)
                return;
            var node = IoC.Scene.VisibleNodes()
                .Where(n => NodeSelector == null || NodeSelector(n))
                .Select(n => new { Node = n, Distance = Geometry.Distance(n.X, n.Y, e.X, e.Y) })
                .Where(c => c.Distance <= HitDistance)
                .OrderBy(c => c.Distance)
                .FirstOrDefault()?.Node;
            if (node == null)
                return;
            SelectedNode = node;
            Finish();
        }
    }

    /// <summary>
    /// The algorithm the scene is in. Setting it cancels the previous one and starts the new one.
    /// </summary>
    public class AlgorithmHost
    {
        private IAlgorithm _current;

        public IAlgorithm Current
        {
            get => _current;
            set
            {
                var previous = _current;
                if (previous == value)
                    return;
                _current = value;
                previous?.Cancel();
                value?.Start();
            }
        }
    }

    public class AlgorithmMouseEventArgs : EventArgs
    {
        public AlgorithmMouseEventArgs(double x, double y, bool isLeftButtonPressed)
        {
            X = x;
            Y = y;
            IsLeftButtonPressed = isLeftButtonPressed;
        }

        public double X { get; }

        public double Y { get; }

        public bool IsLeftButtonPressed { get; }

        public Point Location => new Point(X, Y);

        public MouseButtonState LeftButton => IsLeftButtonPressed ? MouseButtonState.Pressed : MouseButtonState.Released;
    }

    public class AlgorithmKeyEventArgs : EventArgs
    {
        public AlgorithmKeyEventArgs(Key key)
        {
            Key = key;
        }

        public Key Key { get; }
    }
}
