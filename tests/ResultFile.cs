/*
 * Opens a written result list in two ways. The constructor reads every sheet once through
 * ExcelDataReader into Sheets as rows of text, and Column picks values out of those rows by
 * header. Fill, Runs, FrozenColumns and Charts instead reopen the package read-only through Open,
 * each time, to look at styles, shared strings, panes and drawings in the Open XML parts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using ExcelDataReader;

namespace ProteinPhosphoList.Tests
{
    /// <summary>
    /// A written result list: its cell texts as ExcelDataReader reads them, and the cell fills,
    /// rich text colours and charts as the Open XML parts hold them.
    /// </summary>
    class ResultFile
    {
        /// <summary>
        /// Keyed by sheet name; each row has one string per reader field, with an empty string
        /// where a cell gives null.
        /// </summary>
        public readonly Dictionary<string, List<string[]>> Sheets = new Dictionary<string, List<string[]>>();
        private readonly string path;

        public ResultFile(string path)
        {
            this.path = path;
            using (var reader = ExcelReaderFactory.CreateOpenXmlReader(File.OpenRead(path)))
            {
                // A do-while, so the first sheet is read before NextResult moves to the next one.
                do
                {
                    var rows = new List<string[]>();
                    while (reader.Read())
                        rows.Add(Enumerable.Range(0, reader.FieldCount).Select(i => reader.GetValue(i)?.ToString() ?? "").ToArray());
                    Sheets.Add(reader.Name, rows);
                } while (reader.NextResult());
            }
        }

        /// <summary>The values under a header of the first row.</summary>
        public List<string> Column(string sheet, string header)
        {
            // The header must match a first-row cell exactly; otherwise an ArgumentException names
            // it.
            int index = Array.IndexOf(Sheets[sheet][0], header);
            if (index < 0)
                throw new ArgumentException("No column " + header);
            // Skip(1) drops the header row, so the first value belongs to the second row.
            return Sheets[sheet].Skip(1).Select(row => row[index]).ToList();
        }

        private T Open<T>(string sheet, Func<WorkbookPart, WorksheetPart, T> read)
        {
            using (SpreadsheetDocument document = SpreadsheetDocument.Open(path, false))
            {
                WorkbookPart workbook = document.WorkbookPart;
                // First throws when no sheet has this name.
                Sheet entry = workbook.Workbook.Sheets.Elements<Sheet>().First(s => s.Name == sheet);
                return read(workbook, (WorksheetPart)workbook.GetPartById(entry.Id));
            }
        }

        private static Cell Cell(WorksheetPart part, string reference)
        {
            // The reference is written as in Excel, e.g. "D2"; the first cell carrying it is
            // taken.
            return part.Worksheet.Descendants<Cell>().First(c => c.CellReference == reference);
        }

        /// <summary>The cell's fill as "pattern foreground", e.g. "solid FFD3D3D3".</summary>
        public string Fill(string sheet, string reference)
        {
            return Open(sheet, (workbook, part) =>
            {
                Stylesheet styles = workbook.WorkbookStylesPart.Stylesheet;
                // A cell without a StyleIndex uses cell format 0.
                var format = (CellFormat)styles.CellFormats.ElementAt((int)(Cell(part, reference).StyleIndex?.Value ?? 0));
                var fill = ((Fill)styles.Fills.ElementAt((int)format.FillId.Value)).PatternFill;
                // A fill with no foreground colour gives the pattern followed by a space only,
                // e.g. "none ".
                return fill.PatternType.Value.ToString().ToLower() + " " + fill.ForegroundColor?.Rgb?.Value;
            });
        }

        /// <summary>The rich text runs of a text cell as "text colour" pairs.</summary>
        public List<string> Runs(string sheet, string reference)
        {
            return Open(sheet, (workbook, part) =>
            {
                // The cell value is read as an index into the shared string table, so the cell
                // must hold a shared string; any other value makes int.Parse throw.
                int index = int.Parse(Cell(part, reference).CellValue.Text);
                SharedStringItem item = workbook.SharedStringTablePart.SharedStringTable.Elements<SharedStringItem>().ElementAt(index);
                // Each run gives "text colour"; a run without a colour gives its text followed by
                // a space.
                return item.Elements<Run>().Select(run =>
                    run.Text.Text + " " + run.RunProperties?.GetFirstChild<Color>()?.Rgb?.Value).ToList();
            });
        }

        public double FrozenColumns(string sheet)
        {
            // Single expects exactly one pane on the sheet; its HorizontalSplit is returned as the
            // number of frozen columns.
            return Open(sheet, (workbook, part) => part.Worksheet.Descendants<Pane>().Single().HorizontalSplit.Value);
        }

        public int Charts(string sheet)
        {
            // A sheet without a drawings part counts as having 0 charts.
            return Open(sheet, (workbook, part) => part.DrawingsPart?.ChartParts.Count() ?? 0);
        }
    }
}
