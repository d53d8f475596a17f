/*
 * Provides helpers for building the spreadsheet output: 1-based positions of a peptide within a
 * protein sequence, Excel column letters, a platform-aware opener, and colors and fonts for each
 * modification. Colors are read from the Colors settings. A missing color is taken from a fixed
 * palette, stored as a new setting cloned from "Phospho", and saved. Both color methods share one
 * palette counter. modToFont caches one font per modification and probability flag, so each color
 * lookup runs once per key.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using ProteinPhosphoList;
using ProteinPhosphoList.Types;
using SpreadsheetLight;

namespace ProteinPhosphoList
{
    class Helper
    {
        /// <summary>
        /// Palette position shared by both color fallbacks, so each new high or low color takes the
        /// next entry.
        /// </summary>
        private static int nextColor = 0;

        public static List<int> indexOfAll(string proteinSequence, string peptideSequence)
        {
            List<int> indices = new List<int>();

            int index = 0;
            // Only the protein is uppercased, so the peptide must already be uppercase to match.
            proteinSequence = proteinSequence.ToUpper();
            while ((index = proteinSequence.IndexOf(peptideSequence, index)) >= 0)
            {
                // Adding one turns the position 1-based and moves the next search one character
                // on, so overlapping hits count: "AAA" with "AA" gives [1, 2].
                indices.Add(index += 1);
            }

            return indices;
        }



        /// <summary>
        /// Turns a 1-based column number into bijective base-26 letters, and gives an empty string
        /// for zero or less. For 28: modulo 1 gives "B", dividend becomes 1, then modulo 0 gives
        /// "A", so the result is "AB".
        /// </summary>
        public static string getExcelColumnName(int columnNumber)
        {
            int dividend = columnNumber;
            string columnName = String.Empty;
            int modulo;

            while (dividend > 0)
            {
                modulo = (dividend - 1) % 26;
                columnName = Convert.ToChar(65 + modulo).ToString() + columnName;
                dividend = (dividend - modulo) / 26;
            }

            return columnName;
        }

        /// <summary>
        /// Start information that hands a file or web address to the desktop's opener: the shell
        /// on Windows. Mono's shell execute never reaches an opener on Linux, so there xdg-open is
        /// started with the path, its backslashes turned into slashes.
        /// </summary>
        public static ProcessStartInfo desktopOpener(string pathOrUrl)
        {
            if (Environment.OSVersion.Platform != PlatformID.Unix)
                return new ProcessStartInfo(pathOrUrl);
            return new ProcessStartInfo("xdg-open", "\"" + pathOrUrl.Replace('\\', '/') + "\"");
        }

        public static Color modToColor(Modification mod)
        {
            Color color = Color.Empty;
            try
            {
                // Reloading first picks up colors saved by earlier fallbacks or other settings
                // writers.
                ProteinPhosphoList.Properties.Colors.Default.Reload();
                color = (System.Drawing.Color)ProteinPhosphoList.Properties.Colors.Default[mod.Title];
            }
            catch (Exception)
            {
                //if color doesnt exist in settings
                Color[] baseColors = new Color[]{Color.DarkGoldenrod, Color.Chartreuse,
                    Color.Crimson,Color.Brown,Color.Gray,Color.Purple};
                // Six palette colors repeat in turn, so the seventh new modification gets
                // DarkGoldenrod again.
                color = baseColors[nextColor % baseColors.Length];
                nextColor++;
                var templateProperty = ProteinPhosphoList.Properties.Colors.Default.Properties["Phospho"];
                // The clone takes the "Phospho" setting's type and provider, so the new entry can
                // hold a Color and be saved.
                var property = new SettingsProperty(templateProperty);
                property.Name = mod.Title;
                ProteinPhosphoList.Properties.Colors.Default.Properties.Add(property);
                // Reloading after adding the property lets the new setting be assigned, and Save
                // keeps it for later lookups.
                ProteinPhosphoList.Properties.Colors.Default.Reload();
                ProteinPhosphoList.Properties.Colors.Default[mod.Title] = color;
                ProteinPhosphoList.Properties.Colors.Default.Save();
            }

            return color;
        }


        /// <summary>
        /// Fonts are cached per pair of modification and flag, so the settings are read only on the
        /// first request for each pair.
        /// </summary>
        private static Dictionary<Tuple<Modification, bool>, SLFont> modToFontDict =
            new Dictionary<Tuple<Modification, bool>, SLFont>();
        public static SLFont modToFont(Modification mod, bool highProb)
        {
            var key = Tuple.Create(mod, highProb);
            if (modToFontDict.ContainsKey(key))
                return modToFontDict[key];
            var font = new SLFont();
            font.Bold = true;
            // High-probability sites use the base color at size 13, and low-probability ones use
            // the "low" color at size 11.
            if (highProb)
            {
                font.FontColor = Helper.modToColor(mod);
                font.FontSize = 13;
            }
            else
            {
                font.FontColor = Helper.modToLowColor(mod);
                font.FontSize = 11;
            }
            modToFontDict.Add(key, font);
            return font;
        }
        /// <summary>
        /// Same lookup and fallback as modToColor, but under the title with "low" appended, so that
        /// color is stored separately.
        /// </summary>
        public static Color modToLowColor(Modification mod)
        {

            Color color = Color.Empty;
            try
            {
                ProteinPhosphoList.Properties.Colors.Default.Reload();
                color = (System.Drawing.Color)ProteinPhosphoList.Properties.Colors.Default[mod.Title + "low"];
            }
            catch (Exception)
            {
                //if color doesnt exist in settings
                Color[] baseColors = new Color[]{Color.DarkGoldenrod, Color.Chartreuse,
                    Color.Crimson,Color.Brown,Color.Gray,Color.Purple};
                color = baseColors[nextColor % baseColors.Length];
                nextColor++;
                var templateProperty = ProteinPhosphoList.Properties.Colors.Default.Properties["Phospho"];
                var property = new SettingsProperty(templateProperty);
                property.Name = mod.Title + "low";
                ProteinPhosphoList.Properties.Colors.Default.Properties.Add(property);
                ProteinPhosphoList.Properties.Colors.Default.Reload();
                ProteinPhosphoList.Properties.Colors.Default[mod.Title + "low"] = color;
                ProteinPhosphoList.Properties.Colors.Default.Save();
            }

            return color;
        }
    }
}
