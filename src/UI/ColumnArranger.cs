/*
 * Builds the list of result-list columns: the six computed columns first, then each input header,
 * all ticked and held in headingItemBindingSource, which the grid shows. Until the dialog closes,
 * each item's output position is just its index in that list. The grid lets the user untick only
 * the input columns, because the tick cells of computed rows become read-only once binding
 * completes. On closing, any pending edit is committed and the ticked items get consecutive output
 * positions, while unticked ones get -1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using ProteinPhosphoList.Types;

namespace ProteinPhosphoList.UI
{
    /// <summary>
    /// Lets the user tick the columns written to the result list. The constructor alone fills
    /// headingItemBindingSource with every column ticked, so the list is valid whether or not the
    /// dialog is shown.
    /// </summary>
    public class ColumnArranger : Form
    {
        #region fields
        /// <summary>
        /// The columns writeXlsx computes itself and looks up by title; they are always written.
        /// </summary>
        private static readonly string[] computedColumns = { "Protein Accession", "Protein Name",
            "Peptide Start in Protein", "Peptide Sequence", "Site Probabilities on Protein Level",
            "Modifications above Ambiguity" };

        /// <summary>
        /// Holds the HeadingItem objects in output order; callers read them after the dialog
        /// closes, or straight after construction if the dialog is never shown.
        /// </summary>
        public BindingSource headingItemBindingSource;

        private System.ComponentModel.IContainer components = null;
        private DataGridView gridHeadings;
        private DataGridViewTextBoxColumn columnTitle;
        private DataGridViewCheckBoxColumn columnView;
        private Button btnOk;
        #endregion

        public ColumnArranger(List<string> headers)
        {
            InitializeComponent();
            // Computed columns have no input field (PositionInData -1); the input headers follow
            // with their index in the data row.
            var items = computedColumns.Select(title => new HeadingItem(title, true, 0, -1))
                .Concat(headers.Select((title, index) => new HeadingItem(title, true, 0, index)));
            foreach (HeadingItem item in items)
            {
                // With two input headers, the computed columns get positions 0 to 5 and the
                // headers get 6 and 7.
                item.OutputPosition = headingItemBindingSource.Count;
                headingItemBindingSource.Add(item);
            }
        }

        /// <summary>
        /// Numbers the ticked columns 0..n-1 in list order, since writeXlsx needs exactly those
        /// positions; the computed columns are ticked again first.
        /// </summary>
        private void ColumnArranger_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Commits a tick that is still being edited in the grid; without this the user's last
            // click would not reach View before numbering.
            gridHeadings.EndEdit();
            int position = 0;
            foreach (HeadingItem item in headingItemBindingSource)
            {
                // Computed columns carry PositionInData -1 and are forced back to ticked here.
                if (item.PositionInData == -1)
                    item.View = true;
                // Example: six computed columns, header A unticked and header B ticked give A the
                // position -1 and B the position 6.
                item.OutputPosition = item.View ? position++ : -1;
            }
        }

        /// <summary>
        /// The computed columns are always written, so their tick can't be cleared.
        /// </summary>
        private void gridHeadings_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Runs each time binding completes, so rows rebuilt by the grid are locked again.
            foreach (DataGridViewRow row in gridHeadings.Rows)
                row.Cells[columnView.Index].ReadOnly = ((HeadingItem)row.DataBoundItem).PositionInData == -1;
        }

        #region designer
        /// <summary>
        /// Release used resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Build the controls of the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.headingItemBindingSource = new BindingSource(this.components);
            this.gridHeadings = new DataGridView();
            this.columnTitle = new DataGridViewTextBoxColumn();
            this.columnView = new DataGridViewCheckBoxColumn();
            this.btnOk = new Button();
            ((ISupportInitialize)(this.headingItemBindingSource)).BeginInit();
            ((ISupportInitialize)(this.gridHeadings)).BeginInit();
            this.SuspendLayout();
            //
            // headingItemBindingSource
            //
            this.headingItemBindingSource.DataSource = typeof(HeadingItem);
            //
            // gridHeadings
            //
            this.gridHeadings.AllowUserToAddRows = false;
            this.gridHeadings.AllowUserToDeleteRows = false;
            this.gridHeadings.AutoGenerateColumns = false;
            this.gridHeadings.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.gridHeadings.BackgroundColor = Color.GhostWhite;
            this.gridHeadings.Columns.AddRange(new DataGridViewColumn[] { this.columnTitle, this.columnView });
            this.gridHeadings.DataSource = this.headingItemBindingSource;
            this.gridHeadings.Location = new Point(12, 12);
            this.gridHeadings.Name = "gridHeadings";
            this.gridHeadings.RowHeadersVisible = false;
            this.gridHeadings.Size = new Size(360, 380);
            this.gridHeadings.TabIndex = 0;
            this.gridHeadings.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(this.gridHeadings_DataBindingComplete);
            //
            // columnTitle
            //
            this.columnTitle.DataPropertyName = "Title";
            this.columnTitle.HeaderText = "Column";
            this.columnTitle.Name = "columnTitle";
            this.columnTitle.ReadOnly = true;
            //
            // columnView
            //
            this.columnView.DataPropertyName = "View";
            this.columnView.FillWeight = 30F;
            this.columnView.HeaderText = "Write";
            this.columnView.Name = "columnView";
            //
            // btnOk
            //
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(297, 402);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 24);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            //
            // ColumnArranger
            //
            this.AcceptButton = this.btnOk;
            this.BackColor = Color.GhostWhite;
            this.ClientSize = new Size(384, 436);
            this.Controls.Add(this.gridHeadings);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ColumnArranger";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Choose Columns for Output";
            this.FormClosing += new FormClosingEventHandler(this.ColumnArranger_FormClosing);
            ((ISupportInitialize)(this.headingItemBindingSource)).EndInit();
            ((ISupportInitialize)(this.gridHeadings)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
