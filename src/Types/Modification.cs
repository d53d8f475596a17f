/*
 * Describes one amino-acid modification: its title, the residue or terminus it sits on, its
 * probability and whether it is fixed. It also offers a copy constructor and a short text form.
 */
using System;

namespace ProteinPhosphoList.Types
{
    public class Modification
    {
        public int ID { get; set; }
        public readonly string Title;
        public readonly char AA;
        public float Probability { get; set; }
        public bool Fixed { get; set; }
        public readonly bool NTerminal;
        public readonly bool CTerminal;

        public Modification(string title, char aa, float probability, bool fix, bool nTerminal, bool cTerminal, int id = 0)
        {
            Title = title;
            AA = aa;
            Fixed = fix;
            NTerminal = nTerminal;
            CTerminal = cTerminal;
            ID = id;
            Probability = probability;
        }

        public Modification(Modification m)
        {
            Title = m.Title;
            AA = m.AA;
            Fixed = m.Fixed;
            NTerminal = m.NTerminal;
            CTerminal = m.CTerminal;
            ID = m.ID;
            Probability = m.Probability;
        }

        public override string ToString()
        {
            // Lowercases the first letter of Title and adds the site in parentheses, checking
            // C-terminal before N-terminal; for example, Title "Phospho" on 'S' gives "p(S)". An
            // empty Title throws here.
            string output = Title.ToLower()[0] + "(";
            if (this.CTerminal) output += "C-Term)";
            else if (this.NTerminal) output += "N-Term)";
            else output += this.AA + ")";
            return output;
        }
    }
}
