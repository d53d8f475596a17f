// Stand-in for SpreadsheetLight's SLDocument (the library is not served by any registry): a
// workbook kept in memory, with only the members ProteinPhosphoList calls, and written as .xlsx
// through DocumentFormat.OpenXml. Rows and columns count from 1; every call works on the
// current sheet.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using SpreadsheetLight.Charts;
using Color = System.Drawing.Color;

namespace SpreadsheetLight
{
    /// <summary>
    /// Keeps a whole workbook in memory as sheets of sorted rows of cells, each sheet with its
    /// column widths, frozen panes and charts, and writes nothing to disk until SaveAs. SaveAs
    /// builds the .xlsx through the Open XML SDK, storing numbers as values, other texts as shared
    /// strings, and styles as one deduplicated stylesheet. Every cell, style, sort, width and chart
    /// call works on the sheet most recently added by AddWorksheet, which is Sheet1 from the
    /// constructor. No call here selects an earlier sheet, unlike SpreadsheetLight, whose
    /// SelectWorksheet switches the current sheet.
    /// </summary>
    public class SLDocument
    {
        internal class SLCell
        {
            // A double, a string, an SLRstType, or null for an empty cell.
            public object Value;
            public SLStyle Style = new SLStyle();
        }

        internal class SLSheet
        {
            public string Name;
            public readonly SortedDictionary<int, SortedDictionary<int, SLCell>> Rows = new SortedDictionary<int, SortedDictionary<int, SLCell>>();
            public readonly SortedDictionary<int, double> ColumnWidths = new SortedDictionary<int, double>();
            public readonly List<SLChart> Charts = new List<SLChart>();
            public int FrozenRows, FrozenColumns;

            public SortedDictionary<int, SLCell> Row(int row)
            {
                SortedDictionary<int, SLCell> cells;
                if (!Rows.TryGetValue(row, out cells))
                    Rows[row] = cells = new SortedDictionary<int, SLCell>();
                return cells;
            }

            public SLCell Cell(int row, int column)
            {
                SortedDictionary<int, SLCell> cells = Row(row);
                SLCell cell;
                if (!cells.TryGetValue(column, out cell))
                    cells[column] = cell = new SLCell();
                return cell;
            }

            public object Value(int row, int column)
            {
                SortedDictionary<int, SLCell> cells;
                SLCell cell;
                return Rows.TryGetValue(row, out cells) && cells.TryGetValue(column, out cell) ? cell.Value : null;
            }

            public string Text(int row, int column)
            {
                object value = Value(row, column);
                if (value is double)
                    return ((double)value).ToString(CultureInfo.InvariantCulture);
                if (value is SLRstType)
                    return ((SLRstType)value).PlainText;
                return (string)value ?? "";
            }

            public int LastColumn
            {
                get { return Rows.Values.Where(cells => cells.Count > 0).Select(cells => cells.Keys.Last()).DefaultIfEmpty(0).Max(); }
            }
        }

        private readonly List<SLSheet> sheets = new List<SLSheet>();
        private SLSheet current;

        public SLDocument()
        {
            AddWorksheet("Sheet1");
        }

        public List<string> GetWorksheetNames()
        {
            return sheets.Select(sheet => sheet.Name).ToList();
        }

        public bool RenameWorksheet(string oldName, string newName)
        {
            SLSheet sheet = sheets.FirstOrDefault(q => q.Name == oldName);
            if (sheet == null || sheets.Any(q => q.Name == newName))
                return false;
            sheet.Name = newName;
            return true;
        }

        public bool AddWorksheet(string name)
        {
            if (sheets.Any(q => q.Name == name))
                return false;
            current = new SLSheet { Name = name };
            sheets.Add(current);
            return true;
        }

        public bool ImportDataTable(int row, int column, DataTable table, bool includeHeader)
        {
            if (includeHeader)
            {
                for (int i = 0; i < table.Columns.Count; i++)
                    current.Cell(row, column + i).Value = table.Columns[i].ColumnName;
                row++;
            }
            foreach (DataRow dataRow in table.Rows)
            {
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    object value = dataRow[i];
                    bool number = value is IConvertible && !(value is string) && !(value is bool) && !(value is DateTime) && !(value is char);
                    current.Cell(row, column + i).Value = value == DBNull.Value ? null
                        : number ? (object)Convert.ToDouble(value, CultureInfo.InvariantCulture) : value.ToString();
                }
                row++;
            }
            return true;
        }

