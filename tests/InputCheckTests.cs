/*
 * Drives the main window with inputs the program must refuse and checks the message boxes it
 * shows, in order, that no result list is written and that the file list stays empty. A second
 * test feeds an export with an accession the database lacks and checks that the run reports it yet
 * still writes the other protein.
 */
using System.IO;
using Xunit;

namespace ProteinPhosphoList.Tests
{
    /// <summary>
    /// Run with unfit input: each case shows its message and writes nothing.
    /// </summary>
    public class InputCheckTests
    {
        /// <summary>
        /// Header carries the four column names the program is pointed at plus a Charge column, and
        /// Row is one phospho peptide on Q67890, so each case changes only what it is about.
        /// </summary>
        private const string Header = "Protein Group Accessions\tSequence\tModifications\tPhospho Site Probabilities\tCharge\n";
        private const string Row = "Q67890\tQSVTNK\tS2(Phospho)\tS(2): 100.0\t2\n";

        /// <summary>
        /// Where two messages are expected, the first box asks a question; MainWindow's default
        /// Answer returns null, so the box is answered "No" and the interruption message follows.
        /// The texts are joined with "|" to compare them in one string.
        /// </summary>
        [Theory]
        [InlineData(null, null, "Both input fields have to be filled.")]
        [InlineData("sample.txt", Header + Row, "Invalid file extension.")]
        [InlineData("sample.fasta", "Accession\tSequence\tModifications\tPhospho Site Probabilities\n" + Row, "Unknown Format Exception:\nCouldn't find the accession column")]
        [InlineData("sample.fasta", "Protein Group Accessions\tSequence\tModifications\tpRS Site Probabilities\n" + Row, "Unknown Format Exception:\nUnable to find the column with the site probabilities. I searched for 'Phospho Site Probabilities'. Please check your input file if you find a simmilar column (Common Values: 'Phospho Site Probabilities', 'pRS Probabilities')")]
        [InlineData("sample.fasta", "Protein Group Accessions\tSequence\tModifications\tPhospho Site Probabilities\t# PSMs\n" + Row,
            "Peptide groups are activated. Do you want to continue anyway?|The process has been interrupted.")]
        [InlineData("sample.fasta", Header + Row + "Q67890\tAccession\tx\tS(1): 1.0\t1\n",
            "More than one layer is being used in the input file. Do you want to continue anyway?|The process has been interrupted.")]
        [InlineData("sample.fasta", "Protein Group Accessions Sequence\nQ67890 QSVTNK\n", "The language settings of the input file are not valid.")]
        public void UnfitInputShowsItsMessagesAndWritesNothing(string database, string export, string messages)
        {
            // A null export leaves input null, so Choose is skipped and all three boxes stay
            // empty, which gives the "Both input fields" case.
            string input = export == null ? null : Temp.File("export.csv", export);
            MainWindow.Run(window =>
            {
                if (input != null)
                    window.Choose(Path.Combine(MainWindow.Data, database), input);
                string result = window.Run();

                Assert.Equal(messages, string.Join("|", window.Messages));
                // The result path comes from the input file name, e.g. "export" gives
                // "export_ResultList.xlsx" in the output folder; with empty boxes it is
                // "_ResultList.xlsx".
                Assert.False(File.Exists(result));
                Assert.Empty(window.Get<System.Windows.Forms.ListBox>("lboxFiles").Items);
            });
        }

        [Fact]
        public void AccessionMissingInTheDatabaseIsReportedAndTheRunGoesOn()
        {
            string input = Temp.File("missing.csv", Header + Row + "X99999\tQSVTNK\tS2(Phospho)\tS(2): 100.0\t2\n");
            MainWindow.Run(window =>
            {
                window.Choose(Path.Combine(MainWindow.Data, "sample.fasta"), input);
                var file = new ResultFile(window.Run());

                Assert.Contains("The accession 'X99999' is missing in your database", window.Messages);
                // Only Q67890 appears, so the row for the missing accession adds nothing to the
                // list, though the run finishes.
                Assert.Equal(new[] { "Q67890" }, file.Column("ProteinModificationList", "Protein Accession"));
            });
        }
    }
}
