// Stand-in for the host shell's colour picker (another program), for this project's code to run.
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ERP.MineSoftShell.Common
{
    /// <summary>
    /// A drop-down of the named WPF colours; a colour set from code that is not in the list is added to it.
    /// </summary>
    public class ColorPicker : ComboBox
    {
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register(nameof(SelectedColor), typeof(Color), typeof(ColorPicker),
                new FrameworkPropertyMetadata(Colors.Transparent, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (d, e) => ((ColorPicker)d).ShowColor((Color)e.NewValue)));

        public ColorPicker()
        {
            foreach (PropertyInfo property in typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static))
                Items.Add(property.GetValue(null));
            ShowColor(SelectedColor);
        }

        public Color SelectedColor
        {
            get => (Color)GetValue(SelectedColorProperty);
            set => SetValue(SelectedColorProperty, value);
        }

        private void ShowColor(Color color)
        {
            if (!Items.Contains(color)) Items.Add(color);
            SelectedItem = color;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelectedItem is Color color) SelectedColor = color;
        }
    }
}