        public bool SetCellValue(int row, int column, string value)
        {
            current.Cell(row, column).Value = value;
            return true;
        }

        public bool SetCellValue(int row, int column, SLRstType value)
        {
            current.Cell(row, column).Value = value;
            return true;
        }

        public string GetCellValueAsString(int row, int column)
        {
            return current.Text(row, column);
        }

        public SLRstType CreateRstType()
        {
            return new SLRstType();
        }

        public bool SetRowStyle(int row, SLStyle style)
        {
            return SetCellStyle(row, 1, row, Math.Max(1, current.LastColumn), style);
        }

        public bool SetColumnStyle(int column, SLStyle style)
        {
            foreach (int row in current.Rows.Keys.ToList())
                SetCellStyle(row, column, row, column, style);
            return true;
        }

        public bool SetCellStyle(int row1, int column1, int row2, int column2, SLStyle style)
        {
            for (int row = row1; row <= row2; row++)
                for (int column = column1; column <= column2; column++)
                {
                    SLCell cell = current.Cell(row, column);
                    cell.Style = cell.Style.LayOver(style);
                }
            return true;
        }

        /// <summary>
        /// Reorders rows row1..row2 by the sheet column sortColumn: numbers by value before text,
        /// empty cells last, equal keys in their present order. Each row's cells in column1..column2
        /// move with their values and styles.
        /// </summary>
        public bool Sort(int row1, int column1, int row2, int column2, int sortColumn, bool ascending)
        {
            var blocks = new List<SortedDictionary<int, SLCell>>();
            for (int row = row1; row <= row2; row++)
            {
                var block = new SortedDictionary<int, SLCell>();
                SortedDictionary<int, SLCell> cells;
                if (current.Rows.TryGetValue(row, out cells))
                    foreach (int column in cells.Keys.Where(c => c >= column1 && c <= column2).ToList())
                    {
                        block[column] = cells[column];
                        cells.Remove(column);
                    }
                blocks.Add(block);
            }

            Func<SortedDictionary<int, SLCell>, object> key = block =>
            {
                SLCell cell;
                return block.TryGetValue(sortColumn, out cell) ? cell.Value : null;
            };
            Comparison<object> compare = (a, b) =>
            {
                int kindA = a is double ? 0 : a == null ? 2 : 1, kindB = b is double ? 0 : b == null ? 2 : 1;
                if (kindA != kindB || kindA == 2)
                    return kindA.CompareTo(kindB);
                int order = kindA == 0 ? ((double)a).CompareTo((double)b)
                    : string.Compare(a.ToString(), b.ToString(), StringComparison.OrdinalIgnoreCase);
                return ascending ? order : -order;
            };
            var sorted = blocks.OrderBy(key, Comparer<object>.Create(compare)).ToList();

            for (int i = 0; i < sorted.Count; i++)
                foreach (var pair in sorted[i])
                    current.Row(row1 + i)[pair.Key] = pair.Value;
            return true;
        }

        public void FreezePanes(int rows, int columns)
        {
            current.FrozenRows = rows;
            current.FrozenColumns = columns;
        }

        public bool SetColumnWidth(int column, double width)
        {
            current.ColumnWidths[column] = width;
            return true;
        }

        public bool AutoFitColumn(int column)
        {
            return AutoFitColumn(column, column);
        }

        /// <summary>
        /// Sets each column's width from the longest text it holds.
        /// </summary>
        public bool AutoFitColumn(int firstColumn, int lastColumn)
        {
            for (int column = firstColumn; column <= lastColumn; column++)
            {
                int longest = current.Rows.Keys.Select(row => current.Text(row, column).Length).DefaultIfEmpty(0).Max();
                if (longest > 0)
                    current.ColumnWidths[column] = Math.Min(255, longest * 1.1 + 2);
            }
            return true;
        }

