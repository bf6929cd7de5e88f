// Stand-in for the host shell's text box (another program), for this project's code to run.
using System.Windows.Controls;
using System.Windows.Input;

namespace ERP.MineSoftShell.Common
{
    /// <summary>
    /// A text box that selects all its text when it gets focus, by keyboard or by a click.
    /// </summary>
    public class SelectableTextBox : TextBox
    {
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            SelectAll();
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // The first click only focuses (and so selects); later clicks place the caret as usual.
            if (!IsKeyboardFocusWithin)
            {
                Focus();
                e.Handled = true;
            }
            base.OnPreviewMouseLeftButtonDown(e);
        }
    }
}
