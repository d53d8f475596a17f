/*
 * A resizable help window whose only control is a read-only, vertically scrolling text box filling
 * the whole form, holding fixed usage notes for the tabs and for the Options dialog.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ProteinPhosphoList.UI
{
    /// <summary>
    /// A short read-only text on how to use the tabs and the options.
    /// </summary>
    public class HelpDialog : Form
    {
        #region fields
        private TextBox tboxHelp;
        #endregion

        public HelpDialog()
        {
            InitializeComponent();
        }

        #region designer
        /// <summary>
        /// Build the controls of the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.tboxHelp = new TextBox();
            this.SuspendLayout();
            //
            // tboxHelp
            //
            this.tboxHelp.BackColor = Color.GhostWhite;
            this.tboxHelp.Dock = DockStyle.Fill;
            this.tboxHelp.Multiline = true;
            this.tboxHelp.Name = "tboxHelp";
            this.tboxHelp.ReadOnly = true;
            this.tboxHelp.ScrollBars = ScrollBars.Vertical;
            this.tboxHelp.TabIndex = 0;
            this.tboxHelp.Text =
                "Run Settings\r\n" +
                "Choose the FASTA database (.fasta, .fa) and the peptide export (.csv, .txt, .xlsx), by Browse... " +
                "or by dropping the files onto the boxes. Output folder and name are optional; without them the " +
                "result list is written beside the input file. Tick \"Choose Columns for Output\" to pick the columns, " +
                "and \"Collect motives ...\" to add the Motives sheet and the NetworKIN files. Run starts, Cancel stops.\r\n\r\n" +
                "Filters\r\n" +
                "Accessions separated by ';' limit the result list to those proteins. An empty box keeps all.\r\n\r\n" +
                "Result Lists\r\n" +
                "The lists written in this session. Open shows one, Delete removes the file.\r\n\r\n" +
                "Motives\r\n" +
                "The collected motives per central residue. Set occurrences, significance and background, then " +
                "Submit sends them to Motif-X and opens the result.\r\n\r\n" +
                "Options (Tools > Options...)\r\n" +
                "Press Change to edit the column header names of the input file, the ambiguity bounds, the default " +
                "browse folder and the motive length; Save for Session keeps the headers until the program ends, Save " +
                "stores everything. The Advanced tab holds the first-accession, first-occurrence and motive flags.";
            //
            // HelpDialog
            //
            this.ClientSize = new Size(520, 360);
            this.Controls.Add(this.tboxHelp);
            this.Name = "HelpDialog";
            this.Text = "Help";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