        public SLChart CreateChart(int row1, int column1, int row2, int column2)
        {
            return new SLChart(current.Name, row1, column1, row2, column2);
        }

        public void InsertChart(SLChart chart)
        {
            current.Charts.Add(chart);
        }

        internal static string ColumnName(int column)
        {
            string name = "";
            for (; column > 0; column = (column - 1) / 26)
                name = (char)('A' + (column - 1) % 26) + name;
            return name;
        }

        private static string Argb(Color color)
        {
            return color.ToArgb().ToString("X8");
        }

        public bool SaveAs(string fileName)
        {
            using (SpreadsheetDocument document = SpreadsheetDocument.Create(fileName, SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart workbookPart = document.AddWorkbookPart();
                var strings = new StringTable();
                var styles = new StyleTable();
                var sheetList = new Sheets();

                for (int s = 0; s < sheets.Count; s++)
                {
                    SLSheet sheet = sheets[s];
                    WorksheetPart worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                    var worksheet = new Worksheet();

                    if (sheet.FrozenRows > 0 || sheet.FrozenColumns > 0)
                    {
                        PaneValues pane = sheet.FrozenRows > 0 && sheet.FrozenColumns > 0 ? PaneValues.BottomRight
                            : sheet.FrozenRows > 0 ? PaneValues.BottomLeft : PaneValues.TopRight;
                        var frozen = new Pane
                        {
                            TopLeftCell = ColumnName(sheet.FrozenColumns + 1) + (sheet.FrozenRows + 1),
                            ActivePane = pane,
                            State = PaneStateValues.Frozen
                        };
                        if (sheet.FrozenColumns > 0) frozen.HorizontalSplit = sheet.FrozenColumns;
                        if (sheet.FrozenRows > 0) frozen.VerticalSplit = sheet.FrozenRows;
                        worksheet.Append(new SheetViews(new SheetView(frozen, new Selection { Pane = pane }) { WorkbookViewId = 0 }));
                    }

                    if (sheet.ColumnWidths.Count > 0)
                        worksheet.Append(new Columns(sheet.ColumnWidths.Select(pair => new Column
                        {
                            Min = (uint)pair.Key,
                            Max = (uint)pair.Key,
                            Width = pair.Value,
                            CustomWidth = true
                        })));

                    var sheetData = new SheetData();
                    foreach (var row in sheet.Rows.Where(r => r.Value.Count > 0))
                    {
                        var sheetRow = new Row { RowIndex = (uint)row.Key };
                        foreach (var pair in row.Value)
                        {
                            var cell = new Cell { CellReference = ColumnName(pair.Key) + row.Key };
                            uint styleIndex = styles.Index(pair.Value.Style);
                            if (styleIndex != 0) cell.StyleIndex = styleIndex;
                            object value = pair.Value.Value;
                            if (value is double)
                            {
                                cell.CellValue = new CellValue(((double)value).ToString("R", CultureInfo.InvariantCulture));
                            }
                            else if (value != null)
                            {
                                cell.DataType = CellValues.SharedString;
                                cell.CellValue = new CellValue(strings.Index(value).ToString(CultureInfo.InvariantCulture));
                            }
                            sheetRow.Append(cell);
                        }
                        sheetData.Append(sheetRow);
                    }
                    worksheet.Append(sheetData);

                    if (sheet.Charts.Count > 0)
                    {
                        DrawingsPart drawingsPart = worksheetPart.AddNewPart<DrawingsPart>();
                        var drawing = new StringBuilder("<xdr:wsDr xmlns:xdr=\"http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing\" " +
                            "xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" " +
                            "xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" " +
                            "xmlns:c=\"http://schemas.openxmlformats.org/drawingml/2006/chart\">");
                        for (int i = 0; i < sheet.Charts.Count; i++)
                        {
                            SLChart chart = sheet.Charts[i];
                            ChartPart chartPart = drawingsPart.AddNewPart<ChartPart>();
                            Feed(chartPart, chart.ToXml(sheets.First(q => q.Name == chart.SheetName)));
                            drawing.Append("<xdr:twoCellAnchor>" +
                                "<xdr:from><xdr:col>" + chart.Left + "</xdr:col><xdr:colOff>0</xdr:colOff><xdr:row>" + chart.Top + "</xdr:row><xdr:rowOff>0</xdr:rowOff></xdr:from>" +
                                "<xdr:to><xdr:col>" + chart.Right + "</xdr:col><xdr:colOff>0</xdr:colOff><xdr:row>" + chart.Bottom + "</xdr:row><xdr:rowOff>0</xdr:rowOff></xdr:to>" +
                                "<xdr:graphicFrame macro=\"\"><xdr:nvGraphicFramePr><xdr:cNvPr id=\"" + (i + 2) + "\" name=\"Chart " + (i + 1) + "\"/>" +
                                "<xdr:cNvGraphicFramePr/></xdr:nvGraphicFramePr><xdr:xfrm><a:off x=\"0\" y=\"0\"/><a:ext cx=\"0\" cy=\"0\"/></xdr:xfrm>" +
                                "<a:graphic><a:graphicData uri=\"http://schemas.openxmlformats.org/drawingml/2006/chart\">" +
                                "<c:chart r:id=\"" + drawingsPart.GetIdOfPart(chartPart) + "\"/></a:graphicData></a:graphic>" +
                                "</xdr:graphicFrame><xdr:clientData/></xdr:twoCellAnchor>");
                        }
                        Feed(drawingsPart, drawing.Append("</xdr:wsDr>").ToString());
                        worksheet.Append(new Drawing { Id = worksheetPart.GetIdOfPart(drawingsPart) });
                    }

                    worksheetPart.Worksheet = worksheet;
                    sheetList.Append(new Sheet { Id = workbookPart.GetIdOfPart(worksheetPart), SheetId = (uint)(s + 1), Name = sheet.Name });
                }

                workbookPart.Workbook = new Workbook(sheetList);
                workbookPart.AddNewPart<WorkbookStylesPart>().Stylesheet = styles.ToStylesheet();
                workbookPart.AddNewPart<SharedStringTablePart>().SharedStringTable = strings.ToTable();
            }
            return true;
        }

        private static void Feed(OpenXmlPart part, string xml)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
                part.FeedData(stream);
        }

