using System;

namespace ProteinPhosphoList.Parsers
{
    /// <summary>
    /// Thrown when the header row of a text export does not split on the detected delimiter, so
    /// the file's list separator does not fit.
    /// </summary>
    public class LanguageSettingException : Exception
    {
        public LanguageSettingException()
            : base("The language settings of the input file are not valid.")
        {
        }
    }
}
