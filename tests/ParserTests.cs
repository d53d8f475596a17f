/*
 * Checks the reading rules directly: CsvParser on small exports, FastaParser's header offsets, how
 * PaMap picks a saved map, and Helper.indexOfAll's placement of peptides. Two further tests run
 * the whole program through MainWindow and read the written workbook back with ResultFile: one
 * with bare FASTA headers, one with a modification that has no colour yet, whose new colour must
 * survive a reload of the settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using ProteinPhosphoList.Parsers;
using ProteinPhosphoList.Types;
using Xunit;

namespace ProteinPhosphoList.Tests
{
    /// <summary>
    /// The rules the runs rest on: how exports and databases are read, how peptides are placed,
    /// and how a modification without a colour gets one.
    /// </summary>
    public class ParserTests
    {
        /// <summary>
        /// Writes the export to a temporary file and reads its header with parseFirstLine before
        /// parseFile reads the rows; the protein map parseFile gives out is discarded, and each
        /// peptide maps to its row's fields.
        /// </summary>
        private static Dictionary<Peptide, List<string>> Parse(string export, string headerPrs = "Phospho Site Probabilities")
        {
            var parser = new CsvParser(Temp.File("export.csv", export), "Protein Group Accessions", "Sequence", headerPrs,
                "Modifications", null, new BackgroundWorker());
            parser.parseFirstLine();
            Dictionary<string, Protein> proteins;
            return parser.parseFile(out proteins);
        }

        /// <summary>
        /// The export's fields are split on the separator found, outside quotes, its header row
        /// too; a "Best ... Probabilities" column names no modification.
        /// </summary>
        [Theory]
        [InlineData("\t", "", "")]
        [InlineData(",", "\"", "\"")]
        [InlineData(";", "", "\"")]
        public void ExportSeparatorIsDetected(string separator, string headerQuote, string fieldQuote)
        {
            // Quotes put separators inside fields: with ";" the field "P12345;Q67890" is quoted
            // and must stay one field, and with "," the quoted "kinase, putative" must stay whole.
            // In the tab case nothing is quoted, and the commas and semicolons inside fields must
            // not split them.
            string export = string.Join(separator, new[] { "Protein Group Accessions", "Sequence", "Modifications", "Phospho Site Probabilities", "Annotation",
                "PhosphoRS Best Site Probabilities" }.Select(header => headerQuote + header + headerQuote)) + "\n"
                + string.Join(separator, new[] { "P12345;Q67890", "SPTESGLLSR", "S1(Phospho)", "S(1): 99.5; T(3): 0.5", "kinase, putative",
                "S1(Phospho): 99.5" }.Select(field => fieldQuote + field + fieldQuote)) + "\n";
            var peptide = Parse(export).Single();

            // The one accession field holds two proteins split on ";".
            Assert.Equal(new[] { "P12345", "Q67890" }, peptide.Key.ProteinIndices);
            // Index 4 is the fifth column, Annotation, kept with its comma.
            Assert.Equal("kinase, putative", peptide.Value[4]);
            // Modifications are indexed by the residue's position as written in the probability
            // cell: "S(1): 99.5" fills index 1 and "T(3): 0.5" fills index 3.
            Assert.Equal("Phospho", peptide.Key.Modifications[1].Title);
            Assert.Equal(99.5f, peptide.Key.Modifications[1].Probability);
            Assert.Equal('T', peptide.Key.Modifications[3].AA);
        }

        [Fact]
        public void PtmRsCellsNameTheirModification()
        {
            // Each ptmRS entry names residue, position and modification: "K6(Acetyl): 80" fills
            // index 6 with Acetyl, and position 1, named by no entry, stays null.
            var peptide = Parse("Protein Group Accessions\tSequence\tModifications\tptmRS: Best Site Probabilities\n"
                + "Q67890\tQSVTNK\tS2(Phospho)\tS2(Phospho): 99.5; T4(Phospho): 0.5; K6(Acetyl): 80\n", "ptmRS: Best Site Probabilities").Single().Key;

            Assert.Equal("Phospho", peptide.Modifications[2].Title);
            Assert.Equal(99.5f, peptide.Modifications[2].Probability);
            Assert.Equal("Acetyl", peptide.Modifications[6].Title);
            Assert.Null(peptide.Modifications[1]);
        }

        [Fact]
        public void DatabaseOffsetsHoldAcrossTheReadBuffer()
        {
            var fasta = new StringBuilder();
            // Each entry is a header line, a run of A that grows by one per entry, and 30 K, all
            // with CRLF endings, so the headers fall at offsets that shift from entry to entry
            // over a text of several kilobytes.
            for (int i = 0; i < 40; i++)
                fasta.Append(">P" + i.ToString("00000") + " protein " + i + "\r\n" + new string('A', 60 + i) + "\r\n" + new string('K', 30) + "\r\n");
            string database = Temp.File("offsets.fasta", fasta.ToString());
            var parser = new FastaParser(database, new BackgroundWorker());
            // The parser's map directory is pointed at a fresh empty temporary folder.
            parser.setPAMapDirectory(Temp.Folder());

            Dictionary<string, long> positions = parser.parseFile();

            string text = fasta.ToString();
            Assert.Equal(40, positions.Count);
            foreach (var pair in positions)
                Assert.Equal(text.IndexOf(pair.Key + "\r\n", StringComparison.Ordinal), pair.Value);
        }

        [Fact]
        public void MapOfAnOlderDatabaseIsNotUsed()
        {
            string database = Temp.File("stale.fasta", ">P1 one\nMKS\n");
            // PaMap's paths are static fields, so these settings stay in place after the test.
            PaMap.databasePath = database;
            PaMap.paMapsPath = Temp.Folder();
            // A map matches only when its name is the database name without extension plus the
            // database's write time as "yyyy-MM-dd HH-mm": "stale 2001-01-01 00-00" has the wrong
            // time and "other" the wrong name, so no map is found and the path is empty.
            string stamp = File.GetLastWriteTime(database).ToString("yyyy-MM-dd HH-mm");
            File.WriteAllText(Path.Combine(PaMap.paMapsPath, "stale 2001-01-01 00-00.csv"), ">P1 one,0\n");
            File.WriteAllText(Path.Combine(PaMap.paMapsPath, "other " + stamp + ".csv"), ">P1 one,0\n");
            Assert.Equal("", PaMap.getPositionAccessionMapPath());

            File.WriteAllText(Path.Combine(PaMap.paMapsPath, "stale " + stamp + ".csv"), ">P1 one,0\n");
            Assert.Equal(Path.Combine(PaMap.paMapsPath, "stale " + stamp + ".csv"), PaMap.getPositionAccessionMapPath());
        }

        [Fact]
        public void PeptideIsPlacedAtEveryOccurrenceOverlapsIncluded()
        {
            // Matching ignores case and gives 1-based starts with overlaps: in "mkkkaakkk" the
            // pair "kk" starts at 0-based 1, 2, 6 and 7, reported as 2, 3, 7 and 8.
            Assert.Equal(new List<int> { 2, 3, 7, 8 }, Helper.indexOfAll("mkkkaakkk", "KK"));
            // No occurrence gives an empty list, not null.
            Assert.Empty(Helper.indexOfAll("MKS", "SS"));
        }

        [Fact]
        public void DatabaseWithPlainHeadersIsRead()
        {
            // Each "sp|accession|name" header is cut down to the bare accession, and peptides must
            // still be placed in their proteins.
            string database = Temp.File("plain.fasta", File.ReadAllText(Path.Combine(MainWindow.Data, "sample.fasta"))
                .Replace(">sp|P12345|PROT1_HUMAN", ">P12345").Replace(">sp|Q67890|PROT2_HUMAN", ">Q67890").Replace(">sp|O11111|PROT3_HUMAN", ">O11111"));
            MainWindow.Run(window =>
            {
                window.Choose(database, Path.Combine(MainWindow.Data, "sample.csv"));
                var file = new ResultFile(window.Run());

                Assert.Equal(new[] { "5", "8", "15", "16", "18", "24", "29" }, file.Column("ProteinModificationList", "Peptide Start in Protein"));
                // The protein name is the whole header line, including its leading ">".
                Assert.Equal(">Q67890 Protein two OS=Homo sapiens", file.Column("ProteinModificationList", "Protein Name")[2]);
            });
        }

        [Fact]
        public void ModificationWithoutAColourGetsOneThatIsSaved()
        {
            // Oxidation has only its own probability column here, with no "Oxidation" entry in the
            // Modifications column.
            string export = "Protein Group Accessions\tSequence\tModifications\tPhospho Site Probabilities\tOxidation Site Probabilities\n"
                + "O11111\tSPVLSR\tS1(Phospho)\tS(1): 98.0; S(5): 2.0\tP(2): 100.0\n";
            // Declared outside the window steps so the colour read from the sheet can be compared
            // after the window has closed and the settings were read again.
            List<string> runs = null;
            MainWindow.Run(window =>
            {
                window.Choose(Path.Combine(MainWindow.Data, "sample.fasta"), Temp.File("oxidation.csv", export));
                var file = new ResultFile(window.Run());

                // Cell D2 holds the modified residues as rich text runs, each given as the residue
                // and its ARGB colour.
                runs = file.Runs("ProteinModificationList", "D2");
                Assert.Equal("S FFFF0000", runs[0]);
                Assert.Matches("^P FF[0-9A-F]{6}$", runs[1]);
                // The new colour must differ from Phospho's red.
                Assert.NotEqual("P FFFF0000", runs[1]);
                // Statistics hold a table and a bar chart for each modification.
                Assert.Contains(file.Sheets["Statistics"], row => row[1] == "Oxidation");
                Assert.Equal(3, file.Charts("Statistics"));
            });
            // A new settings object finds the colour saved, and "Phospho" kept.
            var colors = new Properties.Colors();
            // The Oxidation property is made by copying Phospho's definition under the new name so
            // the indexer can read it; Reload after the Add takes its value from the stored
            // settings.
            colors.Properties.Add(new SettingsProperty(colors.Properties["Phospho"]) { Name = "Oxidation" });
            colors.Reload();
            // Compares the ARGB hex after "P " with the saved colour in the same eight-digit form.
            Assert.Equal(runs[1].Substring(2), ((Color)colors["Oxidation"]).ToArgb().ToString("X8"));
            Assert.Equal(Color.Red, colors.Phospho);
        }
    }
}
