/*
 * Represents a protein sequence with the peptides mapped onto it, keyed by their 1-based start
 * position. addPeptide fills the Peptides map. getWithNeighbours then cuts a window around a
 * residue and gathers confident modifications from overlapping peptides into it. The static
 * counters are shared by all instances and grow whenever two peptides disagree about a
 * modification at the same window offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ProteinPhosphoList.Types
{
    class Protein
    {
        public String sequence { get; set; }
        public String name { get; set; }
        public String accession { get; set; }
        /// <summary>
        /// Maps a 1-based start position in sequence to each distinct peptide starting there.
        /// </summary>
        public Dictionary<int, List<Peptide>> Peptides;

        #region static
        /// <summary>
        /// Tallies across all getWithNeighbours calls: missmatch counts differing titles, and
        /// diffProb counts equal titles with differing probabilities.
        /// </summary>
        public static int missmatch { get; set; }
        public static int diffProb { get; set; }
        #endregion

        public Protein(String acc)
        {
            name = String.Empty;
            sequence = String.Empty;
            Peptides = new Dictionary<int, List<Peptide>>();
            accession = acc;
        }

        public Protein(String sequence, String accession)
        {
            name = String.Empty;
            this.sequence = sequence;
            this.accession = accession;
            Peptides = new Dictionary<int, List<Peptide>>();
        }

        /// <summary>
        /// Shares rhs's Peptides dictionary instead of copying it, so peptides added through either
        /// object show up in both.
        /// </summary>
        public Protein(Protein rhs)
        {
            this.accession = rhs.accession;
            this.name = rhs.name;
            this.sequence = rhs.sequence;
            this.Peptides = rhs.Peptides;
        }

        /// <summary>
        /// Returns the residues from position - MotiveLength to position + MotiveLength, with
        /// position as a 0-based index, clipped at both ends of the sequence. modifications
        /// receives the confident modifications keyed by their offset in the returned string.
        /// </summary>
        public string getWithNeighbours(int position, out Dictionary<int,Modification> modifications)
        {

            int motiveLength = Properties.Settings.Default.MotiveLength;
            int start = position - motiveLength; //muss immer von der Mitte aus lesen ....
            int length = 2 * motiveLength + 1;

            int normalMotiveLength = motiveLength;
            modifications = new Dictionary<int, Modification>();
            // With MotiveLength 7 and position 3, start is -4, so length becomes 11 and start
            // becomes 0, keeping position at index 3.
            if (start < 0)
            {
                normalMotiveLength = motiveLength + start;
                length = 2 * motiveLength + 1 + start;//start ist hier negativ eigentlich gewollt
                start = 0;
            }
            if (start + length >= sequence.Length)
            {
                length = sequence.Length - start;
            }

            string output = sequence.Substring(start, length);
            Modification[] mods = new Modification[length];
            // geht jede Peptide durch die innerhalb der länge (s.o.) das Protein vorhanden ist

            List<int> peptidesInFrame = Peptides.Where(w => w.Key <= start+length).Select(w => w.Key).ToList();
            // Only peptides starting at or before the window's end are examined, and of those,
            // only ones whose end reaches the window start.
            if (peptidesInFrame.Any())
            {
                foreach (int peptidesKey in peptidesInFrame)
                {
                    List<Peptide> peptidesOnPosition;
                    Peptides.TryGetValue(peptidesKey, out peptidesOnPosition);
                    foreach (Peptide pep in peptidesOnPosition.Where(w => 
                            !(peptidesKey + w.Sequence.Length < start)))
                    {
                        // pepPosition is the 1-based protein position of residue i, so the check
                        // below keeps only residues at or after start.
                        int pepPosition = peptidesKey;
                        for (int i = 1; i <= pep.Sequence.Length; i++)
                        {
                            // Peptide keys and pepPosition are 1-based, start is 0-based.
                            // Probabilities are on a 0-100 scale, so UpperAmbiguity is scaled by
                            // 100 to compare.
                            if(pepPosition++ > start && pep.Modifications[i] != null && pep.Modifications[i].Probability >= Properties.Settings.Default.UpperAmbiguity * 100)
                            {
                                // The offset peptidesKey - start + i - 2 places the residue in the
                                // window. For example, with start 10, key 12 and i 1, the residue
                                // is protein index 11 and window offset 1. Offsets at or past
                                // length are dropped.
                                if (!(peptidesKey - start + i - 2 >= length))
                                {
                                    // The first modification stored at an offset is kept; later
                                    // ones only bump a counter and, for a different title, print
                                    // both entries.
                                    if (modifications.ContainsKey(peptidesKey - start + i - 2)) 
                                    {
                                        if (!modifications[peptidesKey - start + i - 2].Title.Equals(pep.Modifications[i].Title))
                                        {
                                            missmatch++;
                                            Console.WriteLine(modifications[peptidesKey - start + i - 2]);
                                            Console.WriteLine(pep.Modifications[i]);
                                            Console.WriteLine("-----------------------");
                                        }
                                        else if (!(modifications[peptidesKey - start + i - 2].Probability.Equals(pep.Modifications[i].Probability)))
                                        {
                                            diffProb++;
                                        }
                                    }
                                    else
                                    {
                                        modifications.Add(peptidesKey - start + i - 2, pep.Modifications[i]);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return output;
        }

        /// <summary>
        /// Adds pep under pos and returns true, or returns false without change if an equal
        /// peptide, with the same sequence and modifications, is already there.
        /// </summary>
        public bool addPeptide(int pos, Peptide pep)
        {
            bool output = false;
            List<Peptide> peptidesOnPosition;
            if(Peptides.TryGetValue(pos, out peptidesOnPosition))
            {
                if (!peptidesOnPosition.Contains(pep))
                {
                    Peptides.Remove(pos);
                    peptidesOnPosition.Add(pep);
                    Peptides.Add(pos, peptidesOnPosition);
                    output = true;
                }

            }
            else
            {
                peptidesOnPosition = new List<Peptide>() { pep };
                Peptides.Add(pos, peptidesOnPosition);
                output = true;
            }
            return output;
        }
        
    }
}
