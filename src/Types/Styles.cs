/*
 * Builds the SpreadsheetLight cell styles for worksheet output: fills for modified sites, fills in
 * three category colors, a bold centred header, and number formats. Every style is set up in the
 * private constructor from four colors, so getInstance is the way to obtain them.
 */
using SpreadsheetLight;
using System.Drawing;
using DocumentFormat.OpenXml.Spreadsheet;

namespace ProteinPhosphoList.Types
{
    class Styles
    {
        static Styles styles;

        #region colors
        /// <summary>
        /// The three category colors become the solid fills of the bold MorePos, MoreProts and
        /// MorePosMoreProts styles, and modified is the light gray shared by the modified variants.
        /// </summary>
        System.Drawing.Color peptideOneProtein = System.Drawing.Color.LimeGreen;
        System.Drawing.Color peptideDiffProteins = System.Drawing.Color.DeepSkyBlue;
        System.Drawing.Color peptideOneDiff = System.Drawing.Color.OrangeRed;
        
        System.Drawing.Color modified = System.Drawing.Color.LightGray;
        #endregion

        /// <summary>
        /// Returns the stored instance if styles is set, otherwise a newly built one.
        /// </summary>
        public static Styles getInstance()
        {
            if (styles == null)
                return new Styles();
            return styles;
        }

        #region Detailed Style
        public SLStyle PhosphoStyle = new SLStyle();
        
        public SLStyle MorePosMoreProtsStyle = new SLStyle();
        public SLStyle MoreProtsStyle = new SLStyle();
        public SLStyle MorePosStyle = new SLStyle();

        public SLStyle MorePosMoreProtsModifiedStyle = new SLStyle();
        public SLStyle MoreProtsModifiedStyle = new SLStyle();
        public SLStyle MorePosModifiedStyle = new SLStyle();

        public SLStyle HeaderStyle = new SLStyle();

        /// <summary>
        /// These are Excel number format codes: scientific with two decimals, two and five fixed
        /// decimals, and whole numbers.
        /// </summary>
        public SLStyle ScientificStyle = new SLStyle(){FormatCode = "0.00E+00"};
        public SLStyle DoubleStyle = new SLStyle() {FormatCode = "0.00"};
        public SLStyle PreciceDoubleStyle = new SLStyle() { FormatCode = "0.00000"};
        public SLStyle DefaultStyle = new SLStyle();
        public SLStyle IntStyle = new SLStyle() {FormatCode = "0"};
        #endregion
        #region Styles handling
        private Styles()
        {
            // Cells for modified sites get a solid light gray fill.
            PhosphoStyle.Fill.SetPatternType(PatternValues.Solid);
            PhosphoStyle.Fill.SetPatternForegroundColor(modified);
            
            MorePosMoreProtsStyle.SetPatternFill(PatternValues.Solid, peptideOneDiff, peptideOneDiff);
            MorePosMoreProtsStyle.SetFontBold(true);
            MoreProtsStyle.SetPatternFill(PatternValues.Solid, peptideDiffProteins, peptideDiffProteins);
            MoreProtsStyle.SetFontBold(true);
            MorePosStyle.SetPatternFill(PatternValues.Solid, peptideOneProtein, peptideOneProtein);
            MorePosStyle.SetFontBold(true);

            // The modified variants keep the category color as a light trellis pattern over the
            // light gray background, so both facts show in one cell.
            MorePosMoreProtsModifiedStyle.SetPatternFill(PatternValues.LightTrellis, peptideOneDiff, modified);
            MorePosMoreProtsModifiedStyle.SetFontBold(true);
            MoreProtsModifiedStyle.SetPatternFill(PatternValues.LightTrellis, peptideDiffProteins, modified);
            MoreProtsModifiedStyle.SetFontBold(true);
            MorePosModifiedStyle.SetPatternFill(PatternValues.LightTrellis, peptideOneProtein, modified);
            MorePosModifiedStyle.SetFontBold(true);
            
            // The header, DoubleStyle and ScientificStyle are centred horizontally, while
            // PreciceDoubleStyle and IntStyle keep the default alignment.
            HeaderStyle.SetFontBold(true);
            HeaderStyle.SetHorizontalAlignment(HorizontalAlignmentValues.Center);

            DoubleStyle.SetHorizontalAlignment(HorizontalAlignmentValues.Center);
            ScientificStyle.SetHorizontalAlignment(HorizontalAlignmentValues.Center);

            // DefaultStyle sets an explicit fill with no pattern and white colors.
            DefaultStyle.SetPatternFill(PatternValues.None, System.Drawing.Color.White, System.Drawing.Color.White);
        }

        #endregion

        
    }
}
