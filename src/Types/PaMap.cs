/*
 * Finds and reads the position maps that go with a sequence database file.
 * getPositionAccessionMapPath uses the static databasePath and paMapsPath, which must be set
 * first, to pick the CSV map whose name and time stamp match the database. readPositionsFile then
 * loads such a file into a lookup from accession to start position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;


namespace ProteinPhosphoList.Types
{
    class PaMap
    {
        public static string databasePath { get; set; }
        public static string paMapsPath { get; set; }

        /// <summary>
        /// Each line must be "accession,start". A line without a comma, a non-numeric start or a
        /// repeated accession throws, because Add rejects duplicate keys.
        /// </summary>
        public static Dictionary<string,long> readPositionsFile(string positionsFilePath)
        {
            Dictionary<string, long> positions = new Dictionary<string, long>();
            string line = "";
            string[] SplitArray = null;
            using (StreamReader sr = File.OpenText(positionsFilePath))
            {
                while ((line = sr.ReadLine()) != null)
                {
                    string accession = "";
                    long startPos = 0;
                    
                    SplitArray = line.Split(new char[] { ',' });

                    accession = SplitArray[0];
                    startPos = long.Parse(SplitArray[1]);

                    positions.Add(accession, startPos);
                }
            }

            return positions;
        }

        public static string getPositionAccessionMapPath()
        {
            // The database's last write time, cut to the minute, is the stamp a matching map must
            // carry in its file name.
            DateTime fileDate = File.GetLastWriteTime(databasePath);
            string format = "yyyy'-'MM'-'dd' 'HH'-'mm";
            string fileDateText = fileDate.ToString(format);
            string positionAccessionMapPath = "";

            // Strips everything up to the last slash, backslash or pipe, then removes a
            // ".fa"-style extension case-insensitively, leaving the bare database name.
            string currentFileName = System.Text.RegularExpressions.Regex.Replace(databasePath, ".*[/|\\\\]", "");
            currentFileName = System.Text.RegularExpressions.Regex.Replace(currentFileName, @"\.fa\w*", "", RegexOptions.IgnoreCase);

            string[] paMapsPaths = System.IO.Directory.GetFiles(paMapsPath, "*.csv");

            foreach(string paMapPath in paMapsPaths)
            {
                string paMapsName = System.Text.RegularExpressions.Regex.Replace(paMapPath, ".*[/|\\\\]", "");
                paMapsName = System.Text.RegularExpressions.Regex.Replace(paMapsName, @"\.csv", "");

                // A map is named "<database name> <yyyy-MM-dd HH-mm>.csv". The stamp is read out,
                // then removed with its leading space so the rest can be compared with the
                // database name.
                Match paMapsDate = System.Text.RegularExpressions.Regex.Match(paMapsName, @"\d{4}-\d{2}-\d{2}\s\d{2}-\d{2}");
                string paMapsDateString = paMapsDate.ToString();
                paMapsName = System.Text.RegularExpressions.Regex.Replace(paMapsName, @"\s\d{4}-\d{2}-\d{2}\s\d{2}-\d{2}", "");
                if(paMapsName.Equals(currentFileName))
                {
                    if (paMapsDateString.Equals(fileDateText))
                    {
                        positionAccessionMapPath = paMapPath;
                    }
                }
            }
            // Returns an empty string when no map matches; if several match, the last one listed
            // wins.
            return positionAccessionMapPath;
        }
    }
}