        /// <summary>
        /// The shared strings: plain texts once each, every rich text as its own item of runs.
        /// </summary>
        private class StringTable
        {
            private readonly List<SharedStringItem> items = new List<SharedStringItem>();
            private readonly Dictionary<string, int> plain = new Dictionary<string, int>();

            public int Index(object value)
            {
                var rich = value as SLRstType;
                if (rich == null)
                {
                    int index;
                    if (!plain.TryGetValue((string)value, out index))
                    {
                        plain[(string)value] = index = items.Count;
                        items.Add(new SharedStringItem(new Text((string)value) { Space = SpaceProcessingModeValues.Preserve }));
                    }
                    return index;
                }
                var item = new SharedStringItem();
                foreach (var run in rich.Runs)
                {
                    var properties = new RunProperties();
                    if (run.Item2 != null)
                    {
                        if (run.Item2.Bold) properties.Append(new Bold());
                        if (!run.Item2.FontColor.IsEmpty) properties.Append(new DocumentFormat.OpenXml.Spreadsheet.Color { Rgb = Argb(run.Item2.FontColor) });
                        if (run.Item2.FontSize > 0) properties.Append(new FontSize { Val = run.Item2.FontSize });
                    }
                    var textRun = new Run();
                    if (properties.HasChildren) textRun.Append(properties);
                    textRun.Append(new Text(run.Item1) { Space = SpaceProcessingModeValues.Preserve });
                    item.Append(textRun);
                }
                items.Add(item);
                return items.Count - 1;
            }

            public SharedStringTable ToTable()
            {
                return new SharedStringTable(items) { Count = (uint)items.Count, UniqueCount = (uint)items.Count };
            }
        }

