/*
 * Builds a workbook that maps peptide identifications onto their proteins. Each peptide is found
 * in the full protein sequences read from a sequence database, and its modification sites are
 * moved from peptide slots to protein positions. The sites are then split into localized and
 * ambiguous ones, and the rows are written, styled and sorted with SpreadsheetLight. createList
 * runs the steps in a fixed order: parse and filter the input, load the header-to-offset map that
 * findProtein seeks with, write the main sheet, optionally write the motive .tsv and .fasta pair,
 * drop ambiguous regions that cover localized sites, add the Statistics sheet and save. Writing
 * the main sheet also fills the site, motive and placement collections that the later steps read.
 * The result collections are never cleared, so one instance serves one run, and the
 * BackgroundWorker receives progress and is polled for cancellation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Linq;
using System.Globalization;

using ProteinPhosphoList.Parsers;
using ProteinPhosphoList.Types;

using SpreadsheetLight;
using System.Data;
using DocumentFormat.OpenXml.Spreadsheet;
using System.ComponentModel;


using System.Windows.Forms;
using ProteinPhosphoList.UI;
using System.Runtime.InteropServices;
using System.Drawing;
using SpreadsheetLight.Charts;
using Color = System.Drawing.Color;

namespace ProteinPhosphoList
{
    /// <summary>
    /// Each instance is tied to one caller and one BackgroundWorker. The worker gets progress
    /// values from 30 to 95 as the steps of createList finish.
    /// </summary>
    class PhosphoList
    {

        private string paMapsPath;
        /// <summary>
        /// List separator of the current culture, for example ',' or ';'. When it is one of these
        /// two, names read from the database have that character swapped for the other one.
        /// </summary>
        private string delimiter;
        private string prsDelimiter;

        private Program caller;
        private BackgroundWorker worker;

        /// <summary>
        /// Maps each database header key to the byte offset that findProtein seeks to before
        /// reading the name line and then the sequence. It is filled in createList either by
        /// scanning the FASTA file or by reading a stored map.
        /// </summary>
        private Dictionary<string, long> positions = new Dictionary<string, long>();
        private Dictionary<string, Dictionary<string, List<string>>> fields = new Dictionary<string, Dictionary<string, List<string>>>();
        /// <summary>
        /// Residue letter to the number of distinct localized sites on it. fillStatSiteMap raises a
        /// count each time countSites creates a new LocSiteEntry, and the sorted dictionary keeps
        /// the letters in order.
        /// </summary>
        private SortedDictionary<string, int> statSites = new SortedDictionary<string, int>();
        /// <summary>
        /// Localized sites, meaning a probability at or above upperAmbiguity. Each entry has a
        /// peptide sequence and, per accession, the protein-side positions plus the peptide start
        /// it was seen at.
        /// </summary>
        private List<LocSiteEntry> locSites = new List<LocSiteEntry>();
        /// <summary>
        /// Ambiguous regions: runs of sites whose probability lies between the two thresholds,
        /// stored per accession as position ranges with their peptide starts.
        /// eliminateAmbiguousSites later removes those that cover a localized site.
        /// </summary>
        private List<AmbSiteEntry> ambSites = new List<AmbSiteEntry>();
        /// <summary>
        /// Keyed first by the number of modifications a peptide carries, rounded from its summed
        /// probabilities in fillPhosphoPeptideMap, then by peptide sequence. Each value holds the
        /// union of the peptide's localized slots.
        /// </summary>
        private Dictionary<int, Dictionary<string, List<short>>> phosphoPeptides = new Dictionary<int, Dictionary<string, List<short>>>();
        /// <summary>
        /// Distinct sequence windows around localized sites, in the order they were found. The
        /// Motives sheet writes and restyles them in this same order.
        /// </summary>
        private List<MotiveEntry> motives = new List<MotiveEntry>();
        /// <summary>
        /// Maps the residue at a window's centre to every full-length window submitted for it. It
        /// is filled by addToSubmitMotives and handed out by getSubmitMotives.
        /// </summary>
        private Dictionary<char, List<string>> submitMotives = new Dictionary<char, List<string>>();
        /// <summary>
        /// Percent thresholds, because site probabilities are compared on a 0 to 100 scale: a
        /// setting of 0.95 becomes 95. A site at or above upper is localized, and one at or above
        /// lower but below upper is ambiguous.
        /// </summary>
        private float upperAmbiguity = Properties.Settings.Default.UpperAmbiguity * 100;
        private float lowerAmbiguity = Properties.Settings.Default.LowerAmbiguity * 100;
        /// <summary>
        /// Total number of new localized sites across all residues. fillStatSiteMap raises it
        /// together with statSites, so it always equals the sum of the statSites counts.
        /// </summary>
        private int amountPhospho = 0;
        private string[,] dataToWrite;
        private Color peptideOneProtein = Color.LimeGreen;
        private Color peptideDiffProteins = Color.RoyalBlue;
        private Color peptideOneDiff = Color.OrangeRed;
        private Color phosphoAmino = Color.LightGray;
        /// <summary>
        /// findProtein judges the header format from the first positions key on its first call and
        /// keeps the result here for the rest of the run.
        /// </summary>
        private bool databaseFormatFound = false;
        private DatabaseType type = DatabaseType.NCBI;


        /// <summary>
        /// Accession to Protein, as returned by the parser. writeXlsx fills in missing names and
        /// sequences from the database and records peptide placements, which writeXlsxStatistics
        /// reads back.
        /// </summary>
        private Dictionary<string, Protein> proteins = new Dictionary<string, Protein>();
        private List<string> mods = new List<string>();
        /// <summary>
        /// Each parsed peptide mapped to the raw cell values of its input row.
        /// HeadingItem.PositionInData is an index into that list.
        /// </summary>
        private Dictionary<Peptide, List<string>> peptides = new Dictionary<Peptide, List<string>>();
        private List<string> headers = new List<string>();

        /// <summary>
        /// The key is the accession and the 0-based offset of a residue in the full sequence
        /// string; the value is that residue. writeNetworKINdata writes the offset plus one.
        /// </summary>
        private Dictionary<Tuple<string, int>, char> networKINmods = new Dictionary<Tuple<string, int>, char>();

        // line, column
        private Dictionary<Tuple<int, int>, string> tooLongAccessions = new Dictionary<Tuple<int, int>, string>();
        /// <summary>
        /// Holds only the headings left visible, keyed by title. OutputPosition is the 0-based
        /// output column, and PositionInData is the index into the input row, or -1 where the
        /// column has no source value.
        /// </summary>
        private Dictionary<string, HeadingItem> headerToHeadingItem = new Dictionary<string, HeadingItem>();
        /// <summary>
        /// Number of data rows added to the main table during this run.
        /// </summary>
        private int lineCounter = 0;

        /// <summary>
        /// One workbook receives the main sheet, the optional Motives sheet and the Statistics
        /// sheet. Nothing reaches disk until saveXlsx runs at the end.
        /// </summary>
        private SLDocument sl = new SLDocument();
        private Styles styles = Styles.getInstance();
        private int iterations = 0;

        public PhosphoList(Program caller, BackgroundWorker worker)
        {
            this.caller = caller;
            this.worker = worker;
            this.delimiter = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            // A comma list separator selects '; ' for joined values, and any other separator
            // selects ', '. The inner separator therefore never equals a comma list separator.
            if (delimiter.Equals(","))
            {
                prsDelimiter = "; ";
            }
            else
            {
                prsDelimiter = ", ";
            }
        }

        public void setPAMapDirectory(String paMapsPath)
        {
            this.paMapsPath = paMapsPath;
        }

        /// <summary>
        /// Counts peptides per modification count and in total. A peptide with no localized slot
        /// counts once; otherwise its slots are split into groups of the key's size, rounded up.
        /// Example: key 2 with 3 localized slots gives ceil(3 / 2) = 2. Key 0 never occurs because
        /// fillPhosphoPeptideMap skips it, so the divisor is never zero.
        /// </summary>
        private int countUniquePhosphoPeptides(out SortedDictionary<int, int> modifications)
        {
            int count = 0;
            modifications = new SortedDictionary<int, int>();
            foreach (KeyValuePair<int, Dictionary<string, List<short>>> pair in phosphoPeptides)
            {
                int modifierDivider = pair.Key;
                int phosphoPeptidesCounter = 0;
                foreach (KeyValuePair<string, List<short>> peptidePair in pair.Value)
                {
                    int localizedSites = peptidePair.Value.Count;
                    if (localizedSites == 0)
                    {
                        phosphoPeptidesCounter++;
                    }
                    else
                    {
                        phosphoPeptidesCounter += (int)Math.Ceiling((float)localizedSites / modifierDivider);
                    }
                }
                count += phosphoPeptidesCounter;

                modifications.Add(modifierDivider, phosphoPeptidesCounter); // add entry to SortedDictionary with <amount of modifications, uniquely modified peptides>
            }
            return count;
        }

        /// <summary>
        /// Runs the whole conversion. The header parameters name the accession, sequence,
        /// probability and modification columns passed to the parser, chooseColumns opens the
        /// column dialog, and accessionsToFilter limits the output to the listed proteins. Each
        /// later step reads collections that an earlier step fills, so the order below must be
        /// kept.
        /// </summary>
        public void createList(String inputfilePath, String outputfilePath, String outputExtension,
            string headerAcc = "Protein Group Accessions", string headerSeq = "Sequence", string headerPRS = "pRS Site Probabilities", string headerMod = "Modification",
            string headerMods = "Phpspho", bool chooseColumns = false, List<string> accessionsToFilter = null)
        {


            IParser parser = null;

            // check file extension and create parser for file type
            string inputExtension = Path.GetExtension(inputfilePath).ToLower();
            // Matching uses Contains, so '.xls', '.xlsx' and '.xlsm' all get the spreadsheet
            // parser, while '.csv' and '.txt' get the delimited-text parser.
            if (inputExtension.Contains("xls"))
            {
                parser = new XlsxParser(inputfilePath, headerAcc, headerSeq, headerPRS, headerMod, caller, worker);
            }
            else if (inputExtension.Contains("csv") || inputExtension.Contains("txt"))
            {
                parser = new CsvParser(inputfilePath, headerAcc, headerSeq, headerPRS, headerMod, caller, worker);
            }

            try
            {
                // lineCounter is static on IParser and so keeps its value between runs. It is
                // reset before the header line is read.
                IParser.lineCounter = 0;
                parser.parseFirstLine();

                // read peptide list xlsx
                peptides = parser.parseFile(out proteins);
                // Accessions from the Filters tab keep only those proteins: other peptides are
                // left out and a kept peptide's other accessions dropped. An empty box gives one
                // empty string and filters nothing.
                List<string> filter = (accessionsToFilter ?? new List<string>()).Select(q => q.Trim()).Where(q => q != "").ToList();
                if (filter.Any())
                {
                    // Both sides are trimmed before comparing, so an accession written as ' P123 '
                    // in the data matches 'P123' typed in the filter box.
                    peptides = peptides.Where(q => q.Key.ProteinIndices.Any(acc => filter.Contains(acc.Trim())))
                        .ToDictionary(q => q.Key, q => q.Value);
                    foreach (Peptide peptide in peptides.Keys)
                        peptide.ProteinIndices.RemoveAll(acc => !filter.Contains(acc.Trim()));
                }
                headers = parser.Headers;
                // The arranger is built even when no dialog is shown, so its default visibility
                // and order then decide the output columns.
                ColumnArranger ca = new ColumnArranger(headers);
                if (chooseColumns)
                    ca.ShowDialog();
                // Add throws on a repeated title, so the visible headings must have distinct
                // titles.
                foreach (HeadingItem headingItem in ca.headingItemBindingSource)
                {
                    if (headingItem.View)
                    {
                        headerToHeadingItem.Add(headingItem.Title, headingItem);
                    }
                }
            }
            catch (FormatException)
            {
                // These exception types pass to the caller unchanged, so the UI can report them.
                throw;
            }
            catch (FileNotFoundException)
            {
                throw;
            }
            catch (LanguageSettingException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            
            worker.ReportProgress(30);

            // build or fetch position accession map
            string position_accession_maps = PaMap.getPositionAccessionMapPath();
            // An empty path means no stored map exists. The FASTA database is then scanned to
            // build the header-to-offset entries; otherwise the stored map is read.
            if (position_accession_maps.Equals(""))
            {
                FastaParser fp = new FastaParser(PaMap.databasePath, worker);
                try
                {
                    fp.setPAMapDirectory(PaMap.paMapsPath);
                    positions = fp.parseFile();

                }
                catch (FileNotFoundException)
                {
                    throw; // forward to UI
                }
            }
            else
            {
                positions = PaMap.readPositionsFile(position_accession_maps);
            }
            worker.ReportProgress(40);

            // The main sheet must be written first, because it fills networKINmods, locSites,
            // ambSites, motives and the proteins' peptide lists that the following steps read.
            writeXlsx(PaMap.databasePath);
            if (Properties.Settings.Default.CreateMotives)
            {
                // The motive files take the output name without its extension, so 'out.xlsx'
                // yields 'out.tsv' and 'out.fasta'. For any other extension the path is left as it
                // is and the suffixes are appended to it.
                String outputMainFilePath = outputfilePath;
                if (outputExtension.Equals(".csv"))
                {
                    outputMainFilePath = Regex.Replace(outputfilePath, @"\.csv$", "");
                }
                else if (outputExtension.Equals(".xlsx"))
                {
                    outputMainFilePath = Regex.Replace(outputfilePath, @"\.xlsx$", "");
                }
                writeNetworKINdata(PaMap.databasePath, outputMainFilePath);
            }
            // This runs only after every row has been written, because countSites must have seen
            // every peptide before localized sites can remove ambiguous regions.
            eliminateAmbiguousSites();
            worker.ReportProgress(80);
            writeXlsxStatistics();
            worker.ReportProgress(95);
            // saveXlsx writes to outputfilePath as given, whatever outputExtension says.
            saveXlsx(outputfilePath);
        }



        /// <summary>
        /// Writes one tab-separated line per submitted site (accession, 1-based position, residue),
        /// then a FASTA file with each distinct accession's full sequence on a single line. The
        /// data comes from networKINmods, which addToSubmitMotives fills during writeXlsx. If the
        /// map is empty, both files are created empty.
        /// </summary>
        private void writeNetworKINdata(string databasePath, string outputfilePath)
        {
            // create .tsv and .fasta files which are needed for NetworKIN online tool
            // create tsv file
            HashSet<string> accessions = new HashSet<string>();
            using (StreamWriter sw = new StreamWriter(outputfilePath + ".tsv"))
            {
                foreach (KeyValuePair<Tuple<string, int>, char> pair in networKINmods)
                {
                    // Item2 is a 0-based offset into the sequence string, so one is added for the
                    // file: offset 41 is written as 42.
                    sw.WriteLine(pair.Key.Item1 + "\t" + (pair.Key.Item2 + 1) + "\t" + pair.Value.ToString());
                    if (!accessions.Contains(pair.Key.Item1))
                    {
                        accessions.Add(pair.Key.Item1);
                    }
                }
            }

            // create fasta file
            using (StreamWriter sw = new StreamWriter(outputfilePath + ".fasta"))
            {
                foreach (string acc in accessions)
                {
                    sw.WriteLine(">" + acc);
                    string unneeded = "";
                    // findProtein opens the database again for each accession and returns the
                    // sequence with its line breaks removed. The name it also reads is discarded
                    // here.
                    sw.WriteLine(findProtein(acc, databasePath, out unneeded));
                }

            }
        }

        /// <summary>
        /// Builds the main sheet in two passes over peptides. The first pass resolves each peptide
        /// in each of its proteins, records sites, motives and placements, and adds one DataTable
        /// row per occurrence. After the import, the second pass colours each row and styles the
        /// residues by probability. Both passes walk peptides, accessions and occurrences in the
        /// same order with the same breaks, because line_in_file in the second pass must land on
        /// the row the first pass made for the same occurrence. Changing one loop without the other
        /// puts styles on the wrong rows.
        /// </summary>
        private void writeXlsx(string databasePath)
        {

            int activeRow = 1;
            // Used later as row and column 1 for the Motives table import.
            int activeLocSiteRow = 1;

            // integer columns
            List<string> intColumns = new List<string>() { "Score", "Peptide Start in Protein", "Rank", "Search Engine Rank", "# Missed Cleavages", "Charge", "First Scan", "Last Scan" };

            // special double columns
            List<string> doubleColumns = new List<string>() { "Amanda Score", "Peakjuggler Apex RT", "Isolation Interference [%]", "RT [min]", "Ion Inject Time [ms]" };

            // scientific columns
            List<string> scientificColumns = new List<string>() { "Peakjuggler Area", "Precursor Area", "E-Value", "P-Value" };

            // precise scientific columns
            List<string> preciceColumns = new List<string>() { "m/z [Da]", "MH+ [Da]", "ΔM [ppm]" };



            try
            {
                // Create worksheet1
                List<string> worksheet = sl.GetWorksheetNames();
                // The default first sheet is renamed rather than a new one added, so the main
                // table is always the first sheet.
                sl.RenameWorksheet(worksheet.First(), "ProteinModificationList");
                int columnCounter = activeRow - 1; // mv counter for columns

                //beware, spagetthi code ahead !


                // set infos for data table
                DataTable dt = new DataTable();
                // Columns are created in OutputPosition order 0, 1, 2 and so on. First throws
                // InvalidOperationException if a position in that range belongs to no visible
                // heading. Titles in the lists get Int32 or double columns, and all others get
                // string columns.
                for (int i = 0; i < headerToHeadingItem.Count; i++)
                {
                    string _header = headerToHeadingItem.First(q => q.Value.OutputPosition == i).Key;
                    if (intColumns.Contains(_header))
                        dt.Columns.Add(_header, typeof(Int32));
                    else if (doubleColumns.Contains(_header) || scientificColumns.Contains(_header) || preciceColumns.Contains(_header))
                    {
                        dt.Columns.Add(_header, typeof(double));
                    }
                    else
                        dt.Columns.Add(_header, typeof(string));
                }

                // count aktive rows for filling the data Table (line_in_file is needed for the accession id)
                int line_in_file = 2; // header is row 1
                // First pass: fills the DataTable and the run's collections. line_in_file counts
                // the sheet row each new DataRow will take.
                foreach (KeyValuePair<Peptide, List<string>> pair in peptides)
                {
                    Peptide peptide = pair.Key;
                    // The accession count decides the ' (1)' suffix below.
                    string[] pepArray = peptide.ProteinIndices.ToArray();
                    foreach (string accession in pepArray)
                    {
                        string tempProteinString = "";
                        Protein tempProtein;
                        // An accession missing from proteins gets a new Protein with that
                        // accession. It serves this row only and is not stored in proteins.
                        proteins.TryGetValue(accession, out tempProtein);
                        if (tempProtein == null)
                        {
                            tempProtein = new Protein(accession);
                        }
                        // An empty name marks a protein not yet read from the database. Reading it
                        // fills both name and sequence, and later peptides of the same stored
                        // Protein reuse them.
                        if (tempProtein.name == "")
                        {
                            tempProtein.sequence = findProtein(accession, databasePath, out tempProteinString); // fetch sequence here
                            // The list separator is swapped out of names: with ';' as separator,
                            // 'kinase; isoform 2' becomes 'kinase, isoform 2', and with ',' it is
                            // the other way round.
                            if (delimiter.Equals(";"))
                            {
                                tempProteinString = Regex.Replace(tempProteinString, ";", ",");
                            }
                            else if (delimiter.Equals(","))
                            {
                                tempProteinString = Regex.Replace(tempProteinString, ",", ";");
                            }
                            tempProtein.name = tempProteinString; // names to short, overwrite the stub with the full name
                        }

                        string peptideSequence = pair.Key.Sequence;
                        string peptideSequenceInData = pair.Key.ToString();
                        // All start positions of the peptide in the protein sequence. If there are
                        // none, no row is written for this accession and no sites are counted.
                        List<int> indices = Helper.indexOfAll(tempProtein.sequence, peptideSequence);

                        bool duplicateFound = false;
                        foreach (int index in indices)
                        {
                            // Every occurrence is stored on the protein, even when OnlyFirstOcc
                            // later writes only one row, and writeXlsxStatistics counts from these
                            // placements.
                            tempProtein.addPeptide(index, peptide);
                        }
                        // ' (1)' marks a peptide shared by several proteins, and ' (2)' below
                        // marks one found more than once in this protein. A peptide with both ends
                        // in '(1) (2)', which the second pass uses to pick a style.
                        if (pepArray.Length > 1)
                        {
                            peptideSequence += " (1)";
                        }

                        Dictionary<string, float> probabilityMap = new Dictionary<string, float>();
                        Dictionary<int, float> posProbabilityMap = new Dictionary<int, float>();
                        float sumProbabilities = 0;
                        List<short> locPositions = new List<short>();
                        // parseSites names each site by residue and slot, for example 'S(3)', and
                        // fills probabilityMap and posProbabilityMap with the same probabilities.
                        Dictionary<string, float> sitesMap = parseSites(pair.Key.Modifications, ref probabilityMap, ref posProbabilityMap);

                        // countSites stores the localized and ambiguous sites of this accession.
                        // Its result is needed only for row styling, which the second pass works
                        // out again.
                        if (indices.Count > 0)
                        {
                            if (!duplicateFound)
                            {
                                duplicateFound = countSites(sitesMap, pair.Key.Sequence, accession, indices);
                            }
                            else
                            {
                                countSites(sitesMap, pair.Key.Sequence, accession, indices);
                            }
                        }

                        // Slots at or above upperAmbiguity become the localized positions. All
                        // probabilities are summed to estimate how many modifications the peptide
                        // carries.
                        foreach (KeyValuePair<string, float> sitePair in sitesMap)
                        {
                            if (sitePair.Value >= upperAmbiguity)
                            {
                                // get position of modification and add to List
                                short position = Int16.Parse(Regex.Match(sitePair.Key, @"\d+").ToString());
                                locPositions.Add(position);
                            }
                            sumProbabilities += sitePair.Value;
                        }

                        // fill phosphopeptide map for statistics later on
                        fillPhosphoPeptideMap(sumProbabilities, locPositions, pair.Key.Sequence);

                        // added makes sure ' (2)' is appended only once per accession.
                        bool added = false;
                        foreach (int index in indices) // check all found indices for motives
                        {
                            DataRow row = dt.NewRow();
                            // Motives from this occurrence are marked for submission only when the
                            // peptide occurs once in exactly one protein. A peptide in several
                            // proteins or at several places gets toSubmit false.
                            bool submitMotive = indices.Count <= 1 && !(pepArray.Length > 1);
                            // The second argument plus a slot number gives the residue offset that
                            // findMotives uses. Start 10 with slot 3 gives 11, one less than the
                            // 12 shown for the same site in this row.
                            findMotives(posProbabilityMap, tempProtein, index - 2, submitMotive);

                            // Because the suffix stays on peptideSequence, every row of a repeated
                            // peptide shows ' (2)', not just the second one.
                            if (indices.Count > 1 && !added)
                            {
                                peptideSequence += " (2)";
                                added = true;
                            }

                            // These four titles must be among the visible headings, or the indexer
                            // throws KeyNotFoundException. A position of -1 leaves the cell out.
                            columnCounter = headerToHeadingItem["Protein Name"].OutputPosition;
                            if (!(columnCounter == -1))
                            {
                                // excel cell character limit
                                if (tempProtein.name.Length >= 911)
                                {
                                    // Names of 911 characters or more are cut to their first 900
                                    // characters. The full text is kept in tooLongAccessions under
                                    // the sheet row and the 1-based column.
                                    tooLongAccessions.Add(new Tuple<int, int>(line_in_file, columnCounter + 1), tempProtein.name);
                                    row[columnCounter] = tempProtein.name.Substring(0, 900);
                                }
                                else
                                {
                                    row[columnCounter] = tempProtein.name;
                                }
                            }

                            columnCounter = headerToHeadingItem["Protein Accession"].OutputPosition;
                            if (!(columnCounter == -1))
                                row[columnCounter] = accession;

                            // Peptide Start in Protein is an Int32 column, so the DataTable turns
                            // this text back into a number.
                            columnCounter = headerToHeadingItem["Peptide Start in Protein"].OutputPosition;
                            if (!(columnCounter == -1))
                                row[columnCounter] = index.ToString();

                            columnCounter = headerToHeadingItem["Peptide Sequence"].OutputPosition;
                            if (!(columnCounter == -1))
                                row[columnCounter] = peptideSequence;

                            string siteProbabilitiesOutput = string.Empty;
                            string aboveAmbiguity = string.Empty;
                            int mapElements = 0;

                            // Builds two strings: one with all sites, and one with only those at
                            // or above the upper threshold. Example with start 10 and a 95
                            // threshold: 'S(3)' at 99.5 and 'T(6)' at 40 give 'S(12): 99.5; T(15):
                            // 40' and 'S(12): 99.5'.
                            foreach (KeyValuePair<string, float> pairMap in probabilityMap)
                            {
                                // Cancellation is checked only here, once per site. It reaches the
                                // caller as OperationCanceledException through the outer catch.
                                if (worker.CancellationPending)
                                {
                                    throw new OperationCanceledException();
                                }

                                string transformedSite = pairMap.Key;
                                // Replaces the slot number with a protein position, start + slot -
                                // 1, so 'S(3)' with start 10 becomes 'S(12)'.
                                replacePeptidePosition(index, ref transformedSite);

                                siteProbabilitiesOutput += transformedSite + ": " + pairMap.Value;
                                if (pairMap.Value >= Properties.Settings.Default.UpperAmbiguity * 100)
                                {
                                    if (aboveAmbiguity.Length > 0)
                                    {
                                        aboveAmbiguity += "; ";
                                    }
                                    aboveAmbiguity += transformedSite + ": " + pairMap.Value;
                                }
                                mapElements++;
                                // Entries are counted so that no '; ' follows the last one.
                                if (!(mapElements == probabilityMap.Count))
                                {
                                    siteProbabilitiesOutput += "; ";
                                }
                            }
                            columnCounter = headerToHeadingItem["Site Probabilities on Protein Level"].OutputPosition;
                            if (!(columnCounter == -1))
                                row[columnCounter] = siteProbabilitiesOutput;

                            columnCounter = headerToHeadingItem["Modifications above Ambiguity"].OutputPosition;
                            if (!(columnCounter == -1))
                                row[columnCounter] = aboveAmbiguity;

                            // Copies the raw input value into every visible column that has a
                            // source. Empty strings are skipped so the cell stays DBNull, because
                            // an Int32 or double column cannot store an empty string.
                            foreach (KeyValuePair<string, HeadingItem> pair2 in headerToHeadingItem.Where(q => q.Value.PositionInData != -1))
                            {
                                if (pair.Value[pair2.Value.PositionInData] != "")
                                {
                                    row[pair2.Value.OutputPosition] = pair.Value[pair2.Value.PositionInData];
                                }
                            }

                            dt.Rows.Add(row);
                            line_in_file++;
                            lineCounter++;

                            // OnlyFirstOcc keeps one row per accession and OnlyFirstAcc one
                            // accession per peptide. The second pass repeats both breaks to stay
                            // on the same rows.
                            if (Properties.Settings.Default.OnlyFirstOcc)
                            {
                                break;
                            }
                        }
                        if (Properties.Settings.Default.OnlyFirstAcc)
                        {
                            break;
                        }
                    }
                } // bad spaghetti code end

                // reset line counter for writing to excel sheet
                line_in_file = 2;
                worker.ReportProgress(50);

                // import datatable in excel sheet
                int datastartrow = 1;
                // The header goes into row 1 and the data starts at row 2, matching the row
                // numbers counted in the first pass.
                int datastartcolumn = 1;

                sl.ImportDataTable(datastartrow, datastartcolumn, dt, true);

                worker.ReportProgress(55);


                // set your collumn that should be frozen in case of a scroll
                // last cell is your header row and your right column
                int proteinNameCol = headerToHeadingItem["Protein Name"].OutputPosition;
                // Freezes the header row and the columns up to Protein Name.
                sl.FreezePanes(1, proteinNameCol + 1);

                // auto fit all columns for better readibility
                sl.AutoFitColumn(1, headerToHeadingItem.Count);

                // After the autofit, the Protein Name column is given the fixed width 8.43 instead
                // of its fitted width.
                sl.SetColumnWidth(proteinNameCol + 1, 8.43);

                // set highlighting of the peptides and defining they color by set where they occur.
                foreach (KeyValuePair<Peptide, List<string>> pair in peptides)
                {
                    // Second pass: the same walk as the first, so that line_in_file reaches the
                    // same rows.
                    Peptide peptide = pair.Key;
                    string[] pept_array = peptide.ProteinIndices.ToArray();
                    foreach (string accession in pept_array)
                    {
                        Protein tempProtein;
                        proteins.TryGetValue(accession, out tempProtein);

                        string peptideSequence = peptide.Sequence;
                        string peptideSequenceInData = peptide.ToString();
                        List<int> indices = Helper.indexOfAll(tempProtein.sequence, peptideSequence);

                        bool duplicateFound = false;

                        if (pept_array.Length > 1)
                        {
                            peptideSequence += " (1)";
                        }

                        Dictionary<string, float> probabilityMap = new Dictionary<string, float>();
                        Dictionary<int, float> posProbabilityMap = new Dictionary<int, float>();
                        float sumProbabilities = 0;
                        List<short> locPositions = new List<short>();
                        Dictionary<string, float> sitesMap = parseSites(peptide.Modifications, ref probabilityMap, ref posProbabilityMap);

                        if (indices.Count > 0)
                        {
                            if (!duplicateFound)
                            {
                                // Called again with the same arguments to find out whether any
                                // site is localized. By now the first pass has already put these
                                // sites into locSites and ambSites.
                                duplicateFound = countSites(sitesMap, peptide.Sequence, accession, indices);
                            }
                            else
                            {
                                countSites(sitesMap, peptide.Sequence, accession, indices);
                            }
                        }

                        foreach (KeyValuePair<string, float> sitePair in sitesMap)
                        {
                            if (sitePair.Value >= upperAmbiguity)
                            {
                                // get position of modification and add to List
                                short position = Int16.Parse(Regex.Match(sitePair.Key, @"\d+").ToString());
                                locPositions.Add(position);
                            }
                            sumProbabilities += sitePair.Value;
                        }

                        bool added = false;
                        foreach (int index in indices)
                        {
                            if (indices.Count > 1 && !added)
                            {
                                peptideSequence += " (2)";
                                added = true;
                            }

                            // set row colors
                            if (duplicateFound)
                            {
                                // Localized peptides use the Modified group of styles, and each
                                // group splits by suffix. '(1) (2)' must be tested before '(2)',
                                // because such a string also ends in '(2)'.
                                if (peptideSequence.EndsWith("(1) (2)"))
                                {
                                    sl.SetRowStyle(line_in_file, styles.MorePosMoreProtsModifiedStyle);
                                }
                                else if (peptideSequence.EndsWith("(1)"))
                                {
                                    sl.SetRowStyle(line_in_file, styles.MoreProtsModifiedStyle);
                                }
                                else if (peptideSequence.EndsWith("(2)"))
                                {
                                    sl.SetRowStyle(line_in_file, styles.MorePosModifiedStyle);
                                }
                                else
                                {
                                    sl.SetRowStyle(line_in_file, styles.PhosphoStyle);
                                }
                            }
                            else
                            {
                                if (peptideSequence.EndsWith("(1) (2)"))
                                {
                                    sl.SetRowStyle(line_in_file, styles.MorePosMoreProtsStyle);
                                }
                                else if (peptideSequence.EndsWith("(1)"))
                                {
                                    sl.SetRowStyle(line_in_file, styles.MoreProtsStyle);
                                }
                                else if (peptideSequence.EndsWith("(2)"))
                                {
                                    sl.SetRowStyle(line_in_file, styles.MorePosStyle);
                                }
                                else
                                {
                                    sl.SetRowStyle(line_in_file, styles.DefaultStyle);
                                }
                            }

                            // color+mark the sites from above ambiguity level (default 95%) (shifted)
                            columnCounter = headerToHeadingItem["Peptide Sequence"].OutputPosition + 1;
                            // OutputPosition is 0-based while sheet columns start at 1, hence the
                            // + 1 above.
                            SLRstType rst = sl.CreateRstType();
                            // The peptide cell is rebuilt as rich text, one character at a time,
                            // from the text the import wrote.
                            string tempString = sl.GetCellValueAsString(line_in_file, columnCounter);
                            // The loop expects Modifications to hold one slot per residue plus one
                            // slot at each end, so slot k styles character k-1 of the cell.
                            // Example: an 8-residue peptide has 10 slots and k runs from 1 to 8.
                            // The " (1)" and " (2)" suffixes are appended after the residues.
                            for (int c_stringPos = 1; c_stringPos < peptide.Modifications.Length - 1; c_stringPos++)
                            {
                                Modification tempMod = peptide.Modifications[c_stringPos];
                                // Localized residues get modToFont with true, ambiguous ones get
                                // it with false, and all others keep the default font.
                                if (tempMod != null && tempMod.Probability >= Properties.Settings.Default.UpperAmbiguity * 100)
                                {
                                    rst.AppendText(tempString.Substring(c_stringPos - 1, 1), Helper.modToFont(tempMod, true));
                                }
                                else if (tempMod != null && tempMod.Probability >= Properties.Settings.Default.LowerAmbiguity * 100)
                                {
                                    rst.AppendText(tempString.Substring(c_stringPos - 1, 1), Helper.modToFont(tempMod, false));
                                }
                                else
                                {
                                    rst.AppendText(tempString.Substring(c_stringPos - 1, 1));
                                }
                            }

                            // Whatever follows the residues, meaning the suffix, is appended
                            // without styling.
                            if (tempString.Length > peptide.Sequence.Length)
                                rst.AppendText(tempString.Substring(peptide.Sequence.Length));
                            // update cell in the workbook with formatting
                            sl.SetCellValue(line_in_file, columnCounter, rst);

                            // Moves to the next row in the same order the first pass used.
                            line_in_file++;

                            if (Properties.Settings.Default.OnlyFirstOcc)
                            {
                                break;
                            }
                        }
                        if (Properties.Settings.Default.OnlyFirstAcc)
                        {
                            break;
                        }
                    }
                }

                // style for the header
                sl.SetRowStyle(1, styles.HeaderStyle);

                // sort entries by position
                int header_column = 1, header_column_right = headerToHeadingItem.Count;
                // Sorts rows 2 to line_in_file over all columns by Peptide Start in Protein,
                // ascending. The sort runs after the row styles and rich text were placed by row
                // number.
                sl.Sort(2, header_column, line_in_file, header_column_right, headerToHeadingItem["Peptide Start in Protein"].OutputPosition + 1, true);


                // set column styles for better overview
                for (int i = 0; i < headerToHeadingItem.Count; i++)
                {
                    // Number formats follow the same title lists that set the DataTable column
                    // types, with one style per list.
                    KeyValuePair<string, HeadingItem> pair = headerToHeadingItem.First(q => q.Value.OutputPosition.Equals(i));
                    if (doubleColumns.Contains(pair.Key))
                    {
                        sl.SetColumnStyle(pair.Value.OutputPosition + 1, styles.DoubleStyle);
                    }
                    else if (scientificColumns.Contains(pair.Key))
                    {
                        sl.SetColumnStyle(pair.Value.OutputPosition + 1, styles.ScientificStyle);
                    }
                    else if (preciceColumns.Contains(pair.Key))
                    {
                        sl.SetColumnStyle(pair.Value.OutputPosition + 1, styles.PreciceDoubleStyle);
                    }
                    else if (intColumns.Contains(pair.Key))
                    {
                        sl.SetColumnStyle(pair.Value.OutputPosition + 1, styles.IntStyle);
                    }
                }


                worker.ReportProgress(60);
                if (Properties.Settings.Default.CreateMotives)
                {
                    // create Motives sheet
                    sl.AddWorksheet("Motives");
                    // The AddWorksheet call above makes the new sheet the one later calls write
                    // to.
                    DataTable motivesTable = new DataTable("Motives");
                    motivesTable.Columns.Add("Accession", typeof(string));
                    motivesTable.Columns.Add("Modificationsite Region");
                    motivesTable.Columns.Add("Highest Probability (%)", typeof(double));

                    foreach (MotiveEntry entry in motives)
                    {
                        DataRow row = motivesTable.NewRow();
                        row[0] = entry.accession;
                        row[1] = entry.region;
                        row[2] = entry.probability;
                        motivesTable.Rows.Add(row);
                        // Runs for each motive in table order, so submitMotives and networKINmods
                        // are complete before writeNetworKINdata runs.
                        addToSubmitMotives(entry, databasePath);
                    }
                    worker.ReportProgress(70);

                    // activeLocSiteRow is 1, so the table starts at A1 and its data rows start at
                    // row 2, in the order of motives.
                    sl.ImportDataTable(activeLocSiteRow, activeLocSiteRow, motivesTable, true);
                    line_in_file = 2;
                    // Walks motives again in the same order to restyle the Region cell of rows 2,
                    // 3 and so on. A character whose offset has a modification at or above
                    // upperAmbiguity gets the localized font.
                    foreach (MotiveEntry entry in motives)
                    {
                        string region = sl.GetCellValueAsString(line_in_file, 2);
                        SLRstType rst = new SLRstType();
                        for (int i = 0; i < region.Length; i++)
                        {
                            if (entry.modifications.ContainsKey(i) && entry.modifications[i].Probability >= Properties.Settings.Default.UpperAmbiguity * 100)
                            {
                                rst.AppendText(region.Substring(i, 1), Helper.modToFont(entry.modifications[i], true));
                            }
                            else
                            {
                                rst.AppendText(region.Substring(i, 1));
                            }
                        }
                        sl.SetCellValue(line_in_file, 2, rst);

                        line_in_file++;
                    }
                    // Column 3 holds Highest Probability (%).
                    sl.SetColumnStyle(3, styles.DoubleStyle);
                    sl.AutoFitColumn(2);
                }
            }
            catch (Exception e)
            {
                // Logs the exception and rethrows it, so cancellation and data errors still reach
                // createList's caller.
                Console.WriteLine(e.ToString());
                throw; // forward to UI
            }
        }

        /// <summary>
        /// Returns the field itself, so changes made by the caller are seen by this instance.
        /// </summary>
        public Dictionary<char, List<string>> getSubmitMotives()
        {
            return submitMotives;
        }

        /// <summary>
        /// Equality, used by motives.Contains, compares region, probability and the modifications
        /// by offset and entry.
        /// Accession and position take no part.
        /// </summary>
        private struct MotiveEntry : IEquatable<MotiveEntry>
        {
            /// <summary>
            /// Accession and position identify where the window came from, while region,
            /// probability and modifications describe its content.
            /// </summary>
            public string accession;
            public string region;
            public float probability;
            /// <summary>
            /// Offsets of localized sites inside region. findMotives stores only the centre offset,
            /// MotiveLength.
            /// </summary>
            public List<int> locSitesPostitions;
            /// <summary>
            /// Whether the window may be submitted when SubmitAllMotives is off.
            /// </summary>
            public bool toSubmit;
            /// <summary>
            /// Modifications keyed by their offset inside region, as returned by getWithNeighbours.
            /// </summary>
            public Dictionary<int, Modification> modifications;
            /// <summary>
            /// Offset of the site in the protein's sequence string. Together with accession it
            /// forms the networKINmods key.
            /// </summary>
            public int position;

            public MotiveEntry(string acc, string reg, float prob, Dictionary<int, Modification> mods, List<int> pos, bool submit, int position)
            {
                this.accession = acc;
                this.region = reg;
                this.probability = prob;
                this.modifications = mods;
                this.locSitesPostitions = pos;
                this.toSubmit = submit;
                this.position = position;
            }

            /// <summary>
            /// All three checks run without returning early. The modification test needs equal
            /// counts and no key-value pair of this entry missing from rhs, so the same offsets
            /// must carry equal Modification values.
            /// </summary>
            public bool Equals(MotiveEntry rhs)
            {
                bool retVal = true;

                if (!this.region.Equals(rhs.region))
                    retVal = false;

                if (!this.probability.Equals(rhs.probability))
                    retVal = false;

                if (this.modifications.Count != rhs.modifications.Count || this.modifications.Except(rhs.modifications).Any())
                    retVal = false;

                return retVal;
            }
        }

        /// <summary>
        /// A localized site: the residue letter, the peptide sequence it was seen on (possibly
        /// merged with another), and per accession a list of start + slot positions plus the
        /// peptide start. Equality ignores the positions and compares residue, sequence and the set
        /// of accessions.
        /// </summary>
        private struct LocSiteEntry : IEquatable<LocSiteEntry>
        {
            public string phosphoAA;
            public string peptideSequence;
            public Dictionary<string, Tuple<List<int>, int>> accessionPositions;

            public LocSiteEntry(string phosphoAA, string peptideSequence, Dictionary<string, Tuple<List<int>, int>> accessionPositions)
            {
                this.phosphoAA = phosphoAA;
                this.peptideSequence = peptideSequence;
                this.accessionPositions = accessionPositions;
            }

            public bool Equals(LocSiteEntry rhs)
            {
                bool retVal = true;

                if (!this.phosphoAA.Equals(rhs.phosphoAA))
                    retVal = false;

                if (!this.peptideSequence.Equals(rhs.peptideSequence))
                    retVal = false;

                // Accession sets count as equal when the counts match and every key of this entry
                // is present in rhs.
                if (this.accessionPositions.Count == rhs.accessionPositions.Count)
                {
                    foreach (KeyValuePair<string, Tuple<List<int>, int>> pair in this.accessionPositions)
                    {
                        if (!rhs.accessionPositions.ContainsKey(pair.Key))
                            retVal = false;
                    }
                }
                else
                {
                    retVal = false;
                }

                return retVal;
            }
        }

        /// <summary>
        /// An ambiguous region on a peptide sequence. Per accession it holds inclusive (first,
        /// last) ranges in start + slot positions and the matching peptide starts, read in step by
        /// index. Equality uses only the sequence and the set of accessions, and countSites relies
        /// on this when it removes a queued entry from ambSiteToAdd.
        /// </summary>
        private struct AmbSiteEntry : IEquatable<AmbSiteEntry>
        {
            public string peptideSequence;
            public Dictionary<string, Tuple<List<Tuple<int, int>>, List<int>>> accessionRegions;

            public AmbSiteEntry(string peptideSequence, Dictionary<string, Tuple<List<Tuple<int, int>>, List<int>>> accessionRegions)
            {
                this.peptideSequence = peptideSequence;
                this.accessionRegions = accessionRegions;
            }

            public bool Equals(AmbSiteEntry rhs)
            {
                bool retVal = true;

                if (!this.peptideSequence.Equals(rhs.peptideSequence))
                    retVal = false;

                if (this.accessionRegions.Count == rhs.accessionRegions.Count)
                {
                    foreach (KeyValuePair<string, Tuple<List<Tuple<int, int>>, List<int>>> pair in this.accessionRegions)
                    {
                        if (!rhs.accessionRegions.ContainsKey(pair.Key))
                            retVal = false;
                    }
                }
                else
                {
                    retVal = false;
                }

                return retVal;
            }
        }

        /// <summary>
        /// Decides how findProtein finds an accession among the positions keys: NCBI looks for it
        /// between separator characters, Default looks for '&gt;' followed by it.
        /// </summary>
        private enum DatabaseType
        {
            NCBI = 0,
            Default = 1
        }

        /// <summary>
        /// Keeps only windows exactly 2 * MotiveLength + 1 characters long, for example 15 for
        /// MotiveLength 7. With SubmitAllMotives every such window is taken; otherwise only those
        /// with toSubmit set. The window is filed under its centre residue, and once per accession
        /// and offset the residue is read from the full sequence into networKINmods.
        /// </summary>
        private void addToSubmitMotives(MotiveEntry motiveEntry, string databasePath)
        {
            if (motiveEntry.region.Length == (Properties.Settings.Default.MotiveLength * 2) + 1)
            {
                // Same result as SubmitAllMotives || toSubmit.
                if ((!Properties.Settings.Default.SubmitAllMotives && motiveEntry.toSubmit) || Properties.Settings.Default.SubmitAllMotives)
                {
                    // locSitesPostitions[0] is the centre offset that findMotives stored.
                    char aa = motiveEntry.region.ElementAt(motiveEntry.locSitesPostitions[0]);
                    List<string> regions = new List<string>();

                    // An existing list is taken out and added back with the new region appended. A
                    // residue seen for the first time starts a new list.
                    if (submitMotives.ContainsKey(aa))
                    {
                        submitMotives.TryGetValue(aa, out regions);
                        submitMotives.Remove(aa);
                    }
                    regions.Add(motiveEntry.region);
                    submitMotives.Add(aa, regions);

                    // networKINdata
                    if (!networKINmods.ContainsKey(new Tuple<string, int>(motiveEntry.accession, motiveEntry.position)))
                    {
                        string name = "";
                        // Reads the protein sequence from the database again and takes the
                        // character at the 0-based offset. A later motive with the same key is
                        // skipped by the check above.
                        char modification = findProtein(motiveEntry.accession, databasePath, out name).Substring(motiveEntry.position, 1).ToCharArray()[0];
                        networKINmods.Add(new Tuple<string, int>(motiveEntry.accession, motiveEntry.position), modification);
                    }
                }
            }
        }


        /*
         * Releases the excel object.
         */
        private void releaseObject(Object obj)
        {
            // Releases a COM object with Marshal.ReleaseComObject. A failure is shown in a message
            // box instead of being thrown, and GC.Collect runs either way.
            try
            {
                Marshal.ReleaseComObject(obj);
                obj = null;
            }
            catch (Exception ex)
            {
                obj = null;
                MessageBox.Show("Exception occurred while releasing object " + ex.ToString());
            }
            finally
            {
                GC.Collect();
            }
        }

        /*
         * Fills the map of modifications <amount_of_modifications, (peptidesequence, localizedPositions)> for the statistics.
         */
        private void fillPhosphoPeptideMap(float sumProbabilities, List<short> localizedPositions, String sequence)
        {
            // The summed probability is rounded up and divided by 100 to give a modification
            // count. Sites at 99.5 and 60 sum to 159.5, round to 160 and give 1; two sites at 100
            // give 2; a total under 100 gives 0, and then the peptide is not recorded.
            int multi = (int)Math.Ceiling(sumProbabilities);
            int index = multi / 100;
            Dictionary<string, List<short>> localizationMap = new Dictionary<string, List<short>>();
            List<short> tempPositions = new List<short>();
            if (index != 0)
            {
                // The inner map and position list are taken out and added back, so later calls for
                // the same count and sequence build on the same objects.
                if (phosphoPeptides.ContainsKey(index))
                {
                    phosphoPeptides.TryGetValue(index, out localizationMap); // fetch peptide map
                    phosphoPeptides.Remove(index); // remove entry
                    if (localizationMap.ContainsKey(sequence))
                    {
                        localizationMap.TryGetValue(sequence, out tempPositions);
                        localizationMap.Remove(sequence);
                    }
                }
                // Positions are merged without duplicates across every call for the same sequence
                // under the same count.
                if (localizedPositions.Count != 0)
                {
                    foreach (short position in localizedPositions)
                    {
                        if (!tempPositions.Contains(position))
                        {
                            tempPositions.Add(position);
                        }
                    }
                }
                localizationMap.Add(sequence, tempPositions);
                phosphoPeptides.Add(index, localizationMap);
            }
        }

        /// <summary>
        /// Stores one peptide's sites for an accession and returns true when any site reaches
        /// upperAmbiguity. Sites are walked in sitesMap order: each localized site is matched
        /// against locSites, and each run of ambiguous sites becomes a region in slot units,
        /// shifted by every peptide start and then merged into ambSites. indices must not be empty,
        /// because indices[0] serves as the reference start; both callers check this.
        /// </summary>
        private bool countSites(Dictionary<string, float> sitesMap, string sequence, string accession, List<int> indices)
        {
            bool retVal = false;

            bool regionStarted = false;
            // One list per region, each holding the region shifted by every peptide start, so
            // entries[k][j] belongs to indices[j].
            List<List<Tuple<int, int>>> entries = new List<List<Tuple<int, int>>>();
            Tuple<int, int> lastRegion = new Tuple<int, int>(-1, -1);

            foreach (KeyValuePair<string, float> site in sitesMap)
            {
                float prob = 0;
                sitesMap.TryGetValue(site.Key, out prob);

                // The first word character is the residue letter and the first number is the slot,
                // so 'S(3)' gives 'S' and 3.
                Match aMatch = Regex.Match(site.Key, @"\w");
                string phosphoAA = aMatch.ToString();

                int position = int.Parse(Regex.Match(site.Key, @"\d+").ToString());

                List<int> peptidePositions = new List<int>();
                // Matching uses start + slot positions. Regions are shifted the same way, so
                // eliminateAmbiguousSites can compare the two directly.
                foreach (int index in indices)
                {
                    peptidePositions.Add(index + position);
                }

                if (prob >= upperAmbiguity)
                {
                    retVal = true;
                    // A localized site closes any ambiguous run in progress, so a region never
                    // spans a localized site.
                    if (regionStarted)
                    {
                        List<Tuple<int, int>> regionEntries = new List<Tuple<int, int>>();
                        foreach (int index in indices)
                        {
                            regionEntries.Add(new Tuple<int, int>(lastRegion.Item1 + index, lastRegion.Item2 + index));
                        }
                        entries.Add(regionEntries);
                        regionStarted = false;
                    }

                    // Deletions and additions are queued and applied after the scan, so the
                    // indices i stay valid while locSites is walked.
                    SortedList<int, int> locSitesToDelete = new SortedList<int, int>();
                    List<LocSiteEntry> locSiteToAdd = new List<LocSiteEntry>();
                    bool addLocSite = false;
                    for (int i = 0; i < locSites.Count; i++)
                    {
                        LocSiteEntry entry = locSites[i];
                        // Same accession: if the entry already holds this position, the site is
                        // known. When the stored peptide differs and its start is at least the
                        // longer sequence length away from indices[0], the entry is replaced by
                        // one with the merged sequence and only this position.
                        if (entry.accessionPositions.ContainsKey(accession))
                        {
                            Tuple<List<int>, int> positions;
                            entry.accessionPositions.TryGetValue(accession, out positions);
                            foreach (int index in peptidePositions)
                            {
                                if (positions.Item1.Contains(index))
                                {
                                    if (!entry.peptideSequence.Equals(sequence))
                                    {
                                        if (Math.Abs(positions.Item2 - indices[0]) >= Math.Max(entry.peptideSequence.Length, sequence.Length))
                                        {
                                            string mergedSequence = mergeSequences(entry.peptideSequence, sequence, positions.Item2, indices[0]);
                                            if (!locSitesToDelete.ContainsKey(i))
                                            {
                                                locSitesToDelete.Add(i, 0);
                                            }

                                            // same modification on overlapping peptide at a different position so no loc site -> change sequence
                                            Dictionary<string, Tuple<List<int>, int>> accessionDictionary = new Dictionary<string, Tuple<List<int>, int>>();
                                            List<int> positionList = new List<int>();
                                            positionList.Add(index);
                                            accessionDictionary.Add(accession, new Tuple<List<int>, int>(positionList, indices[0]));
                                            locSiteToAdd.Add(new LocSiteEntry(phosphoAA, mergedSequence, accessionDictionary));
                                        }
                                    }
                                    addLocSite = true;
                                }
                            }
                        }
                        else
                        {
                            // adding to the positions map of the entry if it wasn't already in there
                            if (entry.phosphoAA.Equals(phosphoAA) && entry.peptideSequence.Contains(sequence))
                            {
                                // Other accession: an entry with the same residue on a sequence
                                // containing this peptide takes this accession when the site has
                                // the same offset from the peptide start. Example: stored position
                                // 105 at start 100 gives 5, and position 45 at a new start of 40
                                // also gives 5, so the accession is added.
                                for (int j = 0; j < entry.accessionPositions.Count && !addLocSite; j++)
                                {
                                    KeyValuePair<string, Tuple<List<int>, int>> pair = entry.accessionPositions.ElementAt(j);
                                    int diff = pair.Value.Item1[0] - pair.Value.Item2;
                                    if (diff == peptidePositions[0] - indices[0])
                                    {
                                        // entry is a copy of the struct, but accessionPositions is
                                        // the same Dictionary object as in the list element, so
                                        // the addition stays.
                                        entry.accessionPositions.Add(accession, new Tuple<List<int>, int>(peptidePositions, indices[0]));
                                        addLocSite = true;
                                    }
                                }
                            }
                        }
                    }
                    // Only a site that no entry matched counts toward the residue statistics.
                    if (!addLocSite)
                    {
                        // create new entry to locSites List
                        Dictionary<string, Tuple<List<int>, int>> accPositions = new Dictionary<string, Tuple<List<int>, int>>();
                        accPositions.Add(accession, new Tuple<List<int>, int>(peptidePositions, indices[0]));
                        locSites.Add(new LocSiteEntry(phosphoAA, sequence, accPositions));


                        fillStatSiteMap(phosphoAA);
                    }
                    // Keys come out in ascending order, and each earlier removal shifts the later
                    // items down by one: deleting 2 and 5 removes index 2, then index 5 - 1 = 4.
                    for (int i = 0; i < locSitesToDelete.Count; i++)
                    {
                        int index = locSitesToDelete.ElementAt(i).Key - i;
                        locSites.RemoveAt(index);
                    }
                    foreach (LocSiteEntry entry in locSiteToAdd)
                    {
                        locSites.Add(entry);
                    }
                }
                else if (prob >= lowerAmbiguity)
                {
                    // An ambiguous site opens a region or moves its end to this slot. A site below
                    // lowerAmbiguity, or a localized one, closes the region.
                    if (!regionStarted)
                    {
                        lastRegion = new Tuple<int, int>(position, position);
                        regionStarted = true;
                    }
                    else
                    {
                        lastRegion = new Tuple<int, int>(lastRegion.Item1, position);
                    }
                }
                else if (regionStarted)
                {
                    List<Tuple<int, int>> regionEntries = new List<Tuple<int, int>>();
                    foreach (int index in indices)
                    {
                        regionEntries.Add(new Tuple<int, int>(lastRegion.Item1 + index, lastRegion.Item2 + index));
                    }
                    entries.Add(regionEntries);
                    regionStarted = false;
                }
            }

            // A run still open after the last site is closed here.
            if (regionStarted)
            {
                List<Tuple<int, int>> regionEntries = new List<Tuple<int, int>>();
                foreach (int index in indices)
                {
                    regionEntries.Add(new Tuple<int, int>(lastRegion.Item1 + index, lastRegion.Item2 + index));
                }
                entries.Add(regionEntries);
            }
            // Each region is merged with an existing ambiguous entry of this accession when the
            // two overlap or are adjacent. Otherwise it joins an entry of another accession that
            // has the same offset, or becomes a new entry.
            foreach (List<Tuple<int, int>> regionEntry in entries)
            {
                SortedList<int, int> ambSitesToDelete = new SortedList<int, int>();
                List<AmbSiteEntry> ambSiteToAdd = new List<AmbSiteEntry>();
                bool addAmbSite = false;
                AmbSiteEntry lastEntry = new AmbSiteEntry();
                for (int i = 0; i < ambSites.Count; i++)
                {
                    AmbSiteEntry entry = ambSites[i];
                    if (entry.accessionRegions.ContainsKey(accession))
                    {
                        Tuple<List<Tuple<int, int>>, List<int>> regions;
                        entry.accessionRegions.TryGetValue(accession, out regions);
                        List<Tuple<int, int>> entryRegions = regions.Item1;
                        // j runs over occurrences, so indices[j] is the start this copy of the
                        // region was shifted by.
                        for (int j = 0; j < regionEntry.Count; j++)
                        {
                            Tuple<int, int> currentRegion = regionEntry.ElementAt(j);
                            Tuple<int, int> foundRegion;
                            int foundIndex;
                            bool overlapping;
                            if (regionsMergeable(entryRegions, currentRegion, regions.Item2, indices[j], sitesMap, out foundRegion, out foundIndex, out overlapping))
                            {
                                List<Tuple<int, int>> regionList = new List<Tuple<int, int>>();
                                // mergeRegions spans both regions, so (10,12) with (8,11) gives
                                // (8,12).
                                Tuple<int, int> joinedRegion = mergeRegions(foundRegion, currentRegion); // for overlapping regions
                                // If this pass has already queued a merged entry, the joined
                                // region is tested against it as well. On success the two combine
                                // and the queued entry is removed, which is matched by sequence
                                // and accession set through AmbSiteEntry.Equals.
                                if (ambSiteToAdd.Count > 0)
                                {
                                    Tuple<List<Tuple<int, int>>, List<int>> lastRegions;
                                    lastEntry.accessionRegions.TryGetValue(accession, out lastRegions);
                                    Tuple<int, int> lastFoundRegion;
                                    int lastFoundIndex;
                                    bool lastOverlapping;
                                    if (regionsMergeable(lastRegions.Item1, joinedRegion, lastRegions.Item2, indices[j], sitesMap, out lastFoundRegion, out lastFoundIndex, out lastOverlapping))
                                    {
                                        joinedRegion = mergeRegions(lastFoundRegion, joinedRegion);
                                        ambSiteToAdd.Remove(lastEntry);
                                        foundRegion = lastFoundRegion;
                                        foundIndex = lastFoundIndex;
                                    }
                                }
                                regionList.Add(joinedRegion);
                                string mergedSequence = sequence;


                                // Sequences are merged only for overlapping regions. Adjacent ones
                                // keep this peptide's sequence.
                                if (overlapping && !entry.peptideSequence.Equals(sequence))
                                {
                                    mergedSequence = mergeSequences(entry.peptideSequence, sequence, regions.Item2[0], indices[0]);
                                }

                                addAmbSite = true;
                                if (!ambSitesToDelete.ContainsKey(i))
                                {
                                    ambSitesToDelete.Add(i, 0);
                                }


                                Dictionary<string, Tuple<List<Tuple<int, int>>, List<int>>> accessionDictionary = new Dictionary<string, Tuple<List<Tuple<int, int>>, List<int>>>();
                                List<int> peptideStarts = new List<int>();
                                // The new entry keeps the peptide start of the stored region it
                                // merged with.
                                peptideStarts.Add(regions.Item2[foundIndex]);
                                accessionDictionary.Add(accession, new Tuple<List<Tuple<int, int>>, List<int>>(regionList, peptideStarts));
                                AmbSiteEntry ambSiteEntry = new AmbSiteEntry(mergedSequence, accessionDictionary);
                                ambSiteToAdd.Add(ambSiteEntry);
                                lastEntry = ambSiteEntry;
                            }
                        }
                    }
                    else
                    {
                        if (entry.peptideSequence.Contains(sequence))
                        {
                            for (int j = 0; j < entry.accessionRegions.Count && !addAmbSite; j++)
                            {
                                KeyValuePair<string, Tuple<List<Tuple<int, int>>, List<int>>> pair = entry.accessionRegions.ElementAt(j);
                                // The offset of the stored region's first position from its
                                // peptide start is compared with the same offset for this region.
                                int diff = pair.Value.Item1[0].Item1 - pair.Value.Item2[0];

                                if (diff == regionEntry[0].Item1 - indices[0])
                                {
                                    // The Dictionary is shared with the stored struct, so the
                                    // accession is added to the entry in ambSites in place.
                                    entry.accessionRegions.Add(accession, new Tuple<List<Tuple<int, int>>, List<int>>(regionEntry, indices));
                                    addAmbSite = true;
                                }
                            }
                        }
                    }
                }
                if (!addAmbSite)
                {
                    Dictionary<string, Tuple<List<Tuple<int, int>>, List<int>>> accessionDictionary = new Dictionary<string, Tuple<List<Tuple<int, int>>, List<int>>>();
                    accessionDictionary.Add(accession, new Tuple<List<Tuple<int, int>>, List<int>>(regionEntry, indices));
                    ambSites.Add(new AmbSiteEntry(sequence, accessionDictionary));
                }

                // Same index shift as for locSites: each earlier removal lowers the later indices
                // by one.
                for (int i = 0; i < ambSitesToDelete.Count; i++)
                {
                    int index = ambSitesToDelete.ElementAt(i).Key - i;
                    ambSites.RemoveAt(index);
                }
                foreach (AmbSiteEntry entry in ambSiteToAdd)
                {
                    ambSites.Add(entry);
                }
            }

            return retVal;
        }

        /*
         * Eliminates all ambiguous sites which are found to be located at a loc site.
         */
        private void eliminateAmbiguousSites()
        {
            // For every accession of every localized site, removes the ambiguous entries of that
            // accession whose ranges contain one of its positions. The whole entry goes, including
            // its other accessions. Both sides use start + slot positions, so a localized position
            // 12 falls inside a region (10, 14).
            foreach (LocSiteEntry entry in locSites)
            {
                foreach (KeyValuePair<string, Tuple<List<int>, int>> pair in entry.accessionPositions)
                {
                    SortedList<int, int> ambSitesToDelete = new SortedList<int, int>();
                    for (int i = 0; i < ambSites.Count; i++)
                    {
                        AmbSiteEntry ambEntry = ambSites[i];
                        if (ambEntry.accessionRegions.ContainsKey(pair.Key))
                        {
                            List<int> locPositions = pair.Value.Item1;
                            Tuple<List<Tuple<int, int>>, List<int>> ambRegions;
                            ambEntry.accessionRegions.TryGetValue(pair.Key, out ambRegions);
                            List<Tuple<int, int>> regionsAmbs = ambRegions.Item1;
                            if (regionContainsLocSite(locPositions, regionsAmbs))
                            {
                                if (!ambSitesToDelete.ContainsKey(i))
                                {
                                    ambSitesToDelete.Add(i, 0);
                                }
                            }

                        }
                    }
                    // Removal in ascending index order, each index lowered by the number already
                    // removed.
                    for (int i = 0; i < ambSitesToDelete.Count; i++)
                    {
                        int index = ambSitesToDelete.ElementAt(i).Key - i;
                        ambSites.RemoveAt(index);
                    }
                }
            }
        }

        private bool regionContainsLocSite(List<int> locPositions, List<Tuple<int, int>> ambRegions)
        {
            bool retVal = false;
            // True when any localized position lies inside any inclusive range. Both loops stop at
            // the first hit.
            for (int i = 0; i < locPositions.Count && !retVal; i++)
            {
                int val = locPositions[i];
                for (int j = 0; j < ambRegions.Count && !retVal; j++)
                {
                    Tuple<int, int> pair = ambRegions[j];
                    if (val >= pair.Item1 && val <= pair.Item2)
                    {
                        retVal = true;
                    }
                }
            }
            return retVal;
        }

        /*
         * Checks if the regions from input is mergeable with a given regionsList from another dataline.
         * 
         * foundRegion: overlapping region
         * foundIndex: index of the overlapping region
         */
        private bool regionsMergeable(List<Tuple<int, int>> regionsList, Tuple<int, int> findRegion, List<int> peptideStarts, int peptideStart, Dictionary<string, float> sitesMap,
            out Tuple<int, int> foundRegion, out int foundIndex, out bool overlapping)
        {
            // Overlap is tested first and sets overlapping; adjacency is tried only when nothing
            // overlaps. foundRegion and foundIndex point at the stored region that matched, or
            // stay (-1, -1) and -1.
            foundRegion = new Tuple<int, int>(-1, -1);
            foundIndex = -1;
            overlapping = false;
            bool retVal = false;

            // find out if regions overlap
            if (containsOverlappingRegion(regionsList, findRegion, out foundRegion, out foundIndex))
            {
                retVal = true;
                overlapping = true;
            }
            else if (adjacentRegions(regionsList, findRegion, peptideStarts, peptideStart, sitesMap, out foundRegion, out foundIndex)) // look for adjacent regions
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Only stored regions recorded for the same peptide start as this one are compared, with
        /// peptideStarts read in step with regionsList. Both regions are moved back to slot numbers
        /// by subtracting the start, because regionsAdjacent looks the slots up in the current
        /// peptide's sitesMap. Example: stored (13,13) and new (15,15), both at start 10, become
        /// (3,3) and (5,5).
        /// </summary>
        private bool adjacentRegions(List<Tuple<int, int>> regionsList, Tuple<int, int> findRegion, List<int> peptideStarts, int peptideStart, Dictionary<string, float> sitesMap, out Tuple<int, int> foundRegion, out int foundIndex)
        {
            foundRegion = new Tuple<int, int>(-1, -1);
            foundIndex = -1;
            bool retVal = false;
            for (int i = 0; i < regionsList.Count && !retVal; i++)
            {
                if (peptideStart == peptideStarts.ElementAt(i))
                {
                    Tuple<int, int> l_current = new Tuple<int, int>(regionsList.ElementAt(i).Item1 - peptideStarts.ElementAt(i),
                        regionsList.ElementAt(i).Item2 - peptideStarts.ElementAt(i));
                    Tuple<int, int> r_current = new Tuple<int, int>(findRegion.Item1 - peptideStart, findRegion.Item2 - peptideStart);

                    if (regionsAdjacent(l_current, r_current, sitesMap))
                    {
                        retVal = true;
                        foundRegion = regionsList.ElementAt(i);
                        foundIndex = i;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Example with sites S(3), T(5) and S(8) in that order, lhs (5,5) and rhs (3,3): lhs.Item1
        /// is found at index 1, the site before it is S(3), which ends rhs, so the result is true.
        /// The parentheses keep '(1)' from matching '(12)'. If lhs.Item2 is not found, r_pos stays
        /// -1 and the second test looks at the first site.
        /// </summary>
        private bool regionsAdjacent(Tuple<int, int> lhs, Tuple<int, int> rhs, Dictionary<string, float> sitesMap)
        {
            bool retVal = false;
            int l_pos = -1; // position of left region
            int r_pos = -1; // position of right region
            // Sites are located by their "(slot)" in the keys. Adjacency means rhs ends at the
            // site listed just before lhs starts, or starts at the site listed after the one found
            // for lhs.Item2.
            for (int i = 0; i < sitesMap.Count && (l_pos == -1 || r_pos == -1); i++)
            {
                if (l_pos == -1 && sitesMap.ElementAt(i).Key.Contains("(" + lhs.Item1 + ")"))
                {
                    l_pos = i;
                }
                if (r_pos == -1 && sitesMap.ElementAt(i).Key.Contains("(" + lhs.Item2 + ")"))
                {
                    r_pos = i;
                }
            }
            if (l_pos - 1 >= 0 && sitesMap.ElementAt(l_pos - 1).Key.Contains("(" + rhs.Item2 + ")"))
            {
                retVal = true;
            }
            else if (r_pos + 1 < sitesMap.Count && sitesMap.ElementAt(r_pos + 1).Key.Contains("(" + rhs.Item1 + ")"))
            {
                retVal = true;
            }
            return retVal;
        }


        /*
         * Checks if the given list of regions holds an overlapping tuple with findtuple.
         */
        private bool containsOverlappingRegion(List<Tuple<int, int>> regionsList, Tuple<int, int> findRegion, out Tuple<int, int> foundRegion, out int foundIndex)
        {
            // Returns the first overlapping region in list order, together with its index.
            foundRegion = new Tuple<int, int>(-1, -1);
            foundIndex = -1;
            bool retVal = false;

            for (int i = 0; i < regionsList.Count && !retVal; i++)
            {
                if (regionsOverlap(regionsList.ElementAt(i), findRegion))
                {
                    retVal = true;
                    foundRegion = regionsList.ElementAt(i);
                    foundIndex = i;
                }
            }
            return retVal;
        }


        /*
         * Checks if two regions overlap.
         */
        private bool regionsOverlap(Tuple<int, int> lhs, Tuple<int, int> rhs)
        {
            // Ranges are inclusive, so shared end points count: (3,5) and (5,9) overlap, while
            // (3,5) and (6,9) do not. The three tests cover lhs starting inside rhs, ending inside
            // it, or enclosing it.
            bool retVal = false;

            if (lhs.Item1 <= rhs.Item2 && lhs.Item1 >= rhs.Item1)
            {
                retVal = true;
            }
            else if (lhs.Item2 >= rhs.Item1 && lhs.Item2 <= rhs.Item2)
            {
                retVal = true;
            }
            else if (lhs.Item1 <= rhs.Item1 && lhs.Item2 >= rhs.Item2)
            {
                retVal = true;
            }

            return retVal;
        }


        /*
         * Merges two regions to a bigger one for greater matches.
         * Both overlap and relatively adjacent (1-9 neighbouring).
         */
        private Tuple<int, int> mergeRegions(Tuple<int, int> oldRegion, Tuple<int, int> newRegion)
        {
            // Takes the smaller start and the larger end without checking for a gap, so (3,4) and
            // (8,9) give (3,9).
            Tuple<int, int> newTuple = new Tuple<int, int>(oldRegion.Item1, oldRegion.Item2);

            if (oldRegion.Item1 > newRegion.Item1)
            {
                newTuple = new Tuple<int, int>(newRegion.Item1, oldRegion.Item2);
            }
            if (oldRegion.Item2 < newRegion.Item2)
            {
                newTuple = new Tuple<int, int>(newTuple.Item1, newRegion.Item2);
            }

            return newTuple;
        }


        /*
         * Merges two overlapping sequences to a bigger "full" sequence.
         */
        private string mergeSequences(string oldSequence, string newSequence, int oldIndex, int newIndex)
        {
            // If either sequence contains the other, the longer one is returned unchanged.
            string retVal = "";
            if (oldSequence.Contains(newSequence))
            {
                retVal = oldSequence;
            }
            else if (newSequence.Contains(oldSequence))
            {
                retVal = newSequence;
            }

            if (retVal.Equals(""))
            {
                // The earlier peptide contributes its prefix up to the later start: old 'ABCDEF'
                // at 10 and new 'DEFGH' at 13 give 'ABC' + 'DEFGH'. If the new start is at or past
                // the end of the old sequence, the result stays an empty string.
                if (oldIndex < newIndex)
                {
                    int diff = newIndex - oldIndex;
                    if (diff < oldSequence.Length)
                        retVal = oldSequence.Substring(0, diff) + newSequence;
                }
                else
                {
                    // The new peptide starts first or at the same place. Its prefix is capped at
                    // newSequence.Length - 1 characters, and equal starts give oldSequence.
                    int diff = oldIndex - newIndex;
                    if (diff >= newSequence.Length)
                    {
                        diff = newSequence.Length - 1;
                    }
                    retVal = newSequence.Substring(0, diff) + oldSequence;
                }
            }
            return retVal;
        }

        private void fillStatSiteMap(String AA)
        {
            int count = 0;
            // Adds one to the residue's count and to the overall total: after S, S and T the map
            // is {S: 2, T: 1} and amountPhospho is 3.
            if (statSites.ContainsKey(AA))
            {
                statSites.TryGetValue(AA, out count);
                statSites.Remove(AA);
            }
            amountPhospho++;
            statSites.Add(AA, ++count);
        }

        /*
         * Finds the given motives in the given protein object and its position in the map.
         */
        private void findMotives(Dictionary<int, float> posProbabilityMap, Protein protein, int peptideIndex, bool submitMotive)
        {
            // For each localized slot, takes the protein window around offset peptideIndex + slot.
            // The window is stored unless an entry with equal region, probability and
            // modifications already exists, so an identical window from another accession is not
            // added again.
            int motiveLength = Properties.Settings.Default.MotiveLength;
            foreach (KeyValuePair<int, float> pair in posProbabilityMap)
            {
                if (pair.Value >= upperAmbiguity)
                {
                    // get motive
                    Dictionary<int, Modification> modificationMap;
                    int currentIndex = peptideIndex + pair.Key;
                    string motive = protein.getWithNeighbours(currentIndex, out modificationMap);
                    List<int> modificationPosition = new List<int>();
                    // The site is recorded at offset MotiveLength, the centre of a full window;
                    // addToSubmitMotives reads it from there.
                    modificationPosition.Add(motiveLength);
                    MotiveEntry newEntry = new MotiveEntry(protein.accession, motive, pair.Value, modificationMap, modificationPosition, submitMotive, currentIndex);
                    if (!motives.Contains(newEntry))
                    {
                        motives.Add(newEntry);
                    }
                }
            }
        }

        /*
         * Reads the database for the given accession to determine the whole sequence.
         */
        private string findProtein(string accession, string databasePath, out string proteinName)
        {
            // Spaces are removed and a leading 'REV_' is dropped before matching, so 'REV_P1' is
            // looked up as 'P1'.
            accession = accession.Replace(" ", ""); // remove whitespaces
            if (accession.StartsWith("REV_"))
            {
                accession = Regex.Replace(accession, "^REV_", "");
            }

            long position = 0;

            if (!databaseFormatFound)
            {
                // The header format is judged once, from the first key positions yields. A '>'
                // followed by text without '|' or '_', then one '|' or '_', then uppercase letters
                // or digits, then '|' or whitespace selects NCBI.
                if (Regex.IsMatch(positions.First().Key, "^>[^|_]*[|_]{1}[A-Z0-9]*[|\\s]"))
                {
                    type = DatabaseType.NCBI;
                }
                else
                {
                    type = DatabaseType.Default;
                }
                databaseFormatFound = true;
            }

            if (type == DatabaseType.NCBI)
            {
                // ncbi formatted strings
                string acc1 = "|" + accession + "|";
                string acc2 = "|" + accession + ".";
                string acc3 = "_" + accession + "|"; // REV_ format

                try
                {
                    // An accession matches between pipes, before a version dot or after an
                    // underscore: 'P12345' matches '|P12345|', '|P12345.2' and '_P12345|'.
                    position = positions.First(q => q.Key.Contains(acc1) || q.Key.Contains(acc2) || q.Key.Contains(acc3)).Value;
                }
                catch (Exception)
                {
                    // A missing accession is reported in a message box. position stays 0, so the
                    // record at the start of the file is read.
                    MessageBox.Show("The accession '" + accession + "' is missing in your database");

                }

            }
            else // fasta formatted string
            {
                string acc = ">" + accession;
                try
                {
                    position = positions.First(q => q.Key.Contains(acc)).Value;
                }
                catch (Exception)
                {
                    // In the Default format a missing accession throws instead of showing a
                    // message.
                    throw new ArgumentException("Accession '" + acc + "' was not found in database. Did you load the correct one?");
                }
            }

            string protein = "";
            proteinName = "";

            char current;
            // read from database
            using (FileStream fs = new FileStream(databasePath, FileMode.Open))
            {
                // The file is opened on every call and read one byte at a time, each byte cast to
                // one character.
                fs.Seek(position, SeekOrigin.Begin);

                // read in name of protein
                for (current = (char)fs.ReadByte(); !current.Equals('\n') && !current.Equals('\r') && current != '\uffff'; current = (char)fs.ReadByte())
                {
                    if (!current.Equals('\n') && !current.Equals('\r'))
                    {
                        if (current.Equals((char)1)) // start char in byte
                        {
                            proteinName += ">";
                        }
                        else
                        {
                            proteinName += current.ToString();
                        }
                    }
                }

                // read in protein-data until new header starts
                for (; !current.Equals('>') && current != '\uffff'; current = (char)fs.ReadByte())
                {
                    // The first char here is the line break that ended the header. Line breaks are
                    // dropped, and reading stops at the next '>' or at the end of the file, where
                    // ReadByte gives -1, that is '\uffff'.
                    if (!current.Equals('\n') && !current.Equals('\r'))
                    {
                        // The sequence builds up across all its lines into a single string.
                        protein += current.ToString();
                    }
                }

            }

            return protein;
        }

        /*
         * Parses the given modifications and fills the according maps.
         */
        private Dictionary<string, float> parseSites(Modification[] mods, ref Dictionary<string, float> probabilityMap, ref Dictionary<int, float> posProbabilityMap)
        {
            // every single site and its probability <site, probability>
            Dictionary<string, float> sitesMap = new Dictionary<string, float>();

            // Turns a peptide's modification slots into site keys 'AA(slot)' with their
            // probabilities, keeping only modifications whose Title appears in the ';'-separated
            // ProteinsOfInterest setting. Example: Ser at slot 3 with 99.1 gives 'S(3)' to 99.1 in
            // sitesMap and probabilityMap, and 3 to 99.1 in posProbabilityMap. Null slots are
            // skipped.
            for (int i = 0; i < mods.Length; i++)
            {
                Modification tempMod = mods[i];
                // prohibit modifications which were not set in ProteinsOfInterest settings
                foreach (String setting in Properties.Settings.Default.ProteinsOfInterest.Split(';'))
                {
                    // A title listed twice in the setting makes sitesMap.Add throw
                    // ArgumentException for the same slot.
                    if (tempMod != null && tempMod.Title.Equals(setting))
                    {
                        // redundant entries, if a peptide was found 2+ times in database
                        string key = tempMod.AA.ToString() + "(" + i + ")";
                        float value = tempMod.Probability;

                        // map both positions of a site and its probability
                        sitesMap.Add(key, value);

                        if (probabilityMap.ContainsKey(key)) // if site was already found look for the greater probability
                        {
                            float tempProb = 0;
                            probabilityMap.TryGetValue(key, out tempProb);
                            if (tempProb < value)
                            {
                                // rewrite map
                                probabilityMap.Remove(key);
                                probabilityMap.Add(key, value);

                                posProbabilityMap.Remove(i);
                                posProbabilityMap.Add(i, value);
                            }
                        }
                        else
                        {
                            probabilityMap.Add(key, value);
                            posProbabilityMap.Add(i, value);
                        }
                    }
                }
            }
            return sitesMap;
        }

        /*
         * Adapts the positions from protein level to peptide level.
         * If you want to undo it, just use the negation of peptideIndex.
         */
        private void replacePeptidePosition(int peptideIndex, ref string site)
        {
            // extract position of site
            Match modPos = Regex.Match(site, @"\d+");

            // replace site position to meet the output styles
            site = Regex.Replace(site, @"\d+", ((int.Parse(modPos.ToString()) + peptideIndex) - 1).ToString());
        }


        /// <summary>
        /// Counts every non-null modification on every peptide placement stored in the proteins,
        /// whatever its title or probability. Per title, the key is (accession, start + slot - 1),
        /// and a site covered by two placements counts as one unique occurrence with a total of 2.
        /// One row per title goes into a table at B2 with a pie chart of the unique counts, and
        /// writeAaProb stacks one block per title from column J downward.
        /// </summary>
        private void writeXlsxStatistics()
        {
            // <Title, Map<Tuple<accession, position>, Modification>>
            Dictionary<string, Dictionary<Tuple<string, int>, Tuple<string, int>>> modifications = new Dictionary<string, Dictionary<Tuple<string, int>, Tuple<string, int>>>();
            foreach (KeyValuePair<string, Protein> pair in proteins)
            {
                foreach (KeyValuePair<int, List<Peptide>> pair2 in pair.Value.Peptides)
                {
                    foreach (Peptide peptide in pair2.Value)
                    {
                        for (int i = 0; i < peptide.Modifications.Count(); i++)
                        {
                            if (peptide.Modifications[i] == null)
                                continue;

                            // The inner dictionary is taken out and added back under the same
                            // title after it is updated.
                            string title = peptide.Modifications[i].Title;
                            Dictionary<Tuple<string, int>, Tuple<string, int>> titleDictionary;
                            if (modifications.ContainsKey(title))
                            {
                                titleDictionary = modifications[title];
                                modifications.Remove(title);
                            }
                            else
                            {
                                titleDictionary = new Dictionary<Tuple<string, int>, Tuple<string, int>>();
                            }
                            // Same position rule as the site keys in the main sheet: start + slot
                            // - 1.
                            Tuple<string, int> key = new Tuple<string, int>(pair.Value.accession, pair2.Key + i - 1);
                            if (titleDictionary.ContainsKey(key))
                            {
                                titleDictionary[key] = new Tuple<string, int>(titleDictionary[key].Item1, titleDictionary[key].Item2 + 1);
                            }
                            else
                            {
                                titleDictionary.Add(key, new Tuple<string, int>(peptide.Modifications[i].AA.ToString(), 1));

                            }
                            modifications.Add(title, titleDictionary);
                        }
                    }
                }
            }
            // Later SpreadsheetLight calls write into this new sheet.
            sl.AddWorksheet("Statistics");

            // start writing from here
            int beginRow = 2;

            // data table for modifications
            DataTable modificationsDataTable = new DataTable();
            modificationsDataTable.Columns.Add("Modification");
            modificationsDataTable.Columns.Add("Unique Occurences", typeof(int));
            modificationsDataTable.Columns.Add("Occurences", typeof(int));

            foreach (KeyValuePair<string, Dictionary<Tuple<string, int>, Tuple<string, int>>> pair in modifications)
            {
                DataRow row = modificationsDataTable.NewRow();
                row[0] = pair.Key;
                // Unique occurrences are the distinct positions, and occurrences add up their
                // counts.
                row[1] = pair.Value.Keys.Count;
                row[2] = pair.Value.Sum(q => q.Value.Item2);

                modificationsDataTable.Rows.Add(row);
            }

            // write modifications Data Table to worksheet
            sl.ImportDataTable(beginRow, beginRow, modificationsDataTable, true);

            // create pie-chart for overview
            SLChart chart = sl.CreateChart(beginRow, beginRow, beginRow + modificationsDataTable.Rows.Count, beginRow + 1);
            // The data range runs from row 2 to row 2 + n over columns B and C: the title and
            // Unique Occurences columns with their header.
            chart.SetChartType(SLPieChartType.Pie);
            chart.ChartName = "Distribution of unique Modifications";

            // The chart starts n + 3 rows below beginRow and spans 17 rows, so it moves down as
            // the table grows.
            chart.SetChartPosition(beginRow + modificationsDataTable.Rows.Count + 3, beginRow - 1, beginRow + modificationsDataTable.Rows.Count + 20, 9);
            sl.InsertChart(chart);

            // withdraw auxiliary variables for next table
            int currentRow = beginRow;
            int currentColumn = 10; // column J
            foreach (KeyValuePair<string, Dictionary<Tuple<string, int>, Tuple<string, int>>> pair in modifications)
            {
                // currentRow is passed by reference, so each block starts below the previous one.
                writeAaProb(ref currentRow, currentColumn, pair);
            }
        }

        /*
         * Write data for a specific modifications.
         */
        private void writeAaProb(ref int startrow, int column, KeyValuePair<string, Dictionary<Tuple<string, int>, Tuple<string, int>>> valuePair)
        {
            // Writes one block for a modification title. The title goes at (startrow, column) and
            // a table of residue, unique and total counts sits two rows lower. A clustered bar
            // chart of the unique counts goes to its right, inside a thick border over columns
            // column to column + 8. Example with startrow 2 and two residues: title in row 2,
            // header in row 4, data in rows 5 and 6, border over rows 2 to 7, and startrow comes
            // back as 9.
            DataTable dt = new DataTable();
            dt.Columns.Add("AA");
            dt.Columns.Add("Unique Occurences", typeof(int));
            dt.Columns.Add("Occurences", typeof(int));

            int top = startrow, left = column;
            int bottom = startrow + 2, right = column + 4;
            int right2 = right + 4;
            int bottomData = top - 1;
            int bottom2 = top + 3;
            int columnData = column;
            int column2 = column + 1;
            int datastartrow = startrow + 2;

            // amount sum up
            int currentRow = datastartrow;
            // For each residue: unique is the number of positions holding it, and total is the sum
            // of their counts.
            foreach (string s in valuePair.Value.Select(q => q.Value.Item1).Distinct()) // all different modifications present in a mod title
            {
                DataRow row = dt.NewRow();
                row[0] = s;
                row[1] = valuePair.Value.Count(q => q.Value.Item1 == s);
                row[2] = valuePair.Value.Where(q => q.Value.Item1 == s).Sum(q => q.Value.Item2);
                dt.Rows.Add(row);
                bottom2++;
                currentRow++;
            }


            // label the chart from above
            sl.SetCellValue(startrow, column, valuePair.Key);


            // write the data of the modifications
            sl.ImportDataTable(datastartrow, left, dt, true);

            // init bar chart
            SLChart chart = sl.CreateChart(datastartrow, columnData, currentRow, column2);
            // The data range covers the header and all data rows of the residue and Unique
            // Occurences columns.
            chart.SetChartType(SLBarChartType.ClusteredBar);
            // The chart spans rows startrow - 1 to bottom2 and columns column + 4 to column + 8.
            chart.SetChartPosition(bottomData, right, bottom2, right2);
            // A minor unit of 1 suits the whole-number counts.
            chart.PrimaryValueAxis.MinorUnit = 1;
            sl.InsertChart(chart);


            // create border styles
            SLStyle topBorderStyle = new SLStyle();
            topBorderStyle.SetTopBorder(BorderStyleValues.Thick, Color.Black);

            SLStyle bottomBorderStyle = new SLStyle();
            bottomBorderStyle.SetBottomBorder(BorderStyleValues.Thick, Color.Black);

            SLStyle leftBorderStyle = new SLStyle();
            leftBorderStyle.SetLeftBorder(BorderStyleValues.Thick, Color.Black);

            SLStyle rightBorderStyle = new SLStyle();
            rightBorderStyle.SetRightBorder(BorderStyleValues.Thick, Color.Black);


            // black rectangle around chart
            sl.SetCellStyle(top, columnData, top, right2, topBorderStyle);
            // bottom2 is startrow + 3 plus one per residue, the last row inside the border.
            sl.SetCellStyle(bottom2, columnData, bottom2, right2, bottomBorderStyle);
            sl.SetCellStyle(top, columnData, bottom2, columnData, leftBorderStyle);
            sl.SetCellStyle(top, right2, bottom2, right2, rightBorderStyle);

            // Leaves two empty rows after the last data row before the next block.
            startrow = currentRow + 3;
        }


        /*
         * Saves the current excel document.
         */
        private void saveXlsx(string filename)
        {
            // SaveAs writes the whole workbook, including all sheets and charts, in one step.
            sl.SaveAs(filename);
        }
    }
}
