namespace SurveyRoutes.Object_Properties
{
    using System;
    using System.Globalization;
    using System.Windows.Media;
    using ERP.MineSoftShell.Common;

    /// <summary>
    /// Provide access to properties of survey routes legend.
    /// </summary>
    internal static class SurveyRoutesLegendProperties
    {
        /// <summary>
        /// Declare default scale of LoadLegend.
        /// </summary>
        public const double DefaultScale = 100;

        /// <summary>
        /// Declare minimal scale of LoadLegend.
        /// </summary>
        public const double MinScale = 20;

        /// <summary>
        /// Declare maximal scale of LoadLegend.
        /// </summary>
        public const double MaxScale = 500;

        /// <summary>
        /// Declare default value of max length of text.
        /// </summary>
        public const double DefaultTextMaxLength = 500;

        /// <summary>
        /// Declare text legend field name in LoadLegend.
        /// </summary>
        public const string TitleTextField = "SurveyRoutesLegend.TitleText";

        /// <summary>
        /// Declare title font name field name in LoadLegend.
        /// </summary>
        public const string TitleFontFamilyField = "SurveyRoutesLegend.TitleFontFamily";

        /// <summary>
        /// Declare title font size field name in LoadLegend.
        /// </summary>
        public const string TitleFontSizeField = "SurveyRoutesLegend.TitleFontSize";

        /// <summary>
        /// Declare title font flag italic field name in LoadLegend.
        /// </summary>
        public const string TitleFontIsItalicField = "SurveyRoutesLegend.TitleFontIsItalic";

        /// <summary>
        /// Declare title font flag bold field name in LoadLegend.
        /// </summary>
        public const string TitleFontIsBoldField = "SurveyRoutesLegend.TitleFontIsBold";

        /// <summary>
        /// Declare title font color field name in LoadLegend.
        /// </summary>
        public const string TitleFontColorField = "SurveyRoutesLegend.TitleFontColor";

        /// <summary>
        /// Declare item font name field name in LoadLegend.
        /// </summary>
        public const string ItemFontFamilyField = "SurveyRoutesLegend.ItemFontFamily";

        /// <summary>
        /// Declare item font size field name in LoadLegend.
        /// </summary>
        public const string ItemFontSizeField = "SurveyRoutesLegend.ItemFontSize";

        /// <summary>
        /// Declare item font color field name in LoadLegend.
        /// </summary>
        public const string ItemFontColorField = "SurveyRoutesLegend.ItemFontColor";

        /// <summary>
        /// Declare item font flag italic field name in LoadLegend.
        /// </summary>
        public const string ItemFontIsItalicField = "SurveyRoutesLegend.ItemFontIsItalic";

        /// <summary>
        /// Declare item font flag bold field name in LoadLegend.
        /// </summary>
        public const string ItemFontIsBoldField = "SurveyRoutesLegend.ItemFontIsBold";

        /// <summary>
        /// Declare flag BorderIsVisible in LoadLegend.
        /// </summary>
        public const string BorderIsVisibleField = "SurveyRoutesLegend.BorderIsVisible";

        /// <summary>
        /// Declare columns count field name in LoadLegend.
        /// </summary>
        public const string ColumnCountField = "SurveyRoutesLegend.ColumnCount";

        /// <summary>
        /// Declare scale of legend field name in LoadLegend.
        /// </summary>
        public const string ScaleField = "SurveyRoutesLegend.Scale";

        /// <summary>
        /// Declare text max length field name in LoadLegend.
        /// </summary>
        public const string TextMaxLengthField = "SurveyRoutesLegend.TextMaxLength";

        /// <summary>
        /// Set value of specified field in legend.
        /// </summary>
        /// <param name="legend">Node with LoadLegend type.</param>
        /// <param name="fieldName">Name of field.</param>
        /// <param name="value">New value of field.</param>
        private static void SetValue(INode legend, string fieldName, string value)
        {
            if (legend == null)
            {
                throw new ArgumentNullException("legend");
            }

            // Writes and re-render requests happen only when the stored string actually changes.
            // Setting the same value twice leaves the node alone and triggers no extra rendering.
            if (legend.CustomFields[fieldName] != value)
            {
                legend.CustomFields[fieldName] = value;
                legend.NotifyNeedRendering();
            }
        }

