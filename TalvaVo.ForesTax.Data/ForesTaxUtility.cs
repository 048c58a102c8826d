using System.Windows.Forms;
using System;
using System.IO;
using System.Configuration;

using TalvaVo.DBManager;

namespace TalvaVo.ForesTax.Data
{
	/// <summary>
	/// Dostarcza funkcje pomocnicze dla systemu
	/// </summary>
	public sealed class ForesTaxUtility
	{
		#region Private fields

		// nazwa aplikacji stosowana do generowania hash'a stałych kolekcji
		static private string c_applicationName = null;

		// nazwa aplikacji domyślna
		private const string c_applicationNameDefault = "LasInfo2";

		// nazwa firmy stosowana do generowania hash'a stałych kolekcji
		static private string c_companyName = null;

		// nazwa firmy domyślna
		private const string c_companyNameDefault = "Melvavan IT";

		// hash kolekcji stałych
		static private int? c_foresTaxUtilityHash = null;

		#endregion Private fields


		#region Public properties

        /// <summary>
        /// Uzyskuje wartość nazwy aplikacji 
        /// używanej do generowania unikalnej wartości hash stałych kolekcji
        /// </summary>
        public static string ApplicationName
		{
			// The name is read once and then cached in a static field. A missing or unverified
			// setting falls back to the default.
			get
			{
				if (c_applicationName == null) InitializeForesTaxUtility();

				return c_applicationName;
			}
		}

		/// <summary>
		/// Uzyskuje wartość nazwy firmy stosowaną
		/// do generowania unikalnej wartości hash stałych kolekcji 
		/// </summary>
		public static string CompanyName
		{
			get
			{
				if (c_companyName == null) InitializeForesTaxUtility();

				return c_companyName;
			}
		}

		/// <summary>
		/// Uzyskuje wartość hash zawartości kolekcji.
		/// </summary>
		public static int ForesTaxUtilityHash
		{
			get
			{
                // The first read of any of the three properties initializes all of them.
                if (c_foresTaxUtilityHash == null) InitializeForesTaxUtility();
				return c_foresTaxUtilityHash.Value;
			}
		}

        #endregion Public properties

        /// <summary>
        /// Zwraca scieżkę do ogólnego katalogu danych dla aplikacji 
        /// w folderze danych wspólnych aplikacji znajdującym się w systemie
        /// </summary>
        public static string GetApplicationCommonDataDirectoryPath()
		{
			// For example, this gives CommonApplicationData\<CompanyName>\<ApplicationName>.
			return Path.Combine(GetCompanyCommonDataDirectoryPath(), ApplicationName);
		}

		/// <summary>
		/// Zwraca scieżkę do kataloug danych użytkownika dla aplikacji 
		/// w folderze danych specyficznych dla użytkownika znajdującym się w systemie
		/// </summary>
		public static string GetApplicationUserDataDirectoryPath()
		{
			return Path.Combine(GetCompanyUserDataDirectoryPath(), ApplicationName);
		}

		/// <summary>
		/// Zwraca scieżkę do kataloug danych wspólnych dla aplikacji 
		/// w folderze danych wspólnych aplikacji znajdującym się w systemie
		/// </summary>
		public static string GetCompanyCommonDataDirectoryPath()
		{
            string applicationData =
              Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            return Path.Combine(applicationData, CompanyName);
		}

		/// <summary>
		/// Zwraca scieżkę do ogólnego katalogu danych dla firmy 
		/// w folderze danych specyficznych dla użytkownika znajdującym się w systemie
		/// </summary>
		public static string GetCompanyUserDataDirectoryPath()
		{
			string applicationData = 
				Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			
			return Path.Combine(applicationData, CompanyName);
		}

		/// <summary>
		/// Inicjuje zmienne prywatne :
		/// c_applicationName,
		/// c_companyName,
		/// c_foresTaxUtilityHash
		/// na podstawie wpisów z pliku
		/// </summary>
		private static void InitializeForesTaxUtility()
		{
			string applicationName =
				ConfigurationManager.AppSettings.Get("applicationName");
			
			string companyName =
				ConfigurationManager.AppSettings.Get("companyName");
			
			int hash;
			string hashStr = ConfigurationManager.AppSettings.Get("foresTaxUtilityHash");

			// A missing or non-numeric setting counts as 0, which selects the default names.
			if (hashStr == null || !int.TryParse(hashStr, out hash)) hash = 0;

			// The names from the config are accepted only when the stored hash matches one
			// computed from them. Changing a name without updating foresTaxUtilityHash therefore
			// reverts both names to the defaults.
			if (hash != 0)
			{
				// liczymy inny hash na podstawie użytej nazwy aplikacji i firmy
				// w przypadku gdy tych wartości nie zmieniliśmy to muszą się zgadzać

				int calcHash = 0;
				// The counter i keeps running across both names, so the weight of each
				// company-name character depends on the length of the application name.
				int i = 0;

				if (applicationName != null)
					foreach (char ch in applicationName)
					{
						calcHash += (31 + i) * ch;
						i++;
					}

				if (companyName != null)
					foreach (char ch in companyName)
					{
						calcHash += (331 + i) * ch;
						i++;
					}

				// The arithmetic is unchecked by default, so a long name can wrap around without
				// error. The mask keeps only its set bits, so the result is never negative.
				calcHash *= 7;
				calcHash &= 8107483;

				// A mismatched hash is stored as 0, so ForesTaxUtilityHash reports 0 whenever the
				// defaults are in use.
				if (calcHash != hash)
					hash = 0;
			}

			c_foresTaxUtilityHash = hash;
			// An empty configured name also falls back to the default.
			c_applicationName = hash != 0 && applicationName != null && applicationName.Length > 0 ?
				applicationName :
				c_applicationNameDefault;

			c_companyName = hash != 0 && companyName != null && companyName.Length > 0 ?
				companyName :
				c_companyNameDefault;
		}

        public static void Update_AKTUALIZACJA_DANYCH_DATA(IDBMBaseManager manager)
        {
            string sql = "SELECT 1 FROM F_GLOBAL";

            // The insert branch is taken only when the query returns DBNull. The UPDATE has no
            // WHERE clause, so it changes every F_GLOBAL row.
            if (manager.Connection.ExecuteScalar(sql) == DBNull.Value)
            {
                sql = "INSERT INTO F_GLOBAL(AKTUALIZACJA_DANYCH_DATA) VALUES({0})";
            }
            else
            {
                sql = "UPDATE F_GLOBAL SET AKTUALIZACJA_DANYCH_DATA = {0}";
            }

            // The date is formatted into the SQL text by the manager, not passed as a parameter.
            manager.Connection.ExecuteNonQuery(
                string.Format(sql, manager.DateTimeToSql(DateTime.Now)));
        }
    }
}
