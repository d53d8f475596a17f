namespace ProteinPhosphoList.UI
{
    partial class Program
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Program));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.btnRun = new System.Windows.Forms.Button();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetInputToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.browsePositionAccessionMapsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.troubleshootToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabPanel = new System.Windows.Forms.TabControl();
            this.tabRunSettings = new System.Windows.Forms.TabPage();
            this.btnCancel = new System.Windows.Forms.Button();
            this.labelProgress = new System.Windows.Forms.Label();
            this.groupBoxOutput = new System.Windows.Forms.GroupBox();
            this.cboxColumnChooser = new System.Windows.Forms.CheckBox();
            this.cboxMotives = new System.Windows.Forms.CheckBox();
            this.labelCsv = new System.Windows.Forms.Label();
            this.tboxOutputName = new System.Windows.Forms.TextBox();
            this.btnBrowseOutput = new System.Windows.Forms.Button();
            this.tboxOutput = new System.Windows.Forms.TextBox();
            this.groupBoxInput = new System.Windows.Forms.GroupBox();
            this.btnBrowseInputfile = new System.Windows.Forms.Button();
            this.tboxInputfile = new System.Windows.Forms.TextBox();
            this.tboxDatabase = new System.Windows.Forms.TextBox();
            this.btnBrowseDatabase = new System.Windows.Forms.Button();
            this.tabFilters = new System.Windows.Forms.TabPage();
            this.tabResultLists = new System.Windows.Forms.TabPage();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnOpen = new System.Windows.Forms.Button();
            this.lboxFiles = new System.Windows.Forms.ListBox();
            this.tabMotives = new System.Windows.Forms.TabPage();
            this.btnBrowseBackground = new System.Windows.Forms.Button();
            this.gboxAdvanced = new System.Windows.Forms.GroupBox();
            this.comboExtend = new System.Windows.Forms.ComboBox();
            this.comboFormat = new System.Windows.Forms.ComboBox();
            this.labelExtend = new System.Windows.Forms.Label();
            this.labelBgFormat = new System.Windows.Forms.Label();
            this.labelUpload = new System.Windows.Forms.Label();
            this.tboxBackground = new System.Windows.Forms.TextBox();
            this.gboxBasic = new System.Windows.Forms.GroupBox();
            this.labelBackground = new System.Windows.Forms.Label();
            this.comboBackground = new System.Windows.Forms.ComboBox();
            this.labelSignificance = new System.Windows.Forms.Label();
            this.tboxSignificance = new System.Windows.Forms.TextBox();
            this.labelOccurrences = new System.Windows.Forms.Label();
            this.numericOccurrences = new System.Windows.Forms.NumericUpDown();
            this.btnSubmit = new System.Windows.Forms.Button();
            this.dataGridViewMotives = new System.Windows.Forms.DataGridView();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.flowLayoutPanelFilters = new System.Windows.Forms.FlowLayoutPanel();
            this.groupBoxPreFilters = new System.Windows.Forms.GroupBox();
            this.labelAccessionFilter = new System.Windows.Forms.Label();
            this.tbAccessionFilter = new System.Windows.Forms.TextBox();
            this.menuStrip.SuspendLayout();
            this.tabPanel.SuspendLayout();
            this.tabRunSettings.SuspendLayout();
            this.groupBoxOutput.SuspendLayout();
            this.groupBoxInput.SuspendLayout();
            this.tabFilters.SuspendLayout();
            this.tabResultLists.SuspendLayout();
            this.tabMotives.SuspendLayout();
            this.gboxAdvanced.SuspendLayout();
            this.gboxBasic.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericOccurrences)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMotives)).BeginInit();
            this.flowLayoutPanelFilters.SuspendLayout();
            this.groupBoxPreFilters.SuspendLayout();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.progressBar.Location = new System.Drawing.Point(21, 330);
            this.progressBar.MarqueeAnimationSpeed = 200;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(503, 26);
            this.progressBar.Step = 25;
            this.progressBar.TabIndex = 1;
            // 
            // btnRun
            // 
            this.btnRun.Image = ((System.Drawing.Image)(resources.GetObject("btnRun.Image")));
            this.btnRun.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRun.Location = new System.Drawing.Point(545, 314);
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new System.Drawing.Size(75, 26);
            this.btnRun.TabIndex = 3;
            this.btnRun.Text = global::ProteinPhosphoList.Properties.Resources.Run;
            this.btnRun.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnRun.UseVisualStyleBackColor = true;
            this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(647, 24);
            this.menuStrip.TabIndex = 10;
            this.menuStrip.Text = "menuStrip";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resetInputToolStripMenuItem,
            this.fileToolStripSeparator,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = global::ProteinPhosphoList.Properties.Resources.File;
            // 
            // resetInputToolStripMenuItem
            // 
            this.resetInputToolStripMenuItem.Name = "resetInputToolStripMenuItem";
            this.resetInputToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.resetInputToolStripMenuItem.Text = global::ProteinPhosphoList.Properties.Resources.Reset_Input;
            this.resetInputToolStripMenuItem.Click += new System.EventHandler(this.resetInputToolStripMenuItem_Click);
            // 
            // fileToolStripSeparator
            // 
            this.fileToolStripSeparator.Name = "fileToolStripSeparator";
            this.fileToolStripSeparator.Size = new System.Drawing.Size(131, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("exitToolStripMenuItem.Image")));
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F4;
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.exitToolStripMenuItem.Text = global::ProteinPhosphoList.Properties.Resources.Exit;
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.browsePositionAccessionMapsToolStripMenuItem,
            this.toolsToolStripSeparator,
            this.optionsToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.toolsToolStripMenuItem.Text = global::ProteinPhosphoList.Properties.Resources.Tools;
            // 
            // browsePositionAccessionMapsToolStripMenuItem
            // 
            this.browsePositionAccessionMapsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("browsePositionAccessionMapsToolStripMenuItem.Image")));
            this.browsePositionAccessionMapsToolStripMenuItem.Name = "browsePositionAccessionMapsToolStripMenuItem";
            this.browsePositionAccessionMapsToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.P;
            this.browsePositionAccessionMapsToolStripMenuItem.Size = new System.Drawing.Size(285, 22);
            this.browsePositionAccessionMapsToolStripMenuItem.Text = "Browse Position-Accession Maps";
            this.browsePositionAccessionMapsToolStripMenuItem.Click += new System.EventHandler(this.browsePositionAccessionMapsToolStripMenuItem_Click);
            // 
            // toolsToolStripSeparator
            // 
            this.toolsToolStripSeparator.Name = "toolsToolStripSeparator";
            this.toolsToolStripSeparator.Size = new System.Drawing.Size(282, 6);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(285, 22);
            this.optionsToolStripMenuItem.Text = global::ProteinPhosphoList.Properties.Resources.Options___;
            this.optionsToolStripMenuItem.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewHelpToolStripMenuItem,
            this.troubleshootToolStripMenuItem,
            this.helpToolStripSeparator,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = global::ProteinPhosphoList.Properties.Resources.Help;
            // 
            // viewHelpToolStripMenuItem
            // 
            this.viewHelpToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("viewHelpToolStripMenuItem.Image")));
            this.viewHelpToolStripMenuItem.Name = "viewHelpToolStripMenuItem";
            this.viewHelpToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F1;
            this.viewHelpToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.viewHelpToolStripMenuItem.Text = global::ProteinPhosphoList.Properties.Resources.View_Help;
            this.viewHelpToolStripMenuItem.Click += new System.EventHandler(this.viewHelpToolStripMenuItem_Click);
            // 
            // troubleshootToolStripMenuItem
            // 
            this.troubleshootToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("troubleshootToolStripMenuItem.Image")));
            this.troubleshootToolStripMenuItem.Name = "troubleshootToolStripMenuItem";
            this.troubleshootToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.troubleshootToolStripMenuItem.Text = global::ProteinPhosphoList.Properties.Resources.Troubleshoot;
            this.troubleshootToolStripMenuItem.Click += new System.EventHandler(this.troubleshootToolStripMenuItem_Click);
            // 
            // helpToolStripSeparator
            // 
            this.helpToolStripSeparator.Name = "helpToolStripSeparator";
            this.helpToolStripSeparator.Size = new System.Drawing.Size(170, 6);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("aboutToolStripMenuItem.Image")));
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.aboutToolStripMenuItem.Text = global::ProteinPhosphoList.Properties.Resources.About;
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // tabPanel
            // 
            this.tabPanel.Controls.Add(this.tabRunSettings);
            this.tabPanel.Controls.Add(this.tabFilters);
            this.tabPanel.Controls.Add(this.tabResultLists);
            this.tabPanel.Controls.Add(this.tabMotives);
            this.tabPanel.Location = new System.Drawing.Point(0, 24);
            this.tabPanel.Name = "tabPanel";
            this.tabPanel.SelectedIndex = 0;
            this.tabPanel.Size = new System.Drawing.Size(653, 417);
            this.tabPanel.TabIndex = 13;
            // 
            // tabRunSettings
            // 
            this.tabRunSettings.AllowDrop = true;
            this.tabRunSettings.BackColor = System.Drawing.Color.GhostWhite;
            this.tabRunSettings.Controls.Add(this.btnCancel);
            this.tabRunSettings.Controls.Add(this.labelProgress);
            this.tabRunSettings.Controls.Add(this.btnRun);
            this.tabRunSettings.Controls.Add(this.groupBoxOutput);
            this.tabRunSettings.Controls.Add(this.progressBar);
            this.tabRunSettings.Controls.Add(this.groupBoxInput);
            this.tabRunSettings.Location = new System.Drawing.Point(4, 22);
            this.tabRunSettings.Name = "tabRunSettings";
            this.tabRunSettings.Padding = new System.Windows.Forms.Padding(3);
            this.tabRunSettings.Size = new System.Drawing.Size(645, 391);
            this.tabRunSettings.TabIndex = 0;
            this.tabRunSettings.Text = global::ProteinPhosphoList.Properties.Resources.Run_Settings;
            this.tabRunSettings.Click += new System.EventHandler(this.tabRun_Click);
            this.tabRunSettings.DragDrop += new System.Windows.Forms.DragEventHandler(this.tabRunSettings_DragDrop);
            this.tabRunSettings.DragEnter += new System.Windows.Forms.DragEventHandler(this.tabRunSettings_DragEnter);
            // 
            // btnCancel
            // 
            this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancel.Location = new System.Drawing.Point(545, 351);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 26);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = global::ProteinPhosphoList.Properties.Resources.Cancel;
            this.btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // labelProgress
            // 
            this.labelProgress.AutoSize = true;
            this.labelProgress.Location = new System.Drawing.Point(18, 311);
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.Size = new System.Drawing.Size(0, 13);
            this.labelProgress.TabIndex = 12;
            // 
            // groupBoxOutput
            // 
            this.groupBoxOutput.Controls.Add(this.cboxColumnChooser);
            this.groupBoxOutput.Controls.Add(this.cboxMotives);
            this.groupBoxOutput.Controls.Add(this.labelCsv);
            this.groupBoxOutput.Controls.Add(this.tboxOutputName);
            this.groupBoxOutput.Controls.Add(this.btnBrowseOutput);
            this.groupBoxOutput.Controls.Add(this.tboxOutput);
            this.groupBoxOutput.Location = new System.Drawing.Point(11, 134);
            this.groupBoxOutput.Name = "groupBoxOutput";
            this.groupBoxOutput.Size = new System.Drawing.Size(615, 169);
            this.groupBoxOutput.TabIndex = 10;
            this.groupBoxOutput.TabStop = false;
            this.groupBoxOutput.Text = "Output";
            this.groupBoxOutput.Click += new System.EventHandler(this.groupBoxOutput_Click);
            this.groupBoxOutput.DragDrop += new System.Windows.Forms.DragEventHandler(this.groupBoxOutput_DragDrop);
            this.groupBoxOutput.DragEnter += new System.Windows.Forms.DragEventHandler(this.groupBoxOutput_DragEnter);
            // 
            // cboxColumnChooser
            // 
            this.cboxColumnChooser.AutoSize = true;
            this.cboxColumnChooser.Location = new System.Drawing.Point(10, 124);
            this.cboxColumnChooser.Name = "cboxColumnChooser";
            this.cboxColumnChooser.Size = new System.Drawing.Size(155, 17);
            this.cboxColumnChooser.TabIndex = 18;
            this.cboxColumnChooser.Text = global::ProteinPhosphoList.Properties.Resources.Choose_Columns_for_Output;
            this.cboxColumnChooser.UseVisualStyleBackColor = true;
            // 
            // cboxMotives
            // 
            this.cboxMotives.AutoSize = true;
            this.cboxMotives.Location = new System.Drawing.Point(351, 124);
            this.cboxMotives.Name = "cboxMotives";
            this.cboxMotives.Size = new System.Drawing.Size(257, 17);
            this.cboxMotives.TabIndex = 17;
            this.cboxMotives.Text = global::ProteinPhosphoList.Properties.Resources.Collect_motives_to_submit_and_sites_for_NetworKIN;
            this.cboxMotives.UseVisualStyleBackColor = true;
            this.cboxMotives.CheckedChanged += new System.EventHandler(this.cboxMotives_CheckedChanged);
            // 
            // labelCsv
            // 
            this.labelCsv.AutoSize = true;
            this.labelCsv.Location = new System.Drawing.Point(519, 74);
            this.labelCsv.Name = "labelCsv";
            this.labelCsv.Size = new System.Drawing.Size(77, 13);
            this.labelCsv.TabIndex = 10;
            this.labelCsv.Text = ".txt | .csv | .xlsx";
            // 
            // tboxOutputName
            // 
            this.tboxOutputName.Location = new System.Drawing.Point(10, 71);
            this.tboxOutputName.Name = "tboxOutputName";
            this.tboxOutputName.Size = new System.Drawing.Size(503, 20);
            this.tboxOutputName.TabIndex = 9;
            this.tboxOutputName.TabStop = false;
            this.tboxOutputName.Text = "Please choose a name for the output file (optional).";
            this.tboxOutputName.Click += new System.EventHandler(this.tboxOutputName_Click);
            // 
            // btnBrowseOutput
            // 
            this.btnBrowseOutput.Location = new System.Drawing.Point(534, 31);
            this.btnBrowseOutput.Name = "btnBrowseOutput";
            this.btnBrowseOutput.Size = new System.Drawing.Size(75, 20);
            this.btnBrowseOutput.TabIndex = 8;
            this.btnBrowseOutput.Text = global::ProteinPhosphoList.Properties.Resources.Browse___;
            this.btnBrowseOutput.UseVisualStyleBackColor = true;
            this.btnBrowseOutput.Click += new System.EventHandler(this.btnBrowseOutput_Click);
            // 
            // tboxOutput
            // 
            this.tboxOutput.Location = new System.Drawing.Point(10, 31);
            this.tboxOutput.Name = "tboxOutput";
            this.tboxOutput.Size = new System.Drawing.Size(503, 20);
            this.tboxOutput.TabIndex = 7;
            this.tboxOutput.TabStop = false;
            this.tboxOutput.Text = "Please choose the directory for the output file (optional).";
            this.tboxOutput.Click += new System.EventHandler(this.tboxOutput_Click);
            // 
            // groupBoxInput
            // 
            this.groupBoxInput.Controls.Add(this.btnBrowseInputfile);
            this.groupBoxInput.Controls.Add(this.tboxInputfile);
            this.groupBoxInput.Controls.Add(this.tboxDatabase);
            this.groupBoxInput.Controls.Add(this.btnBrowseDatabase);
            this.groupBoxInput.Location = new System.Drawing.Point(11, 9);
            this.groupBoxInput.Name = "groupBoxInput";
            this.groupBoxInput.Size = new System.Drawing.Size(615, 110);
            this.groupBoxInput.TabIndex = 7;
            this.groupBoxInput.TabStop = false;
            this.groupBoxInput.Text = "Input";
            this.groupBoxInput.Click += new System.EventHandler(this.groupBoxInput_Click);
            this.groupBoxInput.DragDrop += new System.Windows.Forms.DragEventHandler(this.groupBoxInput_DragDrop);
            this.groupBoxInput.DragEnter += new System.Windows.Forms.DragEventHandler(this.groupBoxInput_DragEnter);
            // 
            // btnBrowseInputfile
            // 
            this.btnBrowseInputfile.Location = new System.Drawing.Point(534, 66);
            this.btnBrowseInputfile.Name = "btnBrowseInputfile";
            this.btnBrowseInputfile.Size = new System.Drawing.Size(75, 20);
            this.btnBrowseInputfile.TabIndex = 5;
            this.btnBrowseInputfile.Text = global::ProteinPhosphoList.Properties.Resources.Browse___;
            this.btnBrowseInputfile.UseVisualStyleBackColor = true;
            this.btnBrowseInputfile.Click += new System.EventHandler(this.btnBrowseInputfile_Click);
            // 
            // tboxInputfile
            // 
            this.tboxInputfile.AllowDrop = true;
            this.tboxInputfile.Location = new System.Drawing.Point(10, 66);
            this.tboxInputfile.Name = "tboxInputfile";
            this.tboxInputfile.Size = new System.Drawing.Size(503, 20);
            this.tboxInputfile.TabIndex = 4;
            this.tboxInputfile.TabStop = false;
            this.tboxInputfile.Text = "Please choose the input file.";
            this.tboxInputfile.Click += new System.EventHandler(this.tboxInputfile_Click);
            this.tboxInputfile.DragDrop += new System.Windows.Forms.DragEventHandler(this.tboxInputfile_DragDrop);
            this.tboxInputfile.DragEnter += new System.Windows.Forms.DragEventHandler(this.tboxInputfile_DragEnter);
            // 
            // tboxDatabase
            // 
            this.tboxDatabase.AllowDrop = true;
            this.tboxDatabase.Location = new System.Drawing.Point(10, 26);
            this.tboxDatabase.Name = "tboxDatabase";
            this.tboxDatabase.Size = new System.Drawing.Size(503, 20);
            this.tboxDatabase.TabIndex = 2;
            this.tboxDatabase.TabStop = false;
            this.tboxDatabase.Text = "Please choose the database.";
            this.tboxDatabase.Click += new System.EventHandler(this.tboxDatabase_Click);
            this.tboxDatabase.DragDrop += new System.Windows.Forms.DragEventHandler(this.tboxDatabase_DragDrop);
            this.tboxDatabase.DragEnter += new System.Windows.Forms.DragEventHandler(this.tboxDatabase_DragEnter);
            // 
            // btnBrowseDatabase
            // 
            this.btnBrowseDatabase.Location = new System.Drawing.Point(534, 26);
            this.btnBrowseDatabase.Name = "btnBrowseDatabase";
            this.btnBrowseDatabase.Size = new System.Drawing.Size(75, 20);
            this.btnBrowseDatabase.TabIndex = 0;
            this.btnBrowseDatabase.Text = global::ProteinPhosphoList.Properties.Resources.Browse___;
            this.btnBrowseDatabase.UseVisualStyleBackColor = true;
            this.btnBrowseDatabase.Click += new System.EventHandler(this.btnBrowseDatabase_Click);
            // 
            // tabFilters
            // 
            this.tabFilters.BackColor = System.Drawing.Color.GhostWhite;
            this.tabFilters.Controls.Add(this.flowLayoutPanelFilters);
            this.tabFilters.Location = new System.Drawing.Point(4, 22);
            this.tabFilters.Name = "tabFilters";
            this.tabFilters.Padding = new System.Windows.Forms.Padding(3);
            this.tabFilters.Size = new System.Drawing.Size(645, 391);
            this.tabFilters.TabIndex = 3;
            this.tabFilters.Text = "Filters";
            this.tabFilters.UseVisualStyleBackColor = true;
            // 
            // tabResultLists
            // 
            this.tabResultLists.BackColor = System.Drawing.Color.GhostWhite;
            this.tabResultLists.Controls.Add(this.btnDelete);
            this.tabResultLists.Controls.Add(this.btnOpen);
            this.tabResultLists.Controls.Add(this.lboxFiles);
            this.tabResultLists.Location = new System.Drawing.Point(4, 22);
            this.tabResultLists.Name = "tabResultLists";
            this.tabResultLists.Padding = new System.Windows.Forms.Padding(3);
            this.tabResultLists.Size = new System.Drawing.Size(645, 391);
            this.tabResultLists.TabIndex = 1;
            this.tabResultLists.Text = global::ProteinPhosphoList.Properties.Resources.Result_Lists;
            // 
            // btnDelete
            // 
            this.btnDelete.Enabled = false;
            this.btnDelete.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.Image")));
            this.btnDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDelete.Location = new System.Drawing.Point(568, 358);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(71, 24);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.Text = global::ProteinPhosphoList.Properties.Resources.Deelte;
            this.btnDelete.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnOpen
            // 
            this.btnOpen.Enabled = false;
            this.btnOpen.Image = ((System.Drawing.Image)(resources.GetObject("btnOpen.Image")));
            this.btnOpen.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOpen.Location = new System.Drawing.Point(482, 358);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(71, 24);
            this.btnOpen.TabIndex = 1;
            this.btnOpen.Text = global::ProteinPhosphoList.Properties.Resources.Open;
            this.btnOpen.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // lboxFiles
            // 
            this.lboxFiles.FormattingEnabled = true;
            this.lboxFiles.HorizontalScrollbar = true;
            this.lboxFiles.Location = new System.Drawing.Point(2, 5);
            this.lboxFiles.Name = "lboxFiles";
            this.lboxFiles.Size = new System.Drawing.Size(637, 342);
            this.lboxFiles.TabIndex = 0;
            this.lboxFiles.Click += new System.EventHandler(this.lboxFiles_Click);
            this.lboxFiles.DoubleClick += new System.EventHandler(this.lboxFiles_DoubleClick);
            // 
            // tabMotives
            // 
            this.tabMotives.AllowDrop = true;
            this.tabMotives.BackColor = System.Drawing.Color.GhostWhite;
            this.tabMotives.Controls.Add(this.btnBrowseBackground);
            this.tabMotives.Controls.Add(this.gboxAdvanced);
            this.tabMotives.Controls.Add(this.gboxBasic);
            this.tabMotives.Controls.Add(this.btnSubmit);
            this.tabMotives.Controls.Add(this.dataGridViewMotives);
            this.tabMotives.Location = new System.Drawing.Point(4, 22);
            this.tabMotives.Name = "tabMotives";
            this.tabMotives.Padding = new System.Windows.Forms.Padding(3);
            this.tabMotives.Size = new System.Drawing.Size(645, 391);
            this.tabMotives.TabIndex = 2;
            this.tabMotives.Text = global::ProteinPhosphoList.Properties.Resources.Motives;
            this.tabMotives.DragDrop += new System.Windows.Forms.DragEventHandler(this.tabMotives_DragDrop);
            this.tabMotives.DragEnter += new System.Windows.Forms.DragEventHandler(this.tabMotives_DragEnter);
            // 
            // btnBrowseBackground
            // 
            this.btnBrowseBackground.Enabled = false;
            this.btnBrowseBackground.Location = new System.Drawing.Point(557, 280);
            this.btnBrowseBackground.Name = "btnBrowseBackground";
            this.btnBrowseBackground.Size = new System.Drawing.Size(82, 24);
            this.btnBrowseBackground.TabIndex = 16;
            this.btnBrowseBackground.Text = global::ProteinPhosphoList.Properties.Resources.Browse___;
            this.btnBrowseBackground.UseVisualStyleBackColor = true;
            this.btnBrowseBackground.Click += new System.EventHandler(this.btnBrowseBackground_Click);
            // 
            // gboxAdvanced
            // 
            this.gboxAdvanced.Controls.Add(this.comboExtend);
            this.gboxAdvanced.Controls.Add(this.comboFormat);
            this.gboxAdvanced.Controls.Add(this.labelExtend);
            this.gboxAdvanced.Controls.Add(this.labelBgFormat);
            this.gboxAdvanced.Controls.Add(this.labelUpload);
            this.gboxAdvanced.Controls.Add(this.tboxBackground);
            this.gboxAdvanced.Enabled = false;
            this.gboxAdvanced.Location = new System.Drawing.Point(265, 265);
            this.gboxAdvanced.Name = "gboxAdvanced";
            this.gboxAdvanced.Size = new System.Drawing.Size(286, 123);
            this.gboxAdvanced.TabIndex = 15;
            this.gboxAdvanced.TabStop = false;
            this.gboxAdvanced.Text = "Advanced Options";
            // 
            // comboExtend
            // 
            this.comboExtend.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboExtend.FormattingEnabled = true;
            this.comboExtend.Location = new System.Drawing.Point(109, 90);
            this.comboExtend.Name = "comboExtend";
            this.comboExtend.Size = new System.Drawing.Size(171, 21);
            this.comboExtend.TabIndex = 13;
            // 
            // comboFormat
            // 
            this.comboFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboFormat.FormattingEnabled = true;
            this.comboFormat.Location = new System.Drawing.Point(109, 54);
            this.comboFormat.Name = "comboFormat";
            this.comboFormat.Size = new System.Drawing.Size(171, 21);
            this.comboFormat.TabIndex = 12;
            // 
            // labelExtend
            // 
            this.labelExtend.AutoSize = true;
            this.labelExtend.Location = new System.Drawing.Point(2, 80);
            this.labelExtend.Name = "labelExtend";
            this.labelExtend.Size = new System.Drawing.Size(101, 39);
            this.labelExtend.TabIndex = 11;
            this.labelExtend.Text = "If Background is \r\nMS/MS generated, \r\nextend from:";
            // 
            // labelBgFormat
            // 
            this.labelBgFormat.AutoSize = true;
            this.labelBgFormat.Location = new System.Drawing.Point(2, 57);
            this.labelBgFormat.Name = "labelBgFormat";
            this.labelBgFormat.Size = new System.Drawing.Size(103, 13);
            this.labelBgFormat.TabIndex = 10;
            this.labelBgFormat.Text = "Background Format:";
            // 
            // labelUpload
            // 
            this.labelUpload.AutoSize = true;
            this.labelUpload.Location = new System.Drawing.Point(2, 21);
            this.labelUpload.Name = "labelUpload";
            this.labelUpload.Size = new System.Drawing.Size(105, 13);
            this.labelUpload.TabIndex = 9;
            this.labelUpload.Text = "Upload Background:";
            // 
            // tboxBackground
            // 
            this.tboxBackground.Location = new System.Drawing.Point(109, 18);
            this.tboxBackground.Name = "tboxBackground";
            this.tboxBackground.Size = new System.Drawing.Size(171, 20);
            this.tboxBackground.TabIndex = 8;
            // 
            // gboxBasic
            // 
            this.gboxBasic.Controls.Add(this.labelBackground);
            this.gboxBasic.Controls.Add(this.comboBackground);
            this.gboxBasic.Controls.Add(this.labelSignificance);
            this.gboxBasic.Controls.Add(this.tboxSignificance);
            this.gboxBasic.Controls.Add(this.labelOccurrences);
            this.gboxBasic.Controls.Add(this.numericOccurrences);
            this.gboxBasic.Location = new System.Drawing.Point(5, 265);
            this.gboxBasic.Name = "gboxBasic";
            this.gboxBasic.Size = new System.Drawing.Size(252, 123);
            this.gboxBasic.TabIndex = 14;
            this.gboxBasic.TabStop = false;
            this.gboxBasic.Text = "Basic Options";
            // 
            // labelBackground
            // 
            this.labelBackground.AutoSize = true;
            this.labelBackground.Location = new System.Drawing.Point(1, 91);
            this.labelBackground.Name = "labelBackground";
            this.labelBackground.Size = new System.Drawing.Size(68, 13);
            this.labelBackground.TabIndex = 7;
            this.labelBackground.Text = "Background:";
            // 
            // comboBackground
            // 
            this.comboBackground.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBackground.FormattingEnabled = true;
            this.comboBackground.Location = new System.Drawing.Point(75, 88);
            this.comboBackground.Name = "comboBackground";
            this.comboBackground.Size = new System.Drawing.Size(170, 21);
            this.comboBackground.TabIndex = 6;
            this.comboBackground.SelectedValueChanged += new System.EventHandler(this.comboBackground_SelectedValueChanged);
            // 
            // labelSignificance
            // 
            this.labelSignificance.AutoSize = true;
            this.labelSignificance.Location = new System.Drawing.Point(1, 57);
            this.labelSignificance.Name = "labelSignificance";
            this.labelSignificance.Size = new System.Drawing.Size(68, 13);
            this.labelSignificance.TabIndex = 5;
            this.labelSignificance.Text = "Significance:";
            // 
            // tboxSignificance
            // 
            this.tboxSignificance.Location = new System.Drawing.Point(75, 54);
            this.tboxSignificance.Name = "tboxSignificance";
            this.tboxSignificance.Size = new System.Drawing.Size(70, 20);
            this.tboxSignificance.TabIndex = 4;
            this.tboxSignificance.Text = "0.000001";
            // 
            // labelOccurrences
            // 
            this.labelOccurrences.AutoSize = true;
            this.labelOccurrences.Location = new System.Drawing.Point(1, 21);
            this.labelOccurrences.Name = "labelOccurrences";
            this.labelOccurrences.Size = new System.Drawing.Size(71, 13);
            this.labelOccurrences.TabIndex = 3;
            this.labelOccurrences.Text = "Occurrences:";
            // 
            // numericOccurrences
            // 
            this.numericOccurrences.Location = new System.Drawing.Point(75, 19);
            this.numericOccurrences.Name = "numericOccurrences";
            this.numericOccurrences.Size = new System.Drawing.Size(71, 20);
            this.numericOccurrences.TabIndex = 2;
            this.numericOccurrences.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            // 
            // btnSubmit
            // 
            this.btnSubmit.Image = ((System.Drawing.Image)(resources.GetObject("btnSubmit.Image")));
            this.btnSubmit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSubmit.Location = new System.Drawing.Point(557, 352);
            this.btnSubmit.Name = "btnSubmit";
            this.btnSubmit.Size = new System.Drawing.Size(82, 24);
            this.btnSubmit.TabIndex = 1;
            this.btnSubmit.Text = global::ProteinPhosphoList.Properties.Resources.Submit;
            this.btnSubmit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSubmit.UseVisualStyleBackColor = true;
            this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
            // 
            // dataGridViewMotives
            // 
            this.dataGridViewMotives.AllowUserToAddRows = false;
            this.dataGridViewMotives.AllowUserToDeleteRows = false;
            this.dataGridViewMotives.AllowUserToResizeRows = false;
            this.dataGridViewMotives.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridViewMotives.BackgroundColor = System.Drawing.Color.GhostWhite;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Lavender;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewMotives.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewMotives.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewMotives.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.dataGridViewMotives.GridColor = System.Drawing.Color.Lavender;
            this.dataGridViewMotives.Location = new System.Drawing.Point(3, 3);
            this.dataGridViewMotives.Name = "dataGridViewMotives";
            this.dataGridViewMotives.ReadOnly = true;
            this.dataGridViewMotives.RowHeadersVisible = false;
            this.dataGridViewMotives.Size = new System.Drawing.Size(636, 256);
            this.dataGridViewMotives.TabIndex = 0;
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            // 
            // flowLayoutPanelFilters
            // 
            this.flowLayoutPanelFilters.Controls.Add(this.groupBoxPreFilters);
            this.flowLayoutPanelFilters.Location = new System.Drawing.Point(-1, -1);
            this.flowLayoutPanelFilters.Name = "flowLayoutPanelFilters";
            this.flowLayoutPanelFilters.Size = new System.Drawing.Size(646, 396);
            this.flowLayoutPanelFilters.TabIndex = 0;
            // 
            // groupBoxPreFilters
            // 
            this.groupBoxPreFilters.Controls.Add(this.tbAccessionFilter);
            this.groupBoxPreFilters.Controls.Add(this.labelAccessionFilter);
            this.groupBoxPreFilters.Location = new System.Drawing.Point(3, 3);
            this.groupBoxPreFilters.Name = "groupBoxPreFilters";
            this.groupBoxPreFilters.Size = new System.Drawing.Size(643, 100);
            this.groupBoxPreFilters.TabIndex = 0;
            this.groupBoxPreFilters.TabStop = false;
            this.groupBoxPreFilters.Text = "Pre-run filters";
            // 
            // labelAccessionFilter
            // 
            this.labelAccessionFilter.AutoSize = true;
            this.labelAccessionFilter.Location = new System.Drawing.Point(7, 20);
            this.labelAccessionFilter.Name = "labelAccessionFilter";
            this.labelAccessionFilter.Size = new System.Drawing.Size(56, 13);
            this.labelAccessionFilter.TabIndex = 0;
            this.labelAccessionFilter.Text = "Accession";
            // 
            // tbAccessionFilter
            // 
            this.tbAccessionFilter.Location = new System.Drawing.Point(72, 18);
            this.tbAccessionFilter.Name = "tbAccessionFilter";
            this.tbAccessionFilter.Size = new System.Drawing.Size(558, 20);
            this.tbAccessionFilter.TabIndex = 1;
            // 
            // Program
            // 
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.ClientSize = new System.Drawing.Size(647, 437);
            this.Controls.Add(this.tabPanel);
            this.Controls.Add(this.menuStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Program";
            this.Text = "Protein Modification Toolkit";
            this.Load += new System.EventHandler(this.Program_Load);
            this.Click += new System.EventHandler(this.parent_Click);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.tabPanel.ResumeLayout(false);
            this.tabRunSettings.ResumeLayout(false);
            this.tabRunSettings.PerformLayout();
            this.groupBoxOutput.ResumeLayout(false);
            this.groupBoxOutput.PerformLayout();
            this.groupBoxInput.ResumeLayout(false);
            this.groupBoxInput.PerformLayout();
            this.tabFilters.ResumeLayout(false);
            this.tabResultLists.ResumeLayout(false);
            this.tabMotives.ResumeLayout(false);
            this.gboxAdvanced.ResumeLayout(false);
            this.gboxAdvanced.PerformLayout();
            this.gboxBasic.ResumeLayout(false);
            this.gboxBasic.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericOccurrences)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMotives)).EndInit();
            this.flowLayoutPanelFilters.ResumeLayout(false);
            this.groupBoxPreFilters.ResumeLayout(false);
            this.groupBoxPreFilters.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btnBrowseDatabase;
        private System.Windows.Forms.Button btnBrowseInputfile;
        private System.Windows.Forms.Button btnBrowseOutput;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.Button btnRun;
        private System.Windows.Forms.GroupBox groupBoxInput;
        private System.Windows.Forms.GroupBox groupBoxOutput;
        private System.Windows.Forms.ListBox lboxFiles;
        private System.Windows.Forms.Label labelCsv;
        private System.Windows.Forms.Label labelProgress;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.TabControl tabPanel;
        private System.Windows.Forms.TabPage tabRunSettings;
        private System.Windows.Forms.TabPage tabResultLists;
        private System.Windows.Forms.TextBox tboxOutputName;
        private System.Windows.Forms.TextBox tboxOutput;
        private System.Windows.Forms.TextBox tboxInputfile;
        private System.Windows.Forms.TextBox tboxDatabase;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem browsePositionAccessionMapsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolsToolStripSeparator;
        private System.Windows.Forms.ToolStripSeparator helpToolStripSeparator;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resetInputToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator fileToolStripSeparator;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private System.Windows.Forms.ToolStripMenuItem viewHelpToolStripMenuItem;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ToolStripMenuItem troubleshootToolStripMenuItem;
        private System.Windows.Forms.TabPage tabMotives;
        private System.Windows.Forms.DataGridView dataGridViewMotives;
        private System.Windows.Forms.Button btnSubmit;
        private System.Windows.Forms.Label labelSignificance;
        private System.Windows.Forms.TextBox tboxSignificance;
        private System.Windows.Forms.Label labelOccurrences;
        private System.Windows.Forms.NumericUpDown numericOccurrences;
        private System.Windows.Forms.Label labelBackground;
        private System.Windows.Forms.ComboBox comboBackground;
        private System.Windows.Forms.CheckBox cboxMotives;
        private System.Windows.Forms.ComboBox comboExtend;
        private System.Windows.Forms.ComboBox comboFormat;
        private System.Windows.Forms.Label labelExtend;
        private System.Windows.Forms.Label labelBgFormat;
        private System.Windows.Forms.Label labelUpload;
        private System.Windows.Forms.TextBox tboxBackground;
        private System.Windows.Forms.GroupBox gboxAdvanced;
        private System.Windows.Forms.GroupBox gboxBasic;
        private System.Windows.Forms.Button btnBrowseBackground;
        private System.Windows.Forms.CheckBox cboxColumnChooser;
        private System.Windows.Forms.TabPage tabFilters;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelFilters;
        private System.Windows.Forms.GroupBox groupBoxPreFilters;
        private System.Windows.Forms.TextBox tbAccessionFilter;
        private System.Windows.Forms.Label labelAccessionFilter;
    }
}
