/*
 * Lists the names of the .csv files in the folder given to setPAMapDirectory, next to a Close
 * button that ends the dialog with DialogResult.OK. The list is filled only in the Load handler,
 * so the folder must be set before the dialog is first shown.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ProteinPhosphoList.UI
{
    /// <summary>
    /// Lists the position-accession maps ("&lt;database&gt; yyyy-MM-dd HH-mm.csv") in the maps
    /// folder.
    /// </summary>
    public class PAMapDialog : Form
    {
        #region fields
        private string paMapsPath;

        private ListBox lboxMaps;
        private Button btnClose;
        #endregion

        public PAMapDialog()
        {
            InitializeComponent();
        }

        public void setPAMapDirectory(string paMapsPath)
        {
            this.paMapsPath = paMapsPath;
        }

        private void PAMapDialog_Load(object sender, EventArgs e)
        {
            // Only the file names, without the folder, go into the list, in the order
            // Directory.GetFiles returns them, which it does not sort.
            foreach (string paMapPath in Directory.GetFiles(paMapsPath, "*.csv"))
            {
                lboxMaps.Items.Add(Path.GetFileName(paMapPath));
            }
        }

        #region designer
        /// <summary>
        /// Build the controls of the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.lboxMaps = new ListBox();
            this.btnClose = new Button();
            this.SuspendLayout();
            //
            // lboxMaps
            //
            this.lboxMaps.HorizontalScrollbar = true;
            this.lboxMaps.Location = new Point(12, 12);
            this.lboxMaps.Name = "lboxMaps";
            this.lboxMaps.Size = new Size(460, 238);
            this.lboxMaps.TabIndex = 0;
            //
            // btnClose
            //
            this.btnClose.DialogResult = DialogResult.OK;
            this.btnClose.Location = new Point(397, 262);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 24);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            //
            // PAMapDialog
            //
            this.AcceptButton = this.btnClose;
            this.BackColor = Color.GhostWhite;
            this.ClientSize = new Size(484, 298);
            this.Controls.Add(this.lboxMaps);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PAMapDialog";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Position-Accession Maps";
            this.Load += new EventHandler(this.PAMapDialog_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
