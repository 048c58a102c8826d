using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

namespace TalvaVo.ForesTax.Data
{
    /// <summary>
    /// Kolekcja konwerterów kluczy głównych (na liczby całkowite)
    ///</summary>
    public class PrimaryKeyConverterCollection
    {
        /// <summary>
        /// The key is the table name, so there is at most one converter per table. Lookups compare
        /// the key exactly, so case matters.
        /// </summary>
        private Hashtable m_convertersHTab; // hashtable konwerterów kluczy głównych

        /// <summary>
        /// konstruktor
        /// </summary>
        public PrimaryKeyConverterCollection()
        {
            m_convertersHTab = new Hashtable();
        }

        /// <summary>
        /// Dodaje konwerter klucza głównego do kolekcji
        /// </summary>
        /// <param name="converter">konwerter klucza głównego</param>
        /// <exception cref="ArgumentException"/>
        public void Add(PrimaryKeyConverter converter)
        {
            // A second converter for the same table is rejected rather than replacing the first.
            if (m_convertersHTab.Contains(converter.PrimaryKeyTable))
                throw new ArgumentException(
                    string.Format("Konwerter dla tabeli {0} został wcześniej dodany do kolekcji!",
                        converter.PrimaryKeyTable),
                    "converter");

            m_convertersHTab.Add(converter.PrimaryKeyTable, converter);
        }

        /// <summary>
        /// Tworzy i dodaje do kolekcji obiekt 
        /// PrimaryKeyInt32Converter - konwerter liczbowoznakowy klucza głównego
        /// </summary>
        /// <param name="primaryKeyTable">nazwa tabeli</param>
        /// <param name="primaryKeyField">nazwa klucza głównego kolumny dla tabeli</param>
        /// <param name="currentPk">ostatni wyliczony klucz główny</param>
        public void Add(string primaryKeyTable,
            string primaryKeyField, int currentPk)
        {
            // currentPk is the last key already computed, which the converter continues from.
            Add(new PrimaryKeyInt32Converter(primaryKeyTable, primaryKeyField, currentPk));
        }

        /// <summary>
        /// Czyści kolekcję
        /// </summary>
        public void Clear()
        {
            m_convertersHTab.Clear();
        }

        /// <summary>
        /// Zwraca wartość true jeżeli kolekcja zawiera konwerter tabeli
        /// </summary>
        /// <param name="primaryKeyTable">nazwa tabeli dla konwertera</param>
        /// <returns>true jeżeli kolekcja zawiera konwerter tabeli</returns>
        public bool ContainsConverter(
            string primaryKeyTable)
        {
            return m_convertersHTab.Contains(primaryKeyTable);
        }

        /// <summary>
        /// Raportuje liczbę konwerterów w kolekcji
        /// </summary>
        public int Count
        {
            get { return m_convertersHTab.Count; }
        }

        /// <summary>
        /// Zwraca tablicę kluczy do kolekcji
        /// </summary>
        /// <returns>tablica kluczy do kolekcji.</returns>
        public string[] GetPrimaryKeyTables()
        {
            // The order of the keys returned follows Hashtable enumeration and is not guaranteed.
            string[] keys = new string[m_convertersHTab.Keys.Count];

            if (keys.Length > 0)
                m_convertersHTab.Keys.CopyTo(keys, 0);

            return keys;
        }

        /// <summary>
        /// Pobiera konwerter z kolekcij na podstawie nazwy tabeli
        /// </summary>
        /// <param name="primaryKeyTable">klucz konwertera tj. nazwa tabeli dla której jest konwerter</param>
        /// <returns>konwerter lub null w przypadku gdy konwerter nie istnieje</returns>
        public PrimaryKeyConverter /*null lub obiekt konwertera*/
            this[string primaryKeyTable]
        {
            get
            {
                // An unknown table returns null instead of throwing, so callers must check the
                // result.
                if (m_convertersHTab.Contains(primaryKeyTable))
                    return m_convertersHTab[primaryKeyTable] as PrimaryKeyConverter;
                else
                    return null;
            }
        }

    }
}
