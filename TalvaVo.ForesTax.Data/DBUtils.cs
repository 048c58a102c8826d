using System;
using System.Collections.Generic;

namespace TalvaVo.ForesTax.Data
{
    /// <summary>
    /// Klasa z narzędziami operującymi na bazach danych.
    /// </summary>
    public sealed class DBUtils
    {
        /// <summary>
        /// Static helpers only, so the type is not meant to be instantiated.
        /// </summary>
        private DBUtils()
        {

        }


        /// <summary>
        /// Written into the sort key in place of a leading "~" in address part 6.
        /// </summary>
        private const string TILDE_REPLACER = "Ż";
        private const string TILDE_STRING = "~";

        /// <summary>
        /// Tablica stałych określaj±ca iloœæ znaków na pojedyncze czêœci klucza.
        /// </summary>
        private static readonly int[] ADRESS_FOREST_PART_LENGTHS_ORDER = new int[] { 2, 2, 3, 4, 0, 4, 4, 0 };

        /// <summary>
        /// Tablica stałych definiuj±ca modyfikacje na pojedyncze sk³adniki klucza
        /// </summary>
        private static readonly int[] ADRESS_FOREST_PART_LENGTHS = new int[] { 1, 2, 3, 4, 2, 4, 2, 1 };

        #region Obsługa kodu nadleśnictwa

        /// <summary>
        /// Wyliczeniowy typ dla wybranego zakresu konwersji
        /// </summary>
        public enum CountyEnum
        {
            /// <summary>
            /// Konwersja z litery na kod
            /// </summary>
            LTR2CD = 0,

            /// <summary>
            /// Konwersja z kodu na literê
            /// </summary>
            CD2LTR = 1,

            // Names the 019 callers use: a code (number) turned into the letter, or the letter into the code.
            Code = CD2LTR,
            Nr = CD2LTR,
            County = LTR2CD,
            CountyCode = LTR2CD,
        }

        /// <summary>
        /// Funkcja do obsługi konwersji kodu nadleśnictwa LTR->CD i CD->LTR
        /// </summary>
        /// <param name="eCountyEnum">TYP KONWERSJI</param>
        /// <param name="value">WARTOŒÆ PRZEKONWERTOWANEGO KODU</param>
        /// <returns>WARTOŒÆ PRZEKONWERTOWANEGO KODU NA PODSTAWIE RODZAJU KONWERSJI</returns>
        public static string GetCounty(CountyEnum eCountyEnum, string value)
        {
            // Keyed by the two-digit code and mapping to the letter. CD2LTR uses this map, so "02"
            // gives "D".
            Dictionary<string, string> countyListLTR2CD = new Dictionary<string, string>() { 
                {"02", "D"},
                {"04", "C"},
                {"06", "L"},
                {"08", "F"},
                {"10", "E"},
                {"12", "K"},
                {"14", "W"},
                {"16", "O"},
                {"18", "R"},
                {"20", "B"},
                {"22", "G"},
                {"24", "S"},
                {"26", "T"},
                {"28", "N"},
                {"30", "P"},
                {"32", "Z"}
            };

            // Keyed by the letter and mapping to the code. LTR2CD uses this map, so "D" gives
            // "02".
            Dictionary<string, string> countyListCD2LTR = new Dictionary<string, string>() { 
                {"D", "02"},
                {"C", "04"},
                {"L", "06"},
                {"F", "08"},
                {"E", "10"},
                {"K", "12"},
                {"W", "14"},
                {"O", "16"},
                {"R", "18"},
                {"B", "20"},
                {"G", "22"},
                {"S", "24"},
                {"T", "26"},
                {"N", "28"},
                {"P", "30"},
                {"Z", "32"}
            };


            // Left null when the value is not in the chosen map, so an unknown or wrong-direction
            // input returns null.
            string countyKey;

            if (eCountyEnum == CountyEnum.CD2LTR)
                countyListLTR2CD.TryGetValue(value, out countyKey);
            else
                countyListCD2LTR.TryGetValue(value, out countyKey);


            countyListLTR2CD.Clear();
            countyListCD2LTR.Clear();

            // Keys are case-sensitive: "d" is not found and gives null.
            return countyKey;
        }


        #endregion

        /// <summary>
        /// Metoda generuj±ca klucz sortowania dla adresów le¶nych i oddziałów.
        /// </summary>
        /// <param name="adressForestParts">Pojedyncze sk³adniki adresu le¶nego (klucz tabeli porz±dkuj±cej)</param>
        /// <returns>Zwraca string z pełnym kluczem porz±dku.</returns>
        public static string BuildOrderKey(string[] adressForestParts)
        {
            // Builds a fixed-width key so that plain string ordering matches address order. The
            // caller's array is changed in place: element 0 becomes the two-digit code. An empty
            // array throws, and an unknown letter makes element 0 null, which then throws at Trim.
            string result = string.Empty;

            //PrzejIiecie litery z nadle¶nictwa
            adressForestParts[0] = GetCounty(CountyEnum.LTR2CD, adressForestParts[0]);


            string adressPart;
            string tPart;
            int tCount;
            // Always exactly eight parts. Missing trailing parts count as empty and extra parts
            // are ignored.
            for (int i = 0; i <= 7; i++)
            {
                if (i < adressForestParts.Length)
                {
                    adressPart = adressForestParts[i].Trim();
                }
                else
                {
                    adressPart = string.Empty;
                }

                // Part 6 gets a one-character marker followed by its body, zero-padded on the
                // right. For example "5x" becomes "x500", "~3" becomes "Ż300", and "7" becomes "
                // 700".
                switch (i)
                {
                    case 6:{ 
                        adressPart = adressPart.Trim();
                        // Only the first two characters count, so "12ab" is treated as "12".
                        if (adressPart.Length > 2)
                            adressPart = adressPart.Substring(0, 2);
                        if (adressPart.StartsWith(TalvaVo.ForesTax.Data.DBUtils.TILDE_STRING))
                        {
                            tPart = adressPart.Substring(1);
                            result+=TalvaVo.ForesTax.Data.DBUtils.TILDE_REPLACER;
                        }
                        else
                        {
                            // A trailing x, y or z is moved to the front so it orders ahead of the
                            // digits. A lone "x" has length 1 and is kept as the body instead.
                            if ((adressPart.Length > 1) && (adressPart.EndsWith("x") || adressPart.EndsWith("y") || adressPart.EndsWith("z")))
                            {
                                tPart = adressPart.Substring(0, adressPart.Length - 1);
                                result += adressPart[tPart.Length].ToString();
                            }
                            else
                            {
                                tPart = adressPart;
                                result += " ";
                            }
                        }
                        result += tPart;
                        // The marker takes one of the four positions, leaving three for the body.
                        tCount = ADRESS_FOREST_PART_LENGTHS_ORDER[i] - (tPart.Length + 1);
                        if (tCount > 0)
                        {
                            result += new string('0', tCount);
                        }
                        if (tCount < 0)
                        {
                            result += tPart.Substring(0, 2);
                        }
                    }
                    break;
                    default:
                    {
                        // Other parts are left-padded with zeros to their width. For example "7"
                        // at width 3 becomes "007". A part longer than its width adds nothing to
                        // the key.
                        tCount = ADRESS_FOREST_PART_LENGTHS_ORDER[i] - adressPart.Length;
                        if (tCount > 0)
                        {
                            result += string.Format("{0}{1}", new string('0', tCount), adressPart);
                        }
                        else if (tCount >= 0)
                        {
                            result += adressPart;
                        }
                    } break;
                }
            }

            return result;
        }

    }
}
