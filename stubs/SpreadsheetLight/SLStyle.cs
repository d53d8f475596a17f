// Stand-in for SpreadsheetLight's style and rich text types (the library is not served by any
// registry): only the members ProteinPhosphoList calls. A style holds only what was set on it.
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml.Spreadsheet;
using Color = System.Drawing.Color;

namespace SpreadsheetLight
{
    public class SLStyle
    {
        public string FormatCode { get; set; }
        public SLFill Fill { get; }

        internal PatternValues? Pattern;
        internal Color? Foreground;
        internal Color? Background;
        internal bool? Bold;
        internal HorizontalAlignmentValues? Alignment;
        internal Tuple<BorderStyleValues, Color> TopBorder, BottomBorder, LeftBorder, RightBorder;

        public SLStyle()
        {
            Fill = new SLFill(this);
        }

        public void SetPatternFill(PatternValues pattern, Color foreground, Color background)
        {
            Pattern = pattern;
            Foreground = foreground;
            Background = background;
        }

        public void SetFontBold(bool bold) { Bold = bold; }
        public void SetHorizontalAlignment(HorizontalAlignmentValues alignment) { Alignment = alignment; }
        public void SetTopBorder(BorderStyleValues style, Color color) { TopBorder = new Tuple<BorderStyleValues, Color>(style, color); }
        public void SetBottomBorder(BorderStyleValues style, Color color) { BottomBorder = new Tuple<BorderStyleValues, Color>(style, color); }
        public void SetLeftBorder(BorderStyleValues style, Color color) { LeftBorder = new Tuple<BorderStyleValues, Color>(style, color); }
        public void SetRightBorder(BorderStyleValues style, Color color) { RightBorder = new Tuple<BorderStyleValues, Color>(style, color); }

        /// <summary>
        /// A new style: this one with everything set on <paramref name="over"/> laid on top.
        /// </summary>
        internal SLStyle LayOver(SLStyle over)
        {
            return new SLStyle
            {
                FormatCode = over.FormatCode ?? FormatCode,
                Pattern = over.Pattern ?? Pattern,
                Foreground = over.Foreground ?? Foreground,
                Background = over.Background ?? Background,
                Bold = over.Bold ?? Bold,
                Alignment = over.Alignment ?? Alignment,
                TopBorder = over.TopBorder ?? TopBorder,
                BottomBorder = over.BottomBorder ?? BottomBorder,
                LeftBorder = over.LeftBorder ?? LeftBorder,
                RightBorder = over.RightBorder ?? RightBorder
            };
        }
    }

    public class SLFill
    {
        private readonly SLStyle style;

        internal SLFill(SLStyle style)
        {
            this.style = style;
        }

        public void SetPatternType(PatternValues pattern) { style.Pattern = pattern; }
        public void SetPatternForegroundColor(Color color) { style.Foreground = color; }
    }

    public class SLFont
    {
        public bool Bold { get; set; }
        public Color FontColor { get; set; }
        public double FontSize { get; set; }
    }

    /// <summary>
    /// Rich text: one run per AppendText call, each with its own font or none.
    /// </summary>
    public class SLRstType
    {
        internal readonly List<Tuple<string, SLFont>> Runs = new List<Tuple<string, SLFont>>();

        public void AppendText(string text) { Runs.Add(new Tuple<string, SLFont>(text, null)); }
        public void AppendText(string text, SLFont font) { Runs.Add(new Tuple<string, SLFont>(text, font)); }

        internal string PlainText
        {
            get { return string.Concat(Runs.Select(run => run.Item1)); }
        }
    }
}
