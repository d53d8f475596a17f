/*
 * Runs the main window of a protein modification tool. The user picks a FASTA database, a
 * CSV/TXT/XLS(X) input file and, optionally, an output folder and name. btnRun_Click checks these,
 * builds the .xlsx output path and starts the BackgroundWorker. DoWork reads the remaining control
 * values through Invoke and has a PhosphoList write the result list, optionally filling the motif
 * grid. ProgressChanged turns percentages into status texts, and RunWorkerCompleted offers to open
 * the file and adds it to the result list tab. The motif tab posts each residue's motifs to
 * Motif-X as multipart form data and opens the link found in the reply. Unhandled exceptions on
 * any thread are sent through ReportCrash.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ProteinPhosphoList.Parsers;
using ProteinPhosphoList.Types;
using Label = System.Windows.Forms.Label;
using System.Threading;
using System.Diagnostics;
using System.Text.RegularExpressions;
using CrashReporterDotNET;

namespace ProteinPhosphoList.UI
{
    public partial class Program : Form
    {
        #region Fields
        /// <summary>
        /// Replaced by a new PhosphoList on every accepted Run click; the worker calls createList
        /// on it, and the motif grid later reads its getSubmitMotives result.
        /// </summary>
        private PhosphoList list;
        /// <summary>
        /// Column header names passed to createList; they start from the settings in the
        /// constructor and are replaced through changeHeaders.
        /// </summary>
        private string headerAcc;
        private string headerSeq;
        private string headerPrs;
        private string headerMod;
        private string headerMods;

        /// <summary>
        /// Prompt texts loaded from resources in Program_Load; a path box whose Text equals its
        /// prompt counts as empty. The designer's initial box texts must match these, or an
        /// untouched box is read as a real path.
        /// </summary>
        private string databaseInput;
        private string inputfileInput;
        private string outputfileInput;
        private string outputfileNameInput;
        /// <summary>
        /// Folder next to the executable, created on load if missing, then handed to PaMap for each
        /// run and to the map browser dialog.
        /// </summary>
        private string paMapsPath;
        /// <summary>
        /// Scratch folder for the Motif-X upload file and the saved HTML reply; both files are
        /// deleted after use.
        /// </summary>
        private string tempPath;

        /// <summary>
        /// Full result path computed by getOutputFileName before the worker starts;
        /// RunWorkerCompleted opens it and lists it, so it must not change during a run.
        /// </summary>
        private string outputPath;
        private string outputName;
        /// <summary>
        /// Set in btnRun_Click: true when the box still shows its prompt or has been cleared to "".
        /// </summary>
        private bool outputPathEmpty;
        private bool outputNameEmpty;
        /// <summary>
        /// Set to ".xlsx" in btnRun_Click, the only value assigned in this code.
        /// </summary>
        private string outputExtension;

        private string inputfilePath;
        /// <summary>
        /// Snapshot of the motif checkbox at run start, so the worker thread reads a field instead
        /// of the control.
        /// </summary>
        private bool collectMotives;
        /// <summary>
        /// Set true by the worker after createList succeeds and false in every catch;
        /// RunWorkerCompleted uses it to decide whether to offer the file.
        /// </summary>
        private bool resultListCreated = false;

        /// <summary>
        /// Keyed by central residue; each list holds that residue's motif strings. It stays empty
        /// until a run with motif collection fills it, and btnSubmit_Click sends one request per
        /// key.
        /// </summary>
        private Dictionary<char, List<string>> submitMotives = new Dictionary<char, List<string>>();
        /// <summary>
        /// Display/value pair bound to the motif combo boxes. The properties are found by the
        /// strings "showName" and "valueName" set as DisplayMember and ValueMember, so renaming
        /// them breaks the binding without a compile error.
        /// </summary>
        private class MotiveComboFormat
        {
            private string myShowName;
            private string myValueName;
            public MotiveComboFormat(string showName, string valueName)
            {
                this.myShowName = showName;
                this.myValueName = valueName;
            }
            public string showName
            {
                get { return myShowName; }
            }
            public string valueName
            {
                get { return myValueName; }
            }
        }
        #endregion

        #region Program()
        /// <summary>
        /// Builds the designer controls first, then loads the header names from the user settings.
        /// Main is the only caller shown.
        /// </summary>
        private Program()
        {
            InitializeComponent();
            headerAcc = Properties.Settings.Default.HeaderAcc;
            headerSeq = Properties.Settings.Default.HeaderSeq;
            headerPrs = Properties.Settings.Default.HeaderPRS;
            headerMod = Properties.Settings.Default.HeaderMod;
            headerMods = Properties.Settings.Default.ProteinsOfInterest;
        }
        #endregion

        #region Main()
        /// <summary>
        /// STA is required by Windows Forms for common dialogs, the clipboard and drag and drop.
        /// Both exception handlers are attached before Application.Run, so failures in the first
        /// load are caught too.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Add the event handler for handling UI thread exceptions to the event.
            Application.ThreadException += new ThreadExceptionEventHandler(ApplicationThreadException);

            // Add the event handler for handling non-UI thread exceptions to the event.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomainOnUnhandledException);

            // Runs the application
            Application.EnableVisualStyles();
            // Catches exceptions that leave the message loop itself and reports them; the
            // application then ends because Main returns.
            try
            {
                Application.Run(new Program());
            }
            catch (Exception e)
            {
                ReportCrash(e);
            }
        }

        /// <summary>
        /// Exceptions from non-UI threads are reported, and the process then exits with code 0.
        /// </summary>
        private static void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs unhandledExceptionEventArgs)
        {
            ReportCrash((Exception)unhandledExceptionEventArgs.ExceptionObject);
            System.Environment.Exit(0);
        }

        /// <summary>
        /// Exceptions raised on the UI thread are reported, and the message loop keeps running.
        /// </summary>
        private static void ApplicationThreadException(object sender, ThreadExceptionEventArgs e)
        {
            ReportCrash(e.Exception);
        }

        /// <summary>
        /// Builds a crash reporter with a fixed recipient and sends the exception through it. Both
        /// handlers and the worker's final catch end up here.
        /// </summary>
        private static void ReportCrash(Exception exception)
        {
            ReportCrash reportCrash = new ReportCrash();
            reportCrash.ToEmail = "crash.reports@support.example";
                reportCrash.Send(exception);
        }
        #endregion

        #region Load form
        /// <summary>
        /// Creates the map and temp folders under the startup path if they are absent, loads the
        /// prompt texts, and binds the three motif combo boxes. Binding comboBackground raises
        /// SelectedValueChanged with its first entry, which is not "uploaded", so the advanced
        /// options start disabled.
        /// </summary>
        private void Program_Load(object sender, EventArgs e)
        {
            string entryLocation = System.Windows.Forms.Application.StartupPath;
            DirectoryInfo rootFolder = new DirectoryInfo(entryLocation);
            this.paMapsPath = Path.Combine(rootFolder.FullName, "PositionAccessionMaps");
            if (!Directory.Exists(paMapsPath)) {
                Directory.CreateDirectory(paMapsPath);
            }
            this.tempPath = Path.Combine(rootFolder.FullName, "Temp");
            if (!Directory.Exists(tempPath)) {
                Directory.CreateDirectory(tempPath);
            }

            databaseInput = Properties.Resources.Please_choose_the_database_;
            inputfileInput = Properties.Resources.Please_choose_the_input_file_;
            outputfileInput = Properties.Resources.Please_choose_the_directory_for_the_output_file__optional__;
            outputfileNameInput = Properties.Resources.Please_choose_a_name_for_the_output_file__optional__;

            fillBackgroundCombo();
            fillExtendCombo();
            fillFormatCombo();

            // Pressing Enter anywhere in the form clicks Run.
            AcceptButton = btnRun;
        }
        #endregion
        /// <summary>
        /// Start folder for the file dialogs when UseDefaultBrowseFolder is off; each successful
        /// pick in those dialogs moves it to the picked file's folder.
        /// </summary>
        string lastDirectory = Properties.Settings.Default.BrowseFolder;
        #region Button Events
        /// <summary>
        /// Lets the user pick the FASTA database. The start folder is the fixed setting or the last
        /// used folder. RestoreDirectory keeps the process's current directory unchanged after the
        /// dialog closes.
        /// </summary>
        private void btnBrowseDatabase_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (Properties.Settings.Default.UseDefaultBrowseFolder)
            {
                openFileDialog.InitialDirectory = Properties.Settings.Default.BrowseFolder;
            }
            else
            {
                openFileDialog.InitialDirectory = lastDirectory;
            }
            openFileDialog.Filter = "FASTA files (*.fasta, .*fa)|*.fasta; *.fa";
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                tboxDatabase.Text = openFileDialog.FileName;

                if (!Properties.Settings.Default.UseDefaultBrowseFolder)
                {
                    lastDirectory = Path.GetDirectoryName(openFileDialog.FileName);
                }
            }
        }

        /// <summary>
        /// Same as the database browser, but for the input table. FilterIndex is 1-based, so 3
        /// preselects the combined CSV/XLS/XLSX entry; .txt files appear only under the first
        /// filter.
        /// </summary>
        private void btnBrowseInputfile_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (Properties.Settings.Default.UseDefaultBrowseFolder)
            {
                openFileDialog.InitialDirectory = Properties.Settings.Default.BrowseFolder;
            }
            else
            {
                openFileDialog.InitialDirectory = lastDirectory;
            }
            openFileDialog.Filter = "CSV files (*.csv, *.txt)|*.csv; *.txt|XLS files (*.xls, *.xlsx)|*.xls; *.xlsx|Excel files (*.csv, *.xls, *.xlsx)|*.csv; *.xls; *.xlsx";
            openFileDialog.FilterIndex = 3;
            openFileDialog.RestoreDirectory = true;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                tboxInputfile.Text = openFileDialog.FileName;
                if (!Properties.Settings.Default.UseDefaultBrowseFolder)
                {
                    lastDirectory = Path.GetDirectoryName(openFileDialog.FileName);
                }
            }
        }

        /// <summary>
        /// Sets only the output folder box; the using block disposes the dialog, and Cancel leaves
        /// the box as it was.
        /// </summary>
        private void btnBrowseOutput_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog openFileDialog = new FolderBrowserDialog())
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    tboxOutput.Text = openFileDialog.SelectedPath;
                }
        }

        /// <summary>
        /// Extensions come in lower case, so ".FASTA" or ".CSV" count too.
        /// </summary>
        private bool validInputFiles(string databaseExtension, string inputFileExtension)
        {
            // Examples: ".fa" with ".xls" gives true; ".fasta" with ".tsv" gives false, and so
            // does an empty extension on either side.
            if ((databaseExtension.Equals(".fasta") || databaseExtension.Equals(".fa"))
                && (inputFileExtension.Equals(".csv") || inputFileExtension.Equals(".txt") || inputFileExtension.Equals(".xlsx") || inputFileExtension.Equals(".xls")))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Used by drag and drop. Because the extension is lower-cased first, "Run1.XLSX" is
        /// accepted.
        /// </summary>
        private bool validInputFile(string filename)
        {
            string extension = this.parseFileExtension(filename);
            return (extension.Equals(".csv") || extension.Equals(".txt") || extension.Equals(".xlsx") || extension.Equals(".xls"));
        }

        /// <summary>
        /// Accepts "db.FASTA" or "db.fa", lower-cased the same way.
        /// </summary>
        private bool validDatabase(string filename)
        {
            string extension = this.parseFileExtension(filename);
            return (extension.Equals(".fasta") || extension.Equals(".fa"));
        }

        /// <summary>
        /// Reads outputPathEmpty, outputNameEmpty, outputExtension and inputfilePath, so
        /// btnRun_Click must set all of them before calling it.
        /// </summary>
        private void getOutputFileName()
        {
            // Builds outputPath from four cases. Both empty:
            // "<inputdir>\<inputname>_ResultList.xlsx"; outputName already starts with "_".
            if (outputPathEmpty && outputNameEmpty)
            {
                string temp = Path.GetDirectoryName(this.inputfilePath) + "\\" + Path.GetFileNameWithoutExtension(inputfilePath);
                this.outputName = "_ResultList" + outputExtension;
                this.outputPath = temp + outputName;
            }
            else if (outputPathEmpty)
            {
                // Only the directory is empty: the chosen name in the input file's directory,
                // "<inputdir>\out.xlsx".
                string temp = Path.GetDirectoryName(inputfilePath) + "\\";
                this.outputName = tboxOutputName.Text + outputExtension;
                this.outputPath = temp + outputName;
            }
            else if (outputNameEmpty)
            {
                // Folder given, name empty: folder "D:\out" and input "C:\data\run1.csv" give
                // "D:\out\run1_ResultList.xlsx"; outputName stays "" in this branch.
                string temp = Path.GetFileName(inputfilePath);
                temp = Path.GetFileNameWithoutExtension(temp);
                this.outputPath = tboxOutput.Text;
                this.outputPath = outputPath + "\\" + temp + "_ResultList" + outputExtension;
            }
            else
            {
                // Both given: folder "D:\out" and name "res" give "D:\out\res.xlsx".
                this.outputName = tboxOutputName.Text + outputExtension;
                this.outputPath = tboxOutput.Text;
                this.outputPath = outputPath + "\\" + outputName;
            }
        }

        /// <summary>
        /// Public Yes/No question box with No as the default button; it returns the user's choice
        /// to the caller.
        /// </summary>
        public DialogResult showFormatInformationMessage(string message)
        {
            DialogResult result = MessageBox.Show(message,
                                    Properties.Resources.Format_Information,
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question,
                                    MessageBoxDefaultButton.Button2);
            return result;
        }

        /// <summary>
        /// Lower-cases the extension so the comparisons are case-insensitive; a name without an
        /// extension gives "", which matches no accepted type.
        /// </summary>
        private string parseFileExtension(string filename)
        {
            string extension = Path.GetExtension(filename).ToLower();
            return extension;
        }

        /// <summary>
        /// Entry point of a run. A box the user cleared to "" is not equal to its prompt, so it
        /// passes the first check. Its extension is then "", and the user gets the
        /// invalid-extension message instead of the both-fields message.
        /// </summary>
        private void btnRun_Click(object sender, EventArgs e)
        {
            bool emptyDatabase = tboxDatabase.Text.Equals(databaseInput);
            bool emptyInputfile = tboxInputfile.Text.Equals(inputfileInput);

            if (!(emptyDatabase) && !(emptyInputfile))
            {
                string databaseExtension = this.parseFileExtension(tboxDatabase.Text);
                string inputFileExtension = this.parseFileExtension(tboxInputfile.Text);
                if (validInputFiles(databaseExtension, inputFileExtension))
                {
                    // A run that goes on after Cancel keeps its list and output path until it
                    // has finished.
                    if (backgroundWorker.IsBusy)
                    {
                        MessageBox.Show(Properties.Resources.conflict,
                                        Properties.Resources.Operation_failed,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                        return;
                    }
                    // A fresh list per run; it is given this form and the worker. The designer
                    // enables progress reports and cancellation on that worker.
                    list = new PhosphoList(this, backgroundWorker);
                    outputPath = "";
                    outputName = "";
                    // Empty means the prompt text or "", matching the two ways a box can look
                    // untouched.
                    outputPathEmpty = (tboxOutput.Text.Equals(outputfileInput) || tboxOutput.Text.Equals(""));
                    outputNameEmpty = (tboxOutputName.Text.Equals(outputfileNameInput) || tboxOutputName.Text.Equals(""));
                    outputExtension = ".xlsx";
                    inputfilePath = tboxInputfile.Text;

                    collectMotives = cboxMotives.Checked;

                    // Must follow the assignments above, since getOutputFileName reads them.
                    this.getOutputFileName();

                    // Locks the path boxes and Run before the worker starts, so the values the
                    // worker uses cannot change mid-run.
                    disablePanel();

                    try {
                    // RunWorkerAsync throws InvalidOperationException if the worker is still busy.
                    backgroundWorker.RunWorkerAsync();
                    } catch (InvalidOperationException) {
                        resultListCreated = false;
                        MessageBox.Show(Properties.Resources.conflict,
                                        Properties.Resources.Operation_failed,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                    }

                    // IsBusy turns true as soon as RunWorkerAsync succeeds, so this restores the
                    // panel only when the start failed.
                    if (!backgroundWorker.IsBusy)
                    {
                        enablePanel();
                        labelProgress.Text = "";
                        progressBar.Value = 0;
                    }
                }
                else
                {
                    MessageBox.Show(Properties.Resources.invalid_file_extension_,
                                    Properties.Resources.Error,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                }
            }
            else
            {
                MessageBox.Show(Properties.Resources.Both_input_fields_have_to_be_filled_,
                            Properties.Resources.Error,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Does nothing without a selection; otherwise starts whatever start info
        /// Helper.desktopOpener builds for the selected path.
        /// </summary>
        private void btnOpen_Click(object sender, EventArgs e)
        {
            if (lboxFiles.SelectedItem == null)
            {
                return;
            }
            Process p = new Process();
            ProcessStartInfo psi = Helper.desktopOpener(lboxFiles.SelectedItem.ToString());
            p.StartInfo = psi;
            p.Start();
        }

        /// <summary>
        /// Asks first, with No as the default. A file is removed from the list only when
        /// File.Delete succeeds. An IOException, as when the file is locked, gets its own message,
        /// and any other failure gets a generic one.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (lboxFiles.SelectedItem == null)
            {
                return;
            }
            DialogResult result = MessageBox.Show(Properties.Resources.Are_you_sure_you_want_to_delete_the_selected_file_,
                                 Properties.Resources.Confirmation,
                                 MessageBoxButtons.YesNo,
                                 MessageBoxIcon.Information,
                                 MessageBoxDefaultButton.Button2);
            // The path is read before deletion, because it is still needed to remove the list
            // entry afterwards.
            string path = lboxFiles.SelectedItem.ToString();
            if (result.Equals(DialogResult.Yes))
            {
                try
                {
                    File.Delete(path);
                    lboxFiles.Items.Remove(path);
                }
                catch (IOException)
                {
                    MessageBox.Show(Properties.Resources.File_could_not_be_deleted__Please_check_if_file_is_opened_,
                                Properties.Resources.Error,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                }
                catch
                {
                    MessageBox.Show(Properties.Resources.File_could_not_be_deleted_,
                                Properties.Resources.Error,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                }
            }
            // Runs after Yes or No alike: the first entry is selected again, or both buttons are
            // disabled once the list is empty.
            if (lboxFiles.Items.Count != 0)
            {
                lboxFiles.SelectedIndex = 0;
            }
            else
            {
                btnOpen.Enabled = false;
                btnDelete.Enabled = false;
            }
        }
        #endregion

        #region Panel Handler
        /// <summary>
        /// Greys and locks the four path boxes and disables the browse buttons and Run. Cancel, the
        /// menus and the other tabs stay usable. Refresh repaints at once, before the long run
        /// begins.
        /// </summary>
        private void disablePanel()
        {
            tboxDatabase.BackColor = Color.Lavender;
            tboxInputfile.BackColor = Color.Lavender;
            tboxOutput.BackColor = Color.Lavender;
            tboxOutputName.BackColor = Color.Lavender;

            tboxDatabase.ReadOnly = true;
            tboxInputfile.ReadOnly = true;
            tboxOutput.ReadOnly = true;
            tboxOutputName.ReadOnly = true;

            btnBrowseDatabase.Enabled = false;
            btnBrowseInputfile.Enabled = false;
            btnBrowseOutput.Enabled = false;
            btnRun.Enabled = false;

            this.Refresh();
        }

        /// <summary>
        /// Exact reverse of disablePanel, called after completion, after Cancel and after a failed
        /// start.
        /// </summary>
        private void enablePanel()
        {
            tboxDatabase.BackColor = Color.White;
            tboxInputfile.BackColor = Color.White;
            tboxOutput.BackColor = Color.White;
            tboxOutputName.BackColor = Color.White;

            tboxDatabase.ReadOnly = false;
            tboxInputfile.ReadOnly = false;
            tboxOutput.ReadOnly = false;
            tboxOutputName.ReadOnly = false;

            btnBrowseDatabase.Enabled = true;
            btnBrowseInputfile.Enabled = true;
            btnBrowseOutput.Enabled = true;
            btnRun.Enabled = true;

            this.Refresh();
        }
        #endregion

        #region Toolstrip Events
        /// <summary>
        /// Modal, so the main window waits until the box closes.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutBox aboutBox = new AboutBox();
            aboutBox.ShowDialog();
        }

        /// <summary>
        /// Modeless, so help can stay open beside the main window.
        /// </summary>
        private void viewHelpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HelpDialog help = new HelpDialog();
            help.Show();
        }

        /// <summary>
        /// The dialog gets the map folder before it is shown.
        /// </summary>
        private void browsePositionAccessionMapsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PAMapDialog dialog = new PAMapDialog();
            dialog.setPAMapDirectory(this.paMapsPath);
            dialog.ShowDialog();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Disposing the main form closes it, which ends the message loop started in Main.
            this.Dispose();
        }

        /// <summary>
        /// Restores only the four path prompts; the accession filter and motif options keep their
        /// values.
        /// </summary>
        private void resetInputToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.tboxDatabase.Text = databaseInput;
            this.tboxInputfile.Text = inputfileInput;
            this.tboxOutput.Text = outputfileInput;
            this.tboxOutputName.Text = outputfileNameInput;
        }

        /// <summary>
        /// Public so other forms can push new header names; the OptionsDialog opened below is given
        /// this form. It updates the header fields and derives the CenterOn setting from the PRS
        /// header.
        /// </summary>
        public void changeHeaders(string headerAcc, string headerSeq, string headerPRS, string headerMod, string headerMods)
        {
            this.headerAcc = headerAcc;
            this.headerSeq = headerSeq;
            this.headerPrs = headerPRS;
            this.headerMod = headerMod;
            this.headerMods = headerMods;

            if (headerPRS.Contains("AnyPTM")) {
                // For AnyPTM headers the centre residue is the token after the first ": ", empty
                // if there is none.
                Properties.Settings.Default.CenterOn = Regex.Match(headerPRS, @":\s([^\s]*)").Groups[1].Value;
            } else if (headerPRS.Contains("ptmRS")) {
                // ptmRS headers: CenterOn is the first ';' item of headerMods, so
                // "Phospho;Oxidation" gives "Phospho". A value without ';' is used whole, and
                // ProteinsOfInterest takes the full string.
                Properties.Settings.Default.CenterOn = headerMods.Split(';')[0];
                Properties.Settings.Default.ProteinsOfInterest = headerMods;
            } else {
                // Any other header: CenterOn is the first space-separated word, so "pRS Site
                // Probabilities" gives "pRS".
                Properties.Settings.Default.CenterOn = headerPRS.Split(' ')[0];
            }
        }

        /// <summary>
        /// Clicking a box that shows its prompt clears it for typing; resetEmptyTextBoxes puts the
        /// prompt back if the box is left empty.
        /// </summary>
        private void tboxDatabase_Click(object sender, EventArgs e)
        {
            if (tboxDatabase.Text.Equals(databaseInput))
            {
                tboxDatabase.Text = "";
            }
        }

        private void tboxInputfile_Click(object sender, EventArgs e)
        {
            if (tboxInputfile.Text.Equals(inputfileInput))
            {
                tboxInputfile.Text = "";
            }
        }

        private void tboxOutput_Click(object sender, EventArgs e)
        {
            if (tboxOutput.Text.Equals(outputfileInput))
            {
                tboxOutput.Text = "";
            }
        }

        private void tboxOutputName_Click(object sender, EventArgs e)
        {
            if (tboxOutputName.Text.Equals(outputfileNameInput))
            {
                tboxOutputName.Text = "";
            }
        }

        /// <summary>
        /// Clicks on the form, the input and output group boxes and the run tab all restore prompts
        /// in any box left empty.
        /// </summary>
        private void parent_Click(object sender, EventArgs e)
        {
            resetEmptyTextBoxes();
        }

        private void groupBoxInput_Click(object sender, EventArgs e)
        {
            resetEmptyTextBoxes();
        }

        private void groupBoxOutput_Click(object sender, EventArgs e)
        {
            resetEmptyTextBoxes();
        }

        /// <summary>
        /// Sets each empty path box back to its prompt text. btnRun_Click treats that text as
        /// empty.
        /// </summary>
        private void resetEmptyTextBoxes()
        {
            if (tboxDatabase.Text.Equals(""))
            {
                tboxDatabase.Text = databaseInput;
            }
            if (tboxInputfile.Text.Equals(""))
            {
                tboxInputfile.Text = inputfileInput;
            }
            if (tboxOutput.Text.Equals(""))
            {
                tboxOutput.Text = outputfileInput;
            }
            if (tboxOutputName.Text.Equals(""))
            {
                tboxOutputName.Text = outputfileNameInput;
            }
        }

        private void tabRun_Click(object sender, EventArgs e)
        {
            resetEmptyTextBoxes();
        }

        /// <summary>
        /// Double-click reuses the Open handler, including its guard against a missing selection.
        /// </summary>
        private void lboxFiles_DoubleClick(object sender, EventArgs e)
        {
            btnOpen_Click(sender, e);
        }

        /// <summary>
        /// Enables both buttons on any click, even one on blank space; the button handlers then
        /// return early when nothing is selected.
        /// </summary>
        private void lboxFiles_Click(object sender, EventArgs e)
        {
            btnOpen.Enabled = true;
            btnDelete.Enabled = true;
        }

        /// <summary>
        /// Opens the header editor modally, prefilled with the current header names.
        /// </summary>
        private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OptionsDialog editOptions = new OptionsDialog(this);
            editOptions.initializeTextBoxes(headerAcc,
                                            headerSeq,
                                            headerPrs,
                                            headerMod,
                                            headerMods);
            editOptions.ShowDialog();
        }
        #endregion

        /// <summary>
        /// Called from the worker thread; Invoke runs the body on the UI thread, which owns the
        /// grid. It builds one column per residue key, in dictionary order, and as many rows as the
        /// longest list, padding shorter columns with "". Example: {'S': [a, b, c], 'T': [d]} gives
        /// columns S and T and the rows (a, d), (b, ""), (c, "").
        /// </summary>
        private void fillDataGridWithMotives()
        {
            Action fillGrid = () =>
            {
                // Clears old rows before the column count changes; submitMotives is replaced too,
                // so Submit sends the latest run's motifs.
                dataGridViewMotives.RowCount = 0;
                submitMotives = this.list.getSubmitMotives();
                dataGridViewMotives.ColumnCount = this.submitMotives.Count;
                // Starts at -1 so any list length wins; with no keys the row loop runs zero times
                // and the grid stays empty.
                int countRows = -1;
                int countCols = this.submitMotives.Count;
                for (int i = 0; i < countCols; i++)
                {
                    dataGridViewMotives.Columns[i].Name = this.submitMotives.ElementAt(i).Key.ToString();
                    if (submitMotives.ElementAt(i).Value.Count > countRows)
                    {
                        countRows = submitMotives.ElementAt(i).Value.Count;
                    }
                }
                for (int i = 0; i < countRows; i++)
                {
                    List<string> motiveRow = new List<string>();
                    for (int j = 0; j < countCols; j++)
                    {
                        if (submitMotives.ElementAt(j).Value.Count <= i)
                        {
                            motiveRow.Add("");
                        }
                        else
                        {
                            motiveRow.Add(submitMotives.ElementAt(j).Value[i]);
                        }
                    }
                    dataGridViewMotives.Rows.Add(motiveRow.ToArray());
                }
            };
            dataGridViewMotives.Invoke(fillGrid);
        }

        /// <summary>
        /// Value strings go to Motif-X as the "bgdb" field. Choosing "uploaded" enables the
        /// advanced options and adds a background file to the request.
        /// </summary>
        private void fillBackgroundCombo()
        {
            List<MotiveComboFormat> list = new List<MotiveComboFormat>();
            list.Add(new MotiveComboFormat("IPI Human Proteome", "ipi.HUMAN.fasta"));
            list.Add(new MotiveComboFormat("IPI Mouse Proteome", "ipi.MOUSE.fasta"));
            list.Add(new MotiveComboFormat("IPI Rat Proteome", "ipi.RAT.fasta"));
            list.Add(new MotiveComboFormat("NCI ALL Yeasts Proteome", "yeast.nci.fasta"));
            list.Add(new MotiveComboFormat("SGD Yeast Proteome", "SGD_Yeast.fasta"));
            list.Add(new MotiveComboFormat("Sanger pombe Proteome", "Sanger_pombe.fasta"));
            list.Add(new MotiveComboFormat("Flybase+ Drosophila Proteome", "Drosophila.fasta"));
            list.Add(new MotiveComboFormat("IPI Arabidopsis Proteome", "ipi.ARATH.fasta"));
            list.Add(new MotiveComboFormat("SwissProt C.elegans Proteome", "SP_C_elegans.fasta"));
            list.Add(new MotiveComboFormat("Use foreground, unaligned", "unaligned"));
            list.Add(new MotiveComboFormat("Uploaded", "uploaded"));
            comboBackground.DataSource = list;
            comboBackground.DisplayMember = "showName";
            comboBackground.ValueMember = "valueName";
        }

        /// <summary>
        /// "none" is first and so selected by default; the value is sent as "bgextenddb" only when
        /// the background is uploaded.
        /// </summary>
        private void fillExtendCombo()
        {
            List<MotiveComboFormat> list = new List<MotiveComboFormat>();
            list.Add(new MotiveComboFormat("---", "none"));
            list.Add(new MotiveComboFormat("IPI Human Proteome", "ipi.HUMAN.fasta"));
            list.Add(new MotiveComboFormat("IPI Mouse Proteome", "ipi.MOUSE.fasta"));
            list.Add(new MotiveComboFormat("IPI Rat Proteome", "ipi.RAT.fasta"));
            list.Add(new MotiveComboFormat("NCI ALL Yeasts Proteome", "yeast.nci.fasta"));
            list.Add(new MotiveComboFormat("SGD Yeast Proteome", "SGD_Yeast.fasta"));
            list.Add(new MotiveComboFormat("Sanger pombe Proteome", "Sanger_pombe.fasta"));
            list.Add(new MotiveComboFormat("Flybase+ Drosophila Proteome", "Drosophila.fasta"));
            list.Add(new MotiveComboFormat("IPI Arabidopsis Proteome", "ipi.ARATH.fasta"));
            list.Add(new MotiveComboFormat("SwissProt C.elegans Proteome", "SP_C_elegans.fasta"));
            comboExtend.DataSource = list;
            comboExtend.DisplayMember = "showName";
            comboExtend.ValueMember = "valueName";
        }

        /// <summary>
        /// Sent as "bgtype" only when the background is uploaded.
        /// </summary>
        private void fillFormatCombo()
        {
            List<MotiveComboFormat> list = new List<MotiveComboFormat>();
            list.Add(new MotiveComboFormat("FASTA", "fasta"));
            list.Add(new MotiveComboFormat("Pre-Aligned", "prealigned"));
            list.Add(new MotiveComboFormat("Text", "text"));
            list.Add(new MotiveComboFormat("MS/MS", "ms"));
            comboFormat.DataSource = list;
            comboFormat.DisplayMember = "showName";
            comboFormat.ValueMember = "valueName";
        }

        #region Background Worker
        /// <summary>
        /// Runs on the worker thread. The first report, 10, shows "Parsing input file...".
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs args) {
            try
            {
                backgroundWorker.ReportProgress(10);
                // The controls belong to the UI thread, so their values are read there.
                string databaseText = "", filterText = "";
                bool chooseColumns = false;
                this.Invoke((Action)(() => { databaseText = tboxDatabase.Text; filterText = tbAccessionFilter.Text; chooseColumns = cboxColumnChooser.Checked; }));
                // PaMap keeps these paths in static fields, so each run sets them before
                // createList uses them.
                PaMap.paMapsPath = this.paMapsPath;
                PaMap.databasePath = databaseText;

                // "P1;P2" gives ["P1", "P2"]; an empty box gives a list with one empty entry.
                List<string> totalFilteredAccessions = filterText.Split(';').ToList();
                this.list.createList(inputfilePath, outputPath, outputExtension, headerAcc, headerSeq, headerPrs, headerMod, headerMods, chooseColumns, totalFilteredAccessions);
                // 100 has no case in ProgressChanged, so the bar is full while the label shows "
                // ".
                backgroundWorker.ReportProgress(100);
                // Set before the motif step, so an exception there is caught below and flips the
                // flag back to false.
                resultListCreated = true;
                if (collectMotives) {
                    fillDataGridWithMotives();
                }
            }
            catch (FormatException exception)
            {
                this.resultListCreated = false;
                #region exceptions
                // The exception message acts as a code: "HeadersInvalid" means bad headers;
                // "PSMActivated" and "Layers" are shown as an interruption, and anything else as
                // an unknown format error.
                if (exception.Message.Equals("HeadersInvalid"))
                {
                    MessageBox.Show(Properties.Resources.The_input_file_seems_to_have_missing_or_invalid_headers_,
                                    Properties.Resources.Error,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                }
                else if(exception.Message.Equals("PSMActivated") || exception.Message.Equals("Layers"))
                {
                    MessageBox.Show(Properties.Resources.The_process_has_been_interrupted_,
                                    Properties.Resources.Confirmation,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                }
                else 
                {
                    MessageBox.Show("Unknown Format Exception:\n" + exception.Message,
                                    Properties.Resources.Error,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
                #endregion
            }
            catch (FileNotFoundException)
            {
                this.resultListCreated = false;
                MessageBox.Show("File could not be found.",
                                Properties.Resources.Error,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
            }
            catch (DirectoryNotFoundException)
            {
                this.resultListCreated = false;
                MessageBox.Show("Directory for output could not be found.",
                                Properties.Resources.Error,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
            }
            catch (COMException e)
            {
                this.resultListCreated = false;
                MessageBox.Show("File not saved." + e.Message + e.StackTrace,
                                "Operation interrupted",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
            }
            catch (OperationCanceledException)
            {
                this.resultListCreated = false;
                MessageBox.Show("The operation has been interrupted.",
                                "Operation interrupted",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
            }
            catch (LanguageSettingException)
            {
                this.resultListCreated = false;
                MessageBox.Show("The language settings of the input file are not valid.",
                                Properties.Resources.Operation_failed,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
            catch (IOException)
            {
                this.resultListCreated = false;
                MessageBox.Show("File could not be processed. Please check if file is opened.",
                                Properties.Resources.Operation_failed,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
            catch (Exception e) {
                this.resultListCreated = false;
                ReportCrash(e);
            } 
            finally
            {
                
            }
        }

        /// <summary>
        /// Runs on the UI thread. Each fixed percentage selects a status text, and any other value
        /// shows " ". A value outside the bar's range throws.
        /// </summary>
        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;
            switch (e.ProgressPercentage)
            {
                case 10: labelProgress.Text = "Parsing input file..."; break;
                case 30: labelProgress.Text = "Parsing database..."; break;
                case 40: labelProgress.Text = "Calculating Peptides..."; break;
                case 50: labelProgress.Text = "Writing Peptides..."; break;
                case 55: labelProgress.Text = "Colouring Peptides..."; break;
                case 60: labelProgress.Text = "Calculating Motives..."; break;
                case 70: labelProgress.Text = "Writing Motives..."; break;
                case 80: labelProgress.Text = "Writing statistics..."; break;
                case 95: labelProgress.Text = "Saving the file..."; break;
                default: labelProgress.Text = " ";break;
            }
        }

        /// <summary>
        /// Runs on the UI thread after DoWork returns, successful or not. It clears the progress
        /// display, offers to open the result (Yes is the default), lists the path once and unlocks
        /// the panel.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            progressBar.Value = 0;
            labelProgress.Text = "";

            if (resultListCreated)
            {
                DialogResult result = MessageBox.Show("The result file has been created. Do you wish to open it?",
                                                        "Status Information",
                                                         MessageBoxButtons.YesNo,
                                                        MessageBoxIcon.Information,
                                                       MessageBoxDefaultButton.Button1);

                if (result == DialogResult.Yes)
                {
                    Process p = new Process();
                    ProcessStartInfo psi = Helper.desktopOpener(outputPath);
                    p.StartInfo = psi;
                    p.Start();
                }
                // The same output path can come back on later runs, so Contains keeps it from
                // appearing twice.
                if (!(lboxFiles.Items.Contains(outputPath)))
                {
                    lboxFiles.Items.Add(outputPath);
                }
            }

            enablePanel();
            backgroundWorker.CancelAsync();
        }

        /// <summary>
        /// CancelAsync only sets CancellationPending; the run ends where code on the worker checks
        /// it. The panel is unlocked at once, and btnRun_Click refuses a new run while IsBusy is
        /// still true.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            backgroundWorker.CancelAsync();
            progressBar.Value = 0;
            labelProgress.Text = "";
            enablePanel();
        }
        #endregion
        #region Troubleshoot
        /// <summary>
        /// After a Yes, kills every process named "excel". The try covers the whole loop, so the
        /// first failure stops the rest and shows one message.
        /// </summary>
        private void troubleshootToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Attention: Please save and close all open Excel applications. Otherwise the troubleshooting can lead to data loss. Do you want to proceed?",
                "Warning",
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Warning).Equals(DialogResult.Yes))
            {
                try
                {
                    Process[] processName = Process.GetProcessesByName("excel");
                    foreach (Process proc in processName)
                    {
                        proc.Kill();
                    }
                }
                catch
                {
                    MessageBox.Show("Process(es) could not be ended.",
                                    Properties.Resources.Error,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
            }
        }
        #endregion

        #region Drag and Drop Events

        /// <summary>
        /// Shared DragEnter logic for the path boxes, the run tab and both group boxes. The drop is
        /// allowed only if at least one dropped file has a database or input extension; otherwise
        /// Effect stays None and the drop is refused.
        /// </summary>
        private void dragEnter(object sender, DragEventArgs e)
        {
            string[] filenames = (string[])e.Data.GetData(DataFormats.FileDrop);
            bool databaseFound = false;
            bool inputFileFound = false;

            foreach (var filename in filenames)
            {
                if (this.validDatabase(filename))
                {
                    databaseFound = true;
                }
                else if (this.validInputFile(filename))
                {
                    inputFileFound = true;
                }
            }

            if (e.Data.GetDataPresent(DataFormats.FileDrop, false) && (databaseFound || inputFileFound))
            {
                e.Effect = DragDropEffects.All;
            }
        }

        /// <summary>
        /// Routes each dropped file by extension: dropping "db.fasta" and "run.csv" together fills
        /// both boxes. A later file of the same kind overwrites an earlier one, and drops on the
        /// output group box fill these input boxes too.
        /// </summary>
        private void dragDrop(object sender, DragEventArgs e)
        {
            string[] filenames = (string[])e.Data.GetData(DataFormats.FileDrop);
            foreach (var filename in filenames)
            {
                if (this.validDatabase(filename))
                {
                    tboxDatabase.Text = filename;
                }
                else if (this.validInputFile(filename))
                {
                    tboxInputfile.Text = filename;
                }
            }
        }

        private void tboxDatabase_DragEnter(object sender, DragEventArgs e)
        {
            this.dragEnter(sender, e);
        }

        private void tboxDatabase_DragDrop(object sender, DragEventArgs e)
        {
            this.dragDrop(sender, e);
        }

        private void tboxInputfile_DragEnter(object sender, DragEventArgs e)
        {
            this.dragEnter(sender, e);
        }

        private void tboxInputfile_DragDrop(object sender, DragEventArgs e)
        {
            this.dragDrop(sender, e);
        }

        private void tabRunSettings_DragEnter(object sender, DragEventArgs e)
        {
            this.dragEnter(sender, e);
        }

        private void tabRunSettings_DragDrop(object sender, DragEventArgs e)
        {
            this.dragDrop(sender, e);
        }

        private void groupBoxInput_DragEnter(object sender, DragEventArgs e)
        {
            this.dragEnter(sender, e);
        }

        private void groupBoxInput_DragDrop(object sender, DragEventArgs e)
        {
            this.dragDrop(sender, e);
        }

        private void groupBoxOutput_DragEnter(object sender, DragEventArgs e)
        {
            this.dragEnter(sender, e);
        }

        private void groupBoxOutput_DragDrop(object sender, DragEventArgs e)
        {
            this.dragDrop(sender, e);
        }
        #endregion

        #region Submit to Motif-X
        /// <summary>
        /// Runs synchronously on the UI thread, once per residue key. Each pass overwrites
        /// CurrentMotives.txt with that key's motifs, then posts them as a pre-aligned foreground
        /// with the basic options. Width is MotiveLength*2+1: 7 gives 15, the centre residue plus 7
        /// on each side.
        /// </summary>
        private void btnSubmit_Click(object sender, EventArgs e)
        {
            string path = tempPath + @"\CurrentMotives.txt";
            foreach (var motives in this.submitMotives)
            {
                string key = motives.Key.ToString();
                List<string> value = motives.Value;

                using (StreamWriter outputFile = new StreamWriter(path))
                {
                    foreach (string temp in value)
                    {
                        outputFile.WriteLine(temp);
                    }
                }

                NameValueCollection nvc = new NameValueCollection();
                nvc.Add("fgtype", "prealigned");
                nvc.Add("fgcentralres", key);
                nvc.Add("occurrences", numericOccurrences.Value.ToString());
                nvc.Add("significance", tboxSignificance.Text);
                nvc.Add("bgdb", comboBackground.SelectedValue.ToString());
                nvc.Add("width", ((Properties.Settings.Default.MotiveLength * 2) + 1).ToString());

                List<Tuple<string, string, string>> list = new List<Tuple<string, string, string>>();
                list.Add(new Tuple<string, string, string>(path, "fgfile", "text/plain"));

                // Only an uploaded background adds the background file and the extra fields; its
                // central residue is the same key as the foreground's.
                if (comboBackground.SelectedValue.Equals("uploaded"))
                {
                    list.Add(new Tuple<string, string, string>(tboxBackground.Text, "bgfile", "text/plain"));
                    nvc.Add("bgtype", comboFormat.SelectedValue.ToString());
                    nvc.Add("bgextenddb", comboExtend.SelectedValue.ToString());
                    nvc.Add("bgcentralres", key);
                }
                HttpUploadData(Properties.Settings.Default.MotifXUrl + "/cgi-bin/multimotif-x.pl", list, nvc);
            }
            // File.Delete does not throw for a missing file, so a click with no motifs, which
            // never creates it, passes.
            System.IO.File.Delete(path);
        }

        /// <summary>
        /// Writes a multipart/form-data body by hand: each text field is preceded by the boundary,
        /// one more boundary comes before the first file, files are separated by boundaries, and a
        /// closing "--boundary--" ends the body. Example with two fields and one file: B f1 B f2 B
        /// file end.
        /// </summary>
        public void HttpUploadData(string url, List<Tuple<string, string, string>> files, NameValueCollection nvc)
        {
            // The boundary ends in the hex tick count, so each request gets a different one.
            string boundary = "---------------------------" + DateTime.Now.Ticks.ToString("x");
            // Each delimiter starts with CRLF, which ends the previous part's content; before the
            // first part it falls into the preamble that multipart parsers ignore.
            byte[] boundarybytes = Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.ProtocolVersion = HttpVersion.Version10;
            request.Method = "POST";
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            request.KeepAlive = true;
            // Sends the current Windows user's credentials if the server asks for authentication.
            request.Credentials = System.Net.CredentialCache.DefaultCredentials;

            // Errors opening the request stream occur before the try below and propagate to
            // btnSubmit_Click's caller.
            using (Stream requestStream = request.GetRequestStream())
            {
                string formdataTemplate = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}";
                    foreach (string key in nvc.Keys)
                    {
                        requestStream.Write(boundarybytes, 0, boundarybytes.Length);
                        string formitem = string.Format(formdataTemplate, key, nvc[key]);
                        byte[] formitembytes = System.Text.Encoding.UTF8.GetBytes(formitem);
                        requestStream.Write(formitembytes, 0, formitembytes.Length);
                    }
                requestStream.Write(boundarybytes, 0, boundarybytes.Length);

                string headerTemplate = "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: {2}\r\n\r\n";
                for(int i = 0; i < files.Count; i++) {
                    Tuple<string, string, string> file = files[i];
                    string filePath = file.Item1;
                    string key = file.Item2;
                    string contentType = file.Item3;
                    // The filename sent is the full local path, taken from Item1 of the tuple.
                    string header = string.Format(headerTemplate, key, filePath, contentType);
                    byte[] headerbytes = System.Text.Encoding.UTF8.GetBytes(header);
                    requestStream.Write(headerbytes, 0, headerbytes.Length);

                    using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                    {
                        byte[] buffer = new byte[4096];
                        int bytesRead = 0;
                        while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                        {
                            requestStream.Write(buffer, 0, bytesRead);
                        }
                    }
                    if (i < files.Count - 1)
                    {
                        requestStream.Write(boundarybytes, 0, boundarybytes.Length);
                    }
                }

                byte[] trailer = System.Text.Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");
                requestStream.Write(trailer, 0, trailer.Length);
            }

            // Declared outside the try so the catch can close a response that was opened before a
            // later step failed.
            WebResponse response = null;
            string tempOutput = tempPath + @"\MotifX.html";

            try
            {
                using (response = request.GetResponse())
                using (Stream s = response.GetResponseStream())
                using (StreamReader sr = new StreamReader(s))
                {
                    // The reply HTML is saved to the temp folder, then scanned line by line.
                    File.WriteAllText(tempOutput, sr.ReadToEnd());
                }
                string link = "";
                using (StreamReader sr = new StreamReader(tempOutput))
                {
                    string line = "";
                    while ((line = sr.ReadLine()) != null)
                    {
                        // Only lines that begin exactly with "<A HREF" and are longer than 7
                        // characters count; the last such line wins. Example: <A
                        // HREF="/out/1.html"> gives /out/1.html, which is appended to the Motif-X
                        // base URL. With no match, the base URL itself is opened.
                        if (line.Length > 7 && line.Substring(0, 7).Equals("<A HREF"))
                        {
                            link = Regex.Match(line, @"\"".+\""").ToString();
                            link = Regex.Replace(link, "\"", "");
                            link = Regex.Replace(link, "TARGET=_blank", "");
                        }
                    }
                }
                Process.Start(Helper.desktopOpener(Properties.Settings.Default.MotifXUrl + link));
            }
            catch (Exception exception)
            {
                if (response != null)
                {
                    response.Close();
                    response = null;
                }
                MessageBox.Show("The Motif-X result could not be shown:\n" + exception.Message,
                                Properties.Resources.Error,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
            finally
            {
                request = null;
                // Runs on success and failure alike; deleting a missing file does not throw.
                File.Delete(tempOutput);
            }
        }

        /// <summary>
        /// Advanced options and the background browse button are usable only while "uploaded" is
        /// the selected background.
        /// </summary>
        private void comboBackground_SelectedValueChanged(object sender, EventArgs e)
        {
            if (comboBackground.SelectedValue.Equals("uploaded"))
            {
                gboxAdvanced.Enabled = true;
                btnBrowseBackground.Enabled = true;
            }
            else
            {
                gboxAdvanced.Enabled = false;
                btnBrowseBackground.Enabled = false;
            }
        }
        #endregion

        /// <summary>
        /// Same start-folder logic as the other browse buttons; an "All Files" filter lets any file
        /// be chosen as background.
        /// </summary>
        private void btnBrowseBackground_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (Properties.Settings.Default.UseDefaultBrowseFolder)
            {
                openFileDialog.InitialDirectory = Properties.Settings.Default.BrowseFolder;
            }
            else
            {
                openFileDialog.InitialDirectory = lastDirectory;
            }
            openFileDialog.Filter = "Text and FASTA files (*.txt, *.fasta, .*fa)|*.txt; *.fasta; *.fa|All Files|*.*";
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                tboxBackground.Text = openFileDialog.FileName;
            
                if (!Properties.Settings.Default.UseDefaultBrowseFolder)
                {
                    lastDirectory = Path.GetDirectoryName(openFileDialog.FileName);
                }
            }
        }

        /// <summary>
        /// Background files may be FASTA or plain text, compared lower-cased.
        /// </summary>
        private bool validBackground(string filename)
        {
            string extension = this.parseFileExtension(filename);
            return (extension.Equals(".fasta") || extension.Equals(".fa") || extension.Equals(".txt"));
        }

        /// <summary>
        /// Allows the drop if any dropped file qualifies as a background.
        /// </summary>
        private void dragEnterBackground(object sender, DragEventArgs e)
        {
            string[] filenames = (string[])e.Data.GetData(DataFormats.FileDrop);
            bool valid = false;

            foreach (var filename in filenames)
            {
                if (this.validBackground(filename))
                {
                    valid = true;
                }
            }

            if (e.Data.GetDataPresent(DataFormats.FileDrop, false) && valid)
            {
                e.Effect = DragDropEffects.All;
            }
        }

        /// <summary>
        /// Each qualifying file overwrites the box, so the last one wins.
        /// </summary>
        private void dragDropBackground(object sender, DragEventArgs e)
        {
            string[] filenames = (string[])e.Data.GetData(DataFormats.FileDrop);
            foreach (var filename in filenames)
            {
                if (this.validBackground(filename))
                {
                    tboxBackground.Text = filename;
                }
            }
        }

        /// <summary>
        /// Drops on the motif tab fill only the background box, even while the advanced options are
        /// disabled.
        /// </summary>
        private void tabMotives_DragEnter(object sender, DragEventArgs e)
        {
            this.dragEnterBackground(sender, e);
        }

        private void tabMotives_DragDrop(object sender, DragEventArgs e)
        {
            this.dragDropBackground(sender, e);
        }

        /// <summary>
        /// The setting follows the box.
        /// </summary>
        private void cboxMotives_CheckedChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.CreateMotives = cboxMotives.Checked;
        }
    }
}