        /// <summary>
        /// The stylesheet: each distinct font, fill, border, number format and their combination
        /// once, the defaults first.
        /// </summary>
        private class StyleTable
        {
            private readonly List<OpenXmlElement> fonts = new List<OpenXmlElement>();
            private readonly List<OpenXmlElement> fills = new List<OpenXmlElement>();
            private readonly List<OpenXmlElement> borders = new List<OpenXmlElement>();
            private readonly List<string> formatCodes = new List<string>();
            private readonly List<OpenXmlElement> cellFormats = new List<OpenXmlElement>();

            public StyleTable()
            {
                Index(new SLStyle());
                Index(fills, new Fill(new PatternFill { PatternType = PatternValues.Gray125 }));
            }

            private static uint Index(List<OpenXmlElement> list, OpenXmlElement element)
            {
                int index = list.FindIndex(e => e.OuterXml == element.OuterXml);
                if (index < 0)
                {
                    index = list.Count;
                    list.Add(element);
                }
                return (uint)index;
            }

            private static BorderPropertiesType Side(BorderPropertiesType side, Tuple<BorderStyleValues, Color> border)
            {
                if (border != null)
                {
                    side.Style = border.Item1;
                    side.Append(new DocumentFormat.OpenXml.Spreadsheet.Color { Rgb = Argb(border.Item2) });
                }
                return side;
            }

            public uint Index(SLStyle style)
            {
                var font = new Font();
                if (style.Bold == true) font.Append(new Bold());
                font.Append(new FontSize { Val = 11 }, new FontName { Val = "Calibri" });

                var pattern = new PatternFill { PatternType = style.Pattern ?? PatternValues.None };
                if (style.Foreground != null) pattern.Append(new ForegroundColor { Rgb = Argb(style.Foreground.Value) });
                if (style.Background != null) pattern.Append(new BackgroundColor { Rgb = Argb(style.Background.Value) });

                var border = new Border(Side(new LeftBorder(), style.LeftBorder), Side(new RightBorder(), style.RightBorder),
                    Side(new TopBorder(), style.TopBorder), Side(new BottomBorder(), style.BottomBorder), new DiagonalBorder());

                uint formatId = 0;
                if (style.FormatCode != null)
                {
                    if (!formatCodes.Contains(style.FormatCode)) formatCodes.Add(style.FormatCode);
                    formatId = 164 + (uint)formatCodes.IndexOf(style.FormatCode);
                }

                var cellFormat = new CellFormat
                {
                    NumberFormatId = formatId,
                    FontId = Index(fonts, font),
                    FillId = Index(fills, new Fill(pattern)),
                    BorderId = Index(borders, border),
                    FormatId = 0
                };
                if (formatId != 0) cellFormat.ApplyNumberFormat = true;
                if (cellFormat.FontId.Value != 0) cellFormat.ApplyFont = true;
                if (cellFormat.FillId.Value != 0) cellFormat.ApplyFill = true;
                if (cellFormat.BorderId.Value != 0) cellFormat.ApplyBorder = true;
                if (style.Alignment != null)
                {
                    cellFormat.ApplyAlignment = true;
                    cellFormat.Append(new Alignment { Horizontal = style.Alignment.Value });
                }
                return Index(cellFormats, cellFormat);
            }

            public Stylesheet ToStylesheet()
            {
                var stylesheet = new Stylesheet();
                if (formatCodes.Count > 0)
                    stylesheet.Append(new NumberingFormats(formatCodes.Select((code, i) => new NumberingFormat { NumberFormatId = 164 + (uint)i, FormatCode = code }))
                        { Count = (uint)formatCodes.Count });
                stylesheet.Append(new Fonts(fonts.Select(f => f.CloneNode(true))) { Count = (uint)fonts.Count },
                    new Fills(fills.Select(f => f.CloneNode(true))) { Count = (uint)fills.Count },
                    new Borders(borders.Select(b => b.CloneNode(true))) { Count = (uint)borders.Count },
                    new CellStyleFormats(new CellFormat { NumberFormatId = 0, FontId = 0, FillId = 0, BorderId = 0 }) { Count = 1 },
                    new CellFormats(cellFormats.Select(c => c.CloneNode(true))) { Count = (uint)cellFormats.Count });
                return stylesheet;
            }
        }
    }
}
