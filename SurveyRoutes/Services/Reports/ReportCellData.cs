/*
 * Plain data describing the text and formatting of a Word table cell for reports, with an optional
 * list of paragraphs that carry their own font, color, alignment and spacing. Fonts default to
 * Times New Roman at size "24", with bold and italic off.
 */
using DocumentFormat.OpenXml.Wordprocessing;
using System.Collections.Generic;

namespace SurveyRoutes.Services.Reports
{
    public class ReportCellData
    {
        public string Text { get; set; }
        /// <summary>
        /// Open XML sizes count half-points, so "24" means 12 pt if it is used as a run size.
        /// </summary>
        public string FontSize { get; set; } = "24";
        public bool? IsBold { get; set; } = false;
        public bool? IsItalic { get; set; } = false;
        public string FontColor { get; set; }
        public string FontName { get; set; } = "Times New Roman";
        public JustificationValues? Justification { get; set; }
        public TableVerticalAlignmentValues? VerticalAlignment { get; set; }
        public SpacingBetweenLines Spacing { get; set; }

        public List<CellParagraph> Paragraphs { get; set; }

    }

    public class CellParagraph
    {
        public string Text { get; set; }
        public string FontSize { get; set; } = "24";
        public bool? IsBold { get; set; } = false;
        public bool? IsItalic { get; set; } = false;
        public string FontColor { get; set; }
        public string FontName { get; set; } = "Times New Roman";
        public JustificationValues? Justification { get; set; }
        public SpacingBetweenLines Spacing { get; set; }

    }
}
