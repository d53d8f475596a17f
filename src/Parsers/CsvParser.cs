/*
 * Reads a delimited text export into peptides and the proteins they map to. parseFirstLine must
 * run first: it detects the delimiter, reads the header row and fills the inherited ptmRs flag and
 * diffModifications column map. parseFile then reopens the file, finds the required columns by
 * their configured header names and asks the caller to confirm unusual layouts. It turns each data
 * row with an accession and a site value into a Peptide keyed to the row's raw cells. Every line
 * is cut by customSplit using the shared delimiter field.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using ProteinPhosphoList.Types;
using System.Windows.Forms;
using ProteinPhosphoList.UI;
using System.ComponentModel;



namespace ProteinPhosphoList.Parsers
{
    class CsvParser : IParser
    {
        /// <summary>
        /// Shared by parseFile, parseFirstLine and detectDelimiter; each opens it in its own using
        /// block, so between calls it holds a disposed reader.
        /// </summary>
        private StreamReader reader;
        /// <summary>
        /// Tab only until parseFirstLine replaces it with the detected character, which is '\0'
        /// when no candidate was seen.
        /// </summary>
        private char delimiter = '\t';

        /// <summary>
        /// Only stores the settings in the inherited fields; no file is opened until parseFirstLine
        /// or parseFile runs.
        /// </summary>
        public CsvParser(string inputfilePath, string headerAcc, string headerSeq, string headerPRS, string headerMod,Program caller, BackgroundWorker worker)
        {
            this.inputfilePath = inputfilePath;
            this.headerAcc = headerAcc;
            this.headerSeq = headerSeq;
            this.headerPRS = headerPRS;
            this.headerMod = headerMod;
            this.caller = caller;
            this.worker = worker;
            Headers = new List<string>();
        }

        public override Dictionary<Peptide, List<string>> parseFile(out Dictionary<string, Protein> proteins)
        {
            string row = string.Empty;
            string[] split = null;

            int iOfAccessions = -1;
            int iOfSequences = -1;
            int iOfPRS = -1;
            int iOfMSR = -1;
            int iOfMod = -1;

            Dictionary<Peptide, List<string>> peptides = new Dictionary<Peptide, List<string>>();
            proteins = new Dictionary<string, Protein>();
            using (reader = File.OpenText(inputfilePath))
            {
                row = reader.ReadLine();
                split = customSplit(row);
                // When the delimiter does not occur in the header, Split returns the whole line as
                // one cell. For example, a tab-separated header read with ',' or with '\0' ends
                // here before any column lookup.
                if (split.Length == 1)
                {
                    throw new LanguageSettingException();
                }


                IParser.lineCounter++;

                // Header cells are compared whole and case-sensitively; for a repeated name the
                // later column index wins, and a cell matching headerAcc is not tested against the
                // other names.
                for (int i = 0; i < split.Length; i++)
                {
                    if (split[i].Equals(headerAcc))
                    {
                        iOfAccessions = i;
                    }
                    else if (split[i].Equals(headerSeq))
                    {
                        iOfSequences = i;
                    }
                    else if (split[i].Equals(headerPRS))
                    {
                        iOfPRS = i;
                    }
                    else if (split[i].Equals("# PSMs"))
                    {
                        iOfMSR = i;
                    }
                    else if (split[i].Equals(headerMod))
                    {
                        iOfMod = i;
                    }
                }

                if (iOfAccessions == -1)
                {
                    throw new FormatException("Couldn't find the accession column");
                }
                if (iOfSequences == -1)
                {
                    throw new FormatException("Unable to find the sequence");
                }
                if (iOfPRS == -1)
                {
                    string message = "Unable to find the column with the site probabilities. I searched for '" + headerPRS + "'. Please check your input file if you find a simmilar column (Common Values: 'Phospho Site Probabilities', 'pRS Probabilities')";
                    throw new FormatException(message);
                }
                if (iOfMod == -1)
                {
                    throw new FormatException("Unable to find the mascot column");
                }

                // Starts as Yes so that without a '# PSMs' column the check passes; the layer
                // check inside the loop reuses this variable.
                DialogResult dialogResult = DialogResult.Yes;
                if (!(iOfMSR == -1))
                {
                    dialogResult = caller.showFormatInformationMessage("Peptide groups are activated. Do you want to continue anyway?");
                }

                if (dialogResult.Equals(DialogResult.No))
                {
                    throw new FormatException("PSMActivated");
                }

                string pathPAMap = PaMap.getPositionAccessionMapPath();

                // Each later line is one data row; cancellation is polled per row, and the thrown
                // exception leaves the using block, which closes the file.
                while ((row = reader.ReadLine()) != null)
                {
                    if (worker.CancellationPending)
                    {
                        throw new OperationCanceledException();
                    }

                    IParser.lineCounter++;

                    split = customSplit(row);

                    string currentLine = split[iOfAccessions];
                    // The upper-cased sequence becomes the Peptide string, and its length sizes
                    // every modification array built below.
                    string currentPeptideString = split[iOfSequences].ToUpper();
                    string currentSite = split[iOfPRS];
                    string currentMod = split[iOfMod];

                    // The prefix strip turns a run holding "REV" into "REV_", so each decoy
                    // accession of a group keeps its own mark.
                    currentLine = Regex.Replace(currentLine, @"\w+_", prefix => prefix.Value.Contains("REV") ? "REV_" : "");

                    // lineCounter is shared across parsers; createList sets it to zero before each
                    // parse, so this check refers to rows 3 and 4.
                    if (IParser.lineCounter == 3 || IParser.lineCounter == 4)
                    {
                        // A row whose second cell reads 'Accession' is taken as a repeated header
                        // of a nested layer. The user is asked, and No aborts with the code
                        // 'Layers'; otherwise dialogResult keeps its earlier Yes.
                        if (split[1].Equals("Accession"))
                        {
                            dialogResult = caller.showFormatInformationMessage("More than one layer is being used in the input file. Do you want to continue anyway?");
                        }
                        if (dialogResult.Equals(DialogResult.No))
                        {
                            throw new FormatException("Layers");
                        }
                    }

                    // Rows with an empty accession or an empty site-probability cell are skipped
                    // without error.
                    if (!currentLine.Equals("") && !currentSite.Equals(""))
                    {
                        Modification[] modArray;
                        List<Modification[]> addMods = new List<Modification[]>();


                        // With a ptmRS header only the site-probability column is parsed;
                        // otherwise one array is built per column that parseFirstLine collected.
                        if (ptmRs)
                        {
                            addMods.Add(parsePtmRsModification(split[iOfPRS], currentPeptideString.Length));
                        }
                        else
                        {
                            foreach (string modificationName in diffModifications.Keys)
                            {
                                addMods.Add(parseVariableModification(split[diffModifications[modificationName]], currentPeptideString.Length, modificationName));
                            }
                        }

                        // At least one array must be present here; the first becomes the merge
                        // base. Remove finds it by reference, so only that array is taken out of
                        // the list.
                        modArray = addMods[0];
                        addMods.Remove(modArray);

                        Modification[] finalModifications = mergeModifications(modArray, addMods);

                        Peptide currentPeptide = new Peptide(currentPeptideString, finalModifications);

                        // Accessions in one cell are separated by ';'. Each is recorded on the
                        // peptide, and the protein table gets one entry per distinct accession,
                        // shared by all peptides naming it.
                        foreach (string accession in currentLine.Split(';').ToList())
                        {
                            currentPeptide.ProteinIndices.Add(accession);
                            if (!proteins.ContainsKey(accession))
                            {
                                Protein new_protein = new Protein(accession);
                                proteins.Add(accession, new_protein);
                            }
                        }

                        // Dictionary.Add throws ArgumentException if a key equal under Peptide's
                        // own equality is already present.
                        peptides.Add(currentPeptide, split.ToList());
                    }
                    
                }
                return peptides;
            }
        }

        /// <summary>
        /// Builds a position-indexed array of length + 2: slot 0 holds an N-terminal entry, slots 1
        /// to length the residues, and slot length + 1 a C-terminal entry. In a residue entry the
        /// first digit run is the site and the text in the first parentheses is the name, so
        /// 'S5(Phospho)' puts Phospho on 'S' at slot 5. Each new name is appended once to
        /// MascotModifications.
        /// </summary>
        private Modification[] parseMascotModifications( string modifications,int length)
        {
            List<string> modificationList = modifications.Split(';').ToList();
            Modification[] CurModArray = new Modification[length + 2];
            foreach (string curMod in modificationList)
            {
                if (curMod.Contains("N-Term"))
                {
                    string name = Regex.Match(curMod, @"\(([^)]*)\)").Groups[1].Value;
                    char residue = curMod[0];
                    name.Replace("(", string.Empty);
                    name.Replace(")", string.Empty);
                    CurModArray[0] = new Modification(name, residue, 100, true, true, false, 1);
                    if (!MascotModifications.Contains(name)) MascotModifications.Add(name);
                }
                else if (curMod.Contains("C-Term"))
                {
                    string name = Regex.Match(curMod, @"\(([^)]*)\)").Groups[1].Value;
                    char residue = curMod[0];
                    name.Replace("(", string.Empty);
                    name.Replace(")", string.Empty);
                    CurModArray[length + 1] = new Modification(name, residue, 100, true, false, true, 1);
                    if (!MascotModifications.Contains(name)) MascotModifications.Add(name);
                }
                else
                {
                    int site = Int32.Parse(Regex.Match(curMod, @"\d+").Value);
                    string name = Regex.Match(curMod, @"\(([^)]*)\)").Groups[1].Value;
                    char residue = curMod[0];
                    // Entries after the first keep the space that follows ';', as in '
                    // S5(Phospho)', so the residue is read from the next character.
                    if (residue.Equals(' ')) residue = curMod[1];
                    name.Replace("(", string.Empty);
                    name.Replace(")", string.Empty);
                    CurModArray[site] = new Modification(name, residue, 100, false, false, false, 1);
                    if (!MascotModifications.Contains(name)) MascotModifications.Add(name);
                }
            }

            return CurModArray;
        }

        /// <summary>
        /// Must run before parseFile, which relies on the delimiter, ptmRs and diffModifications
        /// set here. Delimiter detection runs outside the try, so its I/O errors pass through
        /// unchanged. Any failure while reading or classifying headers, including a duplicate
        /// diffModifications key, becomes a FileLoadException.
        /// </summary>
        public override List<string> parseFirstLine()
        {
            
            List<string> modifications = new List<string>();
            delimiter = detectDelimiter(inputfilePath);
            try
            {
                using (reader = File.OpenText(inputfilePath))
                {
                    string line = reader.ReadLine();

                    Headers = customSplit(line).ToList();

                    for (int i = 0; i < Headers.Count; i++)
                    {
                        if (Headers[i].Contains("AnyPTM"))
                        {
                            // The match includes the ': ' before the name, which Substring(2)
                            // drops; a header containing 'AnyPTM: Oxidation' maps 'Oxidation' to
                            // column i. A header without that pattern gives an empty match, and
                            // Substring(2) throws.
                            diffModifications.Add(Regex.Match(Headers[i], @":\s([^\s]*)").Value.Substring(2), i);
                        }
                        else if (Headers[i].Contains("ptmRS"))
                        {
                            ptmRs = true;
                        }
                        else if (Headers[i].Contains("Best") && Headers[i].Contains("Probabilities"))
                        {
                            continue;
                        }
                        else if (Headers[i].Contains("Probabilities"))
                        {
                            // The first whitespace-free token names the modification; 'Phospho
                            // Site Probabilities' yields 'Phospho', which is both returned and
                            // mapped to column i.
                            modifications.Add(Regex.Match(Headers[i], @"^[^\s]*").Value);
                            diffModifications.Add(Regex.Match(Headers[i], @"^[^\s]*").Value, i);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw new FileLoadException("Unable to parse headers");
            }
            return modifications;
        }

        /// <summary>
        /// Counts ',', ';' and tab outside quoted fields, over twenty line breaks or up to end of
        /// file. A quote opens a quoted field only at a line or field start, and inside that field
        /// a doubled quote is consumed as one literal quote. IndexOf returns the first maximum, so
        /// ties go to the earlier candidate: 'a;b,c' counts 1, 1, 0 and returns ','.
        /// </summary>
        private char detectDelimiter(string filename)
        {
            const int rowsForChecking = 20;

            List<char> delimiters = new List<char> { ',', ';', '\t' };
            IList<int> counts = new int[delimiters.Count];

            int currentChar;
            int bodyRow = 0;
            bool escape = false;
            bool newLine = true;


            using (reader = File.OpenText(inputfilePath))
            {
                while (bodyRow < rowsForChecking)
                {

                    currentChar = reader.Read();
                    switch (currentChar)
                    {
                        case -1:
                            bodyRow = rowsForChecking;
                            break;
                        case '"':
                            if (escape)
                            {
                                if (reader.Peek() != '"')
                                {
                                    escape = false;
                                }
                                else
                                {
                                    reader.Read();
                                }
                            }
                            else if (newLine)
                            {
                                escape = true;
                            }
                            break;
                        // A line break inside a quoted field is not counted as a row. Outside one,
                        // continue skips the reset below, so the next character starts a field.
                        case '\n':
                            if (!escape)
                            {
                                bodyRow++;
                                newLine = true;
                                continue;
                            }
                            break;
                        default:
                            if (!escape)
                            {
                                int index = delimiters.IndexOf((char)currentChar);
                                if (index != -1)
                                {
                                    counts[index]++;
                                    // A delimiter outside quotes also marks a field start, so a
                                    // quote right after it can open a quoted field.
                                    newLine = true;
                                    continue;
                                }
                            }
                            break;
                    }
                    // Any other character clears the field-start state, so a quote in the middle
                    // of a field does not open one.
                    if (newLine) newLine = false;
                }
            }

            var max = counts.Max();
            if (max == 0) return '\0';
            return delimiters[counts.IndexOf(max)];
        }

        /// <summary>
        /// Lines without quotes use a plain split on the detected delimiter. Quoted lines split on
        /// the delimiter outside quotes and toggle on every quote, so a doubled quote leaves no
        /// quote character in the field.
        /// </summary>
        private string[] customSplit(string line)
        {
            // Both paths keep empty cells, so cell indexes line up with the header; with ',' the
            // line 'a,"b,c",d' gives 'a', 'b,c' and 'd'.
            if (!line.Contains("\"")) return line.Split(delimiter);

            List<string> splitResult = new List<string>();
            StringBuilder currentColumn = new StringBuilder();
            bool escapeComma = false;

            foreach (char letter in line)
            {
                switch (letter)
                {
                    case ('"'):
                        escapeComma = !escapeComma;
                        continue;
                    default:
                        if (letter == delimiter && !escapeComma)
                        {
                            splitResult.Add(currentColumn.ToString());
                            currentColumn.Clear();
                            continue;
                        }
                        break;
                }
                currentColumn.Append(letter);
            }
            // The text after the last delimiter is always added, so n delimiters outside quotes
            // yield n + 1 cells.
            splitResult.Add(currentColumn.ToString());
            return splitResult.ToArray();
        }

        
    }
}
