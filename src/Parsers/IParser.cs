/*
 * Abstract base for parsers that turn an input file into peptides mapped to string lists, plus
 * proteins by key, through parseFile and parseFirstLine, which subclasses supply. The shared
 * helpers turn semicolon-separated modification text into arrays indexed by residue position, then
 * merge several such arrays with a base result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using ProteinPhosphoList.Types;
using ProteinPhosphoList.UI;

namespace ProteinPhosphoList.Parsers
{
    abstract class IParser
    {
        protected string inputfilePath ;
        /// <summary>
        /// Static, so one count is shared by every parser instance.
        /// </summary>
        public static int lineCounter = 0;

        protected string headerAcc ;
        protected string headerSeq ;
        protected string headerPRS ;
        protected string headerMod ;

        protected Program caller;
        protected BackgroundWorker worker;

        public List<string> Headers { get; set; }

        protected List<string> MascotModifications { get; set; }

        protected IParser()
        {
            
        }

        public abstract Dictionary<Peptide, List<string>> parseFile(out Dictionary<string, Protein> proteins);

        public abstract List<string> parseFirstLine();

        protected bool ptmRs = false;

        protected Dictionary<string, int> diffModifications = new Dictionary<string, int>();

        protected Modification[] parseVariableModification(string modifications, int length, string modName)
        {
            // Two extra slots let position indexes run from 0 to length+1 without overflow.
            var modif = new Modification[length+2];
            List<string> tokens = modifications.Split(';').ToList();

            foreach (string s in tokens)
            {
                // Tokens without a parenthesis are skipped, and a later token at the same index
                // overwrites an earlier one.
                if (s.Contains("("))
                {
                    char residue = s[0];
                    if (residue == ' ')
                        residue = s[1];
                    // For " S(5): 98.5", the residue is S after skipping the leading space, the
                    // index is 5 from the parentheses, and the probability is 98.5. Int32.Parse
                    // throws if no parenthesised number is found.
                    int idx = Int32.Parse(Regex.Match(s, @"\(([^)]*)\)").Groups[1].Value);
                    float probability = float.Parse(Regex.Match(s, @":\s([0-9.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
                    modif[idx] = new Modification(modName, residue, probability, false, false, false, 1);
                }
            }

            return modif;
        }

        protected Modification[] parsePtmRsModification(string modifications, int length)
        {
            var modif = new Modification[length+2];
            List<string> tokens = modifications.Split(';').ToList();
            foreach (string s in tokens)
            {
                if (s.Contains("("))
                {
                    char residue = s[0];
                    if (residue == ' ')
                        residue = s[1];
                    // Here the index is the digits before the parenthesis and the name is inside
                    // it, so "S12(Phospho): 99.1" gives index 12, name Phospho and probability
                    // 99.1.
                    int idx = Int32.Parse(Regex.Match(s, @"\w(\d+)[\(]").Groups[1].Value);
                    float probability = float.Parse(Regex.Match(s, @":\s([0-9.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
                    string modName = Regex.Match(s, @"\(([^)]+)\)").Groups[1].Value;
                    modif[idx] = new Modification(modName, residue, probability, false, false, false, 1);
                }
            }

            return modif;
        }


        protected Modification[] mergeModifications(Modification[] mascotResult, List<Modification[]> otherModifications)
        {
            var result = new Modification[mascotResult.Length];
            bool isStillEmpty = true;
            for (int i = 0; i < mascotResult.Length; i++)
            {
                isStillEmpty = true;
                // At each position the first non-null entry in list order wins, and later ones
                // only log "Ambiguity". Every array must be at least as long as mascotResult.
                foreach (Modification[] modif in otherModifications)
                {
                    if (modif[i] != null)
                    {
                        if (isStillEmpty)
                        {
                            result[i] = modif[i];
                            isStillEmpty = false;
                        }
                        else
                        {
                            Console.WriteLine("Ambiguity");
                        }
                    }
                }
                // The mascot entry fills a position only when no other array has one there.
                if (isStillEmpty && mascotResult[i] != null)
                {
                    result[i] = mascotResult[i];
                }
            }
            return result;
        }

    }
}
