using System.Collections.Generic;

namespace TalvaVo.ComponentOne.Print
{
    /// <summary>
    /// Grupuje wiersze listy powierzchni według oddziału
    /// </summary>
    internal class ListOfForestAreaReportItemGroupByOddzial
    {
        /// <summary>
        /// Szablon wyrażenie związane z kluczem unikalnym
        /// </summary>
        public const string UniqueKeyTemplate = "{0}-{1}-{2}-{3}"; // "nadleśnictwo_kod-leśnictwo_kod-obręb-oddział"

        /// <summary>
        /// Kod nadleśnictwa.
        /// </summary>
        public string DistrictCd { get; private set; }

        /// <summary>
        /// Kod leśnictwa.
        /// </summary>
        public string MunicipalityCd { get; private set; }

        /// <summary>
        /// Kod obrębu.
        /// </summary>
        public string CommunityCd { get; private set; }

        /// <summary>
        /// Oddział.
        /// </summary>
        public string OddzialCd { get; private set; }

        /// <summary>
        /// Wiersze należące do oddziału.
        /// </summary>
        readonly SortedList<string, ListOfForestAreaWithoutForestsReportItem> _items = new SortedList<string, ListOfForestAreaWithoutForestsReportItem>();

        /// <summary>
        /// Wiersze należące do oddziału.
        /// </summary>
        internal SortedList<string, ListOfForestAreaWithoutForestsReportItem> Items
        {
            get { return _items; }
        }


        /// <summary>
        /// Właściwość suma powierzchnii
        /// </summary>
        public double SumaPowierzchni
        {
            // Recomputed on every read from the current rows; an empty group yields 0.0.
            get
            {
                double suma = 0.0;
                foreach (var item in Items)
                {
                    suma += item.Value.SumaPowierzchni;
                }
                return suma;
            }
        }


        /// <summary>
        /// Właściwość clucz - zwraca klucz unikalny
        /// </summary>
        public string UniqueKey
        {
            // Four-part key; it matches the key the parent builds to check whether this division
            // is already grouped.
            get { return string.Format(UniqueKeyTemplate, DistrictCd, MunicipalityCd, CommunityCd, OddzialCd); }
        }

        /// <summary>
        /// Konstruktor klasy.
        /// </summary>
        /// <param name="districtCd">Nadleśnictwo kod.</param>
        /// <param name="municipalityCd">Leśnictwo kod.</param>
        /// <param name="communityCd">Obręb kod.</param>        
        /// <param name="oddzial">Oddział.</param>
        /// <param name="list">Lista obiekt SortedList</param>
        public ListOfForestAreaReportItemGroupByOddzial(string districtCd, string municipalityCd, string communityCd, string oddzial,
            SortedList<string, ListOfForestAreaWithoutForestsReportItem> list)
        {
            DistrictCd = districtCd;
            MunicipalityCd = municipalityCd;
            CommunityCd = communityCd;
            OddzialCd = oddzial;


            // Scans the whole shared list, so building one group per division costs one pass over
            // all rows per division.
            foreach (var item in list)
            {
                // A row belongs here only when all four codes match exactly, with case and
                // whitespace counting.
                if (item.Value.DistrictCd == districtCd && item.Value.MunicipalityCd == municipalityCd && item.Value.CommunityCd == communityCd && item.Value.Oddzial == oddzial)
                {
                    // Two rows with the same key make Add throw, so the list must not hold
                    // duplicate rows for one address and area type.
                    Items.Add(item.Value.UniqueKey, item.Value);
                }
            }
        }
    }
}
