// Stand-in for the host shell's services reached through IoC (another program), for this project's code to run.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ERP.MineSoftShell.Common
{
    /// <summary>
    /// Answers every question with DefaultAnswer; warnings and errors go nowhere.
    /// </summary>
    public class ShellMessageBox
    {
        // Kept as an int: a field of the WPF enum would stop this class loading where WPF is absent.
        private int _defaultAnswer = (int)MessageBoxResult.Yes;

        public MessageBoxResult DefaultAnswer
        {
            get => (MessageBoxResult)_defaultAnswer;
            set => _defaultAnswer = (int)value;
        }

        public MessageBoxResult ShowAskMessage(string message, bool withCancel = false)
        {
            return DefaultAnswer;
        }

        public void ShowWarning(string message)
        {
        }

        public void ShowError(string message)
        {
        }
    }

    /// <summary>
    /// Shows no notification.
    /// </summary>
    public class NotificationService
    {
        public void Notify(string title, string text)
        {
        }
    }

    public class ShellService
    {
        public event EventHandler<ShellEventArgs> OnShellEvent;

        public void SubscribeShellEvent(EventHandler<ShellEventArgs> handler)
        {
            OnShellEvent += handler;
        }

        public void RaiseShellEvent(Guid eventId)
        {
            OnShellEvent?.Invoke(this, new ShellEventArgs(eventId));
        }

        /// <summary>
        /// The last executed shell command that can be repeated, for the shell's "repeat" action.
        /// </summary>
        public IShellCommand LastRepeatableCommand { get; set; }

        public bool PanelContainerIsVisible { get; set; } = true;

        public PanelContainer PanelContainer { get; } = new PanelContainer();

        public Window OwnerForDialogs => Application.Current?.MainWindow;
    }

    public class PanelContainer
    {
        public Guid CurrentPanelId { get; set; }
    }

    public class StatusBarService
    {
        public string Message { get; set; }
    }

    /// <summary>
    /// The view of the scene: the visible plan rectangle, the cursor and the Shift key.
    /// </summary>
    public class SceneNavigator
    {
        /// <summary>
        /// How far, beyond half its thickness, a click still hits an airway.
        /// </summary>
        public const double HitTolerance = 3;

        private double _viewportX;
        private double _viewportY;
        private double _viewportWidth = 800;
        private double _viewportHeight = 600;

        public bool ShiftIsPressed { get; set; }

        public Cursor Cursor { get; set; }

        public Rect Viewport
        {
            get => new Rect(_viewportX, _viewportY, _viewportWidth, _viewportHeight);
            set
            {
                _viewportX = value.X;
                _viewportY = value.Y;
                _viewportWidth = value.Width;
                _viewportHeight = value.Height;
            }
        }

        /// <summary>
        /// The nearest visible airway within half its thickness plus HitTolerance of the mouse.
        /// </summary>
        public IRib HitTestVisibleRib(AlgorithmMouseEventArgs e)
        {
            IRib hit = null;
            var minDistance = double.MaxValue;
            foreach (var rib in IoC.Scene.Ribs().OfType<Rib>())
            {
                rib.ClosestSegment(e.X, e.Y, out var px, out var py);
                var distance = Geometry.Distance(e.X, e.Y, px, py);
                if (distance <= rib.Thickness / 2 + HitTolerance && distance < minDistance)
                {
                    minDistance = distance;
                    hit = rib;
                }
            }
            return hit;
        }

        internal void CenterOn(double x, double y)
        {
            _viewportX = x - _viewportWidth / 2;
            _viewportY = y - _viewportHeight / 2;
        }
    }

    /// <summary>
    /// Screen and north-east coordinates coincide in the stand-in; elevation does not move a point.
    /// </summary>
    public class GeolocationService
    {
        public Point NorthEast(Point screenLocation, double elevation)
        {
            return screenLocation;
        }

        public Point ScreenXY(Point northEast, double elevation)
        {
            return northEast;
        }
    }
}
