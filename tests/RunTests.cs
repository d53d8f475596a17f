/*
 * Drives the main window end to end on sample databases and peptide exports, then checks the Excel
 * result list it writes. Each test works inside MainWindow.Run: it sets the database and input,
 * presses Run and opens the returned path with ResultFile to read sheets, columns, fills,
 * rich-text runs and charts. Options such as the motive box, column chooser, accession filter and
 * output name are set on the window before Run. Dialogs and message boxes are handled through
 * OnDialog and Answer. Several tests also check files written beside the result, and the state the
 * window is left in after a cancelled or failed run.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ProteinPhosphoList.Types;
using ProteinPhosphoList.UI;
using Xunit;

namespace ProteinPhosphoList.Tests
{
    /// <summary>
    /// The Run button on the sample export: SPTESGLLSR lies on two proteins, SPVLSR twice on one,
    /// AQSPTPEK and SGSYTRPLSR carry only ambiguous sites, QSVTNK one localized site.
    /// </summary>
    public class RunTests
    {
        private static readonly string Fasta = Path.Combine(MainWindow.Data, "sample.fasta");
        /// <summary>
        /// Expected start positions, one per result row in sheet order. The CSV export and both
        /// workbook exports must give these same seven rows, so their tests share this array.
        /// </summary>
        private static readonly string[] Starts = { "5", "8", "15", "16", "18", "24", "29" };

        [Fact]
        public void CsvExportGivesTheResultList()
        {
            MainWindow.Run(window =>
            {
                window.Choose(Fasta, Path.Combine(MainWindow.Data, "sample.csv"));
                // Run returns the path of the result list. It is checked through the window's file
                // list, then read back.
                string result = window.Run();

                Assert.Contains("The result file has been created. Do you wish to open it?", window.Messages);
                // Exactly one entry is listed, and it exists on disk. Its name is the input's base
                // name plus _ResultList.xlsx: sample gives sample_ResultList.xlsx.
                Assert.Single(window.Get<ListBox>("lboxFiles").Items.Cast<string>(), path => File.Exists(path) && path.EndsWith("sample_ResultList.xlsx"));
                var file = new ResultFile(result);
                // Without motives there are only two sheets, and the list comes before the
                // statistics.
                Assert.Equal(new[] { "ProteinModificationList", "Statistics" }, file.Sheets.Keys);
                Assert.Equal(Starts, file.Column("ProteinModificationList", "Peptide Start in Protein"));
                // Rows are ordered by start rather than by protein, so the peptides of one protein
                // are spread across the list. For example, P12345 appears at 5, 16 and 24.
                Assert.Equal(new[] { "P12345", "O11111", "Q67890", "P12345", "O11111", "P12345", "Q67890" },
                    file.Column("ProteinModificationList", "Protein Accession"));
                // Row index 6 is QSVTNK starting at 29. Its localized serine is residue 2 of the
                // peptide, so it sits at 29 + 2 − 1 = 30 on the protein.
                Assert.Equal("S(30): 100", file.Column("ProteinModificationList", "Site Probabilities on Protein Level")[6]);

                // Rows are coloured by placement: several proteins, several positions, one
                // localized site, nothing localized.
                Assert.Equal("lighttrellis FF00BFFF", file.Fill("ProteinModificationList", "A2"));
                // Sheet row n holds data row n − 1 because the header is row 1. So A3 is O11111 at
                // 8, where SPVLSR lies twice, and A8 is QSVTNK at 29.
                Assert.Equal("lighttrellis FF32CD32", file.Fill("ProteinModificationList", "A3"));
                Assert.Equal("solid FFD3D3D3", file.Fill("ProteinModificationList", "A8"));
                Assert.Equal("none FFFFFFFF", file.Fill("ProteinModificationList", "A5"));
                // The localized serine is drawn in the modification's colour.
                Assert.Equal(new[] { "Q ", "S FFFF0000", "V ", "T ", "N ", "K " }, file.Runs("ProteinModificationList", "D8"));

                // Row index 2 is the sheet's third row. Its first cell is skipped before the next
                // three are compared.
                Assert.Equal(new[] { "Phospho", "16", "16" }, file.Sheets["Statistics"][2].Skip(1).Take(3));
                Assert.Equal(2, file.Charts("Statistics"));
            });
        }

        [Theory]
        [InlineData("sample.xlsx")]
        [InlineData("sample.xls")]
        public void WorkbookExportGivesTheSameList(string export)
        {
            MainWindow.Run(window =>
            {
                window.Choose(Fasta, Path.Combine(MainWindow.Data, export));
                var file = new ResultFile(window.Run());

                Assert.Equal(Starts, file.Column("ProteinModificationList", "Peptide Start in Protein"));
                // Values read from a workbook come back as text, so the charge is compared as "2".
                Assert.Equal("2", file.Column("ProteinModificationList", "Charge")[0]);
                Assert.Equal(2, file.Charts("Statistics"));
            });
        }

        /// <summary>
        /// In a group of accessions only the reversed one is marked as decoy, in either export.
        /// </summary>
        [Theory]
        [InlineData("decoy.txt")]
        [InlineData("decoy.xlsx")]
        public void OnlyTheReversedAccessionOfAGroupIsMarkedAsDecoy(string export)
        {
            // One header row and one data row. The accession group pairs a plain accession with a
            // REV_ one.
            string[][] rows = { new[] { "Protein Group Accessions", "Sequence", "Modifications", "Phospho Site Probabilities" },
                new[] { "P12345;REV_sp_Q67890", "SPTESGLLSR", "S1(Phospho)", "S(1): 99.5" } };
            // The rows are first written to the temp file as tab-separated text. For .xlsx the
            // same path is then overwritten by a SpreadsheetLight workbook with the same cells.
            // Row and column are shifted by one because SpreadsheetLight counts cells from 1.
            string input = Temp.File(export, string.Join("\n", rows.Select(row => string.Join("\t", row))) + "\n");
            if (export.EndsWith(".xlsx"))
            {
                var workbook = new SpreadsheetLight.SLDocument();
                for (int row = 0; row < rows.Length; row++)
                    for (int column = 0; column < rows[row].Length; column++)
                        workbook.SetCellValue(row + 1, column + 1, rows[row][column]);
                workbook.SaveAs(input);
            }
            MainWindow.Run(window =>
            {
                window.Choose(Fasta, input);
                var file = new ResultFile(window.Run());

                // The group gives one result row per accession. The reversed accession comes back
                // as REV_Q67890, without its sp_ part.
                Assert.Equal(new[] { "P12345", "REV_Q67890" }, file.Column("ProteinModificationList", "Protein Accession"));
            });
        }

        [Fact]
        public void CollectedMotivesGoToSheetNetworkinFilesAndTab()
        {
            MainWindow.Run(window =>
            {
                window.Choose(Fasta, Path.Combine(MainWindow.Data, "sample.csv"));
                // The setting follows the box, also when the Options dialog has turned it on.
                Properties.Settings.Default.CreateMotives = true;
                window.Get<CheckBox>("cboxMotives").Checked = true;
                var file = new ResultFile(window.Run());

                Assert.Equal(new[] { "ProteinModificationList", "Motives", "Statistics" }, file.Sheets.Keys);
                // Windows are 15 residues centred on the site. MSKRSPTESGLL has only 12 because
                // its serine is at protein position 5: 5 − 7 = −2, so the window starts at the
                // first residue and still ends 7 after the site.
                Assert.Equal(new[] { "MSKRSPTESGLL", "EKGGDSRSPTESGLL", "MGGSTPRSPVLSRST", "LSRSTPRSPVLSRKE", "SRLLLRQSVTNKEEF" },
                    file.Column("Motives", "Modificationsite Region"));
                // The tsv and fasta files share the result list's base name inside window.Output.
                string basePath = Path.Combine(window.Output, "sample_ResultList");
                // One line of accession, position and residue for the QSVTNK serine. Q is at 29,
                // so the serine is at 30.
                Assert.Equal(new[] { "Q67890\t30\tS" }, File.ReadAllLines(basePath + ".tsv"));
                // The fasta holds the whole sequence of that protein, so counting from M as 1 puts
                // Q at 29.
                Assert.Equal(new[] { ">Q67890", "MAQSPTPEKGGDSRSPTESGLLSRLLLRQSVTNKEEF" }, File.ReadAllLines(basePath + ".fasta"));
                // Only the motive of a peptide on one position of one protein is offered for Motif-X.
                var grid = window.Get<DataGridView>("dataGridViewMotives");
                // The grid's column is named after the central residue of its windows.
                Assert.Equal("S", grid.Columns[0].Name);
                Assert.Equal("SRLLLRQSVTNKEEF", grid.Rows[0].Cells[0].Value);
            });
        }

        [Fact]
        public void MotivesAndRowsFollowTheLocalizedSites()
        {
            // No final line break: TPSLLEK ends on the database's last byte. AASPEK comes twice,
            // with two charges; SGSPVK lies twice on P11111; S(3) of TPSLLEK is exactly at 95 %.
            string fasta = Temp.File("db.fasta", ">sp|P11111|PROTA_HUMAN Protein A\nMAEKRSPTSGSLLERKAASPEKRSTPSGSPVKLLSGSPVKEE\n"
                + ">sp|P22222|PROTB_HUMAN Protein B\nMKGGDERTPSLLEK");
            // Worked positions on P11111: AASPEK starts at 17, so its S3 is at 19 and its window
            // spans 12 to 26, LLERKAASPEKRSTP. SGSPVK starts at 27 and at 35, and TPSLLEK starts
            // at 8 on P22222.
            string input = Temp.File("sites.txt", "Protein Group Accessions\tSequence\tModifications\tPhospho Site Probabilities\tCharge\n"
                + "P11111\tAASPEK\tS3(Phospho)\tS(3): 100.0\t2\n"
                + "P11111\tAASPEK\tS3(Phospho)\tS(3): 100.0\t3\n"
                + "P11111\tSGSPVK\tS1(Phospho); S3(Phospho)\tS(1): 100.0; S(3): 96.0; T(5): 4.0\t2\n"
                + "P22222\tTPSLLEK\tS3(Phospho)\tS(3): 95.0\t2\n");
            MainWindow.Run(window =>
            {
                window.Choose(fasta, input);
                window.Get<CheckBox>("cboxMotives").Checked = true;
                var file = new ResultFile(window.Run());

                // SGSPVK gets one row per position, each marked (2). The two AASPEK rows stay
                // separate.
                Assert.Equal(new[] { "TPSLLEK", "AASPEK", "AASPEK", "SGSPVK (2)", "SGSPVK (2)" }, file.Column("ProteinModificationList", "Peptide Sequence"));
                // Row index 3 is SGSPVK at 27. S1 and S3 map to 27 and 29, and T(5) at 4 % stays
                // out.
                Assert.Equal("S(27): 100; S(29): 96", file.Column("ProteinModificationList", "Modifications above Ambiguity")[3]);
                Assert.Equal(2, file.FrozenColumns("ProteinModificationList"));

                // P11111 is 42 residues long, so the window of S37 runs from 30 to the end and
                // keeps 13 residues. TPSLLEK's S3 is at 8 + 3 − 1 = 10, so its window runs from 3
                // to residue 14 and keeps 12.
                Assert.Equal(new[] { "LLERKAASPEKRSTP", "PEKRSTPSGSPVKLL", "KRSTPSGSPVKLLSG", "GSPVKLLSGSPVKEE", "PVKLLSGSPVKEE", "GGDERTPSLLEK" },
                    file.Column("Motives", "Modificationsite Region"));
                Assert.Equal("100", file.Column("Motives", "Highest Probability (%)")[0]);
                // The localized residues of each window are marked, a site at the bound too.
                Func<int, string> marked = row => string.Concat(file.Runs("Motives", "B" + row).Select(run => run.EndsWith(" ") ? "." : run.Substring(0, 1)));
                Assert.Equal(".......S.......", marked(2));
                // Row 3 is the window of S27. The second mark, two places after the centre, is S29
                // in the same window.
                Assert.Equal(".......S.S.....", marked(3));
                // Row 7 is TPSLLEK's window. Its site at exactly 95 % is still marked.
                Assert.Equal(".......S....", marked(7));
                // The charge duplicate offers its window to Motif-X once.
                var grid = window.Get<DataGridView>("dataGridViewMotives");
                // IsNewRow drops the grid's empty editing row before the windows are compared.
                Assert.Equal(new[] { "LLERKAASPEKRSTP" }, grid.Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow).Select(row => row.Cells[0].Value));
            });
        }

        [Fact]
        public void ChosenColumnsAreTheOnlyOnesWritten()
        {
            MainWindow.Run(window =>
            {
                window.Choose(Fasta, Path.Combine(MainWindow.Data, "sample.csv"));
                // With the chooser ticked, Run shows the ColumnArranger, which the OnDialog
                // handler below works through.
                window.Get<CheckBox>("cboxColumnChooser").Checked = true;
                object[] fixedTicks = null;
                window.OnDialog = form =>
                {
                    var arranger = (ColumnArranger)form;
                    // A row whose tick cell (column 1) is read-only cannot be left out. Its
                    // heading is taken from column 0.
                    fixedTicks = form.Controls.OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>().Where(row => row.Cells[1].ReadOnly).Select(row => row.Cells[0].Value).ToArray();
                    foreach (HeadingItem item in arranger.headingItemBindingSource)
                        if (item.Title == "Charge" || item.Title == "Protein Name" || item.Title == "Modifications")
                            item.View = false;
                    // Pressing the accept button closes the arranger, and the run goes on with the
                    // changed View flags.
                    arranger.AcceptButton.PerformClick();
                };
                var file = new ResultFile(window.Run());

                // The computed columns show a tick that can't be cleared and are written, the
                // input ones can be left out.
                Assert.Equal(new[] { "Protein Accession", "Protein Name", "Peptide Start in Protein", "Peptide Sequence",
                    "Site Probabilities on Protein Level", "Modifications above Ambiguity" }, fixedTicks);
                // Protein Name is still written because its tick is fixed. Charge and
                // Modifications, which were unticked, are gone, and the other input columns follow
                // the computed ones.
                Assert.Equal(new[] { "Protein Accession", "Protein Name", "Peptide Start in Protein", "Peptide Sequence",
                    "Site Probabilities on Protein Level", "Modifications above Ambiguity", "Protein Group Accessions",
                    "Sequence", "Phospho Site Probabilities", "MH+ [Da]" }, file.Sheets["ProteinModificationList"][0]);
                Assert.Equal("1127.51", file.Column("ProteinModificationList", "MH+ [Da]")[0]);
            });
        }

        [Fact]
        public void AccessionFilterKeepsOnlyThoseProteins()
        {
            MainWindow.Run(window =>
            {
                window.Choose(Fasta, Path.Combine(MainWindow.Data, "sample.csv"));
                window.Type("tbAccessionFilter", "Q67890");
                var file = new ResultFile(window.Run());

                Assert.Equal(new[] { "Q67890", "Q67890" }, file.Column("ProteinModificationList", "Protein Accession"));
                // Only Q67890's rows remain, at 15 and 29, in the same order as in the unfiltered
                // list.
                Assert.Equal(new[] { "15", "29" }, file.Column("ProteinModificationList", "Peptide Start in Protein"));
            });
        }

        [Fact]
        public void PositionAccessionMapIsWrittenBesideTheExeAndReused()
        {
            // The GUID gives a database name that no earlier run has mapped, so the first run has
            // to write the map.
            string database = Path.Combine(Temp.Folder(), "maps" + Guid.NewGuid().ToString("N") + ".fasta");
            File.Copy(Fasta, database);
            string maps = Path.Combine(Application.StartupPath, "PositionAccessionMaps");
            // The map name joins the database's base name and its last write time to the minute,
            // for example "maps… 2024-…" with the dashes of the format.
            string mapName = Path.GetFileNameWithoutExtension(database) + " " + File.GetLastWriteTime(database).ToString("yyyy-MM-dd HH-mm") + ".csv";
            string workingDirectory = Environment.CurrentDirectory;
            // The working directory is moved to a temp folder so the map must be found under
            // Application.StartupPath, not relative to the current directory.
            Environment.CurrentDirectory = Temp.Folder();
            try
            {
                MainWindow.Run(window =>
                {
                    window.Choose(database, Path.Combine(MainWindow.Data, "sample.csv"));
                    window.Run();
                    string map = Path.Combine(maps, mapName);
                    // One line per protein: the full header line, a comma and a number.
                    Assert.Equal(new[] { ">sp|P12345|PROT1_HUMAN Protein one OS=Homo sapiens,0",
                        ">sp|Q67890|PROT2_HUMAN Protein two OS=Homo sapiens,97",
                        ">sp|O11111|PROT3_HUMAN Protein three OS=Homo sapiens,186" }, File.ReadAllLines(map));

                    // A second run reads the map instead of writing it again.
                    File.SetLastWriteTime(map, new DateTime(2001, 1, 1));
                    var file = new ResultFile(window.Run());
                    // An unchanged write time shows that the second run read the map rather than
                    // rewriting it.
                    Assert.Equal(new DateTime(2001, 1, 1), File.GetLastWriteTime(map));
                    Assert.Equal(Starts, file.Column("ProteinModificationList", "Peptide Start in Protein"));

                    string[] listed = null;
                    window.OnDialog = form =>
                    {
                        // The browse dialog lists map file names in its single ListBox. The
                        // handler records them and closes the dialog so the click returns.
                        listed = form.Controls.OfType<ListBox>().Single().Items.Cast<string>().ToArray();
                        form.Close();
                    };
                    window.Click("browsePositionAccessionMapsToolStripMenuItem_Click");
                    Assert.Contains(mapName, listed);
                });
            }
            finally
            {
                // Restored in finally so a failed assert does not leave later tests in the temp
                // folder.
                Environment.CurrentDirectory = workingDirectory;
            }
        }

        [Fact]
        public void CancelStopsTheRun()
        {
            // Renaming the MH+ [Da] header to # PSMs makes the run ask about peptide groups, which
            // the Answer filter below waits for.
            string input = Temp.File("psms.csv", File.ReadAllText(Path.Combine(MainWindow.Data, "sample.csv")).Replace("MH+ [Da]", "# PSMs"));
            MainWindow.Run(window =>
            {
                window.Choose(Fasta, input);
                // While the run asks about peptide groups, the user presses Cancel, then goes on.
                window.Answer = message =>
                {
                    if (!message.StartsWith("Peptide groups"))
                        return null;
                    // Answer runs while the message is open, so the Cancel click is marshalled
                    // onto the window's thread before the question is answered Yes.
                    window.Form.Invoke((Action)(() => window.Click("btnCancel_Click")));
                    return "Yes";
                };
                string result = window.Run();

                Assert.Equal("The operation has been interrupted.", window.Messages.Last());
                // The cancelled run still returns a path, but no file is written there.
                Assert.False(File.Exists(result));
                Assert.True(window.Get<Button>("btnRun").Enabled);

                // Past its last cancellation check a run goes on; Run, clicked again with
                // another output name, leaves it its own result.
                window.Type("tboxInputfile", Temp.File("late.csv", File.ReadAllText(Path.Combine(MainWindow.Data, "sample.csv"))
                    + "X99999\tQSVTNK\tS2(Phospho)\tS(2): 100.0\t2\t754.33\n"));
                window.Answer = message =>
                {
                    // X99999 is not in the database, so its appended row raises this message late
                    // in the run.
                    if (message.StartsWith("The accession 'X99999'"))
                        window.Form.Invoke((Action)(() =>
                        {
                            window.Click("btnCancel_Click");
                            window.Type("tboxOutputName", "second");
                            // Run is clicked once this message is answered, while the run still
                            // writes its result.
                            Form shown = Application.OpenForms.Cast<Form>().Single(form => form != window.Form);
                            // BeginInvoke queues the Run click until after this callback returns.
                            // It then waits until the message box is hidden, so the click lands
                            // while the first run is still writing.
                            window.Form.BeginInvoke((Action)(() =>
                            {
                                SpinWait.SpinUntil(() => !shown.Visible);
                                window.Click("btnRun_Click");
                            }));
                        }));
                    return null;
                };
                window.Run();

                Assert.Contains("A run is already going. Please wait until it has finished.", window.Messages);
                // The first run keeps its own name, late_ResultList.xlsx, and no result named
                // second is listed.
                Assert.Single(window.Get<ListBox>("lboxFiles").Items.Cast<string>(), path => File.Exists(path) && path.EndsWith("late_ResultList.xlsx"));
            });
        }

        [Fact]
        public void UnexpectedErrorIsReportedAndTheWindowStaysUsable()
        {
            // Turning the field "\t3\t" into "\tthree\t" puts text where a number is read.
            string input = Temp.File("text.csv", File.ReadAllText(Path.Combine(MainWindow.Data, "sample.csv")).Replace("\t3\t", "\tthree\t"));
            MainWindow.Run(window =>
            {
                window.Choose(Fasta, input);
                string result = window.Run();

                // The message starts with the exception type and carries the offending text.
                Assert.Contains(window.Messages, message => message.StartsWith("System.ArgumentException") && message.Contains("three"));
                Assert.False(File.Exists(result));
                Assert.True(window.Get<Button>("btnRun").Enabled);
                // After the failure the database box is unlocked for editing again.
                Assert.True(window.Get<TextBox>("tboxDatabase").Enabled && !window.Get<TextBox>("tboxDatabase").ReadOnly);
            });
        }
    }
}
