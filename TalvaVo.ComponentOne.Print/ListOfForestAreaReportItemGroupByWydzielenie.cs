using System.Collections.Generic;

namespace TalvaVo.ComponentOne.Print
{
    /// <summary>
    /// Grupuje wiersze listy powierzchni według obrębu i oddziałów.
    /// </summary>
    internal class ListOfForestAreaReportItemGroupByWydzielenie
    {        
        /// <summary>
        /// Szablon używany do sklejania klucza unikalnego.
        /// </summary>
        public const string UniqueKeyTemplate = "{0}-{1}-{2}"; // "nadleśnictwo_kod-leśnictwo_kod-obręb"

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
        /// Grupy według oddziałów.
        /// </summary>
        readonly SortedList<string, ListOfForestAreaReportItemGroupByOddzial> _items = new SortedList<string, ListOfForestAreaReportItemGroupByOddzial>();

        /// <summary>
        /// Grupy według oddziałów.
        /// </summary>
        internal SortedList<string, ListOfForestAreaReportItemGroupByOddzial> Items
        {
            get { return _items; }
        }


        /// <summary>
        /// Właściwość suma powierzchnii według wydzielenia.
        /// </summary>
        public double SumaPowierzchni
        {
            // Sums the division totals, so each row counts once provided every row lands in
            // exactly one division.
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
        /// Właściwość clucz - zwraca klucz unikalny.
        /// </summary>
        public string UniqueKey
        {
            // Three-part key, one level above the division key.
            get { return string.Format(UniqueKeyTemplate, DistrictCd, MunicipalityCd, CommunityCd); }            
        }


        /// <summary>
        /// Konstruktor klasy.
        /// </summary>
        /// <param name="districtCd">Nadleśnictwo kod.</param>
        /// <param name="municipalityCd">Leśnictwo kod.</param>
        /// <param name="communityCd">Obręb kod.</param>
        /// <param name="list">ListOfForestAreaWithoutForestsReportItem.</param>
        public ListOfForestAreaReportItemGroupByWydzielenie(string districtCd, string municipalityCd, string communityCd,
            SortedList<string, ListOfForestAreaWithoutForestsReportItem> list)
        {
            DistrictCd = districtCd;
            MunicipalityCd = municipalityCd;
            CommunityCd = communityCd;
            
            // Each row of this precinct produces a new division group only the first time its
            // division appears.
            foreach (var item in list)
            {
                if (item.Value.DistrictCd == districtCd && item.Value.MunicipalityCd == municipalityCd &&
                    item.Value.CommunityCd == communityCd)
                {
                    // This template must stay identical to the one in the division group, or
                    // ContainsKey misses and Add throws on a duplicate key.
                    string UniqueKeyTemplateOddzial = "{0}-{1}-{2}-{3}"; // "nadleśnictwo_kod-leśnictwo_kod-obręb-oddział"
                    string x = string.Format(UniqueKeyTemplateOddzial, item.Value.DistrictCd,
                                              item.Value.MunicipalityCd, item.Value.CommunityCd, item.Value.Oddzial);

                    if (!Items.ContainsKey(x))
                    {
                        // The division group filters the full list again by all four codes, so it
                        // collects the sibling rows itself.
                        var e = new ListOfForestAreaReportItemGroupByOddzial(item.Value.DistrictCd,
                                                                            item.Value.MunicipalityCd,
                                                                            item.Value.CommunityCd,
                                                                            item.Value.Oddzial, list);                    
                        Items.Add(e.UniqueKey, e);
                    }
                }
            }
        }
    }
}