        /// <summary>
        /// Get custom text from specified legend LoadLegend object.
        /// </summary>
        /// <param name="legend">SurveyRoutesLegend object to get property from.</param>
        /// <returns>Value of text in LoadLegend node.</returns>
        public static string SurveyRoutesLegendTitleText(this INode legend)
        {
            if (legend == null)
            {
                throw new ArgumentNullException("legend");
            }

            // A missing or empty field falls back to the localized default title. So a stored
            // empty string can never replace that default.
            string res = legend.CustomFields[TitleTextField];
            if (string.IsNullOrEmpty(res))
            {
                res = IoC.Language.Text(UI.Properties.SurveyRoutesLegendPropsText.DefaultTitleTextId);
            }
            
            return res;
        }

        /// <summary>
        /// Set title custom text for specified legend.
        /// </summary>
        /// <param name="legend">SurveyRoutesLegend object to set property to.</param>
        /// <param name="titleText">New string value.</param>
        public static void SetSurveyRoutesLegendTitleText(this INode legend, string titleText)
        {
            // Null or empty titles are ignored, never stored. The title therefore cannot be
            // cleared through this setter, and the getter keeps returning the last non-empty text
            // or the default.
            if (string.IsNullOrEmpty(titleText) == false)
            {
                SetValue(legend, TitleTextField, titleText);
            }
        }

        /// <summary>
        /// Get font name of title from specified legend.
        /// </summary>
        /// <param name="legend">LoadLegend object to get property from.</param>
        /// <returns>Value of font name of title in legend node.</returns>
        public static string SurveyRoutesLegendTitleFontFamily(this INode legend)
        {
            if (legend == null)
            {
                throw new ArgumentNullException("legend");
            }

            // Only a missing field (null) gets the default font name. A stored empty string is
            // returned as it is.
            return legend.CustomFields[TitleFontFamilyField] ?? "GOST type A";
        }

        /// <summary>
        /// Set title font name for specified legend.
        /// </summary>
        /// <param name="legend">LoadLegend object to set property to.</param>
        /// <param name="titleFontFamily">New value of title font name.</param>
        public static void SetSurveyRoutesLegendTitleFontFamily(this INode legend, string titleFontFamily)
        {
            SetValue(legend, TitleFontFamilyField, titleFontFamily);
        }

        /// <summary>
        /// Get font size of title from specified legend.
        /// </summary>
        /// <param name="legend">Node of LoadLegend to get property from.</param>
        /// <returns>Value of font size of title in legend node.</returns>
        public static double SurveyRoutesLegendTitleFontSize(this INode legend)
        {
            if (legend == null)
            {
                throw new ArgumentNullException("legend");
            }

            string val = legend.CustomFields[TitleFontSizeField];
            // A stored value that cannot be converted gives 0, not the default size. Only a
            // missing or empty field gives the 5 mm default converted to pixels.
            return string.IsNullOrEmpty(val) == false ? Conversions.ToDouble(val, 0) : Conversions.FromMmToPixel(5);
        }

