/*
 * A fixed-size About dialog with the product name, a description and an OK button that closes it
 * with DialogResult.OK. The version label is the only text filled at run time, from the executing
 * assembly's version.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace ProteinPhosphoList.UI
{
    /// <summary>
    /// Product name, version and what the program does.
    /// </summary>
    public class AboutBox : Form
    {
        #region fields
        private Label labelProductName;
        private Label labelVersion;
        private Label labelDescription;
        private Button btnOk;
        #endregion

        public AboutBox()
        {
            InitializeComponent();
            labelVersion.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version;
        }

        #region designer
        /// <summary>
        /// Build the controls of the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelProductName = new Label();
            this.labelVersion = new Label();
            this.labelDescription = new Label();
            this.btnOk = new Button();
            this.SuspendLayout();
            //
            // labelProductName
            //
            this.labelProductName.AutoSize = true;
            this.labelProductName.Font = new Font(this.Font, FontStyle.Bold);
            this.labelProductName.Location = new Point(12, 12);
            this.labelProductName.Name = "labelProductName";
            this.labelProductName.Text = "Protein Modification Toolkit";
            //
            // labelVersion
            //
            this.labelVersion.AutoSize = true;
            this.labelVersion.Location = new Point(12, 36);
            this.labelVersion.Name = "labelVersion";
            //
            // labelDescription
            //
            this.labelDescription.Location = new Point(12, 60);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new Size(360, 60);
            this.labelDescription.Text = "Places the modified peptides of a proteomics export on the proteins of a FASTA " +
                "database and writes the modification sites per protein, with statistics and motives, to a spreadsheet.";
            //
            // btnOk
            //
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(297, 128);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 24);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            //
            // AboutBox
            //
            this.AcceptButton = this.btnOk;
            this.BackColor = Color.GhostWhite;
            this.ClientSize = new Size(384, 164);
            this.Controls.Add(this.labelProductName);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutBox";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About Protein Modification Toolkit";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
