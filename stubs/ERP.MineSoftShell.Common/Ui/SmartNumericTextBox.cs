// Stand-in for the host shell's numeric text box (another program), for this project's code to run.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace ERP.MineSoftShell.Common
{
    /// <summary>
    /// A text box for one number; SelectedValue is null while the text is empty or not a number.
    /// Both '.' and ',' are taken as the decimal separator.
    /// </summary>
    public class SmartNumericTextBox : UserControl
    {
        public static readonly DependencyProperty SelectedValueProperty =
            DependencyProperty.Register(nameof(SelectedValue), typeof(double?), typeof(SmartNumericTextBox),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedValueChanged));

        private const int ShownDigits = 3;
        private bool _readingText;

        public SmartNumericTextBox()
        {
            NumericTextBox = new TextBox();
            // The typed text becomes SelectedValue (and goes through its binding) before the box's own
            // LostFocus handlers run.
            NumericTextBox.LostFocus += (sender, e) => ReadSelectedValueFromText();
            Content = NumericTextBox;
        }

        public TextBox NumericTextBox { get; }

        public double? SelectedValue
        {
            get => (double?)GetValue(SelectedValueProperty);
            set => SetValue(SelectedValueProperty, value);
        }

        public void SetSelectedValue(double? value)
        {
            SelectedValue = value;
            NumericTextBox.Text = Format(value, ShownDigits);
        }

        public double? ReadSelectedValueFromText()
        {
            double? value = TryParse(NumericTextBox.Text, out double number) ? number : null;
            _readingText = true;
            SelectedValue = value;
            _readingText = false;
            return value;
        }

        public bool SelectedValueIsValid() => TryParse(NumericTextBox.Text, out _);

        private static void OnSelectedValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (SmartNumericTextBox)d;
            if (!box._readingText) box.NumericTextBox.Text = Format((double?)e.NewValue, ShownDigits);
        }

        internal static bool TryParse(string text, out double value)
        {
            return double.TryParse((text ?? "").Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value)
                   && double.IsFinite(value);
        }

        internal static string Format(double? value, int digits)
        {
            return value.HasValue ? System.Math.Round(value.Value, digits).ToString(CultureInfo.InvariantCulture) : "";
        }
    }
}
