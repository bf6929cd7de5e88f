// Stand-in for the host shell's font editor (another program), for this project's code to run.
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace ERP.MineSoftShell.Common
{
    /// <summary>
    /// Font family, size, bold, italic and colour of a text; a null size, bold or italic means "not set".
    /// </summary>
    public class FontPropertiesPanel : UserControl
    {
        public static readonly DependencyProperty TextFontFamilyProperty = Register(nameof(TextFontFamily), typeof(string), null);
        public static readonly DependencyProperty TextFontSizeProperty = Register(nameof(TextFontSize), typeof(double?), null);
        public static readonly DependencyProperty TextIsBoldProperty = Register(nameof(TextIsBold), typeof(bool?), null);
        public static readonly DependencyProperty TextIsItalicProperty = Register(nameof(TextIsItalic), typeof(bool?), null);
        public static readonly DependencyProperty TextColorProperty = Register(nameof(TextColor), typeof(Color), Colors.Black);

        public FontPropertiesPanel()
        {
            var family = new ComboBox
            {
                IsEditable = true,
                MinWidth = 120,
                ItemsSource = Fonts.SystemFontFamilies.Select(f => f.Source).OrderBy(n => n).ToList()
            };
            family.SetBinding(ComboBox.TextProperty, Bind(TextFontFamilyProperty, UpdateSourceTrigger.PropertyChanged));

            var size = new TextBox { MinWidth = 40 };
            Binding sizeBinding = Bind(TextFontSizeProperty, UpdateSourceTrigger.LostFocus);
            sizeBinding.TargetNullValue = "";
            sizeBinding.StringFormat = "0.##";
            size.SetBinding(TextBox.TextProperty, sizeBinding);

            var bold = new CheckBox { IsThreeState = true, Content = "B", FontWeight = FontWeights.Bold };
            bold.SetBinding(ToggleButton.IsCheckedProperty, Bind(TextIsBoldProperty, UpdateSourceTrigger.PropertyChanged));

            var italic = new CheckBox { IsThreeState = true, Content = "I", FontStyle = FontStyles.Italic };
            italic.SetBinding(ToggleButton.IsCheckedProperty, Bind(TextIsItalicProperty, UpdateSourceTrigger.PropertyChanged));

            var color = new ColorPicker();
            color.SetBinding(ColorPicker.SelectedColorProperty, Bind(TextColorProperty, UpdateSourceTrigger.PropertyChanged));

            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(family);
            panel.Children.Add(size);
            panel.Children.Add(bold);
            panel.Children.Add(italic);
            panel.Children.Add(color);
            Content = panel;
        }

        public string TextFontFamily
        {
            get => (string)GetValue(TextFontFamilyProperty);
            set => SetValue(TextFontFamilyProperty, value);
        }

        public double? TextFontSize
        {
            get => (double?)GetValue(TextFontSizeProperty);
            set => SetValue(TextFontSizeProperty, value);
        }

        public bool? TextIsBold
        {
            get => (bool?)GetValue(TextIsBoldProperty);
            set => SetValue(TextIsBoldProperty, value);
        }

        public bool? TextIsItalic
        {
            get => (bool?)GetValue(TextIsItalicProperty);
            set => SetValue(TextIsItalicProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        private static DependencyProperty Register(string name, System.Type type, object defaultValue)
        {
            return DependencyProperty.Register(name, type, typeof(FontPropertiesPanel),
                new FrameworkPropertyMetadata(defaultValue, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        }

        private Binding Bind(DependencyProperty property, UpdateSourceTrigger trigger)
        {
            return new Binding(property.Name) { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = trigger };
        }
    }
}
