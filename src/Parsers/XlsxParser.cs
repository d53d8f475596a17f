/*
 * Reads the first worksheet of a workbook through ExcelDataReader and turns its rows into peptides
 * and proteins, following the same steps as the delimited-text parser. parseFirstLine reads the
 * header row and sets the inherited ptmRs flag and diffModifications column map. parseFile then
 * reopens the workbook, finds the required columns by header name, confirms unusual layouts with
 * the caller and builds one Peptide per row that has accessions and site data. Both methods get
 * rows as string lists from readLine.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using ExcelDataReader;
using ProteinPhosphoList.Types;
using System.Windows.Forms;
using ProteinPhosphoList.UI;
using System.ComponentModel;

namespace ProteinPhosphoList.Parsers
{
    /// <summary>
    /// Parses a workbook export (.xlsx or .xls); the first row is the header and each later row
    /// is one peptide entry.
    /// </summary>
    class XlsxParser : IParser
    {
        /// <summary>
        /// Only stores the settings in the inherited fields; each parse method opens the workbook
        /// itself.
        /// </summary>
        public XlsxParser(string inputfilePath, string headerAcc, string headerSeq, string headerPRS, string headerMod, Program caller, BackgroundWorker worker)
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
            Dictionary<Peptide, List<string>> peptides = new Dictionary<Peptide, List<string>>();
            proteins = new Dictionary<string, Protein>();

            List<Modification[]> addMods;
            Modification[] modArray;
            Peptide currentPeptide;
            Protein currentProtein;

            string currentLine = string.Empty;

            int iOfAccessions = -1;
            int iOfSequences = -1;
            int iOfPRS = -1;
            int iOfMSR = -1;
            int iOfMod = -1;

            using (var reader = ExcelReaderFactory.CreateReader(File.OpenRead(inputfilePath)))
            {
                
                List<string> line = readLine(reader);
                // readLine returns null only when no row can be read, so an empty first sheet
                // stops here.
                if (line == null) throw new FormatException("Unable to parse input file. Is it empty?");

                IParser.lineCounter++;

                // Cells are matched whole against the configured names; for a repeated name the
                // later column wins.
                for (int i = 0; i < line.Count; i++)
                {
                    if (line[i].Equals(headerAcc))
                    {
                        iOfAccessions = i;
                    }
                    else if (line[i].Equals(headerSeq))
                    {
                        iOfSequences = i;
                    }
                    else if (line[i].Equals(headerPRS))
                    {
                        iOfPRS = i;
                    }
                    else if (line[i].Equals("# PSMs"))
                    {
                        iOfMSR = i;
                    }
                    else if (line[i].Equals(headerMod))
                    {
                        iOfMod = i;
                    }
                }

                // Accession, sequence, site-probability and modification columns are all required;
                // '# PSMs' only triggers the confirmation below, where No aborts with the code
                // 'PSMActivated'.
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

                // \x01 becomes '>' in every cell before any other use, and cancellation is checked
                // per row; the throw leaves the using block.
                while ((line = readLine(reader)) != null)
                {
                    line = line.Select(q => q.Replace("\x01", ">")).ToList();
                    if (worker.CancellationPending)
                    {
                        throw new OperationCanceledException();
                    }

                    IParser.lineCounter++;

                    // Blank cells arrive from readLine as empty strings, so these reads never give
                    // null.
                    currentLine = line[iOfAccessions];
                    string currentPeptideString = line[iOfSequences].ToUpper();
                    string currentSite = line[iOfPRS];
                    string currentMod = line[iOfMod];

                    // Removes every run of word characters ending in '_', e.g. "sp_P12345" becomes
                    // "P12345"; a run holding "REV" becomes "REV_", so each decoy accession of a
                    // group keeps its own mark, e.g. "REV_sp_P12345" becomes "REV_P12345".
                    currentLine = Regex.Replace(currentLine, @"\w+_", prefix => prefix.Value.Contains("REV") ? "REV_" : "");

                    if (line[1] == null)
                    {
                        Console.WriteLine("null");
                    }

                    // The counter rises once for the header and once per row before this test, so
                    // from a start of zero, 3 and 4 are the second and third data rows. A second
                    // cell reading 'Accession' there is taken as a nested layer's header, and No
                    // aborts with 'Layers'.
                    if (IParser.lineCounter == 3 || IParser.lineCounter == 4)
                    {
                        if (line[1].Equals("Accession"))
                        {
                            dialogResult = caller.showFormatInformationMessage("More than one layer is being used in the input file. Do you want to continue anyway?");
                        }
                        if (dialogResult.Equals(DialogResult.No))
                        {
                            throw new FormatException("Layers");
                        }
                    }

                    // Rows lacking an accession or a site-probability value are skipped.
                    if (!currentLine.Equals("") && !currentSite.Equals(""))
                    {
                        addMods = new List<Modification[]>();

                        // With a ptmRS header only that column is parsed; otherwise one array is
                        // built per column collected by parseFirstLine. At least one array is
                        // needed, since the first is taken as the merge base and removed by
                        // reference.
                        if (ptmRs)
                        {
                            addMods.Add(parsePtmRsModification(line[iOfPRS], currentPeptideString.Length));
                        }
                        else
                        {
                            foreach (string modificationName in diffModifications.Keys)
                            {
                                addMods.Add(parseVariableModification(line[diffModifications[modificationName]], currentPeptideString.Length, modificationName));
                            }
                        }

                        modArray = addMods[0];
                        addMods.Remove(modArray);

                        Modification[] finalModifications = mergeModifications(modArray, addMods);

                        currentPeptide = new Peptide(currentPeptideString, finalModifications);

                        // Accessions are ';'-separated; each distinct one gets a single Protein
                        // entry shared by all peptides naming it.
                        foreach (string accession in currentLine.Split(';').ToList())
                        {
                            currentPeptide.ProteinIndices.Add(accession);
                            if (!proteins.ContainsKey(accession))
                            {
                                currentProtein = new Protein(accession);
                                proteins.Add(accession, currentProtein);
                            }
                        }

                        // The value is a copy of the row's cells; an equal Peptide already present
                        // makes Add throw.
                        peptides.Add(currentPeptide, line.ToList());
                    }
                }
            }
            return peptides;
        }

        /// <summary>
        /// Must run before parseFile, which reads the ptmRs flag and diffModifications map set
        /// here. An unreadable file, an empty sheet, an 'AnyPTM' header without ': name' or a
        /// duplicate modification key all end as FileLoadException. For a 'Probabilities' header
        /// the first token names the modification, so 'Phospho Site Probabilities' gives 'Phospho',
        /// which is both returned and mapped to column i.
        /// </summary>
        public override List<string> parseFirstLine()
        {
            List<string> modifications = new List<string>();
            try
            {
                using (var reader = ExcelReaderFactory.CreateReader(File.OpenRead(inputfilePath)))
                {
                    Headers = readLine(reader);

                    for (int i = 0; i < Headers.Count; i++)
                    {
                        if (Headers[i].Contains("AnyPTM"))
                        {
                            diffModifications.Add(Regex.Match(Headers[i], @":\s([^\s]*)").Value.Substring(2), i);
                        }
                        else if (Headers[i].Contains("ptmRS"))
                        {
                            ptmRs = true;
                            continue;
                        }
                        else if (Headers[i].Contains("Best") && Headers[i].Contains("Probabilities"))
                        {
                            continue;
                        }
                        else if (Headers[i].Contains("Probabilities"))
                        {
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
        /// Advances one row and returns every cell as text, with empty cells as empty strings and
        /// other values in their ToString form; returns null after the last row.
        /// </summary>
        private List<string> readLine(IExcelDataReader reader)
        {
            if (reader.Read())
            {
                return Enumerable.Range(0, reader.FieldCount)
                  .Select(i => reader.GetValue(i)?.ToString() ?? string.Empty)
                  .ToList();
            }
            return null;
        }
    }
}
