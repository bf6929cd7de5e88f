// Stand-in for the host shell's Word report helpers (another program), for this project's code to run.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;

namespace ERP.MineSoftShell.Common
{
    /// <summary>
    /// Runs a long job on the UI thread with a wait cursor and its name in the status bar.
    /// </summary>
    public class TimeConsumingProcess
    {
        public string OperationName { get; set; }

        /// <summary>
        /// An exception from the action propagates; the caller then calls AbortOperation.
        /// </summary>
        public void ExecuteOnUIThread(Action action, Window owner)
        {
            Dispatcher dispatcher = owner != null ? owner.Dispatcher : Dispatcher.CurrentDispatcher;
            dispatcher.Invoke(() =>
            {
                Begin();
                action();
                End();
            });
        }

        public void AbortOperation()
        {
            End();
        }

        private void Begin()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            if (IoC.StatusBar != null) IoC.StatusBar.Message = OperationName;
        }

        private void End()
        {
            Mouse.OverrideCursor = null;
            if (IoC.StatusBar != null) IoC.StatusBar.Message = "";
        }
    }

    /// <summary>
    /// One paragraph of one run. FontSize is in half-points (24 = 12 pt), 0 leaves the document default;
    /// IsNewLine ends the run with a line break. Spacing and Indentation are attached as given (one parent each).
    /// </summary>
    public class ParagraphSettings
    {
        public string Text { get; set; }
        public bool IsNewLine { get; set; }
        public SpacingBetweenLines Spacing { get; set; }
        public Indentation Indentation { get; set; }
        public JustificationValues? Justification { get; set; }
        public string FontName { get; set; }
        public int FontSize { get; set; }
        public bool IsBold { get; set; }
        public bool IsItalic { get; set; }
        public string FontColor { get; set; }
    }

    /// <summary>
    /// Width (with its unit), borders and, for header cells, zero top and bottom margins.
    /// </summary>
    public class TableCellSettings
    {
        public string Width { get; set; }
        public TableWidthUnitValues WidthType { get; set; }
        public TableCellBorders CellBorders { get; set; }
        public bool IsResetMarginTopBottom { get; set; }
    }

    public static class OpenXmlWordDocExtension
    {
        /// <summary>
        /// Single black lines on all four sides; a new element on each read, since an element has one parent.
        /// </summary>
        public static TableCellBorders CellBorders => new TableCellBorders(
            new TopBorder { Val = BorderValues.Single, Size = 4, Color = "000000" },
            new LeftBorder { Val = BorderValues.Single, Size = 4, Color = "000000" },
            new BottomBorder { Val = BorderValues.Single, Size = 4, Color = "000000" },
            new RightBorder { Val = BorderValues.Single, Size = 4, Color = "000000" });

        public static Paragraph CreateParagraph(this ParagraphSettings settings)
        {
            var paragraphProperties = new ParagraphProperties();
            if (settings.Spacing != null) paragraphProperties.Append(settings.Spacing);
            if (settings.Indentation != null) paragraphProperties.Append(settings.Indentation);
            if (settings.Justification.HasValue) paragraphProperties.Append(new Justification { Val = settings.Justification.Value });

            var runProperties = new RunProperties();
            if (!string.IsNullOrEmpty(settings.FontName))
                runProperties.Append(new RunFonts { Ascii = settings.FontName, HighAnsi = settings.FontName });
            if (settings.IsBold) runProperties.Append(new Bold());
            if (settings.IsItalic) runProperties.Append(new Italic());
            if (!string.IsNullOrEmpty(settings.FontColor)) runProperties.Append(new Color { Val = settings.FontColor });
            if (settings.FontSize > 0) runProperties.Append(new FontSize { Val = settings.FontSize.ToString() });

            var run = new Run(runProperties, new Text(settings.Text ?? "") { Space = SpaceProcessingModeValues.Preserve });
            if (settings.IsNewLine) run.Append(new Break());

            return new Paragraph(paragraphProperties, run);
        }

        /// <summary>
        /// A cell holding the blocks (a cell needs at least one paragraph, so an empty one is added when there are none).
        /// </summary>
        public static TableCell CreateTableCell(TableCellSettings settings, List<OpenXmlElement> blocks)
        {
            var cellProperties = new TableCellProperties(new TableCellWidth { Width = settings.Width, Type = settings.WidthType });
            if (settings.CellBorders != null) cellProperties.Append(settings.CellBorders);
            if (settings.IsResetMarginTopBottom)
                cellProperties.Append(new TableCellMargin(
                    new TopMargin { Width = "0", Type = TableWidthUnitValues.Dxa },
                    new BottomMargin { Width = "0", Type = TableWidthUnitValues.Dxa }));

            var cell = new TableCell(cellProperties);
            cell.Append(blocks);
            if (blocks.Count == 0) cell.Append(new Paragraph());
            return cell;
        }
    }
}
