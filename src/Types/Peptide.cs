/*
 * Holds a peptide sequence with its per-residue modifications and the protein indices it was found
 * in, and defines equality and a readable text form.
 */
using System;
using System.Collections.Generic;

namespace ProteinPhosphoList.Types
{
    class Peptide
    {
        public readonly string Sequence;
        /// <summary>
        /// ToString reads entry i+1 for residue i of Sequence, so the array needs at least
        /// Sequence.Length + 1 entries; null means the residue is unmodified.
        /// </summary>
        public readonly Modification[] Modifications;
        public List<string> ProteinIndices { get; set; }

        public Peptide(string s, Modification[] mods)
        {
            Sequence = s;
            Modifications = mods;
            ProteinIndices = new List<string>();
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType()) return false;
            if (!((Peptide)obj).Sequence.Equals(Sequence)) return false;
            // Loops over this peptide's array only and compares entries by reference, since
            // Modification does not override equality.
            for(int i = 0; i < Modifications.Length; i++)
            {
                if (((Peptide)obj).Modifications[i] != Modifications[i]) return false;
            }
            return true;
        }

        public override string ToString()
        {
            string output = String.Empty;
            for (int i = 0; i < Sequence.Length; i++)
            {
                if (Modifications[i + 1] != null) output += Modifications[i + 1].ToString();
                else output += Sequence[i].ToString();
            }
            return output;
        }
    }
}
