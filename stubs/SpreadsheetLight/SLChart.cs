// Stand-in for SpreadsheetLight's charts (the library is not served by any registry): a pie or
// clustered bar chart over a block of sheet cells, written as DrawingML chart parts.
using System.Globalization;
using System.Linq;
using System.Security;
using System.Text;

namespace SpreadsheetLight.Charts
{
    public enum SLPieChartType { Pie }

    public enum SLBarChartType { ClusteredBar }

    public class SLValueAxis
    {
        public double MinorUnit { get; set; }
    }

    /// <summary>
    /// Row r1 of the block holds the headers, column c1 the category names and every further
    /// column one series.
    /// </summary>
    public class SLChart
    {
        public string ChartName { get; set; }
        public SLValueAxis PrimaryValueAxis { get; } = new SLValueAxis();

        internal readonly string SheetName;
        internal readonly int Row1, Column1, Row2, Column2;
        internal int Top, Left, Bottom, Right;
        private bool bar;

        internal SLChart(string sheetName, int row1, int column1, int row2, int column2)
        {
            SheetName = sheetName;
            Row1 = row1;
            Column1 = column1;
            Row2 = row2;
            Column2 = column2;
        }

        public void SetChartType(SLPieChartType type) { bar = false; }
        public void SetChartType(SLBarChartType type) { bar = true; }

        /// <summary>
        /// Anchors the chart between these zero-based row and column indices of the sheet.
        /// </summary>
        public void SetChartPosition(int top, int left, int bottom, int right)
        {
            Top = top;
            Left = left;
            Bottom = bottom;
            Right = right;
        }

        internal string ToXml(SLDocument.SLSheet sheet)
        {
            var xml = new StringBuilder("<c:chartSpace xmlns:c=\"http://schemas.openxmlformats.org/drawingml/2006/chart\" " +
                "xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\"><c:chart>");
            if (ChartName != null)
                xml.Append("<c:title><c:tx><c:rich><a:bodyPr/><a:p><a:r><a:t>" + SecurityElement.Escape(ChartName) +
                    "</a:t></a:r></a:p></c:rich></c:tx><c:overlay val=\"0\"/></c:title>");
            xml.Append("<c:autoTitleDeleted val=\"0\"/><c:plotArea><c:layout/>");
            xml.Append(bar ? "<c:barChart><c:barDir val=\"bar\"/><c:grouping val=\"clustered\"/><c:varyColors val=\"0\"/>"
                           : "<c:pieChart><c:varyColors val=\"1\"/>");
            for (int column = Column1 + 1; column <= Column2; column++)
            {
                int index = column - Column1 - 1;
                xml.Append("<c:ser><c:idx val=\"" + index + "\"/><c:order val=\"" + index + "\"/>");
                xml.Append("<c:tx>" + Reference(sheet, Row1, column, Row1, false) + "</c:tx>");
                // Fills are given outright: without a theme part, readers draw automatic ones
                // empty. A bar series gets one colour, each pie slice its own.
                if (bar)
                    xml.Append(Fill(index));
                else
                    for (int point = 0; point < Row2 - Row1; point++)
                        xml.Append("<c:dPt><c:idx val=\"" + point + "\"/>" + Fill(point) + "</c:dPt>");
                xml.Append("<c:cat>" + Reference(sheet, Row1 + 1, Column1, Row2, false) + "</c:cat>");
                xml.Append("<c:val>" + Reference(sheet, Row1 + 1, column, Row2, true) + "</c:val></c:ser>");
            }
            if (bar)
            {
                string minorUnit = PrimaryValueAxis.MinorUnit > 0
                    ? "<c:minorUnit val=\"" + PrimaryValueAxis.MinorUnit.ToString(CultureInfo.InvariantCulture) + "\"/>" : "";
                xml.Append("<c:gapWidth val=\"150\"/><c:axId val=\"1\"/><c:axId val=\"2\"/></c:barChart>" +
                    "<c:catAx><c:axId val=\"1\"/><c:scaling><c:orientation val=\"minMax\"/></c:scaling><c:delete val=\"0\"/>" +
                    "<c:axPos val=\"l\"/><c:tickLblPos val=\"nextTo\"/><c:crossAx val=\"2\"/><c:crosses val=\"autoZero\"/></c:catAx>" +
                    "<c:valAx><c:axId val=\"2\"/><c:scaling><c:orientation val=\"minMax\"/></c:scaling><c:delete val=\"0\"/>" +
                    "<c:axPos val=\"b\"/><c:majorGridlines/><c:tickLblPos val=\"nextTo\"/><c:crossAx val=\"1\"/>" +
                    "<c:crosses val=\"autoZero\"/><c:crossBetween val=\"between\"/>" + minorUnit + "</c:valAx>");
            }
            else
            {
                xml.Append("<c:firstSliceAng val=\"0\"/></c:pieChart>");
            }
            xml.Append("</c:plotArea><c:legend><c:legendPos val=\"r\"/><c:overlay val=\"0\"/></c:legend>" +
                "<c:plotVisOnly val=\"1\"/></c:chart></c:chartSpace>");
            return xml.ToString();
        }

        private static string Fill(int index)
        {
            string[] palette = { "4472C4", "ED7D31", "A5A5A5", "FFC000", "5B9BD5", "70AD47" };
            return "<c:spPr><a:solidFill><a:srgbClr val=\"" + palette[index % palette.Length] + "\"/></a:solidFill></c:spPr>";
        }

        /// <summary>
        /// A reference to one column's cells from row1 to row2, with the values cached so a reader
        /// that does not recalculate still draws the chart.
        /// </summary>
        private string Reference(SLDocument.SLSheet sheet, int row1, int column, int row2, bool numbers)
        {
            string name = SLDocument.ColumnName(column);
            string formula = "'" + SheetName.Replace("'", "''") + "'!$" + name + "$" + row1 + (row2 > row1 ? ":$" + name + "$" + row2 : "");
            var points = Enumerable.Range(row1, row2 - row1 + 1).Select(row => sheet.Text(row, column)).ToList();
            string kind = numbers ? "num" : "str";
            var xml = new StringBuilder("<c:" + kind + "Ref><c:f>" + SecurityElement.Escape(formula) + "</c:f><c:" + kind + "Cache>");
            if (numbers)
                xml.Append("<c:formatCode>General</c:formatCode>");
            xml.Append("<c:ptCount val=\"" + points.Count + "\"/>");
            for (int i = 0; i < points.Count; i++)
                if (points[i] != "")
                    xml.Append("<c:pt idx=\"" + i + "\"><c:v>" + SecurityElement.Escape(points[i]) + "</c:v></c:pt>");
            xml.Append("</c:" + kind + "Cache></c:" + kind + "Ref>");
            return xml.ToString();
        }
    }
}
