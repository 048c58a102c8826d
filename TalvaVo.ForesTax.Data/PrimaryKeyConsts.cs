using System;

using TalvaVo.ForesTax.Data;


namespace TalvaVo.ForesTax.Data
{
    /// <summary>
    /// Struktura przedstawia narzędzie do konwersji klucza głównego tabeli.
    /// </summary>
    public abstract class PrimaryKeyConverter
    {
        /// <summary>
        /// Base for mapping source primary keys to new keys during import. Holds the table and
        /// field the keys belong to.
        /// </summary>
        private string m_primaryKeyField;
        private string m_primaryKeyTable;

        /// <summary>
        /// Konwertuje klucz wejœciowy na klucz wyjœciowy. 
        /// </summary>
        /// <param name="srcKey">Obiekt zawieraj±cy klucz wejœciowy</param>
        /// <returns>Obiekt zawieraj±cy klucz wyjœciowy</returns>
        /// <remarks>
        /// Nazwy kluczy mog± byæ identyczne.
        /// Je¿eli klucz wejœciowy nie zostanie znaleziony, to zostanie wyrzucony wyj¹tek.
        /// </remarks>
        public abstract object ConvertKey(object srcKey);

        /// <summary>
        /// Generuje wyjœciowy klucz na podstawie wejœciowego. 
        /// </summary>
        /// <param name="srcKey">Obiekt zawieraj±cy klucz wejœciowy</param>
        /// <returns>Obiekt zawieraj±cy klucz wyjœciowy</returns>
        /// <remarks>
        /// Nazwy kluczy mog± byæ identyczne.
        /// </remarks>
        public abstract object GenerateKey(object srcKey);

        /// <summary>
        /// Kontruktor obiektu
        /// </summary>
        /// <param name="primaryKeyTable">Nazwa tabeli</param>
        /// <param name="primaryKeyField">Nazwa klucza głównego</param>
        protected PrimaryKeyConverter(string primaryKeyTable, string primaryKeyField)
        {
            m_primaryKeyField = primaryKeyField;
            m_primaryKeyTable = primaryKeyTable;
        }

        /// <summary>
        /// Pobiera nazwę pola tabeli zawieraj±cej klucz główny
        /// </summary>
        public string PrimaryKeyField 
        { 
            get 
            { 
                return m_primaryKeyField; 
            } 
        }

        /// <summary>
        /// Pobiera nazwę tabeli zawieraj±cej klucz główny
        /// </summary>
        public string PrimaryKeyTable 
        { 
            get 
            { 
                return m_primaryKeyTable; 
            } 
        }
    }

    /// <summary>
    /// Struktura przedstawia narzędzie do konwersji Int32 klucza głównego tabeli.
    /// </summary>
    public class PrimaryKeyInt32Converter : PrimaryKeyConverter
    {
        /*
         * Wewnêtrzne zmiennne obiektu 
         */

        private int m_currentPk;
        /// <summary>
        /// Maps each source key to its generated Int32 key. Lookups use the key object's Equals, so
        /// an int 5 and a long 5 are different keys.
        /// </summary>
        private System.Collections.Hashtable m_pkHTab;



        /*
         * Publiczne funkcje obsługi obiektu 
         */

        /// <summary>
        /// Konstruktor obiektu.
        /// </summary>
        /// <param name="primaryKeyTable">Nazwa tabeli zawieraj±cej klucz główny</param>
        /// <param name="primaryKeyField">Nazwa pola zawieraj±cego klucz główny</param>
        /// <param name="currentPk">Wartoœæ startowa klucza głównego</param>
        public PrimaryKeyInt32Converter(string primaryKeyTable, string primaryKeyField, int currentPk)
            : base(primaryKeyTable, primaryKeyField)
        {
            // The first key that GenerateKey hands out. Each new source key gets the next value.
            m_currentPk = currentPk;
            m_pkHTab = new System.Collections.Hashtable();
        }

        /// <summary>
        /// Konwertuje klucz wejœciowy na klucz wyjœciowy. 
        /// </summary>
        /// <param name="srcKey">Obiekt zawieraj±cy klucz wejœciowy</param>
        /// <returns>Obiekt zawieraj±cy klucz wyjœciowy</returns>
        public override object ConvertKey(object srcKey)
        {
            // Null and DBNull are rejected because a Hashtable cannot hold a null key and a DBNull
            // key would merge all empty keys into one.
            if (srcKey == null || srcKey == DBNull.Value)
                throw new ArgumentException("Wartość klucza głównego nie może być pusta!", "srcKey");

            // Only keys already produced by GenerateKey can be converted. An unseen key throws
            // rather than producing a new one.
            if (!m_pkHTab.Contains(srcKey))
                throw new ArgumentOutOfRangeException("srcKey", "Nie znaleziono klucza w kolekcji kluczy!");

            return m_pkHTab[srcKey];
        }

        /// <summary>
        /// Generuje wyjœciowy klucz na podstawie wejœciowego. 
        /// </summary>
        /// <param name="srcKey">Obiekt zawieraj±cy klucz wejœciowy</param>
        /// <returns>Obiekt zawieraj±cy klucz wyjœciowy</returns>
        public override object GenerateKey(object srcKey)
        {
            if (srcKey == null || srcKey == DBNull.Value)
                throw new ArgumentException("Wartość klucza głównego nie może być pusta!", "srcKey");

            // Calling again with the same source key returns the same target key, so repeated or
            // duplicate rows keep one mapping.
            if (!m_pkHTab.Contains(srcKey))
            {
                m_pkHTab.Add(srcKey, m_currentPk);
                // Not checked for overflow: after int.MaxValue, the default unchecked context
                // wraps the counter to int.MinValue.
                m_currentPk++;
            }

            return m_pkHTab[srcKey];
        }
    }
}
