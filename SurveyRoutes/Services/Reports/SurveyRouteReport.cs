/*
 * Builds a Word (.docx) report of the survey routes held by SurveyRouteService and opens it once
 * it is saved. GenerateAndDownload takes a snapshot of the routes, asks for a target path, then
 * has PopulateReport write the package: a centered heading with the route count, a two-column
 * table, and a signature line. The table's first row is a fixed header, and each further row
 * describes one route. Rows are first described as lists of ReportCellData by PrepareTableData and
 * only then turned into Open XML elements by GenerateTableBody, GenerateRow and the paragraph
 * helpers. Exceptions thrown while writing or opening the file are logged and reported to the user
 * in a message box.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using System.Collections.Generic;
using System.Linq;
using ERP.MineSoftShell.Common;
using System.Diagnostics;
using System;
using System.IO;
using Microsoft.Win32;
using NLog;

namespace SurveyRoutes.Services.Reports
{
    using global::SurveyRoutes.Object_Properties;

    public class SurveyRouteReport
	{
		public static void GenerateAndDownload()
		{
			// ToList takes a snapshot, so the heading's route count and the table rows come from
			// the same list.
			var surveyRoutes = SurveyRouteService.Default.Routes.ToList();

			if (!surveyRoutes.Any())
			{
				IoC.MessageBox.ShowWarning(IoC.LanguageIsEnglish ? "There is not a single survey route in the scheme." : "На схеме нет ни одного маршрута обследования.");
				return;
			}

			var dialog = new SaveFileDialog
			{
				Filter = "Word|*.docx|All|*.*",
				FilterIndex = 0
			};

			bool? result = dialog.ShowDialog();
			// A cancelled or closed dialog returns false or null. GetValueOrDefault turns null
			// into false, so both cases end here without writing anything.
			if (!result.GetValueOrDefault() || string.IsNullOrEmpty(dialog.FileName))
			{
				return;
			}

			var operation = new TimeConsumingProcess { OperationName = IoC.LanguageIsEnglish ? "Report" : "Отчет" };
			try
			{
				operation.ExecuteOnUIThread(() => PopulateReport(dialog.FileName, surveyRoutes), IoC.Shell.OwnerForDialogs);

				string exportPath = dialog.FileName;
				// If the write left no file at the chosen path, nothing is opened and no message
				// is shown.
				if (string.IsNullOrEmpty(exportPath) || !File.Exists(exportPath))
				{
					return;
				}

				// The shell is asked for explicitly (on .NET it is off by default), so the .docx
				// opens in the application associated with that extension.
				var process = new Process { StartInfo = new ProcessStartInfo(exportPath) { UseShellExecute = true } };
				process.Start();
			}
			catch (Exception ex)
			{
				// Only the exception message is logged, not the stack trace. The operation is
				// aborted before the error box appears.
				var logger = LogManager.GetCurrentClassLogger();
				logger.Error("SurveyRoutes -> GenerateAndDownload: " + ex.Message);
				operation.AbortOperation();
				IoC.MessageBox.ShowError(IoC.LanguageIsEnglish ? "Error generating the report. Check the parameters and try again." : "Ошибка генерации отчета. Проверьте параметры и попробуйте снова.");
			}
		}

		private static void PopulateReport(string fileName, List<INode> surveyRoutes)
		{
			// The using block disposes the package, which flushes all parts to fileName. The
			// Document.Save call inside writes the main part's XML.
			using (var wordDoc = WordprocessingDocument.Create(fileName, WordprocessingDocumentType.Document))
			{
				var mainDocumentPart = wordDoc.AddMainDocumentPart();
				mainDocumentPart.Document = new Document();
				mainDocumentPart.AddNewPart<DocumentSettingsPart>().Settings = new Settings(new AutoHyphenation());
				var docBody = new Body();

				var sectionProperties = new SectionProperties();
				// Margins are in twentieths of a point (1440 per inch, about 567 per cm). Bottom
				// 1134 is 2 cm, left 1834 about 3.2 cm, top 834 about 1.5 cm and right 734 about
				// 1.3 cm. The header and footer distance of 720 is half an inch.
				var pageMargin = new PageMargin
				{
					Top = 834,
					Right = 734,
					Bottom = 1134,
					Left = 1834,

					Header = 720,
					Footer = 720,
					Gutter = 0
				};
				sectionProperties.Append(pageMargin);

				// Content is appended before the section properties because WordprocessingML
				// expects the body-level section properties after all block content.
				GenerateReportHead(docBody, surveyRoutes.Count);
				GenerateReportTable(docBody, surveyRoutes);
				GenerateReportSignature(docBody);
				// The section properties are the body's last child.
				docBody.Append(sectionProperties);

				mainDocumentPart.Document.Append(docBody);
				mainDocumentPart.Document.Save();
			}
		}

		private static void GenerateReportHead(Body docBody, int surveyRoutesCount)
		{
			// FontSize is in half-points, so 24 gives 12 pt Times New Roman in black.
			var headRunProperties = new RunProperties(
				new RunFonts { Ascii = "Times New Roman", HighAnsi = "Times New Roman" },
				new FontSize { Val = "24" },
				new Color { Val = "000000" });

			// The three heading lines form one run separated by Break elements, so they share one
			// centered paragraph and one set of run properties. Preserve keeps spaces at the edges
			// of each text.
			var run = new Run(
				headRunProperties.CloneNode(true),
				new Text("Маршруты профилактических обследований") { Space = SpaceProcessingModeValues.Preserve },
				new Break(),
				new Text("опасных производственных объектов") { Space = SpaceProcessingModeValues.Preserve },
				new Break(),
				new Text($"Количество маршрутов - {surveyRoutesCount}") { Space = SpaceProcessingModeValues.Preserve }
				);

			var paragraph = new Paragraph(
				new ParagraphProperties(new Justification { Val = JustificationValues.Center }),
				run);

			docBody.Append(paragraph);
		}

		private static void GenerateReportTable(Body docBody, List<INode> surveyRoutes)
		{
			var tableData = new List<List<ReportCellData>>
				{
					new List<ReportCellData>
					{
						new ReportCellData         // 1  column
						{
							Text = "№\nмаршрута",
							Justification = JustificationValues.Center,
							VerticalAlignment = TableVerticalAlignmentValues.Center
						},
						new ReportCellData         // 2  column
						{
							Text = "Наименование\nгорных выработок (объекта), протяженность и время профилактического обследования",
							Justification = JustificationValues.Center,
							VerticalAlignment = TableVerticalAlignmentValues.Center,
							Spacing = new SpacingBetweenLines
							{
								Before = "100",
								After = "100",
								Line = "240"
							}
						}
					}
				};

			// Route rows follow the header in the order of the list.
			tableData.AddRange(PrepareTableData(surveyRoutes));

			docBody.Append(GenerateTableBody(tableData));
		}

		private static void GenerateReportSignature(Body docBody)
		{
			// Before 300 puts 15 pt of space above the label. The left indent of 150 is in
			// twentieths of a point.
			var spacing = new SpacingBetweenLines { LineRule = LineSpacingRuleValues.Auto, Before = "300", After = "0" };

			var paragraphSettings = new ParagraphSettings
			{
				Text = "Разработал:",
				IsNewLine = false,
				Spacing = spacing,
				Indentation = new Indentation { Left = "150", Right = "0", FirstLine = "0" }
			};

			docBody.Append(OpenXmlWordDocExtension.CreateParagraph(paragraphSettings));
			// The underscore line is a separate centered paragraph below the label.
			docBody.Append(OpenXmlWordDocExtension.CreateParagraph(new ParagraphSettings { Text = "______________________________", IsNewLine = false, Justification = JustificationValues.Center }));
		}

		private static List<List<ReportCellData>> PrepareTableData(List<INode> surveyRoutes)
		{
			var tableData = new List<List<ReportCellData>>();

			// With no routes the result is empty, and the table holds only the header row.
			if (!surveyRoutes.Any())
			{
				return tableData;
			}

			var surveyRoutesService = SurveyRouteService.Default;

			foreach (var route in surveyRoutes)
			{
				// Time is divided by 60 and rounded to whole minutes with Math.Round's default
				// to-even rule: 1830 gives 30.5, rounded to 30, and 1890 gives 31.5, rounded to
				// 32. Length is divided by 1000 and kept to one decimal: 1260 gives 1.26, shown as
				// 1.3.
				var reconBypassTime = Math.Round(surveyRoutesService.CalculateRibsTime(route) / 60);
				var reconnLength = Math.Round(surveyRoutesService.CalculateTotalRibsLength(route) / 1000, 1);
				var description = surveyRoutesService.GenerateOrderedPathsDescription(route);

				// Each route becomes one row of two cells. The first holds the bold, centered
				// number. The second is built from four paragraphs (name in parentheses, ordered
				// path description, time, length), each with its own spacing and weight. Numbers
				// are formatted with the current culture, so the decimal separator follows it.
				tableData.Add(new List<ReportCellData>
					{
						new ReportCellData()     // 1  columns
						{
							Text = SurveyRouteProperties.Number(route),
							IsBold = true,
							Justification = JustificationValues.Center,
							Spacing = new SpacingBetweenLines
							{
								Before = "200",
								After = "0",
								Line = "240"
							}
						},
						new ReportCellData()     // 2  columns
						{
							Paragraphs = new List<CellParagraph>
							{
								new CellParagraph
								{
									Text = "(" + SurveyRouteProperties.Name(route) + ")",
									IsBold = true,
									Justification = JustificationValues.Center,
                                    Spacing = new SpacingBetweenLines
                                    {
                                        Before = "0",
                                        After = "0"
                                    }
                                },
								new CellParagraph
								{
									Text = description,
									Spacing = new SpacingBetweenLines
									{
										Before = "0",
										After = "100"
									}
								},
								new CellParagraph
								{
									Text = $"Время профилактического обхода по маршруту – {reconBypassTime} мин.",
									IsBold = true,
									Spacing = new SpacingBetweenLines
									{
										Before = "200",
										After = "200"
									}
								},
								new CellParagraph
								{
									Text = $"Протяжённость маршрута – {reconnLength} км.",
									IsBold = true,
									Spacing = new SpacingBetweenLines
									{
										Before = "200",
										After = "200"
									}
								},
							}
						}
					});
			}

			return tableData;
		}

		private static Table GenerateTableBody(List<List<ReportCellData>> tableData)
		{
			var table = new Table();

			// Table properties
			var tableProperties = new TableProperties();

			// Pct widths are in fiftieths of a percent, so 5000 makes the table span the full text
			// width.
			tableProperties.Append(new TableWidth
			{
				Width = "5000",
				Type = TableWidthUnitValues.Pct,
			});

			table.AppendChild(tableProperties);

			// Table columns
			var tableGrid = new TableGrid();
			tableGrid.Append(new GridColumn());
			tableGrid.Append(new GridColumn());
			table.Append(tableGrid);

			// Cell widths use the same unit: 714 and 4286 add up to 5000, about 14.3% and 85.7%.
			// They are looked up by cell index, so a row with more than two cells throws
			// IndexOutOfRangeException.
			var widths = new[] { "714", "4286" };

			// Table rows
			for (int i = 0; i < tableData.Count; i++)
			{
				bool isHeader = i == 0;
				table.Append(GenerateRow(tableData[i], widths, TableWidthUnitValues.Pct, isHeader: isHeader));
			}

			return table;
		}

		private static TableRow GenerateRow(List<ReportCellData> cells, string[] widths, TableWidthUnitValues widthType, bool isHeader = false)
		{
			// Row
			var row = new TableRow();

			for (int i = 0; i < cells.Count; i++)
			{
				var cell = cells[i];
				var width = widths[i];

				// A cell without its own justification is left-aligned.
				JustificationValues cellJustification = cell.Justification ?? JustificationValues.Left;
				var blocks = new List<OpenXmlElement>();

				// Add paragraph. Если в ячейке несколько абзацев с разными настройками
				if (cell.Paragraphs != null && cell.Paragraphs.Count > 0)
				{
					// When a paragraph list is present, Text is ignored and each entry becomes a
					// paragraph with its own formatting.
					foreach (var cellParagraph in cell.Paragraphs)
					{
						blocks.Add(CreateParagraphFromCellParagraph(cellParagraph, isHeader: isHeader));
					}
				}
				else if (!string.IsNullOrEmpty(cell.Text))
				{
					// Multi-line text is built here as one paragraph where each "\n" becomes a
					// Break, so "A\nB" gives Text A, Break, Text B. Header cells without their own
					// spacing get zero space before and after, with single line spacing.
					if (cell.Text.Contains('\n'))
					{
						var cellParagraph = new Paragraph();
						var paragraphProperties = new ParagraphProperties(new Justification { Val = cellJustification });

						if (cell.Spacing != null)
						{
							paragraphProperties.Append(cell.Spacing);
						}
						else if (isHeader)
						{
							paragraphProperties.Append(new SpacingBetweenLines { Before = "0", After = "0", Line = "240" });
						}

						cellParagraph.Append(paragraphProperties);

						var run = new Run();
						// Only the font settings set on the cell are written, so unset ones fall
						// back to the document defaults.
						var runProperties = CellRunProperties(cell.FontName, cell.FontSize, cell.FontColor, cell.IsBold, cell.IsItalic);
						run.Append(runProperties);
						var splittedText = cell.Text.Split('\n');
						for (var index = 0; index < splittedText.Length; index++)
						{
							if (index > 0)
							{
								run.Append(new Break());
							}

							run.Append(new Text(splittedText[index]) { Space = SpaceProcessingModeValues.Preserve });
						}

						cellParagraph.Append(run);

						blocks.Add(cellParagraph);
					}
					else
					{
						// Single-line text goes through ParagraphSettings. FontSize must be a
						// whole-number string, since int.Parse throws on anything else, and a null
						// size is passed as 0.
						var paragraphSettings = new ParagraphSettings
						{
							Text = cell.Text,
							Justification = cellJustification,
							Spacing = cell.Spacing ?? (isHeader ? new SpacingBetweenLines { Before = "0", After = "0", Line = "240" } : null),
							FontName = cell.FontName,
							FontSize = cell.FontSize == null ? 0 : int.Parse(cell.FontSize),
							IsBold = cell.IsBold ?? false,
							IsItalic = cell.IsItalic ?? false,
							FontColor = cell.FontColor,
						};

						blocks.Add(paragraphSettings.CreateParagraph());
					}

				}
				// Add Table Cells
				var tableCellSettings = new TableCellSettings
				{
					Width = width,
					WidthType = widthType,
					CellBorders = OpenXmlWordDocExtension.CellBorders,
					IsResetMarginTopBottom = isHeader,
				};

				// Every cell gets the shared border set from OpenXmlWordDocExtension. A cell with
				// neither paragraphs nor text is passed an empty block list.
				var tableCell = OpenXmlWordDocExtension.CreateTableCell(tableCellSettings, blocks);

				if (cell.VerticalAlignment != null)
				{
					// Cell properties must be the cell's first child, so when the helper produced
					// none, they are inserted at index 0 before the alignment is added.
					var props = tableCell.GetFirstChild<TableCellProperties>();
					if (props == null)
					{
						props = new TableCellProperties();
						tableCell.InsertAt(props, 0);
					}

					props.Append(new TableCellVerticalAlignment { Val = (TableVerticalAlignmentValues)cell.VerticalAlignment });
				}

				row.Append(tableCell);
			}

			return row;
		}

		/// <summary>
		/// Works like the multi-line branch of GenerateRow, but takes justification, spacing and
		/// fonts from the single CellParagraph. Header paragraphs without spacing get the same
		/// zero-gap, single-line default.
		/// </summary>
		private static Paragraph CreateParagraphFromCellParagraph(CellParagraph cellParagraph, bool isHeader)
		{
			var paragraph = new Paragraph();

			// Paragraph properties
			var paragraphProperties = new ParagraphProperties();
			paragraphProperties.Append(new Justification { Val = cellParagraph.Justification ?? JustificationValues.Left });

			if (cellParagraph.Spacing != null)
			{
				paragraphProperties.Append(cellParagraph.Spacing);
			}
			else if (isHeader)
			{
				paragraphProperties.Append(new SpacingBetweenLines { Before = "0", After = "0", Line = "240" });
			}

			paragraph.Append(paragraphProperties);

			// Run
			var run = new Run();
			var runProperties = CellRunProperties(cellParagraph.FontName, cellParagraph.FontSize, cellParagraph.FontColor, cellParagraph.IsBold, cellParagraph.IsItalic);
			run.Append(runProperties);

			// Text must not be null, since Contains is called on it. Text with "\n" is split into
			// Text elements joined by Break elements, while single-line text becomes one Text
			// element.
			if (cellParagraph.Text.Contains('\n'))
			{
				var splittedText = cellParagraph.Text.Split('\n');
				// Text
				for (var index = 0; index < splittedText.Length; index++)
				{
					if (index > 0)
					{
						run.Append(new Break());
					}

					run.Append(new Text(splittedText[index]) { Space = SpaceProcessingModeValues.Preserve });
				}
			}
			else
			{
				run.Append(new Text(cellParagraph.Text) { Space = SpaceProcessingModeValues.Preserve });
			}

			paragraph.Append(run);

			return paragraph;
		}

		/// <summary>
		/// Builds run properties holding only the values given: an empty font name, size or color,
		/// or a null bold or italic, adds nothing. A false flag is still written as an explicit off
		/// value. Size is in half-points, like the heading's "24".
		/// </summary>
		private static RunProperties CellRunProperties(string fontName, string fontSize, string fontColor, bool? isBold, bool? isItalic)
		{
			var runProperties = new RunProperties();
			if (!string.IsNullOrEmpty(fontName))
			{
				runProperties.Append(new RunFonts { Ascii = fontName, HighAnsi = fontName });
			}

			if (!string.IsNullOrEmpty(fontSize))
			{
				runProperties.Append(new FontSize { Val = fontSize });
			}

			if (isBold.HasValue)
			{
				runProperties.Append(new Bold { Val = isBold.Value });
			}

			if (isItalic.HasValue)
			{
				runProperties.Append(new Italic { Val = isItalic.Value });
			}

			if (!string.IsNullOrEmpty(fontColor))
			{
				runProperties.Append(new Color { Val = fontColor });
			}

			return runProperties;
		}
	}
}