        /// <summary>
        /// Set title font size for specified legend.
        /// </summary>
        /// <param name="legend">LoadLegend object to set property to.</param>
        /// <param name="titleFontSize">New value of title font size.</param>
        public static void SetSurveyRoutesLegendTitleFontSize(this INode legend, double titleFontSize)
        {
            // Zero and negative sizes are dropped without a message, so the stored size keeps its
            // previous value.
            if (titleFontSize <= 0)
            {
                return;
            }

            // The invariant culture keeps the decimal separator as a dot, so "12.5" reads back the
            // same whatever the current culture is.
            SetValue(legend, TitleFontSizeField, titleFontSize.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Get flag italic of title from specified legend.
        /// </summary>
        /// <param name="legend">LoadLegend object to get property from.</param>
        /// <returns>Value of flag italic of title in legend.</returns>
        public static bool SurveyRoutesLegendTitleFontIsItalic(this INode legend)
        {
            if (legend == null)
            {
                throw new ArgumentNullException("legend");
            }

            // bool.Parse throws on any stored text other than "True" or "False"
            // (case-insensitive). Only a missing field falls back to false.
            return bool.Parse(legend.CustomFields[TitleFontIsItalicField] ?? "False");
        }

        /// <summary>
        /// Set flag italic of title for specified legend.
        /// </summary>
        /// <param name="legend">LoadLegend object to set property to.</param>
        /// <param name="isItalic">New value of title text flag italic.</param>
        public static void SetSurveyRoutesLegendTitleFontIsItalic(this INode legend, bool isItalic)
        {
            // bool.ToString writes "True" or "False", which bool.Parse in the getter accepts.
            SetValue(legend, TitleFontIsItalicField, isItalic.ToString());
        }

        /// <summary>
        /// Get flag bold of title from specified legend.
        /// </summary>
        /// <param name="legend">LoadLegend object to get property from.</param>
        /// <returns>Value of flag bold of title in legend node.</returns>
        public static bool SurveyRoutesLegendTitleFontIsBold(this INode legend)
        {
            if (legend == null)
            {
                throw new ArgumentNullException("legend");
            }

            return bool.Parse(legend.CustomFields[TitleFontIsBoldField] ?? "False");
        }

        /// <summary>
        /// Set flag bold of title for specified legend.
        /// </summary>
        /// <param name="legend">LoadLegend object to set property to.</param>
        /// <param name="isBold">New value of title text flag bold.</param>
        public static void SetSurveyRoutesLegendTitleFontIsBold(this INode legend, bool isBold)
        {
            SetValue(legend, TitleFontIsBoldField, isBold.ToString());
        }

        /// <summary>
        /// Get color of title from specified legend.
        /// </summary>
        /// <param name="legend">LoadLegend object to get property from.</param>
        /// <returns>Value of color of title in legend.</returns>
        public static Color SurveyRoutesLegendTitleFontColor(this INode legend)
        {
            if (legend == null)
            {
                throw new ArgumentNullException("legend");
            }

            string val = legend.CustomFields[TitleFontColorField];
            // The colour is stored as a single signed ARGB integer in decimal text. int.Parse uses
            // the current culture and throws on text that is not a number. Opaque colours come out
            // negative, for example opaque black 0xFF000000 is stored as "-16777216".
            return string.IsNullOrEmpty(val) == false ? ColorExtensions.FromArgb(int.Parse(val)) : Colors.Black;
        }

        /// <summary>
        /// Set color of title for specified legend.
        /// </summary>
        /// <param name="legend">LoadLegend object to set property to.</param>
        /// <param name="color">New value of title color.</param>
        public static void SetSurveyRoutesLegendTitleFontColor(this INode legend, Color color)
        {
            // ToArgb packs the colour into the same integer form the getter reads back through
            // FromArgb.
            SetValue(legend, TitleFontColorField, color.ToArgb().ToString());
        }

        /// <summary>
        /// Get font name of items from specified legend.
        /// </summary>
        /// <param name="legend">LoadLegend object to get property from.</param>
        /// <returns>Value of font name of items in legend.</returns>
        public static string SurveyRoutesLegendItemFontFamily(this INode legend)
        {
            if (legend == null)
            {
                throw new ArgumentNullException("legend");
            }

            // Only a missing field gets the default font name, the same rule as for the title
            // font.
            return legend.CustomFields[ItemFontFamilyField] ?? "GOST type A";
        }

        /// <summary>
        /// Set font name of items for specified legend.
        /// </summary>
        /// <param name="legend">LoadLegend object to set property to.</param>
        /// <param name="fontFamily">New value of items font name.</param>
        public static void SetSurveyRoutesLegendItemFontFamily(this INode legend, string fontFamily)
        {
            SetValue(legend, ItemFontFamilyField, fontFamily);
        }

        /// <summary>
        /// Get font size of items from specified legend.
        /// </summary>
        /// <param name="legend">LoadLegend object to get property from.</param>
        /// <returns>Value of font size of items in LoadLegend node.</returns>
        public static double SurveyRoutesLegendItemFontSize(this INode legend)
        {
            if (legend == null)
            {
                throw new ArgumentNullException("legend");
            }

            string val = legend.CustomFields[ItemFontSizeField];
            // Same rules as the title size, but the default here is 3.5 mm converted to pixels.
            return string.IsNullOrEmpty(val) == false ? Conversions.ToDouble(val, 0) : Conversions.FromMmToPixel(3.5);
        }

        /// <summary>
        /// Set font size of items for specified legend.
        /// </summary>
        /// <param name="legend">LoadLegend object to set property to.</param>
        /// <param name="fontSize">New value of font size of items.</param>
        public static void SetSurveyRoutesLegendItemFontSize(this INode legend, double fontSize)
        {
            if (legend == null)
            {
                throw new ArgumentNullException("legend");
            }

            // Zero and negative item sizes are ignored, so the stored size stays unchanged.
            if (fontSize <= 0)
            {
                return;
            }

            SetValue(legend, ItemFontSizeField, fontSize.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Get font color of items from specified legend.
        /// </summary>
        /// <param name="legend">LoadLegend object to get property from.</param>
        /// <returns>Value of font color of items in legend node.</returns>
        public static Color SurveyRoutesLegendItemFontColor(this INode legend)
        {
            if (legend == null)
            {
                throw new ArgumentNullException("legend");
            }

            string val = legend.CustomFields[ItemFontColorField];
            // Same integer ARGB format and parsing rules as the title colour. Missing or empty
            // text gives black.
            return string.IsNullOrEmpty(val) == false ? ColorExtensions.FromArgb(int.Parse(val)) : Colors.Black;
        }

        /// <summary>
        /// Set font color of items for specified legend.
        /// </summary>
        /// <param name="legend">LoadLegend object to set property to.</param>
        /// <param name="fontColor">New value of font color of items.</param>
        public static void SetSurveyRoutesLegendItemFontColor(this INode legend, Color fontColor)
        {
            SetValue(legend, ItemFontColorField, fontColor.ToArgb().ToString());
        }

        /// <summary>
        /// Get flag italic of items from specified legend.
        /// </summary>
        /// <param name="legend">LoadLegend object to get property from.</param>
        /// <returns>Value of flag italic of items in legend node.</returns>
        public static bool SurveyRoutesLegendItemFontIsItalic(this INode legend)
        {
            if (legend == null)
            {
                throw new ArgumentNullException("legend");
            }

            return bool.Parse(legend.CustomFields[ItemFontIsItalicField] ?? "False");
        }

        /// <summary>
        /// Set flag italic of items for specified legend.
        /// </summary>
        /// <param name="legend">LoadLegend object to set property to.</param>
        /// <param name="isItalic">Value of items italic flag.</param>
        public static void SetSurveyRoutesLegendItemFontIsItalic(this INode legend, bool isItalic)
        {
            SetValue(legend, ItemFontIsItalicField, isItalic.ToString());
        }

        /// <summary>
        /// Get flag bold of items from specified legend.
        /// </summary>
        /// <param name="legend">LoadLegend object to get property from.</param>
        /// <returns>Value of flag bold of items in legend node.</returns>
        public static bool SurveyRoutesLegendItemFontIsBold(this INode legend)
        {
            if (legend == null)
            {
                throw new ArgumentNullException("legend");
            }

            return bool.Parse(legend.CustomFields[ItemFontIsBoldField] ?? "False");
        }

        /// <summary>
        /// Set flag bold of items for specified legend.
        /// </summary>
        /// <param name="legend">LoadLegend object to set property to.</param>
        /// <param name="isBold">Value of items bold flag.</param>
        public static void SetSurveyRoutesLegendItemFontIsBold(this INode legend, bool isBold)
        {
            SetValue(legend, ItemFontIsBoldField, isBold.ToString());
        }

        /// <summary>
        /// Get flag border is visible from specified legend.
        /// </summary>
        /// <param name="legend">LoadLegend object to get property from.</param>
        /// <returns>Value of border visible flag in legend node.</returns>
        public static bool SurveyRoutesLegendBorderIsVisible(this INode legend)
        {
            if (legend == null)
            {
                throw new ArgumentNullException("legend");
            }

            // The border defaults to visible when the field is missing, unlike the font flags,
            // which default to false.
            return bool.Parse(legend.CustomFields[BorderIsVisibleField] ?? "True");
        }

        /// <summary>
        /// Set flag border is visible for specified legend.
        /// </summary>
        /// <param name="legend">LoadLegend object to set property to.</param>
        /// <param name="isVisible">Value of border visible flag.</param>
        public static void SetSurveyRoutesLegendBorderIsVisible(this INode legend, bool isVisible)
        {
            SetValue(legend, BorderIsVisibleField, isVisible.ToString());
        }

        /// <summary>
        /// Get column count legend from specified legend.
        /// </summary>
        /// <param name="legend">LoadLegend to get legend number from.</param>
        /// <returns>Number of columns in legend showing.</returns>
        public static int SurveyRoutesLegendColumnCount(this INode legend)
        {
            if (legend == null)
            {
                throw new ArgumentNullException("legend");
            }

            int res = 1;
            string val = legend.CustomFields[ColumnCountField];
            // A missing or empty field means one column. Non-numeric text makes int.Parse throw.
            if (string.IsNullOrEmpty(val) == false)
            {
                res = int.Parse(val, CultureInfo.InvariantCulture);
            }

            return res;
        }

        /// <summary>
        /// Set new value for column count of legend.
        /// </summary>
        /// <param name="legend">Share node.</param>
        /// <param name="count">Number of legend's column.</param>
        public static void SetSurveyRoutesLegendColumnCount(this INode legend, int count)
        {
            // Counts below 1 are ignored, so the stored column count is always at least 1 when it
            // was written through this setter.
            if (count < 1)
            {
                return;
            }

            SetValue(legend, ColumnCountField, count.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Get zoom from Legend.
        /// </summary>
        /// <param name="legend">LoadLegend to get scale from.</param>
        /// <returns>Scale of attribute legend.</returns>
        public static double SurveyRoutesLegendScale(this INode legend)
        {
            if (legend == null)
            {
                throw new ArgumentNullException("legend");
            }

            double res = DefaultScale;
            string val = legend.CustomFields[ScaleField];
            if (string.IsNullOrEmpty(val) == false)
            {
                // Text that cannot be converted falls back to DefaultScale. The getter does not
                // clamp, so a value written directly to the field may lie outside
                // MinScale..MaxScale.
                res = Conversions.ToDouble(val, DefaultScale);
            }

            return res;
        }

        /// <summary>
        /// Set new value for scale for specified legend.
        /// </summary>
        /// <param name="legend">LoadLegend to set value to.</param>
        /// <param name="scale">Value of scale for legend.</param>
        public static void SetSurveyRoutesLegendScale(this INode legend, double scale)
        {
            // The scale is clamped into [MinScale, MaxScale]. For example, 10 is stored as 20 and
            // 800 is stored as 500.
            if (scale < MinScale)
            {
                scale = MinScale;
            }

            if (scale > MaxScale)
            {
                scale = MaxScale;
            }

            SetValue(legend, ScaleField, scale.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Get text max length from specified legend types.
        /// </summary>
        /// <param name="legend">LoadLegend to get text max length from.</param>
        /// <returns>Text max length in specified LoadLegend.</returns>
        public static double SurveyRoutesLegendTextMaxLength(this INode legend)
        {
            if (legend == null)
            {
                throw new ArgumentNullException("legend");
            }

            double res = DefaultTextMaxLength;
            string val = legend.CustomFields[TextMaxLengthField];
            if (string.IsNullOrEmpty(val) == false)
            {
                // Text that cannot be converted falls back to DefaultTextMaxLength.
                res = Conversions.ToDouble(val, DefaultTextMaxLength);
            }

            return res;
        }

        /// <summary>
        /// Set new value for text max length for specified legend.
        /// </summary>
        /// <param name="legend">LoadLegend to set value to.</param>
        /// <param name="textWidth">Text width value for legend.</param>
        public static void SetSurveyRoutesLegendTextMaxLength(this INode legend, double textWidth)
        {
            // The width is stored without any range check, so zero and negative values are kept as
            // given.
            SetValue(legend, TextMaxLengthField, textWidth.ToString(CultureInfo.InvariantCulture));
        }
    }
}
