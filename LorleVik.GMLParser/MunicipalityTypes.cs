/*
 * Translates a municipality type code string into its descriptive label through a single lookup in
 * a fixed static dictionary.
 */
using System.Collections.Generic;

namespace LorleVik.GMLParser
{
    public static class MunicipalityTypes
    {
        public static string GetMunicipalityType(string municipalityTypeCd)
        {
            // The indexer throws KeyNotFoundException for codes absent from the table, such as "6"
            // or "7", and ArgumentNullException for null.
            return municipalityTypes[municipalityTypeCd];
        }

        /// <summary>
        /// Keys are compared as exact ordinal strings, so "01" or " 1" do not match "1".
        /// </summary>
        private static Dictionary<string, string> municipalityTypes =
            new Dictionary<string, string>()
            {
                {"1", "gmina miejska"},
                {"2", "gmina wiejska"},
                {"3", "gmina miejsko-wiejska "},
                {"4", "miasto w gminie miejsko-wiejskiej"},
                {"5", "obszar wiejski w gminie miejsko-wiejskiej"},
                {"8", "dzielnice m.st. Warszawy"},
                {"9", "delegatury i dzielnice innych gmin miejskich" }
            };
    }
}
