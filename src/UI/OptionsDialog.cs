/*
 * Shows and edits the program's options: input column headers, ambiguity cutoff bounds, the
 * default browse folder, motive length and several output switches, all backed by
 * Settings.Default. The dialog starts locked. Change unlocks the editable controls, and Save or
 * Save for Session locks them again through toggleButtons, while the saved flag tracks whether an
 * unlocked edit is pending. Save for Session only pushes the header texts to the calling Program
 * through changeHeaders. Save also writes those texts and the other values into Settings.Default
 * and persists them with Save(). The four Advanced checkboxes skip this cycle and write their
 * setting in memory as soon as they change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using ProteinPhosphoList.Properties;

namespace ProteinPhosphoList.UI
{
    /// <summary>
    /// Set ambiguity bounds, header configuration and other properties.
    /// </summary>
    public class OptionsDialog : Form
    {

        #region fields
        /// <summary>
        /// True while no unlocked edit is pending: btnChange_Click and btnBrowse_Click clear it,
        /// toggleButtons sets it again, and showConfirmation reads it when the form closes.
        /// </summary>
        private bool saved = true;

        /// <summary>
        /// The current* fields hold the header texts as last taken by btnSessionSave_Click or
        /// initializeTextBoxes.
        /// </summary>
        private string currentAcc;
        private string currentSeq;
        private string currentPrs;
        private string currentMod;
        private string currentOutputProts;

        /// <summary>
        /// Receiver of changeHeaders in btnSessionSave_Click. It stays null with the parameterless
        /// constructor, so the Program overload is needed before either Save button can run, since
        /// both reach caller.changeHeaders.
        /// </summary>
        private readonly Program caller;

        private System.ComponentModel.IContainer components = null;
        private TabControl tabOptions;
        private TabPage tabHeaderConfig;
        private TabPage tabCutoffValues;
        private Label labelAccessions;
        private TextBox tboxAccessions;
        private Label labelSequence;
        private TextBox tboxSequence;
        private Label labelPRS;
        private TextBox tboxPRS;
        private TabPage tabDefaultBrowseFolder;
        private Label labelDataPath;
        private TextBox tboxDataPath;
        private Label labelLowerBound;
        private Label labelUpperBound;
        private TextBox tboxLowerBound;
        private TextBox tboxUpperBound;
        private Label labelDescriptionHeaders;
        private GroupBox gBoxAmbiguity;
        private Label labelDescriptionDefaultFolder;
        private Button btnSessionSave;
        private Button btnChange;
        private Button btnSave;
        private Button btnExit;
        private Button btnBrowse;
        private TabPage tabMotives;
        private NumericUpDown numericMotiveLength;
        private Label labelDescriptionMotives;
        private Label labelMotives;
        private RadioButton radioDynamicFolder;
        private RadioButton radioDefaultFolder;
        private CheckBox cBoxSubmitAllMotives;
        private TextBox tboxMod;
        private Label labelMod;
        private TabPage tabModifications;
        private CheckBox chbOnlyFirstAcc;
        private CheckBox chbOnlyFirstOcc;
        private CheckBox chbCreatePivot;
        private Label lblPivot;
        private CheckBox chbMotives;
        private Label labelModsOutput;
        private TextBox tboxModsOutput;
        #endregion

        public OptionsDialog()
        {
            // Builds every control in its locked state: text fields lavender and read-only, Save
            // buttons, folder radios and the submit checkbox disabled.
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before the caller is
        /// stored.
        /// </summary>
        public OptionsDialog(Program caller): this()
        {
            this.caller = caller;
        }

        #region event handling
        /// <summary>
        /// Called on dialog load.
        /// </summary>
        private void OptionsDialog_Load(object sender, EventArgs e)
        {
            // The bounds are formatted with float.ToString under the current culture, matching the
            // separator that parseCutoffInput later expects.
            tboxLowerBound.Text = Settings.Default.LowerAmbiguity.ToString();
            tboxUpperBound.Text = Settings.Default.UpperAmbiguity.ToString();
            tboxDataPath.Text = Settings.Default.BrowseFolder;

            // Setting Checked here raises the CheckedChanged handlers when the value differs from
            // the designer default, which only writes the same value back into Settings.Default.
            chbOnlyFirstAcc.Checked = Settings.Default.OnlyFirstAcc;
            chbOnlyFirstOcc.Checked = Settings.Default.OnlyFirstOcc;
            chbCreatePivot.Checked = Settings.Default.CreatePivot;
            chbMotives.Checked = Settings.Default.CreateMotives;
            // NumericUpDown throws ArgumentOutOfRangeException for a value outside Minimum and
            // Maximum. The designer leaves the default range of 0 to 100, so a stored MotiveLength
            // must fit in it.
            numericMotiveLength.Value = Settings.Default.MotiveLength;
            
            if (Settings.Default.UseDefaultBrowseFolder) radioDefaultFolder.Checked = true;
            else radioDynamicFolder.Checked = true; 
            // Only the true case is assigned; the checkbox starts unchecked from the designer, so
            // false needs no assignment.
            if (Settings.Default.SubmitAllMotives) cBoxSubmitAllMotives.Checked = true;

            // Enter triggers Change while the dialog is locked. The accept button moves to Save on
            // unlock and to Exit on lock.
            AcceptButton = btnChange;
        }

        /// <summary>
        /// Called before form is closed.
        /// </summary>
        private void OptionsDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is never cancelled here; the form closes after the optional save whatever
            // the answer.
            showConfirmation(sender, e);
        }
        #endregion

        #region methods
        /// <summary>
        /// Ask if current session should be saved before leaving.
        /// </summary>
        private void showConfirmation(object sender, EventArgs e)
        {
            // Asks only when an unlocked edit is pending. Yes runs the full Save path, and No
            // closes without writing the unlocked fields.
            if (!saved)
                if (MessageBox.Show("Save before leaving?", "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                    .Equals(DialogResult.Yes))
                    btnSave_Click(sender, e);
        }

        /// <summary>
        /// Check if value for bound has correct format and store it.
        /// </summary>
        private void parseCutoffInput(TextBox tboxOrigin)
        {
            // Uses the current culture's separator so that the normalized text is what
            // float.Parse, also culture-bound, accepts.
            string decimalSeparator = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            string result = tboxOrigin.Text;

            // \W matches every character that is not a letter, digit or underscore, so a comma,
            // point or space becomes the separator. With '.' as separator, '75,5' becomes '75.5'.
            result = Regex.Replace(result, @"\W", decimalSeparator); //replace all matches with decimal separator
            tboxOrigin.Text = result;

            try
            {
                // Only a whole "0<sep>digits" is left as it is.
                if (!Regex.IsMatch(result, 
                    //if input wasn't right in the first place ("**", "*", "****,****")
                    "^0" + Regex.Escape(decimalSeparator) + "\\d+$"))
                {
                    // Two digits before a separator: all separators are dropped and '0<sep>' is
                    // prefixed, so '75.5' becomes '755' and then '0.755'.
                    if (Regex.IsMatch(result, @"\d\d" + 
                        Regex.Escape(decimalSeparator) + "\\d+")) 

                    {
                        result = Regex.Replace(result, Regex.Escape(decimalSeparator), "");
                        result = result.Insert(0, "0" + decimalSeparator);
                    }
                    else if (Regex.IsMatch(result, @"\d" +
                       Regex.Escape(decimalSeparator) + "\\d+"))
                    {
                        // A single digit before the separator: separators are dropped and
                        // '0<sep>0' is prefixed, so '5.25' becomes '0.0525'.
                        result = Regex.Replace(result, Regex.Escape(decimalSeparator), "");
                        result = result.Insert(0, "0" + decimalSeparator + "0");
                    }
                    else if (Regex.IsMatch(result, "\\d\\d"))
                        result = result.Insert(0, "0" + decimalSeparator);

                    else if (Regex.IsMatch(result, "\\d"))
                        result = result.Insert(0, "0" + decimalSeparator + "0");

                    // Bare digits take the last two branches, so '75' becomes '0.75' and '5'
                    // becomes '0.05'. Text with no digit, such as 'abc', passes through unchanged
                    // and fails in float.Parse below.
                    tboxOrigin.Text = result;
                }

                // The text box reference chooses the target setting; any box other than
                // tboxUpperBound writes LowerAmbiguity.
                if (tboxOrigin.Equals(tboxUpperBound))
                    Settings.Default.UpperAmbiguity = float.Parse(tboxUpperBound.Text);
                else
                    Settings.Default.LowerAmbiguity = float.Parse(tboxLowerBound.Text);
            }
            catch (Exception)
            {
                // Reached when float.Parse throws, for example on empty or letter input. The
                // setting keeps its old value, but the text box keeps the rewritten text.
                MessageBox.Show("Please enter a number with the format 0.**", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Save changes for session and settings and disable all options in menu.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Runs first, so the caller gets the headers and the controls are locked before the
            // settings are written. The values below are read from the now read-only boxes.
            btnSessionSave_Click(sender, e);

            Settings.Default.HeaderAcc = tboxAccessions.Text;
            Settings.Default.HeaderSeq = tboxSequence.Text;
            Settings.Default.HeaderPRS = tboxPRS.Text;
            Settings.Default.HeaderMod = tboxMod.Text;
            Settings.Default.ProteinsOfInterest = tboxModsOutput.Text;

            // Each bound is normalized and stored on its own. A bad upper bound shows its warning
            // but does not stop the lower bound or the rest of the save.
            parseCutoffInput(tboxUpperBound);
            parseCutoffInput(tboxLowerBound);

            // A missing directory only warns; BrowseFolder keeps its old value and the remaining
            // settings are still saved.
            if (Directory.Exists(tboxDataPath.Text))
            {
                Settings.Default.BrowseFolder = tboxDataPath.Text;
            }
            else
            {
                MessageBox.Show("Directory could not be found. Please try again.", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            Settings.Default.UseDefaultBrowseFolder = radioDefaultFolder.Checked;
            Settings.Default.MotiveLength = (int)numericMotiveLength.Value;
            Settings.Default.SubmitAllMotives = cBoxSubmitAllMotives.Checked;

            // Persists every in-memory setting, including any the Advanced checkboxes changed
            // earlier.
            Settings.Default.Save();
            // Second lock after the one in btnSessionSave_Click; it also resets saved to true and
            // moves the accept button to Exit.
            toggleButtons();
        }

        /// <summary>
        /// Change menu options to allow changes of input.
        /// </summary>
        private void btnChange_Click(object sender, EventArgs e)
        {
            // Mirrors toggleButtons: each control made white and editable here is made lavender
            // and read-only there, so a new editable control needs a line in both. The Advanced
            // checkboxes are handled by neither.
            tboxAccessions.BackColor = Color.White;
            tboxSequence.BackColor = Color.White;
            tboxPRS.BackColor = Color.White;

            tboxMod.BackColor = Color.White;
            tboxModsOutput.BackColor = Color.White;
            tboxAccessions.ReadOnly = false;
            tboxSequence.ReadOnly = false;
            tboxPRS.ReadOnly = false;
            tboxMod.ReadOnly = false;
            tboxModsOutput.ReadOnly = false;
            btnSave.Enabled = true;
            btnSessionSave.Enabled = true;
            btnChange.Enabled = false;

            tboxLowerBound.BackColor = Color.White;
            tboxUpperBound.BackColor = Color.White;
            tboxLowerBound.ReadOnly = false;
            tboxUpperBound.ReadOnly = false;

            tboxDataPath.BackColor = Color.White;
            tboxDataPath.ReadOnly = false;
            radioDefaultFolder.Enabled = true;
            radioDynamicFolder.Enabled = true;

            numericMotiveLength.BackColor = Color.White;
            numericMotiveLength.ReadOnly = false;
            cBoxSubmitAllMotives.Enabled = true;

            // Marks an edit as pending, so closing the form now prompts for a save.
            saved = false;
            AcceptButton = btnSave;
        }

        /// <summary>
        /// Close the dialog.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Save only modified headers of current session but not to settings.
        /// </summary>
        private void btnSessionSave_Click(object sender, EventArgs e)
        {
            // Locks the controls and sets saved to true, so a session-only save counts as saved
            // for the close prompt even though nothing reaches Settings.
            toggleButtons();
            
            currentAcc = tboxAccessions.Text;
            currentSeq = tboxSequence.Text;
            currentPrs = tboxPRS.Text;
            currentMod = tboxMod.Text;
            currentOutputProts = tboxModsOutput.Text;

            // Passes the five header texts to the owning Program without touching
            // Settings.Default.
            caller.changeHeaders(currentAcc, currentSeq, currentPrs, currentMod, currentOutputProts);
        }

        /// <summary>
        /// Fill the header text boxes with the given values.
        /// </summary>
        public void initializeTextBoxes(string headerAcc, string headerSeq, string headerPRS, string headerMod, string headerMods)
        {
            // Sets only the shown text and the current* fields; the lock state and the saved flag
            // stay as they are.
            tboxAccessions.Text = headerAcc;
            tboxSequence.Text = headerSeq;
            tboxPRS.Text = headerPRS;
            tboxMod.Text = headerMod;
            tboxModsOutput.Text = headerMods;

            currentAcc = headerAcc;
            currentSeq = headerSeq;
            currentPrs = headerPRS;
            currentMod = headerMod;
        }

        /// <summary>
        /// Toggle menu between allowing changes and saving.
        /// </summary>
        private void toggleButtons()
        {
            // Locks every control that btnChange_Click unlocks; both save paths call it.
            tboxAccessions.BackColor = Color.Lavender;
            tboxSequence.BackColor = Color.Lavender;
            tboxPRS.BackColor = Color.Lavender;

            tboxMod.BackColor = Color.Lavender;
            tboxModsOutput.BackColor = Color.Lavender;
            tboxAccessions.ReadOnly = true;
            tboxSequence.ReadOnly = true;
            tboxPRS.ReadOnly = true;
            tboxMod.ReadOnly = true;
            tboxModsOutput.ReadOnly = true;
            btnSave.Enabled = false;
            btnSessionSave.Enabled = false;
            btnChange.Enabled = true;

            tboxLowerBound.BackColor = Color.Lavender;
            tboxUpperBound.BackColor = Color.Lavender;
            tboxLowerBound.ReadOnly = true;
            tboxUpperBound.ReadOnly = true;

            tboxDataPath.BackColor = Color.Lavender;
            tboxDataPath.ReadOnly = true;
            radioDefaultFolder.Enabled = false;
            radioDynamicFolder.Enabled = false;

            numericMotiveLength.BackColor = Color.Lavender;
            numericMotiveLength.ReadOnly = true;
            cBoxSubmitAllMotives.Enabled = false;

            AcceptButton = btnExit;
            saved = true;
        }

        /// <summary>
        /// Open folder browser to select default browse folder for input files.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // Picking a folder counts as a pending edit: Save and Change become available and
            // saved is cleared, even though tboxDataPath itself stays read-only.
            btnChange.Enabled = true;
            btnBrowse.Enabled = false;
            btnSave.Enabled = true;
            saved = false;

            // The path is taken only on OK. Cancelling leaves the text box as it was, but the
            // dialog still counts as unsaved.
            using (FolderBrowserDialog browse = new FolderBrowserDialog())
                if (browse.ShowDialog() == DialogResult.OK) tboxDataPath.Text = browse.SelectedPath;

            AcceptButton = btnSave;
            // Browse is disabled while the modal folder dialog is open and is enabled again once
            // it returns.
            btnBrowse.Enabled = true;
        }
        #endregion

        private void chbOnlyFirstAcc_CheckedChanged(object sender, EventArgs e)
        {
            // Writes straight to Settings.Default in memory whatever the lock state is; the value
            // reaches disk only on a later Settings.Default.Save().
            Settings.Default.OnlyFirstAcc = chbOnlyFirstAcc.Checked;
        }

        private void chbOnlyFirstOcc_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Default.OnlyFirstOcc = chbOnlyFirstOcc.Checked;
        }

        private void chbCreatePivot_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Default.CreatePivot = chbCreatePivot.Checked;
            // The warning label is visible exactly while pivot creation is on.
            lblPivot.Visible = chbCreatePivot.Checked;
        }

        private void chbMotives_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Default.CreateMotives = chbMotives.Checked;
        }

        #region designer
        /// <summary>
        /// Release used resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds the designer-created components and is disposed only on explicit
            // disposal, not from a finalizer.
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OptionsDialog));
            this.tabOptions = new TabControl();
            this.tabHeaderConfig = new TabPage();
            this.tboxMod = new TextBox();
            this.labelMod = new Label();
            this.btnSessionSave = new Button();
            this.labelDescriptionHeaders = new Label();
            this.tboxPRS = new TextBox();
            this.labelPRS = new Label();
            this.tboxSequence = new TextBox();
            this.labelSequence = new Label();
            this.tboxAccessions = new TextBox();
            this.labelAccessions = new Label();
            this.tabCutoffValues = new TabPage();
            this.gBoxAmbiguity = new GroupBox();
            this.tboxUpperBound = new TextBox();
            this.tboxLowerBound = new TextBox();
            this.labelUpperBound = new Label();
            this.labelLowerBound = new Label();
            this.tabDefaultBrowseFolder = new TabPage();
            this.radioDynamicFolder = new RadioButton();
            this.radioDefaultFolder = new RadioButton();
            this.btnBrowse = new Button();
            this.labelDescriptionDefaultFolder = new Label();
            this.tboxDataPath = new TextBox();
            this.labelDataPath = new Label();
            this.tabMotives = new TabPage();
            this.cBoxSubmitAllMotives = new CheckBox();
            this.labelDescriptionMotives = new Label();
            this.labelMotives = new Label();
            this.numericMotiveLength = new NumericUpDown();
            this.tabModifications = new TabPage();
            this.chbMotives = new CheckBox();
            this.lblPivot = new Label();
            this.chbCreatePivot = new CheckBox();
            this.chbOnlyFirstOcc = new CheckBox();
            this.chbOnlyFirstAcc = new CheckBox();
            this.btnChange = new Button();
            this.btnSave = new Button();
            this.btnExit = new Button();
            this.tboxModsOutput = new TextBox();
            this.labelModsOutput = new Label();
            this.tabOptions.SuspendLayout();
            this.tabHeaderConfig.SuspendLayout();
            this.tabCutoffValues.SuspendLayout();
            this.gBoxAmbiguity.SuspendLayout();
            this.tabDefaultBrowseFolder.SuspendLayout();
            this.tabMotives.SuspendLayout();
            ((ISupportInitialize)this.numericMotiveLength).BeginInit();
            this.tabModifications.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabOptions
            // 
            this.tabOptions.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tabOptions.Controls.Add(this.tabHeaderConfig);
            this.tabOptions.Controls.Add(this.tabCutoffValues);
            this.tabOptions.Controls.Add(this.tabDefaultBrowseFolder);
            this.tabOptions.Controls.Add(this.tabMotives);
            this.tabOptions.Controls.Add(this.tabModifications);
            this.tabOptions.Location = new Point(0, 2);
            this.tabOptions.Name = "tabOptions";
            this.tabOptions.SelectedIndex = 0;
            this.tabOptions.Size = new Size(504, 323);
            this.tabOptions.TabIndex = 0;
            // 
            // tabHeaderConfig
            // 
            this.tabHeaderConfig.BackColor = Color.GhostWhite;
            this.tabHeaderConfig.Controls.Add(this.labelModsOutput);
            this.tabHeaderConfig.Controls.Add(this.tboxModsOutput);
            this.tabHeaderConfig.Controls.Add(this.tboxMod);
            this.tabHeaderConfig.Controls.Add(this.labelMod);
            this.tabHeaderConfig.Controls.Add(this.btnSessionSave);
            this.tabHeaderConfig.Controls.Add(this.labelDescriptionHeaders);
            this.tabHeaderConfig.Controls.Add(this.tboxPRS);
            this.tabHeaderConfig.Controls.Add(this.labelPRS);
            this.tabHeaderConfig.Controls.Add(this.tboxSequence);
            this.tabHeaderConfig.Controls.Add(this.labelSequence);
            this.tabHeaderConfig.Controls.Add(this.tboxAccessions);
            this.tabHeaderConfig.Controls.Add(this.labelAccessions);
            this.tabHeaderConfig.Location = new Point(4, 22);
            this.tabHeaderConfig.Name = "tabHeaderConfig";
            this.tabHeaderConfig.Padding = new Padding(3);
            this.tabHeaderConfig.Size = new Size(496, 297);
            this.tabHeaderConfig.TabIndex = 0;
            this.tabHeaderConfig.Text = "Header Configuration";
            // 
            // tboxMod
            // 
            this.tboxMod.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tboxMod.BackColor = Color.Lavender;
            this.tboxMod.Location = new Point(161, 202);
            this.tboxMod.Name = "tboxMod";
            this.tboxMod.ReadOnly = true;
            this.tboxMod.Size = new Size(312, 20);
            this.tboxMod.TabIndex = 11;
            this.tboxMod.TabStop = false;
            // 
            // labelMod
            // 
            this.labelMod.AutoSize = true;
            this.labelMod.Location = new Point(8, 205);
            this.labelMod.Name = "labelMod";
            this.labelMod.Size = new Size(109, 13);
            this.labelMod.TabIndex = 10;
            this.labelMod.Text = "General Modifications";
            // 
            // btnSessionSave
            // 
            this.btnSessionSave.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnSessionSave.Enabled = false;
            this.btnSessionSave.Image = (Image)resources.GetObject("btnSessionSave.Image");
            this.btnSessionSave.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnSessionSave.Location = new Point(354, 265);
            this.btnSessionSave.Name = "btnSessionSave";
            this.btnSessionSave.Size = new Size(119, 24);
            this.btnSessionSave.TabIndex = 4;
            this.btnSessionSave.Text = "Save for Session";
            this.btnSessionSave.TextAlign = ContentAlignment.MiddleRight;
            this.btnSessionSave.UseVisualStyleBackColor = true;
            this.btnSessionSave.Click += new EventHandler(this.btnSessionSave_Click);
            // 
            // labelDescriptionHeaders
            // 
            this.labelDescriptionHeaders.AutoSize = true;
            this.labelDescriptionHeaders.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline, GraphicsUnit.Point, 0);
            this.labelDescriptionHeaders.Location = new Point(8, 26);
            this.labelDescriptionHeaders.Name = "labelDescriptionHeaders";
            this.labelDescriptionHeaders.Size = new Size(305, 13);
            this.labelDescriptionHeaders.TabIndex = 9;
            this.labelDescriptionHeaders.Text = "Please define the names of the column headers in the input file.";
            // 
            // tboxPRS
            // 
            this.tboxPRS.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tboxPRS.BackColor = Color.Lavender;
            this.tboxPRS.Location = new Point(161, 162);
            this.tboxPRS.Name = "tboxPRS";
            this.tboxPRS.ReadOnly = true;
            this.tboxPRS.Size = new Size(312, 20);
            this.tboxPRS.TabIndex = 8;
            this.tboxPRS.TabStop = false;
            // 
            // labelPRS
            // 
            this.labelPRS.AutoSize = true;
            this.labelPRS.Location = new Point(8, 165);
            this.labelPRS.Name = "labelPRS";
            this.labelPRS.Size = new Size(151, 13);
            this.labelPRS.TabIndex = 7;
            this.labelPRS.Text = "Modification Site Probabilities*:";
            // 
            // tboxSequence
            // 
            this.tboxSequence.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tboxSequence.BackColor = Color.Lavender;
            this.tboxSequence.Location = new Point(161, 122);
            this.tboxSequence.Name = "tboxSequence";
            this.tboxSequence.ReadOnly = true;
            this.tboxSequence.Size = new Size(312, 20);
            this.tboxSequence.TabIndex = 6;
            this.tboxSequence.TabStop = false;
            // 
            // labelSequence
            // 
            this.labelSequence.AutoSize = true;
            this.labelSequence.Location = new Point(8, 125);
            this.labelSequence.Name = "labelSequence";
            this.labelSequence.Size = new Size(98, 13);
            this.labelSequence.TabIndex = 5;
            this.labelSequence.Text = "Peptide Sequence:";
            // 
            // tboxAccessions
            // 
            this.tboxAccessions.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tboxAccessions.BackColor = Color.Lavender;
            this.tboxAccessions.Location = new Point(161, 82);
            this.tboxAccessions.Name = "tboxAccessions";
            this.tboxAccessions.ReadOnly = true;
            this.tboxAccessions.Size = new Size(312, 20);
            this.tboxAccessions.TabIndex = 2;
            this.tboxAccessions.TabStop = false;
            // 
            // labelAccessions
            // 
            this.labelAccessions.AutoSize = true;
            this.labelAccessions.Location = new Point(8, 85);
            this.labelAccessions.Name = "labelAccessions";
            this.labelAccessions.Size = new Size(100, 13);
            this.labelAccessions.TabIndex = 1;
            this.labelAccessions.Text = "Protein Accessions:";
            // 
            // tabCutoffValues
            // 
            this.tabCutoffValues.BackColor = Color.GhostWhite;
            this.tabCutoffValues.Controls.Add(this.gBoxAmbiguity);
            this.tabCutoffValues.Location = new Point(4, 22);
            this.tabCutoffValues.Name = "tabCutoffValues";
            this.tabCutoffValues.Padding = new Padding(3);
            this.tabCutoffValues.Size = new Size(496, 297);
            this.tabCutoffValues.TabIndex = 1;
            this.tabCutoffValues.Text = "Cutoff Values";
            // 
            // gBoxAmbiguity
            // 
            this.gBoxAmbiguity.Controls.Add(this.tboxUpperBound);
            this.gBoxAmbiguity.Controls.Add(this.tboxLowerBound);
            this.gBoxAmbiguity.Controls.Add(this.labelUpperBound);
            this.gBoxAmbiguity.Controls.Add(this.labelLowerBound);
            this.gBoxAmbiguity.Location = new Point(11, 27);
            this.gBoxAmbiguity.Name = "gBoxAmbiguity";
            this.gBoxAmbiguity.Size = new Size(424, 114);
            this.gBoxAmbiguity.TabIndex = 11;
            this.gBoxAmbiguity.TabStop = false;
            this.gBoxAmbiguity.Text = "Ambiguity Bounds";
            // 
            // tboxUpperBound
            // 
            this.tboxUpperBound.BackColor = Color.Lavender;
            this.tboxUpperBound.Location = new Point(104, 71);
            this.tboxUpperBound.Name = "tboxUpperBound";
            this.tboxUpperBound.ReadOnly = true;
            this.tboxUpperBound.Size = new Size(176, 20);
            this.tboxUpperBound.TabIndex = 7;
            this.tboxUpperBound.TabStop = false;
            // 
            // tboxLowerBound
            // 
            this.tboxLowerBound.BackColor = Color.Lavender;
            this.tboxLowerBound.Location = new Point(104, 33);
            this.tboxLowerBound.Name = "tboxLowerBound";
            this.tboxLowerBound.ReadOnly = true;
            this.tboxLowerBound.Size = new Size(176, 20);
            this.tboxLowerBound.TabIndex = 6;
            this.tboxLowerBound.TabStop = false;
            // 
            // labelUpperBound
            // 
            this.labelUpperBound.AutoSize = true;
            this.labelUpperBound.Location = new Point(11, 74);
            this.labelUpperBound.Name = "labelUpperBound";
            this.labelUpperBound.Size = new Size(73, 13);
            this.labelUpperBound.TabIndex = 5;
            this.labelUpperBound.Text = "Upper Bound:";
            // 
            // labelLowerBound
            // 
            this.labelLowerBound.AutoSize = true;
            this.labelLowerBound.Location = new Point(11, 36);
            this.labelLowerBound.Name = "labelLowerBound";
            this.labelLowerBound.Size = new Size(73, 13);
            this.labelLowerBound.TabIndex = 4;
            this.labelLowerBound.Text = "Lower Bound:";
            // 
            // tabDefaultBrowseFolder
            // 
            this.tabDefaultBrowseFolder.BackColor = Color.GhostWhite;
            this.tabDefaultBrowseFolder.Controls.Add(this.radioDynamicFolder);
            this.tabDefaultBrowseFolder.Controls.Add(this.radioDefaultFolder);
            this.tabDefaultBrowseFolder.Controls.Add(this.btnBrowse);
            this.tabDefaultBrowseFolder.Controls.Add(this.labelDescriptionDefaultFolder);
            this.tabDefaultBrowseFolder.Controls.Add(this.tboxDataPath);
            this.tabDefaultBrowseFolder.Controls.Add(this.labelDataPath);
            this.tabDefaultBrowseFolder.Location = new Point(4, 22);
            this.tabDefaultBrowseFolder.Name = "tabDefaultBrowseFolder";
            this.tabDefaultBrowseFolder.Padding = new Padding(3);
            this.tabDefaultBrowseFolder.Size = new Size(496, 297);
            this.tabDefaultBrowseFolder.TabIndex = 2;
            this.tabDefaultBrowseFolder.Text = "Default Browse Folder";
            // 
            // radioDynamicFolder
            // 
            this.radioDynamicFolder.AutoSize = true;
            this.radioDynamicFolder.Enabled = false;
            this.radioDynamicFolder.Location = new Point(11, 219);
            this.radioDynamicFolder.Name = "radioDynamicFolder";
            this.radioDynamicFolder.Size = new Size(186, 17);
            this.radioDynamicFolder.TabIndex = 8;
            this.radioDynamicFolder.Text = "Dynamically change browse folder";
            this.radioDynamicFolder.UseVisualStyleBackColor = true;
            // 
            // radioDefaultFolder
            // 
            this.radioDefaultFolder.AutoSize = true;
            this.radioDefaultFolder.Enabled = false;
            this.radioDefaultFolder.Location = new Point(11, 187);
            this.radioDefaultFolder.Name = "radioDefaultFolder";
            this.radioDefaultFolder.Size = new Size(179, 17);
            this.radioDefaultFolder.TabIndex = 7;
            this.radioDefaultFolder.Text = "Always use default browse folder";
            this.radioDefaultFolder.UseVisualStyleBackColor = true;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnBrowse.Image = (Image)resources.GetObject("btnBrowse.Image");
            this.btnBrowse.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnBrowse.Location = new Point(399, 136);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(74, 24);
            this.btnBrowse.TabIndex = 6;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.TextAlign = ContentAlignment.MiddleRight;
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // labelDescriptionDefaultFolder
            // 
            this.labelDescriptionDefaultFolder.AutoSize = true;
            this.labelDescriptionDefaultFolder.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline, GraphicsUnit.Point, 0);
            this.labelDescriptionDefaultFolder.Location = new Point(8, 36);
            this.labelDescriptionDefaultFolder.Name = "labelDescriptionDefaultFolder";
            this.labelDescriptionDefaultFolder.Size = new Size(390, 13);
            this.labelDescriptionDefaultFolder.TabIndex = 4;
            this.labelDescriptionDefaultFolder.Text = "Please choose the directory which should be opened if you browse the input files.";
            // 
            // tboxDataPath
            // 
            this.tboxDataPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tboxDataPath.BackColor = Color.Lavender;
            this.tboxDataPath.Location = new Point(109, 95);
            this.tboxDataPath.Name = "tboxDataPath";
            this.tboxDataPath.ReadOnly = true;
            this.tboxDataPath.Size = new Size(364, 20);
            this.tboxDataPath.TabIndex = 3;
            this.tboxDataPath.TabStop = false;
            // 
            // labelDataPath
            // 
            this.labelDataPath.AutoSize = true;
            this.labelDataPath.Location = new Point(8, 98);
            this.labelDataPath.Name = "labelDataPath";
            this.labelDataPath.Size = new Size(97, 13);
            this.labelDataPath.TabIndex = 2;
            this.labelDataPath.Text = "Path to data folder:";
            // 
            // tabMotives
            // 
            this.tabMotives.BackColor = Color.GhostWhite;
            this.tabMotives.Controls.Add(this.cBoxSubmitAllMotives);
            this.tabMotives.Controls.Add(this.labelDescriptionMotives);
            this.tabMotives.Controls.Add(this.labelMotives);
            this.tabMotives.Controls.Add(this.numericMotiveLength);
            this.tabMotives.Location = new Point(4, 22);
            this.tabMotives.Name = "tabMotives";
            this.tabMotives.Padding = new Padding(3);
            this.tabMotives.Size = new Size(496, 297);
            this.tabMotives.TabIndex = 3;
            this.tabMotives.Text = "Motives";
            // 
            // cBoxSubmitAllMotives
            // 
            this.cBoxSubmitAllMotives.AutoSize = true;
            this.cBoxSubmitAllMotives.Enabled = false;
            this.cBoxSubmitAllMotives.Location = new Point(11, 141);
            this.cBoxSubmitAllMotives.Name = "cBoxSubmitAllMotives";
            this.cBoxSubmitAllMotives.Size = new Size(110, 17);
            this.cBoxSubmitAllMotives.TabIndex = 18;
            this.cBoxSubmitAllMotives.Text = "Submit all motives";
            this.cBoxSubmitAllMotives.UseVisualStyleBackColor = true;
            // 
            // labelDescriptionMotives
            // 
            this.labelDescriptionMotives.AutoSize = true;
            this.labelDescriptionMotives.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline, GraphicsUnit.Point, 0);
            this.labelDescriptionMotives.Location = new Point(8, 30);
            this.labelDescriptionMotives.Name = "labelDescriptionMotives";
            this.labelDescriptionMotives.Size = new Size(390, 26);
            this.labelDescriptionMotives.TabIndex = 2;
            this.labelDescriptionMotives.Text = "Please input the amount of amino acids that should be shown on each side of the\r\nlocalized site in the motive.";
            // 
            // labelMotives
            // 
            this.labelMotives.AutoSize = true;
            this.labelMotives.Location = new Point(8, 95);
            this.labelMotives.Name = "labelMotives";
            this.labelMotives.Size = new Size(115, 13);
            this.labelMotives.TabIndex = 1;
            this.labelMotives.Text = "Motive Region Length:";
            // 
            // numericMotiveLength
            // 
            this.numericMotiveLength.BackColor = Color.Lavender;
            this.numericMotiveLength.Location = new Point(139, 93);
            this.numericMotiveLength.Name = "numericMotiveLength";
            this.numericMotiveLength.ReadOnly = true;
            this.numericMotiveLength.Size = new Size(85, 20);
            this.numericMotiveLength.TabIndex = 0;
            // 
            // tabModifications
            // 
            this.tabModifications.Controls.Add(this.chbMotives);
            this.tabModifications.Controls.Add(this.lblPivot);
            this.tabModifications.Controls.Add(this.chbCreatePivot);
            this.tabModifications.Controls.Add(this.chbOnlyFirstOcc);
            this.tabModifications.Controls.Add(this.chbOnlyFirstAcc);
            this.tabModifications.Location = new Point(4, 22);
            this.tabModifications.Name = "tabModifications";
            this.tabModifications.Padding = new Padding(3);
            this.tabModifications.Size = new Size(496, 297);
            this.tabModifications.TabIndex = 4;
            this.tabModifications.Text = "Advanced";
            this.tabModifications.UseVisualStyleBackColor = true;
            // 
            // chbMotives
            // 
            this.chbMotives.AutoSize = true;
            this.chbMotives.Checked = true;
            this.chbMotives.CheckState = CheckState.Checked;
            this.chbMotives.Location = new Point(11, 98);
            this.chbMotives.Name = "chbMotives";
            this.chbMotives.Size = new Size(97, 17);
            this.chbMotives.TabIndex = 4;
            this.chbMotives.Text = "Create Motives";
            this.chbMotives.UseVisualStyleBackColor = true;
            this.chbMotives.CheckedChanged += new EventHandler(this.chbMotives_CheckedChanged);
            // 
            // lblPivot
            // 
            this.lblPivot.AutoSize = true;
            this.lblPivot.Location = new Point(48, 119);
            this.lblPivot.Name = "lblPivot";
            this.lblPivot.Size = new Size(402, 13);
            this.lblPivot.TabIndex = 3;
            this.lblPivot.Text = "It's not recommended to use this feature, it may work on your data but it's not certain";
            this.lblPivot.Visible = false;
            // 
            // chbCreatePivot
            // 
            this.chbCreatePivot.AutoSize = true;
            this.chbCreatePivot.Location = new Point(11, 72);
            this.chbCreatePivot.Name = "chbCreatePivot";
            this.chbCreatePivot.Size = new Size(123, 17);
            this.chbCreatePivot.TabIndex = 2;
            this.chbCreatePivot.Text = "Create a Pivot Table";
            this.chbCreatePivot.UseVisualStyleBackColor = true;
            this.chbCreatePivot.CheckedChanged += new EventHandler(this.chbCreatePivot_CheckedChanged);
            // 
            // chbOnlyFirstOcc
            // 
            this.chbOnlyFirstOcc.AutoSize = true;
            this.chbOnlyFirstOcc.Location = new Point(11, 44);
            this.chbOnlyFirstOcc.Name = "chbOnlyFirstOcc";
            this.chbOnlyFirstOcc.Size = new Size(281, 17);
            this.chbOnlyFirstOcc.TabIndex = 1;
            this.chbOnlyFirstOcc.Text = "Use only the first occurence of the peptide in a protein";
            this.chbOnlyFirstOcc.UseVisualStyleBackColor = true;
            this.chbOnlyFirstOcc.CheckedChanged += new EventHandler(this.chbOnlyFirstOcc_CheckedChanged);
            // 
            // chbOnlyFirstAcc
            // 
            this.chbOnlyFirstAcc.AutoSize = true;
            this.chbOnlyFirstAcc.Location = new Point(11, 16);
            this.chbOnlyFirstAcc.Name = "chbOnlyFirstAcc";
            this.chbOnlyFirstAcc.Size = new Size(247, 17);
            this.chbOnlyFirstAcc.TabIndex = 0;
            this.chbOnlyFirstAcc.Text = "Use only the first accession number in peptides";
            this.chbOnlyFirstAcc.UseVisualStyleBackColor = true;
            this.chbOnlyFirstAcc.CheckedChanged += new EventHandler(this.chbOnlyFirstAcc_CheckedChanged);
            // 
            // btnChange
            // 
            this.btnChange.Image = (Image)resources.GetObject("btnChange.Image");
            this.btnChange.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnChange.Location = new Point(15, 331);
            this.btnChange.Name = "btnChange";
            this.btnChange.Size = new Size(76, 24);
            this.btnChange.TabIndex = 3;
            this.btnChange.Text = "Change";
            this.btnChange.TextAlign = ContentAlignment.MiddleRight;
            this.btnChange.UseVisualStyleBackColor = true;
            this.btnChange.Click += new EventHandler(this.btnChange_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnSave.Enabled = false;
            this.btnSave.Image = (Image)resources.GetObject("btnSave.Image");
            this.btnSave.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnSave.Location = new Point(319, 331);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(76, 24);
            this.btnSave.TabIndex = 9;
            this.btnSave.Text = "Save";
            this.btnSave.TextAlign = ContentAlignment.MiddleRight;
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // btnExit
            // 
            this.btnExit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnExit.Image = (Image)resources.GetObject("btnExit.Image");
            this.btnExit.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnExit.Location = new Point(401, 331);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new Size(76, 24);
            this.btnExit.TabIndex = 10;
            this.btnExit.Text = "Exit";
            this.btnExit.TextAlign = ContentAlignment.MiddleRight;
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new EventHandler(this.btnExit_Click);
            // 
            // tboxModsOutput
            // 
            this.tboxModsOutput.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tboxModsOutput.BackColor = Color.Lavender;
            this.tboxModsOutput.Location = new Point(161, 239);
            this.tboxModsOutput.Name = "tboxModsOutput";
            this.tboxModsOutput.ReadOnly = true;
            this.tboxModsOutput.Size = new Size(312, 20);
            this.tboxModsOutput.TabIndex = 13;
            this.tboxModsOutput.TabStop = false;
            // 
            // labelModsOutput
            // 
            this.labelModsOutput.AutoSize = true;
            this.labelModsOutput.Location = new Point(8, 242);
            this.labelModsOutput.Name = "labelModsOutput";
            this.labelModsOutput.Size = new Size(119, 13);
            this.labelModsOutput.TabIndex = 14;
            this.labelModsOutput.Text = "Modifications of Interest";
            // 
            // OptionsDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.GhostWhite;
            this.ClientSize = new Size(499, 356);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnChange);
            this.Controls.Add(this.tabOptions);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MaximumSize = new Size(800, 394);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(469, 394);
            this.Name = "OptionsDialog";
            this.ShowInTaskbar = false;
            this.Text = "Options";
            this.FormClosing += new FormClosingEventHandler(this.OptionsDialog_FormClosing);
            this.Load += new EventHandler(this.OptionsDialog_Load);
            this.tabOptions.ResumeLayout(false);
            this.tabHeaderConfig.ResumeLayout(false);
            this.tabHeaderConfig.PerformLayout();
            this.tabCutoffValues.ResumeLayout(false);
            this.gBoxAmbiguity.ResumeLayout(false);
            this.gBoxAmbiguity.PerformLayout();
            this.tabDefaultBrowseFolder.ResumeLayout(false);
            this.tabDefaultBrowseFolder.PerformLayout();
            this.tabMotives.ResumeLayout(false);
            this.tabMotives.PerformLayout();
            ((ISupportInitialize)this.numericMotiveLength).EndInit();
            this.tabModifications.ResumeLayout(false);
            this.tabModifications.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
