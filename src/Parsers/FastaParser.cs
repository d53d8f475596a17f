/*
 * Indexes a FASTA database by recording, for each distinct header line, the character offset where
 * that line starts, then writes that map as a CSV file. parseFile drives the read and calls
 * writePAMap at the end, so setPAMapDirectory must be called before parseFile for the file to land
 * in the intended folder. Offsets come from GetCharpos, which reads the StreamReader's buffer
 * state by reflection.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Reflection;

namespace ProteinPhosphoList.Parsers
{
    class FastaParser
    {
        private string databasePath;
        private string paMapsPath;

        private BackgroundWorker worker;

        /// <summary>
        /// Maps each header line, with ';' and ',' turned into spaces, to its start offset; a
        /// header seen again keeps its first offset.
        /// </summary>
        private Dictionary<string, long> positionMap = new Dictionary<string, long>();

        public FastaParser(string databasePath, BackgroundWorker worker)
        {
            this.databasePath = databasePath;
            this.worker = worker;
        }

        public Dictionary<string, long> parseFile()
        {
            using (StreamReader sr = new StreamReader(databasePath))
            {
                char firstSign = '0';
                String line = "";

                // Taken before each ReadLine, so the value stored for a header is the position of
                // that line's first character.
                long charpos = GetCharpos(sr);

                while ((line = sr.ReadLine()) != null)
                {
                    // A line with the \x01 control character is handled as a '>' header line;
                    // every occurrence in the line is replaced.
                    line = line.Replace("\x01", ">");
                    if (worker.CancellationPending)
                    {
                        throw new OperationCanceledException();
                    }
                    // An empty line leaves firstSign as the line before set it.
                    if (!line.Equals(""))
                    {
                        firstSign = line[0];
                    }
                    if (firstSign.Equals('>'))
                    {
                        string acc = "";
                        // Removing commas keeps each key a single field in the comma-separated map
                        // file.
                        acc = Regex.Replace(line, @";|,", " ");

                        if (!positionMap.ContainsKey(acc))
                        {
                            positionMap.Add(acc, charpos);
                        }
                    }
                    charpos = GetCharpos(sr);
                }
                writePAMap();
            }
            return positionMap;
        }

        public void setPAMapDirectory(string paMapsPath)
        {
            this.paMapsPath = paMapsPath;
        }

        public void writePAMap()
        {
            // Every '.' plus word run becomes '.csv', and the directory up to the last '/', '\' or
            // '|' is replaced by paMapsPath. The last-write time is inserted before the extension,
            // so 'db/human.fasta' becomes paMapsPath + '/human yyyy-MM-dd HH-mm.csv' with the
            // pattern filled in.
            string fileName = Regex.Replace(databasePath, @"\.\w+", ".csv");
            fileName = Regex.Replace(fileName, @".*[/|\\]", paMapsPath + "/");

            DateTime offset = File.GetLastWriteTime(databasePath);
            string format = "yyyy'-'MM'-'dd' 'HH'-'mm";

            fileName = fileName.Insert(fileName.Length - 4, " " + offset.ToString(format));

            using (System.IO.StreamWriter wr = new System.IO.StreamWriter(fileName))
            {
                foreach (KeyValuePair<string, long> entry in positionMap)
                {
                    wr.Write(entry.Key);
                    wr.Write(",");
                    wr.Write(entry.Value);
                    wr.Write(wr.NewLine);
                }
            }
        }

        /// <summary>
        /// Calculate the position of the current streamreader.
        /// </summary>
        /// <param name="s">Streamreader</param>
        /// <returns>Char position of the current streamreader</returns>
        private long GetCharpos(StreamReader s)
        {
            // Reads StreamReader's private buffer fields by reflection: .NET Framework names them
            // "charPos" and "charLen", Mono "_charPos" and "_charLen".
            string prefix = s.GetType().GetField("charPos", BindingFlags.NonPublic | BindingFlags.Instance) == null ? "_" : "";
            int baseCharPos = (int)s.GetType().InvokeMember(prefix + "charPos",
                    BindingFlags.DeclaredOnly | BindingFlags.NonPublic |
                    BindingFlags.Instance | BindingFlags.GetField |
                    BindingFlags.Public, null, s, null);
            int charLen = (int)s.GetType().InvokeMember(prefix + "charLen",
                BindingFlags.DeclaredOnly | BindingFlags.NonPublic |
                BindingFlags.Instance | BindingFlags.GetField |
                BindingFlags.Public, null, s, null);

            // BaseStream.Position sits at the end of the last buffer fill. Subtracting the
            // buffered char count and adding the read index gives the next char's position: after
            // ten chars of a first 1024-char buffer, 1024 - 1024 + 10 = 10. Since bytes and chars
            // are mixed, this equals a byte offset only when each char decodes from one byte.
            return (s.BaseStream.Position - charLen) + baseCharPos;
        }
    }
}
