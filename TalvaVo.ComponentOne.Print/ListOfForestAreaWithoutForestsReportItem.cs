using System.Collections.Generic;

namespace TalvaVo.ComponentOne.Print
{
    /// <summary>
    /// Klasa obiekt raportu bez lasow.
    /// </summary>
    internal class ListOfForestAreaWithoutForestsReportItem
    {
        private readonly List<double> _Powierzchnie = new List<double>();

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
        /// Adres leśny.
        /// </summary>
        public string ForestAdres { get; private set; }

        /// <summary>
        /// Oddział odczytany z adresu leśnego.
        /// </summary>
        public string Oddzial
        {
            get
            {
                // Assumes a forest address of at least two dash-separated parts; shorter input
                // throws IndexOutOfRangeException.
                string[] x = ForestAdres.Split('-');
                // Leading zeros are dropped so "012" and "12" group as the same division; "000"
                // becomes an empty string.
                return x[1].TrimStart('0').Trim();
            }
        }

        /// <summary>
        /// Pododdział odczytany z adresu leśnego.
        /// </summary>
        public string Pododdzial
        {
            get
            {
                // Needs at least three dash-separated parts, otherwise this throws.
                string[] x = ForestAdres.Split('-');
                return x[2].Trim();
            }
        }

        /// <summary>
        /// Rodzaj powierzchni.
        /// </summary>
        public string RodzajPowierzchni { get; private set; }

        /// <summary>
        /// Nazwa rodzaju powierzchni.
        /// </summary>
        public string RodzajPowierzchniNazwa { get; set; }

        /// <summary>
        /// Numer grupy rodzaju powierzchni.
        /// </summary>
        public int RodzajPowierzchniGrNumer { get; set; }

        /// <summary>
        /// Podkategoria rodzaju powierzchni.
        /// </summary>
        public string RodzajPowierzchniPodkategoria { get; set; }

        /// <summary>
        /// Lista powierzchni.
        /// </summary>
        public List<double> Powierzchnie
        {
            get { return _Powierzchnie; }
        }



        /// <summary>
        /// Właściwość suma powierzchnii
        /// </summary>
        public double SumaPowierzchni
        {
            // Recomputed on every read; an empty area list gives 0.0.
            get
            {
                double suma = 0.0;
                foreach (double p in Powierzchnie)
                {
                    suma += p;
                }
                return suma;
            }
        }


        /// <summary>
        /// Właściwość clucz - zwraca klucz unikalny
        /// </summary>
        public string UniqueKey
        {
            // Six-part key that orders rows inside a division group; the same address with the
            // same area type gives the same key.
            get { return string.Format("{0}-{1}-{2}-{3}-{4}-{5}", DistrictCd, MunicipalityCd, CommunityCd, Oddzial, Pododdzial, RodzajPowierzchni); }
        }

        /// <summary>
        /// Konstruktor klasy.
        /// </summary>
        /// <param name="districtCd">Nadleśnictwo kod.</param>
        /// <param name="municipalityCd">Leśnictwo kod.</param>
        /// <param name="communityCd">Obręb kod.</param>        
        /// <param name="forestAdres">Adres leśny.</param>
        /// <param name="rodzajPowierzchni">Rodzaj powierzchni.</param>
        public ListOfForestAreaWithoutForestsReportItem(string districtCd, string municipalityCd, string communityCd,
            string forestAdres, string rodzajPowierzchni)
        {
            DistrictCd = districtCd;
            MunicipalityCd = municipalityCd;
            CommunityCd = communityCd;
            ForestAdres = forestAdres;
            RodzajPowierzchni = rodzajPowierzchni;
        }
    }
}
